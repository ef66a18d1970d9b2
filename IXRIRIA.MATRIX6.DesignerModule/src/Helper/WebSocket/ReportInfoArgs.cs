namespace IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket
{
    /// <summary>
    /// One row of a portal folder/report list (content_action.jsp): the column names are the JSON keys.
    /// </summary>
    public class ReportInfoArgs
    {
        public string CODE { get; set; }
        public string NAME { get; set; }
        public string NAME2 { get; set; }
        public string TYPE { get; set; }
        public string PARENT { get; set; }
        public string PATH { get; set; }
        public string DES { get; set; }
        public string CREATE_DATE { get; set; }
        public string MODIFY_DATE { get; set; }
    }
}
