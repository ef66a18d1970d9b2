using System;
using System.Diagnostics;
using System.Linq;

namespace IXRIRIA.ZENRELIO.Core.Util
{
    /// <summary>
    /// Trace log of every module: each line goes to the trace listeners and, through PipeTrace, to the
    /// trace tool when it runs, in the tool's form "&lt;@&gt;MTX&lt;@&gt;TYPE\tMODULE\tTEXT".
    /// </summary>
    public static class MTXTrace
    {
        /// <summary>
        /// Kind of a trace line, written into the line by name. The callers across the suite use many
        /// spellings; each has its own value.
        /// </summary>
        public enum enDebugType
        {
            ERR = 0,
            Error = 1,
            ERROR = 2,
            DBG = 3,
            Debug = 4,
            DEBUG = 5,
            Exception = 6,
            Info = 7,
            PER = 8,
            SQL = 9,
            ENV = 10,
            FUNCTION = 11,
            ALL = 12,
            Alarm = 13,
            Analysis = 14,
            AppStatus = 15,
            BEGIN = 16,
            BIZ_LOG = 17,
            CLASS = 18,
            CRUD = 19,
            CURRENT = 20,
            Catch = 21,
            Critical = 22,
            DEBUG_ALW = 23,
            DEBUG_ERROR = 24,
            DEBUG_EXCEPTION = 25,
            DEBUG_INFO = 26,
            DEBUG_SQL = 27,
            DESGINE = 28,
            D_ERROR = 29,
            D_INFO = 30,
            D_TRACE = 31,
            DebugException = 32,
            DebugInformation = 33,
            Debugging = 34,
            Detail = 35,
            Dev = 36,
            E = 37,
            END = 38,
            ESError = 39,
            EXCEPTION = 40,
            ErrorLog = 41,
            ErrorTrace = 42,
            ExceptionLog = 43,
            FAIL = 44,
            FATAL = 45,
            Fatal = 46,
            HighPerformance = 47,
            I = 48,
            IMPORTANT = 49,
            INFO = 50,
            INFO2 = 51,
            INFORMATION = 52,
            INF_REL = 53,
            IXRIRIA = 54,
            Information = 55,
            LOG_ERROR = 56,
            LOG_EXECUTE_ERROR = 57,
            Llevel_0 = 58,
            Llevel_4 = 59,
            MID = 60,
            MSG_DEBUG = 61,
            MTX_Debug = 62,
            MTX_Error = 63,
            Message = 64,
            MethodCall = 65,
            N = 66,
            NOTICE = 67,
            NOTIFY = 68,
            Normal = 69,
            PROGRAM_TRACE = 70,
            Perform = 71,
            Performance = 72,
            Popup = 73,
            QUERY = 74,
            RELEASE = 75,
            Release = 76,
            STATE = 77,
            SYSTEM = 78,
            Special = 79,
            Stack = 80,
            Success = 81,
            System = 82,
            TRACE = 83,
            TRACE_ERROR = 84,
            T_MTXTRACE_DETAIL = 85,
            T_MTXTRACE_ERROR = 86,
            TailError = 87,
            Tempolary = 88,
            Trace = 89,
            TraceData = 90,
            TraceError = 91,
            Trap = 92,
            USER = 93,
            Verbose = 94,
            W3WError = 95,
            WARN = 96,
            WEBSOCKET = 97,
            Warn = 98,
            Warning = 99,
            debug = 100,
            error = 101,
            exception = 102,
            infoTest = 103,
            trace = 104,
        }

        public static void WriteLog(string moduleName, enDebugType debugType, string message, params object[] args)
        {
            try
            {
                if (args != null && 0 < args.Length) message = string.Format(message, args);
                string line = string.Format("<@>MTX<@>{0}\t{1}\t{2}", ToolType(debugType), moduleName, message);
                Trace.WriteLine(line);
                PipeTrace.SendMessageAsync(line);
            }
            catch (FormatException)
            {
                WriteLog(moduleName, debugType, message);
            }
        }

        /// <summary>
        /// The trace tool's type of a line (it lists only DBG, PER, ERR, ENV and SQL): errors, failures and
        /// exceptions are ERR, SQL and queries SQL, performance PER, environment and system ENV, the rest DBG.
        /// </summary>
        static string ToolType(enDebugType debugType)
        {
            string name = debugType.ToString().ToUpperInvariant();
            if (name == "E" || new[] { "ERR", "EXC", "FAIL", "FATAL", "CRITICAL", "CATCH", "TRAP" }.Any(name.Contains)) return "ERR";
            if (name.Contains("SQL") || name == "QUERY") return "SQL";
            if (name.StartsWith("PER") || name.Contains("PERFORM")) return "PER";
            if (name == "ENV" || name == "SYSTEM") return "ENV";
            return "DBG";
        }

        public static void WriteLog(string moduleName, enDebugType debugType, Exception ex)
        {
            WriteLog(moduleName, debugType, Convert.ToString(ex));
        }

        public static void WriteLog(string moduleName, Exception ex)
        {
            WriteLog(moduleName, enDebugType.Exception, Convert.ToString(ex));
        }

        /// <summary>
        /// Performance line: the code names the measured object (report, token), the message carries
        /// the #..._START# / #..._END# markers.
        /// </summary>
        public static void WritePerfLog(string moduleName, string code, string message, params object[] args)
        {
            WriteLog(moduleName, enDebugType.Performance, "[" + code + "] " + message, args);
        }
    }
}
