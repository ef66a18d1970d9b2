using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Shell;
using Xunit;

namespace IXRIRIA.Tests.Core
{
    public class DataSourceTests
    {
        [Fact]
        public void FactoryGivesTheMafSourceAndTheBaseConstructsWithNoProxy()
        {
            Assert.IsType<DataSourceMAF>(DataSourceFactory.getConnection("http://127.0.0.1:8080/servlet/Login.maf"));
            Assert.Null(DataSourceFactory.getConnection("http://127.0.0.1:8080/service.asmx"));

            // The constructor asks winhttp (libwinhttp.so here) for the IE proxy, which is unset.
            var source = new DataSourceBase();
            Assert.False(source.EnableProxy);
        }

        [Fact]
        public void AShellDownloadTellsWhetherTheServerSentTheFile()
        {
            // A download service that has DOC1 only and answers any other request with 404.
            string url;
            using (Serve(c =>
            {
                if (c.Request.QueryString["resourceno"] == "DOC1") c.Response.OutputStream.Write(new byte[] { 1, 2 }, 0, 2);
                else c.Response.StatusCode = 404;
                c.Response.Close();
            }, out url))
            {
                var shell = new ShellModel(url + "Webquery.maf", "admin", "SH") { DownloadURL = url + "Download.maf" };
                var downloaded = new MemoryStream();
                Assert.True(shell.DownloadFile("DOC1", downloaded));
                Assert.Equal(new byte[] { 1, 2 }, downloaded.ToArray());
                Assert.False(shell.DownloadFile("DOC2", new MemoryStream()));
            }
        }

        /// <summary>A web server on a free port of this machine that answers each request with answer, until it is disposed.</summary>
        internal static IDisposable Serve(Action<HttpListenerContext> answer, out string url)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            var web = new HttpListener { Prefixes = { url } };
            web.Start();
            new Thread(() =>
            {
                try
                {
                    while (true) answer(web.GetContext());
                }
                catch (Exception) { } // the listener is closed
            }) { IsBackground = true }.Start();
            return web;
        }

        [Fact]
        public void ServiceCodeSqlCarriesValuesAsParameters()
        {
            var helper = new ReservedSQLHelper();
            helper.Arguments.Add("DOC'1");
            Assert.Equal("SELECT T1.USER_CODE, T2.USER_NAME, T1.USER_IP, T1.LOCK_START_TM "
                + " FROM MTX_LOCK T1 LEFT OUTER JOIN MTX_USER T2 ON T1.USER_CODE = T2.USER_CODE WHERE T1.OBJECT_CODE = ?<@t@>DOC'1",
                helper.MakeSQL("R210", enDBType.DBMaria, "admin"));
            Assert.Equal("", helper.MakeSQL("S001", enDBType.DBMaria, "admin"));

            // ShellModel's quoted department list becomes one parameter per department.
            var shell = new ReservedSQLHelper();
            shell.Arguments.AddRange(new[] { "u1", "'','O2'", "F1" });
            string sql = shell.MakeSQL("R204", enDBType.DBMaria, "u1");
            Assert.EndsWith("IN (?, ?))) WHERE F.PARENT_FOLDER_CODE = ?<@t@>u1<@t@>u1<@t@><@t@>O2<@t@>F1", sql);

            // So does the department list of the connection list's authority query.
            string connections = SQLHelper.getConnectionList("u1", "'O1','O2'");
            Assert.Contains("AND AUTH_SUBJECT_CODE IN( ?, ? )", connections);
            Assert.EndsWith("AUTHORITY_NO > 0 <@t@>O1<@t@>O2", connections);
        }
    }
}
