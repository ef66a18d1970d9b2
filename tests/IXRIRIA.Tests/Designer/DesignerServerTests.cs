extern alias designer;
using System.IO;
using System.Linq;
using System.Threading;
using System.Net;
using designer::IXRIRIA.MATRIX6.DesignerModule.Helpe;
using designer::IXRIRIA.MATRIX6.DesignerModule.Model;
using designer::IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.Tests.MatrixServer;
using Newtonsoft.Json;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using DesignerUtil = designer::IXRIRIA.MATRIX6.DesignerModule.Common.Util;

namespace IXRIRIA.Tests.Designer
{
    /// <summary>The designer's single sign-on and session keep-alive against the server stand-in.</summary>
    public class DesignerServerTests : IClassFixture<MatrixServerFixture>
    {
        private readonly MatrixServerFixture _server;
        private readonly string _baseURL;

        public DesignerServerTests(MatrixServerFixture server)
        {
            _server = server;
            _baseURL = server.BaseURL.Substring(0, server.BaseURL.Length - "/servlet/".Length);
        }

        private int SessionsOf(string user)
        {
            return _server.Server.Sessions.Values.Count(u => u == user);
        }

        [Fact]
        public void SsoTokenLogsTheUserInOnce()
        {
            string token = DesignerUtil.GetSSOToken(_baseURL, "admin");
            Assert.False(string.IsNullOrEmpty(token));

            int before = SessionsOf("admin");
            string cookies = DesignerUtil.SSOLogin(_server.Connect(), _baseURL, token);
            Assert.Equal(before + 1, SessionsOf("admin"));
            Assert.Contains("JSESSIONID", cookies);

            // The token is good for one login only.
            DesignerUtil.SSOLogin(_server.Connect(), _baseURL, token);
            Assert.Equal(before + 1, SessionsOf("admin"));
        }

        [Fact]
        public void SessionCheckSignsOnThroughATokenUrl()
        {
            var property = new MatrixProperty { BaseURL = _baseURL, ServerURL = _server.ServerURL, UserCode = "designer" };
            int before = SessionsOf("designer");
            new WebSessionCheck(property).PostSessionSyncCheck();
            Assert.Equal(before + 1, SessionsOf("designer"));
        }

        [Fact]
        public void ServerScriptGetsParamsAndSheetTableAndReturnsTables()
        {
            _server.Run(_server.Database, @"INSERT INTO MTX_REPORT_SCRIPT (REPORT_CODE, SCRIPT_CODE, SCRIPT_TEXT) VALUES ('R001', 'TOTAL',
                'var rows = tables.ORDERS.map(function (r) { return { ITEM: r.ITEM, AMOUNT: r.QTY * params.PRICE }; }); ({ RESULT: rows })')");
            var property = new MatrixProperty { ServerURL = _server.ServerURL, DataSetURL = _server.BaseURL + "DataSet.maf", UserCode = "admin" };
            var sheet = (Excel.Worksheet)new Excel.Application().Workbooks.Add().ActiveSheet;
            Excel.Range range = sheet.get_Range("A1", "B3");
            range.Value = new object[,] { { "ITEM", "QTY" }, { "pen", "2" }, { "ink", "5" } };

            var script = new ServerScriptHelper(property);
            script.AddParam("PRICE", "3");
            script.AddTable("ORDERS", range, true);
            using (ServiceResultArgs result = script.Execute("R001", "TOTAL"))
            {
                Assert.Equal(0, result.Code);
                var table = result.DataSet.Tables["RESULT"];
                Assert.Equal(new object[] { "pen", 6.0 }, table.Rows[0].ItemArray);
                Assert.Equal(new object[] { "ink", 15.0 }, table.Rows[1].ItemArray);
            }

            using (ServiceResultArgs missing = script.Execute("R001", "NONE"))
            {
                Assert.Equal(-1, missing.Code);
                Assert.Contains("NONE", missing.Message);
            }
        }

        [Fact]
        public void ServerScriptWithoutADataSetUrlReturnsAFailure()
        {
            var script = new ServerScriptHelper(new MatrixProperty { ServerURL = _server.ServerURL, UserCode = "admin" });
            var run = System.Threading.Tasks.Task.Run(() => script.Execute("R001", "TOTAL"));
            Assert.True(run.Wait(30000));
            Assert.NotEqual(0, run.Result.Code);
        }

        [Fact]
        public void ReportExportStreamsTheResourceIntoALocalFile()
        {
            // DownloadFileEx.Download posts this form from its download window (WPF, which Mono lacks);
            // the connection and the export arguments are the designer's.
            Directory.CreateDirectory(_server.FilePath);
            File.WriteAllText(Path.Combine(_server.FilePath, "export1.csv"), "A,B\n1,2\n");
            var arg = JsonConvert.DeserializeObject<AUDExportReportArgs>("{\"resourceno\":\"export1.csv\",\"newname\":\"sales report.csv\",\"reportcode\":\"R001\",\"modulecode\":\"1\"}");
            var property = new MatrixProperty { BaseURL = _baseURL, ServerURL = _server.ServerURL, UserCode = "admin" };
            string postData = string.Format("flag={0}&resourceno={1}&newname={2}&reportcode={3}&modulecode={4}",
                arg.flag, arg.resourceno, WebUtility.UrlEncode(arg.newname), arg.reportcode, arg.modulecode);
            string target = Path.Combine(_server.FilePath, "downloaded.csv");

            var done = new ManualResetEvent(false);
            var connection = property.GetConnection(string.Empty);
            connection.ExecuteCompleted += (s, e) => { if (e.Status.Status == "DownloadCompleted") done.Set(); };
            using (var file = new FileStream(target, FileMode.Create, FileAccess.Write))
            {
                connection.DownloadFile(_baseURL + "/webquery/export.jsp", postData, file, null, "application/x-www-form-urlencoded");
                Assert.True(done.WaitOne(30000));
            }
            Assert.Equal("A,B\n1,2\n", File.ReadAllText(target));
        }
    }
}
