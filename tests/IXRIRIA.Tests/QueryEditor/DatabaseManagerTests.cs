using System;
using System.Data;
using System.Linq;
using System.Threading;
using IXRIRIA.Tests.MatrixServer;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Managers;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using Xunit;

namespace IXRIRIA.Tests.QueryEditor
{
    /// <summary>
    /// The WPF query editor's data calls (023's DatabaseManager) against the server stand-in, with the
    /// editor state a host registers in QueryManagerStore (the editor's own, EditorManager, is WPF).
    /// </summary>
    public class DatabaseManagerTests : IClassFixture<MatrixServerFixture>, IDisposable
    {
        class EditorState : IQueryManager
        {
            public string ServerURL { get; set; }
            public string ExportURL { get; set; }
            public string iBIGServiceURL { get; set; }
            public string UserCode { get; set; } = "admin";
            public string OrgCode { get; set; }
            public string ProductName { get; set; }
            public string DBMSCODE { get; set; } = "SALES";
            public string DBMSSID { get; set; }
            public enDBType DBType { get; set; } = enDBType.DBMaria;
            public enDBType RepositoryDBType { get; set; } = enDBType.DBMaria;
            public RepositoryProperty RepoProperty { get; set; } = new RepositoryProperty { SchemaType = enSchemaMethod.USE_LIB };
            public enModuleType ModuleType { get; set; }
            public long DefaultDataCount { get; set; }
            public bool UseFavoriteDB { get; set; }
        }

        /// <summary>The result receiver a query tab is (its view model).</summary>
        class ResultReceiver : IDBBindingObject
        {
            public RequestArgs Result;
            public readonly ManualResetEvent Done = new ManualResetEvent(false);
            public readonly ManualResetEvent Again = new ManualResetEvent(false);

            public void CompletedSelectQuery(object sender, RequestArgs e)
            {
                if (Result != null) Again.Set();
                Result = e;
                Done.Set();
            }
        }

        readonly MatrixServerFixture server;
        readonly EditorState state;

        public DatabaseManagerTests(MatrixServerFixture server)
        {
            this.server = server;
            state = new EditorState { ServerURL = server.ServerURL };
            QueryManagerStore.Instance.QueryManager = state;
        }

        public void Dispose()
        {
            DatabaseManager.Instance.CloseConnection();
        }

        static RequestArgs Wait(Action<EventHandler<RequestArgs>> request)
        {
            RequestArgs result = null;
            using (var done = new ManualResetEvent(false))
            {
                request((s, e) => { result = e; done.Set(); });
                Assert.True(done.WaitOne(20000), "no reply");
            }
            return result;
        }

        [Fact]
        public void TheSchemaTreeLoadsSchemasThenTablesThenColumnsAndTheirKey()
        {
            RequestArgs schemas = Wait(e => DatabaseManager.Instance.SelectSchemaList(e));
            Assert.Contains(server.SalesDatabase, schemas.DataTable.Rows.Cast<DataRow>().Select(r => r[DatabaseManager.SCHEMA_COLUMN_NAMES[0]].ToString()));
            DatabaseManager.Instance.CloseConnection();

            var schema = new SchemaInfo(server.SalesDatabase, server.SalesDatabase);
            RequestArgs tables = Wait(e => DatabaseManager.Instance.SelectFolderChildList("Tables", schema, "TABLE", e));
            Assert.Equal("Tables", tables.Tag);
            DataRow table = tables.DataTable.Rows.Cast<DataRow>().Single();
            Assert.Equal("ORDERS", table[DatabaseManager.TABLE_COLUMN_NAMES[0]]);
            Assert.Equal("TABLE", table[DatabaseManager.TABLE_COLUMN_NAMES[2]]);
            DatabaseManager.Instance.CloseConnection();

            // The key list reuses the connection the column list opened, swapping the handlers.
            RequestArgs columns = null, keys = null;
            using (var keysDone = new ManualResetEvent(false))
            using (var columnsDone = new ManualResetEvent(false))
            {
                EventHandler<RequestArgs> onColumns = (s, e) => { columns = e; columnsDone.Set(); };
                DatabaseManager.Instance.SelectAttributeListBind("ORDERS", server.SalesDatabase, "ORDERS", string.Empty, onColumns);
                Assert.True(columnsDone.WaitOne(20000), "no column list");
                DatabaseManager.Instance.SelectPKAttributeListBind("ORDERS", server.SalesDatabase, server.SalesDatabase, "ORDERS", onColumns,
                    (s, e) => { keys = e; keysDone.Set(); });
                Assert.True(keysDone.WaitOne(20000), "no key list");
            }
            Assert.Equal(new[] { "ID", "NAME", "AMT", "ORDERED" },
                columns.DataTable.Rows.Cast<DataRow>().Select(r => r[DatabaseManager.ATTRIBUTE_COLUMN_NAMES[0]].ToString()));
            Assert.Equal("ID", keys.DataTable.Rows.Cast<DataRow>().Single()["COLUMN_NAME"]);
        }

        [Fact]
        public void AnEditorQueryRunsWithTheDefaultRowCountAndReachesTheTabsReceiver()
        {
            state.DefaultDataCount = 1;
            var receiver = new ResultReceiver();
            var tag = new QuerySelectTagData { ViewModel = receiver, Query = "SELECT ID FROM ORDERS ORDER BY ID" };

            DataSourceBase connection = DatabaseManager.Instance.ExecuteEditorQuery(null, "-- the orders\nSELECT ID FROM ORDERS ORDER BY ID", tag, 0);

            Assert.True(receiver.Done.WaitOne(20000), "no result");
            Assert.NotNull(connection);
            Assert.Same(tag, receiver.Result.Tag);
            Assert.Equal(enErrorCode.errNone, receiver.Result.Status.Code);
            Assert.Equal(1, receiver.Result.DataTable.Rows.Count);
            DatabaseManager.Instance.CloseConnection(connection);
        }

        [Fact]
        public void AQueryRunAgainOnTheTabsConnectionReachesTheReceiverOnce()
        {
            var first = new ResultReceiver();
            DataSourceBase connection = DatabaseManager.Instance.ExecuteEditorQuery(null, "SELECT ID FROM ORDERS", new QuerySelectTagData { ViewModel = first }, 10);
            Assert.True(first.Done.WaitOne(20000), "no result");

            // The tab keeps the returned connection and runs its next query on it.
            var second = new ResultReceiver();
            Assert.Same(connection, DatabaseManager.Instance.ExecuteEditorQuery(connection, "SELECT ID FROM ORDERS", new QuerySelectTagData { ViewModel = second }, 10));
            Assert.True(second.Done.WaitOne(20000), "no result");
            Assert.False(second.Again.WaitOne(1000), "the result came twice");
            DatabaseManager.Instance.CloseConnection(connection);
        }

        [Fact]
        public void AFailingEditorQueryReachesTheReceiverWithTheServersError()
        {
            var receiver = new ResultReceiver();
            var tag = new QuerySelectTagData { ViewModel = receiver };

            DatabaseManager.Instance.ExecuteEditorQuery(null, "SELECT NOPE FROM ORDERS", tag, 10);

            Assert.True(receiver.Done.WaitOne(20000), "no result");
            Assert.NotEqual(enErrorCode.errNone, receiver.Result.Status.Code);
            Assert.Contains("NOPE", receiver.Result.Status.ErrorMessage);
        }
    }
}
