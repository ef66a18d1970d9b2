using System;
using System.Windows.Forms;
using IxriRia.Meta.Base;
using IxriRia.Meta.Biz;
using IxriRia.Meta.Const;
using IxriRia.Meta.Doc;
using IxriRia.Meta.Util;

namespace IxriRia.Meta.UserControl
{
    /// <summary>
    /// New (or, with EntityCode set, changed) extension table of a schema: a name, a description and the SQL it
    /// stands for (MTX_META_OBJECT, TYPE_NO 6, under ParentCode). OK saves it at once.
    /// </summary>
    public class frmExtendTableInsert : BasePopWin
    {
        private TextBox txtName = new TextBox();
        private TextBox txtDesc = new TextBox();
        private TextBox txtSource = new TextBox();
        private Button btnOK = new Button();
        private Button btnCancel = new Button();
        private ConnectionInfo FConnectionInfo;
        private string FEntityCode = "";

        public frmExtendTableInsert(BaseGlobal global) : base(global)
        {
            TableLayoutPanel panel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4 };
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            panel.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
            panel.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
            panel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            panel.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            txtSource.Multiline = true;
            txtSource.ScrollBars = ScrollBars.Both;
            foreach (Control c in new Control[] { txtName, txtDesc, txtSource }) c.Dock = DockStyle.Fill;
            panel.Controls.Add(new Label { Text = global.ReourceHelper.GetString("COM_LABEL_NAME"), Dock = DockStyle.Fill }, 0, 0);
            panel.Controls.Add(txtName, 1, 0);
            panel.Controls.Add(new Label { Text = global.ReourceHelper.GetString("COM_LABEL_DESC"), Dock = DockStyle.Fill }, 0, 1);
            panel.Controls.Add(txtDesc, 1, 1);
            panel.Controls.Add(new Label { Text = "SQL", Dock = DockStyle.Fill }, 0, 2);
            panel.Controls.Add(txtSource, 1, 2);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
            btnCancel.Text = global.ReourceHelper.GetString("ButtonCancel");
            btnOK.Text = global.ReourceHelper.GetString("ButtonOK");
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOK);
            panel.Controls.Add(buttons, 1, 3);
            this.Controls.Add(panel);
            this.ClientSize = new System.Drawing.Size(480, 320);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            btnOK.Click += new EventHandler(btnOK_Click);
            btnCancel.Click += (s, e) => DialogResult = DialogResult.Cancel;
            initColtrols();
        }

        public override void initLocalization()
        {
            this.Text = Global.ReourceHelper.GetString("frmExtendTableInsert_Text");
        }

        public string ParentCode { get; set; }
        public string SchemaCode { get; set; }
        public QueryDataCollectionPacket QueryDataCollection { get; set; }

        public ConnectionInfo ConnectionInfo
        {
            set { FConnectionInfo = value; }
        }

        public string EntityCode
        {
            get { return FEntityCode; }
            set { FEntityCode = value; }
        }

        public string EntityName
        {
            get { return txtName.Text.Trim(); }
        }

        public string Description
        {
            get { return txtDesc.Text.Trim(); }
        }

        public string EntitySource
        {
            get { return txtSource.Text.Trim(); }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (EntityName.Length == 0 || EntitySource.Length == 0)
            {
                (EntityName.Length == 0 ? txtName : txtSource).Focus();
                return;
            }
            bool isNew = string.IsNullOrEmpty(FEntityCode);
            if (isNew)
                FEntityCode = SchemaUtility.GetMetaEntityCode(Global, FConnectionInfo, SchemaCode, EntityName);

            QueryDataPacket packet = new QueryDataPacket("MTX_META_OBJECT", isNew ? WorkType.INSERT : WorkType.UPDATE);
            packet.Columns.Add(new ColumnItem("ENTITY_CODE", FEntityCode, ColumnType.String, true));
            packet.Columns.Add(new ColumnItem("ENTITY_LOGICALNAME", EntityName));
            packet.Columns.Add(new ColumnItem("ENTITY_COMMENTS", Description));
            packet.Columns.Add(new ColumnItem("ENTITY_SOURCE", EntitySource));
            if (isNew)
            {
                packet.Columns.Add(new ColumnItem("SCHEMA_NAME", SchemaCode));
                packet.Columns.Add(new ColumnItem("TYPE_NO", "6", ColumnType.NoChar));
                packet.Columns.Add(new ColumnItem("DBMS_CODE", FConnectionInfo.Key));
                packet.Columns.Add(new ColumnItem("DBMS_SID", FConnectionInfo.SID));
                packet.Columns.Add(new ColumnItem("PARENT_ENTITY_CODE", ParentCode));
                packet.Columns.Add(new ColumnItem("CREATE_DATE", BizFactory.GetBizObject(Global).GetSysDateText(), ColumnType.SysDate));
            }
            else
                packet.Columns.Add(new ColumnItem("MODIFY_DATE", BizFactory.GetBizObject(Global).GetSysDateText(), ColumnType.SysDate));
            QueryDataCollection.DataPcketCollection.Add(packet);
            if (isNew)
            {
                packet = new QueryDataPacket("MTX_META_RELATION", WorkType.INSERT);
                packet.Columns.Add(new ColumnItem("ENTITY_CODE", FEntityCode, ColumnType.String, true));
                packet.Columns.Add(new ColumnItem("P_ENTITY_CODE", ParentCode, ColumnType.String, true));
                QueryDataCollection.DataPcketCollection.Add(packet);
            }

            ReturnPacket result = BizFactory.GetBizObject(Global).ExecuteDataCollection(Global, QueryDataCollection);
            QueryDataCollection.DataPcketCollection.Clear();
            if (!string.IsNullOrEmpty(result.ErrorMessage))
            {
                MsgBox.Error(Global.ReourceHelper.GetString("ERROR_MSG_SERVER"), result.ErrorMessage, this);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
