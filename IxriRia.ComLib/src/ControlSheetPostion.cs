namespace IxriRia.ComLib
{
    /// <summary>
    /// ControlSheetPostion Enumeration
    /// </summary>
    public enum ControlSheetPostion
    {
        /// <summary>
        /// Top is 0, so it is the default value.
        /// </summary>
        Top = 0,
        Left = 1
    }
}
