using System;
using IXRIRIA.Trace;

namespace PeldeVia.Check.Model
{
    /// <summary>
    /// One progress or result report of a check run. CheckController reuses one instance for every
    /// event of a run; the checks append their text to Message.
    /// </summary>
    public class CheckEventArgs : EventArgs
    {
        public string Message { get; set; }
        /// <summary>The trace type name (enTraceType, e.g. CHK) or 042's typeCheck name (ENV, ERR).</summary>
        public string Type { get; set; }
        public string Title { get; set; }
        public string Module { get; set; }
        public enChkCommand Command { get; set; }
        public int Step { get; set; }
        public int AllStep { get; set; }
        public CheckPlugInBase item { get; set; }
        public string ResultXML { get; set; }
        public string DetailMessage { get; set; }
    }
}
