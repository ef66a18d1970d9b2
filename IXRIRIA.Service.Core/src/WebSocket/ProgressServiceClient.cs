/*
 * Drives the progress window over a WebSocket. Each command builds a ServiceArgs carrying the
 * client Token and a command name and hands it to SendMessage. Show, Hide and SetStatus then call
 * Application.DoEvents, so the calling UI thread processes pending messages before continuing.
 * Incoming text frames are deserialized into ServiceArgs and passed on unchanged through
 * RaiseOnMessage.
 */
using System;
using Newtonsoft.Json;
using WebSockets;
using WebSockets.Common;
using WebSockets.Client;
using WebSockets.Events;
using IXRIRIA.Service.Core.Model;
using IXRIRIA.Service.Core.Helper;
using System.Windows.Forms;

namespace IXRIRIA.Service.Core.WebSocket
{
    /// <summary>
    /// プログレスバー WebSocket 通信用処理
    /// </summary>
    public class ProgressServiceClient : MXServiceClientBase
    {
        public const string ConnectionURL = "ws://127.0.0.1:7805/progress";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="url"></param>
        public ProgressServiceClient(string url)
            : this(true, new WebSocketTrace())
        {
            // The chained constructor runs first and subscribes to TextFrame, so the handler is in
            // place before the connection can deliver a frame.
            Connect(url);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="noDelay"></param>
        /// <param name="logger"></param>
        public ProgressServiceClient(bool noDelay, IWebSocketLogger logger)
            : base(noDelay, logger)
        {
            this.TextFrame += ReportServiceClient_TextFrame;
        }

        void ReportServiceClient_TextFrame(object sender, TextFrameEventArgs e)
        {
            var args = JsonConvert.DeserializeObject<ServiceArgs>(e.Text);
            // Every case is empty, so each message, whatever its name, reaches RaiseOnMessage.
            switch (args.Name)
            {
                case "Show":
                    break;
                case "Hide":
                    break;
                case "Message":
                    break;
            }

            base.RaiseOnMessage(args);
        }

        /// <summary>
        /// リソースの解放処理
        /// </summary>
        public override void Dispose()
        {
            // The hide command is sent before base.Dispose, while the connection still exists.
            Hide(0);
            base.Dispose();
        }

        /// <summary>
        /// プログレスバーを表示
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="detail">詳細</param>
        /// <param name="hostinfo">ホスト情報</param>
		/// <param name="opacity">透明度</param>
        public void Show(string title, string detail, HostInfoArgs hostinfo, double opacity = 1)
        {
            var args = new ServiceArgs
            {
                Token = this.Token,
                Name = "Show",
                HostInfo = hostinfo,
                ProgressInfo = new ProgressArgs { IsShow = true, Title = title, Detail = detail, Opacity = opacity }
            };

            // args.HostInfo is the caller's hostinfo object, so the owner handle found here is
            // written back to it, and later Show calls with the same object skip the lookup once
            // it is nonzero; a null hostinfo throws.
            if (args.HostInfo.HWndOwner == 0)
            {
                int handleType = 0;
                args.HostInfo.HWndOwner = WindowMonitor.GetOwnerWindow((IntPtr)hostinfo.HWndHost, ref handleType);
            }

            SendMessage(args);
            Application.DoEvents();
        }

        /// <summary>
        /// プログレスバーを閉じる
        /// </summary>
        public void Hide(int delay = 0)
        {
            // Hiding reuses the "Show" command with IsShow false, so the receiver tells the two
            // apart by that flag.
            SendProgress("Show", new ProgressArgs { IsShow = false, Delay = delay });
            Application.DoEvents();
        }

        /// <summary>
        /// 表示メッセージを変更
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        public void SetStatus(string title, string message, int hwndParent = 0)
        {
            SendProgress("SetStatus", new ProgressArgs { Title = title, Detail = message });
            Application.DoEvents();
        }

        /// <summary>
        /// 表示メッセージを変更
        /// </summary>
        /// <param name="parg"></param>
        public void SetStatus(ProgressArgs parg)
        {
            SendProgress("SetStatus", parg);
            Application.DoEvents();
        }

        /// <summary>
        /// 表示/非表示メッセージを変更
        /// </summary>
        /// <param name="value"></param>
        public void SetVisible(bool value)
        {
            // The flag travels in Params[0] with no ProgressInfo, and no DoEvents call follows.
            SendProgress("SetVisible", null, new object[] { value });
        }

        /// <summary>
        /// ホストの位置を更新
        /// </summary>
        /// <param name="hostinfo"></param>
        public void UpdateHostInfo(HostInfoArgs hostinfo)
        {
            var args = new ServiceArgs { Token = this.Token, Name = "UpdateHostInfo", HostInfo = hostinfo };
            SendMessage(args);
        }

        /// <summary>
        /// プログレスバー通信
        /// </summary>
        /// <param name="name"></param>
        /// <param name="progressInfo"></param>
        /// <param name="args"></param>
        public void SendProgress(string name, ProgressArgs progressInfo, object[] args = null)
        {
            // The new ServiceArgs carries a fresh HostInfoArgs from its constructor, so progress
            // commands send default host values.
            var arg = new ServiceArgs { Token = this.Token, Name = name, ProgressInfo = progressInfo, Params = args };
            SendMessage(arg);
        }
    }
}
