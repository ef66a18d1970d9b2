// Stand-in for the MATRIX server (not in the repository): an HTTP server on 127.0.0.1 that answers the
// servlets the clients call (*.maf). Servlets are looked up by name, and inside the query servlet the
// services by their SID; later parts add their own entries to Servlets and Services.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;

namespace MatrixServer
{
    public class MafServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();

        /// <summary>
        /// Servlet name (last segment of the path) to handler; any other name is a file under
        /// &lt;base&gt;/Common/ClientBin/ (Download.maf) or else the query servlet.
        /// </summary>
        public Dictionary<string, Action<MafRequest>> Servlets { get; } = new Dictionary<string, Action<MafRequest>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>SID posted to the query servlet to handler; without one of these the post runs its SQL.</summary>
        public Dictionary<string, Action<MafRequest>> Services { get; } = new Dictionary<string, Action<MafRequest>>(StringComparer.OrdinalIgnoreCase);

        public ConcurrentDictionary<string, string> Sessions { get; } = new ConcurrentDictionary<string, string>();

        public Repository Repository { get; private set; }
        public string FilePath { get; private set; }
        public int Port { get; private set; }

        /// <summary>The server's log folder (LOGVIEW, the SQL log); by default "logs" in the file folder.</summary>
        public string LogPath { get; set; }

        public LogServlet Logs { get; private set; }

        /// <summary>Sent in the MATRIX header of every reply; the client reads it with RepositoryProperty.ParseMafHeader.</summary>
        public string MafHeader { get; set; }

        public MafServer(int port, string repositoryConnection, string filePath)
        {
            Port = port;
            FilePath = filePath;
            Repository = new Repository(repositoryConnection);
            MafHeader = string.Format("DBType={0};SchemaType={1};MAFVersion=6", (int)enDBType.DBMaria, (int)enSchemaMethod.loadPhysical);
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));

            var query = new QueryServlet(this);
            var files = new FileServlet(this);
            LogPath = Path.Combine(filePath, "logs");
            Logs = new LogServlet(this);
            Servlets["Login.maf"] = Login;
            Servlets["Safer.maf"] = LicenseCheck;
            Servlets["Upload.maf"] = files.Upload;
            Servlets["Download.maf"] = files.Download;
            var canvas = new CanvasServlet(this, files);
            Servlets["SimpleSSO.maf"] = canvas.SimpleSSO;
            Servlets["updateSession.jsp"] = canvas.UpdateSession;
            // The portal's SSO login page takes the one-time token as SimpleSSO.maf does.
            Servlets["sso_url_login.jsp"] = canvas.SimpleSSO;
            Services["#003"] = Login;
            Services["#009"] = query.Cancel;
            Services["#M02"] = query.SchemaList;
            Services["#M03"] = query.TableList;
            Services["#M05"] = query.KeyList;
            Services["#M09"] = query.ColumnList;
            Services["#024"] = query.SqlLoaderAppend;
            Services["#025"] = query.SqlLoaderRun;
            Servlets[""] = query.Run;
            Servlets["DataSet.maf"] = request => Logs.DataSet(request, canvas.DataSet);
            Servlets["Studio.maf"] = request => (request["cname"] == "service.GetSqlLogService" ? Logs.Studio : (Action<MafRequest>)canvas.Studio)(request);
            // The designer's server script (ServerScriptHelper) posts its PACKET to DataSet.maf.
            var script = new ScriptServlet(this);
            var dataSet = Servlets["DataSet.maf"];
            Servlets["DataSet.maf"] = request => (request["PACKET"] != null ? script.Run : dataSet)(request);
            // The report export (DownloadFileEx, DownloadReport.Export) streams the file of resourceno as Download.maf does.
            Servlets["export.jsp"] = files.Download;
        }

        public void Start()
        {
            listener.Start();
            var thread = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        HttpListenerContext context = listener.GetContext();
                        ThreadPool.QueueUserWorkItem(_ => Serve(context));
                    }
                    catch (HttpListenerException) { }
                    catch (ObjectDisposedException) { }
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        void Serve(HttpListenerContext context)
        {
            try
            {
                var request = new MafRequest(this, context);
                string name = Path.GetFileName(context.Request.Url.AbsolutePath);
                Action<MafRequest> handler;
                if (!Servlets.TryGetValue(name, out handler))
                    handler = Servlets[context.Request.Url.AbsolutePath.Contains(FileServlet.ClientBin) ? "Download.maf" : ""];
                try
                {
                    handler(request);
                }
                catch (Exception x)
                {
                    request.Output.SetLength(0);
                    if (request.TextReply) request.Write("<@e@>" + x.Message);
                    else request.Blocks.WriteError(x.Message);
                }
                context.Response.Headers["MATRIX"] = MafHeader;
                context.Response.ContentLength64 = request.Output.Length;
                request.Output.WriteTo(context.Response.OutputStream);
            }
            catch (Exception x)
            {
                Console.Error.WriteLine(x);
            }
            finally
            {
                context.Response.Close();
            }
        }

        /// <summary>SID=#003: opens a session and hands its cookie back.</summary>
        void Login(MafRequest request)
        {
            string session = Guid.NewGuid().ToString("N").ToUpper();
            Sessions[session] = request.Decrypt("UID") ?? "";
            request.Context.Response.AppendCookie(new Cookie("JSESSIONID", session, "/"));
        }

        /// <summary>
        /// The licence servlet refuses every serial: the reply is "FAILCODE!ERR03006" (invalid licence),
        /// encrypted with the per-call key the client sent as serialid, as the client decrypts it.
        /// </summary>
        void LicenseCheck(MafRequest request)
        {
            string key = request.Decrypt("serialid");
            request.Blocks.WriteBlock(MTXEncoder.Encrypt(enEncodeType.encSEED, "FAILCODE!ERR03006", key));
        }
    }
}
