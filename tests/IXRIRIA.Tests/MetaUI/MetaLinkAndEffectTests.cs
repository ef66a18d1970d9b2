using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IxriRia.Meta.Base;
using IxriRia.Meta.UserControl;
using IxriRia.Meta.UserControl.Effect;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using IxriRia.Meta.UserControl.Forms;
using IXRIRIA.Tests.MatrixServer;
using MySqlConnector;
using Xunit;

namespace IXRIRIA.Tests.MetaUI
{
    [Collection("MetaUI")]
    public class MetaLinkAndEffectTests : IClassFixture<MatrixServerFixture>
    {
        readonly MatrixServerFixture server;

        public MetaLinkAndEffectTests(MatrixServerFixture server)
        {
            this.server = server;
            server.Run(server.Database, MetaUI.Repository + @"
                DELETE FROM MTX_META_OBJECT; DELETE FROM MTX_META_LINK; DELETE FROM MTX_REPORT; DELETE FROM MTX_FOLDER; DELETE FROM MTX_META_REPORT;
                DELETE FROM MTX_META_D_TABLE; DELETE FROM MTX_MODULE_CODE; DELETE FROM MTX_META_USE_REPORT;
                INSERT INTO MTX_META_OBJECT (ENTITY_CODE, TYPE_NO, DBMS_CODE, DBMS_SID, SCHEMA_NAME, ENTITY_LOGICALNAME) VALUES ('ENT1', 1, 'SALES', 'DEV', 'S1', 'Orders');
                INSERT INTO MTX_META_LINK (DBMS_SID, SCHEMA_NAME, TO_DBMS_SID, TO_SCHEMA_NAME) VALUES ('DEV', 'S1', 'PRD', 'S1');
                INSERT INTO MTX_REPORT (REPORT_CODE, REPORT_NAME, FOLDER_CODE, OWNER_CODE) VALUES ('MR1', 'Orders meta report', 'F1', 'admin'), ('R1', 'Orders sheet', 'F1', 'admin');
                INSERT INTO MTX_FOLDER (FOLDER_CODE, FOLDER_NAME, PARENT_FOLDER_CODE) VALUES ('F1', 'Sales', '');
                INSERT INTO MTX_META_REPORT (REPORT_CODE, REPORT_NAME, DBMS_CODE) VALUES ('MR1', 'Orders meta report', 'SALES');
                INSERT INTO MTX_META_D_TABLE (REPORT_CODE, TABLE_CODE, TABLE_NAME) VALUES ('MR1', 'ENT1', 'ORDERS');
                INSERT INTO MTX_MODULE_CODE VALUES ('M0', 'Meta report');
                INSERT INTO MTX_META_USE_REPORT (META_REPORT_CODE, REPORT_CODE, MODULE_CODE, SHEET_NAME) VALUES ('MR1', 'R1', 'M0', 'Sheet1');");
        }

        string Scalar(string sql)
        {
            using (var connection = new MySqlConnection(MatrixServerFixture.Account + ";Database=" + server.Database))
            {
                connection.Open();
                return Convert.ToString(new MySqlCommand(sql, connection).ExecuteScalar());
            }
        }

        [Fact]
        public void MetaLinksAreListedChangedAndSaved()
        {
            BaseGlobal global = MetaUI.Login(server);
            frmMetaLinkMgr form = new frmMetaLinkMgr(global);
            form.Show();
            MatrixGridSheet sheet = MetaUI.Field<MatrixGridSheet>(form, "Sheet");
            MetaUI.Until(() => sheet.__CurrentDataSource.Rows.Count == 1, "the links");
            Assert.Equal("PRD", sheet.__CurrentDataSource.Rows[0]["TO_DBMS_SID"]);

            sheet.__CurrentDataSource.Rows[0]["TO_DBMS_SID"] = "QA";
            MetaUI.Call(form, "btnSave_Click", null, EventArgs.Empty);
            Assert.Equal("QA", Scalar("SELECT TO_DBMS_SID FROM MTX_META_LINK WHERE DBMS_SID = 'DEV'"));
            // The list is read again, and the designer's link table with it.
            MetaUI.Until(() => global.MetaLinkTable.Rows.Count == 1 && "QA".Equals(global.MetaLinkTable.Rows[0]["TO_DBMS_SID"]), "the links read again");
            form.Dispose();
        }

        [Fact]
        public void TheImpactOfATableListsItsReportsAndTheirUsersAndExports()
        {
            BaseGlobal global = MetaUI.Login(server);
            frmEffectCheck form = new frmEffectCheck(global) { EntityCode = "ENT1", EntityName = "Orders" };
            form.Show();
            MatrixGridSheet reports = MetaUI.Field<MatrixGridSheet>(form, "FSheet");
            MetaUI.Until(() => reports.__CurrentDataSource.Rows.Count == 1, "the reports");
            Assert.Equal("MR1", reports.__CurrentDataSource.Rows[0]["REPORT_CODE"]);
            Assert.Equal("Sales", reports.__CurrentDataSource.Rows[0]["FOLDER_PATH"]);

            // Clicking the report lists the reports that use it.
            MetaUI.Call(form, "FSheet_View_Click", null, EventArgs.Empty);
            MetaUseReportList users = MetaUI.Field<MetaUseReportList>(form, "FmetaUseReportList");
            Assert.Equal("Orders sheet", users.Sheet.__CurrentDataSource.Rows[0]["REPORT_NAME"]);

            // What the export writes once its file dialog has given the path.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xls");
            reports.__CurrentControl.ExportToXls(path);
            Assert.Contains("Orders meta report", File.ReadAllText(path));
            File.Delete(path);
            form.Dispose();
        }

        [Fact]
        public void TheReportsThatUseAMetaReportHangUnderTheirFolder()
        {
            BaseGlobal global = MetaUI.Login(server);
            frmMetaAttributeUseReports form = new frmMetaAttributeUseReports(global) { EntityList = new BaseItemCollection { new BaseItem("MR1", "Orders meta report") }, EffectCheckCategory = enEffectCheckCategory.MetaReport };
            form.Show();
            // Sales is a root folder without subfolders.
            TreeListNode sales = Assert.Single(MetaUI.Field<TreeList>(form, "_Tree").Nodes);
            Assert.Equal("Sales", sales.GetValue(0));
            Assert.Equal("Orders sheet", Assert.Single(sales.Nodes).GetValue(0));
            form.Dispose();
        }
    }
}
