extern alias designer;
using System;
using System.Collections.Concurrent;
using designer::IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.Service.Core.Model;
using IXRIRIA.Service.Core.WebSocket;
using Newtonsoft.Json;
using WebSockets;
using WebSockets.Server;
using WebSockets.Server.WebSocket;
using Xunit;

namespace IXRIRIA.Tests.Services
{
    /// <summary>
    /// The clients of the local services (020) over the WebSockets server on 127.0.0.1:7805. The services
    /// themselves (021/022) hold WPF types, which Mono does not load: here the server end answers as
    /// ReportService does (the "Open" reply carries the pooled instance's token, other calls come back as sent).
    /// </summary>
    public class ServiceClientTests : IDisposable
    {
        private readonly BlockingCollection<ServiceArgs> _received = new BlockingCollection<ServiceArgs>();
        private readonly WebServer _server;

        private class Answering : WebSocketService
        {
            private readonly BlockingCollection<ServiceArgs> _received;

            public Answering(ConnectionDetails details, BlockingCollection<ServiceArgs> received)
                : base(details.Stream, details.TcpClient, details.Header, true, null)
            {
                _received = received;
            }

            protected override void OnTextFrame(string text)
            {
                _received.Add(JsonConvert.DeserializeObject<ServiceArgs>(text));
                var reply = JsonConvert.DeserializeObject<ServiceArgs>(text);
                if (reply.Name == "Open") reply.Token = "XL-" + Guid.NewGuid();
                Send(JsonConvert.SerializeObject(reply));
            }
        }

        private class Factory : IServiceFactory
        {
            public BlockingCollection<ServiceArgs> Received;
            public IService CreateInstance(ConnectionDetails details) { return new Answering(details, Received); }
        }

        public ServiceClientTests()
        {
            _server = new WebServer(new Factory { Received = _received }, new WebSocketTrace());
            _server.Listen(7805);
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        private static ServiceArgs Next(BlockingCollection<ServiceArgs> messages, string name)
        {
            ServiceArgs message;
            while (messages.TryTake(out message, 10000))
                if (message.Name == name) return message;
            throw new TimeoutException("no " + name + " message");
        }

        [Fact]
        public void ReportClientTakesTheTokenOfTheOpenReplyAndSendsItWithLaterCalls()
        {
            var client = new ReportServiceClient(true, new WebSocketTrace()) { HostCaption = "Portal" };
            var replies = new BlockingCollection<ServiceArgs>();
            client.OnMessage += (s, e) => replies.Add(e);
            client.Connect(ReportServiceClient.ConnectionURL);

            // Nothing is sent before a token exists.
            client.Close();
            client.Open(new MatrixProperty { UserCode = "admin" }, "R001", "Sales", "by month", "F01");
            var open = Next(_received, "Open");
            Assert.Equal("R001", open.Code);
            Assert.Equal(new object[] { "R001", "Sales", "by month", "F01" }, open.Params);
            Assert.Equal("admin", open.Property.UserCode);
            Assert.Equal("Portal", open.HostInfo.HostCaption);
            Assert.Null(open.Token);

            string token = Next(replies, "Open").Token;
            Assert.Equal(token, client.Token);
            Assert.True(client.IsConnected);

            client.InvokeMethod("RefreshData", new object[] { 1 });
            Assert.Equal(token, Next(_received, "RefreshData").Token);
            Assert.Equal(token, Next(replies, "RefreshData").Token);

            client.DisConnect();
            Assert.Equal(token, Next(_received, "Close").Token);
        }

        [Fact]
        public void ProgressClientSendsStatusShowAndHide()
        {
            var client = new ProgressServiceClient(ProgressServiceClient.ConnectionURL);

            client.SetStatus("Open", "Reading R001");
            var status = Next(_received, "SetStatus");
            Assert.Equal("Open", status.ProgressInfo.Title);
            Assert.Equal("Reading R001", status.ProgressInfo.Detail);

            client.Show("Refresh", "Sales", new HostInfoArgs { WindowStyle = 3 }, 0.5);
            var show = Next(_received, "Show");
            Assert.True(show.ProgressInfo.IsShow);
            Assert.Equal(0.5, show.ProgressInfo.Opacity);
            Assert.Equal(3, show.HostInfo.WindowStyle);

            // Hiding is a "Show" with IsShow false.
            client.Hide(200);
            var hide = Next(_received, "Show");
            Assert.False(hide.ProgressInfo.IsShow);
            Assert.Equal(200, hide.ProgressInfo.Delay);

            client.Dispose();
        }
    }
}
