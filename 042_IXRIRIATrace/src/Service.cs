/*
 * Declares shared tracing types: a callback taking a process id and text, trace category enums and
 * message marker strings.
 */
using System.Diagnostics;

namespace IXRIRIA.Trace
{
    public delegate void OnOutputDebugStringHandler(int pid, string text);

    public enum enTraceType {
        ENV,
        PER,
        SQL,
        ERR,
        DBG
    }


    public enum typeCheck { ERR, ENV }

    public static class Constant
    {
        public const string MTXHeader = "<@>MTX<@>";
        public const string MULTI_HEADER_S = "<@S@>";
        public const string MULTI_HEADER_E = "<@E@>";
        public const string MULTI_HEADER_EOF = "<@EOF@>";
    }
}
