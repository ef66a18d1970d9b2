using System;
using IXRIRIA.ZENRELIO.Core.Util;

namespace MCV.Common
{
    /// <summary>Kind of an entry written through LogManager.</summary>
    public enum enDebugType
    {
        Error,
        MVR,
        SQL
    }

    /// <summary>
    /// The condition viewer's log: every entry goes to the trace (MTXTrace) under ModuleName.
    /// </summary>
    public static class LogManager
    {
        public static string ModuleName = "MCViewer";

        /// <summary>
        /// Logs an exception, with all its inner exceptions, under the place it was caught.
        /// </summary>
        public static void WriteLog(string location, Exception ex)
        {
            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.Error, location + "::" + ex);
        }

        public static void WriteLog(enDebugType type, string key, string value)
        {
            MTXTrace.enDebugType traceType = type == enDebugType.Error ? MTXTrace.enDebugType.Error
                : type == enDebugType.SQL ? MTXTrace.enDebugType.SQL : MTXTrace.enDebugType.Debug;
            MTXTrace.WriteLog(ModuleName, traceType, key + "::" + value);
        }
    }
}
