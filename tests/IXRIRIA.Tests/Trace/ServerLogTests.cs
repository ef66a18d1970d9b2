using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IXRIRIA.Tests.MatrixServer;
using IXRIRIA.Trace;
using Xunit;

namespace IXRIRIA.Tests.Trace
{
    [Collection("Trace")]
    public class ServerLogTests : IClassFixture<MatrixServerFixture>
    {
        readonly MatrixServerFixture server;

        public ServerLogTests(MatrixServerFixture server)
        {
            this.server = server;
        }

        TraceWindow Open()
        {
            var window = new TraceWindow();
            window.Get<TabControl>("tabMain").SelectedIndex = 1;
            window.Get<TextBox>("tbxServiceURL").Text = server.BaseURL.Replace("servlet/", "");
            return window;
        }

        /// <summary>Right-clicks a node of the server tree, which makes it the target of Save and Delete.</summary>
        static void RightClick(TraceWindow window, TreeNode node)
        {
            window.Call("treeServerLogList_MouseDown", node.TreeView, new MouseEventArgs(MouseButtons.Right, 1, node.Bounds.X + 2, node.Bounds.Y + 2, 0));
        }

        [Fact]
        public void ServerLogFilesAreListedReadSavedAndDeleted()
        {
            string logs = server.Server.LogPath;
            Directory.CreateDirectory(Path.Combine(logs, "app"));
            File.WriteAllLines(Path.Combine(logs, "app", "server.log"), new[] { "start", "open", "query", "close" });
            File.WriteAllText(Path.Combine(logs, "boot.log"), "boot");
            string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            using (TraceWindow window = Open())
            {
                window.Get<Button>("btnServerLogRefresh").PerformClick();
                TreeView tree = window.Get<TreeView>("treeServerLogList");
                TreeNode root = Assert.Single(tree.Nodes.Cast<TreeNode>());
                // (sql.log, the server's own, is there too once the other test has run a query.)
                Assert.Equal(new[] { "app", "boot.log" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text).Take(2));
                TreeNode log = Assert.Single(root.Nodes[0].Nodes.Cast<TreeNode>());
                Assert.Equal("app/server.log", ((LogModelNode)log.Tag).Path);

                // The last rows, as many as the limit says.
                window.Get<NumericUpDown>("numberLimitRows").Value = 2;
                window.Call("viewLogFile", log.Tag);
                Assert.Equal("query\nclose", window.Get<RichTextBox>("tbxServerLogContent").Text);
                Assert.Equal("app/server.log", window.Get<Label>("lblCurrentLogFile").Text);

                tree.ExpandAll();
                RightClick(window, log);
                TraceWindow.Answer(saved);
                window.Call("mnuSaveLogFile_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "start", "open", "query", "close" }, File.ReadAllLines(saved));

                RightClick(window, log);
                window.Call("mnuDeleteLogFile_Click", null, EventArgs.Empty);
                Assert.Empty(root.Nodes[0].Nodes);
                Assert.False(File.Exists(Path.Combine(logs, "app", "server.log")));
            }
            File.Delete(saved);
        }

        [Fact]
        public void ALogWhoseNameHoldsAnAmpersandIsReadItself()
        {
            // Unescaped, "&" ends FILE_PATH early and the server reads "a" instead.
            Directory.CreateDirectory(server.Server.LogPath);
            string file = Path.Combine(server.Server.LogPath, "a&b.log");
            File.WriteAllText(file, "itself");
            try
            {
                using (TraceWindow window = Open())
                {
                    window.Get<Button>("btnServerLogRefresh").PerformClick();
                    TreeNode root = window.Get<TreeView>("treeServerLogList").Nodes[0];
                    window.Call("viewLogFile", root.Nodes.Cast<TreeNode>().Single(n => n.Text == "a&b.log").Tag);
                    Assert.Equal("itself", window.Get<RichTextBox>("tbxServerLogContent").Text);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TheServerSqlLogShowsTheSqlTheServerRan()
        {
            server.Connect().GetDataTable("MTXRPTY", "SELECT USER_NAME FROM MTX_USER");
            using (TraceWindow window = Open())
            {
                window.Get<TabControl>("tabMain").SelectedIndex = 0;
                RichTextBox content = window.Get<RichTextBox>("tbxServerLogContent");
                window.ClickText("Server SQL");
                Assert.True(TraceWindow.WaitFor(() => content.Text.Contains("[MTXRPTY] SELECT USER_NAME FROM MTX_USER")), content.Text);
                Assert.Equal(1, window.Get<TabControl>("tabMain").SelectedIndex);
            }
        }

        [Fact]
        public void TheServerSqlLogShowsTheErrorOfAServerThatAnswersWithAnError()
        {
            // A web server that is no MATRIX server: it answers the request with 404.
            string url;
            using (Core.DataSourceTests.Serve(c => { c.Response.StatusCode = 404; c.Response.Close(); }, out url))
            using (TraceWindow window = Open())
            {
                window.Get<TextBox>("tbxServiceURL").Text = url + "matrix/";
                RichTextBox content = window.Get<RichTextBox>("tbxServerLogContent");
                window.ClickText("Server SQL");
                Assert.True(TraceWindow.WaitFor(() => content.Text.Contains("404")), content.Text);
            }
        }
    }
}
