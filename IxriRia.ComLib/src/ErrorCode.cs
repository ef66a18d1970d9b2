namespace IxriRia.ComLib
{
    /// <summary>
    /// ErrorCode (RefreshNull)
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// The only code defined; its value is fixed at 1000 rather than counted.
        /// </summary>
        RefreshNull = 1000
    }
}
