namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    /// <summary>The mouse event that follows a hyperlink (stored as a number in the book XML).</summary>
    public enum enLinkEventType
    {
        None = 0,
        Click = 1,
        DoubleClick = 2,
    }
}
