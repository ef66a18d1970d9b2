using System;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using iCanvasDesigner.Component.Main;

namespace iCanvasDesigner.Component.Editor
{
    /// <summary>
    /// Find / replace over the syntax editor of the content panel's active tab; tabs that only show text (log
    /// files) get no replace buttons.
    /// </summary>
    public class FindAndReplace : Form
    {
        private readonly ContentPannel mPannel;
        private readonly FindReplaceOptions mOptions;
        private TextBox txtFind = new TextBox { Location = new Point(90, 12), Width = 200 };
        private TextBox txtReplace = new TextBox { Location = new Point(90, 40), Width = 200 };
        private CheckBox chkMatchCase = new CheckBox { Text = "Match case", Location = new Point(12, 70), AutoSize = true };
        private CheckBox chkWholeWord = new CheckBox { Text = "Match whole word", Location = new Point(110, 70), AutoSize = true };
        private Button btnReplace = new Button { Text = "Replace", Location = new Point(106, 100), Width = 90 };
        private Button btnReplaceAll = new Button { Text = "Replace All", Location = new Point(200, 100), Width = 90 };
        private Label lblStatus = new Label { Location = new Point(12, 132), AutoSize = true };

        public FindAndReplace(ContentPannel pannel, FindReplaceOptions options)
        {
            mPannel = pannel;
            mOptions = options;
            Button btnFind = new Button { Text = "Find Next", Location = new Point(12, 100), Width = 90 };
            btnFind.Click += (sender, e) => Run(f => f.Find(mOptions));
            btnReplace.Click += (sender, e) => Run(f => f.Replace(mOptions));
            btnReplaceAll.Click += (sender, e) => Run(f => f.ReplaceAll(mOptions));
            Controls.AddRange(new Control[] {
                new Label { Text = "Find what:", Location = new Point(12, 15), AutoSize = true }, txtFind,
                new Label { Text = "Replace with:", Location = new Point(12, 43), AutoSize = true }, txtReplace,
                chkMatchCase, chkWholeWord, btnFind, btnReplace, btnReplaceAll, lblStatus });
            AcceptButton = btnFind;
            ClientSize = new Size(304, 154);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Text = "Find and Replace";
        }

        public void SetBtnEnableStyle(iCANVAS.Dialog.Controls.TreeControl.enNodeType type)
        {
            btnReplace.Enabled = btnReplaceAll.Enabled = type != iCANVAS.Dialog.Controls.TreeControl.enNodeType.LogFile;
        }

        private void Run(Func<ActiproSoftware.SyntaxEditor.FindReplace, FindReplaceResultSet> command)
        {
            SyntaxEditor editor = mPannel.getActiveSyntaxEditor();
            if (editor == null || txtFind.Text.Length == 0) return;
            mOptions.FindText = txtFind.Text;
            mOptions.ReplaceText = txtReplace.Text;
            mOptions.MatchCase = chkMatchCase.Checked;
            mOptions.MatchWholeWord = chkWholeWord.Checked;
            FindReplaceResultSet result = command(editor.SelectedView.FindReplace);
            lblStatus.Text = result.Count == 0 ? "The text was not found." : result.Count + " match(es).";
        }
    }
}
