using System;
using System.Diagnostics;

namespace IxriRia.Meta.Util
{
    /// <summary>The designer's work log: each call and its result written to the trace output.</summary>
    public class Logger
    {
        private static readonly Logger FInstance = new Logger();

        public static Logger GetInstance()
        {
            return FInstance;
        }

        public void WriteLog(object sender, string method, string message, bool isError)
        {
            Trace.WriteLine(string.Format("<@>MTX<@>{0}\ti-META Designer\t{1}.{2}\t{3} [{4:MM-dd hh:mm:ss.fff}]",
                isError ? "ERR" : "DBG", sender == null ? "" : sender.GetType().Name, method, message, DateTime.Now));
        }

        public void WriteLog(object sender, string method, string message)
        {
            WriteLog(sender, method, message, false);
        }

        public void WriteLog(string method, string message)
        {
            WriteLog(null, method, message, false);
        }

        public void WriteLog(string method, string message, Exception ex)
        {
            WriteLog(null, method, message, ex);
        }

        public void WriteLog(object sender, string method, string message, Exception ex)
        {
            WriteLog(sender, method, message + " " + ex, true);
        }
    }
}
