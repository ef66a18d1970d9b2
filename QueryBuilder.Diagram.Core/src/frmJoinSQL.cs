using System;
using System.Drawing;
using System.Windows.Forms;
using QueryBuilder.Diagram.Info;

namespace QueryBuilder.Diagram.Core
{
    /// <summary>
    /// Edits the free SQL condition of a join between two tables. A double click on a field of
    /// either table puts [field code] at the caret; QueryHelper turns it into the aliased column.
    /// </summary>
    public class frmJoinSQL : Form
    {
        private readonly TextBox txtSQL = new TextBox();
        private readonly ListBox lstFromFields = new ListBox();
        private readonly ListBox lstToFields = new ListBox();
        private readonly Button btnOK = new Button();
        private readonly Button btnCancel = new Button();
        private TableInfo mFromTable;
        private TableInfo mToTable;

        public frmJoinSQL()
        {
            Text = "SQL";
            ClientSize = new Size(600, 320);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;

            lstFromFields.SetBounds(8, 8, 180, 270);
            lstFromFields.DoubleClick += new EventHandler(lstFields_DoubleClick);
            lstToFields.SetBounds(196, 8, 180, 270);
            lstToFields.DoubleClick += new EventHandler(lstFields_DoubleClick);
            txtSQL.Multiline = true;
            txtSQL.ScrollBars = ScrollBars.Vertical;
            txtSQL.SetBounds(384, 8, 208, 270);
            btnOK.SetBounds(432, 286, 75, 26);
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnCancel.SetBounds(516, 286, 75, 26);
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { lstFromFields, lstToFields, txtSQL, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public TableInfo FromTable
        {
            get { return mFromTable; }
            set { mFromTable = value; Fill(lstFromFields, value); }
        }

        public TableInfo ToTable
        {
            get { return mToTable; }
            set { mToTable = value; Fill(lstToFields, value); }
        }

        public string SQL
        {
            get { return txtSQL.Text; }
            set { txtSQL.Text = value; }
        }

        private static void Fill(ListBox list, TableInfo table)
        {
            list.Items.Clear();
            if (table == null) return;
            foreach (TableFieldInfo field in table.Fields) list.Items.Add(field.Code);
        }

        private void lstFields_DoubleClick(object sender, EventArgs e)
        {
            ListBox list = (ListBox)sender;
            if (list.SelectedItem == null) return;
            txtSQL.SelectedText = "[" + list.SelectedItem + "]";
            txtSQL.Focus();
        }
    }
}
