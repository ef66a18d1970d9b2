/*
 * Adds a blocking connect-and-read helper to a named pipe server. It starts an asynchronous
 * connection wait, and the callback reads all client text until the pipe closes, disconnects, then
 * signals an event. The caller waits up to the timeout and gets whatever text has been read by
 * then.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace IXRIRIA.MATRIX6.DesignerModule.Plugin
{
    public static class PluginHelper
    {
        public static string WaitForConnectionEx(this NamedPipeServerStream stream, int timeout)
        {
            string result = "";
            Exception exception = null;

            AutoResetEvent connectEvent = new AutoResetEvent(false);
            stream.BeginWaitForConnection((ar) =>
            {
                try
                {
                    stream.EndWaitForConnection(ar);

                    using (StreamReader reader = new StreamReader(stream))
                    {
                        result = reader.ReadToEnd();
                    }
                    if (stream.IsConnected)
                    {
                        stream.Disconnect();
                    }
                }
                catch (Exception e)
                {
                    exception = e;
                }
                connectEvent.Set();
            }, null);

            // WaitOne gives up after timeout milliseconds even if the callback is still running,
            // so the returned text may then still be the empty string.
            connectEvent.WaitOne(timeout);
            return result;
        }
    }
}
