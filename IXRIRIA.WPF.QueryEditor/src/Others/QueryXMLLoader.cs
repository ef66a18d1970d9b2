using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.QueryEditor.Managers;

namespace IXRIRIA.WPF.QueryEditor.Others
{
    /// <summary>
    /// Reads the editor's texts from the language file in the host's XML folder (EditorManager.XMLFilePath):
    /// QueryEditor.&lt;LangCode&gt;.xml, else QueryEditor.ENG.xml, holding &lt;Text Key=".." Value=".."/&gt; entries.
    /// The "{n}" placeholders of a value are its UIText parameters.
    /// </summary>
    public static class QueryXMLLoader
    {
        private static readonly Regex Placeholder = new Regex(@"\{\d+\}");

        public static string GetXMLDirectoryPath()
        {
            return EditorManager.Instance.XMLFilePath;
        }

        public static Dictionary<string, UIText> LoadXMLForControl(string xmlDirectoryPath)
        {
            string path = Path.Combine(xmlDirectoryPath, string.Format("QueryEditor.{0}.xml", EditorManager.Instance.LangCode));
            if (!File.Exists(path))
                path = Path.Combine(xmlDirectoryPath, "QueryEditor.ENG.xml");
            Dictionary<string, UIText> texts = new Dictionary<string, UIText>();
            foreach (XElement element in XDocument.Load(path).Root.Elements("Text"))
            {
                string value = (string)element.Attribute("Value") ?? string.Empty;
                List<string> parameters = new List<string>();
                foreach (Match match in Placeholder.Matches(value))
                    parameters.Add(match.Value);
                texts[(string)element.Attribute("Key")] = new UIText(value, parameters);
            }
            return texts;
        }
    }
}
