using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using iCanvasDesigner.Models.API;
using iCANVAS.Module.Data;
using IXRIRIA.Tests.MatrixServer;
using IXRIRIA.Tests.QueryBuilder;
using MatrixReportEditor;
using Xunit;

namespace IXRIRIA.Tests.Editors
{
    /// <summary>The report editor's jobs, opened as the host page opens it (the example host), against the server stand-in.</summary>
    [Collection("Diagram")]
    public class ReportEditorTests : IClassFixture<MatrixServerFixture>, IDisposable
    {
        readonly MatrixServerFixture server;
        readonly ReportEditorHost host;
        readonly MDIMain form;

        public ReportEditorTests(MatrixServerFixture server)
        {
            this.server = server;
            server.Run(server.Database, "INSERT IGNORE INTO MTX_AUTHORITY (AUTH_SUBJECT_CODE, AUTH_OBJECT_CODE, SUBJECT_CODE, OBJECT_CODE, AUTHORITY_NO) VALUES ('admin', 'SALES', 'U0', 'D0', 7)");
            host = ReportEditorHostExample.Open(Base, server.FilePath, "admin", "SALES");
            form = Application.OpenForms.OfType<MDIMain>().Last();
        }

        string Base { get { return server.BaseURL.Substring(0, server.BaseURL.Length - "/servlet/".Length); } }

        public void Dispose()
        {
            host.Close();
        }

        DocumentModel Model { get { return Builder.Get<APIDocument>(form, "ClientAPI").DocumentModel; } }

        /// <summary>The editor on the tab the tab view shows for the tree node (as a double-click in the tree opens it).</summary>
        T Open<T>(enNodeType type, KeyValueItem data) where T : EditorBase
        {
            TabControl tabs = Builder.Get<TabControl>(form, "FTabView");
            tabs.GetType().GetMethod("LoadView").Invoke(tabs, new object[] { new NodeTag(type, data) });
            return (T)tabs.SelectedTab.Controls[0];
        }

        static void Call(object owner, string method, params object[] args)
        {
            owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
        }

        /// <summary>Closes the next message box (or dialog) that opens and keeps its caption; act runs on it first.</summary>
        static List<string> Answer(Action<Form> act = null)
        {
            var captions = new List<string>();
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (dialog == null) return;
                timer.Stop();
                captions.Add(dialog.Text);
                if (act != null) act(dialog);
                dialog.Close();
            };
            timer.Start();
            return captions;
        }

        [Fact]
        public void TheDocumentAndBothApiCataloguesAreLoaded()
        {
            Assert.Equal(new[] { "Matrix", "IxriRia.Silverlight.Viewer.ScriptButton" }, Builder.Get<APIDocument>(form, "ClientAPI").Classes.Select(c => c.Name));
            Assert.Equal("execute", Builder.Get<APIDocument>(form, "ServerAPI").getClass("Matrix", null).getMethod("execute").Name);
            var data = (DataSourceElement)Model.DataSources["DS1"];
            Assert.Equal("SALES", data.ConnectionCode);
            Assert.Equal(enQueryParamType.Numeric, ((QueryParamItem)data.Params[":min_id"]).ParamType);
            Assert.Equal("SaveOrders", Model.ServerScripts["BIZ1"].Value);
            Assert.Equal("IxriRia.Silverlight.Viewer.ScriptButton", Model.ControlList.Single().ClassName);
            // The events of Matrix by target type, and the log view on the servlet beside the API's folder.
            Assert.Equal(new[] { "Button", "Form" }, Builder.Get<TreeView>(form, "FEventListView").Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(Base + "/servlet/DataSet.maf", Builder.Get<LogFileListView>(form, "logFileListView1").ServiceURL);
        }

        [Fact]
        public void TypingADotAfterAControlListsItsMembers()
        {
            JScriptView view = (JScriptView)Builder.Get<TabControl>(form, "FTabView").SelectedTab.Controls[0];
            SyntaxEditor editor = view.Editor;
            Assert.True(editor.Document.Language is IIntelliPrompt);
            editor.Select(editor.TextLength, 0);
            editor.SelectedText = "\nbtnSearch";
            Builder.Raise(editor, "OnKeyPress", new KeyPressEventArgs('.'));
            editor.SelectedText = ".";
            Assert.Equal(new[] { "Enabled", "Focus()", "Text" }, editor.IntelliPrompt.MemberList.Select(i => i.Text).Where(t => t != "Click").OrderBy(t => t));
        }

        [Fact]
        public void AServerScriptFromATemplateIsEditedCheckedAndSaved()
        {
            Call(form, "saveDataToolStripMenuItem_Click", null, EventArgs.Empty);
            ServerScriptElement script = (ServerScriptElement)Model.ServerScripts.Last();
            Assert.StartsWith("// Server script", script.ScriptText);
            ServerScriptView view = Open<ServerScriptView>(enNodeType.ServerScript, script);
            view.DocumentText = "var rows = ;";
            List<string> shown = Answer();
            Assert.True(host.SaveDocument());
            Assert.Equal(new[] { "Script error" }, shown);
            Assert.Equal("var rows = ;", script.ScriptText);
            Assert.Contains("<![CDATA[var rows = ;]]>", host.getDocument());
        }

        [Fact]
        public void TheDataSourceSqlRunsWithItsParameterAndABadOneShowsTheError()
        {
            QueryView view = Open<QueryView>(enNodeType.SQL, Model.DataSources["DS1"]);
            DataGridView grid = Builder.Get<DataGridView>(view, "FGridResult");
            Assert.Equal("SALES", Builder.Get<ComboBox>(view, "FConnectionCode").SelectedValue);
            Call(view, "FBtnRefresh_Click", null, EventArgs.Empty);
            Builder.WaitFor(() => grid.Rows.Count == 2);
            Assert.Equal("1", Convert.ToString(grid.Rows[0].Cells["ID"].Value));

            view.DocumentText = "SELECT * FROM NO_SUCH_TABLE";
            List<string> shown = Answer();
            Call(view, "FBtnRefresh_Click", null, EventArgs.Empty);
            Builder.WaitFor(() => shown.Count == 1);
            Assert.Equal("Error", shown[0]);
            Assert.Null(grid.DataSource);
        }

        [Fact]
        public void TheSchemaViewWalksSchemaTableAndColumnsOfTheRepositoryMetadata()
        {
            server.Run(server.Database, string.Format(@"INSERT IGNORE INTO MTX_META_OBJECT (ENTITY_CODE, TYPE_NO, SCHEMA_NAME, DBMS_SID, ENTITY_LOGICALNAME) VALUES ('ED_S', 8, 'shop', '{0}', 'shop'), ('ED_T', 1, 'shop', '{0}', 'ORDERS');
                INSERT IGNORE INTO MTX_META_RELATION VALUES ('ED_S', 'ROOT'), ('ED_T', 'ED_S');
                INSERT IGNORE INTO MTX_META_AUTHORITY (AUTH_SUBJECT_CODE, AUTH_OBJECT_CODE, SUBJECT_CODE, AUTHORITY_NO) VALUES ('admin', 'ED_S', 'U0', 1), ('admin', 'ED_T', 'U0', 1);
                INSERT IGNORE INTO MTX_META_ATTR (ATTR_CODE, ENTITY_CODE, ATTR_NAME, ATTR_SEQ, ATTR_TYPE, ATTR_COMMENTS) VALUES ('ED_T.ID', 'ED_T', 'ID', 1, 'INT', ' id'), ('ED_T.NAME', 'ED_T', 'NAME', 2, 'VARCHAR', '');", server.SalesDatabase));
            UIDBSchemaView schemas = Builder.Get<UIDBSchemaView>(form, "FSchemaView");
            Builder.WaitFor(() => schemas.DataLoader.LoadedConnectionList);
            schemas.LoadSchema("SALES");
            TreeView tree = Builder.Get<TreeView>(schemas.Controls[0], "FTree");
            Builder.WaitFor(() => tree.Nodes[0].Nodes.Count == 1 && tree.Nodes[0].Nodes[0].Text == "shop");
            tree.Nodes[0].Nodes[0].Expand();
            Builder.WaitFor(() => tree.Nodes[0].Nodes[0].Nodes[0].Text == "ORDERS");
            TreeNode orders = tree.Nodes[0].Nodes[0].Nodes[0];
            orders.Expand();
            Builder.WaitFor(() => orders.Nodes.Count == 2);
            Assert.Equal(new[] { "[ID] id", "[NAME]" }, orders.Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void ServerLogFilesAreListedAndReadIntoALogTabAndAFailedSaveAsIsShown()
        {
            Directory.CreateDirectory(Path.Combine(server.FilePath, "logs", "app"));
            File.WriteAllLines(Path.Combine(server.FilePath, "logs", "app", "editor.log"), new[] { "started", "ERROR boom" });
            LogFileListView logs = Builder.Get<LogFileListView>(form, "logFileListView1");
            logs.UpdateLogs();
            TreeNode app = logs.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "app");
            Call(logs, "ReadServerLogFile", app.Nodes.Cast<TreeNode>().Single(n => n.Text == "editor.log").Tag);
            LogView view = (LogView)Builder.Get<TabControl>(form, "FTabView").SelectedTab.Controls[0];
            Assert.Equal("started\nERROR boom", view.DocumentText);

            // Save As (right-click menu) into a folder that does not exist: the write fails, and the user is told.
            logs.ExpandAll();
            Rectangle bounds = app.Nodes[0].Bounds;
            Call(logs, "LogFileListView_MouseDown", logs, new MouseEventArgs(MouseButtons.Right, 1, bounds.X + 2, bounds.Y + 2, 0));
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "editor.txt");
            List<string> shown = null;
            Answer(dialog =>
            {
                Builder.All(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = missing;
                Builder.All(dialog).OfType<Button>().First(b => b.Text == "Save").PerformClick();
                shown = Answer();
            });
            Call(logs, "SaveAsServerLog");
            Assert.Single(shown);
            Assert.False(File.Exists(missing));
        }

        [Fact]
        public void FindReplaceAndGoToLineWorkOnTheSelectedEditor()
        {
            JScriptView view = (JScriptView)Builder.Get<TabControl>(form, "FTabView").SelectedTab.Controls[0];
            Call(form, "fnShowSearch");
            Form find = Builder.Get<Form>(form, "mFormFindAndReplace");
            TextBox[] boxes = Builder.All(find).OfType<TextBox>().ToArray();
            boxes[0].Text = "btnSearch";
            boxes[1].Text = "btnFind";
            Builder.All(find).OfType<Button>().Single(b => b.Text == "Replace All").PerformClick();
            Assert.Contains("btnFind.Text", view.DocumentText);
            Assert.DoesNotContain("btnSearch", view.DocumentText);

            Answer(dialog => { Builder.All(dialog).OfType<NumericUpDown>().Single().Value = 3; Builder.All(dialog).OfType<Button>().Single(b => b.Text == "OK").PerformClick(); });
            view.ShowGoToLineWindow();
            Assert.Equal(2, view.Editor.GetLineFromCharIndex(view.Editor.SelectionStart));
        }

        [Fact]
        public void ADocumentWithNoClientScriptIsStillWritten()
        {
            Model.JScript = null;
            Assert.Contains("<Data Id=\"DS1\" Name=\"Orders\" ConnectionCode=\"SALES\"", Model.Serialization());
        }

        [Fact]
        public void SavingReadsTheTabsIntoTheDocumentAndRaisesTheSaveTheHostPassesOn()
        {
            // The host hands the event to the page's script function through IDispatch (OnSaved); the form's event is where it starts.
            SaveReportEventArgs saved = null;
            form.OnSaveScript += (sender, e) => saved = e;
            JScriptView view = (JScriptView)Builder.Get<TabControl>(form, "FTabView").SelectedTab.Controls[0];
            view.DocumentText = "var x = 1;";
            Call(form, "mnuSave_Click", null, EventArgs.Empty);
            Assert.False(saved.IsAttachEvent);
            Assert.Contains("<ClientScript><![CDATA[var x = 1;]]></ClientScript>", host.getDocument());
            Assert.Contains("<Data Id=\"DS1\" Name=\"Orders\" ConnectionCode=\"SALES\"", host.getDocument());
        }
    }
}
