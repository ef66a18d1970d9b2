using System;
using System.Drawing;
using System.Windows.Forms;
using QueryBuilder.Diagram.Info;

namespace QueryBuilder.Diagram.Core
{
    /// <summary>
    /// Adds a calculated field to a table: a name, a description and a formula in which [field
    /// name] stands for a column of the table. The field joins the table and its shape.
    /// </summary>
    public class frmCalculateField : Form
    {
        private readonly TextBox txtName = new TextBox();
        private readonly TextBox txtDescription = new TextBox();
        private readonly TextBox txtFormula = new TextBox();
        private readonly ListBox lstFields = new ListBox();
        private readonly Button btnOK = new Button();
        private readonly Button btnCancel = new Button();
        private TableInfo mTable;

        public frmCalculateField()
        {
            Text = ResourceHelper.getString("CalcField", "Calc. Field");
            ClientSize = new Size(520, 300);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;

            lstFields.SetBounds(8, 8, 160, 250);
            lstFields.DoubleClick += new EventHandler(lstFields_DoubleClick);
            Label lblName = new Label { Text = "Name", Bounds = new Rectangle(176, 11, 80, 20) };
            txtName.SetBounds(260, 8, 252, 22);
            Label lblDescription = new Label { Text = "Description", Bounds = new Rectangle(176, 39, 80, 20) };
            txtDescription.SetBounds(260, 36, 252, 22);
            txtFormula.Multiline = true;
            txtFormula.SetBounds(176, 64, 336, 194);
            btnOK.SetBounds(352, 266, 75, 26);
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);
            btnCancel.SetBounds(436, 266, 75, 26);
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { lstFields, lblName, txtName, lblDescription, txtDescription, txtFormula, btnOK, btnCancel });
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
            }
        }

        public string FieldName { get { return txtName.Text; } set { txtName.Text = value; } }

        public string Formula { get { return txtFormula.Text; } set { txtFormula.Text = value; } }

        private void lstFields_DoubleClick(object sender, EventArgs e)
        {
            if (lstFields.SelectedItem == null) return;
            txtFormula.SelectedText = "[" + lstFields.SelectedItem + "]";
            txtFormula.Focus();
        }

        /// <summary>Adds the field; a missing name or formula, or a name in use, keeps the dialog open.</summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            string name = txtName.Text.Trim();
            if (mTable == null || name.Length == 0 || txtFormula.Text.Trim().Length == 0) return;
            string code = string.Format("{0}.{1}", mTable.Code, name);
            if (mTable.Fields.Contains(code))
            {
                MessageBox.Show(this, name, Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            TableFieldInfo calcField = new TableFieldInfo(code, name);
            calcField.Description = txtDescription.Text.Trim().Length > 0 ? txtDescription.Text.Trim() : name;
            calcField.PhysicalCode = name;
            calcField.ParentCode = mTable.Code;
            calcField.DataType = enDataType.Calculation;
            calcField.Formula = txtFormula.Text.Trim();
            if (mTable.Shape != null)
            {
                mTable.AddFieldEx(calcField);
                mTable.UpdateEx();
            }
            else mTable.AddField(calcField);
            DialogResult = DialogResult.OK;
        }
    }
}
