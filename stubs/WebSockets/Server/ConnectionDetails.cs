// Stand-in for the WebSockets library: what the server read of an accepted connection's request.
using System.IO;
using System.Net.Sockets;

namespace WebSockets.Server
{
    public enum ConnectionType
    {
        Http,
        Websocket,
        BadRequest,
    }

    public class ConnectionDetails
    {
        public Stream Stream { get; private set; }
        public TcpClient TcpClient { get; private set; }
        public ConnectionType ConnectionType { get; private set; }
        public string Header { get; private set; }
        /// <summary>The request target, e.g. "/report".</summary>
        public string Path { get; private set; }

        public ConnectionDetails(Stream stream, TcpClient tcpClient, string path, ConnectionType connectionType, string header)
        {
            Stream = stream;
            TcpClient = tcpClient;
            Path = path;
            ConnectionType = connectionType;
            Header = header;
        }
    }
}
