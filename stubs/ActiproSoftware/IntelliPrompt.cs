// Stand-in for the WinForms syntax editor (version 4 API): IntelliPrompt. The member list is a small window with a
// list under the caret; the editor keeps the focus, the typed word picks the item, and Enter, Tab or a double click
// writes the item's text into the document. Parameter and quick info are shown as tool tips (markup as plain text).
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ActiproSoftware.SyntaxEditor
{
    public class IntelliPromptMemberListItem
    {
        public IntelliPromptMemberListItem(string text, int imageIndex, string description, string preText, string postText, object tag)
        {
            Text = text;
            ImageIndex = imageIndex;
            Description = description;
            PreText = preText;
            PostText = postText;
            Tag = tag;
        }

        public string Text { get; }
        public int ImageIndex { get; }
        public string Description { get; }
        /// <summary>Written before the caret when the item is chosen; the item's Text when empty.</summary>
        public string PreText { get; }
        /// <summary>Written after the caret when the item is chosen.</summary>
        public string PostText { get; }
        public object Tag { get; }

        public override string ToString() => Text;
    }

    public class IntelliPromptMemberList : Collection<IntelliPromptMemberListItem>
    {
        private readonly SyntaxEditor editor;
        private MemberListWindow window;
        private int startOffset;

        internal IntelliPromptMemberList(SyntaxEditor editor)
        {
            this.editor = editor;
        }

        public bool HideOnParentFormDeactivate { get; set; }
        internal bool Visible => window != null && window.Visible;
        private IntelliPromptMemberListItem SelectedItem => Visible ? window.List.SelectedItem as IntelliPromptMemberListItem : null;

        /// <summary>Shows the list for the word that starts at the caret; the chosen item replaces what is typed from there.</summary>
        public void Show()
        {
            if (Count == 0) return;
            int offset = startOffset = editor.Caret.Offset;
            if (window == null || window.IsDisposed) window = new MemberListWindow(this);
            window.List.BeginUpdate();
            window.List.Items.Clear();
            window.List.Items.AddRange(this.OrderBy(i => i.Text, StringComparer.OrdinalIgnoreCase).ToArray<object>());
            window.List.EndUpdate();
            Point caret = editor.GetPositionFromCharIndex(Math.Min(offset, Math.Max(0, editor.TextLength - 1)));
            window.Location = editor.PointToScreen(new Point(caret.X, caret.Y + editor.Font.Height + 2));
            window.Show();
            // The editor keeps the keyboard: the list follows its typing and keys.
            editor.FindForm()?.Activate();
            editor.Focus();
            SelectTypedWord();
        }

        internal void Abort() => Close(null);

        /// <summary>Follows the typing: the item that starts with the typed word is selected; leaving the word closes the list.</summary>
        internal void OnTextTyped()
        {
            int caret = editor.Caret.Offset;
            string word = caret >= startOffset ? editor.Document.GetSubstring(startOffset, caret - startOffset) : null;
            if (word == null || word.Any(c => !char.IsLetterOrDigit(c) && c != '_')) Abort();
            else SelectTypedWord();
        }

        private void SelectTypedWord()
        {
            int caret = editor.Caret.Offset;
            if (caret < startOffset) return;
            string word = editor.Document.GetSubstring(startOffset, caret - startOffset);
            for (int i = 0; i < window.List.Items.Count; i++)
                if (window.List.Items[i].ToString().StartsWith(word, StringComparison.OrdinalIgnoreCase))
                {
                    window.List.SelectedIndex = i;
                    return;
                }
            if (window.List.SelectedIndex < 0 && window.List.Items.Count > 0) window.List.SelectedIndex = 0;
        }

        /// <summary>Handles the keys the list takes while it is shown.</summary>
        internal bool ProcessKey(Keys key)
        {
            if (!Visible) return false;
            var list = window.List;
            switch (key)
            {
                case Keys.Escape: Abort(); return true;
                case Keys.Enter:
                case Keys.Tab: Commit(SelectedItem); return true;
                case Keys.Up: list.SelectedIndex = Math.Max(0, list.SelectedIndex - 1); return true;
                case Keys.Down: list.SelectedIndex = Math.Min(list.Items.Count - 1, list.SelectedIndex + 1); return true;
                case Keys.PageUp: list.SelectedIndex = Math.Max(0, list.SelectedIndex - 8); return true;
                case Keys.PageDown: list.SelectedIndex = Math.Min(list.Items.Count - 1, list.SelectedIndex + 8); return true;
            }
            return false;
        }

        internal void Commit(IntelliPromptMemberListItem item)
        {
            if (item == null) { Abort(); return; }
            string pre = string.IsNullOrEmpty(item.PreText) ? item.Text : item.PreText;
            int caret = Math.Max(editor.Caret.Offset, startOffset);
            editor.ReplaceRange(new TextRange(startOffset, caret), pre + item.PostText);
            editor.Select(startOffset + pre.Length, 0);
            editor.Focus();
            Close(item);
        }

        private void Close(IntelliPromptMemberListItem chosen)
        {
            bool wasVisible = Visible;
            window?.Hide();
            if (wasVisible) editor.OnIntelliPromptMemberListClosed(new System.ComponentModel.CancelEventArgs(chosen == null));
        }

        private class MemberListWindow : Form
        {
            public readonly ListBox List = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };

            public MemberListWindow(IntelliPromptMemberList owner)
            {
                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.Manual;
                TopMost = true;
                Size = new Size(260, 160);
                List.DoubleClick += (s, e) => owner.Commit(List.SelectedItem as IntelliPromptMemberListItem);
                Controls.Add(List);
            }

            protected override bool ShowWithoutActivation => true;
        }
    }

    /// <summary>A tool tip at a document offset, holding markup that is shown as plain text.</summary>
    public abstract class IntelliPromptToolTip
    {
        private readonly SyntaxEditor editor;
        private readonly ToolTip toolTip = new ToolTip();

        internal IntelliPromptToolTip(SyntaxEditor editor)
        {
            this.editor = editor;
        }

        protected void ShowText(int offset, string markup)
        {
            string text = Regex.Replace(Regex.Replace(markup ?? "", @"<br\s*/?>", "\n", RegexOptions.IgnoreCase), "<[^>]*>", "");
            text = text.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&amp;", "&");
            Point at = editor.GetPositionFromCharIndex(Math.Min(offset, Math.Max(0, editor.TextLength - 1)));
            toolTip.Show(text, editor, at.X, at.Y + editor.Font.Height + 2);
        }

        public void Hide() => toolTip.Hide(editor);
    }

    public class IntelliPromptParameterInfo : IntelliPromptToolTip
    {
        internal IntelliPromptParameterInfo(SyntaxEditor editor) : base(editor) { }

        /// <summary>One markup text per overload.</summary>
        public StringCollection Info { get; } = new StringCollection();

        /// <summary>Shows the overloads' texts, one a line.</summary>
        public void Show(int offset)
        {
            if (Info.Count > 0) ShowText(offset, string.Join("<br/>", Info.Cast<string>()));
        }
    }

    public class IntelliPromptQuickInfo : IntelliPromptToolTip
    {
        internal IntelliPromptQuickInfo(SyntaxEditor editor) : base(editor) { }

        public void Show(int offset, string markup) => ShowText(offset, markup);
    }

    public class IntelliPromptSmartTag
    {
        public bool ClearOnDocumentModification { get; set; }
        public bool MultipleSmartTagsEnabled { get; set; }
    }

    public class IntelliPrompt
    {
        internal IntelliPrompt(SyntaxEditor editor)
        {
            MemberList = new IntelliPromptMemberList(editor);
            ParameterInfo = new IntelliPromptParameterInfo(editor);
            QuickInfo = new IntelliPromptQuickInfo(editor);
        }

        public bool DropShadowEnabled { get; set; }
        public IntelliPromptMemberList MemberList { get; }
        public IntelliPromptParameterInfo ParameterInfo { get; }
        public IntelliPromptQuickInfo QuickInfo { get; }
        public IntelliPromptSmartTag SmartTag { get; } = new IntelliPromptSmartTag();
    }
}
