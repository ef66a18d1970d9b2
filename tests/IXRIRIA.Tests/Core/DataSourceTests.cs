using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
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
