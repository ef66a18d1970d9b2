using System;
using WebSockets.Common;

namespace IXRIRIA.ZENRELIO.Core.Util
{
    /// <summary>
    /// Writes the WebSocket client's log calls to the trace log.
    /// </summary>
    public class WebSocketLogger : IWebSocketLogger
    {
        public void Information(Type type, string format, params object[] args)
        {
            MTXTrace.WriteLog(type.Name, MTXTrace.enDebugType.WEBSOCKET, string.Format(format, args));
        }

        public void Warning(Type type, string format, params object[] args)
        {
            MTXTrace.WriteLog(type.Name, MTXTrace.enDebugType.Warning, string.Format(format, args));
        }

        public void Error(Type type, string format, params object[] args)
        {
            MTXTrace.WriteLog(type.Name, MTXTrace.enDebugType.ERROR, string.Format(format, args));
        }

        public void Error(Type type, Exception exception)
        {
            MTXTrace.WriteLog(type.Name, MTXTrace.enDebugType.ERROR, exception.ToString());
        }
    }
}
