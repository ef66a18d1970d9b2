namespace IXRIRIA.WPF.QueryEditor.Enumerations
{
    /// <summary>
    /// Decides whether VariableManager uses per-tab or shared variables.
    /// </summary>
    public enum ProductType
    {
        iSTUDIO,
        belveLia,
    }
}
