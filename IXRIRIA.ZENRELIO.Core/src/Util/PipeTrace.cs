/*
 * Sends text messages in the background to the named pipe PIPE_NAME on the local machine, but only
 * while a process with the hard-coded name looked up in the worker is running. SendMessageAsync
 * appends to a shared queue and starts one lazily created BackgroundWorker, which drains it.
 * Messages go through the pipe until a connect or write throws; after that they go to Debug
 * output, with long ones cut into chunks tagged by a GetUniqueKey prefix. When the process is not
 * running, the queue is emptied. Exceptions are swallowed in both the caller and the worker.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.IO.Pipes;
using System.IO;
using System.Windows;

namespace IXRIRIA.ZENRELIO.Core.Util
{
    public static class PipeTrace
    {
        private static string PIPE_NAME = "P_ICHECK";
        public const string LOCAL_SERVER = ".";
        /// <summary>
        /// Milliseconds passed to Connect, so each message waits up to 5 seconds for a pipe server
        /// to accept.
        /// </summary>
        private const int DEFAULT_TIME_OUT = 5000;
        /// <summary>
        /// Created on the first call and reused; RunWorkerAsync is only called while it is not
        /// busy, so at most one drain pass runs at a time.
        /// </summary>
        private static System.ComponentModel.BackgroundWorker _worker = null;
        /// <summary>
        /// Starts true and is only ever set to false, so after the first pipe failure every later
        /// message goes to Debug output for the rest of the process.
        /// </summary>
        private static bool _usablePipe = true;

        /// <summary>
        /// Shared by callers and the worker and also used as the lock object, so it is never
        /// replaced once created.
        /// </summary>
        private static Queue<string> _messageQueue;

        public static void SendMessageAsync(string message)
        {
            try
            {
                if (_messageQueue == null) _messageQueue = new Queue<string>();
                lock (_messageQueue)
                {
                    _messageQueue.Enqueue(message);
                    if (_worker == null)
                    {
                        _worker = new System.ComponentModel.BackgroundWorker();
                        _worker.DoWork += (s, arg) =>
                        {
                            try
                            {
                                if (0 < _messageQueue.Count)
                                {
                                    // The process is looked up once per drain pass, not once per
                                    // message.
                                    Process[] aryProcess = Process.GetProcessesByName("i-CHECK5");
                                    if (0 < aryProcess.Length)
                                    {

                                        // Messages enqueued while this loop runs are taken by the
                                        // same pass, since the count is read again each time
                                        // round.
                                        while (_messageQueue.Count > 0)
                                        {
                                            string dequeMessage = "";
                                            lock (_messageQueue)
                                            {
                                                dequeMessage = _messageQueue.Dequeue();
                                            }

                                            if (!_usablePipe)
                                            {
                                                string starter = "<@S@>";
                                                string ender = "<@E@>";
                                                string eof = "<@EOF@>";
                                                // Only messages over 4000 characters are chunked,
                                                // into 3500-character pieces: 8000 characters give
                                                // lines of 3500, 3500 and 1000 characters and then
                                                // an end-marker line, all with the same sp prefix.
                                                if (dequeMessage.Length > 4000)
                                                {
                                                    string sp = starter + GetUniqueKey() + ender;
                                                    while (true)
                                                    {
                                                        if (!(dequeMessage.Length > 0))
                                                        {
                                                            Debug.WriteLine(sp + eof);
                                                            break;
                                                        }
                                                        if (dequeMessage.Length > 3500)
                                                        {
                                                            string sendingMessage = dequeMessage.Substring(0, 3500);
                                                            Debug.WriteLine(sp + sendingMessage);
                                                            dequeMessage = dequeMessage.Substring(3500, dequeMessage.Length - 3500);
                                                        }
                                                        else
                                                        {
                                                            Debug.WriteLine(sp + dequeMessage);
                                                            dequeMessage = "";
                                                        }
                                                    }
                                                }
                                                else
                                                    Debug.WriteLine(dequeMessage);
                                            }
                                            else
                                            {
                                                // A new connection is opened for each message, and
                                                // disposing the writer flushes the text before the
                                                // pipe closes.
                                                using (NamedPipeClientStream pipeClientStream = new NamedPipeClientStream(".", PIPE_NAME, PipeDirection.Out, PipeOptions.Asynchronous))
                                                {
                                                    using (StreamWriter writeStream = new StreamWriter(pipeClientStream))
                                                    {
                                                        try
                                                        {
                                                            pipeClientStream.Connect(DEFAULT_TIME_OUT);
                                                            writeStream.Write(dequeMessage);
                                                        }
                                                        catch (Exception)
                                                        {
                                                            // The message whose connect or write failed is not
                                                            // resent.
                                                            _usablePipe = false;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Without the process the backlog is dropped rather than
                                        // kept for a later pass.
                                        lock (_messageQueue)
                                        {
                                            _messageQueue.Clear();
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {

                            }
                        };
                    }
                    // A busy worker is left alone; its drain loop checks the queue count again
                    // before it ends.
                    if (!_worker.IsBusy)
                        _worker.RunWorkerAsync();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Multiplies (byte + 1) over the 16 bytes of a new GUID in a long, which wraps in the
        /// default unchecked context, subtracts DateTime.Now.Ticks and formats the result as
        /// lowercase hex; a negative difference prints as its 16-digit two's-complement form.
        /// </summary>
        public static string GetUniqueKey()
        {
            string str;

            long i = 1L;
            byte[] arry = Guid.NewGuid().ToByteArray();
            foreach (byte num in arry)
            {
                i *= (num + 1);
            }
            str = string.Format("{0:x}", i - DateTime.Now.Ticks);

            return str;
        }
    }
}
