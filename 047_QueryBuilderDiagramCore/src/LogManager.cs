namespace QueryBuilder.Diagram.Core
{
    using IXRIRIA.ZENRELIO.Core.Util;
    using System;

    /// <summary>
    /// log manager class
    /// </summary>
    public static class LogManager
    {
        /// <summary>
        /// module name used for trace output
        /// </summary>
        private const string ModuleName = "QueryBuilder";

        /// <summary>
        /// write debug trace
        /// </summary>
        /// <param name="text">text value </param>
        public static void WriteDebug(string text)
        {
            // Every writer passes the same ModuleName, so all designer entries share one module in
            // the trace log; only the debug type differs.
            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DEBUG_INFO, text);
        }

        /// <summary>
        /// error text writer
        /// </summary>
        /// <param name="text">text value </param>
        public static void WriteError(string text)
        {
            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DEBUG_ERROR, text);
        }

        /// <summary>
        /// exception text writer
        /// </summary>
        /// <param name="name">function name</param>
        /// <param name="ex">Exception</param>
        public static void WriteError(string name, Exception ex)
        {
            // ex must not be null, since ToString is called on it. The name is joined straight
            // onto the exception text with no separator, so callers must include one in name.
            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DEBUG_ERROR, name + ex.ToString());
        }

        /// <summary>
        /// environment text writer
        /// </summary>
        /// <param name="text">text value </param>
        public static void WriteEnv(string text)
        {
            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DEBUG_ALW, text);
        }

        /// <summary>
        /// query text writer
        /// </summary>
        /// <param name="text">text value </param>
        public static void WriteQuery(string text)
        {
            // SQL text gets its own DEBUG_SQL type, kept apart from debug and error entries.
            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DEBUG_SQL, text);
        }
    }
}
