using System;

namespace IxriRia.ComLib
{
    /// <summary>
    /// InputBoxType Enumeration
    /// Cell(1), Range(2), PivotPageField(3) PivotTable(4)
    /// </summary>
    public enum InputBoxType
    {
        /// <summary>
        /// Values start at 1, so 0 is not a named input box type.
        /// </summary>
        Cell = 1,
        Range = 2,
        PivotPageField = 3,
        Pivot = 4
    }
}
