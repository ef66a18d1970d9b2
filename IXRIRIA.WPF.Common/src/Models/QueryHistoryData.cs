namespace IXRIRIA.WPF.Common.Models
{
    /// <summary>
    /// One entry of the query history: the query, when it ran, on which connection and server.
    /// </summary>
    public class QueryHistoryData
    {
        public QueryHistoryData(string query, string executeDate, string connName, string serverAddr)
        {
            Query = query;
            ExecuteDate = executeDate;
            ConnName = connName;
            ServerAddr = serverAddr;
        }

        public string Query { get; set; }
        public string ExecuteDate { get; set; }
        public string ConnName { get; set; }
        public string ServerAddr { get; set; }
    }
}
