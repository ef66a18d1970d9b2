// Example host of IxriRia.ComLib (026): its caller, the web report designer, is not in the repository. This does
// the host's part: it keeps the designer's server list and SQL history in the files the library reads and writes,
// and prints what they keep.
// Usage: ComLibExample <folder> <server name> <server URL> [<SQL>]
using System;
using System.Collections;
using System.IO;
using IxriRia.ComLib;

static class ComLibExample
{
    static int Main(string[] args)
    {
        if (args.Length < 3)
        {
            Console.WriteLine("usage: ComLibExample <folder> <server name> <server URL> [<SQL>]");
            return 1;
        }
        // The designer's settings file and history file, empty the first time.
        Directory.CreateDirectory(args[0]);
        string configPath = Path.Combine(args[0], "ConfigForWeb.xml");
        string historyPath = Path.Combine(args[0], "SQLHistory.xml");
        if (!File.Exists(configPath))
            File.WriteAllText(configPath, "<MatrixReportDesignerForWeb><ServerUrls/><SQLHistory Count=\"5\"/></MatrixReportDesignerForWeb>");
        if (!File.Exists(historyPath))
            File.WriteAllText(historyPath, "<MatrixReportDesigner><History/></MatrixReportDesigner>");

        MTXConfigForWeb config = new MTXConfigForWeb(configPath);
        Console.WriteLine("add server {0} {1}: {2}", args[1], args[2], config.SetServerUrl(new ServerUrl(args[1], args[2], true)) ? "added" : "refused (name or URL already listed)");
        ArrayList servers = config.GetServerUrls();
        string selected = "";
        Console.WriteLine("servers ({0}):", servers.Count);
        foreach (ServerUrl server in servers)
        {
            Console.WriteLine("  {0}{1} = {2}", server.Selected ? "* " : "  ", server.Name, server.Value);
            if (server.Selected) selected = server.Value;
        }

        SQLHistory history = new SQLHistory(historyPath) { Count = (uint)config.SQLHistory };
        if (args.Length > 3)
        {
            // A query run on the selected server's repository connection.
            string error = history.SetSQLHistoryNode(new SQLHistoryNode(args[3],
                DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.ToString("HH:mm:ss"), "MTXRPTY", selected));
            Console.WriteLine("add SQL: {0}", error == "" ? "kept" : error);
        }
        ArrayList list = history.GetSQLHistoryList();
        Console.WriteLine("SQL history (newest {0} kept, {1} now):", history.Count, list.Count);
        foreach (SQLHistoryNode node in list)
            Console.WriteLine("  {0} {1} {2} {3}: {4}", node.ExecuteDate, node.ExecuteTime, node.ConnectionName, node.ServerUrl, node.Query);
        config.Close();
        history.Close();
        return 0;
    }
}
