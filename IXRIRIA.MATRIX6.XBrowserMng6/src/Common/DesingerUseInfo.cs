using System;
using System.Collections.Generic;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Common
{
    /// <summary>
    /// One designer the user may use, from the portal's getDesignerList answer (CODE: M0 meta, D0 matrix, WD canvas, SD studio, ...).
    /// </summary>
    public class DesingerUseInfo
    {
        public string CODE { get; set; }
        public string NAME { get; set; }
    }

    /// <summary>
    /// The JSON answer of content_action.jsp?actionKey=getDesignerList: { "retList": [ {CODE, NAME}, ... ] }.
    /// </summary>
    public class DesingerUseInfoList : EventArgs
    {
        public List<DesingerUseInfo> retList { get; set; } = new List<DesingerUseInfo>();
    }
}
