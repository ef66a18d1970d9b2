using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IXRIRIA.Tests.MatrixServer;
using IXRIRIA.ZENRELIO.Core;
using QueryBuilder.Diagram.Core;
using QueryBuilder.Diagram.Info;
using QueryBuilderControl;
using Xunit;

namespace IXRIRIA.Tests.QueryBuilder
{
    /// <summary>The query builder's jobs, through the window the hosts open, against the server stand-in's SALES connection.</summary>
    [Collection("Diagram")]
    public class QueryBuilderTests : IClassFixture<MatrixServerFixture>
    {
        readonly MatrixServerFixture server;

        public QueryBuilderTests(MatrixServerFixture server)
        {
            this.server = server;
        }

        static string Flat(string sql)
        {
            return Regex.Replace(sql, @"\s+", " ").Trim();
        }

        /// <summary>The query builder option row of the user optuser, read from the repository database.</summary>
        string SavedOption()
        {
            using (var connection = new MySqlConnector.MySqlConnection(MatrixServerFixture.Account + ";Database=" + server.Database))
            {
                connection.Open();
                using (var command = new MySqlConnector.MySqlCommand("SELECT OP_VALUE FROM MTX_PORTAL_OPTION WHERE OP_CODE = 'QB_USER_OPTION' AND CREATE_CODE = 'optuser'", connection))
                    return System.Convert.ToString(command.ExecuteScalar());
            }
        }

        [Fact]
        public void TheSchemaTreeListsSchemasTablesAndColumnsWithTheirKeys()
        {
            MainForm form = Builder.Show(server, enSchemaMethod.MATRIXJDBC);
            SchemaNode orders = Builder.Table(form, server, "ORDERS");
            Builder.Click(Builder.Tree(form), orders);

            Assert.Equal(new[] { "ID", "NAME", "AMT", "ORDERED" }, orders.Nodes.Cast<SchemaNode>().Select(n => n.Text));
            Assert.Equal(new[] { 1, -1, -1, -1 }, orders.Nodes.Cast<SchemaNode>().Select(n => n.PrimaryKeySeq));
            Assert.Equal(new[] { "Measure", "Dimension", "Measure", "Period" }, orders.Nodes.Cast<SchemaNode>().Select(n => n.Category.ToString()));
            Assert.Equal(new[] { "ID", "NAME", "AMT", "ORDERED" }, orders.TableInfo.Fields.Select(f => f.Name));
            form.Dispose();
        }

        [Fact]
        public void ATableDoubleClickedWhileItsColumnsLoadIsAddedOnce()
        {
            MainForm form = Builder.Show(server, enSchemaMethod.MATRIXJDBC);
            TreeView tree = Builder.Tree(form);
            SchemaNode orders = Builder.Table(form, server, "ORDERS");
            // A double-click starts with a click; the second double-click comes before the columns do.
            Builder.Raise(tree, "OnNodeMouseClick", new TreeNodeMouseClickEventArgs(orders, MouseButtons.Left, 1, 0, 0));
            Builder.DoubleClick(tree, orders);
            Builder.DoubleClick(tree, orders);
            DiagramControl diagram = Builder.Get<DiagramControl>(Builder.Main(form), "mDiagramControl");
            Builder.WaitFor(() => diagram.Document.Tables.Count > 0);
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 1000) Application.DoEvents();

            Assert.Equal("ORDERS", Assert.Single(diagram.Document.Tables).Name);
            form.Dispose();
        }

        [Fact]
        public void TheFilterShowsTheMatchingTablesOfTheRepositoryInTheSearchTree()
        {
            server.Run(server.Database, string.Format(@"INSERT IGNORE INTO MTX_META_OBJECT (ENTITY_CODE, TYPE_NO, SCHEMA_NAME, DBMS_SID, DBMS_CODE, ENTITY_SOURCE, ENTITY_LOGICALNAME, ENTITY_COMMENTS)
                VALUES ('E_ORDERS', 1, 'SALESDB', '{0}', 'SALES', 'ORDERS', 'ORDERS', 'order lines'), ('E_CUSTOMERS', 1, 'SALESDB', '{0}', 'SALES', 'CUSTOMERS', 'CUSTOMERS', '');
                INSERT IGNORE INTO MTX_META_AUTHORITY (AUTH_SUBJECT_CODE, AUTH_OBJECT_CODE, SUBJECT_CODE, AUTHORITY_NO) VALUES ('admin', 'E_ORDERS', 'U0', 1), ('admin', 'E_CUSTOMERS', 'U0', 1);
                INSERT IGNORE INTO MTX_META_ATTR (ATTR_CODE, ENTITY_CODE, ATTR_SOURCE, TYPE_NO, ATTR_NAME, ATTR_SEQ, ATTR_TYPE) VALUES ('A_ID', 'E_ORDERS', 'ID', 12, 'ID', 1, 'INT'), ('A_NAME', 'E_ORDERS', 'NAME', 12, 'NAME', 2, 'VARCHAR');", server.SalesDatabase));
            MainForm form = Builder.Show(server, enSchemaMethod.IXRIRIA);
            TreeView search = Builder.Get<TreeView>(Builder.Main(form), "treeSchemaSearchView");
            Builder.Get<TextBox>(Builder.Main(form), "txtKeyword").Text = "ORD";
            Builder.Get<Button>(Builder.Main(form), "btnFilter").PerformClick();
            Builder.WaitFor(() => search.Nodes.Count == 1 && search.Nodes[0].Nodes.Count > 0);

            Assert.True(search.Visible);
            Assert.False(Builder.Tree(form).Visible);
            SchemaNode tables = Builder.Node(Builder.Node(search.Nodes[0].Nodes, "SALESDB").Nodes, "Tables");
            SchemaNode orders = Assert.Single(tables.Nodes.Cast<SchemaNode>());
            Assert.Equal("ORDERS (order lines)", orders.Text);
            Assert.Equal("ORDERS", orders.TableInfo.Name);
            // Its columns are the repository's attributes, each keyed by its own code.
            Builder.Click(search, orders);
            Assert.Equal(new[] { "A_ID", "A_NAME" }, orders.TableInfo.Fields.Select(f => f.Code));
            form.Dispose();
        }

        [Fact]
        public void AQueryIsBuiltFromTheDiagramWithSortGroupAndOptions()
        {
            MainForm form = Builder.Show(server, enSchemaMethod.MATRIXJDBC);
            TableInfo orders = Builder.AddTable(form, server, "ORDERS");
            Builder.Check(orders, "NAME");
            Builder.Check(orders, "AMT");
            Assert.Equal(string.Format("SELECT T1.NAME AS NAME ,T1.AMT AS AMT FROM {0}.ORDERS T1", server.SalesDatabase), Flat(Builder.SQL(form)));

            TabControl top = Builder.Get<TabControl>(Builder.Main(form), "tabTopBuilder");
            top.SelectedIndex = 2;
            Builder.Get<TreeView>(Builder.Get<object>(Builder.Main(form), "FSortSetting"), "treeAvaliable").Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "NAME").Checked = true;
            top.SelectedIndex = 3;
            object grouping = Builder.Get<object>(Builder.Main(form), "FGroupBySetting");
            Builder.Get<TreeView>(grouping, "treeAvaliable").Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "AMT").Checked = true;
            DataGridView groups = Builder.Get<DataGridView>(grouping, "GridSelected");
            groups.Rows[0].Cells[groups.Columns.Cast<DataGridViewColumn>().First(c => c.DataPropertyName == "GROUP_TYPE").Index].Value = "SUM";
            top.SelectedIndex = 4;
            Builder.Raise(Builder.Get<CheckBox>(Builder.Get<object>(Builder.Main(form), "FOptionSetting"), "chkAddSchemaName"), "OnClick", System.EventArgs.Empty);

            Assert.Equal("SELECT T1.NAME AS NAME ,SUM(T1.AMT) AS AMT FROM ORDERS T1 GROUP BY T1.NAME ORDER BY T1.NAME ASC", Flat(Builder.SQL(form)));
            Assert.Equal(Builder.SQL(form), Builder.Main(form).getQuery());
            form.Dispose();
        }

        [Fact]
        public void TheDataPageShowsAtMostMaxRecordRowsOfTheQuery()
        {
            MainForm form = Builder.Show(server, enSchemaMethod.MATRIXJDBC);
            form.ConnectionSetting.MAX_RECORD = 1;
            TableInfo orders = Builder.AddTable(form, server, "ORDERS");
            Builder.Check(orders, "ID");
            Builder.Check(orders, "AMT");
            DataGridView grid = Builder.Get<DataGridView>(Builder.Main(form), "FDataView");
            TabControl bottom = Builder.Get<TabControl>(Builder.Main(form), "tabBottomOutput");
            // Coming back to the page cancels the requests of the connection, finished ones too, before it asks again.
            for (int visit = 0; visit < 2; visit++)
            {
                bottom.SelectedIndex = 0;
                bottom.SelectedIndex = 1;
                Builder.WaitFor(() => grid.Columns.Count == 2);

                Assert.Equal(new[] { "ID", "AMT" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                DataRowView row = (DataRowView)Assert.Single(grid.Rows.Cast<DataGridViewRow>()).DataBoundItem;
                Assert.Equal(1, System.Convert.ToInt32(row["ID"]));
                Assert.Equal(12.5m, System.Convert.ToDecimal(row["AMT"]));
            }
            form.Dispose();
        }

        /// <summary>Drops the data on the diagram at the client point, as WinForms hands a drop to the control.</summary>
        static void Drop(DiagramControl diagram, object data, System.Drawing.Point point, DragDropEffects effect)
        {
            System.Drawing.Point screen = diagram.PointToScreen(point);
            Builder.Raise(diagram, "OnDragDrop", new DragEventArgs(new DataObject(data), 0, screen.X, screen.Y, effect, effect));
        }

        [Fact]
        public void ATableDroppedFromTheTreeIsAddedWhereItFallsAndAFieldDroppedOnAFieldOfAnotherTableIsJoinedToIt()
        {
            MainForm form = Builder.Show(server, enSchemaMethod.MATRIXJDBC);
            SchemaNode node = Builder.Click(Builder.Tree(form), Builder.Table(form, server, "ORDERS"));
            DiagramControl diagram = Builder.Get<DiagramControl>(Builder.Main(form), "mDiagramControl");
            Drop(diagram, node.TableInfo, new System.Drawing.Point(30, 40), DragDropEffects.Copy);
            // The same table dropped again is added as a copy of it (a self join).
            Drop(diagram, node.TableInfo, new System.Drawing.Point(400, 60), DragDropEffects.Copy);
            Assert.Equal(2, diagram.Document.Tables.Count);
            TableInfo orders = diagram.Document.Tables[0], copy = diagram.Document.Tables[1];
            Assert.Equal(new System.Drawing.Point(30, 40), orders.Shape.Rectangle.Location);
            Assert.Equal(new System.Drawing.Point(400, 60), copy.Shape.Rectangle.Location);
            Assert.Equal(new[] { "ID", "NAME", "AMT", "ORDERED" }, copy.Fields.Select(f => f.Name));

            TableFieldInfo name = orders.Fields.First(f => f.Name == "NAME"), copyName = copy.Fields.First(f => f.Name == "NAME");
            System.Drawing.Rectangle row = copyName.Shape.Rectangle;
            Drop(diagram, name, new System.Drawing.Point(row.X + row.Width / 2, row.Y + row.Height / 2), DragDropEffects.Link);
            LinkInfo link = diagram.Document.Links.First(l => l.From == name);
            Assert.Same(copyName, link.To);
            Assert.Equal(enJoinType.inner, link.JoinType);
            Assert.Contains(link.Connection, diagram.Controller.Model.Paintables);
            form.Dispose();
        }

        [Fact]
        public void TheDiagramIsSavedAsAFileOpenedAgainAndHandedOnAsXml()
        {
            MainForm form = Builder.Show(server, enSchemaMethod.MATRIXJDBC);
            TableInfo orders = Builder.AddTable(form, server, "ORDERS");
            Builder.Check(orders, "NAME");
            string sql = Builder.Main(form).getQuery();
            string file = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + ".mqb");

            Builder.AnswerFileDialog(file);
            Builder.Main(form).SaveAs();
            Assert.True(File.Exists(file));
            Assert.Equal(Path.GetFileName(file), Builder.Main(form).getChangeFileName());
            Builder.Main(form).NewFile();
            Assert.Equal("", Builder.Main(form).getQuery());
            Builder.AnswerFileDialog(file);
            Builder.Main(form).OpenFile();
            Assert.Equal(sql, Builder.Main(form).getQuery());
            Builder.Check(Builder.Get<DiagramControl>(Builder.Main(form), "mDiagramControl").Document.Tables[0], "AMT");
            Builder.Main(form).Save();
            string xml = Builder.Main(form).getDiagramXML();
            form.Dispose();

            MainForm other = Builder.Show(server, enSchemaMethod.MATRIXJDBC);
            other.setDiagramXML(File.ReadAllText(file));
            Assert.Contains("T1.AMT", Builder.Main(other).getQuery());
            other.setDiagramXML(xml);
            Assert.Equal(xml, Builder.Main(other).getDiagramXML());
            other.Dispose();
            File.Delete(file);
        }

        [Fact]
        public void TheUserOptionsAreReadFromAndSavedToThePortalOptions()
        {
            server.Run(server.Database, "INSERT INTO MTX_PORTAL_OPTION (OP_CODE, OP_VALUE, CREATE_CODE) VALUES ('QB_USER_OPTION', 'syntax=0,alias=0,useschema=0,usequot=0,grouped=0,autolink=1,aliaslen=17', 'optuser')");
            MainForm form = Builder.Show(server, enSchemaMethod.MATRIXJDBC, "optuser");
            DiagramControl diagram = Builder.Get<DiagramControl>(Builder.Main(form), "mDiagramControl");
            Builder.WaitFor(() => diagram.Document.MaxColumnAliasLength == 17);
            Assert.False(diagram.Document.UseSchemaNameInSQL);

            TabControl top = Builder.Get<TabControl>(Builder.Main(form), "tabTopBuilder");
            top.SelectedIndex = 4;
            Builder.Raise(Builder.Get<CheckBox>(Builder.Get<object>(Builder.Main(form), "FOptionSetting"), "chkAddSchemaName"), "OnClick", System.EventArgs.Empty);
            top.SelectedIndex = 0;
            string saved = null;
            Builder.WaitFor(() => (saved = SavedOption()).Contains("useschema=1"));
            Assert.Equal("syntax=0,alias=0,useschema=1,usequot=0,grouped=0,autolink=1,aliaslen=17", saved);
            form.Dispose();
        }

        [Fact]
        public void OkHandsTheHostTheQueryAndTheDiagramXml()
        {
            ConnectionSetting.SchemaServiceType = enSchemaMethod.MATRIXJDBC;
            MATRIXQueryBuilderHost host = new MATRIXQueryBuilderHost();
            host.ConnectionSetting = new ConnectionSetting { DBMSCODE = "SALES", DBMSSID = server.SalesDatabase, DBMSNAME = "SALES", DBType = enDBType.DBMaria };
            host.ConnectionSetting.RepositoryProperty.ServerURL = server.ServerURL;
            host.ConnectionSetting.RepositoryProperty.UserID = "admin";
            OnQueryBuilderSaveEventArgs saved = null;
            host.OnQueryBuilderSaveClick += (s, e) => saved = e;
            host.Show();
            MainForm form = Application.OpenForms.OfType<MainForm>().Last();
            Builder.Check(Builder.AddTable(form, server, "ORDERS"), "NAME");

            Builder.All(form).OfType<Button>().First(b => b.Text == "OK").PerformClick();
            Assert.Equal(Builder.Main(form).getQuery(), saved.SQL);
            Assert.Contains("T1.NAME", saved.SQL);
            Assert.Equal(Builder.Main(form).getDiagramXML(), saved.DiagramXML);
            host.Close();
        }
    }
}
