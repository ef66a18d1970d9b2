using System.IO;
using ActiproSoftware.SyntaxEditor;

namespace IXRIRIA.WPF.QueryEditor.Others
{
    /// <summary>
    /// Gives a syntax editor the SQL language definition of the host's XML folder (ActiproSoftware.SQL.xml);
    /// without it the editor stays plain text.
    /// </summary>
    public static class EditorXMLLoader
    {
        public const string SQL_LANGUAGE_FILE = "ActiproSoftware.SQL.xml";

        public static void LoadXMLForMainFrame(SyntaxEditor editor, string xmlDirectoryPath)
        {
            LoadLanguage(editor, xmlDirectoryPath);
        }

        public static void LoadXMLForQueryHistory(SyntaxEditor editor, string xmlDirectoryPath)
        {
            LoadLanguage(editor, xmlDirectoryPath);
            editor.Document.ReadOnly = true;
        }

        private static void LoadLanguage(SyntaxEditor editor, string xmlDirectoryPath)
        {
            if (editor == null || string.IsNullOrEmpty(xmlDirectoryPath))
                return;
            string path = Path.Combine(xmlDirectoryPath, SQL_LANGUAGE_FILE);
            if (!File.Exists(path))
                return;
            using (FileStream stream = File.OpenRead(path))
                editor.Document.LoadLanguageFromXml(stream, 0);
        }
    }
}
