// Stand-in for the WinForms syntax editor (version 4 API): the editor control, a RichTextBox that shows a Document.
// Typing is taken into the document as a modification (so Ctrl+Z/Ctrl+Y undo and redo it through the document's
// history); changes made through the document are written back into the box. It raises the editor events (key typing,
// language triggers, view mouse events with the token under the mouse). Text is not coloured; span indicators are
// drawn as underlined coloured text.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace ActiproSoftware.SyntaxEditor
{
    public class PrintSettings
    {
        public string DocumentTitle { get; set; }
    }

    public class SyntaxEditor : RichTextBox
    {
        private Document document;
        /// <summary>Set while the box is written from the document, so its change events are not taken as typing.</summary>
        private bool writing;
        /// <summary>The character of the last key press, until the box has taken it.</summary>
        private char typedChar;
        /// <summary>Set when Ctrl is held at the last key down, whose character (e.g. '\b' of Ctrl+H) is then no typing.</summary>
        private bool controlDown;
        private bool wasModified;
        private bool indicatorsDrawn;

        public SyntaxEditor()
        {
            AcceptsTab = true;
            DetectUrls = false;
            HideSelection = false;
            WordWrap = false;
            Font = new Font(FontFamily.GenericMonospace, 10f);
            Caret = new Caret(this);
            SelectedView = new EditorView(this);
            IntelliPrompt = new IntelliPrompt(this);
            Document = new Document();
        }

        public event KeyTypingEventHandler KeyTyping;
        public event TriggerEventHandler TriggerActivated;
        public event CancelEventHandler IntelliPromptMemberListClosed;
        public event EditorViewMouseEventHandler ViewMouseDown;
        public event EditorViewMouseEventHandler ViewMouseHover;
        public event EventHandler DocumentModifiedChanged;
        public event DocumentModificationEventHandler DocumentTextChanged;
        /// <summary>Raised when undo or redo may have become possible or impossible.</summary>
        public event EventHandler DocumentUndoRedoStateChanged;
        public event PasteDragDropEventHandler PasteDragDrop;
        public event SelectionEventHandler SelectionChanged;

        public Caret Caret { get; }
        public EditorView SelectedView { get; }
        public IntelliPrompt IntelliPrompt { get; }
        public bool AllowDrag { get; set; }
        public bool BracketHighlightingVisible { get; set; }
        public bool BracketHighlightingInclusive { get; set; }
        public bool LineNumberMarginVisible { get; set; }
        public PrintSettings PrintSettings { get; } = new PrintSettings();

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Document Document
        {
            get { return document; }
            set
            {
                if (document != null)
                {
                    document.TextModified -= OnDocumentTextModified;
                    document.StateChanged -= OnDocumentStateChanged;
                }
                document = value ?? new Document();
                document.TextModified += OnDocumentTextModified;
                document.StateChanged += OnDocumentStateChanged;
                WriteText(0);
                OnDocumentStateChanged(document, EventArgs.Empty);
            }
        }

        internal void OnPasteDragDrop(PasteDragDropEventArgs e) => PasteDragDrop?.Invoke(this, e);

        internal void OnIntelliPromptMemberListClosed(CancelEventArgs e) => IntelliPromptMemberListClosed?.Invoke(this, e);

        /// <summary>Replaces a range of the document (an undoable change) and puts the caret after the new text.</summary>
        internal void ReplaceRange(TextRange range, string text)
        {
            document.Replace(range.FirstOffset, range.AbsoluteLength, text, null);
            Select(range.FirstOffset + Document.Normalize(text).Length, 0);
        }

        private void WriteText(int caret)
        {
            writing = true;
            try
            {
                // Mono's box fails to paint when its text is replaced under a selection.
                Select(0, 0);
                base.Text = document.Text;
                Select(Math.Min(caret, document.Length), 0);
                DrawSpanIndicators();
            }
            finally { writing = false; }
        }

        private void OnDocumentStateChanged(object sender, EventArgs e)
        {
            base.ReadOnly = document.ReadOnly;
            if (wasModified != document.Modified)
            {
                wasModified = document.Modified;
                DocumentModifiedChanged?.Invoke(this, EventArgs.Empty);
            }
            DocumentUndoRedoStateChanged?.Invoke(this, EventArgs.Empty);
            if (!writing) DrawSpanIndicators();
        }

        private void OnDocumentTextModified(object sender, DocumentModificationEventArgs e)
        {
            if (e.Source != this) WriteText(e.Offset + e.InsertedText.Length);
            DocumentTextChanged?.Invoke(this, e);
        }

        /// <summary>Takes what was typed into the box into the document as one modification.</summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (writing || document == null) return;
            string now = Document.Normalize(base.Text), before = document.Text;
            int start = 0;
            while (start < now.Length && start < before.Length && now[start] == before[start]) start++;
            int end = 0;
            while (end < now.Length - start && end < before.Length - start && now[now.Length - 1 - end] == before[before.Length - 1 - end]) end++;
            if (start == now.Length && start == before.Length) return;
            string inserted = now.Substring(start, now.Length - start - end);
            var change = document.Apply(start, before.Length - start - end, inserted, this);
            if (change != null) document.UndoRedo.Record(change);
            char typed = typedChar;
            typedChar = '\0';
            if (typed != '\0' && inserted == typed.ToString()) OnKeyTyped(typed, start);
            else if (IntelliPrompt.MemberList.Visible) IntelliPrompt.MemberList.OnTextTyped();
        }

        private void OnKeyTyped(char typed, int offset)
        {
            if (IntelliPrompt.MemberList.Visible) IntelliPrompt.MemberList.OnTextTyped();
            Trigger trigger = document.Language.FindTrigger(document, offset, typed);
            if (trigger != null) TriggerActivated?.Invoke(this, new TriggerEventArgs(trigger));
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            if (!writing) SelectionChanged?.Invoke(this, new SelectionEventArgs());
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            controlDown = e.Control;
            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (controlDown && char.IsControl(e.KeyChar))
            {
                e.Handled = true;
                return;
            }
            if (!document.ReadOnly)
            {
                var typing = new KeyTypingEventArgs(e.KeyChar);
                KeyTyping?.Invoke(this, typing);
                if (typing.Cancel)
                {
                    e.Handled = true;
                    return;
                }
                if (!char.IsControl(e.KeyChar)) typedChar = e.KeyChar;
            }
            base.OnKeyPress(e);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (IntelliPrompt.MemberList.ProcessKey(keyData)) return true;
            if (keyData == (Keys.Control | Keys.Z))
            {
                if (!document.ReadOnly) document.UndoRedo.Undo();
                return true;
            }
            if (keyData == (Keys.Control | Keys.V) || keyData == (Keys.Shift | Keys.Insert))
            {
                SelectedView.PasteFromClipboard();
                return true;
            }
            if (keyData == (Keys.Control | Keys.Y))
            {
                if (!document.ReadOnly) document.UndoRedo.Redo();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>Prints the document's lines, after a print dialog when showDialog is set.</summary>
        public void Print(bool showDialog)
        {
            using (var print = new PrintDocument { DocumentName = PrintSettings.DocumentTitle })
            {
                if (showDialog)
                    using (var dialog = new PrintDialog { Document = print })
                        if (dialog.ShowDialog(this) != DialogResult.OK) return;
                int next = 0;
                print.PrintPage += (s, e) =>
                {
                    float y = e.MarginBounds.Top, height = Font.GetHeight(e.Graphics);
                    var lines = document.Lines;
                    for (; next < lines.Count && y + height <= e.MarginBounds.Bottom; next++, y += height)
                        e.Graphics.DrawString(lines[next].Text.Replace("\t", "    "), Font, Brushes.Black, e.MarginBounds.Left, y);
                    e.HasMorePages = next < lines.Count;
                };
                print.Print();
            }
        }

        private EditorViewMouseEventArgs HitTest(MouseEventArgs e)
        {
            int offset = document.Length == 0 ? 0 : GetCharIndexFromPosition(e.Location);
            var tokens = document.Tokens;
            IToken token = tokens.Count == 0 ? null : tokens[tokens.IndexOf(offset)];
            return new EditorViewMouseEventArgs(e, new HitTestResult(offset, token));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (IntelliPrompt.MemberList.Visible) IntelliPrompt.MemberList.Abort();
            var args = HitTest(e);
            ViewMouseDown?.Invoke(this, args);
            if (!args.Cancel) base.OnMouseDown(e);
        }

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            Point at = PointToClient(Cursor.Position);
            var args = HitTest(new MouseEventArgs(Control.MouseButtons, 0, at.X, at.Y, 0));
            ViewMouseHover?.Invoke(this, args);
        }

        private void DrawSpanIndicators()
        {
            if (document == null || IsDisposed) return;
            bool any = document.SpanIndicatorLayers.Layers.Exists(l => l.Indicators.Count > 0);
            if (!any && !indicatorsDrawn) return;
            indicatorsDrawn = any;
            bool wasWriting = writing;
            writing = true;
            int start = SelectionStart, length = SelectionLength;
            try
            {
                SelectAll();
                SelectionColor = ForeColor;
                SelectionFont = Font;
                foreach (var layer in document.SpanIndicatorLayers.Layers.OrderBy(l => l.DisplayPriority))
                    foreach (var indicator in layer.Indicators)
                    {
                        var range = indicator.Value;
                        if (range.LastOffset > document.Length) continue;
                        Select(range.FirstOffset, range.AbsoluteLength);
                        SelectionColor = indicator.Key.Color;
                        SelectionFont = new Font(Font, FontStyle.Underline);
                    }
                Select(start, length);
            }
            finally { writing = wasWriting; }
        }
    }
}
