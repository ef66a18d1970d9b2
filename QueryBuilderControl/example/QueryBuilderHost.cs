// Example host of the query builder: does what the web page does with the COM class MATRIXQueryBuilderHost
// (ProgID MATRIXQueryBuilder.Host), creating it directly as COM activation would: sets the connection,
// shows the builder and prints the SQL and diagram XML that its OK hands on. Built and run as the README says:
//   QueryBuilderHost.exe <server URL, e.g. http://127.0.0.1:7070/matrix/servlet/Webquery.maf> <user> <connection code>
using System;
using IXRIRIA.ZENRELIO.Core;
using QueryBuilderControl;

static class QueryBuilderHost
{
    [STAThread]
    static void Main(string[] args)
    {
        MATRIXQueryBuilderHost host = new MATRIXQueryBuilderHost();

        // The server's agent lists the schemas, tables and columns of the connection.
        ConnectionSetting.SchemaServiceType = enSchemaMethod.MATRIXJDBC;
        host.ConnectionSetting = new ConnectionSetting { DBMSCODE = args[2], DBMSSID = args[2], DBMSNAME = args[2], DBType = enDBType.DBMaria };
        host.ConnectionSetting.RepositoryProperty.ServerURL = args[0];
        host.ConnectionSetting.RepositoryProperty.UserID = args[1];

        host.OnQueryBuilderSaveClick += (sender, e) =>
        {
            Console.WriteLine(e.SQL);
            Console.WriteLine(e.DiagramXML);
            host.Close();
        };
        host.ShowDialog();
    }
}
