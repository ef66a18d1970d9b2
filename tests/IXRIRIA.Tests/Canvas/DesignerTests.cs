extern alias canvas;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using canvas::iCanvasDesigner.Models.DataLoader;
using iCanvasDesigner.Models.API;
using IXRIRIA.Tests.MatrixServer;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using Xunit;
using ApiClass = MatrixReportEditor.Class;
using DocumentModel = canvas::iCanvasDesigner.Models.API.DocumentModel;

namespace IXRIRIA.Tests.Canvas
{
    /// <summary>The report designer's (036) logic that runs without WPF: its document model and its schema queries.</summary>
    public class DesignerTests : IClassFixture<MatrixServerFixture>
    {
        readonly MatrixServerFixture server;

        public DesignerTests(MatrixServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// What DesignerContent.OpenDocument does with the page's ReadEditorXML: the designer's document reads it, and
        /// the client API catalogue that DesignerModel hands it to (ClientAPI.DocumentModel) resolves a control of the
        /// document to its API class, as the script editor's IntelliPrompt asks.
        /// </summary>
        [Fact]
        public void TheEditorXmlGivesTheApiCatalogueTheReportsControls()
        {
            DocumentModel document = new DocumentModel();
            APIDocument api = new APIDocument() { DocumentModel = document, Classes = new List<ApiClass>() { new ApiClass() { Name = "istudio.control.Button" } } };

            document.DeSerialization(@"<Document><Elements><Element Type=""istudio.control.Button"" Name=""btnSearch"" Parent=""Form1"" /></Elements>
                <Variables><Variable Name=""VS_YEAR"" /></Variables><ClientScript><![CDATA[btnSearch.Click = function() {};]]></ClientScript></Document>");

            Assert.Equal("button", document.ControlList.Single().ICon);
            Assert.Equal(new[] { "VS_YEAR" }, document.Variables);
            Assert.Equal("btnSearch.Click = function() {};", api.JScript);
            Assert.Equal("istudio.control.Button", api.getControlClass("btnSearch").Name);
            Assert.Null(api.getControlClass("btnOther"));
            // A member typed as an array of that class resolves as an array; the control's class stays plain.
            Assert.True(api.getClass("istudio.control.Button[]", null).IsArray);
            Assert.False(api.getControlClass("btnSearch").IsArray);
        }

        /// <summary>
        /// The schema browser's (DataLoader) repository path: the tables of a schema that the user may see, by his own
        /// grants or his department's, run on the repository connection as DataLoader.getEntityList sends them.
        /// </summary>
        [Fact]
        public void SchemaBrowserListsOnlyTheTablesTheUserIsGranted()
        {
            server.Run(server.Database, @"DELETE FROM MTX_META_OBJECT; DELETE FROM MTX_META_AUTHORITY;
                INSERT INTO MTX_META_OBJECT (ENTITY_CODE, TYPE_NO, DBMS_CODE, DBMS_SID, SCHEMA_NAME, ENTITY_LOGICALNAME) VALUES
                    ('E1', 1, 'SALES', 'SID1', 'S', 'ORDERS'), ('E2', 1, 'SALES', 'SID1', 'S', 'ITEMS'), ('E3', 1, 'SALES', 'SID1', 'S', 'SECRET'), ('E4', 2, 'SALES', 'SID1', 'S', 'V_ORDERS');
                INSERT INTO MTX_META_AUTHORITY (AUTH_SUBJECT_CODE, AUTH_OBJECT_CODE, SUBJECT_CODE, OBJECT_CODE, AUTHORITY_NO) VALUES
                    ('admin', 'E1', 'U0', 'M0', 1), ('DEPT1', 'E2', 'O0', 'M0', 1), ('admin', 'E3', 'U0', 'M0', 0), ('admin', 'E4', 'U0', 'M0', 1);");
            string sql = QueryFactory.Create(enDBType.MariaDB).getEntityList("SID1", "S", "TABLE", "admin", "DEPT1");

            RequestArgs result = null;
            DataSourceBase connection = server.Connect();
            using (var done = new ManualResetEvent(false))
            {
                connection.ExecuteCompleted += (s, e) => { result = e; done.Set(); };
                connection.Execute(QueryFactory.REPOSITORY_NAME, sql, new OnExecuteCompleteEventArgs(enExecuteType.Entity, null), 0, enCacheOption.None, enDBType.MartSchema);
                Assert.True(done.WaitOne(20000), "no reply");
            }

            Assert.Equal(enErrorCode.Success, result.Status.Code);
            Assert.Equal(new[] { "ITEMS", "ORDERS" }, result.DataTable.Rows.Cast<DataRow>().Select(r => r["TABLE_NAME"].ToString()).OrderBy(n => n));
        }
    }
}
