// Stand-in for the WinForms syntax editor (version 4 API): the document model. The text is held with "\n" line
// terminators; every change, typed or made through the document, is recorded for undo/redo and shown by its editors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ActiproSoftware.SyntaxEditor
{
    public enum LineTerminator { CarriageReturnNewline, CarriageReturnLineFeed = CarriageReturnNewline, Platform, Unicode }

    public enum OutliningMode { Manual, Automatic }

    /// <summary>How a language definition is read; this stand-in reads every definition the same way.</summary>
    [Flags]
    public enum ImportExportOptions { None = 0 }

    public enum DocumentModificationType { Insert }

    public class DocumentOutlining
    {
        public OutliningMode Mode { get; set; }
    }

    public class DocumentModificationEventArgs : EventArgs
    {
        public DocumentModificationEventArgs(int offset, string deletedText, string insertedText)
        {
            Offset = offset;
            DeletedText = deletedText;
            InsertedText = insertedText;
        }

        internal int Offset { get; }
        internal string DeletedText { get; }
        internal string InsertedText { get; }
        internal object Source { get; set; }
    }

    public delegate void DocumentModificationEventHandler(object sender, DocumentModificationEventArgs e);

    /// <summary>A range of offsets; EndOffset may lie before StartOffset when the range was made backwards.</summary>
    public struct TextRange
    {
        public TextRange(int startOffset, int endOffset)
        {
            StartOffset = startOffset;
            EndOffset = endOffset;
        }

        public int StartOffset { get; }
        public int EndOffset { get; }
        public int FirstOffset => Math.Min(StartOffset, EndOffset);
        public int LastOffset => Math.Max(StartOffset, EndOffset);
        public int Length => EndOffset - StartOffset;
        public int AbsoluteLength => Math.Abs(Length);

        internal bool OverlapsWith(TextRange other) =>
            FirstOffset < other.LastOffset && other.FirstOffset < LastOffset
            || AbsoluteLength == 0 && other.FirstOffset <= FirstOffset && FirstOffset < other.LastOffset;
    }

    public class DocumentLine
    {
        internal DocumentLine(Document document, int index, int startOffset, int endOffset)
        {
            this.document = document;
            Index = index;
            StartOffset = startOffset;
            EndOffset = endOffset;
        }

        private readonly Document document;
        public int Index { get; }
        public int StartOffset { get; }
        /// <summary>The offset after the last character, before the line terminator.</summary>
        public int EndOffset { get; }
        public int Length => EndOffset - StartOffset;
        public string Text => document.GetSubstring(StartOffset, Length);
        public TextRange TextRange => new TextRange(StartOffset, EndOffset);
        public bool Contains(int offset) => offset >= StartOffset && offset <= EndOffset;
    }

    public class DocumentLineCollection : IEnumerable<DocumentLine>
    {
        private readonly List<DocumentLine> lines = new List<DocumentLine>();

        internal DocumentLineCollection(Document document)
        {
            string text = document.Text;
            int start = 0;
            for (int i = 0; i <= text.Length; i++)
            {
                if (i == text.Length || text[i] == '\n')
                {
                    lines.Add(new DocumentLine(document, lines.Count, start, i));
                    start = i + 1;
                }
            }
        }

        public int Count => lines.Count;
        public DocumentLine this[int index] => lines[index];

        /// <summary>The index of the line that holds the offset.</summary>
        internal int IndexOf(int offset)
        {
            for (int i = 0; i < lines.Count; i++)
                if (offset <= lines[i].EndOffset) return i;
            return lines.Count - 1;
        }

        public IEnumerator<DocumentLine> GetEnumerator() => lines.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => lines.GetEnumerator();
    }

    /// <summary>Undo and redo of the document's modifications, newest first.</summary>
    public class DocumentUndoRedo
    {
        private readonly Document document;
        private readonly Stack<DocumentModificationEventArgs> undo = new Stack<DocumentModificationEventArgs>();
        private readonly Stack<DocumentModificationEventArgs> redo = new Stack<DocumentModificationEventArgs>();

        internal DocumentUndoRedo(Document document)
        {
            this.document = document;
        }

        public bool CanUndo => undo.Count > 0;
        public bool CanRedo => redo.Count > 0;

        internal void Record(DocumentModificationEventArgs change)
        {
            undo.Push(change);
            redo.Clear();
            document.OnStateChanged();
        }

        public void Undo()
        {
            if (!CanUndo) return;
            var change = undo.Pop();
            document.Apply(change.Offset, change.InsertedText.Length, change.DeletedText, null);
            redo.Push(change);
            document.OnStateChanged();
        }

        public void Redo()
        {
            if (!CanRedo) return;
            var change = redo.Pop();
            document.Apply(change.Offset, change.DeletedText.Length, change.InsertedText, null);
            undo.Push(change);
            document.OnStateChanged();
        }
    }

    public class Document
    {
        private string text = "";
        private bool modified;
        private bool readOnly;
        private DocumentLineCollection lines;
        private TokenCollection tokens;
        private SyntaxLanguage language = new DynamicSyntaxLanguage();

        public Document()
        {
            UndoRedo = new DocumentUndoRedo(this);
            SpanIndicatorLayers = new SpanIndicatorLayerCollection(this);
        }

        /// <summary>Raised after each modification, by text replacement, undo or redo.</summary>
        internal event DocumentModificationEventHandler TextModified;
        /// <summary>Raised when Modified, ReadOnly or the span indicators change.</summary>
        internal event EventHandler StateChanged;

        public string Text
        {
            get { return text; }
            set { Replace(0, text.Length, value, null); }
        }

        public int Length => text.Length;
        public string Filename { get; set; }
        public bool LineModificationMarkingEnabled { get; set; }
        public DocumentOutlining Outlining { get; } = new DocumentOutlining();
        public DocumentUndoRedo UndoRedo { get; }
        public SpanIndicatorLayerCollection SpanIndicatorLayers { get; }

        public bool Modified
        {
            get { return modified; }
            set { if (modified != value) { modified = value; OnStateChanged(); } }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { if (readOnly != value) { readOnly = value; OnStateChanged(); } }
        }

        public SyntaxLanguage Language
        {
            get { return language; }
            set { language = value ?? new DynamicSyntaxLanguage(); tokens = null; }
        }

        public DocumentLineCollection Lines => lines ?? (lines = new DocumentLineCollection(this));

        /// <summary>The tokens the language makes of the whole text, whitespace included.</summary>
        public TokenCollection Tokens => tokens ?? (tokens = new TokenCollection(language.Tokenize(text)));

        internal void OnStateChanged() => StateChanged?.Invoke(this, EventArgs.Empty);

        public string GetSubstring(int offset, int length) => text.Substring(offset, length);
        internal string GetSubstring(TextRange range) => text.Substring(range.FirstOffset, range.AbsoluteLength);
        public string GetTokenText(IToken token) => text.Substring(token.StartOffset, token.EndOffset - token.StartOffset);
        public TextStream GetTextStream(int offset) => new TextStream(this, offset);

        public void AppendText(string value) => Replace(text.Length, 0, value, null);

        /// <summary>The modification type callers give InsertText.</summary>
        public static DocumentModificationType InsertTextModificationType => DocumentModificationType.Insert;

        public bool InsertText(DocumentModificationType type, int offset, string value)
        {
            Replace(offset, 0, value, null);
            return true;
        }

        /// <summary>Reads a language definition (the XML format of the language files) and makes it the document's language.</summary>
        public void LoadLanguageFromXml(Stream stream, int encryptionKey)
        {
            Language = DynamicSyntaxLanguage.LoadFromXml(stream, encryptionKey);
        }

        public void LoadLanguageFromXml(Stream stream, ImportExportOptions options)
        {
            Language = DynamicSyntaxLanguage.LoadFromXml(stream, 0);
        }

        public void LoadFile(string path)
        {
            Text = File.ReadAllText(path);
            Filename = path;
        }

        public void SaveFile(string path, LineTerminator lineTerminator)
        {
            string terminator = lineTerminator == LineTerminator.CarriageReturnNewline ? "\r\n"
                : lineTerminator == LineTerminator.Platform ? Environment.NewLine
                : "\u2028";
            File.WriteAllText(path, text.Replace("\n", terminator), Encoding.UTF8);
            Filename = path;
            Modified = false;
        }

        internal static string Normalize(string value) =>
            (value ?? "").Replace("\r\n", "\n").Replace('\r', '\n').Replace('\u2028', '\n');

        /// <summary>Replaces length characters at offset, records the change for undo and notifies the editors.</summary>
        internal void Replace(int offset, int length, string value, object source)
        {
            var change = Apply(offset, length, Normalize(value), source);
            if (change != null) UndoRedo.Record(change);
        }

        internal DocumentModificationEventArgs Apply(int offset, int length, string value, object source)
        {
            string deleted = text.Substring(offset, length);
            if (deleted == value) return null;
            text = text.Substring(0, offset) + value + text.Substring(offset + length);
            lines = null;
            tokens = null;
            var change = new DocumentModificationEventArgs(offset, deleted, value) { Source = source };
            TextModified?.Invoke(this, change);
            Modified = true;
            return change;
        }
    }
}
