using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using Xunit;

namespace IXRIRIA.Tests.MatrixServer
{
    /// <summary>Core's data jobs, run as the programs run them, against the server stand-in.</summary>
    public class DataSourceTests : IClassFixture<MatrixServerFixture>
    {
        readonly MatrixServerFixture server;

        public DataSourceTests(MatrixServerFixture server)
        {
            this.server = server;
        }

        /// <summary>Starts a request and waits for its ExecuteCompleted.</summary>
        static RequestArgs Completed(DataSourceBase conn, Action request)
        {
            RequestArgs result = null;
            using (var done = new ManualResetEvent(false))
            {
                EventHandler<RequestArgs> handler = (s, e) => { result = e; done.Set(); };
                conn.ExecuteCompleted += handler;
                request();
                Assert.True(done.WaitOne(20000), "no reply");
                conn.ExecuteCompleted -= handler;
            }
            return result;
        }

        [Fact]
        public void OpenLogsInWithASessionCookieAndReadsTheMatrixHeader()
        {
            DataSourceBase.Cookies = null;
            DataSourceBase conn = DataSourceFactory.getConnection(server.ServerURL);
            Assert.IsType<DataSourceMAF>(conn);
            using (var done = new ManualResetEvent(false))
            {
                conn.GetSessionComplete += (s, e) => done.Set();
                conn.Open(server.ServerURL);
                Assert.True(done.WaitOne(20000), "no login reply");
            }
            Assert.NotNull(DataSourceBase.Cookies.GetCookies(new Uri(server.ServerURL))["JSESSIONID"]);
            Assert.Equal(enDBType.DBMaria, conn.RepositoryInfo.DBType);
        }

        [Fact]
        public void ExecuteAnswersWithTheRowsAsATypedDataTable()
        {
            DataSourceBase conn = server.Connect();
            RequestArgs e = Completed(conn, () => conn.Execute("SALES", "SELECT ID, NAME, AMT, ORDERED FROM ORDERS WHERE ID IN (1, 2) ORDER BY ID", "tag", 0));

            Assert.Equal(enErrorCode.errNone, e.Status.Code);
            Assert.Equal("tag", e.Tag);
            DataTable table = e.DataTable;
            Assert.Equal(new[] { "ID", "NAME", "AMT", "ORDERED" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal(12.5, table.Rows[0]["AMT"]);
            Assert.Equal("한글 name", table.Rows[0]["NAME"]);
            Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), table.Rows[0]["ORDERED"]);
            Assert.Equal(DBNull.Value, table.Rows[1]["NAME"]);
        }

        [Fact]
        public void ExecuteWithTheNewDelimiterOptionReadsTheSameRows()
        {
            DataSourceBase conn = server.Connect();
            conn.StreamOption = (int)enStreamOption.NewDelimiter;
            RequestArgs e = Completed(conn, () => conn.Execute("SALES", "SELECT NAME, AMT FROM ORDERS WHERE ID IN (1, 2) ORDER BY ID", null, 0));

            Assert.Equal(new object[] { "한글 name", 12.5 }, e.DataTable.Rows[0].ItemArray);
            Assert.Equal(new object[] { DBNull.Value, 1.0 }, e.DataTable.Rows[1].ItemArray);
        }

        [Fact]
        public void GetDataTableWaitsForTheRows()
        {
            DataTable table = server.Connect().GetDataTable("MTXRPTY", "SELECT USER_NAME FROM MTX_USER WHERE USER_CODE = 'admin'", 20000);
            Assert.Equal("Administrator", table.Rows[0]["USER_NAME"]);
        }

        [Fact]
        public void IsExistRecordTellsWhetherTheQueryHasRows()
        {
            DataSourceBase conn = server.Connect();
            Assert.True(conn.IsExistRecord("SALES", "SELECT * FROM ORDERS WHERE ID = 1"));
            Assert.False(conn.IsExistRecord("SALES", "SELECT * FROM ORDERS WHERE ID = 99"));
        }

        [Fact]
        public void ExecuteDMLRunsEveryStatementOfThePost()
        {
            DataSourceBase conn = server.Connect();
            RequestArgs e = Completed(conn, () => conn.ExecuteDML("SALES", "INSERT INTO ORDERS (ID, NAME) VALUES (10, 'a')<@r@>UPDATE ORDERS SET NAME = 'b' WHERE ID = 10", null));

            Assert.Equal(enErrorCode.errNone, e.Status.Code);
            Assert.Equal("b", conn.GetDataTable("SALES", "SELECT NAME FROM ORDERS WHERE ID = 10", 20000).Rows[0]["NAME"]);
        }

        [Fact]
        public void SendRepositoryLogWritesTheLogRowWithItsLongAttribute()
        {
            DataSourceBase conn = server.Connect();
            conn.RepositoryDBType = enDBType.DBMaria;
            Completed(conn, () => conn.SendRepositoryLog(enModuleType.modReportViewer, enLogType.logReportOpen, "R1", "it's", "x<@t@>y"));

            DataTable log = conn.GetDataTable("MTXRPTY", "SELECT MODULE_NAME, LOGTYPE_CODE, LOG_ATTRIBUTE2, LOG_ATTRIBUTE3 FROM MTX_LOG WHERE LOG_ATTRIBUTE1 = 'R1'", 20000);
            Assert.Equal(new object[] { "V0", "40", "it's", "x<@mt@>y" }, log.Rows[0].ItemArray);
        }

        [Fact]
        public void AnSqlErrorComesBackAsExecuteFail()
        {
            DataSourceBase conn = server.Connect();
            RequestArgs e = Completed(conn, () => conn.Execute("SALES", "SELECT * FROM NO_SUCH_TABLE", null, 0));

            Assert.Equal(enErrorCode.errExecuteFail, e.Status.Code);
            Assert.Contains("NO_SUCH_TABLE", e.Status.ErrorMessage);
        }

        [Fact]
        public void ExecuteServiceWithAnSCodeListsTheTablesOfASchema()
        {
            DataSourceBase conn = server.Connect();
            RequestArgs e = Completed(conn, () => conn.ExecuteService("S010", null, enDBType.DBMaria, "SALES", server.SalesDatabase, server.SalesDatabase, "TABLE"));

            Assert.Equal(enErrorCode.errNone, e.Status.Code);
            Assert.Equal(new[] { "ORDERS" }, e.DataTable.Rows.Cast<DataRow>().Select(r => r["TABLE_NAME"]));
        }

        /// <summary>The table search (S030) as the query editor's schema panel (006) asks: the word in arg5, lower-cased.</summary>
        [Fact]
        public void ExecuteServiceS030ListsOnlyTheTablesWhoseNameHoldsTheWord()
        {
            server.Run(server.SalesDatabase, "CREATE VIEW ORDER_LINES AS SELECT ID FROM ORDERS; CREATE VIEW CUSTOMERS AS SELECT NAME FROM ORDERS");
            DataSourceBase conn = server.Connect();
            RequestArgs e = Completed(conn, () => conn.ExecuteService("S030", null, enDBType.DBMaria, "SALES", server.SalesDatabase, server.SalesDatabase, "%", "ord"));

            Assert.Equal(enErrorCode.errNone, e.Status.Code);
            Assert.Equal(new[] { "ORDERS", "ORDER_LINES" }, e.DataTable.Rows.Cast<DataRow>().Select(r => r["TABLE_NAME"]));
        }

        [Fact]
        public void UploadFileStoresWhatDownloadFileReturns()
        {
            DataSourceBase conn = server.Connect();
            byte[] data = Encoding.UTF8.GetBytes("report 보고서");
            RequestArgs up = Completed(conn, () => conn.UploadFile("F01", "R1.mtx", new MemoryStream(data), "up"));
            Assert.Equal(enErrorCode.errNone, up.Status.Code);

            var downloaded = new MemoryStream();
            RequestArgs down = Completed(conn, () => conn.DownloadFile(server.BaseURL + "Download.maf?resourceno=F01/R1.mtx", downloaded, "down"));
            Assert.Equal(enErrorCode.errNone, down.Status.Code);
            Assert.Equal(data, downloaded.ToArray());
        }

        [Fact]
        public void ExecuteServiceWithAnRCodeRunsItsSqlOnTheRepository()
        {
            DataSourceBase conn = server.Connect();
            RequestArgs e = Completed(conn, () => conn.ExecuteService("R300", null, enDBType.DBMaria, "SALES"));

            Assert.Equal(enErrorCode.errNone, e.Status.Code);
            Assert.Equal(15.0, e.DataTable.Rows[0]["PRODUCT_NO"]);
        }

        [Fact]
        public void LicenseCheckAnswersNotLicensed()
        {
            DataSourceBase conn = server.Connect();
            RequestArgs e = Completed(conn, () => conn.LicenseCheck(server.BaseURL + "Safer.maf", enModuleType.modReportViewer));

            Assert.Equal(enErrorCode.errNone, e.Status.Code);
            Assert.Equal(enLicenseStatus.licInvalid, e.LicenseStatus.Status);
        }
    }
}
