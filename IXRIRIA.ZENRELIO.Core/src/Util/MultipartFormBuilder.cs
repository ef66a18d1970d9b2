using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace IXRIRIA.ZENRELIO.Core.Util
{
    /// <summary>
    /// Builds a multipart/form-data body (RFC 7578) from text fields.
    /// </summary>
    public class MultipartFormBuilder
    {
        private readonly string _boundary = "----MTXFormBoundary" + Guid.NewGuid().ToString("N");
        private readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();

        public string ContentType
        {
            get { return "multipart/form-data; boundary=" + _boundary; }
        }

        public void AddField(string name, string value)
        {
            _fields.Add(new KeyValuePair<string, string>(name, value ?? ""));
        }

        /// <summary>Adds every entry of fields as a field.</summary>
        public void CopyFileds(Dictionary<string, string> fields)
        {
            foreach (KeyValuePair<string, string> field in fields) AddField(field.Key, field.Value);
        }

        /// <summary>The body (UTF-8), positioned at its start.</summary>
        public MemoryStream GetStream()
        {
            var sb = new StringBuilder();
            foreach (KeyValuePair<string, string> field in _fields)
            {
                sb.Append("--").Append(_boundary).Append("\r\n");
                sb.Append("Content-Disposition: form-data; name=\"").Append(field.Key).Append("\"\r\n\r\n");
                sb.Append(field.Value).Append("\r\n");
            }
            sb.Append("--").Append(_boundary).Append("--\r\n");
            return new MemoryStream(Encoding.UTF8.GetBytes(sb.ToString()));
        }
    }
}
