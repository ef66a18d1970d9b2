namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    /// <summary>What a hyperlink opens (stored as a number in the book XML).</summary>
    public enum enLinkActionType
    {
        None = 0,
        Report = 1,
        Sheet = 2,
    }
}
