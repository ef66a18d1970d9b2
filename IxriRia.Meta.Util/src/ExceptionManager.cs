using System;
using System.Diagnostics;

namespace IxriRia.Meta.Util
{
    /// <summary>Where the designer's caught exceptions are published: the trace output.</summary>
    public class ExceptionManager
    {
        private static readonly ExceptionManager FInstance = new ExceptionManager();

        public static ExceptionManager GetInstance()
        {
            return FInstance;
        }

        /// <summary>Writes the exception to the trace output and returns its message (ComLib shows it to the user).</summary>
        public string Publish(Exception ex)
        {
            Trace.WriteLine(string.Format("<@>MTX<@>ERR\ti-META Designer\t{0} [{1:MM-dd hh:mm:ss.fff}]", ex, DateTime.Now));
            return ex.Message;
        }
    }
}
