using IXRIRIA.MATRIX6.ExcelModule.Model;

namespace IXRIRIA.MATRIX6.ExcelModule
{
    /// <summary>
    /// Log lines of the query module with the context they happened in (process, active book).
    /// </summary>
    public static class LogUtil
    {
        public static string GetLogStr(AddinModule module, ExcelViewModel vm, string message)
        {
            string book = "";
            try
            {
                if (vm != null && vm.ExcelApp != null && vm.ExcelApp.ActiveWorkbook != null) book = vm.ExcelApp.ActiveWorkbook.Name;
            }
            catch
            {
            }
            return string.Format("[{0}][{1}] {2}", module == null ? 0 : module.Property.AppInfo.ProcessID, book, message);
        }
    }
}
