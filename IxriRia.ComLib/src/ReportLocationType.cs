namespace IxriRia.ComLib
{
    /// <summary>
    /// Report Location Type
    /// </summary>    
    public enum ReportLocationType
    {
        /// <summary>
        /// Values start at 1, so 0 is neither Local nor Server.
        /// </summary>
        Local = 1,
        Server = 2
    }
}
