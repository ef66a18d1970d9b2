/*
 * Keeps each ProgressService created for an incoming WebSocket connection in an observable Clients
 * collection, and disposes them together.
 */
using System;
using System.Collections.Generic;
using WebSockets.Server;
using WebSockets.Server.WebSocket;
using System.Collections.ObjectModel;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.Service.Core.Model;

namespace IXRIRIA.Service.Progress.Model
{
    public class ProgressServiceViewModel : IMXServiceViewModel
    {
		private ObservableCollection<ProgressService> _clients;
		public ObservableCollection<ProgressService> Clients
		{
			get { return _clients; }
		}


		public ProgressServiceViewModel()
		{
			_clients = new ObservableCollection<ProgressService>();

		}

		/// <summary>
		/// Builds the service from the connection's stream, client and header, records it in
		/// Clients and hands it back as IService.
		/// </summary>
		public IService Add(System.IO.Stream stream, System.Net.Sockets.TcpClient tcpClient, string header, WebSockets.Common.IWebSocketLogger logger)
		{
			ProgressService service = new ProgressService(stream, tcpClient, header, logger);
			if (service != null)
			{
				_clients.Add(service);
			}

			return service;
		}

		public void Dispose()
		{
			// Disposing a copy keeps the loop independent of any change to Clients while the
			// services close.
			List<ProgressService> services = new List<ProgressService>(_clients);

			foreach (ProgressService service in services) service.Dispose();
		}

	}
}
