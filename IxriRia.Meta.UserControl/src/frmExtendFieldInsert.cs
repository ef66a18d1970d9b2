using System;
using System.Windows.Forms;
using IxriRia.Meta.Base;
using IxriRia.Meta.Biz;
using IxriRia.Meta.Util;

namespace IxriRia.Meta.UserControl
{
    /// <summary>
    /// New (or, with AttributeCode set, changed) extension column of a table: a name and the expression it
    /// stands for (MTX_META_ATTR, TYPE_NO 7, after the table's last column). OK saves it at once.
    /// </summary>
    public class frmExtendFieldInsert : BasePopWin
    {
        private TextBox txtName = new TextBox();
        private TextBox txtSource = new TextBox();
        private Button btnOK = new Button();
        private Button btnCancel = new Button();
        private string FAttributeCode = "";

        public frmExtendFieldInsert(BaseGlobal global) : base(global)
        {
            TableLayoutPanel panel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3 };
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            panel.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
            panel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            panel.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            txtSource.Multiline = true;
            txtName.Dock = DockStyle.Fill;
            txtSource.Dock = DockStyle.Fill;
            panel.Controls.Add(new Label { Text = global.ReourceHelper.GetString("COM_LABEL_NAME"), Dock = DockStyle.Fill }, 0, 0);
            panel.Controls.Add(txtName, 1, 0);
            panel.Controls.Add(new Label { Text = "SQL", Dock = DockStyle.Fill }, 0, 1);
            panel.Controls.Add(txtSource, 1, 1);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
            btnCancel.Text = global.ReourceHelper.GetString("ButtonCancel");
            btnOK.Text = global.ReourceHelper.GetString("ButtonOK");
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOK);
            panel.Controls.Add(buttons, 1, 2);
            this.Controls.Add(panel);
            this.ClientSize = new System.Drawing.Size(420, 200);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            btnOK.Click += new EventHandler(btnOK_Click);
            btnCancel.Click += (s, e) => DialogResult = DialogResult.Cancel;
            initColtrols();
        }

        public override void initLocalization()
        {
            this.Text = Global.ReourceHelper.GetString("frmExtendFieldInsert_Text");
        }

        public string DBMSCode { get; set; }
        public string SchemaCode { get; set; }
        public string EntityCode { get; set; }
        public string EntitySource { get; set; }
        public int MaxRowSeq { get; set; }
        public QueryDataCollectionPacket QueryDataCollection { get; set; }

        public string AttributeCode
        {
            get { return FAttributeCode; }
            set { FAttributeCode = value; }
        }

        public string AttributeName
        {
            get { return txtName.Text.Trim(); }
            set { txtName.Text = value; }
        }

        public string AttributeSource
        {
            get { return txtSource.Text.Trim(); }
            set { txtSource.Text = value; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (AttributeName.Length == 0 || AttributeSource.Length == 0)
            {
                (AttributeName.Length == 0 ? txtName : txtSource).Focus();
                return;
            }
            bool isNew = string.IsNullOrEmpty(FAttributeCode);
            if (isNew)
                FAttributeCode = EntityCode + "." + AttributeName;

            QueryDataPacket packet = new QueryDataPacket("MTX_META_ATTR", isNew ? WorkType.INSERT : WorkType.UPDATE);
            packet.Columns.Add(new ColumnItem("ATTR_CODE", FAttributeCode, ColumnType.String, true));
            packet.Columns.Add(new ColumnItem("ATTR_NAME", AttributeName));
            packet.Columns.Add(new ColumnItem("ATTR_SOURCE", AttributeSource));
            if (isNew)
            {
                packet.Columns.Add(new ColumnItem("ENTITY_CODE", EntityCode));
                packet.Columns.Add(new ColumnItem("TYPE_NO", "7", ColumnType.NoChar));
                packet.Columns.Add(new ColumnItem("ATTR_SEQ", MaxRowSeq, ColumnType.Int));
                packet.Columns.Add(new ColumnItem("CREATE_DATE", BizFactory.GetBizObject(Global).GetSysDateText(), ColumnType.SysDate));
            }
            else
                packet.Columns.Add(new ColumnItem("MODIFY_DATE", BizFactory.GetBizObject(Global).GetSysDateText(), ColumnType.SysDate));
            QueryDataCollection.DataPcketCollection.Add(packet);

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
