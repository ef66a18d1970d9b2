// Stand-in for the WebSockets library: the answer to a request that no service takes.
using System.IO;
using System.Text;
using WebSockets.Common;

namespace WebSockets.Server.Http
{
    public class BadRequestService : IService
    {
        private readonly Stream _stream;
        private readonly string _header;
        private readonly IWebSocketLogger _logger;

        public BadRequestService(Stream stream, string header, IWebSocketLogger logger)
        {
            _stream = stream;
            _header = header;
            _logger = logger;
        }

        public void Respond()
        {
            byte[] bytes = Encoding.ASCII.GetBytes("HTTP/1.1 400 Bad Request\r\nConnection: close\r\nContent-Length: 0\r\n\r\n");
            _stream.Write(bytes, 0, bytes.Length);
            _logger?.Warning(GetType(), "Bad request: {0}", _header.Split('\r')[0]);
        }

        public void Dispose()
        {
            _stream.Dispose();
        }
    }
}
