extern alias designer;
using System;
using System.Threading;
using designer::IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.Tests.MatrixServer;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using Xunit;

namespace IXRIRIA.Tests.Addins
{
    /// <summary>
    /// 011's data refresh as far as it loads under Mono: the view model and the book hold WPF fields, so
    /// ExecuteDataset itself does not run, and the dataset's SourceData setter reads the layout's items (a WPF
    /// field), so the table is not taken into the dataset here; the SQL-and-result steps run as ExecuteDataset
    /// takes them, against the server stand-in: the session's connection runs the dataset's SQL with the
    /// refresh's module and log type, and the answer's result set is the query item's.
    /// </summary>
    public class ExcelRefreshTests : IClassFixture<MatrixServerFixture>
    {
        private readonly MatrixServerFixture _server;

        public ExcelRefreshTests(MatrixServerFixture server)
        {
            _server = server;
        }

        private RequestArgs Execute(DatasetModel ds)
        {
            DataSourceBase conn = new MatrixProperty { ServerURL = _server.ServerURL, UserCode = "admin" }.GetConnection("");
            RequestArgs result = null;
            using (var done = new ManualResetEvent(false))
            {
                conn.ExecuteCompleted += (s, e) => { result = e; done.Set(); };
                conn.Execute(ds.ConnectionCode, ds.SourceSQL, null, 0, enModuleType.MS_Excel, enLogType.Execute, "R1", ds.Code, "");
                Assert.True(done.WaitOne(20000), "no reply");
            }
            return result;
        }

        [Fact]
        public void DatasetSqlRunsOnTheSessionConnectionAndItsResultIsTaken()
        {
            var ds = new DatasetModel { Code = "DS1", ConnectionCode = "SALES", SourceSQL = "SELECT ID, NAME, AMT FROM ORDERS ORDER BY ID" };
            RequestArgs e = Execute(ds);

            Assert.Null(e.Error);
            var qitem = new QueryItem(null) { DatasetResult = e.DataSet };
            // The first table of the result set is the one that goes into the dataset and that the
            // after-dataset macro gets a copy of.
            Assert.Same(e.DataTable, qitem.DatasetResult.Tables[0]);
            Assert.Equal(2, e.DataTable.Rows.Count);
            Assert.Equal(3, e.DataTable.Columns.Count);
            Assert.Equal(12.5, e.DataTable.Rows[0]["AMT"]);

            // A failing SQL answers with its error, which ends the dataset's run.
            ds.SourceSQL = "SELECT NO_SUCH_COLUMN FROM ORDERS";
            Assert.NotNull(Execute(ds).Error);
        }
    }
}
