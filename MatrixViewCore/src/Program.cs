using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Windows;
using IXRIRIA.MATRIX6.DesignerModule.Plugin;

namespace MatrixViewCore
{
    /// <summary>
    /// The plugin host: started by PluginHostProxy.LoadPlugin with the name of an IPC channel, it
    /// serves its PluginLoader on that channel, says so on its output, and runs the plugin's
    /// window thread until the loader is told to terminate.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            ChannelServices.RegisterChannel(new IpcChannel(args[0]), false);
            var app = new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            RemotingServices.Marshal(new PluginLoader(app), PluginHostProxy.LoaderUri);
            Console.WriteLine(args[0]);
            app.Run();
        }
    }
}
