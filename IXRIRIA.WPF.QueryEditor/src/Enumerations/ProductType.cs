namespace IXRIRIA.WPF.QueryEditor.Enumerations
{
    /// <summary>
    /// Decides whether VariableManager uses per-tab or shared variables.
    /// </summary>
    public enum ProductType
    {
        iSTUDIO,
        belveLia,
        COMMON,
        QRY,
        // Spellings of the play commands: the designer (belveLia) and the engine (iSTUDIO).
        Normal = belveLia,
        Engine = iSTUDIO,
    }
}
