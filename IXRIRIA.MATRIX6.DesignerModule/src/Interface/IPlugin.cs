/*
 * Contracts for loading plugins whose WPF views cross an isolation boundary: a loader builds a
 * plugin from an assembly and type name, hands it an IPluginModel, and returns the view as an
 * INativeHandleContract that the host can wrap.
 */
using IXRIRIA.MATRIX6.DesignerModule.Model;
using System;
using System.AddIn.Contract;
using System.Runtime.Remoting.Messaging;
using System.Windows;

namespace IXRIRIA.MATRIX6.DesignerModule.Interface
{
    public interface IPluginLoader
    {
        INativeHandleContract LoadPlugin(string assembly, string typeName, IPluginModel model, bool createMainWindow);
        /// <summary>
        /// OneWay means the caller does not wait for Terminate to finish and receives no exception
        /// from it.
        /// </summary>
        [OneWay]
        void Terminate();
    }

    public interface IPluginBase
    {
        FrameworkElement View { get; set; }
        string Title { get; set; }
        bool Dispose();
        event EventHandler Disposed;
    }

    public interface IPluginPopup : IPluginBase
    {
        IPluginModel Model { get; set; }
        INativeHandleContract Window { get; set; }
    }

    public interface IPluginModel
    {
        BelveLiaProperty Property { get; set; }
        int HostHandle { get; set; }
        string Name { get; set; }
        string Code { get; set; }
        string Description { get; set; }
        enDataSourceType SourceType { get; set; }
        string XMLText { get; set; }
        string VariableXML { get; set; }
        string FileFilter { get; set; }
        int DefaultFilterIndex { get; set; }
        int FolderNameSpace { get; set; }
        bool AuthorityFilter { get; set; }
        bool InputDescriptionCheck { get; set; }
        Views.enDialogType DialogType { get; set; }
        string DatasetXML { get; set; }
        string LastDatasetXML { get; set; }
        string DSRefXML { get; set; }
        string ResourceString { get; set; }

        /// <summary>
        /// Untyped command channel: param takes any number of extra arguments, including none.
        /// </summary>
        void SendCommand(string command, params object[] param);
    }
}
