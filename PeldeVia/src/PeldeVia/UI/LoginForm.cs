using System;
using System.Drawing;
using System.Windows.Forms;
using IXRIRIA.Trace;

namespace PeldeVia.UI
{
    /// <summary>
    /// The first dialog of the checker: the server to check against (frmMain.ChkServerVal, from the
    /// configuration) and the language of the texts (frmMain.LangCode).
    /// </summary>
    public class LoginForm : Form
    {
        private TextBox txtServer = new TextBox();
        private ComboBox cboLang = new ComboBox();

        public LoginForm(string lang)
        {
            ResourceHelper.LoadDocument(lang);
            ConfigHelper config = new ConfigHelper();
            config.Read();

            Label lblServer = new Label();
            Label lblLang = new Label();
            Button btnOk = new Button();
            Button btnCancel = new Button();
            this.Text = "PeldeVia6";
            lblServer.Text = "Server";
            lblLang.Text = "Language";
            txtServer.Text = config.ServerPath;
            cboLang.DropDownStyle = ComboBoxStyle.DropDownList;
            cboLang.Items.AddRange(Enum.GetNames(typeof(enLocale)));
            cboLang.SelectedItem = ResourceHelper.Document.Locale.ToString();
            btnOk.Text = "OK";
            btnCancel.Text = "Cancel";
            btnOk.DialogResult = DialogResult.OK;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnOk.Click += new EventHandler(btnOk_Click);

            lblServer.SetBounds(12, 15, 70, 20);
            txtServer.SetBounds(88, 12, 300, 20);
            lblLang.SetBounds(12, 43, 70, 20);
            cboLang.SetBounds(88, 40, 120, 20);
            btnOk.SetBounds(232, 72, 75, 23);
            btnCancel.SetBounds(313, 72, 75, 23);
            this.ClientSize = new Size(400, 107);
            this.Controls.AddRange(new Control[] { lblServer, txtServer, lblLang, cboLang, btnOk, btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            frmMain.ChkServerVal = txtServer.Text.TrimEnd('/');
            frmMain.LangCode = cboLang.SelectedItem as string;
        }
    }
}
