using System.Drawing;
using System.Linq;
using IxriRia.Meta.Base;
using IxriRia.Meta.Doc;
using IxriRia.Meta.UserControl;
using IXRIRIA.Tests.MatrixServer;
using QB.Diagramming.Core;
using QueryBuilder.Diagram.Core;
using QueryBuilder.Diagram.Info;
using Xunit;

namespace IXRIRIA.Tests.MetaUI
{
    [Collection("MetaUI")]
    public class ObjectInfoExplorerTests : IClassFixture<MatrixServerFixture>
    {
        readonly MatrixServerFixture server;

        public ObjectInfoExplorerTests(MatrixServerFixture server)
        {
            this.server = server;
            server.Run(server.Database, MetaUI.Repository);
        }

        TableInfo Table(string name)
        {
            return new TableInfo { Code = server.SalesDatabase + "." + name, Name = name, Owner = server.SalesDatabase, ParentCode = server.SalesDatabase, PhysicalCode = name, Type = enMetaType.Table, TableType = enTableType.table };
        }

        [Fact]
        public void ASelectedTableShowsItsColumnsAndSampleRows()
        {
            BaseGlobal global = MetaUI.Login(server);
            DiagramControl diagram = new DiagramControl { Version = "3.1" };
            MatrixObjectInfoExplorer explorer = new MatrixObjectInfoExplorer(global);
            var form = MetaUI.Show(explorer, diagram);
            explorer.ConnectionInfo = new ConnectionInfo("SALES", "SALES", "", server.SalesDatabase);
            explorer.DataLoader = ((DataLoaderItem)global.DataLoaderCollection["SALES"]).DataLoader;
            explorer.DiagramControl = diagram;

            // The columns tab: the table's columns come from the DBMS when it has none yet.
            TableInfo orders = Table("ORDERS");
            diagram.AddTable(orders, new Point(20, 20));
            Selection.Select(orders.Shape, false);
            MatrixGridSheet columns = MetaUI.Field<MatrixGridSheet>(explorer, "_SheetColumns");
            MetaUI.Until(() => columns.__CurrentDataSource.Rows.Count == 4, "the columns");
            Assert.Equal(new[] { "ID", "NAME", "AMT", "ORDERED" }, columns.__CurrentDataSource.Rows.Cast<System.Data.DataRow>().Select(r => r["Name"].ToString()));

            // The data tab: the rows of the next selected table.
            var tabs = MetaUI.Field<DevExpress.XtraTab.XtraTabControl>(explorer, "tabControl");
            tabs.SelectedTabPage = MetaUI.Field<DevExpress.XtraTab.XtraTabPage>(explorer, "tabPageData");
            server.Run(server.SalesDatabase, "CREATE TABLE IF NOT EXISTS CUSTOMER (CUST_ID INT PRIMARY KEY, CUST_NAME VARCHAR(40)); REPLACE INTO CUSTOMER VALUES (7, 'ACME')");
            TableInfo customer = Table("CUSTOMER");
            diagram.AddTable(customer, new Point(300, 20));
            Selection.Select(customer.Shape, false);
            MatrixGridSheet data = MetaUI.Field<MatrixGridSheet>(explorer, "_SheetData");
            MetaUI.Until(() => data.__CurrentDataSource.Rows.Count == 1, "the sample rows");
            Assert.Equal("ACME", data.__CurrentDataSource.Rows[0]["CUST_NAME"].ToString());
            form.Dispose();
        }

        [Fact]
        public void TwoCallersAskingAtOnceForOneTablesColumnsAreBothAnswered()
        {
            BaseGlobal global = MetaUI.Login(server);
            var form = MetaUI.Show();
            IxriRia.Diagram.DataLoader.DataLoader loader = ((DataLoaderItem)global.DataLoaderCollection["SALES"]).DataLoader;
            var answered = new System.Collections.Generic.List<object>();
            System.EventHandler<IxriRia.Diagram.DataLoader.SchemaArgs> end = (sender, e) => answered.Add(e.tag);
            loader.OnGetTableFieldInfoEnd += end;

            TableInfo orders = Table("ORDERS");
            object first = new object(), second = new object();
            loader.GetTableFieldInfo(orders, first);
            loader.GetTableFieldInfo(orders, second);
            MetaUI.Until(() => answered.Contains(first) && answered.Contains(second), "both answers");
            loader.OnGetTableFieldInfoEnd -= end;
            form.Dispose();
        }
    }
}
