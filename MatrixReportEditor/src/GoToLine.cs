using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;

namespace MatrixReportEditor
{
    /// <summary>
    /// Asks for a line number (1 to the editor's line count) and moves the editor's caret there.
    /// </summary>
    [ComVisible(false)]
    public class GoToLine : Form
    {
        private NumericUpDown numLineNo;
        private Label lblLineNumbers;
        private Button btnOK;
        private Button btnClose;

        public GoToLine()
        {
            numLineNo = new NumericUpDown { Location = new Point(16, 34), Size = new Size(190, 21), Minimum = 1 };
            lblLineNumbers = new Label { AutoSize = true, Location = new Point(12, 9) };
            btnOK = new Button { Text = "OK", Location = new Point(42, 71), Size = new Size(75, 23) };
            btnClose = new Button { Text = "Close", Location = new Point(130, 71), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            btnOK.Click += (sender, e) => Go();
            numLineNo.KeyDown += (sender, e) => { if (e.KeyCode == Keys.Enter) Go(); };
            Controls.AddRange(new Control[] { numLineNo, lblLineNumbers, btnOK, btnClose });
            AcceptButton = btnOK;
            CancelButton = btnClose;
            ClientSize = new Size(226, 106);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Go To Line";
            Load += (sender, e) =>
            {
                if (Editor == null) return;
                numLineNo.Maximum = Math.Max(1, Editor.Document.Lines.Count);
                lblLineNumbers.Text = string.Format("Line number  (1 - {0:N0}) :", Editor.Document.Lines.Count);
            };
        }

        public SyntaxEditor Editor { get; set; }

        private void Go()
        {
            if (Editor == null) return;
            Editor.SelectedView.GoToLine((int)numLineNo.Value - 1);
            Close();
        }
    }
}
