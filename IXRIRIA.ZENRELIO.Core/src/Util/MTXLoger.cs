using System;
using System.IO;

namespace IXRIRIA.ZENRELIO.Core.Util
{
    /// <summary>
    /// Log file of the process: one file a day under the user's local application data
    /// (IXRIRIA\Log\yyyyMMdd.log), each line also written to the trace.
    /// </summary>
    public static class MTXLoger
    {
        public enum enLogType
        {
            logInfo = 0,
            logDebug = 1,
            logError = 2,
            Error = logError,
            ERROR = logError,
            ERR = logError,
            Exception = 3,
        }

        /// <summary>
        /// Names of the log channels callers pass as module name.
        /// </summary>
        public static class enFilePath
        {
            public const string Query = "Query";
        }

        private static readonly object _lock = new object();

        public static string LogFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IXRIRIA", "Log"); }
        }

        public static void LogWrite(enLogType logType, string message, params object[] args)
        {
            try
            {
                if (args != null && 0 < args.Length) message = string.Format(message, args);
                string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}", DateTime.Now, logType, message);
                System.Diagnostics.Trace.WriteLine(line);
                lock (_lock)
                {
                    Directory.CreateDirectory(LogFolder);
                    File.AppendAllText(Path.Combine(LogFolder, DateTime.Now.ToString("yyyyMMdd") + ".log"), line + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
