using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;

namespace MatrixScriptEditor
{
    /// <summary>
    /// The search bar under the toolbar: find (and, for Replace, replace) in SyntaxEditor with the
    /// shared Options; Enter finds the next match.
    /// </summary>
    [ComVisible(false)]
    public class UISearchBar : UserControl
    {
        private readonly TextBox txtFind = new TextBox { Location = new Point(70, 2), Width = 200 };
        private readonly TextBox txtReplace = new TextBox { Location = new Point(70, 26), Width = 200 };
        private readonly Label lblReplace = new Label { Text = "Replace:", Location = new Point(4, 29), AutoSize = true };
        private readonly Button btnReplace = new Button { Text = "Replace", Location = new Point(360, 25), Width = 80, Height = 22 };
        private readonly Button btnReplaceAll = new Button { Text = "Replace All", Location = new Point(444, 25), Width = 80, Height = 22 };
        private readonly CheckBox chkMatchCase = new CheckBox { Text = "Match case", Location = new Point(360, 3), AutoSize = true };
        private enSearchType mSearchType = enSearchType.None;

        public UISearchBar()
        {
            Button btnFind = new Button { Text = "Find Next", Location = new Point(276, 1), Width = 80, Height = 22 };
            btnFind.Click += (sender, e) => Run(f => f.Find(Options));
            btnReplace.Click += (sender, e) => Run(f => f.Replace(Options));
            btnReplaceAll.Click += (sender, e) => Run(f => f.ReplaceAll(Options));
            txtFind.KeyDown += (sender, e) => { if (e.KeyCode == Keys.Enter) { Run(f => f.Find(Options)); e.SuppressKeyPress = true; } };
            Controls.AddRange(new Control[] { new Label { Text = "Find:", Location = new Point(4, 5), AutoSize = true }, txtFind, btnFind, chkMatchCase,
                lblReplace, txtReplace, btnReplace, btnReplaceAll });
        }

        public SyntaxEditor SyntaxEditor { get; set; }
        public FindReplaceOptions Options { get; set; }

        public enSearchType SearchType
        {
            get { return mSearchType; }
            set
            {
                mSearchType = value;
                lblReplace.Visible = txtReplace.Visible = btnReplace.Visible = btnReplaceAll.Visible = value == enSearchType.Replace;
            }
        }

        /// <summary>Puts the editor's selection in the find box and the caret there.</summary>
        public void Activate()
        {
            if (SyntaxEditor != null && SyntaxEditor.SelectedView.SelectedText.Length > 0 && SyntaxEditor.SelectedView.SelectedText.IndexOf('\n') < 0)
                txtFind.Text = SyntaxEditor.SelectedView.SelectedText;
            txtFind.Focus();
            txtFind.SelectAll();
        }

        private void Run(Func<FindReplace, FindReplaceResultSet> command)
        {
            if (SyntaxEditor == null || Options == null || txtFind.Text.Length == 0) return;
            Options.FindText = txtFind.Text;
            Options.ReplaceText = txtReplace.Text;
            Options.MatchCase = chkMatchCase.Checked;
            command(SyntaxEditor.SelectedView.FindReplace);
        }
    }
}
