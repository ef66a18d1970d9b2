using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MatrixReportEditor
{
    /// <summary>
    /// The editor options (default font and script auto-save), kept by ConfigReader in the user's config file.
    /// </summary>
    [ComVisible(false)]
    public class FrmOption : Form
    {
        private Font mFont = ConfigReader.DefaultFont;
        private Label lblFont;
        private ComboBox cboAutoSave;

        public FrmOption()
        {
            lblFont = new Label { Location = new Point(12, 15), Size = new Size(200, 20) };
            Button btnFont = new Button { Text = "Font...", Location = new Point(220, 10), Width = 75 };
            cboAutoSave = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(90, 44), Width = 205 };
            cboAutoSave.Items.AddRange(new object[] { enAutoSaveMode.System, enAutoSaveMode.Yes, enAutoSaveMode.No });
            cboAutoSave.SelectedItem = ConfigReader.AutoSave;
            Button btnOK = new Button { Text = "OK", Location = new Point(139, 80), Width = 75, DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Text = "Cancel", Location = new Point(220, 80), Width = 75, DialogResult = DialogResult.Cancel };
            btnFont.Click += (sender, e) =>
            {
                using (FontDialog dialog = new FontDialog { Font = mFont })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK) { mFont = dialog.Font; ShowFont(); }
                }
            };
            btnOK.Click += (sender, e) =>
            {
                ConfigReader.DefaultFont = mFont;
                ConfigReader.AutoSave = (enAutoSaveMode)cboAutoSave.SelectedItem;
                ConfigReader.WrtieConfig();
            };
            Controls.AddRange(new Control[] { lblFont, btnFont, new Label { Text = "Auto save:", Location = new Point(12, 47), AutoSize = true }, cboAutoSave, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(307, 115);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            Text = "Option";
            ShowFont();
        }

        private void ShowFont()
        {
            lblFont.Text = mFont == null ? "" : string.Format("{0}, {1}pt", mFont.Name, mFont.Size);
        }
    }
}
