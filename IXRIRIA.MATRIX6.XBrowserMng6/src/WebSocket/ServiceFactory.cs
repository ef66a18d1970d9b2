/*
 * Decides which service handles each incoming connection for the web server. Plain HTTP
 * connections get an MXHTTPService, WebSocket connections to /rfb get an MXWebService, and
 * WebSocket connections on any other path get a BadRequestService. The factory subscribes to each
 * service it creates and re-raises its request, connect and disconnect events to its own
 * subscribers. It keeps one web root shared by all later connections, and a connect message can
 * replace it.
 */
using IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket;
using System;
using System.IO;
using WebSockets.Common;
using WebSockets.Server;

namespace IXRIRIA.MATRIX6.XBrowserMng6.WebSocket
{
    class ServiceFactory : IServiceFactory
    {
        private readonly IWebSocketLogger _logger;
        private string _webRoot;

        public event EventHandler<RFBArgument> OnConnected;
        public event EventHandler<RFBArgument> OnRequest;
        public event EventHandler<RFBArgument> OnDisConnected;

        /// <summary>
        /// Each method here switches the thread culture to en-US and restores the original in
        /// finally. Formatting inside therefore uses en-US whatever the host's culture is, and the
        /// caller's culture is left unchanged.
        /// </summary>
        public ServiceFactory(string webRoot, IWebSocketLogger logger)
        {
            var orgCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US"); try
            {
                _logger = logger;
                // A null or empty webRoot falls back to GetWebRoot. A directory that does not
                // exist is only logged as a warning, and construction continues.
                _webRoot = string.IsNullOrEmpty(webRoot) ? GetWebRoot() : webRoot;
                if (!System.IO.Directory.Exists(_webRoot))
                {
                    _logger.Warning(this.GetType(), "Web root not found: {0}", _webRoot); // Server will still work   
                }
                else {
                    _logger.Information(this.GetType(), "Web root: {0}", _webRoot);
                }
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = orgCulture;
            }
        }
        public IService CreateInstance(ConnectionDetails connectionDetails)
        {
            var orgCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            IService service = null;
            try {
                
                // The default label is listed first, but C# matches the Websocket case regardless
                // of order, so only non-WebSocket connections take the HTTP branch.
                switch (connectionDetails.ConnectionType)
                {
                    default:
                        var http = new MXHTTPService(connectionDetails, _webRoot, _logger);
                        http.OnRequest += (s, e) =>
                        {
                            if (this.OnRequest != null) OnRequest(s, e);
                        };
                        return http;                        
                    case ConnectionType.Websocket:
                        if (connectionDetails.Path == "/rfb")
                        {
                            var wsService = new MXWebService(connectionDetails, _webRoot, _logger);
                            wsService.OnConnected +=(object s, RFBArgument e)=>
                            {
                                var ws = s as MXWebService;
                                // A connect message that carries Property replaces the factory's
                                // shared _webRoot with its WorkPath, so services created
                                // afterwards for any connection receive that path.
                                if (null != ws && null != e.Property)
                                    _webRoot = e.Property.WorkPath;

                                if (null != this.OnConnected)
                                    this.OnConnected(s, e);
                            };
                            wsService.OnDisConnected += (object s, RFBArgument e) =>
                            {
                                if (null != this.OnDisConnected)
                                    this.OnDisConnected(s, e);
                            };
                            return wsService;
                        }                        
                        // A WebSocket request on a path other than /rfb leaves the switch here and
                        // is answered by BadRequestService.
                        break;
                }
                service = new WebSockets.Server.Http.BadRequestService(connectionDetails.Stream,
                                                                    connectionDetails.Header,
                                                                    _logger);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = orgCulture;
            }            
            return service;
        }
        private string GetWebRoot()
        {
            var orgCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {                
                if (!string.IsNullOrEmpty(_webRoot) && Directory.Exists(_webRoot))
                {
                    return _webRoot;
                }
                return System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).Replace("file:\\", string.Empty);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = orgCulture;
            }
        }      
    }
}
