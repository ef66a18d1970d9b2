using System;
using System.Windows.Forms;
using IxriRia.Meta.Base;

namespace IxriRia.Meta.UserControl.Effect
{
    /// <summary>
    /// The change history of a schema (DBMS_SID, SCHEMA_NAME of the connection CONN_CODE): the impact check list
    /// of its changes, which saves the work and lists earlier works.
    /// </summary>
    public class frmTableChangeMain : BasePopWin
    {
        private EffectCheckListSave FCheckList;

        public frmTableChangeMain(BaseGlobal global) : base(global)
        {
            FCheckList = new EffectCheckListSave(global);
            FCheckList.Dock = DockStyle.Fill;
            this.Controls.Add(FCheckList);
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Load += new EventHandler(frmTableChangeMain_Load);
        }

        public string DBMS_SID { get; set; }
        public string SCHEMA_NAME { get; set; }
        public string CONN_CODE { get; set; }

        private void frmTableChangeMain_Load(object sender, EventArgs e)
        {
            this.Text = string.Format("[{0}] {1}", DBMS_SID, SCHEMA_NAME);
            FCheckList.DBMS_SID = DBMS_SID;
            FCheckList.SCHEMA_NAME = SCHEMA_NAME;
        }
    }
}
