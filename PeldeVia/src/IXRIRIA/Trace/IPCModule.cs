/*
 * Carries single text messages between processes over a local named pipe. A sender opens an
 * outbound client connection, writes the whole message and closes it, so the receiver knows the
 * message has ended when its stream reaches end of file. The receiving side loops on a blocking
 * listener that recreates a one-instance server pipe for each client and waits on either a
 * connection or a shared cancel event. Stop sets that event and disposes the current pipe so the
 * wait returns. PipeServer runs that listener on its own thread and raises OnMessage for each
 * message read.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace IXRIRIA.Trace
{
    public static class IPCModule
    {
        public const string PIPE_NAME = "P_ICHECK";
        public const string LOCAL_SERVER = ".";
        private const int DEFAULT_TIME_OUT = 100;
        /// <summary>
        /// Shared by StartListeningAsync (reset on entry), WaitForConnectionEx (second wait handle)
        /// and Stop (set); while it is set, a listener error is rethrown instead of logged, which
        /// ends the loop.
        /// </summary>
        private static ManualResetEvent _cancelEvent = new ManualResetEvent(false);
        /// <summary>
        /// Holds the server pipe currently being waited on, so Stop can dispose it from another
        /// thread; it is replaced on every turn of the listening loop.
        /// </summary>
        private static NamedPipeServerStream _pipe = null;

        public static void SendMessageAsync(string pipeName, string message)
        {
            try
            {
                using (NamedPipeClientStream pipe = new NamedPipeClientStream(IPCModule.LOCAL_SERVER, pipeName, PipeDirection.Out, PipeOptions.Asynchronous))
                {
                    // Disposing the writer flushes it and closes the pipe, and that close is what
                    // lets the receiver's ReadToEnd finish.
                    using (StreamWriter sw = new StreamWriter(pipe))
                    {
                        // Connect waits at most DEFAULT_TIME_OUT milliseconds (100); if no server
                        // instance is free in that time, the exception is swallowed below and the
                        // message is not delivered.
                        pipe.Connect(DEFAULT_TIME_OUT);
                        sw.Write(message);
                    }
                }
            }
            catch
            {
            }
        }

        public static void Stop()
        {
            // Cancel any blocking
            _cancelEvent.Set();
            if (_pipe != null)
            {
                _pipe.Dispose();
            }
        }

        /// <summary>
        /// Blocks forever, recreating a single-instance pipe for each client; a failed client is logged
        /// and skipped, and it exits when creating the pipe fails or an exception escapes after Stop.
        /// </summary>
        public static void StartListeningAsync(string pipeName, Action<string> messageRecieved)
        {
            try
            {
                _cancelEvent.Reset();
                while (true)
                {
                    // maxNumberOfServerInstances is 1, so one client is served at a time; another
                    // sender's Connect has to catch the pipe recreated on the next turn or time
                    // out.
                    using (_pipe = new NamedPipeServerStream(pipeName, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
                    {
                        try
                        {
                            WaitForConnectionEx(_pipe, messageRecieved, _cancelEvent);
                        }
                        catch (Exception e)
                        {
                            // A zero-timeout WaitOne tests the cancel event without blocking.
                            // After Stop the error is rethrown to the outer catch and the loop
                            // ends; otherwise it is logged and a new pipe is created.
                            if (_cancelEvent.WaitOne(0))
                                throw;
                            Debug.WriteLine(e);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        public static void WaitForConnectionEx(this NamedPipeServerStream stream, Action<string> messageRecieved, ManualResetEvent cancelEvent)
        {
            Exception exception = null;
            var connectEvent = new AutoResetEvent(false);

            // The callback finishes the connection, reads until the client closes, passes the text
            // to the handler, disconnects, and records any error for the waiting thread before it
            // signals connectEvent.
            stream.BeginWaitForConnection(ar =>
            {
                try
                {
                    stream.EndWaitForConnection(ar);
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        string message = reader.ReadToEnd();
                        if (messageRecieved != null)
                        {
                            messageRecieved(message);
                        }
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

            // Index 0 means the callback finished; index 1 means the cancel event was set first,
            // so the pipe is closed to end the pending wait.
            int sigIndex = WaitHandle.WaitAny(new WaitHandle[] { connectEvent, cancelEvent });

            if(sigIndex == 1)
                stream.Close();
            // An error captured in the callback is rethrown on the calling thread, so
            // StartListeningAsync's catch decides whether to log it or stop.
            if (exception != null)
                throw exception;
        }

    }



    public class PipeServer
    {
        private Thread _listenThread = null;

        public delegate void OnMessageEventHandler(object sender, PipeServerEventArgs e);
        public event OnMessageEventHandler OnMessage;

        public void Start()
        {
            if(_listenThread != null)
                _listenThread.Abort();
            _listenThread = null;

            _listenThread = new Thread (() =>
            {
                IPCModule.StartListeningAsync(IPCModule.PIPE_NAME, (messageReceievd) =>
                {
                    // The handler is called from the connection callback, not from the thread that
                    // called Start, so OnMessage subscribers run off the caller's thread.
                    OnMessage(this, new PipeServerEventArgs(messageReceievd));
                });
            });
            _listenThread.Start();
        }

        public void Stop()
        {
            // Setting the cancel event and disposing the pipe unblock WaitForConnectionEx; the
            // abort then ends the listener thread if it is still running.
            IPCModule.Stop();
            if (_listenThread != null)
                _listenThread.Abort();
        }
    }
}
