/*
 * Holds the current and previous sheet, report and sheet-type names, plus a workbook key, as plain
 * public string fields.
 */
namespace IxriRia.ComLib
{
    public class ActiveInfo
    {
        public string SheetName = null;
        public string ReportName = null;
        public string SheetTypeName = null;

        public string PreSheetName = null;
        public string PreReportName = null;
        public string PreSheetTypeName = null;

        public string WorkBookKeyName = null;

        /// <summary>
        /// Replaces the null field initializers with empty strings, so a new instance holds no null
        /// names.
        /// </summary>
        public ActiveInfo()
        {
            this.SheetName = "";
            this.ReportName = "";
            this.SheetTypeName = "";
            this.PreSheetName = "";
            this.PreReportName = "";
            this.PreSheetTypeName = "";
            this.WorkBookKeyName = "";
        }
    }
}
