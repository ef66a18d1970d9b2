namespace IXRIRIA.WPF.Common.Models
{
    /// <summary>
    /// The state of a query: ready, running, finished, failed or exporting to a file.
    /// </summary>
    public enum QueryStatus
    {
        Ready,
        ExecuteQuery,
        FinishedQueryExecution,
        QueryExecutionError,
        Export,
        READY = Ready,
        EXECUTE = ExecuteQuery,
        COMPLETED = FinishedQueryExecution,
        FILE = Export,
    }
}
