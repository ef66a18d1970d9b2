using System;
using System.Data;
using System.Runtime.InteropServices;

namespace MatrixReportEditor
{
    /// <summary>
    /// The result of one DataLoader request: what was asked (ExecuteType), the caller's Tag, and the
    /// rows or the error.
    /// </summary>
    [ComVisible(false)]
    public class OnExecuteCompleteEventArgs : EventArgs
    {
        public OnExecuteCompleteEventArgs(enExecuteType t, object tag)
        {
            this.ExecuteType = t;
            this.Tag = tag;
        }

        public DataTable DataTable { get; set; }
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        public enExecuteType ExecuteType { get; set; }
        public object Tag { get; set; }
    }
}
