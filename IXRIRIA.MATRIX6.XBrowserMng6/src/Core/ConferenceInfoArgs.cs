using System.Collections.Generic;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Core
{
    /// <summary>One index row of a conference (conf_action.jsp?actionKey=selectConfIdxList).</summary>
    public class ConferenceInfoArgs
    {
        public string CONF_NAME { get; set; }
        public string CONF_FILE_NO { get; set; }
        public string REPORT_CODE { get; set; }
        public string IDX_NAME { get; set; }
        public string IDX_DEPTH { get; set; }
        public string FILE_PATH { get; set; }
        public string REPORT_PATH { get; set; }
        public string FILE_DESC { get; set; }
        public string FILE_ATTR { get; set; }
        public string FILE_TYPE { get; set; }
        public string CONV_FLAG { get; set; }
    }

    /// <summary>The JSON answer of selectConfIdxList: { "idx_list": [ ... ] }.</summary>
    public class ConferenceInfoListArgs
    {
        public List<ConferenceInfoArgs> idx_list { get; set; }
    }
}
