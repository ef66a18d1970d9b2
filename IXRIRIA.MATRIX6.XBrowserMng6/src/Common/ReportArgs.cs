namespace IXRIRIA.MATRIX6.XBrowserMng6.Common
{
    /// <summary>The report of content_action.jsp?actionKey=searchReportInfo (WidgetViewModel.GetFileInfo).</summary>
    public class ReportArgs
    {
        public string REPORT_CODE { get; set; }
        public string REPORT_NAME { get; set; }
        public string REPORT_DESC { get; set; }
        public string MODULE_CODE { get; set; }
        public string FOLDER_CODE { get; set; }
    }
}
