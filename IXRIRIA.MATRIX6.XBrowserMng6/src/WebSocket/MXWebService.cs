/*
 * Handles one WebSocket connection that exchanges JSON-encoded messages. Each incoming text frame
 * is deserialized into an RFBArgument and routed through OnCommand. OnCommand raises OnConnected
 * for a Connectioning command, then OnWebScriptCommand for every command. PushMessage serializes
 * an event object and sends it back as text. Disposing the connection raises OnDisConnected, which
 * ServiceFactory forwards to its own listeners.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Net.Sockets;
using WebSockets.Common;
using WebSockets.Server;
using WebSockets.Server.WebSocket;

namespace IXRIRIA.MATRIX6.XBrowserMng6.WebSocket
{
    public class MXWebService : WebSocketService
    {
        private string _webRoot;
        private IXRIRIA.ZENRELIO.Core.Util.WinAPI.Win32Rect rcExcel = default(IXRIRIA.ZENRELIO.Core.Util.WinAPI.Win32Rect);

        private Stopwatch _swOnlyOneRecv = new Stopwatch();

        public string Token { get; set; }

        public event EventHandler<RFBArgument> OnConnected;
        public event EventHandler<RFBArgument> OnDisConnected;
        public event EventHandler<RFBArgument> OnWebScriptCommand;

        public void RaiseOnConnected(object sender, RFBArgument args)
        {
            if (OnConnected != null)
                OnConnected(this, args);
        }

        bool InternalClose = false;
        public MXWebService(ConnectionDetails cd, string webRoot, IWebSocketLogger logger)
            : base(cd.Stream, cd.TcpClient, cd.Header, true, logger)
        {
            _webRoot = webRoot;
        }

        /// <summary>
        /// Serialization or send failures are logged, not thrown, so the caller gets no sign that
        /// the message was lost.
        /// </summary>
        public void PushMessage(RFBEventArgs e)
        {
            try
            {
                base.Send(JsonConvert.SerializeObject(e));
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Errors from base disposal are swallowed by the inner try, so OnDisConnected is still
        /// raised for listeners.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                try
                {
                    base.Dispose();
                }
                catch { }
                if (OnDisConnected != null)
                    OnDisConnected(this, new RFBArgument());
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Returns arg.result read after all handlers have run. If a handler throws, the error is
        /// logged and arg.result is still returned.
        /// </summary>
        public object OnCommand(RFBArgument arg)
        {
            try
            {
                switch (arg.CommandType)
                {
                    case enCommandType.Connectioning:
                        {
                            RaiseOnConnected(this, arg);
                        }
                        break;
                    default:
                        break;
                }
                // Runs for every command, including Connectioning, after the connection event has
                // been raised.
                if (OnWebScriptCommand != null)
                    OnWebScriptCommand(this, arg);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
            return arg.result;
        }

        protected override void OnTextFrame(string text)
        {
            try
            {
                // Malformed JSON throws here and is logged; the frame is then dropped without any
                // reply.
                var jarg = JsonConvert.DeserializeObject<RFBArgument>(text);
                OnCommand(jarg);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
    }
}
