// Stand-in for the WebSockets library: the server end of one WebSocket connection (RFC 6455):
// the opening handshake, then masked client frames in and unmasked text frames out.
using System;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using WebSockets.Common;

namespace WebSockets.Server.WebSocket
{
    public class WebSocketService : IService
    {
        private const string WebSocketGuid = "258EAFA5-E914-47DA-95CA-C5AB0DC85B11";
        private const int OpContinuation = 0, OpText = 1, OpClose = 8, OpPing = 9;

        private readonly Stream _stream;
        private readonly TcpClient _tcpClient;
        private readonly string _header;
        private readonly IWebSocketLogger _logger;
        private readonly object _sendLock = new object();
        private bool _isDisposed;

        public WebSocketService(Stream stream, TcpClient tcpClient, string header, bool noDelay, IWebSocketLogger logger)
        {
            _stream = stream;
            _tcpClient = tcpClient;
            _header = header;
            _logger = logger;
            _tcpClient.NoDelay = noDelay;
        }

        /// <summary>Answers the opening handshake, then reads frames until the client closes the connection.</summary>
        public virtual void Respond()
        {
            var key = Regex.Match(_header, @"^Sec-WebSocket-Key:\s*(\S+)", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            if (!key.Success)
            {
                WriteText("HTTP/1.1 400 Bad Request\r\nConnection: close\r\n\r\n");
                return;
            }
            string accept;
            using (var sha1 = SHA1.Create())
                accept = Convert.ToBase64String(sha1.ComputeHash(Encoding.ASCII.GetBytes(key.Groups[1].Value + WebSocketGuid)));
            WriteText("HTTP/1.1 101 Switching Protocols\r\nConnection: Upgrade\r\nUpgrade: websocket\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");

            var message = new MemoryStream();
            int messageOpcode = OpText;
            try
            {
                while (true)
                {
                    bool fin;
                    int opcode;
                    byte[] payload = ReadFrame(out fin, out opcode);
                    if (payload == null) break;
                    if (opcode == OpClose)
                    {
                        WriteFrame(OpClose, payload.Length >= 2 ? new[] { payload[0], payload[1] } : new byte[0]);
                        break;
                    }
                    if (opcode == OpPing)
                    {
                        WriteFrame(OpPing + 1, payload);
                        continue;
                    }
                    if (opcode > OpClose) continue;
                    if (opcode != OpContinuation) messageOpcode = opcode;
                    message.Write(payload, 0, payload.Length);
                    if (!fin) continue;
                    if (messageOpcode == OpText) OnTextFrame(Encoding.UTF8.GetString(message.ToArray()));
                    message.SetLength(0);
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            _logger?.Information(GetType(), "Connection closed");
        }

        protected virtual void OnTextFrame(string text)
        {
        }

        /// <summary>Sends one text frame.</summary>
        public virtual void Send(string text)
        {
            WriteFrame(OpText, Encoding.UTF8.GetBytes(text));
        }

        private byte[] ReadFrame(out bool fin, out int opcode)
        {
            fin = false;
            opcode = 0;
            byte[] head = ReadExactly(2);
            if (head == null) return null;
            fin = (head[0] & 0x80) != 0;
            opcode = head[0] & 0x0F;
            bool masked = (head[1] & 0x80) != 0;
            long length = head[1] & 0x7F;
            if (length >= 126)
            {
                byte[] extended = ReadExactly(length == 126 ? 2 : 8);
                if (extended == null) return null;
                length = 0;
                foreach (byte b in extended) length = (length << 8) | b;
            }
            byte[] mask = masked ? ReadExactly(4) : null;
            byte[] payload = ReadExactly((int)length);
            if (payload == null || (masked && mask == null)) return null;
            if (masked)
                for (int i = 0; i < payload.Length; i++) payload[i] ^= mask[i % 4];
            return payload;
        }

        private byte[] ReadExactly(int count)
        {
            var buffer = new byte[count];
            int offset = 0;
            while (offset < count)
            {
                int read = _stream.Read(buffer, offset, count - offset);
                if (read <= 0) return null;
                offset += read;
            }
            return buffer;
        }

        private void WriteFrame(int opcode, byte[] payload)
        {
            var frame = new MemoryStream();
            frame.WriteByte((byte)(0x80 | opcode));
            if (payload.Length < 126)
                frame.WriteByte((byte)payload.Length);
            else if (payload.Length <= ushort.MaxValue)
            {
                frame.WriteByte(126);
                frame.WriteByte((byte)(payload.Length >> 8));
                frame.WriteByte((byte)payload.Length);
            }
            else
            {
                frame.WriteByte(127);
                for (int shift = 56; shift >= 0; shift -= 8) frame.WriteByte((byte)((long)payload.Length >> shift));
            }
            frame.Write(payload, 0, payload.Length);
            lock (_sendLock)
            {
                _stream.Write(frame.GetBuffer(), 0, (int)frame.Length);
                _stream.Flush();
            }
        }

        private void WriteText(string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            lock (_sendLock) _stream.Write(bytes, 0, bytes.Length);
        }

        public virtual void Dispose()
        {
            if (_isDisposed) return;
            _isDisposed = true;
            _stream.Dispose();
            _tcpClient.Close();
        }
    }
}
