/*
 * Builds the "SQL" syntax language for an Actipro SyntaxEditor from files in an XMLS folder beside
 * the running assembly. The constructor applies the language definition, then registers a code
 * snippet provider and a word-highlight tagger. Every file path comes from
 * GetBaseXMLDirectoryPath, so the XMLS folder must be deployed next to the assembly.
 */
using ActiproSoftware.Text;
using ActiproSoftware.Text.Implementation;
using ActiproSoftware.Text.Tagging;
using ActiproSoftware.Text.Tagging.Implementation;
using System;
using System.IO;
using System.Reflection;

namespace IXRIRIA.MATRIX.QueryEditor.Helper.ActiproSyntaxEditor
{
    public class SQLSyntaxLanguage : SyntaxLanguage
    {
        public SQLSyntaxLanguage()
            : base("SQL")
        {
            string strLangFilePath = string.Format("{0}\\SqlLang.langdef", GetBaseXMLDirectoryPath());
            // When SqlLang.langdef is missing, the constructor returns early and the language
            // keeps only its name: no definition, snippets or word highlighting are set up.
            if (File.Exists(strLangFilePath) == false) return;

            InitializeLanguageFromResourceStream(this, strLangFilePath);

            // Set up services
            ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.ICodeSnippetFolder rootCodeSnippetFolder = LoadSampleJavascriptCodeSnippetsFromResources();
            // Once the definition has been applied, the provider is registered even if the snippet
            // file failed to load, in which case its Root folder is empty.
            this.RegisterService<ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation.CodeSnippetProvider>(
                new ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation.CodeSnippetProvider() { RootFolder = rootCodeSnippetFolder });
            this.RegisterService<TextViewTaggerProvider<WordHighlightTagger>>(new TextViewTaggerProvider<WordHighlightTagger>(typeof(WordHighlightTagger)));
        }

        private void InitializeLanguageFromResourceStream(ISyntaxLanguage language, string filePath)
        {
            var serializer = new SyntaxLanguageDefinitionSerializer();
            serializer.InitializeFromFile(language, filePath);
        }

        /// <summary>
        /// 작업 디렉토리 기준으로 XML 파일 디렉토리 얻어와 문자열로 반환
        /// </summary>
        /// <returns></returns>
        private static string GetBaseXMLDirectoryPath()
        {
            // Determine the path and assembly name
            string codeBasePath = Assembly.GetExecutingAssembly().CodeBase;

            // Determine the working directory
            UriBuilder uri = new UriBuilder(codeBasePath);
            string path = Uri.UnescapeDataString(uri.Path);
            string workingDirectoryPath = Path.GetDirectoryName(path);

            // Appends the folder with a backslash, e.g. C:\My App\bin\XMLS.
            return string.Format("{0}\\{1}", workingDirectoryPath, "XMLS");
        }

        public static ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.ICodeSnippetFolder LoadSampleJavascriptCodeSnippetsFromResources()
        {
            string xmlDirectoryPath = GetBaseXMLDirectoryPath();
            string[] filePaths = {
                              xmlDirectoryPath + @"\Sql.casewhen.snippet"
                          };

            // Only the case-when snippet file is loaded, into a folder named Root.
            return LoadCodeSnippetFolderFromResources(@"Root", filePaths);
        }

        private static ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.ICodeSnippetFolder LoadCodeSnippetFolderFromResources(string folderName, string[] paths)
        {
            var folder = new ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation.CodeSnippetFolder(folderName);
            // Any exception, such as a missing or unreadable snippet file, is swallowed; the
            // folder is returned with the snippets added before the failure, and later paths are
            // skipped.
            try
            {
                var serializer = new ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation.CodeSnippetSerializer();

                foreach (var path in paths)
                {
                    using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                    {
                        if (stream != null)
                        {
                            var snippets = serializer.LoadFromStream(stream);
                            if (snippets != null)
                            {
                                foreach (var snippet in snippets)
                                    folder.Items.Add(snippet);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Do nothing
            }
            return folder;
        }
    }
}
