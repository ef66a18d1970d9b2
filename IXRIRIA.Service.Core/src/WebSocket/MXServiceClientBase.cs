using System;
using System.Threading;
using Newtonsoft.Json;
using WebSockets.Common;
using WebSockets.Client;
using IXRIRIA.Service.Core.Model;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.Service.Core.WebSocket
{
    /// <summary>
    /// WebSocket client of a local service (ws://127.0.0.1:7805/...): messages go out and come back as JSON ServiceArgs.
    /// </summary>
    public class MXServiceClientBase : WebSocketClient
    {
        /// <summary>
        /// Time Connect waits for the service to accept the connection.
        /// </summary>
        private const int ConnectTimeout = 30000;

        private readonly ManualResetEvent _opened = new ManualResetEvent(false);

        /// <summary>
        /// The report this client works on, as the service handed it out.
        /// </summary>
        public string Token { get; set; }

        public event EventHandler<ServiceArgs> OnMessage;

        public MXServiceClientBase(bool noDelay, IWebSocketLogger logger)
            : base(noDelay, logger)
        {
            this.ConnectionOpened += (s, e) => _opened.Set();
        }

        /// <summary>
        /// Opens the connection and reads the service's messages on a thread of its own; returns once the connection is open.
        /// </summary>
        public void Connect(string url)
        {
            var thread = new Thread(() =>
            {
                try
                {
                    OpenBlocking(new Uri(url));
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog(ConstantServiceCore.ModuleName, ex);
                }
                _opened.Set();
            });
            thread.IsBackground = true;
            thread.Start();
            _opened.WaitOne(ConnectTimeout);
        }

        public virtual void SendMessage(ServiceArgs arg)
        {
            try
            {
                Send(JsonConvert.SerializeObject(arg));
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(ConstantServiceCore.ModuleName, ex);
            }
        }

        public virtual object InvokeMethod(string name, object[] param)
        {
            SendMessage(new ServiceArgs { Token = this.Token, Name = name, Params = param });
            return null;
        }

        protected void RaiseOnMessage(ServiceArgs args)
        {
            if (OnMessage != null) OnMessage(this, args);
        }
    }
}
