/*
 * Drives the report window over a WebSocket. Open, OpenEx, EditReport, Close and InvokeMethod each
 * build a ServiceArgs and send it, and Open, OpenEx and InvokeMethod copy the host handle, caption
 * and offsets stored on the client. This class sets the Token when an "Open" reply arrives, and
 * Close sends nothing while the Token is empty.
 */
using Newtonsoft.Json;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using WebSockets;
using WebSockets.Common;
using WebSockets.Client;
using WebSockets.Events;
using IXRIRIA.Service.Core.Model;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.Service.Core.Helper;

namespace IXRIRIA.Service.Core.WebSocket
{
    /// <summary>
    /// サービス WebSocket 通信用処理
    /// </summary>
    public class ReportServiceClient : MXServiceClientBase
    {
        public const string ConnectionURL = "ws://127.0.0.1:7805/report";
        public bool IsRunning { get; set; }
        public int HWndHost { get; set; }
        public string HostCaption { get; set; }
        public int OffsetX { get; set; }
        public int OffsetY { get; set; }
        /// <summary>
        /// Depends only on Token being non-empty, not on the state of the socket.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                bool ret = false;
                if (!string.IsNullOrEmpty(this.Token)) ret = true;
                return ret;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="noDelay"></param>
        /// <param name="logger"></param>
        public ReportServiceClient(bool noDelay, IWebSocketLogger logger)
            : base(noDelay, logger)
        {
            this.TextFrame += ReportServiceClient_TextFrame;
        }

        void ReportServiceClient_TextFrame(object sender, TextFrameEventArgs e)
        {
            // Token and IsRunning are updated before RaiseOnMessage, so subscribers handling an
            // "Open" reply that carries a token already see IsConnected as true.
            var args = JsonConvert.DeserializeObject<ServiceArgs>(e.Text);

            switch (args.Name)
            {
                case "Open":
                    this.Token = args.Token;
                    this.IsRunning = false;
                    break;
                case "OnCreateComplete":
                    break;
            }

            base.RaiseOnMessage(args);
        }

        /// <summary>
        /// レポートを開く
        /// </summary>
        /// <param name="property"></param>
        /// <param name="code"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="folderCode"></param>
        public void Open(MatrixProperty property, string code, string name, string description, string folderCode, int windowStyle = 0)
        {
            // Open carries no Token. Params holds code, name, description and folderCode in that
            // order, and ServiceArgs.IsPreviewFile reads folderCode at index 3 when code has
            // neither "://" nor a dot.
            ServiceArgs args = new ServiceArgs();
            args.Property = property;
            args.Name = "Open";
            args.Params = new object[] { code, name, description, folderCode };
            args.Code = code;
            args.HostInfo.HWndHost = this.HWndHost;
            args.HostInfo.HostCaption = this.HostCaption;
            args.HostInfo.WindowStyle = windowStyle;
            args.HostInfo.OffsetX = this.OffsetX;
            args.HostInfo.OffsetY = this.OffsetY;

            SendMessage(args);
        }

        /// <summary>
        /// レポートを開く
        /// </summary>
        /// <param name="property"></param>
        /// <param name="code"></param>
        /// <param name="name"></param>
        public void OpenEx(
            MatrixProperty property, string code, string name, string description, string folderCode, string updateDate, int windowStyle = 0)
        {
            // Uses the same layout as Open with updateDate appended at index 4, so readers of the
            // first four parameters treat both requests alike.
            ServiceArgs args = new ServiceArgs();
            args.Property = property;
            args.Name = "OpenEx";
            args.Params = new object[] { code, name, description, folderCode, updateDate };
            args.Code = code;
            args.HostInfo.HWndHost = this.HWndHost;
            args.HostInfo.HostCaption = this.HostCaption;
            args.HostInfo.WindowStyle = windowStyle;
            args.HostInfo.OffsetX = this.OffsetX;
            args.HostInfo.OffsetY = this.OffsetY;

            SendMessage(args);
        }

        /// <summary>
        /// レポートを閉じる
        /// </summary>
        public void Close()
        {
            ServiceArgs args = new ServiceArgs();
            args.Token = this.Token;
            args.Name = "Close";

            // Token stays as it is after sending, so IsConnected remains true and a second Close
            // sends again.
            if (IsConnected) SendMessage(args);
        }

        /// <summary>
        /// 送信
        /// </summary>
        /// <param name="arg"></param>
        public override void SendMessage(ServiceArgs arg)
        {
            base.SendMessage(arg);
        }

        /// <summary>
        /// Sends the call without waiting and always returns null; WindowStyle stays 0 in the host
        /// info.
        /// </summary>
        public override object InvokeMethod(string name, object[] param)
        {
            ServiceArgs args = new ServiceArgs();
            args.Token = this.Token;
            args.Name = name;
            args.Params = param;
            args.HostInfo.HWndHost = this.HWndHost;
            args.HostInfo.HostCaption = this.HostCaption;
            args.HostInfo.OffsetX = this.OffsetX;
            args.HostInfo.OffsetY = this.OffsetY;
            SendMessage(args);
            return null;
        }

        /// <summary>
        /// レポート編集モードに変更する
        /// </summary>
        /// <param name="property"></param>
        /// <param name="code"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        public void EditReport(MatrixProperty property, string code, string name, string description, string folderCode)
        {
            // Unlike Open, no host handle, caption or offsets are set, so HostInfo goes out with
            // default values.
            ServiceArgs args = new ServiceArgs();
            args.Property = property;
            args.Name = "EditReport";
            args.Code = code;
            args.Params = new object[] { code, name, description, folderCode };

            SendMessage(args);
        }
        /// <summary>
        /// 切断
        /// </summary>
        public void DisConnect()
        {
            // Close runs before base.Dispose, so the close request is sent while the connection is
            // still open.
            if (!string.IsNullOrEmpty(this.Token)) Close();
            base.Dispose();
        }
    }
}
