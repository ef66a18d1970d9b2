using IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket;
using IXRIRIA.ZENRELIO.Core.Util;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using WebSockets.Common;
using WebSockets.Server;

namespace IXRIRIA.MATRIX6.XBrowserMng6.WebSocket
{
    /// <summary>
    /// The plain HTTP side of the local bridge: a page posts a JSON RFBArgument (or sends it as the query text), the
    /// shell handles it in OnRequest and answers with Send (JSON). A request that carries no argument gets the file of
    /// that path under WebRootPath (none outside it).
    /// </summary>
    public class MXHTTPService : IService
    {
        private readonly Stream _stream;
        private readonly string _header;
        private readonly IWebSocketLogger _logger;
        private bool _answered = false;

        public string WebRootPath { get; set; }

        public event EventHandler<RFBArgument> OnRequest;

        public MXHTTPService(ConnectionDetails cd, string webRoot, IWebSocketLogger logger)
        {
            _stream = cd.Stream;
            _header = cd.Header;
            _logger = logger;
            WebRootPath = webRoot;
        }

        public void Respond()
        {
            Match request = Regex.Match(_header, @"^(\w+) (\S+) HTTP");
            string path = request.Groups[2].Value;
            string text = ReadBody();
            int query = path.IndexOf('?');
            if (string.IsNullOrEmpty(text) && 0 <= query)
                text = HttpUtility.UrlDecode(path.Substring(query + 1));

            RFBArgument arg = null;
            if (!string.IsNullOrEmpty(text))
            {
                try { arg = JsonConvert.DeserializeObject<RFBArgument>(text); }
                catch (Exception ex) { MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString()); }
            }
            if (arg != null && OnRequest != null)
                OnRequest(this, arg);
            if (_answered)
                return;

            string file = Path.Combine(WebRootPath ?? "", HttpUtility.UrlDecode(0 <= query ? path.Substring(0, query) : path).TrimStart('/'));
            if (arg == null && IsInside(file, WebRootPath) && File.Exists(file))
                Write("200 OK", MimeMapping.GetMimeMapping(file), File.ReadAllBytes(file));
            else
                Write("404 Not Found", "text/plain", new byte[0]);
        }

        /// <summary>Whether the path lies inside the folder once "..", "." and rooted parts are resolved.</summary>
        private static bool IsInside(string path, string folder)
        {
            if (string.IsNullOrEmpty(folder)) return false;
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Answers the request with the value as JSON.</summary>
        public void Send(object value)
        {
            Write("200 OK", "application/json; charset=utf-8", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)));
        }

        private string ReadBody()
        {
            Match length = Regex.Match(_header, @"^Content-Length:\s*(\d+)", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            if (!length.Success) return null;
            byte[] body = new byte[int.Parse(length.Groups[1].Value)];
            int read = 0;
            while (read < body.Length)
            {
                int n = _stream.Read(body, read, body.Length - read);
                if (n <= 0) break;
                read += n;
            }
            return Encoding.UTF8.GetString(body, 0, read);
        }

        private void Write(string status, string contentType, byte[] body)
        {
            if (_answered) return;
            _answered = true;
            string head = string.Format("HTTP/1.1 {0}\r\nContent-Type: {1}\r\nContent-Length: {2}\r\nAccess-Control-Allow-Origin: *\r\nConnection: close\r\n\r\n", status, contentType, body.Length);
            byte[] bytes = Encoding.ASCII.GetBytes(head);
            _stream.Write(bytes, 0, bytes.Length);
            _stream.Write(body, 0, body.Length);
            _stream.Flush();
        }

        public void Dispose()
        {
            _stream.Dispose();
        }
    }
}
