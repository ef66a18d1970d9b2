// Stand-in for the MATRIX server (not in the repository): one HTTP request to a servlet, with its form
// fields (query string, url-encoded body or multipart parts) and the reply being built.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;

namespace MatrixServer
{
    public class MafRequest
    {
        public MafRequest(MafServer server, HttpListenerContext context)
        {
            Server = server;
            Context = context;
            Form = HttpUtility.ParseQueryString(context.Request.Url.Query);
            byte[] body;
            using (var ms = new MemoryStream())
            {
                context.Request.InputStream.CopyTo(ms);
                body = ms.ToArray();
            }
            string contentType = context.Request.ContentType ?? "";
            int b = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (0 <= b)
                ReadMultipart(body, Encoding.UTF8.GetBytes("--" + contentType.Substring(b + "boundary=".Length).Trim('"')));
            else if (contentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
                Form.Add(HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body)));
            else
                Body = Encoding.UTF8.GetString(body);
        }

        public MafServer Server { get; private set; }
        public HttpListenerContext Context { get; private set; }
        public NameValueCollection Form { get; private set; }
        public string Body { get; private set; }
        public byte[] FileData { get; private set; }
        public string FileName { get; private set; }
        public MemoryStream Output { get; } = new MemoryStream();

        /// <summary>Set by a servlet whose client reads the reply as plain text rather than as StreamMAF blocks.</summary>
        public bool TextReply { get; set; }

        public string this[string name] { get { return Form[name]; } }

        /// <summary>
        /// A field the client sends SEED-encrypted with MTXEncoder's default key; null when absent.
        /// </summary>
        public string Decrypt(string name)
        {
            string value = Form[name];
            return string.IsNullOrEmpty(value) ? value : MTXEncoder.Decrypt(enEncodeType.encSEED, value);
        }

        public bool HasValue(string name, string value)
        {
            string[] values = Form.GetValues(name);
            return values != null && Array.IndexOf(values, value) >= 0;
        }

        public void Write(string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            Output.Write(data, 0, data.Length);
        }

        public MafWriter Blocks { get { return new MafWriter(Output, Form["isNewDelimiter"] == "true"); } }

        void ReadMultipart(byte[] body, byte[] boundary)
        {
            int pos = IndexOf(body, boundary, 0);
            while (0 <= pos)
            {
                int start = pos + boundary.Length + 2;
                int next = IndexOf(body, boundary, start);
                if (next < 0 || start >= body.Length) break;
                int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                string headers = Encoding.UTF8.GetString(body, start, headerEnd - start);
                int dataStart = headerEnd + 4, dataLength = next - 2 - dataStart;
                string name = HeaderValue(headers, "name"), fileName = HeaderValue(headers, "filename");
                if (fileName != null)
                {
                    FileName = fileName;
                    FileData = new byte[Math.Max(0, dataLength)];
                    Array.Copy(body, dataStart, FileData, 0, FileData.Length);
                }
                else if (name != null)
                    Form.Add(name, Encoding.UTF8.GetString(body, dataStart, Math.Max(0, dataLength)));
                pos = next;
            }
        }

        static string HeaderValue(string headers, string key)
        {
            string mark = "; " + key + "=\"";
            int i = headers.IndexOf(mark, StringComparison.OrdinalIgnoreCase);
            if (i < 0) return null;
            i += mark.Length;
            return headers.Substring(i, headers.IndexOf('"', i) - i);
        }

        static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j]) j++;
                if (j == pattern.Length) return i;
            }
            return -1;
        }
    }
}
