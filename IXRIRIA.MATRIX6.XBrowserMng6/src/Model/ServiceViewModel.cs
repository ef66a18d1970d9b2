/*
 * Runs a WebSocket server and keeps one WidgetViewModel per connection token. A connection binds
 * its MXWebService to the viewer for its token, and frmMain creates that viewer if none exists. A
 * request either opens a popup or is forwarded to the viewer's web service, and the result is sent
 * back. Disconnects and close events dispose the viewer, and Excel process IDs reported by viewers
 * go to XLProcessManager. A one-minute timer is stopped by connections and requests and restarted
 * when the table empties; it ends the process once no viewers remain and input has been idle over
 * ten minutes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.XBrowserMng6.Model.Manager;
using IXRIRIA.MATRIX6.XBrowserMng6.UI;
using System.Timers;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.XBrowserMng6.WebSocket;
using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Model
{
    public class ServiceViewModel : IDisposable
    {
        #region 유저보고서 서버 구동 시간 확인

        [DllImport("user32.dll")]
        static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

        /// <summary>
        /// Mirrors the Win32 structure with two 32-bit fields, so its size is 8 bytes.
        /// </summary>
        struct LASTINPUTINFO
        {
            [MarshalAs(UnmanagedType.U4)]
            public uint cbSize;

            [MarshalAs(UnmanagedType.U4)]
            public uint dwTime;

            public static readonly int SizeOf = Marshal.SizeOf(typeof(LASTINPUTINFO));
        }

        #endregion

        #region 변수
        private frmMain _frmMain = null;
        private WebSocketServerHelper _ws;
        private Dictionary<string, WidgetViewModel> _viewers;
        public Dictionary<string, WidgetViewModel> Viewers
        {
            get { return _viewers; }
        }
        private XLProcessManager _xlProcessManager;
        /// <summary>
        /// The constructor never starts it; it first runs when RemoveViewer leaves the table empty.
        /// </summary>
        private System.Timers.Timer _tmrShutdown;
        #endregion
        #region 생성자
        public ServiceViewModel(frmMain frm)
        {
            try
            {
                _frmMain = frm;
                _viewers = new Dictionary<string, WidgetViewModel>();
                _ws = new WebSocketServerHelper();
                _xlProcessManager = new XLProcessManager(this);
                _ws.OnConnected += _ws_OnConnected;
                _ws.OnRequest += _ws_OnRequest;
                _ws.OnDisConnected += _ws_OnDisConnected;

                // 엑셀 작업 세션이 없을 때 자동 종료하는 기능 추가. 아닐 경우 백그라운드에 프로세스가 계속 남아있음
                _tmrShutdown = new System.Timers.Timer(1000 * 60);
                _tmrShutdown.Elapsed += _tmrShutdown_Elapsed;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// The timer is stopped during the check and restarted only while the table is still empty,
        /// so with viewers present it stays off until RemoveViewer starts it.
        /// </summary>
        private void _tmrShutdown_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                _tmrShutdown.Stop();
                if (_viewers.Count <= 0)
                {
                    uint idleTime = GetLastInputTime();
                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.INFO, string.Format("idle time {0}", idleTime));

                    // GetLastInputTime returns seconds, so this is ten minutes: 600 s of idleness
                    // does not exit, 601 s does, and anything shorter is rechecked a minute later.
                    if (idleTime > 60 * 10)
                    {
                        // Application.MessageLoop reflects the calling thread; without a loop
                        // there, the process is ended with exit code 1 instead.
                        if (System.Windows.Forms.Application.MessageLoop)
                        {
                            System.Windows.Forms.Application.Exit();
                        }
                        else
                        {
                            Environment.Exit(1);
                        }
                    }
                    _tmrShutdown.Start();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Clears the viewer's web service so it stops holding the closed connection, then disposes
        /// and removes the viewer by the service token.
        /// </summary>
        public void _ws_OnDisConnected(object sender, RFBArgument e)
        {
            try
            {
                MXWebService svc = sender as MXWebService;
                WidgetViewModel viewer = GetViewer(svc.Token);
                if (viewer != null)
                    viewer.WebService = null;
                RemoveViewer(svc);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Wires the new viewer's popup, close and Excel-created events. An existing entry under
        /// the same token is dropped first because Dictionary.Add throws on a duplicate key.
        /// Creation errors are logged and null is returned.
        /// </summary>
        public WidgetViewModel AddViewer(RFBArgument arg, bool isShow = false)
        {
            WidgetViewModel viewer = null;
            try
            {
                viewer = _frmMain.CreateViewer(arg, isShow);
                viewer.PopupOpendEvent += Window_PopupOpendEvent;
                viewer.OnClosed += viewer_OnClosed;
                viewer.OnXLCreateComplete += viewer_OnXLCreateComplete;
                if (_viewers.ContainsKey(arg.Property.Token))
                    _viewers.Remove(arg.Property.Token);
                _viewers.Add(arg.Property.Token, viewer);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            return viewer;
        }

        void viewer_OnXLCreateComplete(object sender, RFBArgument e)
        {
            // Registers the code from Param1 with the process ID carried in result.
            _xlProcessManager.AddProcess(e.Param1, (uint)e.result);
        }

        void viewer_OnClosed(object sender, RFBArgument e)
        {
            RemoveViewer(e.Tag);
        }

        void Window_PopupOpendEvent(WidgetViewModel sender, ZENRELIO.Core.Shell.ShellItem e)
        {
            try
            {
                // The popup-only overrides below are set on a new MatrixProperty object rather
                // than on sender.Property.
                MatrixProperty properties = new MatrixProperty();
                MatrixProperty.CopyValue(sender.Property, properties);
                properties.UsePortalMenu = false;
                properties.UseDirectExcelKill = false;
                properties.FixParam = e.Extention;
                RFBArgument arg = RFBArgument.GetRFBArgument(e);
                arg.Property = properties;
                // Tagging with the parent's token makes OpenPopup open the popup inside that
                // viewer. For a new item, the empty Tag sends it to NewProcessPopup instead, with
                // InitUrl set to the item's code.
                arg.Tag = properties.Token;
                if (e.IsNew)
                {
                    arg.Property.InitUrl = e.Code;
                    arg.Tag = "";
                }
                OpenPopup(arg);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        public void RemoveViewer(MXWebService svc)
        {
            RemoveViewer(svc.Token);
        }
        /// <summary>
        /// Disposes and removes a known viewer. Whenever the table is then empty, the timer is
        /// stopped and started so a full minute runs from now. A garbage collection is then forced
        /// and finalizers are awaited.
        /// </summary>
        public void RemoveViewer(string token)
        {
            try
            {
                if (_viewers.ContainsKey(token))
                {
                    WidgetViewModel viewer = _viewers[token];
                    viewer.Dispose();
                    _viewers.Remove(token);
                }
                if (_viewers.Count <= 0)
                {
                    _tmrShutdown.Stop();
                    _tmrShutdown.Start();
                }
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        /// <summary>
        /// Returns null for an unknown token, and also for a null token, since ContainsKey then
        /// throws and the error is logged.
        /// </summary>
        public WidgetViewModel GetViewer(string token)
        {
            WidgetViewModel viewer = null;
            try
            {
                if (_viewers.ContainsKey(token))
                    viewer = _viewers[token];
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            return viewer;
        }

        /// <summary>
        /// Every request stops the shutdown timer, and nothing here starts it again; only
        /// RemoveViewer does.
        /// </summary>
        void _ws_OnRequest(object sender, RFBArgument e)
        {
            try
            {
                _tmrShutdown.Stop();
                if (e.Name == "OpenInnerPopup")
                {
                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ALL, string.Format("{0} {1} Start", e.Name, e.Property.CookieString));

                    //엑셀을 다른 dll로 만들어서 열수도 있는 케이스에 대응
                    if (e.Property.AppInfo.ServiceType == enServiceType.EXCEL)
                        e.Property.AppInfo.ServiceType = enServiceType.POPEXCEL;
                    else if (e.Property.AppInfo.ServiceType == enServiceType.MULTIEXCEL)
                        e.Property.UsePortalMenu = true;

                    // The adjusted property, with direct Excel kill turned off, is sent back to
                    // the caller before the popup opens.
                    e.Property.UseDirectExcelKill = false;
                    MXHTTPService svc = sender as MXHTTPService;
                    svc.Send(e.Property);
                    OpenPopup(e);
                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ALL, string.Format("{0} {1} End", e.Name, e.Property.CookieString));
                }
                else if (e.Tag != null && _viewers.ContainsKey(e.Tag))
                {
                    // Other requests go to the viewer named by Tag, whose web service builds the
                    // reply from OnCommand. Requests matching neither branch get no reply here.
                    WidgetViewModel viewer = _viewers[e.Tag];
                    MXWebService mvc = viewer.WebService;
                    object res = mvc.OnCommand(e);
                    MXHTTPService hsvc = sender as MXHTTPService;
                    if (e.Property != null)
                        hsvc.WebRootPath = e.Property.WorkPath;
                    hsvc.Send(res);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        void _ws_OnConnected(object sender, RFBArgument e)
        {
            try
            {
                _tmrShutdown.Stop();
                // Without a token the cookie string is used, so the same cookie reconnecting finds
                // its existing viewer instead of creating one.
                if (string.IsNullOrEmpty(e.Property.Token))
                    e.Property.Token = e.Property.CookieString;
                WidgetViewModel viewer = GetViewer(e.Property.Token);
                if (viewer == null)
                    viewer = AddViewer(e);
                // The sender becomes the viewer's current web service, so a reconnect rebinds an
                // existing viewer to the new connection.
                if (viewer != null)
                    viewer.WebService = (MXWebService)sender;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        #endregion

        #region 이벤트
        /// <summary>
        /// Opens the popup through the WindowManager of the viewer named by Tag; an empty or
        /// unknown Tag hands it to NewProcessPopup instead.
        /// </summary>
        public void OpenPopup(RFBArgument arg)
        {
            try
            {
                if (string.IsNullOrEmpty(arg.Tag) || !_viewers.ContainsKey(arg.Tag))
                {
                    NewProcessPopup(arg);
                    return;
                }

                WidgetViewModel viewer = _viewers[arg.Tag];
                if (viewer == null)
                    throw new Exception(string.Format("viewer is null viewerCode :{0}", arg.Tag));
                viewer.WindowManager.OpenPopup(arg);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        public static void NewProcessPopup(RFBArgument arg)
        {
            WebSocketHelper.NewProcessPopup(arg);
        }
        #endregion

        #region Inteface Function
        /// <summary>
        /// Disposes every viewer but leaves the table, the timer and the server as they are.
        /// </summary>
        public void Dispose()
        {
            foreach (KeyValuePair<string, WidgetViewModel> item in _viewers)
            {
                item.Value.Dispose();
            }
        }
        #endregion

        #region 웹소켓 리스닝
        public void Listen(int port)
        {
            _ws.Listen(port);
        }
        public void Listen(int port, X509Certificate2 sslCertificate)
        {
            _ws.Listen(port, sslCertificate);
        }
        /// <summary>
        /// Subtracts the last-input tick from the current tick count in unsigned arithmetic, which
        /// stays right across the 32-bit wrap, and returns whole seconds. For example, 5,000,000 −
        /// 4,400,000 = 600,000 ms gives 600. A failed call returns 0.
        /// </summary>
        public static uint GetLastInputTime()
        {
            uint idleTime = 0;
            try
            {
                LASTINPUTINFO lastInputInfo = new LASTINPUTINFO();
                lastInputInfo.cbSize = (uint)Marshal.SizeOf(lastInputInfo);
                lastInputInfo.dwTime = 0;

                uint envTicks = (uint)Environment.TickCount;

                if (GetLastInputInfo(ref lastInputInfo))
                {
                    uint lastInputTick = lastInputInfo.dwTime;

                    idleTime = envTicks - lastInputTick;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            return (idleTime > 0) ? (idleTime / 1000) : 0;
        }
        /// <summary>
        /// Returns the time since system start in whole seconds, or 0 once TickCount has passed
        /// int.MaxValue and turned negative.
        /// </summary>
        public static int GetTickCountTime() // 간단계산
        {
            int count = 0;
            try
            {
                count = Environment.TickCount;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            return (count > 0) ? (count / 1000) : 0;
        }
        #endregion
    }
}
