// Stand-in for the WebSockets library: the client, over System.Net.WebSockets.ClientWebSocket.
using System;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using WebSockets.Common;
using WebSockets.Events;

namespace WebSockets.Client
{
    public class WebSocketClient : IDisposable
    {
        private readonly IWebSocketLogger _logger;
        private readonly CancellationTokenSource _cancel = new CancellationTokenSource();
        private ClientWebSocket _socket;
        private readonly object _sendLock = new object();

        public event EventHandler<TextFrameEventArgs> TextFrame;
        public event EventHandler<ConnectionOpenedEventArgs> ConnectionOpened;
        public event EventHandler<ConnectionCloseEventArgs> ConnectionClose;

        public WebSocketClient(bool noDelay, IWebSocketLogger logger)
        {
            _logger = logger;
        }

        /// <summary>Connects, raises ConnectionOpened, then reads text frames until the server closes or Dispose is called.</summary>
        public virtual void OpenBlocking(Uri uri)
        {
            _socket = new ClientWebSocket();
            _socket.ConnectAsync(uri, _cancel.Token).GetAwaiter().GetResult();
            _logger?.Information(GetType(), "Connected to {0}", uri);
            ConnectionOpened?.Invoke(this, new ConnectionOpenedEventArgs());
            var buffer = new byte[8192];
            var message = new StringBuilder();
            try
            {
                while (!_cancel.IsCancellationRequested && _socket.State == WebSocketState.Open)
                {
                    var result = _socket.ReceiveAsync(new ArraySegment<byte>(buffer), _cancel.Token).GetAwaiter().GetResult();
                    if (result.MessageType == WebSocketMessageType.Close) break;
                    message.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                    if (!result.EndOfMessage) continue;
                    if (result.MessageType == WebSocketMessageType.Text)
                        TextFrame?.Invoke(this, new TextFrameEventArgs(message.ToString()));
                    message.Clear();
                }
            }
            catch (OperationCanceledException) { }
            catch (ObjectDisposedException) { }
            ConnectionClose?.Invoke(this, new ConnectionCloseEventArgs());
        }

        public virtual void Send(string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            // One send at a time: the socket takes no second send while one is under way.
            lock (_sendLock)
                _socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, _cancel.Token).GetAwaiter().GetResult();
        }

        public virtual void Dispose()
        {
            if (_cancel.IsCancellationRequested) return;
            _cancel.Cancel();
            _socket?.Dispose();
        }
    }
}
