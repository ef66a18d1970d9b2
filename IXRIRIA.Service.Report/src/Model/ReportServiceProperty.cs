namespace IXRIRIA.Service.Report.Model
{
    public class ReportServiceProperty
    {
        /// <summary>
        /// 최대 보고서 생성 갯수
        /// </summary>
        public int MaxReportCount { set; get; }
        /// <summary>
        /// 서버 pool 최대 허용 갯수
        /// </summary>
        public int MaxPoolCount { get; set; }
        /// <summary>
        /// Whether the pooled spreadsheet instances show their workbook UI; set on every property the pool hands out.
        /// </summary>
        public bool EnableWorkbook { get; set; }
        /// <summary>
        /// Defaults allow up to 10 reports and 5 pool items until changed.
        /// </summary>
        public ReportServiceProperty()
        {
            MaxReportCount = 10;
            MaxPoolCount = 5;   
        }
    }
}
