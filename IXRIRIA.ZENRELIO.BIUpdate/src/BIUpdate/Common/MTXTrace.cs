using System;
using System.Diagnostics;

namespace IXRIRIA.ZENRELIO.BIUpdate.Common
{
    /// <summary>
    /// The updater's trace log: one line per entry on the trace listeners.
    /// </summary>
    public static class MTXTrace
    {
        public enum enDebugType
        {
            DBG,
            ERR,
            PER
        }

        public static void WriteLog(string moduleName, enDebugType type, string message)
        {
            Trace.WriteLine(string.Format("[{0}] {1} {2:HH:mm:ss.fff} {3}", moduleName, type, DateTime.Now, message));
        }
    }
}
