/*
 * Connects the websocket library's logger interface to MTXTrace. Each method formats its message
 * with string.Format and writes it under the same source tag: information and warnings go to the
 * WEBSOCKET category, and both error overloads go to ERROR.
 */
using System;

using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.WebSocket
{
    class WebSocketTrace : WebSockets.Common.IWebSocketLogger
    {

        public void Information(System.Type type, string format, params object[] args)
        {
            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.WEBSOCKET, string.Format(format, args));
        }

        public void Warning(System.Type type, string format, params object[] args)
        {
            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.WEBSOCKET, string.Format(format, args));
        }

        public void Error(System.Type type, string format, params object[] args)
        {
            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, string.Format(format, args));
        }

        /// <summary>
        /// Writes the exception's full ToString text, including its stack trace, instead of a
        /// formatted message.
        /// </summary>
        public void Error(System.Type type, Exception exception)
        {
            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, exception.ToString());
        }
    }
}
