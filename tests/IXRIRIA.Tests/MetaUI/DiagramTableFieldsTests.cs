using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using IxriRia.Meta.Base;
using IxriRia.Meta.Doc;
using IxriRia.Meta.UserControl;
using IXRIRIA.Tests.MatrixServer;
using FolderMaterial = QB.Diagramming.Core.FolderMaterial;
using QueryBuilder.Diagram.Core;
using QueryBuilder.Diagram.Info;
using Xunit;

namespace IXRIRIA.Tests.MetaUI
{
    [Collection("MetaUI")]
    public class DiagramTableFieldsTests : IClassFixture<MatrixServerFixture>
    {
        readonly MatrixServerFixture server;

        public DiagramTableFieldsTests(MatrixServerFixture server)
        {
            this.server = server;
            server.Run(server.Database, MetaUI.Repository);
        }

        static string[] Rows(FolderMaterial folder)
        {
            return folder.Entries.Cast<TableFieldShape>().Select(f => f.Info.Name).ToArray();
        }

        [Fact]
        public void ATableFromTheExplorerShowsItsColumnsWhichBecomeMetaFieldsAndAreReadAgain()
        {
            // The designer's set-up, as its example host makes it: the diagram reads fields through the connection's loader.
            BaseGlobal global = MetaUI.Login(server);
            ConnectionInfo connection = new ConnectionInfo("SALES", "SALES", "", server.SalesDatabase);
            DiagramControl diagram = new DiagramControl { Version = "3.1" };
            diagram.DataLoader = ((DataLoaderItem)global.DataLoaderCollection["SALES"]).DataLoader;
            Document document = new Document(global) { DiagramControl = diagram, ConnectionInfo = connection, FieldDocument = new MetaFieldDocument() };
            MatrixSchemaExplorer schemas = new MatrixSchemaExplorer(global) { CurrentDiagramControl = diagram };
            MatrixMetaFieldExplorer fields = new MatrixMetaFieldExplorer(global)
            {
                CurrentDiagramControl = diagram, Document = document, MetaFieldDocument = document.FieldDocument, ConnectionInfo = connection
            };
            Form form = MetaUI.Show(schemas, diagram, fields);
            using (MetaUI.WatchMessageBoxes())
            {
                schemas.ConnectionInfo = connection;
                TreeList tree = MetaUI.Field<TreeList>(schemas, "FSheet");
                MetaUI.Until(() => MetaUI.Node(tree.Nodes[0].Nodes, server.SalesDatabase) != null, "the schemas");
                TreeListNode schema = MetaUI.Node(tree.Nodes[0].Nodes, server.SalesDatabase);
                schema.Expanded = true;
                MetaUI.Until(() => MetaUI.Node(schema.Nodes, "ORDERS") != null, "the schema's tables");

                MetaUI.Mouse(tree, MetaUI.Node(schema.Nodes, "ORDERS"), "OnMouseDoubleClick", MouseButtons.Left, 2);
                MetaUI.Until(() => diagram.Document.Tables.Count == 1, "the table on the diagram");
                TableInfo orders = diagram.Document.Tables.Cast<TableInfo>().Single();
                Assert.Equal(new[] { "ID" }, Rows(orders.Shape.KeyFields));
                Assert.Equal(new[] { "NAME", "AMT", "ORDERED" }, Rows(orders.Shape.NormalFields));

                // Ticking a column makes it a meta field in the explorer's tree.
                TableFieldShape amount = orders.Shape.NormalFields.Entries.Cast<TableFieldShape>().Single(f => f.Info.Name == "AMT");
                amount.Checked = true;
                TreeList metaTree = MetaUI.Field<TreeList>(fields, "FSheet");
                Assert.Contains(metaTree.Nodes.Cast<TreeListNode>(), n => n.Tag is MetaFieldItem && ((MetaFieldItem)n.Tag).Name == "AMT");

                // Refreshing reads the columns again into the same shape: a new column shows and the tick stays.
                server.Run(server.SalesDatabase, "ALTER TABLE ORDERS ADD COLUMN NOTE VARCHAR(10)");
                diagram.FieldRefresh(orders.Code);
                MetaUI.Until(() => Rows(orders.Shape.NormalFields).Contains("NOTE"), "the refreshed columns");
                Assert.Same(orders.Shape, diagram.Document.Tables.Cast<TableInfo>().Single().Shape);
                Assert.Equal(new[] { "ID" }, Rows(orders.Shape.KeyFields));
                Assert.Equal(new[] { "NAME", "AMT", "ORDERED", "NOTE" }, Rows(orders.Shape.NormalFields));
                Assert.True(orders.Shape.NormalFields.Entries.Cast<TableFieldShape>().Single(f => f.Info.Name == "AMT").Checked);
            }
            form.Dispose();
        }
    }
}
