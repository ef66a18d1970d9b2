using System;
using System.Runtime.InteropServices;

namespace MatrixReportEditor
{
    /// <summary>
    /// The result of a script check: on failure, the message and the 1-based line of the first error
    /// (-1 when no line is known).
    /// </summary>
    [ComVisible(false)]
    public class ScriptDebugArgs : EventArgs
    {
        public ScriptDebugArgs(bool isSuccess, int lineNumber, string message)
        {
            this.IsSuccess = isSuccess;
            this.LineNumber = lineNumber;
            this.Message = message;
        }

        public bool IsSuccess { get; set; }
        public int LineNumber { get; set; }
        public string Message { get; set; }
    }
}
