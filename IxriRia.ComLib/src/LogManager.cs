using System;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IxriRia.ComLib
{
    /// <summary>
    /// The report designer's log: each entry goes to the trace (MTXTrace) under "ComLib", as key::value.
    /// </summary>
    public static class LogManager
    {
        public static void WriteLog(enDebugType type, string key, string value)
        {
            MTXTrace.enDebugType traceType = type == enDebugType.Error ? MTXTrace.enDebugType.Error
                : type == enDebugType.SQL ? MTXTrace.enDebugType.SQL
                : type == enDebugType.Performance ? MTXTrace.enDebugType.PER
                : type == enDebugType.env ? MTXTrace.enDebugType.ENV : MTXTrace.enDebugType.Debug;
            MTXTrace.WriteLog("ComLib", traceType, "{0}::{1}", key, value);
        }
    }
}
