// Stand-in for the WebSockets library: the server. Listens on 127.0.0.1, reads each request's header,
// and hands the connection to the service its factory makes for it.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using WebSockets.Common;
using WebSockets.Server;

namespace WebSockets
{
    public class WebServer : IDisposable
    {
        private readonly IServiceFactory _serviceFactory;
        private readonly IWebSocketLogger _logger;
        private TcpListener _listener;
        private X509Certificate2 _sslCertificate;

        public WebServer(IServiceFactory serviceFactory, IWebSocketLogger logger)
        {
            _serviceFactory = serviceFactory;
            _logger = logger;
        }

        public void Listen(int port)
        {
            Listen(port, null);
        }

        public void Listen(int port, X509Certificate2 sslCertificate)
        {
            _sslCertificate = sslCertificate;
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            _logger?.Information(GetType(), "Server started listening on port {0}", port);
            new Thread(AcceptLoop) { IsBackground = true, Name = "WebServer:" + port }.Start();
        }

        private void AcceptLoop()
        {
            var listener = _listener;
            try
            {
                while (true)
                {
                    var tcpClient = listener.AcceptTcpClient();
                    new Thread(() => Serve(tcpClient)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Serve(TcpClient tcpClient)
        {
            IService service = null;
            try
            {
                tcpClient.NoDelay = true;
                Stream stream = tcpClient.GetStream();
                if (_sslCertificate != null)
                {
                    var ssl = new SslStream(stream, false);
                    ssl.AuthenticateAsServer(_sslCertificate, false, System.Security.Authentication.SslProtocols.Tls12, false);
                    stream = ssl;
                }
                string header = ReadHeader(stream);
                var request = Regex.Match(header, @"^(\w+) (\S+) HTTP/1\.\d");
                var type = !request.Success ? ConnectionType.BadRequest
                    : Regex.IsMatch(header, @"^Upgrade:\s*websocket", RegexOptions.Multiline | RegexOptions.IgnoreCase) ? ConnectionType.Websocket
                    : ConnectionType.Http;
                string path = request.Success ? request.Groups[2].Value : null;
                service = _serviceFactory.CreateInstance(new ConnectionDetails(stream, tcpClient, path, type, header));
                service.Respond();
            }
            catch (Exception ex)
            {
                _logger?.Error(GetType(), ex);
            }
            finally
            {
                if (service != null) service.Dispose();
                else tcpClient.Close();
            }
        }

        /// <summary>Reads the request up to its blank line, byte by byte so that no frame after it is taken.</summary>
        private static string ReadHeader(Stream stream)
        {
            var bytes = new MemoryStream();
            while (bytes.Length < 16384)
            {
                int b = stream.ReadByte();
                if (b < 0) break;
                bytes.WriteByte((byte)b);
                if (b == '\n' && bytes.Length >= 4)
                {
                    var buffer = bytes.GetBuffer();
                    long n = bytes.Length;
                    if (buffer[n - 2] == '\r' && buffer[n - 3] == '\n') break;
                }
            }
            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        public void Dispose()
        {
            if (_listener == null) return;
            _listener.Stop();
            _listener = null;
            _logger?.Information(GetType(), "Server stopped");
        }
    }
}
