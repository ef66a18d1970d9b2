// Stand-in for the WinForms syntax editor (version 4 API): syntax languages and tokens. DynamicSyntaxLanguage reads
// the XML language definitions the code ships (states, scopes, explicit and regex pattern groups, macros, key-press
// triggers) and cuts the text into tokens of the words and patterns they list. Child-language transitions (StateTransition)
// are not followed, and highlighting styles are not read: the editor does not colour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

namespace ActiproSoftware.SyntaxEditor
{
    public interface IToken
    {
        int StartOffset { get; }
        int EndOffset { get; }
        /// <summary>The token key the language definition names (e.g. "IdentifierToken").</summary>
        string Key { get; }
    }

    internal class DynamicToken : IToken
    {
        public DynamicToken(int startOffset, int length, string key, string stateKey)
        {
            StartOffset = startOffset;
            Length = length;
            Key = key;
            LexicalStateKey = stateKey;
        }

        public int StartOffset { get; }
        public int Length { get; set; }
        public int EndOffset => StartOffset + Length;
        public string Key { get; }
        /// <summary>The key of the lexical state the token lies in.</summary>
        public string LexicalStateKey { get; }
    }

    public class TokenCollection : IEnumerable<IToken>
    {
        private readonly List<IToken> tokens;

        internal TokenCollection(List<IToken> tokens)
        {
            this.tokens = tokens;
        }

        public int Count => tokens.Count;
        public IToken this[int index] => tokens[index];

        /// <summary>The index of the token holding the offset; the last token for an offset at the document end.</summary>
        internal int IndexOf(int offset)
        {
            for (int i = 0; i < tokens.Count; i++)
                if (offset < tokens[i].EndOffset) return i;
            return tokens.Count - 1;
        }

        public IEnumerator<IToken> GetEnumerator() => tokens.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => tokens.GetEnumerator();
    }

    /// <summary>Walks the document's tokens from an offset.</summary>
    public class TextStream
    {
        private readonly Document document;

        internal TextStream(Document document, int offset)
        {
            this.document = document;
            Offset = offset;
        }

        private int Offset { get; set; }
        public int TokenIndex => document.Tokens.IndexOf(Offset);
        public IToken Token => TokenIndex < 0 ? null : document.Tokens[TokenIndex];
        public string TokenText => Token == null ? "" : document.GetTokenText(Token);

        public bool GoToPreviousToken()
        {
            int index = TokenIndex;
            if (index <= 0) return false;
            Offset = document.Tokens[index - 1].StartOffset;
            return true;
        }
    }

    public class Trigger
    {
        internal Trigger(string key, char character, List<string> validStates)
        {
            Key = key;
            Character = character;
            ValidStates = validStates;
        }

        public string Key { get; }
        internal char Character { get; }
        internal List<string> ValidStates { get; }
    }

    public abstract class SyntaxLanguage
    {
        internal string Key { get; set; }
        /// <summary>What CommentLines puts before a line: the delimiter of the definition's line-comment scope.</summary>
        public string LineCommentDelimiter { get; internal set; }

        internal abstract List<IToken> Tokenize(string text);

        /// <summary>The trigger that the character typed at offset fires, or null.</summary>
        internal virtual Trigger FindTrigger(Document document, int offset, char character) => null;
    }

    public class DynamicSyntaxLanguage : SyntaxLanguage
    {
        private static readonly Dictionary<string, string> builtInMacros = new Dictionary<string, string>
        {
            { "AlphaMacro", @"[\p{L}]" },
            { "DigitMacro", @"[0-9]" },
            { "HexDigitMacro", @"[0-9a-fA-F]" },
            { "WordMacro", @"[\p{L}\p{Nd}_]" },
            { "NonWordMacro", @"[^\p{L}\p{Nd}_]" },
            { "WhitespaceMacro", @"[^\S\n]" },
            { "LineTerminatorMacro", @"\n" },
            { "LineTerminatorWhitespaceMacro", @"\s" },
            { "NonLineTerminatorMacro", @"[^\n]" },
            { "NonLineTerminatorWhitespaceMacro", @"\S" },
        };

        private readonly Dictionary<string, string> macros = new Dictionary<string, string>(builtInMacros);
        private readonly Dictionary<string, LexState> states = new Dictionary<string, LexState>();
        private readonly List<Trigger> triggers = new List<Trigger>();
        private LexState defaultState;

        /// <summary>
        /// Reads a language definition. The root's SyntaxLanguageTypeName may name a subclass of this type (with a
        /// constructor without parameters) in a loaded assembly; it is created instead, else a DynamicSyntaxLanguage.
        /// </summary>
        public static DynamicSyntaxLanguage LoadFromXml(Stream stream, int encryptionKey)
        {
            var xml = new XmlDocument { XmlResolver = null };
            xml.Load(stream);
            XmlElement root = xml.DocumentElement;
            DynamicSyntaxLanguage language = null;
            string typeName = root.GetAttribute("SyntaxLanguageTypeName");
            if (typeName.Length > 0)
            {
                string fullName = typeName.Split(',')[0].Trim();
                Type type = Type.GetType(typeName, false) ?? AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetType(fullName, false)).FirstOrDefault(t => t != null);
                if (type != null && typeof(DynamicSyntaxLanguage).IsAssignableFrom(type))
                    language = (DynamicSyntaxLanguage)Activator.CreateInstance(type);
            }
            language = language ?? new DynamicSyntaxLanguage();
            language.Read(root);
            return language;
        }

        private static IEnumerable<XmlElement> Children(XmlElement parent, string name) =>
            parent == null ? Enumerable.Empty<XmlElement>()
                : parent.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == name);

        private static XmlElement Child(XmlElement parent, string name) => Children(parent, name).FirstOrDefault();

        private void Read(XmlElement root)
        {
            Key = root.GetAttribute("Key");
            foreach (XmlElement macro in Children(Child(root, "Macros"), "Macro"))
                macros[macro.GetAttribute("Key")] = macro.GetAttribute("Value");
            foreach (XmlElement stateElement in Children(Child(root, "States"), "State"))
            {
                var state = new LexState { Key = stateElement.GetAttribute("Key"), TokenKey = stateElement.GetAttribute("TokenKey") };
                if (state.TokenKey.Length == 0) state.TokenKey = "DefaultToken";
                states[state.Key] = state;
                if (defaultState == null) defaultState = state;
                foreach (XmlElement scope in Children(Child(stateElement, "Scopes"), "Scope"))
                {
                    var groups = scope.ChildNodes.OfType<XmlElement>().Select(ReadGroup).ToList();
                    var start = groups.FirstOrDefault(g => g.Type == "StartScope");
                    var end = groups.FirstOrDefault(g => g.Type == "EndScope");
                    // A scope without an end lasts until a scope around it ends.
                    if (start != null) state.Scopes.Add(new[] { start, end });
                }
                foreach (XmlElement group in Child(stateElement, "PatternGroups")?.ChildNodes.OfType<XmlElement>() ?? Enumerable.Empty<XmlElement>())
                    state.Patterns.Add(ReadGroup(group));
                foreach (XmlElement child in Children(Child(stateElement, "ChildStates"), "ChildState"))
                    state.ChildKeys.Add(child.GetAttribute("Key"));
            }
            foreach (var state in states.Values)
            {
                state.Children = state.ChildKeys.Where(states.ContainsKey).Select(k => states[k]).ToList();
                // A scope that a plain delimiter opens and the end of the line closes is the line comment.
                foreach (var scope in state.Scopes)
                    if (LineCommentDelimiter == null && scope[0].Explicit != null && scope[1]?.Source == Expand("{LineTerminatorMacro}"))
                        LineCommentDelimiter = scope[0].Explicit;
            }
            foreach (XmlElement trigger in Children(Child(root, "Triggers"), "KeyPressTrigger"))
            {
                string character = trigger.GetAttribute("Character");
                if (character.Length == 0) continue;
                var valid = Children(Child(trigger, "KeyPressTriggerValidStates"), "KeyPressTriggerValidState")
                    .Select(e => e.GetAttribute("State")).ToList();
                triggers.Add(new Trigger(trigger.GetAttribute("Key"), character[0], valid));
            }
        }

        private string Expand(string pattern)
        {
            for (int pass = 0; pass < 3; pass++)
                pattern = Regex.Replace(pattern, @"\{(\w+)\}", m => macros.TryGetValue(m.Groups[1].Value, out string v) ? "(?:" + v + ")" : m.Value);
            // '#' would start a comment in a pattern whose whitespace is ignored.
            return Regex.Replace(pattern, @"(?<!\\)#", @"\#");
        }

        private PatternGroup ReadGroup(XmlElement element)
        {
            var group = new PatternGroup { Type = element.GetAttribute("Type"), TokenKey = element.GetAttribute("TokenKey") };
            if (group.TokenKey.Length == 0) group.TokenKey = "DefaultToken";
            string value = element.GetAttribute("PatternValue");
            var alternatives = new List<string>();
            if (element.LocalName == "ExplicitPatternGroup")
            {
                var words = new List<string>();
                if (value.Length > 0) words.Add(value);
                words.AddRange(Children(Child(element, "ExplicitPatterns"), "ExplicitPattern").Select(e => e.GetAttribute("Value")));
                foreach (var list in Children(element, "ExplicitPatterns"))
                    words.AddRange(list.ChildNodes.OfType<XmlText>().Concat<XmlNode>(list.ChildNodes.OfType<XmlCDataSection>())
                        .SelectMany(t => t.Value.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)));
                if (words.Count == 1) group.Explicit = words[0];
                alternatives.AddRange(words.OrderByDescending(w => w.Length).Select(Regex.Escape));
            }
            else
            {
                if (value.Length > 0) alternatives.Add(Expand(value));
                alternatives.AddRange(Children(element, "RegexPattern").Select(e => Expand(e.GetAttribute("Value"))));
            }
            group.Source = alternatives.Count == 1 ? alternatives[0] : null;
            string pattern = @"\G(?:" + string.Join("|", alternatives.Select(a => "(?:" + a + ")")) + ")";
            string lookAhead = element.GetAttribute("LookAhead"), lookBehind = element.GetAttribute("LookBehind");
            if (lookAhead.Length > 0) pattern += "(?=" + Expand(lookAhead) + ")";
            if (lookBehind.Length > 0) pattern = "(?<=" + Expand(lookBehind) + ")" + pattern;
            var options = RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant | RegexOptions.Multiline;
            string caseSensitivity = element.GetAttribute("CaseSensitivity");
            if (caseSensitivity.Length > 0 && caseSensitivity != "Sensitive") options |= RegexOptions.IgnoreCase;
            group.Regex = new Regex(pattern, options);
            return group;
        }

        internal override List<IToken> Tokenize(string text)
        {
            var tokens = new List<IToken>();
            if (defaultState == null)
            {
                // No definition: runs of word characters, runs of white space and single other characters.
                foreach (Match m in Regex.Matches(text, @"\w+|[^\S\n]+|\n|[^\w\s]"))
                    tokens.Add(new DynamicToken(m.Index, m.Length, "DefaultToken", "DefaultState"));
                return tokens;
            }
            // The open scopes, innermost last: each state with the pattern that ends it (null: ended by an outer one).
            var open = new List<Tuple<LexState, PatternGroup>> { Tuple.Create(defaultState, (PatternGroup)null) };
            int pos = 0;
            while (pos < text.Length)
            {
                LexState state = open[open.Count - 1].Item1;
                int length = 0;
                for (int k = open.Count - 1; k > 0; k--)
                {
                    PatternGroup end = open[k].Item2;
                    if (end == null) continue;
                    length = end.Match(text, pos);
                    if (length > 0)
                    {
                        tokens.Add(new DynamicToken(pos, length, end.TokenKey, open[k].Item1.Key));
                        open.RemoveRange(k, open.Count - k);
                    }
                    break;
                }
                if (length > 0)
                {
                    pos += length;
                    continue;
                }
                // The longest match wins; scopes of child states come before the state's own patterns on a tie.
                PatternGroup best = null;
                LexState bestChild = null;
                PatternGroup bestEnd = null;
                foreach (var child in state.Children)
                    foreach (var scope in child.Scopes)
                    {
                        int l = scope[0].Match(text, pos);
                        if (l > length) { length = l; best = scope[0]; bestChild = child; bestEnd = scope[1]; }
                    }
                foreach (var group in state.Patterns)
                {
                    int l = group.Match(text, pos);
                    if (l > length) { length = l; best = group; bestChild = null; }
                }
                if (best == null)
                {
                    var last = tokens.Count > 0 ? tokens[tokens.Count - 1] as DynamicToken : null;
                    if (last != null && last.EndOffset == pos && last.Key == state.TokenKey && last.LexicalStateKey == state.Key)
                        last.Length++;
                    else
                        tokens.Add(new DynamicToken(pos, 1, state.TokenKey, state.Key));
                    pos++;
                    continue;
                }
                tokens.Add(new DynamicToken(pos, length, best.TokenKey, (bestChild ?? state).Key));
                pos += length;
                if (bestChild != null) open.Add(Tuple.Create(bestChild, bestEnd));
            }
            return tokens;
        }

        internal override Trigger FindTrigger(Document document, int offset, char character)
        {
            var trigger = triggers.FirstOrDefault(t => t.Character == character);
            if (trigger == null || trigger.ValidStates.Count == 0) return trigger;
            var token = document.Tokens.Count == 0 ? null : document.Tokens[document.Tokens.IndexOf(offset)] as DynamicToken;
            return token != null && trigger.ValidStates.Contains(token.LexicalStateKey) ? trigger : null;
        }

        private class LexState
        {
            public string Key;
            public string TokenKey;
            public readonly List<PatternGroup[]> Scopes = new List<PatternGroup[]>();
            public readonly List<PatternGroup> Patterns = new List<PatternGroup>();
            public readonly List<string> ChildKeys = new List<string>();
            public List<LexState> Children = new List<LexState>();
        }

        private class PatternGroup
        {
            public string Type;
            public string TokenKey;
            /// <summary>The one plain pattern of an explicit group, or null.</summary>
            public string Explicit;
            /// <summary>The one (expanded) pattern of the group, or null.</summary>
            public string Source;
            public Regex Regex;

            public int Match(string text, int pos)
            {
                var m = Regex.Match(text, pos);
                return m.Success ? m.Length : 0;
            }
        }
    }
}
