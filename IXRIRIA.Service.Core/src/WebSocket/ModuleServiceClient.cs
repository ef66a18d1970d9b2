using IXRIRIA.Service.Core.Model;

namespace IXRIRIA.Service.Core.WebSocket
{
    /// <summary>
    /// Client of the local module service (ws://127.0.0.1:7805/module), which runs the modules' scripts for a spreadsheet window.
    /// </summary>
    public class ModuleServiceClient : MXServiceClientBase
    {
        /// <summary>
        /// The script every module script is run with, loaded once per process.
        /// </summary>
        public static string CommonScript { get; set; }
        public static bool CommonScriptLoaded { get; set; }

        public ModuleServiceClient(string url)
            : base(true, new WebSocketTrace())
        {
            this.TextFrame += (s, e) => RaiseOnMessage(Newtonsoft.Json.JsonConvert.DeserializeObject<ServiceArgs>(e.Text));
            Connect(url);
        }

        /// <summary>
        /// Runs the script with its arguments for the spreadsheet window hWndXL; errors come back through OnMessage.
        /// </summary>
        public void ExecuteScript(int hWndXL, string scriptText, object[] arguments)
        {
            var args = new ServiceArgs { Token = this.Token, Name = "ExecuteScript", Code = scriptText, Params = arguments };
            args.HostInfo.HWndHost = hWndXL;
            SendMessage(args);
        }
    }
}
