using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using IxriRia.Meta.Base;
using IxriRia.Meta.Doc;
using IxriRia.Meta.UserControl;
using IXRIRIA.Tests.MatrixServer;
using QueryBuilder.Diagram.Core;
using Xunit;

namespace IXRIRIA.Tests.MetaUI
{
    [Collection("MetaUI")]
    public class SchemaExplorerTests : IClassFixture<MatrixServerFixture>
    {
        readonly MatrixServerFixture server;

        public SchemaExplorerTests(MatrixServerFixture server)
        {
            this.server = server;
            server.Run(server.Database, MetaUI.Repository);
        }

        [Fact]
        public void SchemasAndTablesAreListedAndATableGoesToTheDiagram()
        {
            BaseGlobal global = MetaUI.Login(server);
            DiagramControl diagram = new DiagramControl { Version = "3.1" };
            MatrixSchemaExplorer explorer = new MatrixSchemaExplorer(global) { CurrentDiagramControl = diagram };
            Form form = MetaUI.Show(explorer, diagram);
            explorer.ConnectionInfo = new ConnectionInfo("SALES", "SALES", "", server.SalesDatabase);

            TreeList tree = MetaUI.Field<TreeList>(explorer, "FSheet");
            TreeListNode root = tree.Nodes[0];
            MetaUI.Until(() => MetaUI.Node(root.Nodes, server.SalesDatabase) != null, "the schemas");
            TreeListNode schema = MetaUI.Node(root.Nodes, server.SalesDatabase);
            schema.Expanded = true;
            MetaUI.Until(() => MetaUI.Node(schema.Nodes, "ORDERS") != null, "the schema's tables");

            // A double click on the table puts it on the diagram (what dropping it there does).
            MetaUI.Mouse(tree, MetaUI.Node(schema.Nodes, "ORDERS"), "OnMouseDoubleClick", MouseButtons.Left, 2);
            Assert.Equal(new[] { "ORDERS" }, diagram.Document.Tables.Select(t => t.Name));

            // The search tab finds the table by part of its name.
            MetaUI.Field<DevExpress.XtraEditors.TextEdit>(explorer, "txtKeyWord").Text = "ORD";
            MetaUI.Call(explorer, "btnQuery_Click", null, EventArgs.Empty);
            MatrixGridSheet found = MetaUI.Field<MatrixGridSheet>(explorer, "FSheetSearch");
            MetaUI.Until(() => found.__CurrentDataSource.Rows.Count > 0, "the search result");
            Assert.Contains("ORDERS", found.__CurrentDataSource.Rows.Cast<System.Data.DataRow>().Select(r => r["NAME"].ToString()));
            form.Dispose();
        }
    }
}
