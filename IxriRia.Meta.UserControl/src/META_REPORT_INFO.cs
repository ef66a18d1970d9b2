using System;
using System.Windows.Forms;
using IxriRia.Meta.Base;
using IxriRia.Meta.Biz;
using IxriRia.Meta.Util;
using MatrixCoreLib;

namespace IxriRia.Meta.UserControl
{
    /// <summary>
    /// Detail of a report in the impact analysis: the meta fields its tables use that the repository no longer
    /// holds (GetMetaReportNotValidateFieldList). Execute returns at once, or waits for the reply.
    /// </summary>
    public class META_REPORT_INFO : BaseUserControl
    {
        private MatrixGridSheet FSheet = new MatrixGridSheet();
        private ReturnPacket FPacket = null;

        public META_REPORT_INFO(BaseGlobal global) : base(global)
        {
            FSheet.Global = global;
            FSheet.Dock = DockStyle.Fill;
            this.Controls.Add(FSheet);
        }

        public MatrixGridSheet Sheet
        {
            get { return FSheet; }
        }

        public void Execute(string reportCode, bool wait)
        {
            Global.CoreConnection.OnExecuteComplete -= CoreConnection_OnExecuteComplete;
            Global.CoreConnection.OnExecuteComplete += CoreConnection_OnExecuteComplete;
            FPacket = BizFactory.GetBizObject(Global).GetMetaReportNotValidateFieldList(Global, reportCode);
            if (!string.IsNullOrEmpty(FPacket.ErrorMessage))
            {
                Global.CoreConnection.OnExecuteComplete -= CoreConnection_OnExecuteComplete;
                MsgBox.Error(Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), FPacket.ErrorMessage, this);
                return;
            }
            while (wait && FPacket != null)
                Application.DoEvents();
        }

        private void CoreConnection_OnExecuteComplete(enRequestType code, object tag, int wParam, object lParam)
        {
            if (FPacket == null) return;
            BizReturnType result = BizFactory.GetReturnPacket(code, tag, wParam, lParam, FPacket, Global);
            if (result == BizReturnType.ReciveNone) return;
            Global.CoreConnection.OnExecuteComplete -= CoreConnection_OnExecuteComplete;
            ReturnPacket packet = FPacket;
            FPacket = null;
            if (result == BizReturnType.ReciveOK)
            {
                FSheet.__CurrentDataSource = packet.ReturnDataTable;
                FSheet.__CurrentView.PopulateColumns();
            }
            else
                MsgBox.Error(Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), packet.ErrorMessage, this);
        }
    }
}
