using System.Drawing;
using System.Windows.Forms;

namespace PeldeVia.UI
{
    /// <summary>
    /// Asks for the keyword frmMain highlights in the trace list (Ctrl+F).
    /// </summary>
    public class frmSearch : Form
    {
        private TextBox txtKeyWord = new TextBox();

        public string KeyWord
        {
            get { return txtKeyWord.Text; }
            set { txtKeyWord.Text = value; }
        }

        public frmSearch()
        {
            Button btnOk = new Button();
            Button btnCancel = new Button();
            this.Text = "Search";
            btnOk.Text = "OK";
            btnCancel.Text = "Cancel";
            btnOk.DialogResult = DialogResult.OK;
            btnCancel.DialogResult = DialogResult.Cancel;
            txtKeyWord.SetBounds(12, 12, 300, 20);
            btnOk.SetBounds(156, 44, 75, 23);
            btnCancel.SetBounds(237, 44, 75, 23);
            this.ClientSize = new Size(324, 79);
            this.Controls.AddRange(new Control[] { txtKeyWord, btnOk, btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
        }
    }
}
