// Stand-in for ActiproSoftware.Windows.Controls.SyntaxEditor (WPF): a TextBox-based editor with a document,
// its language, one view, and the IntelliPrompt completion list; the members 006 calls.
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Text;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    public interface IEditorDocument
    {
        string Text { get; set; }
        ISyntaxLanguage Language { get; set; }
    }

    public interface IEditorViewScroller
    {
        void ScrollToCaret();
    }

    public interface IEditorView
    {
        SyntaxEditor SyntaxEditor { get; }
        IHighlightingStyleRegistry HighlightingStyleRegistry { get; }
        IEditorViewScroller Scroller { get; }
        string SelectedText { get; set; }
    }

    /// <summary>The editor: Ctrl+Space (and '.') asks the language's completion provider for a list.</summary>
    public class SyntaxEditor : TextBox
    {
        private class EditorDocument : IEditorDocument
        {
            private readonly SyntaxEditor editor;
            public EditorDocument(SyntaxEditor editor) { this.editor = editor; }
            public string Text { get { return editor.Text; } set { editor.Text = value; } }
            public ISyntaxLanguage Language { get; set; }
        }

        private class EditorView : IEditorView, IEditorViewScroller
        {
            public EditorView(SyntaxEditor editor) { SyntaxEditor = editor; }
            public SyntaxEditor SyntaxEditor { get; }
            public IHighlightingStyleRegistry HighlightingStyleRegistry { get { return AmbientHighlightingStyleRegistry.Instance; } }
            public IEditorViewScroller Scroller { get { return this; } }
            public void ScrollToCaret() { SyntaxEditor.ScrollToLine(SyntaxEditor.GetLineIndexFromCharacterIndex(SyntaxEditor.CaretIndex)); }
            public string SelectedText { get { return SyntaxEditor.SelectedText; } set { SyntaxEditor.SelectedText = value; } }
        }

        public SyntaxEditor()
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            FontFamily = new System.Windows.Media.FontFamily("Consolas");
            Document = new EditorDocument(this);
            ActiveView = new EditorView(this);
        }

        public IEditorDocument Document { get; }
        public IEditorView ActiveView { get; }

        /// <summary>Opens the completion list of the document's language, if it has a provider.</summary>
        public bool RequestCompletion()
        {
            ICompletionProvider provider = Document.Language == null ? null : Document.Language.GetService<ICompletionProvider>();
            return provider != null && provider.RequestSession(ActiveView, false);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key == Key.Space && Keyboard.Modifiers == ModifierKeys.Control)
                e.Handled = RequestCompletion();
        }

        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);
            if (e.Text == ".")
                RequestCompletion();
        }
    }
}

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting
{
    public interface IHighlightingStyleRegistry
    {
        System.Windows.Media.Color this[string classificationKey] { get; }
    }

    /// <summary>The colours of the plain style: comments green, other text grey.</summary>
    public class AmbientHighlightingStyleRegistry : IHighlightingStyleRegistry
    {
        public static readonly AmbientHighlightingStyleRegistry Instance = new AmbientHighlightingStyleRegistry();

        public System.Windows.Media.Color this[string classificationKey]
        {
            get { return classificationKey == "Comment" ? System.Windows.Media.Colors.Green : System.Windows.Media.Colors.DimGray; }
        }
    }
}

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Primitives
{
}

namespace ActiproSoftware.Windows.Data
{
}

namespace ActiproSoftware.Windows.Media
{
    public static class ColorExtensions
    {
        /// <summary>The colour as "#RRGGBB".</summary>
        public static string ToWebColor(this System.Windows.Media.Color color)
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
        }
    }
}
