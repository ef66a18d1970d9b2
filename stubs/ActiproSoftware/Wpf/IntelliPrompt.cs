// Stand-in for ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt (WPF): code snippets, the completion
// session (a popup list under the caret; Enter or a double click inserts the item) and content providers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Xml.Linq;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt
{
    public interface ICodeSnippet
    {
        string Title { get; }
        string Shortcut { get; }
        string Code { get; }
    }

    public interface ICodeSnippetFolder
    {
        string Name { get; }
        IList<ICodeSnippet> Items { get; }
    }

    public interface IContentProvider
    {
        object GetContent();
    }

    public interface IImageSourceProvider
    {
    }

    public interface ICompletionItemMatcher
    {
        string Key { get; }
        bool IsMatch(string itemText, string typedText);
    }

    public interface ICompletionProvider
    {
        bool RequestSession(IEditorView view, bool canCommitWithoutPopup);
    }

    public enum CommonImageKind { Property, Module, Keyword, Method }
}

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation
{
    public class CodeSnippet : ICodeSnippet
    {
        public string Title { get; set; }
        public string Shortcut { get; set; }
        public string Code { get; set; }
    }

    public class CodeSnippetFolder : ICodeSnippetFolder
    {
        public CodeSnippetFolder(string name) { Name = name; }
        public string Name { get; }
        public IList<ICodeSnippet> Items { get; } = new List<ICodeSnippet>();
    }

    public class CodeSnippetProvider
    {
        public ICodeSnippetFolder RootFolder { get; set; }
    }

    /// <summary>Reads .snippet files (CodeSnippet elements with Title, Shortcut and Code).</summary>
    public class CodeSnippetSerializer
    {
        public IEnumerable<ICodeSnippet> LoadFromStream(Stream stream)
        {
            return XDocument.Load(stream).Descendants().Where(e => e.Name.LocalName == "CodeSnippet").Select(e => (ICodeSnippet)new CodeSnippet
            {
                Title = Value(e, "Title"),
                Shortcut = Value(e, "Shortcut"),
                Code = Value(e, "Code"),
            }).ToList();
        }

        private static string Value(XElement element, string name)
        {
            XElement child = element.Descendants().FirstOrDefault(e => e.Name.LocalName == name);
            return child == null ? string.Empty : child.Value;
        }
    }

    public class CommonImageSourceProvider : IImageSourceProvider
    {
        public CommonImageSourceProvider(CommonImageKind kind) { Kind = kind; }
        public CommonImageKind Kind { get; }
    }

    /// <summary>Text with the HTML-like markup of the IntelliPrompt tips; the stand-in shows it without the tags.</summary>
    public class HtmlContentProvider : IContentProvider
    {
        private readonly string html;

        public HtmlContentProvider(string html) { this.html = html; }

        public object GetContent()
        {
            string text = Regex.Replace(html ?? string.Empty, "<br/?>", Environment.NewLine, RegexOptions.IgnoreCase);
            return WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]+>", string.Empty));
        }

        public static string Escape(string text)
        {
            return WebUtility.HtmlEncode(text ?? string.Empty);
        }

        public static System.Windows.Media.Color GetCommentForegroundColor(IHighlightingStyleRegistry registry)
        {
            return registry["Comment"];
        }

        public static System.Windows.Media.Color GetNeutralForegroundColor(IHighlightingStyleRegistry registry)
        {
            return registry["Neutral"];
        }
    }

    public class CompletionItem
    {
        public CompletionItem(string text, IImageSourceProvider imageSourceProvider, IContentProvider descriptionProvider)
        {
            Text = text;
            ImageSourceProvider = imageSourceProvider;
            DescriptionProvider = descriptionProvider;
        }

        public string Text { get; }
        public IImageSourceProvider ImageSourceProvider { get; }
        public IContentProvider DescriptionProvider { get; }

        public override string ToString() { return Text; }
    }

    /// <summary>Matches the typed text against the item text with the regex of GetRegex.</summary>
    public abstract class RegexCompletionItemMatcherBase : ICompletionItemMatcher
    {
        protected abstract Regex GetRegex(string text);
        public abstract string Key { get; }

        public bool IsMatch(string itemText, string typedText)
        {
            return GetRegex(typedText).IsMatch(itemText);
        }
    }

    /// <summary>Items that start with the typed text.</summary>
    public class CompletionItemMatcherStartsWith : ICompletionItemMatcher
    {
        public string Key { get { return "StartsWith"; } }
        public bool IsMatch(string itemText, string typedText) { return itemText.StartsWith(typedText, StringComparison.OrdinalIgnoreCase); }
    }

    public abstract class CompletionProviderBase : ICompletionProvider
    {
        public abstract bool RequestSession(IEditorView view, bool canCommitWithoutPopup);
    }

    /// <summary>
    /// The completion list: opened under the caret, filtered by the word typed before the caret through its
    /// matchers; Enter, Tab or a double click replaces that word with the item, Escape closes it.
    /// </summary>
    public class CompletionSession
    {
        private Popup popup;
        private ListBox list;
        private IEditorView view;

        public List<char> AllowedCharacters { get; } = new List<char>();
        public bool CanCommitWithoutPopup { get; set; }
        public List<ICompletionItemMatcher> ItemMatchers { get; } = new List<ICompletionItemMatcher> { new CompletionItemMatcherStartsWith() };
        public List<CompletionItem> Items { get; } = new List<CompletionItem>();

        public void SortItems()
        {
            Items.Sort((x, y) => string.Compare(x.Text, y.Text, StringComparison.OrdinalIgnoreCase));
        }

        private string TypedText()
        {
            TextBox editor = view.SyntaxEditor;
            int start = editor.CaretIndex;
            while (start > 0 && (char.IsLetterOrDigit(editor.Text[start - 1]) || editor.Text[start - 1] == '_' || AllowedCharacters.Contains(editor.Text[start - 1])))
                start--;
            return editor.Text.Substring(start, editor.CaretIndex - start);
        }

        public void Open(IEditorView view)
        {
            this.view = view;
            string typed = TypedText();
            List<CompletionItem> shown = typed.Length == 0 ? Items : Items.Where(i => ItemMatchers.Any(m => m.IsMatch(i.Text, typed))).ToList();
            if (CanCommitWithoutPopup && shown.Count == 1)
            {
                Commit(shown[0]);
                return;
            }
            list = new ListBox { ItemsSource = shown, MaxHeight = 200, MinWidth = 160 };
            if (shown.Count > 0)
                list.SelectedIndex = 0;
            list.SelectionChanged += (s, e) =>
            {
                CompletionItem item = list.SelectedItem as CompletionItem;
                list.ToolTip = item == null || item.DescriptionProvider == null ? null : item.DescriptionProvider.GetContent();
            };
            list.MouseDoubleClick += (s, e) => Commit(list.SelectedItem as CompletionItem);
            list.PreviewKeyDown += (s, e) =>
            {
                if (e.Key == Key.Enter || e.Key == Key.Tab) { Commit(list.SelectedItem as CompletionItem); e.Handled = true; }
                else if (e.Key == Key.Escape) { Close(); e.Handled = true; }
            };
            popup = new Popup
            {
                Child = list,
                PlacementTarget = view.SyntaxEditor,
                Placement = PlacementMode.RelativePoint,
                PlacementRectangle = view.SyntaxEditor.GetRectFromCharacterIndex(view.SyntaxEditor.CaretIndex),
                StaysOpen = false,
                IsOpen = true,
            };
            list.Focus();
        }

        private void Commit(CompletionItem item)
        {
            if (item != null)
            {
                TextBox editor = view.SyntaxEditor;
                int length = TypedText().Length;
                int start = editor.CaretIndex - length;
                editor.Text = editor.Text.Remove(start, length).Insert(start, item.Text);
                editor.CaretIndex = start + item.Text.Length;
            }
            Close();
        }

        public void Close()
        {
            if (popup != null)
                popup.IsOpen = false;
            view.SyntaxEditor.Focus();
        }
    }
}
