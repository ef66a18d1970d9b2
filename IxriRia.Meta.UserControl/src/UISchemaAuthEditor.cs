using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace IxriRia.Meta.UserControl
{
    /// <summary>
    /// Editor of a row authority condition: the condition text, and the columns of the table (TablePath) that a
    /// double click inserts at the caret.
    /// </summary>
    public class UISchemaAuthEditor : System.Windows.Forms.UserControl
    {
        private TextBox txtCommand = new TextBox();
        private ListBox lstFields = new ListBox();
        private Label lblTable = new Label();
        private List<string> mFields = new List<string>();

        public UISchemaAuthEditor()
        {
            txtCommand.Multiline = true;
            txtCommand.ScrollBars = ScrollBars.Vertical;
            txtCommand.Dock = DockStyle.Fill;
            lstFields.Dock = DockStyle.Left;
            lstFields.Width = 150;
            lblTable.Dock = DockStyle.Top;
            lstFields.DoubleClick += new EventHandler(lstFields_DoubleClick);
            this.Controls.Add(txtCommand);
            this.Controls.Add(lstFields);
            this.Controls.Add(lblTable);
        }

        public string AuthCommand
        {
            get { return txtCommand.Text; }
            set { txtCommand.Text = value; }
        }

        public List<string> Fields
        {
            get { return mFields; }
            set { mFields = value; }
        }

        public string TablePath
        {
            get { return lblTable.Text; }
            set { lblTable.Text = value; }
        }

        public void BindFields()
        {
            lstFields.Items.Clear();
            foreach (string field in mFields)
                lstFields.Items.Add(field);
        }

        private void lstFields_DoubleClick(object sender, EventArgs e)
        {
            if (lstFields.SelectedItem == null) return;
            txtCommand.SelectedText = lstFields.SelectedItem.ToString();
        }
    }
}
