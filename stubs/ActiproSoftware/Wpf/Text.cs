// Stand-in for ActiproSoftware.Text (WPF syntax editor's text model): languages with their services and the
// language definition reader; the members 006 calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace ActiproSoftware.Text
{
    public interface ISyntaxLanguage
    {
        string Key { get; }
        T GetService<T>() where T : class;
        void RegisterService<T>(T service) where T : class;
    }

    /// <summary>A language: its key, its keywords (from a definition) and the services registered on it.</summary>
    public class SyntaxLanguage : ISyntaxLanguage
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public SyntaxLanguage(string key)
        {
            Key = key;
        }

        public string Key { get; }
        public List<string> Keywords { get; } = new List<string>();

        public T GetService<T>() where T : class
        {
            object service;
            return services.TryGetValue(typeof(T), out service) ? (T)service : null;
        }

        public void RegisterService<T>(T service) where T : class
        {
            services[typeof(T)] = service;
        }
    }
}

namespace ActiproSoftware.Text.Implementation
{
    /// <summary>Reads a language definition file: the words of its patterns become the language's keywords.</summary>
    public class SyntaxLanguageDefinitionSerializer
    {
        public void InitializeFromFile(ISyntaxLanguage language, string path)
        {
            SyntaxLanguage target = language as SyntaxLanguage;
            if (target == null || !File.Exists(path))
                return;
            foreach (XElement element in XDocument.Load(path).Descendants())
                if (element.Name.LocalName == "ExplicitPatterns" || element.Name.LocalName == "ExplicitPattern")
                    foreach (string word in element.Value.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                        if (!target.Keywords.Contains(word))
                            target.Keywords.Add(word);
        }
    }
}

namespace ActiproSoftware.Text.Tagging
{
    public interface ITagger
    {
    }
}

namespace ActiproSoftware.Text.Tagging.Implementation
{
    /// <summary>Creates a tagger of the given type for each view (kept by type here).</summary>
    public class TextViewTaggerProvider<T> where T : class
    {
        public TextViewTaggerProvider(Type taggerType)
        {
            TaggerType = taggerType;
        }

        public Type TaggerType { get; }
    }

    /// <summary>The tagger that marks the other occurrences of the word at the caret (no marks in the stand-in).</summary>
    public class WordHighlightTagger : ITagger
    {
    }
}
