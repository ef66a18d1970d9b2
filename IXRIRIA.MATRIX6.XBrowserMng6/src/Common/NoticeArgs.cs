namespace IXRIRIA.MATRIX6.XBrowserMng6.Common
{
    /// <summary>One popup notice of board_action.jsp?actionKey=selectBoardPopupList.</summary>
    public class NoticeArgs
    {
        public string BOARD_CODE { get; set; }
        public string BOARD_DT_NO { get; set; }
        public string BOARD_DT_SEQ { get; set; }
        public string ACCESS_COUNT { get; set; }
    }
}
