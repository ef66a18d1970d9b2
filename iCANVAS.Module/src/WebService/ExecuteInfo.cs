/*
 * Holds the report code, execute code and page for one execution request.
 */
namespace iCANVAS.Module.WebService
{
    public class ExecuteInfo
    {
        public string ReportCode { get; set; }
        public string ExecuteCode { get; set; }
        public string ExecutePage { get; set; }
    }
}
