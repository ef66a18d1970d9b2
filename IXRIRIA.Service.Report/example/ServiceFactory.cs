using IXRIRIA.Service.Core.Model;
using WebSockets.Common;
using WebSockets.Server;
using WebSockets.Server.Http;

namespace IXRIRIA.Service.Host
{
    /// <summary>
    /// Hands each WebSocket connection to the view model of its path, which makes the service for it.
    /// </summary>
    public class ServiceFactory : IServiceFactory
    {
        private readonly IMXServiceViewModel _progress;
        private readonly IMXServiceViewModel _report;
        private readonly IWebSocketLogger _logger;

        public ServiceFactory(IMXServiceViewModel progress, IMXServiceViewModel report, IWebSocketLogger logger)
        {
            _progress = progress;
            _report = report;
            _logger = logger;
        }

        public IService CreateInstance(ConnectionDetails connectionDetails)
        {
            if (connectionDetails.ConnectionType == ConnectionType.Websocket)
            {
                IMXServiceViewModel viewModel = null;
                if (connectionDetails.Path == "/progress") viewModel = _progress;
                else if (connectionDetails.Path == "/report") viewModel = _report;
                if (viewModel != null)
                    return viewModel.Add(connectionDetails.Stream, connectionDetails.TcpClient, connectionDetails.Header, _logger);
            }
            return new BadRequestService(connectionDetails.Stream, connectionDetails.Header, _logger);
        }
    }
}
