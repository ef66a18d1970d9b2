/*
 * Routes the WebSocket library's log calls to MTXTrace under the service module name: information
 * and warnings both go out at NOTICE level, and errors at ERROR. Each message is built with
 * string.Format, which throws if the format names more arguments than are passed.
 */
using System;
using Newtonsoft.Json;
using WebSockets;
using WebSockets.Common;
using WebSockets.Client;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.Service.Core.WebSocket
{
    public class WebSocketTrace : IWebSocketLogger
    {
        public void Information(Type type, string format, params object[] args)
        {
            MTXTrace.WriteLog(ConstantServiceCore.ModuleName, MTXTrace.enDebugType.NOTICE,
                string.Format(format, args));
        }

        public void Warning(Type type, string format, params object[] args)
        {
            MTXTrace.WriteLog(ConstantServiceCore.ModuleName, MTXTrace.enDebugType.NOTICE,
                string.Format(format, args));
        }

        public void Error(Type type, string format, params object[] args)
        {
            MTXTrace.WriteLog(ConstantServiceCore.ModuleName, MTXTrace.enDebugType.ERROR,
                string.Format(format, args));
        }

        public void Error(Type type, Exception exception)
        {
            // Logs exception.ToString(), which includes the exception type, message and stack
            // trace.
            MTXTrace.WriteLog(ConstantServiceCore.ModuleName, MTXTrace.enDebugType.ERROR, exception.ToString());
        }
    }
}
