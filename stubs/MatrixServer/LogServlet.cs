// Stand-in for the MATRIX server (not in the repository): its log files. The server keeps them in its
// log folder (LogPath; the query servlet appends every SQL it runs to sql.log there). DataSet.maf with
// _WORK_TYPE_=LOGVIEW lists, reads and deletes them (CMD_TYPE 0, 1, 2); Studio.maf's
// service.GetSqlLogService answers the SQL log as JSON {retCode, logstr, retMsg}.
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Web.Script.Serialization;

namespace MatrixServer
{
    public class LogServlet
    {
        public const string SqlLogName = "sql.log";
        readonly MafServer server;
        readonly object sync = new object();

        public LogServlet(MafServer server)
        {
            this.server = server;
        }

        string LogPath { get { return server.LogPath; } }

        /// <summary>The query servlet's log: one line per statement run.</summary>
        public void WriteSql(string connection, string sql)
        {
            lock (sync)
            {
                Directory.CreateDirectory(LogPath);
                File.AppendAllText(Path.Combine(LogPath, SqlLogName), string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, connection, sql, Environment.NewLine));
            }
        }

        /// <summary>DataSet.maf: the log viewer's commands; any other work type is the query servlet's.</summary>
        public void DataSet(MafRequest request, Action<MafRequest> query)
        {
            if (request["_WORK_TYPE_"] != "LOGVIEW")
            {
                query(request);
                return;
            }
            request.TextReply = true;
            switch (request["CMD_TYPE"])
            {
                case "0":
                    request.Write(List());
                    break;
                case "1":
                    int limit;
                    int.TryParse(request["LIMIT_ROWS"], out limit);
                    string[] lines = File.ReadAllLines(FullPath(request["FILE_PATH"]));
                    request.Write(string.Join(Environment.NewLine, lines.Skip(0 < limit ? Math.Max(0, lines.Length - limit) : 0)));
                    break;
                case "2":
                    File.Delete(FullPath(request["FILE_PATH"]));
                    request.Write("<@OK@>");
                    break;
                default:
                    throw new Exception("Unknown CMD_TYPE " + request["CMD_TYPE"]);
            }
        }

        /// <summary>The log folder as &lt;Server&gt; with a &lt;File Type="Folder|File"&gt; element per entry, Path relative to the folder.</summary>
        string List()
        {
            Directory.CreateDirectory(LogPath);
            var xml = new StringBuilder("<ServerLog>");
            xml.AppendFormat("<Server Type=\"Folder\" Name=\"{0}\" Path=\"\" Server=\"{0}\">", SecurityElement.Escape(Environment.MachineName));
            ListFolder(xml, LogPath);
            xml.Append("</Server></ServerLog>");
            return xml.ToString();
        }

        void ListFolder(StringBuilder xml, string folder)
        {
            foreach (string sub in Directory.GetDirectories(folder).OrderBy(d => d))
            {
                xml.AppendFormat("<File Type=\"Folder\" Name=\"{0}\" Path=\"{1}\" Server=\"{2}\">", SecurityElement.Escape(Path.GetFileName(sub)), SecurityElement.Escape(Relative(sub)), SecurityElement.Escape(Environment.MachineName));
                ListFolder(xml, sub);
                xml.Append("</File>");
            }
            foreach (string file in Directory.GetFiles(folder).OrderBy(f => f))
                xml.AppendFormat("<File Type=\"File\" Name=\"{0}\" Path=\"{1}\" Server=\"{2}\"/>", SecurityElement.Escape(Path.GetFileName(file)), SecurityElement.Escape(Relative(file)), SecurityElement.Escape(Environment.MachineName));
        }

        string Relative(string path)
        {
            return path.Substring(LogPath.TrimEnd(Path.DirectorySeparatorChar).Length + 1).Replace(Path.DirectorySeparatorChar, '/');
        }

        /// <summary>A path of the list, which must stay inside the log folder.</summary>
        string FullPath(string path)
        {
            string root = Path.GetFullPath(LogPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(Path.Combine(root, (path ?? "").TrimStart('/')));
            if (!full.StartsWith(root))
                throw new Exception("Not a log file: " + path);
            return full;
        }

        /// <summary>Studio.maf: the services posted with cname.</summary>
        public void Studio(MafRequest request)
        {
            request.TextReply = true;
            if (request["cname"] != "service.GetSqlLogService")
                throw new Exception("Unknown service " + request["cname"]);
            string file = Path.Combine(LogPath, SqlLogName);
            string log;
            lock (sync)
                log = File.Exists(file) ? File.ReadAllText(file) : "";
            request.Write(new JavaScriptSerializer().Serialize(new { retCode = "0", logstr = log, retMsg = "" }));
        }
    }
}
