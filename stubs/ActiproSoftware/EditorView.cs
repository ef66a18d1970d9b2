// Stand-in for the WinForms syntax editor (version 4 API): the editor's view of its document, with the selection,
// the caret, clipboard and line commands, and find/replace. Every edit goes through the document, so it can be undone.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ActiproSoftware.SyntaxEditor
{
    public class Caret
    {
        private readonly SyntaxEditor editor;

        internal Caret(SyntaxEditor editor)
        {
            this.editor = editor;
        }

        public int Offset => editor.SelectionStart + editor.SelectionLength;
    }

    public class Selection
    {
        private readonly SyntaxEditor editor;

        internal Selection(SyntaxEditor editor)
        {
            this.editor = editor;
        }

        private int StartOffset => editor.SelectionStart;
        private int EndOffset => editor.SelectionStart + editor.SelectionLength;
        public bool IsZeroLength => editor.SelectionLength == 0;

        public TextRange TextRange
        {
            get { return new TextRange(StartOffset, EndOffset); }
            set { SelectRange(value); }
        }

        public void SelectRange(TextRange range)
        {
            editor.Select(range.FirstOffset, range.AbsoluteLength);
            editor.ScrollToCaret();
        }

        public void SelectAll() => editor.Select(0, editor.Document.Length);

        public void SelectToDocumentStart()
        {
            editor.Select(0, EndOffset);
            editor.ScrollToCaret();
        }
    }

    public class EditorView
    {
        private readonly SyntaxEditor editor;

        internal EditorView(SyntaxEditor editor)
        {
            this.editor = editor;
            Selection = new Selection(editor);
            FindReplace = new FindReplace(editor);
        }

        private Document Document => editor.Document;
        public Selection Selection { get; }
        public FindReplace FindReplace { get; }

        public string SelectedText
        {
            get { return Document.GetSubstring(Selection.TextRange); }
            set { editor.ReplaceRange(Selection.TextRange, value); }
        }

        public DocumentLine CurrentDocumentLine => Document.Lines[Document.Lines.IndexOf(editor.Caret.Offset)];

        public bool CanDelete => !Document.ReadOnly && (Selection.TextRange.AbsoluteLength > 0 || editor.Caret.Offset < Document.Length);
        public bool CanPaste => !Document.ReadOnly && Clipboard.ContainsText();

        public void GoToLine(int line)
        {
            var lines = Document.Lines;
            editor.Select(lines[Math.Max(0, Math.Min(line, lines.Count - 1))].StartOffset, 0);
            editor.ScrollToCaret();
        }

        public void ScrollToDocumentEnd()
        {
            editor.Select(Document.Length, 0);
            editor.ScrollToCaret();
        }

        public void CopyToClipboard()
        {
            if (Selection.TextRange.AbsoluteLength > 0) Clipboard.SetText(SelectedText);
        }

        public void CutToClipboard()
        {
            if (Document.ReadOnly) return;
            CopyToClipboard();
            SelectedText = "";
        }

        /// <summary>Pastes the clipboard's text, as the editor's PasteDragDrop handlers leave it.</summary>
        public void PasteFromClipboard()
        {
            if (!CanPaste) return;
            var args = new PasteDragDropEventArgs(Clipboard.GetText());
            editor.OnPasteDragDrop(args);
            SelectedText = args.Text;
        }

        /// <summary>Deletes the selection, or the character after the caret.</summary>
        public void Delete()
        {
            if (!CanDelete) return;
            var range = Selection.TextRange;
            editor.ReplaceRange(range.AbsoluteLength > 0 ? range : new TextRange(range.StartOffset, range.StartOffset + 1), "");
        }

        public void CutLineToClipboard()
        {
            if (Document.ReadOnly) return;
            var line = CurrentDocumentLine;
            Clipboard.SetText(line.Text + "\n");
            editor.ReplaceRange(new TextRange(line.StartOffset, Math.Min(line.EndOffset + 1, Document.Length)), "");
        }

        public void DeleteLine()
        {
            if (Document.ReadOnly) return;
            var line = CurrentDocumentLine;
            editor.ReplaceRange(new TextRange(line.StartOffset, Math.Min(line.EndOffset + 1, Document.Length)), "");
        }

        public void ChangeCharacterCasing(CharacterCasing casing)
        {
            if (Document.ReadOnly || casing == CharacterCasing.Normal) return;
            var range = Selection.TextRange;
            string text = SelectedText;
            editor.ReplaceRange(range, casing == CharacterCasing.Upper ? text.ToUpper() : text.ToLower());
            Selection.SelectRange(range);
        }

        public void Indent() => EditLines(line => "\t" + line);

        public void Outdent() => EditLines(line => line.StartsWith("\t") ? line.Substring(1)
            : line.Substring(Math.Min(4, line.Length - line.TrimStart(' ').Length)));

        public void CommentLines()
        {
            string delimiter = Document.Language.LineCommentDelimiter;
            if (!string.IsNullOrEmpty(delimiter)) EditLines(line => delimiter + line);
        }

        public void UncommentLines()
        {
            string delimiter = Document.Language.LineCommentDelimiter;
            if (string.IsNullOrEmpty(delimiter)) return;
            EditLines(line =>
            {
                int at = line.Length - line.TrimStart().Length;
                return line.Substring(at).StartsWith(delimiter) ? line.Remove(at, delimiter.Length) : line;
            });
        }

        /// <summary>Rewrites each line the selection touches, as one undoable change, and selects the lines.</summary>
        private void EditLines(Func<string, string> edit)
        {
            if (Document.ReadOnly) return;
            var range = Selection.TextRange;
            var lines = Document.Lines;
            int first = lines.IndexOf(range.FirstOffset);
            int last = lines.IndexOf(range.AbsoluteLength > 0 ? range.LastOffset - 1 : range.LastOffset);
            var block = new TextRange(lines[first].StartOffset, lines[last].EndOffset);
            string text = string.Join("\n", Enumerable.Range(first, last - first + 1).Select(i => edit(lines[i].Text)));
            editor.ReplaceRange(block, text);
            Selection.SelectRange(new TextRange(block.StartOffset, block.StartOffset + text.Length));
        }
    }

    public enum FindReplaceSearchType { Normal, RegularExpression }

    public class FindReplaceOptions
    {
        public string FindText { get; set; } = "";
        public string ReplaceText { get; set; } = "";
        public bool MatchCase { get; set; }
        public bool MatchWholeWord { get; set; }
        /// <summary>Limits ReplaceAll to the selection.</summary>
        public bool SearchInSelection { get; set; }
        public FindReplaceSearchType SearchType { get; set; }

        internal Regex ToRegex()
        {
            if (string.IsNullOrEmpty(FindText)) throw new ArgumentException("The text to find is empty.");
            string pattern = SearchType == FindReplaceSearchType.RegularExpression ? FindText : Regex.Escape(FindText);
            if (MatchWholeWord) pattern = @"(?<!\w)(?:" + pattern + @")(?!\w)";
            return new Regex(pattern, (MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase) | RegexOptions.Multiline);
        }

        internal string Replacement(Match match) =>
            SearchType == FindReplaceSearchType.RegularExpression ? match.Result(ReplaceText ?? "") : ReplaceText ?? "";
    }

    /// <summary>The matches a find or replace command found.</summary>
    public class FindReplaceResultSet
    {
        internal void Add(int offset, int length) => Count++;

        public int Count { get; private set; }
    }

    public class FindReplace
    {
        private readonly SyntaxEditor editor;

        internal FindReplace(SyntaxEditor editor)
        {
            this.editor = editor;
        }

        /// <summary>Selects the next match after the selection, wrapping at the document's end.</summary>
        public FindReplaceResultSet Find(FindReplaceOptions options)
        {
            var result = new FindReplaceResultSet();
            var matches = options.ToRegex().Matches(editor.Document.Text).Cast<Match>().Where(m => m.Length > 0).ToList();
            var range = editor.SelectedView.Selection.TextRange;
            Match match = matches.FirstOrDefault(m => m.Index >= range.LastOffset && !(m.Index == range.FirstOffset && m.Length == range.AbsoluteLength))
                ?? matches.FirstOrDefault();
            if (match != null)
            {
                editor.SelectedView.Selection.SelectRange(new TextRange(match.Index, match.Index + match.Length));
                result.Add(match.Index, match.Length);
            }
            return result;
        }

        /// <summary>Replaces the selection when it is a match, then finds the next match.</summary>
        public FindReplaceResultSet Replace(FindReplaceOptions options)
        {
            var range = editor.SelectedView.Selection.TextRange;
            var match = options.ToRegex().Match(editor.Document.Text, range.FirstOffset);
            if (!editor.Document.ReadOnly && range.AbsoluteLength > 0 && match.Success && match.Index == range.FirstOffset && match.Length == range.AbsoluteLength)
            {
                string replacement = options.Replacement(match);
                editor.ReplaceRange(range, replacement);
                editor.Select(range.FirstOffset + replacement.Length, 0);
            }
            return Find(options);
        }

        /// <summary>Replaces every match in the document (or the selection) as one undoable change.</summary>
        public FindReplaceResultSet ReplaceAll(FindReplaceOptions options)
        {
            var result = new FindReplaceResultSet();
            var range = options.SearchInSelection ? editor.SelectedView.Selection.TextRange : new TextRange(0, editor.Document.Length);
            if (editor.Document.ReadOnly) return result;
            string text = editor.Document.GetSubstring(range);
            string replaced = options.ToRegex().Replace(text, m =>
            {
                result.Add(range.FirstOffset + m.Index, m.Length);
                return options.Replacement(m);
            });
            if (result.Count > 0) editor.ReplaceRange(range, replaced);
            return result;
        }
    }

    public class HitTestResult
    {
        internal HitTestResult(int offset, IToken token)
        {
            Offset = offset;
            Token = token;
        }

        internal int Offset { get; }
        /// <summary>The token under the mouse, or null.</summary>
        public IToken Token { get; }
    }

    public class EditorViewMouseEventArgs : MouseEventArgs
    {
        internal EditorViewMouseEventArgs(MouseEventArgs e, HitTestResult hitTestResult)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            MouseEventArgs = e;
            HitTestResult = hitTestResult;
        }

        public MouseEventArgs MouseEventArgs { get; }
        public HitTestResult HitTestResult { get; }
        /// <summary>Set by a mouse-down handler to keep the editor from moving the caret to the click.</summary>
        public bool Cancel { get; set; }
    }

    public delegate void EditorViewMouseEventHandler(object sender, EditorViewMouseEventArgs e);

    public class SelectionEventArgs : EventArgs { }

    public delegate void SelectionEventHandler(object sender, SelectionEventArgs e);

    public class PasteDragDropEventArgs : EventArgs
    {
        internal PasteDragDropEventArgs(string text)
        {
            Text = text;
        }

        /// <summary>The text to be pasted; a handler may change it.</summary>
        public string Text { get; set; }
    }

    public delegate void PasteDragDropEventHandler(object sender, PasteDragDropEventArgs e);

    public class KeyTypingEventArgs : System.ComponentModel.CancelEventArgs
    {
        internal KeyTypingEventArgs(char keyChar)
        {
            KeyChar = keyChar;
        }

        public char KeyChar { get; }
    }

    public delegate void KeyTypingEventHandler(object sender, KeyTypingEventArgs e);

    public class TriggerEventArgs : EventArgs
    {
        internal TriggerEventArgs(Trigger trigger)
        {
            Trigger = trigger;
        }

        public Trigger Trigger { get; }
    }

    public delegate void TriggerEventHandler(object sender, TriggerEventArgs e);
}
