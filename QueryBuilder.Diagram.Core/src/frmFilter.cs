using System;
using System.Drawing;
using System.Windows.Forms;
using QueryBuilder.Diagram.Info;

namespace QueryBuilder.Diagram.Core
{
    /// <summary>
    /// Edits the WHERE condition of one table (TableInfo.Criteria). A double click on a field puts
    /// [field name] at the caret; QueryHelper turns it into the aliased column.
    /// </summary>
    public class frmFilter : Form
    {
        private readonly TextBox txtCriteria = new TextBox();
        private readonly ListBox lstFields = new ListBox();
        private readonly Button btnOK = new Button();
        private readonly Button btnCancel = new Button();
        private TableInfo mTable;

        public frmFilter()
        {
            Text = ResourceHelper.getString("TableWhere", "Table Where");
            ClientSize = new Size(520, 300);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;

            lstFields.SetBounds(8, 8, 160, 250);
            lstFields.DoubleClick += new EventHandler(lstFields_DoubleClick);
            txtCriteria.Multiline = true;
            txtCriteria.ScrollBars = ScrollBars.Vertical;
            txtCriteria.SetBounds(176, 8, 336, 250);
            btnOK.SetBounds(352, 266, 75, 26);
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);
            btnCancel.SetBounds(436, 266, 75, 26);
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { lstFields, txtCriteria, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public TableInfo Table
        {
            get { return mTable; }
            set
            {
                mTable = value;
                lstFields.Items.Clear();
                if (mTable == null) return;
                foreach (TableFieldInfo fieldInfo in mTable.Fields) lstFields.Items.Add(fieldInfo.Name);
                txtCriteria.Text = mTable.Criteria;
            }
        }

        public string Criteria
        {
            get { return txtCriteria.Text; }
        }

        private void lstFields_DoubleClick(object sender, EventArgs e)
        {
            if (lstFields.SelectedItem == null) return;
            txtCriteria.SelectedText = "[" + lstFields.SelectedItem + "]";
            txtCriteria.Focus();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (mTable != null) mTable.Criteria = txtCriteria.Text.Trim();
            DialogResult = DialogResult.OK;
        }
    }
}
