namespace IXRIRIA.MATRIX.QueryEditor.Model
{
    /// <summary>
    /// One entry of the query history (kept as XML in Settings.QueryHistoryList).
    /// </summary>
    public class QueryHistoryInfo
    {
        public string QueryString { get; set; } = string.Empty;
        public string ExcuteDate { get; set; } = string.Empty;
        public string ConnectionName { get; set; } = string.Empty;
        public string ServerURL { get; set; } = string.Empty;
    }
}
