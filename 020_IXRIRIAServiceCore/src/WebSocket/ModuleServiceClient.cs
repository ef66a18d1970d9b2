using Newtonsoft.Json;
using WebSockets.Common;
using WebSockets.Events;
using IXRIRIA.Service.Core.Model;

namespace IXRIRIA.Service.Core.WebSocket
{
    /// <summary>
    /// WebSocket client of the local module (script) service: runs a module's script against the Excel window it names.
    /// </summary>
    public class ModuleServiceClient : MXServiceClientBase
    {
        /// <summary>
        /// Endpoint of the local module service.
        /// </summary>
        public const string ConnectionURL = "ws://127.0.0.1:7805/module";

        /// <summary>
        /// The common module script (loaded once per process) that callers put before each module's script.
        /// </summary>
        public static string CommonScript { get; set; }
        public static bool CommonScriptLoaded { get; set; }

        public ModuleServiceClient(string url)
            : this(true, new WebSocketTrace())
        {
            Connect(url);
        }

        public ModuleServiceClient(bool noDelay, IWebSocketLogger logger)
            : base(noDelay, logger)
        {
            this.TextFrame += ModuleServiceClient_TextFrame;
        }

        void ModuleServiceClient_TextFrame(object sender, TextFrameEventArgs e)
        {
            base.RaiseOnMessage(JsonConvert.DeserializeObject<ServiceArgs>(e.Text));
        }

        /// <summary>
        /// Runs the script on the service for the Excel window hWndXL; the answer comes back through OnMessage.
        /// </summary>
        public void ExecuteScript(int hWndXL, string scriptText, object[] arguments)
        {
            SendMessage(new ServiceArgs { Token = this.Token, Name = "ExecuteScript", Params = new object[] { hWndXL, scriptText, arguments } });
        }
    }
}
