using System;

namespace IXRIRIA.WPF.Common.Arguments
{
    /// <summary>
    /// Raised by the editor after a query ran: its text, hash, connection and the error, if any.
    /// </summary>
    public class QueryExecutedEventArgs : EventArgs
    {
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public int Page { get; set; }
        public string Query { get; set; }
        public string QueryHashCode { get; set; }
        public string DBMSCode { get; set; }
    }
}
