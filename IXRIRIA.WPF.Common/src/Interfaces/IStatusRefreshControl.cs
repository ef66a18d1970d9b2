namespace IXRIRIA.WPF.Common.Interfaces
{
    /// <summary>
    /// A menu or toolbar that re-reads the enabled state of its commands.
    /// </summary>
    public interface IStatusRefreshControl
    {
        void RefreshToolBarStatus();
    }
}
