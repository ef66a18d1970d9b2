using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using IXRIRIA.ZENRELIO.Core.Data;
using MatrixServer;
using MySqlConnector;

namespace IXRIRIA.Tests.MatrixServer
{
    /// <summary>
    /// The server stand-in on a free port over databases of its own (repository and one DBMS, SALES),
    /// dropped at the end, so that several test classes can use MariaDB at once.
    /// </summary>
    public class MatrixServerFixture : IDisposable
    {
        /// <summary>The tests' MariaDB account; .ci/run creates it with the rights on ixriria_% databases.</summary>
        public const string Account = "Server=127.0.0.1;Port=3306;User ID=ixriria;Password=ixriria";

        public readonly string Database = "ixriria_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        public readonly string FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        public readonly MafServer Server;
        public readonly string BaseURL;

        public MatrixServerFixture()
        {
            Run(null, string.Format("CREATE DATABASE {0}; CREATE DATABASE {0}_sales", Database));
            Run(Database, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Repository.sql")));
            Run(Database, string.Format(@"INSERT INTO MTX_DBMS (DBMS_CODE, DBMS_SID, PRODUCT_NO) VALUES ('MTXRPTY', '{0}', 15), ('SALES', '{0}_sales', 15);
                                          INSERT INTO MTX_USER (USER_CODE, USER_NAME) VALUES ('admin', 'Administrator');", Database));
            Run(SalesDatabase, @"CREATE TABLE ORDERS (ID INT PRIMARY KEY, NAME VARCHAR(20), AMT DECIMAL(10,2), ORDERED DATETIME);
                                 INSERT INTO ORDERS VALUES (1, '한글 name', 12.5, '2024-01-02 03:04:05'), (2, NULL, 1, NULL);");

            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new MafServer(port, Account + ";Database=" + Database, FilePath);
            Server.Start();
            BaseURL = string.Format("http://127.0.0.1:{0}/matrix/servlet/", port);
        }

        public string SalesDatabase { get { return Database + "_sales"; } }
        public string ServerURL { get { return BaseURL + "Webquery.maf"; } }

        /// <summary>A data source as the programs open one: from the factory, with user and upload URL, then opened.</summary>
        public DataSourceBase Connect()
        {
            DataSourceBase conn = DataSourceFactory.getConnection(ServerURL);
            conn.UserCode = "admin";
            conn.UploadURL = BaseURL + "Upload.maf";
            conn.Open(ServerURL);
            return conn;
        }

        public void Run(string database, string sql)
        {
            using (var connection = new MySqlConnection(Account + (database == null ? "" : ";Database=" + database)))
            {
                connection.Open();
                using (var command = new MySqlCommand(sql, connection)) command.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            Server.Dispose();
            Run(null, string.Format("DROP DATABASE {0}; DROP DATABASE {0}_sales", Database));
            if (Directory.Exists(FilePath)) Directory.Delete(FilePath, true);
        }
    }
}
