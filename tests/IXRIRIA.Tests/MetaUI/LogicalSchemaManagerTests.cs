using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using IxriRia.Meta.Base;
using IxriRia.Meta.Biz;
using IxriRia.Meta.Doc;
using IxriRia.Meta.UserControl;
using IXRIRIA.Tests.MatrixServer;
using MySqlConnector;
using Xunit;

namespace IXRIRIA.Tests.MetaUI
{
    [Collection("MetaUI")]
    public class LogicalSchemaManagerTests : IClassFixture<MatrixServerFixture>
    {
        readonly MatrixServerFixture server;

        public LogicalSchemaManagerTests(MatrixServerFixture server)
        {
            this.server = server;
            server.Run(server.Database, MetaUI.Repository + @"
                DELETE FROM MTX_META_OBJECT; DELETE FROM MTX_META_RELATION; DELETE FROM MTX_META_AUTHORITY; DELETE FROM MTX_META_ATTR;");
        }

        string Scalar(string sql, params object[] args)
        {
            using (var connection = new MySqlConnection(MatrixServerFixture.Account + ";Database=" + server.Database))
            {
                connection.Open();
                return Convert.ToString(new MySqlCommand(string.Format(sql, args), connection).ExecuteScalar());
            }
        }

        TreeListNode Loaded(TreeListNode node, string child)
        {
            node.Expanded = true;
            MetaUI.Until(() => MetaUI.Node(node.Nodes, child) != null, child);
            return MetaUI.Node(node.Nodes, child);
        }

        [Fact]
        public void SchemaFolderAndTableAreRegisteredAndTheTablesAuthorityGrantedAndRevoked()
        {
            using (MetaUI.WatchMessageBoxes())
            {
                BaseGlobal global = MetaUI.Login(server);
                InputSchemaExplorer schemas = new InputSchemaExplorer(global) { IsActivated = true };
                InputObjectExplorer objects = new InputObjectExplorer(global);
                Form form = MetaUI.Show(schemas, objects);
                schemas.ConnectionInfo = new ConnectionInfo("SALES", "SALES", "", server.SalesDatabase);
                TreeList tree = MetaUI.Field<TreeList>(schemas, "FSheet");
                TreeListNode root = tree.Nodes[0];
                root.Expanded = true;
                MetaUI.Until(() => root.Nodes.Count == 0, "the empty logical schema");

                // New schema: the DBMS's physical schema ticked in the schema dialog.
                MetaUI.OnDialog<frmPhysicalSchemaInsert>(dialog =>
                {
                    MetaUI.Call(dialog, "btnSearch_Click", null, EventArgs.Empty);
                    MatrixGridSheet found = MetaUI.Field<MatrixGridSheet>(dialog, "_Sheet");
                    int row = found.__CurrentDataSource.Rows.IndexOf(found.__CurrentDataSource.Rows.Cast<System.Data.DataRow>().First(r => r["NAME"].ToString() == server.SalesDatabase));
                    MetaUI.Call(dialog, "_Sheet_OnDataAreaClick", row, 0);
                    MetaUI.Call(dialog, "btnOK_Click", null, EventArgs.Empty);
                });
                MetaUI.Call(schemas, "mc_NewSchema_Click", null, EventArgs.Empty);
                TreeListNode tables = Loaded(Loaded(root, server.SalesDatabase), "Tables");

                // New folder and new table in the schema's tables, picked by a right click.
                MetaUI.Mouse(tree, tables, "OnMouseClick", MouseButtons.Right, 1);
                MetaUI.Field<ContextMenuStrip>(schemas, "popMenu").Close();
                MetaUI.OnDialog<frmFolderInsert>(dialog =>
                {
                    MetaUI.Field<TextEdit>(dialog, "txtFolderName").Text = "Regions";
                    MetaUI.Call(dialog, "btnOK_Click", null, EventArgs.Empty);
                });
                MetaUI.Call(schemas, "mc_NewFolder_Click", null, EventArgs.Empty);
                Loaded(tables, "Regions");
                MetaUI.OnDialog<frmInputEntity>(dialog =>
                {
                    MetaUI.Field<TextEdit>(dialog, "txtName").Text = "ORDERS";
                    MetaUI.Call(dialog, "btnOK_Click", null, EventArgs.Empty);
                });
                MetaUI.Call(schemas, "mc_NewSingleTable_Click", null, EventArgs.Empty);
                SchemaPacket orders = (SchemaPacket)Loaded(tables, "ORDERS").Tag;
                Assert.Equal("4", Scalar("SELECT COUNT(*) FROM MTX_META_ATTR WHERE ENTITY_CODE = '{0}'", orders.EntityCode));

                // The table's authority: the meta managers' group granted, saved, then revoked and saved.
                objects.ViewType = enObjectInfoViewType.Authority;
                objects.CurrentSchemaPacket = orders;
                MatrixGridSheet authority = MetaUI.Field<MatrixGridSheet>(objects, "_SheetAuth");
                ReturnPacket listed = MetaUI.Field<ReturnPacket>(objects, "FPacketAuthInfo");
                MetaUI.Until(() => listed.ReturnDataTable != null, "the table's authority");
                MetaUI.OnDialog<frmAuthMain>(dialog =>
                {
                    MetaUI.Field<TextEdit>(dialog, "txtKeyWord").Text = "Meta";
                    MetaUI.Call(dialog, "btnFilter_Click", null, EventArgs.Empty);
                    MatrixGridSheet subjects = MetaUI.Field<MatrixGridSheet>(dialog, "_Sheet");
                    MetaUI.Until(() => subjects.__CurrentDataSource.Rows.Count == 1, "the group found");
                    MetaUI.Call(dialog, "_Sheet_OnDataAreaClick", 0, 0);
                    MetaUI.Call(dialog, "btnOk_Click", null, EventArgs.Empty);
                });
                MetaUI.Call(objects, "mc_NewAuth_Click", null, EventArgs.Empty);
                Assert.True(objects.CommitTrans());
                Assert.Equal("G0", Scalar("SELECT SUBJECT_CODE FROM MTX_META_AUTHORITY WHERE AUTH_SUBJECT_CODE = '6' AND AUTH_OBJECT_CODE = '{0}'", orders.EntityCode));

                authority.__CurrentRowIndex = authority.__CurrentDataSource.Rows.IndexOf(authority.__CurrentDataSource.Select("AUTH_SUBJECT_CODE = '6'")[0]);
                MetaUI.OnDialog<Form>(box => box.DialogResult = DialogResult.OK, box => box.GetType().Name == "MessageBoxForm");
                MetaUI.Call(objects, "mc_DelAuth_Click", null, EventArgs.Empty);
                Assert.True(objects.CommitTrans());
                Assert.Equal("0", Scalar("SELECT COUNT(*) FROM MTX_META_AUTHORITY WHERE AUTH_SUBJECT_CODE = '6'"));
                form.Dispose();
            }
        }
    }
}
