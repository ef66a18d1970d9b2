using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;

namespace MatrixReportEditor
{
    /// <summary>
    /// The find and replace window: works on the editor it is given, or else on the editor of the
    /// main window's selected tab at each command.
    /// </summary>
    [ComVisible(false)]
    public class FindAndReplace : Form
    {
        private readonly MDIMain mMain;
        private readonly SyntaxEditor mEditor;
        private readonly FindReplaceOptions mOptions = new FindReplaceOptions();
        private TextBox txtFind;
        private TextBox txtReplace;
        private CheckBox chkMatchCase;
        private CheckBox chkWholeWord;
        private CheckBox chkRegex;
        private Label lblStatus;

        public FindAndReplace(MDIMain main, SyntaxEditor editor)
        {
            mMain = main;
            mEditor = editor;
            txtFind = new TextBox { Location = new Point(90, 12), Width = 200 };
            txtReplace = new TextBox { Location = new Point(90, 40), Width = 200 };
            chkMatchCase = new CheckBox { Text = "Match case", Location = new Point(12, 70), AutoSize = true };
            chkWholeWord = new CheckBox { Text = "Match whole word", Location = new Point(110, 70), AutoSize = true };
            chkRegex = new CheckBox { Text = "Regular expression", Location = new Point(12, 94), AutoSize = true };
            lblStatus = new Label { Location = new Point(12, 154), AutoSize = true };
            Button btnFind = new Button { Text = "Find Next", Location = new Point(12, 122), Width = 90 };
            Button btnReplace = new Button { Text = "Replace", Location = new Point(106, 122), Width = 90 };
            Button btnReplaceAll = new Button { Text = "Replace All", Location = new Point(200, 122), Width = 90 };
            btnFind.Click += (sender, e) => Run(f => f.Find(mOptions));
            btnReplace.Click += (sender, e) => Run(f => f.Replace(mOptions));
            btnReplaceAll.Click += (sender, e) => Run(f => f.ReplaceAll(mOptions));
            Controls.AddRange(new Control[] {
                new Label { Text = "Find what:", Location = new Point(12, 15), AutoSize = true }, txtFind,
                new Label { Text = "Replace with:", Location = new Point(12, 43), AutoSize = true }, txtReplace,
                chkMatchCase, chkWholeWord, chkRegex, btnFind, btnReplace, btnReplaceAll, lblStatus });
            AcceptButton = btnFind;
            ClientSize = new Size(304, 176);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Text = "Find and Replace";
        }

        public SyntaxEditor Editor
        {
            get { return mEditor ?? (mMain == null ? null : mMain.getActiveSyntaxEditor()); }
        }

        private void Run(Func<ActiproSoftware.SyntaxEditor.FindReplace, FindReplaceResultSet> command)
        {
            SyntaxEditor editor = Editor;
            if (editor == null || txtFind.Text.Length == 0) return;
            mOptions.FindText = txtFind.Text;
            mOptions.ReplaceText = txtReplace.Text;
            mOptions.MatchCase = chkMatchCase.Checked;
            mOptions.MatchWholeWord = chkWholeWord.Checked;
            mOptions.SearchType = chkRegex.Checked ? FindReplaceSearchType.RegularExpression : FindReplaceSearchType.Normal;
            try
            {
                FindReplaceResultSet result = command(editor.SelectedView.FindReplace);
                lblStatus.Text = result.Count == 0 ? "The text was not found." : result.Count + " match(es).";
            }
            catch (ArgumentException ex)
            {
                lblStatus.Text = ex.Message;
            }
        }
    }
}
