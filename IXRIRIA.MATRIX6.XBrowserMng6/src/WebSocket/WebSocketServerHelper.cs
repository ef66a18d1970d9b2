/*
 * Hosts the local web server. One ServiceFactory is shared by two WebServer instances: one for
 * plain listening and one for TLS listening with a certificate. The factory's connect, request and
 * disconnect events are re-raised from this helper. WebSocketTrace adapts the server's logger
 * interface to MTXTrace, formats each message with string.Format and ignores the type argument.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket;
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using WebSockets;
using WebSockets.Common;

namespace IXRIRIA.MATRIX6.XBrowserMng6.WebSocket
{
    class WebSocketTrace : IWebSocketLogger
    {
        public void Information(Type type, string format, params object[] args)
        {
            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Normal, string.Format(format, args));
        }
        /// <summary>
        /// Warnings are written at the Normal level, the same as information messages; only errors
        /// use the Error level.
        /// </summary>
        public void Warning(Type type, string format, params object[] args)
        {
            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Normal, string.Format(format, args));
        }
        public void Error(Type type, string format, params object[] args)
        {
            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, string.Format(format, args));
        }
        public void Error(Type type, Exception exception)
        {
            MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, exception.ToString());
        }
    }

    public class WebSocketServerHelper : IDisposable
    {
        private WebServer _webserver;
        private WebServer _webserver_ssl;

        public event EventHandler<RFBArgument> OnConnected;
        public event EventHandler<RFBArgument> OnRequest;
        public event EventHandler<RFBArgument> OnDisConnected;

        private IWebSocketLogger _wslogger = new WebSocketTrace();
        public WebSocketServerHelper()
        {
            var orgCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            var webRoot = "";            
            try
            {
                // When webRoot does not name an existing directory, the application base directory
                // becomes the root passed to the factory.
                if (!Directory.Exists(webRoot))
                {
                    var currPath = System.AppDomain.CurrentDomain.BaseDirectory;
                    webRoot = currPath;
                }

                var factory = new ServiceFactory(webRoot, _wslogger);

                factory.OnConnected += (object s, RFBArgument e) =>
                {
                    if (this.OnConnected != null)
                        OnConnected(s, e);
                };
                factory.OnRequest += (object s, RFBArgument e) =>
                {
                    if (this.OnRequest != null)
                        OnRequest(s, e);
                };
                factory.OnDisConnected += (object s, RFBArgument e) =>
                {
                    if (this.OnDisConnected != null)
                        OnDisConnected(s, e);
                };
                // Both servers share the factory, so connections on either server use the same web
                // root and event relays.
                _webserver = new WebServer(factory, _wslogger);
                _webserver_ssl = new WebServer(factory, _wslogger);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = orgCulture;
            }
        }
        
        /// <summary>
        /// Each Listen overload uses its own WebServer, so the plain and certificate servers can
        /// both be started.
        /// </summary>
        public void Listen(int port)
        {
            _webserver.Listen(port);
        }

        public void Listen(int port, X509Certificate2 sslCertificate)
        {
            _webserver_ssl.Listen(port, sslCertificate);
        }

        /// <summary>
        /// Nulls each server after disposing it, so a second Dispose does nothing. Listen must not
        /// be called after Dispose, because both servers are null then.
        /// </summary>
        public void Dispose()
        {
            if (_webserver != null)
            {
                _webserver.Dispose();
                _webserver = null;
            }
            if (_webserver_ssl != null)
            {
                _webserver_ssl.Dispose();
                _webserver_ssl = null;
            }
        }

    }
}
