/*
 * Sends diagram-core log messages to MTXTrace.WriteLog under the fixed "QueryBuilder" category,
 * and each helper picks one enDebugType: CLASS for debug text, IMPORTANT for errors, FUNCTION for
 * environment text and QUERY for query text.
 */
using System;

namespace QueryBuilder.Diagram.Core
{
    public static class LogManager
    {
        public static void WriteDebug(string text)
        {
            IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("QueryBuilder", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.CLASS, text);
        }

        public static void WriteError(string text)
        {
            IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("QueryBuilder", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.IMPORTANT, text);
        }

        /// <summary>
        /// Puts name directly in front of the exception's full ToString text with no separator, so
        /// callers add their own spacing; a null ex throws here.
        /// </summary>
        public static void WriteError(string name, Exception ex)
        {
            IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("QueryBuilder", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.IMPORTANT, name + ex.ToString());
        }

        public static void WriteEnv(string text)
        {
            IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("QueryBuilder", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.FUNCTION, text);
        }

        public static void WriteQuery(string text)
        {
            IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("QueryBuilder", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.QUERY, text);
        }
    }
}
