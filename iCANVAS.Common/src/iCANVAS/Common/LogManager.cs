/*
 * Formats log lines and passes them to a single background worker that writes them to the debug
 * output. Each WriteLog overload builds one string and hands it to RunWork. The string holds a
 * fixed header marker, a three-letter kind code, a tab-separated label, a timestamp, and the key
 * or type name with the value or exception text. RunWork queues messages in a shared static queue
 * and starts the worker when it is idle. The worker drains the queue, splitting long messages into
 * chunks tagged with a GetUniqueKey value.
 */
using System;
using System.Diagnostics;

using System.ComponentModel;
using System.Windows;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace iCANVAS.Common
{
    [ComVisible(false)]
    public static class LogManager
    {
        /// <summary>
        /// Produces a separator: two newlines, then a fresh GetUniqueKey value between two bracket
        /// symbols.
        /// </summary>
        public static string CREATE_TRACE_FMT()
        {
            return string.Format("\n\n◐{0}◑", GetUniqueKey());
        }

        public static void WriteLog(string key, string content)
        {
            WriteLog(enDebugType.Debug, key, content);
        }

        /// <summary>
        /// The content goes in the key slot with an empty value, so the line ends with '::'.
        /// </summary>
        public static void WriteLog(string content)
        {
            WriteLog(enDebugType.Debug, content, "");
        }

        /// <summary>
        /// ServerSQL is not listed in this switch, so it yields an empty kind, unlike the key-based
        /// overloads; a null type gives an empty name.
        /// </summary>
        public static void WriteLog(enDebugType type, Type t, string value)
        {
            string kind = "";

            switch (type)
            {
                case enDebugType.Debug:
                    kind = "DBG";
                    break;
                case enDebugType.Performance:
                    kind = "PER";
                    break;
                case enDebugType.Error:
                    kind = "ERR";
                    break;
                case enDebugType.env:
                    kind = "ENV";
                    break;
                case enDebugType.SQL:
                    kind = "SQL";
                    break;
            }

            string cname = t == null ? "" : t.FullName;
            // The hh format is a 12-hour hour with no AM/PM marker, so 14:05 is written as 02:05.
            string str = string.Format("{0}{1}\t{2}\t[{3}]{4}::{5}", "<@>MTX<@>", kind, "i-AUD", DateTime.Now.ToString("MM-dd hh:mm:ss.fff"), cname, value);
            RunWork(str);

        }

        public static void WriteLog(Type t, Exception ex)
        {
            string kind = "ERR";

            string cname = t == null ? "" : t.FullName;
            string str = string.Format("{0}{1}\t{2}\t[{3}]{4}::{5}", "<@>MTX<@>", kind, "i-AUD", DateTime.Now.ToString("MM-dd hh:mm:ss.fff"), cname, getExceptionLog(ex));
            RunWork(str);
        }

        /// <summary>
        /// The key stands where the other overloads put the type name; ConfigManager and Utility
        /// report their failures through this overload.
        /// </summary>
        public static void WriteLog(string key, Exception ex)
        {
            string kind = "ERR";

            string str = string.Format("{0}{1}\t{2}\t[{3}]{4}::{5}", "<@>MTX<@>", kind, "i-AUD", DateTime.Now.ToString("MM-dd hh:mm:ss.fff"), key, getExceptionLog(ex));
            RunWork(str);
        }

        public static void WriteLog(Type t, string methodName, Exception ex)
        {
            string kind = "ERR";

            string cname = t == null ? "" : t.FullName;
            string str = string.Format("{0}{1}\t{2}\t[{3}]{4}::{5}", "<@>MTX<@>", kind, "i-AUD", DateTime.Now.ToString("MM-dd hh:mm:ss.fff"), cname + "." + methodName, getExceptionLog(ex));
            RunWork(str);
        }

        /// <summary>
        /// Walks from the outer exception through each InnerException, appending message and stack
        /// trace with no separator between entries; a null ex gives an empty string.
        /// </summary>
        private static string getExceptionLog(Exception ex)
        {
            string logs = "";
            Exception exTemp = ex;

            while (exTemp != null)
            {
                logs += "Message : " + exTemp.Message;

                if (exTemp.StackTrace != null)
                    logs += "StackTrace : " + exTemp.StackTrace;

                exTemp = exTemp.InnerException;
            }
            return logs;
        }

        public static void WriteLog(enDebugType type, string key, string value)
        {
            string kind = "";
            switch (type)
            {
                case enDebugType.Debug:
                    kind = "DBG";
                    break;
                case enDebugType.Performance:
                    kind = "PER";
                    break;
                case enDebugType.Error:
                    kind = "ERR";
                    break;
                case enDebugType.env:
                    kind = "ENV";
                    break;
                case enDebugType.SQL:
                case enDebugType.ServerSQL:
                    kind = "SQL";
                    break;
            }
            
            RunWork(string.Format("{0}{1}\t{2}\t[{3}]{4}::{5}", "<@>MTX<@>", kind, "i-AUD", DateTime.Now.ToString("MM-dd hh:mm:ss.fff"), key, value));
        }

        /// <summary>
        /// Wraps userCode and key in start, separator and end markers ahead of the bracketed
        /// timestamp, instead of the tab-separated layout of the other overloads.
        /// </summary>
        public static void WriteLog(enDebugType type, string userCode, string key, string content)
        {
            string kind = "";
            switch (type)
            {
                case enDebugType.Debug:
                    kind = "DBG";
                    break;
                case enDebugType.Performance:
                    kind = "PER";
                    break;
                case enDebugType.Error:
                    kind = "ERR";
                    break;
                case enDebugType.env:
                    kind = "ENV";
                    break;
                case enDebugType.SQL:
                case enDebugType.ServerSQL:
                    kind = "SQL";
                    break;
            }
            string str = "<@>MTX<@>" + kind + "\t" + "i-AUD" + "\t<@SOK@>" + userCode + "<@!@>" + key + "<@EOK@>" + "[" + DateTime.Now.ToString("MM-dd hh:mm:ss.fff") + "]" + content;

            RunWork(str);
        }

        public static void WriteLog(enDebugType type, Type t, string methodname, string value)
        {
            string kind = "";
            switch (type)
            {
                case enDebugType.Debug:
                    kind = "DBG";
                    break;
                case enDebugType.Performance:
                    kind = "PER";
                    break;
                case enDebugType.Error:
                    kind = "ERR";
                    break;
                case enDebugType.env:
                    kind = "ENV";
                    break;
                case enDebugType.SQL:
                    kind = "SQL";
                    break;
            }

            string cname = t == null ? "" : t.FullName;
            // Puts the timestamp first, joins type name and method with '.', and places ':::'
            // before the value.
            string str = string.Format("{0}{1}\t{2}\t[{5}]{3}.{4}:::{6}", "<@>MTX<@>", kind, "i-AUD", cname, methodname, DateTime.Now.ToString("MM-dd hh:mm:ss.fff"), value);
            RunWork(str);

        }

        /// <summary>
        /// Both are created on the first RunWork call and reused for the life of the process; the
        /// queue is shared between callers and the worker.
        /// </summary>
        static System.ComponentModel.BackgroundWorker mWorker = null;
        static Queue<string> mMessageQueue = null;
        /// <summary>
        /// Enqueues the message, then starts the worker only when it is not already running. A
        /// running worker picks up the new entry if it has not yet found the queue empty. Any
        /// failure here is swallowed, so RunWork never throws.
        /// </summary>
        public static void RunWork(string msg)
        {
            try
            {
                if (mMessageQueue == null)
                    mMessageQueue = new Queue<string>(1024);

                mMessageQueue.Enqueue(msg);


                if (mWorker == null)
                {
                    mWorker = new BackgroundWorker();
                    mWorker.DoWork += delegate(System.Object sender, System.ComponentModel.DoWorkEventArgs e)
                    {
                        try
                        {
                            string HEAD = "<@S@>";
                            string REAR = "<@E@>";
                            string EOF = "<@EOF@>";
                            // Drains until empty, then DoWork returns and the worker stays idle
                            // until the next RunWork call.
                            while (mMessageQueue.Count > 0)
                            {
                                string tmp = mMessageQueue.Dequeue();

                                if (tmp == null)
                                    continue;

                                // Messages over 4000 characters are split into 3500-character
                                // pieces, each prefixed with the same HEAD+key+REAR tag, and a
                                // final tag+EOF line closes the set. A 9000-character message
                                // gives pieces of 3500, 3500 and 2000, plus the EOF line.
                                if (tmp.Length > 4000)
                                {
                                    string Key = HEAD + GetUniqueKey() + REAR;
                                    while (true)
                                    {
                                        if (tmp.Length <= 0)
                                        {
                                            System.Diagnostics.Debug.WriteLine(Key + EOF);
                                            break;
                                        }

                                        if (tmp.Length > 3500)
                                        {
                                            String au = tmp.Substring(0, 3500);
                                            // Debug.WriteLine is compiled only into builds with
                                            // DEBUG defined; in other builds the worker still
                                            // drains the queue but writes nothing.
                                            System.Diagnostics.Debug.WriteLine(Key + au);
                                            tmp = tmp.Substring(3500, tmp.Length - 3500);
                                        }
                                        else
                                        {
                                            System.Diagnostics.Debug.WriteLine(Key + tmp);
                                            tmp = "";
                                        }
                                    }
                                }
                                else
                                    System.Diagnostics.Debug.WriteLine(tmp);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure drops every queued message, so the next run starts from an
                            // empty queue.
                            if (mMessageQueue != null)
                                mMessageQueue.Clear();

                            System.Diagnostics.Debug.WriteLine(ex.ToString());
                        }
                    };
                }

              if(!mWorker.IsBusy) {
                mWorker.RunWorkerAsync();
              }
            }
            catch { }
        }

        /// <summary>
        /// Multiplies (byte+1) over the 16 bytes of a new GUID, letting the long wrap on overflow
        /// in the default unchecked context. It then subtracts the current tick count and formats
        /// the result in lowercase hex, with negative results printing as 16 two's-complement
        /// digits. Once the factors of two reach 64 or more, the product wraps to 0 and the key
        /// depends only on the clock.
        /// </summary>
        public static string GetUniqueKey()
        {
            string Key;
            long i = 1;

            foreach (byte b in Guid.NewGuid().ToByteArray())
            {
                i *= ((int)b + 1);
            }

            Key = string.Format("{0:x}", i - DateTime.Now.Ticks);

            return Key;
        }


    }
}
