/*
 * Small dialog that shows a string in a rich text box, with an optional title and read-only mode.
 * It closes from its button, or when Ctrl+X or Ctrl+W is pressed in the text box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXRIRIA.Trace {
    public partial class frmDetail : Form {
        /// <summary>
        /// Runs the parameterless constructor first so the designer controls exist. An empty title
        /// keeps the designer's caption, and the button text comes from the language pack.
        /// </summary>
        public frmDetail(string value, string title = "", bool isReadOnly = false)
            : this() {
            this.txtOutput.Text = value;
            if (!string.IsNullOrEmpty(title))
                this.Text = title;
            this.txtOutput.ReadOnly = isReadOnly;
            this.btnOK.Text = IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.lblClose;
        }

        public void SetFrmDefaultFont() {
            Control.ControlCollection ctls = this.Controls;
            float fFontSize = 0f;
            Font nFont = null;
            try {
                if (!string.IsNullOrEmpty(frmMain.DefaultFont)) {
                    fFontSize = 0f;
                    nFont = null;
                    foreach (Control ctl in ctls) {
                        fFontSize = ctl.Font.Size;
                        nFont = new System.Drawing.Font(frmMain.DefaultFont, fFontSize);
                        ctl.Font = nFont;
                    }
                }
            } catch {
            }
        }
        public frmDetail(): base() {
            InitializeComponent();
            SetFrmDefaultFont();
        }

        #region EventHandler 
        private void btnOK_Click(object sender, EventArgs e) {
            this.Close();
        }

        private void txtOutput_KeyDown(object sender, KeyEventArgs e) {
            // ModifierKeys must equal Control exactly, so Ctrl+Shift+X or Ctrl+Alt+W does not
            // close the dialog.
            if ((Control.ModifierKeys == Keys.Control && (e.KeyCode == Keys.X || e.KeyCode == Keys.W)))
                this.Close();
        }
        #endregion
    }
}
