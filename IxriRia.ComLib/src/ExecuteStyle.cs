namespace IxriRia.ComLib
{
    /// <summary>
    /// ExecuteStyle Enumeration
    /// Grid(1), Excel(2)
    /// </summary>
    public enum ExecuteStyle
    {
        /// <summary>
        /// Values start at 1, so 0 is not a named style.
        /// </summary>
        Grid = 1,
        Excel = 2
    }
}
