namespace IxriRia.ComLib
{
    /// <summary>
    /// SheetGridViewType Enumeration
    /// </summary>
    public enum SheetGridViewType
    {
        /// <summary>
        /// Grid is 0, so it is the default view type.
        /// </summary>
        Grid = 0,
        Sheet = 1
    }
}
