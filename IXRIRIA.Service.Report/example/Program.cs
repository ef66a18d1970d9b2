using System;
using IXRIRIA.Service.Core.WebSocket;
using IXRIRIA.Service.Progress.Model;
using IXRIRIA.Service.Report;
using IXRIRIA.Service.Report.Model;
using WebSockets;

namespace IXRIRIA.Service.Host
{
    /// <summary>
    /// Listens on 127.0.0.1:7805 and serves /progress (021) and /report (022) while the report service's status window is open.
    /// </summary>
    public static class Program
    {
        public const int Port = 7805;

        [STAThread]
        public static void Main(string[] args)
        {
            var logger = new WebSocketTrace();
            var progress = new ProgressServiceViewModel();
            var report = new ReportServiceViewModel();
            using (var server = new WebServer(new ServiceFactory(progress, report, logger), logger))
            {
                server.Listen(Port);
                Console.WriteLine("Listening on ws://127.0.0.1:{0}/progress and /report", Port);
                new System.Windows.Application().Run(new ReportServiceStatus(report));
            }
            report.Dispose();
            progress.Dispose();
        }
    }
}
