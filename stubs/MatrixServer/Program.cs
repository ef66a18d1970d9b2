// Stand-in for the MATRIX server (not in the repository): starts the server on 127.0.0.1.
//   MatrixServer.exe [--port N] [--db "<MySqlConnector connection string of the repository database>"] [--files DIR] [--logs DIR]
// Values not given come from the appSettings of MatrixServer.exe.config (Port, Repository, Files, Logs).
using System;
using System.Configuration;
using System.IO;
using System.Threading;

namespace MatrixServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            string port = ConfigurationManager.AppSettings["Port"];
            string db = ConfigurationManager.AppSettings["Repository"];
            string files = ConfigurationManager.AppSettings["Files"];
            string logs = ConfigurationManager.AppSettings["Logs"];
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = args[i + 1]; break;
                    case "--db": db = args[i + 1]; break;
                    case "--files": files = args[i + 1]; break;
                    case "--logs": logs = args[i + 1]; break;
                    default:
                        Console.Error.WriteLine("usage: MatrixServer.exe [--port N] [--db CONNECTION] [--files DIR] [--logs DIR]");
                        return 1;
                }
            }
            if (string.IsNullOrEmpty(files)) files = Path.Combine(Path.GetTempPath(), "MatrixServer");

            using (var server = new MafServer(int.Parse(port), db, files))
            {
                if (!string.IsNullOrEmpty(logs)) server.LogPath = logs;
                server.Start();
                Console.WriteLine("MatrixServer listening on http://127.0.0.1:{0}/ (files in {1})", port, files);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
