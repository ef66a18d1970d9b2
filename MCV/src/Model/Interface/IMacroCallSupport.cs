namespace MCV.Model
{
    /// <summary>
    /// A control that calls an Excel macro when its value changes.
    /// </summary>
    public interface IMacroCallSupport
    {
        string Macro { get; set; }

        bool MacroSkipFlag { get; set; }
    }
}
