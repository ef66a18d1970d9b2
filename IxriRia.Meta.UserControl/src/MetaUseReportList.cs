using System;
using System.Windows.Forms;
using IxriRia.Meta.Base;
using IxriRia.Meta.Biz;
using IxriRia.Meta.Util;

namespace IxriRia.Meta.UserControl
{
    /// <summary>
    /// The reports that use a meta report (MTX_META_USE_REPORT): setting MetaReportCode loads them into Sheet.
    /// </summary>
    public class MetaUseReportList : BaseUserControl
    {
        private MatrixGridSheet FSheet = new MatrixGridSheet();
        private string FMetaReportCode = null;

        public MetaUseReportList(BaseGlobal global) : base(global)
        {
            FSheet.Global = global;
            FSheet.Dock = DockStyle.Fill;
            this.Controls.Add(FSheet);
        }

        public MatrixGridSheet Sheet
        {
            get { return FSheet; }
        }

        public string MetaReportCode
        {
            get { return FMetaReportCode; }
            set
            {
                FMetaReportCode = value;
                ReturnPacket packet = BizFactory.GetBizObject(Global).GetMetaUseReports(Global, value);
                if (!string.IsNullOrEmpty(packet.ErrorMessage))
                {
                    MsgBox.Error(Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), packet.ErrorMessage, this);
                    return;
                }
                FSheet.__CurrentDataSource = packet.ReturnDataTable;
                FSheet.__CurrentView.PopulateColumns();
            }
        }
    }
}
