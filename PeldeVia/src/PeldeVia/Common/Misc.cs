using System;

namespace PeldeVia.Common
{
    public static class Misc
    {
        public static bool Is64BitOS()
        {
            return Environment.Is64BitOperatingSystem;
        }

        /// <summary>
        /// A DBG trace line (for frmMain.AppendText) naming the check step and the process it
        /// started, so that process can be found and debugged.
        /// </summary>
        public static string MakeScriptForProcDBG(string className, string methodName, string processName, int pid)
        {
            return string.Format("{0}DBG\t{1}\t{2} : {3} PID={4}", IXRIRIA.Trace.Constant.MTXHeader, className, methodName, processName, pid);
        }
    }
}
