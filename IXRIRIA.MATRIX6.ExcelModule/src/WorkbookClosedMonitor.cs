namespace IXRIRIA.MATRIX6.ExcelModule
{
    /// <summary>
    /// Watcher of the workbooks Excel closes (the module keeps one; Excel raises no event after a close).
    /// </summary>
    public class WorkbookClosedMonitor
    {
    }
}
