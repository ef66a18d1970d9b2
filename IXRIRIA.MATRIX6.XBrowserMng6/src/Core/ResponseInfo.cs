namespace IXRIRIA.MATRIX6.XBrowserMng6.Core
{
    /// <summary>The portal's answer to an action (bookmark_action.jsp, login_action.jsp): retCode "1" is success, else retMsg.</summary>
    public class ResponseInfo
    {
        public string retCode { get; set; }
        public string retMsg { get; set; }
    }
}
