/*
 * Declares a disposable view model that builds an IService for an accepted TCP connection from its
 * stream, header text and logger.
 */
using System.Net.Sockets;
using WebSockets;
using WebSockets.Common;
using WebSockets.Server;
using System.IO;

namespace IXRIRIA.Service.Core.Model
{
    public interface IMXServiceViewModel
    {
        void Dispose();
        IService Add(Stream stream, TcpClient tcpClient, string header, IWebSocketLogger logger);
    }
}
