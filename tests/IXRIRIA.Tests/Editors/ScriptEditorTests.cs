using System.IO;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using IXRIRIA.Tests.MatrixServer;
using IXRIRIA.Tests.QueryBuilder;
using MatrixReportEditor;
using MatrixScriptEditor;
using Xunit;

namespace IXRIRIA.Tests.Editors
{
    /// <summary>The script editor control's jobs, on a window as a page holds it.</summary>
    [Collection("Diagram")]
    public class ScriptEditorTests : IClassFixture<MatrixServerFixture>
    {
        readonly MatrixServerFixture server;

        public ScriptEditorTests(MatrixServerFixture server)
        {
            this.server = server;
        }

        static Editor Show(Form page)
        {
            Editor editor = new Editor { Dock = DockStyle.Fill };
            page.Controls.Add(editor);
            page.Show();
            return editor;
        }

        [Fact]
        public void ScriptsAreSetAddedReadOnlyAndSavedInEitherLanguage()
        {
            using (Form page = new Form())
            {
                Editor editor = Show(page);
                editor.setLanguage("SQL");
                SyntaxEditor text = Builder.Get<SyntaxEditor>(editor, "mEditor");
                Assert.True(text.Document.Language is IIntelliPrompt);
                Assert.Equal("--", text.Document.Language.LineCommentDelimiter);
                editor.setScript("SELECT 1");
                editor.addScript("\nFROM DUAL");
                Assert.Equal("SELECT 1\nFROM DUAL", editor.getScript());
                editor.setLanguage("javascript");
                Assert.Equal("//", text.Document.Language.LineCommentDelimiter);

                editor.setReadOnly(true);
                text.SelectAll();
                text.SelectedView.Delete();
                Assert.Equal("SELECT 1\nFROM DUAL", editor.getScript());

                int saved = 0;
                editor.Saved += () => saved++;
                Builder.Raise(text, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.S));
                Assert.Equal(1, saved);
            }
        }

        [Fact]
        public void TheApiDocumentFillsTheEventListAndTheMemberLists()
        {
            string folder = Path.Combine(server.FilePath, "Common", "ClientBin");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "ClientAPI.xml"), ReportEditorHostExample.ClientAPI().SerializeXML());
            using (Form page = new Form())
            {
                Editor editor = Show(page);
                editor.setLanguage("javascript");
                editor.setDocument(server.BaseURL.Replace("/servlet/", "/Common/ClientBin/") + "Download.maf?resourceno=Common/ClientBin/ClientAPI.xml", ReportEditorHostExample.Document("admin", "SALES"));
                Assert.StartsWith("var Matrix_OnLoad", editor.getScript());
                Assert.Equal(new[] { "Button", "Form" }, Builder.Get<TreeView>(editor, "eventListView1").Nodes.Cast<TreeNode>().Select(n => n.Text));

                SyntaxEditor text = Builder.Get<SyntaxEditor>(editor, "mEditor");
                text.Select(text.TextLength, 0);
                text.SelectedText = "\nMatrix";
                Builder.Raise(text, "OnKeyPress", new KeyPressEventArgs('.'));
                text.SelectedText = ".";
                Assert.Equal(new[] { "getObject(name)", "alert(message)" }, text.IntelliPrompt.MemberList.Select(i => i.Text));
            }
        }

        /// <summary>A page scripts both editors: the API catalogues they read come from http(s) URLs, not from the user's files.</summary>
        [Fact]
        public void ApiCataloguesAreReadFromWebUrlsOnly()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, ReportEditorHostExample.ClientAPI().SerializeXML());
            string url = new System.Uri(file).AbsoluteUri;
            Assert.Throws<System.NotSupportedException>(() => MatrixReportEditor.WebClient.ReadServerXML(url));
            using (Form page = new Form())
            {
                Editor editor = Show(page);
                editor.setLanguage("javascript");
                editor.setDocument(url, ReportEditorHostExample.Document("admin", "SALES"));
                Assert.Equal("", editor.getScript());
            }
        }
    }
}
