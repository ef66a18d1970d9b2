using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;

namespace MatrixReportEditor
{
    /// <summary>
    /// Reads the API XML files the editor loads from the server.
    /// </summary>
    [ComVisible(false)]
    public static class WebClient
    {
        /// <summary>The text at the URL, read as UTF-8.</summary>
        public static string ReadServerXML(string url)
        {
            WebRequest request = WebRequest.Create(WebURL(url));
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// The URL, when it is an http or https one; any other (file:, a share, a local path) throws. The editors
        /// that read through it are scripted by web pages, which must not read the user's files or shares with them.
        /// </summary>
        public static Uri WebURL(string url)
        {
            Uri uri = new Uri(url);
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
                throw new NotSupportedException("Not an http or https URL: " + url);
            return uri;
        }
    }
}
