using System;
using System.Data;
using System.Linq;
using IxriRia.Meta.Base;
using IxriRia.Meta.Biz;
using IXRIRIA.Tests.MatrixServer;
using Xunit;

namespace IXRIRIA.Tests.Meta
{
    /// <summary>The metadata designer's data jobs, logged in through SSO against the server stand-in.</summary>
    [Collection("Meta designer config")]
    public class MetaDataTests : IClassFixture<MatrixServerFixture>
    {
        readonly MatrixServerFixture server;

        public MetaDataTests(MatrixServerFixture server)
        {
            this.server = server;
            server.Run(server.Database, string.Format(@"
                DELETE FROM MTX_SERVER; DELETE FROM MTX_OPTION; DELETE FROM MTX_META_OBJECT; DELETE FROM MTX_META_LINK; DELETE FROM MTX_META_RELATION;
                DELETE FROM MTX_GROUP; DELETE FROM MTX_GROUP_LINK; DELETE FROM MTX_AUTHORITY; DELETE FROM MTX_META_AUTHORITY; DELETE FROM MTX_ORG; DELETE FROM MTX_META_ATTR;
                INSERT INTO MTX_SERVER VALUES ('SV1', 'Sales server', '127.0.0.1');
                UPDATE MTX_DBMS SET SERVER_CODE = 'SV1', DBMS_ALIAS_NAME = DBMS_CODE;
                INSERT INTO MTX_OPTION VALUES ('META_AUTO_LINK', 'Y');
                INSERT INTO MTX_GROUP (GROUP_CODE, GROUP_NAME) VALUES ('6', 'Meta managers');
                INSERT INTO MTX_GROUP_LINK VALUES ('6', 'admin');
                INSERT INTO MTX_AUTHORITY (AUTH_SUBJECT_CODE, AUTH_OBJECT_CODE, SUBJECT_CODE, OBJECT_CODE, AUTHORITY_NO) VALUES ('admin', 'SALES', 'U0', 'D0', 3);
                INSERT INTO MTX_META_OBJECT (ENTITY_CODE, TYPE_NO, DBMS_CODE, DBMS_SID, SCHEMA_NAME, ENTITY_LOGICALNAME, ENTITY_COMMENTS, ENTITY_SOURCE) VALUES
                    ('SCH1', 11, 'SALES', 'SALES_SID', 'S1', 'Sales schema', '', ''), ('ENT1', 1, 'SALES', 'SALES_SID', 'S1', 'Orders', 'order list', 'ORDERS');
                INSERT INTO MTX_META_RELATION VALUES ('ENT1', 'SCH1');
                INSERT INTO MTX_META_LINK (DBMS_SID, SCHEMA_NAME, TO_DBMS_SID, TO_SCHEMA_NAME) VALUES ('SALES_SID', 'S1', '{0}', '{0}');
                INSERT INTO MTX_META_AUTHORITY (AUTH_SUBJECT_CODE, AUTH_OBJECT_CODE, SUBJECT_CODE, OBJECT_CODE, AUTHORITY_NO) VALUES ('6', 'ENT1', 'G0', 'E0', 1);
                INSERT INTO MTX_ORG (ORG_CODE, ORG_NAME, PARENT_ORG_CODE) VALUES ('DEFAULT', 'Company', ''), ('D1', 'Sales team', 'DEFAULT');
                UPDATE MTX_USER SET ORG_CODE = 'D1', LOCK_FLAG = 'N';", server.SalesDatabase));
        }

        /// <summary>A designer logged in as the host program does: global state, core, then SSO with its command line.</summary>
        BaseGlobal Login()
        {
            System.Diagnostics.Trace.Listeners.Add(new System.Diagnostics.TextWriterTraceListener("/tmp/meta.log")); System.Diagnostics.Trace.AutoFlush = true;
            BaseGlobal global = new BaseGlobal("en");
            global.initCore();
            Assert.True(new SSO(global).Login(new[] { "-s", server.ServerURL, "-u", "admin" }), global.CoreConnection.GetLastError().ErrorMessage);
            return global;
        }

        /// <summary>Runs a BizObject call and waits for its reply as the designer's batches do.</summary>
        static ReturnPacket Wait(BaseGlobal global, Func<ReturnPacket> call)
        {
            CoreBatchExecuter batch = new CoreBatchExecuter(global);
            batch.BeginTrans();
            try
            {
                ReturnPacket packet = call();
                batch.Execute(packet, true);
                Assert.True(string.IsNullOrEmpty(packet.ErrorMessage), packet.ErrorMessage);
                return packet;
            }
            finally
            {
                batch.EndTrans();
            }
        }

        static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[column])).ToArray();
        }

        [Fact]
        public void SSOLoginLoadsConnectionsDBMSListMetaLinksRolesAndOptions()
        {
            BaseGlobal global = Login();

            Assert.Equal(new[] { "SALES" }, Column(global.ConnectionList, "DBMS_CODE"));
            Assert.Equal(new[] { "MTXRPTY", "SALES" }, Column(global.DBMSList, "DBMS_CODE").OrderBy(c => c));
            Assert.Equal("SALES_SID", ((DataLoaderItem)global.DataLoaderCollection["SALES"]).DataLoader.DBMSSID);
            Assert.True(global.HasMetaManagerRole());
            Assert.Equal("Y", global.getServerOption("META_AUTO_LINK"));
        }

        [Fact]
        public void BizObjectOfTheRepositoryTypeRunsSqlToADataTable()
        {
            BaseGlobal global = Login();
            BizObject biz = BizFactory.GetBizObject(global);
            Assert.IsType<MySQLBizObject>(biz);

            ReturnPacket packet = Wait(global, () => biz.ExecuteDataTable(global, "SALES", "SELECT NAME FROM ORDERS WHERE ID = 1", 0));
            Assert.Equal(new[] { "한글 name" }, Column(packet.ReturnDataTable, "NAME"));
        }
    
        [Fact]
        public void PhysicalSchemaAndTableListsComeFromTheDBMSCatalogue()
        {
            BaseGlobal global = Login();
            BizObject biz = BizFactory.GetBizObject(global);

            ReturnPacket schemas = Wait(global, () => biz.GetPhyicalSchemaList(global, "SALES"));
            Assert.Contains(server.SalesDatabase, Column(schemas.ReturnDataTable, "SCHEMA_NAME"));
            ReturnPacket tables = Wait(global, () => biz.getPhysicalTableList(global, "SALES", "SALES_SID", "S1", "S1", "TABLE", "", true));
            Assert.Equal(new[] { "ORDERS" }, Column(tables.ReturnDataTable, "TABLE_NAME"));
        }

        [Fact]
        public void LogicalSchemaListsItsEntitiesAndTheirColumns()
        {
            server.Run(server.Database, "INSERT INTO MTX_META_ATTR (ATTR_CODE, ENTITY_CODE, TYPE_NO, ATTR_NAME, ATTR_SEQ, ATTR_KEY_YESNO, ATTR_KEY_SEQ, ATTR_TYPE) VALUES ('A2', 'ENT1', 10, 'NAME', 2, 'N', NULL, 'VARCHAR'), ('A1', 'ENT1', 7, 'ID', 1, 'Y', 1, 'INT')");
            BaseGlobal global = Login();
            BizObject biz = BizFactory.GetBizObject(global);

            ReturnPacket items = Wait(global, () => biz.GetLogicalItemList(global, new SchemaPacket { EntityCode = "SCH1" }));
            Assert.Equal(new[] { "Orders" }, Column(items.ReturnDataTable, "ENTITY_LOGICALNAME"));
            ReturnPacket columns = Wait(global, () => biz.GetLogicalSchemaColumnInfo(global, new SchemaPacket { EntityCode = "ENT1" }));
            Assert.Equal(new[] { "ID", "NAME" }, Column(columns.ReturnDataTable, "ATTR_NAME"));
            Assert.Equal(new[] { "1", "" }, Column(columns.ReturnDataTable, "ATTR_KEY_SEQ"));
        }

        [Fact]
        public void UpdateColumnInfoWritesThePhysicalColumnsAsAttributes()
        {
            BaseGlobal global = Login();
            BizObject biz = BizFactory.GetBizObject(global);

            ReturnPacket packet = biz.UpdateColumnInfo(global, "SALES", "S1", "S1.ORDERS", "SALES_SID.ENT1", global::QueryBuilder.Diagram.Info.enMetaType.mtTable, null, true);
            Assert.True(string.IsNullOrEmpty(packet.ErrorMessage), packet.ErrorMessage);
            // GetDataTable blocks this thread, which has the WinForms context now; Mono's HTTP client would post the reply there.
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            DataTable attrs = server.Connect().GetDataTable("MTXRPTY", "SELECT ATTR_NAME, ATTR_KEY_YESNO FROM MTX_META_ATTR ORDER BY ATTR_SEQ", 20000);
            Assert.Equal(new[] { "ID", "NAME", "AMT", "ORDERED" }, Column(attrs, "ATTR_NAME"));
            Assert.Equal(new[] { "Y", "N", "N", "N" }, Column(attrs, "ATTR_KEY_YESNO"));
        }

        [Fact]
        public void AuthorityAndOrganisationListsNameTheirSubjects()
        {
            BaseGlobal global = Login();
            BizObject biz = BizFactory.GetBizObject(global);

            ReturnPacket authorities = Wait(global, () => biz.GetAuthorityList(global, "ENT1"));
            Assert.Equal(new[] { "Meta managers" }, Column(authorities.ReturnDataTable, "SUBJECT_NAME"));
            ReturnPacket members = Wait(global, () => biz.GetDeptChildrens(global, "D1", null));
            Assert.Equal(new[] { "admin" }, Column(members.ReturnDataTable, "CODE"));
        }
    }
}
