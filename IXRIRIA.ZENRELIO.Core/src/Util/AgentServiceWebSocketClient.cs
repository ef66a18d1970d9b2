using WebSockets.Client;
using WebSockets.Common;

namespace IXRIRIA.ZENRELIO.Core.Util
{
    /// <summary>
    /// The client of the local agent's command socket (ws://127.0.0.1:7801/cmd).
    /// </summary>
    public class AgentServiceWebSocketClient : WebSocketClient
    {
        public AgentServiceWebSocketClient(bool noDelay, IWebSocketLogger logger)
            : base(noDelay, logger)
        {
        }

        public AgentServiceWebSocketClient(IWebSocketLogger trace)
            : base(true, trace)
        {
        }
    }
}
