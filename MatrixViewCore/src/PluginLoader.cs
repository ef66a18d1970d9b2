using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Reflection;
using System.Windows;
using IXRIRIA.MATRIX6.DesignerModule.Interface;

namespace MatrixViewCore
{
    /// <summary>
    /// Creates the plugin on this program's window thread, hands it its model and returns its view
    /// as a native-handle contract for the host window of the caller's process.
    /// </summary>
    public class PluginLoader : MarshalByRefObject, IPluginLoader
    {
        private readonly Application _app;
        private IPluginPopup _plugin;

        public PluginLoader(Application app)
        {
            _app = app;
        }

        /// <summary>The loader lives until Terminate, however long the window stays open.</summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// With createMainWindow the view is shown in a window of this program and no contract is
        /// returned.
        /// </summary>
        public INativeHandleContract LoadPlugin(string assembly, string typeName, IPluginModel model, bool createMainWindow)
        {
            return _app.Dispatcher.Invoke(() =>
            {
                _plugin = (IPluginPopup)Activator.CreateInstance(Assembly.Load(assembly).GetType(typeName, true));
                _plugin.Model = model;
                var view = (FrameworkElement)_plugin;
                if (createMainWindow)
                {
                    new Window { Content = view, Title = _plugin.Title }.Show();
                    return null;
                }
                return _plugin.Window = FrameworkElementAdapters.ViewToContractAdapter(view);
            });
        }

        public void Terminate()
        {
            _app.Dispatcher.BeginInvoke(new Action(() =>
            {
                _plugin?.Dispose();
                _app.Shutdown();
            }));
        }
    }
}
