using System;
using System.Reflection;
using System.Windows;
using IXRIRIA.MATRIX6.DesignerModule.Interface;

namespace IXRIRIA.MATRIX6.DesignerModule.Plugin
{
    /// <summary>
    /// Loads a plugin view (IPluginPopup) by assembly and type name and hands it its model. The
    /// plugin is created in this process (the separate 32/64-bit plugin-host process is not part of
    /// the repository, so Is64Bit only records the choice); its view is passed on as the
    /// native-handle contract the host shows.
    /// </summary>
    public class PluginHostProxy
    {
        public bool Is64Bit { get; set; }

        public IPluginPopup LoadPlugin(string assemblyName, string typeName, IPluginModel model)
        {
            Assembly assembly = Assembly.Load(assemblyName);
            var plugin = (IPluginPopup)Activator.CreateInstance(assembly.GetType(typeName, true));
            plugin.Model = model;
            var view = plugin as FrameworkElement;
            if (view != null) plugin.Window = System.AddIn.Pipeline.FrameworkElementAdapters.ViewToContractAdapter(view);
            return plugin;
        }
    }
}
