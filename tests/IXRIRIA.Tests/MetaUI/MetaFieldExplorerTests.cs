using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using IxriRia.Meta.Base;
using IxriRia.Meta.Const;
using IxriRia.Meta.Doc;
using IxriRia.Meta.UserControl;
using IXRIRIA.Tests.MatrixServer;
using QueryBuilder.Diagram.Core;
using QueryBuilder.Diagram.Info;
using Xunit;

namespace IXRIRIA.Tests.MetaUI
{
    [Collection("MetaUI")]
    public class MetaFieldExplorerTests : IClassFixture<MatrixServerFixture>
    {
        readonly MatrixServerFixture server;

        public MetaFieldExplorerTests(MatrixServerFixture server)
        {
            this.server = server;
            server.Run(server.Database, MetaUI.Repository);
        }

        [Fact]
        public void FoldersFieldsAndCalculationsAreEditedAndTheDocumentIsSaved()
        {
            BaseGlobal global = MetaUI.Login(server);
            DiagramControl diagram = new DiagramControl { Version = "3.1" };
            Document document = new Document(global) { DiagramControl = diagram, ConnectionInfo = new ConnectionInfo("SALES", "SALES", "", server.SalesDatabase), FieldDocument = new MetaFieldDocument() };
            MatrixMetaFieldExplorer explorer = new MatrixMetaFieldExplorer(global)
            {
                CurrentDiagramControl = diagram, Document = document, MetaFieldDocument = document.FieldDocument,
                MatrixMetaFieldExplorerStyle = enMatrixMetaFieldExplorerStyle.UseMainWindow
            };
            // The host's calculation editor: the new calculation goes under the node the user picked.
            explorer.OnCreateMetaCalculationClick += (sender, node) => explorer.AppendCalculationNode(
                new MetaFieldItem { Name = "Doubled", Description = "Doubled", Formula = "[ORD.AMT] * 2" }, node);
            Form form = MetaUI.Show(explorer, diagram);
            TreeList tree = MetaUI.Field<TreeList>(explorer, "FSheet");

            MetaUI.Call(explorer, "mc_FolderNew_Click", null, EventArgs.Empty);
            TreeListNode folder = tree.Nodes.Last();
            Assert.Equal(enMetaFieldType.IndividualFolder, ((MetaFieldItem)folder.Tag).FIeldType);

            // Checking a column on the diagram adds it as a field.
            TableInfo orders = new TableInfo { Code = "ORD", Name = "ORDERS", Owner = "S", PhysicalCode = "ORDERS", Type = enMetaType.Table, TableType = enTableType.table };
            orders.AddField(new TableFieldInfo("ORD.AMT", "AMT") { PhysicalCode = "AMT", DataType = enDataType.number });
            diagram.AddTable(orders, new Point(20, 20));
            orders.Fields["ORD.AMT"].Shape.Checked = true;
            Assert.True(document.FieldDocument.MetaFieldCollection.ContainsKey("ORD.AMT"));

            MetaUI.Call(explorer, "mc_CalcFieldNew_Click", null, EventArgs.Empty);
            Assert.Contains(document.FieldDocument.MetaFieldCollection.Cast<MetaFieldItem>(), f => f.Name == "Doubled" && f.FIeldType == enMetaFieldType.CalculationMeasure);

            // Renaming the folder in the tree, then saving and reading the document back.
            typeof(TreeView).GetMethod("OnAfterLabelEdit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree,
                new object[] { new NodeLabelEditEventArgs((TreeNode)typeof(TreeListNode).GetProperty("View", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(folder), "Sales figures") });
            explorer.MakeDocumet();
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mtm");
            document.WriteDocumentToFile(path);
            Document read = new Document(global) { DiagramControl = new DiagramControl { Version = "3.1" }, FieldDocument = new MetaFieldDocument() };
            read.ReadDocumentFromFile(path);
            File.Delete(path);
            MetaFieldDocument fields = read.FieldDocument.GetMetaFieldDocumentByXml(read.MetaFieldXML);
            Assert.Equal(new[] { "Sales figures", "AMT", "Doubled" }, fields.MetaFieldCollection.Cast<MetaFieldItem>().Select(f => f.Description));
            form.Dispose();
        }
    }
}
