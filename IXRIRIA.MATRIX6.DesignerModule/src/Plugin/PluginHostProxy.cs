using System;
using System.AddIn.Contract;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Model;

namespace IXRIRIA.MATRIX6.DesignerModule.Plugin
{
    /// <summary>
    /// Loads a plugin view (IPluginPopup) by assembly and type name in a plugin-host process of its
    /// own (MatrixViewCore.exe beside this assembly, started with the name of its IPC channel), so
    /// that the plugin's waits for the host window's answers do not hold the window's thread. The
    /// plugin gets the model there; its view comes back as the native-handle contract, which the
    /// host window (model.HostHandle) shows. The proxy stands for the plugin in this process: its
    /// Dispose ends the plugin-host process. Every caller asks for the 32-bit host (Is64Bit false),
    /// the one that is built.
    /// </summary>
    public class PluginHostProxy : IPluginPopup
    {
        public const string ProgramName = "MatrixViewCore.exe";
        public const string LoaderUri = "PluginLoader";

        static PluginHostProxy()
        {
            ChannelServices.RegisterChannel(new IpcClientChannel(), false);
        }

        private IPluginLoader _loader;

        public bool Is64Bit { get; set; }
        public IPluginModel Model { get; set; }
        public INativeHandleContract Window { get; set; }
        public FrameworkElement View { get; set; }
        public string Title { get; set; }
        public event EventHandler Disposed;

        public IPluginPopup LoadPlugin(string assemblyName, string typeName, IPluginModel model)
        {
            string portName = "MatrixViewCore." + Guid.NewGuid().ToString("N");
            var start = new ProcessStartInfo(Path.Combine(MatrixProperty.AssemblyDirectory, ProgramName), portName)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            // The program writes a line once its channel is open.
            Process.Start(start).StandardOutput.ReadLine();

            _loader = (IPluginLoader)Activator.GetObject(typeof(IPluginLoader), string.Format("ipc://{0}/{1}", portName, LoaderUri));
            Model = model;
            Window = _loader.LoadPlugin(assemblyName, typeName, model, false);
            View = System.AddIn.Pipeline.FrameworkElementAdapters.ContractToViewAdapter(Window);
            var host = HwndSource.FromHwnd((IntPtr)model.HostHandle)?.RootVisual as ContentControl;
            if (host != null) host.Content = View;
            return this;
        }

        public bool Dispose()
        {
            _loader?.Terminate();
            Disposed?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }
}
