using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;

namespace MatrixReportEditor
{
    /// <summary>
    /// Reads the API XML files the editor loads from the server (or from a file: URL).
    /// </summary>
    [ComVisible(false)]
    public static class WebClient
    {
        /// <summary>The text at the URL, read as UTF-8.</summary>
        public static string ReadServerXML(string url)
        {
            WebRequest request = WebRequest.Create(url);
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
