namespace IXRIRIA.MATRIX6.XBrowserMng6.Model
{
    /// <summary>Title menu commands sent by name to the report's add-in (ViewerWindow.MenuControl).</summary>
    public enum enPopupTopMenu
    {
        DisabledCache,
        EnabledCache
    }
}
