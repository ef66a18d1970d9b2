using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using IXRIRIA.Tests.Core;
using IxriRia.ComLib;
using Xunit;

namespace IXRIRIA.Tests.MetaUI
{
    public class ComLibTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "comlib_" + Guid.NewGuid().ToString("N"));

        public ComLibTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ServerUrlListKeepsOneSelectedAndRefusesRepeats()
        {
            string path = Path.Combine(dir, "web.xml");
            File.WriteAllText(path, "<MatrixReportDesignerForWeb><ServerUrls>"
                + "<ServerUrl Name=\"dev\" Value=\"http://127.0.0.1:7070/servlet/\" Selected=\"True\"/></ServerUrls></MatrixReportDesignerForWeb>");
            var config = new MTXConfigForWeb(path);
            Assert.True(config.SetServerUrl(new ServerUrl("prod", "http://127.0.0.1:7071/servlet/", true)));
            Assert.False(config.SetServerUrl(new ServerUrl("dev", "http://other/", false)));

            ArrayList urls = new MTXConfigForWeb(path).GetServerUrls();
            Assert.Equal(2, urls.Count);
            Assert.False(((ServerUrl)urls[0]).Selected);
            Assert.True(((ServerUrl)urls[1]).Selected);

            Assert.True(config.SetServerUrlModify(new ServerUrl("dev2", "http://127.0.0.1:7070/servlet/", true), 0));
            Assert.True(config.DeleteServerUrl(1));
            urls = new MTXConfigForWeb(path).GetServerUrls();
            Assert.Equal("dev2", ((ServerUrl)Assert.Single(urls)).Name);
            Assert.True(((ServerUrl)urls[0]).Selected);
        }

        [Fact]
        public void SqlHistoryKeepsTheNewestEntries()
        {
            string path = Path.Combine(dir, "history.xml");
            File.WriteAllText(path, "<MatrixReportDesigner><History/></MatrixReportDesigner>");
            var history = new SQLHistory(path) { Count = 2 };
            for (int i = 1; i <= 3; i++)
                Assert.Equal("", history.SetSQLHistoryNode(new SQLHistoryNode("SELECT " + i, "2026-01-01", "10:00", "MTXRPTY", "http://127.0.0.1/")));

            ArrayList list = new SQLHistory(path).GetSQLHistoryList();
            Assert.Equal(new[] { "SELECT 2", "SELECT 3" }, new[] { ((SQLHistoryNode)list[0]).Query, ((SQLHistoryNode)list[1]).Query });

            // A file without the History node: the error message comes back.
            File.WriteAllText(path, "<Other/>");
            Assert.NotEqual("", new SQLHistory(path).SetSQLHistoryNode(new SQLHistoryNode("q", "d", "t", "c", "s")));
        }

        [Fact]
        public void AFormPostKeepsAmpersandsEqualsPercentAndPlusInItsValues()
        {
            // The server answers with the fields as it reads them from the form body, one a line.
            string url;
            using (DataSourceTests.Serve(c =>
            {
                string form = new StreamReader(c.Request.InputStream).ReadToEnd();
                byte[] fields = Encoding.UTF8.GetBytes(string.Join("\n", form.Split('&').Select(WebUtility.UrlDecode)));
                c.Response.OutputStream.Write(fields, 0, fields.Length);
                c.Response.Close();
            }, out url))
            {
                Assert.Equal("name=R&D = 50% + tax\nuser=admin",
                    CommonFun.GetWebReQuest(url, new Dictionary<string, string> { { "name", "R&D = 50% + tax" }, { "user", "admin" } }));
            }
        }

        [Fact]
        public void BackupFilesAreCopiedUnderATimestampedName()
        {
            File.WriteAllText(Path.Combine(dir, "Sales.xls"), "data");
            string backup = Path.Combine(dir, "backup");
            CommonFun.makeBackupFile(dir, "Sales.xls", backup);
            string copy = Assert.Single(Directory.GetFiles(backup));
            Assert.Matches(@"Sales\(\d{4}-\d\d-\d\d \d{6}\)\.mtx$", copy);

            // Only files older than seven days go.
            CommonFun.deleteBackupFiles(backup);
            Assert.True(File.Exists(copy));

            Assert.Equal("ab/c", CommonFun.getSafeFileName("a*b/c?"));
        }
    }
}
