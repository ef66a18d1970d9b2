namespace MCV.Controls
{
    /// <summary>A single date picker tells its new value (in its ValueFormat; empty when cleared).</summary>
    public delegate void evtDataPickerSelectionChanged(string value);

    /// <summary>A single date picker has loaded; its model applies the styles.</summary>
    public delegate void DataPickerLoaded();

    /// <summary>A between picker tells its new "from;to" value.</summary>
    public delegate void evtDataPickerBtSelectionChanged(string value);

    /// <summary>A between picker has loaded; its model applies the styles.</summary>
    public delegate void evtDataPickerLoaded();

    /// <summary>
    /// How many rows a code popup lets the user pick. Left unset (0), the popup's definition
    /// decides (module type "PM" picks several).
    /// </summary>
    public enum enCommonPopUpSelectionMode
    {
        Single = 1,
        Multiple = 2
    }
}
