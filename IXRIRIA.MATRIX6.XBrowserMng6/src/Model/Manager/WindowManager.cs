/*
 * Keeps the ViewerWindow instances for one WidgetViewModel: the main window built in the
 * constructor, plus further windows looked up or added by code string. It tracks the active
 * window, and setting it through ActiveWindow removes an always-on-top style and prepares the
 * Excel position. AddWindow creates windows on the active window's dispatcher thread and blocks
 * the caller until that is done, then starts a license check on a separate thread. ReadSkinXml
 * downloads the skin XML synchronously and loads its named sections into a window. Popup
 * notifications from every managed window are re-raised through PopupOpendEvent, with the view
 * model as sender.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Threading;
using System.Windows;

using IXRIRIA.MATRIX6.XBrowserMng6.UI;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.ZENRELIO.Core.Shell;
using IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using System.Diagnostics;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using System.Windows.Threading;
using IXRIRIA.ZENRELIO.Core.Data;
using System.Text;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Model.Manager
{
    public class WindowManager : IDisposable
    {

        /// <summary>
        /// Extended window style bit that marks a window as always on top; it is tested against
        /// GWL_EXSTYLE below.
        /// </summary>
        protected const uint WS_EX_TOPMOST = 0x00000008;
        protected WidgetViewModel _vm;
        /// <summary>
        /// Includes the main window, so WindowCount and GetWindow also cover it.
        /// </summary>
        protected List<ViewerWindow> _windows;
        protected ViewerWindow _mainWindow;
        protected ViewerWindow _activeWindow;

        public virtual ViewerWindow ActiveWindow
        {
            get
            {
                // Falls back to the main window whenever no active window is set, including after
                // AddWindow stores a null window.
                if (_activeWindow == null) _activeWindow = _mainWindow;
                return _activeWindow;
            }
            set
            {
                try
                {
                    if (_activeWindow != value)
                        _activeWindow = value;

                    IntPtr hWnd = value.hWndXL;
                    long exStyle = WinAPI.GetWindowLong(hWnd, WinAPI.GWL_EXSTYLE);
                    // The hWndInsertAfter value -2 is the Win32 HWND_NOTOPMOST value, so the
                    // window loses always-on-top, while the move and resize flags leave its bounds
                    // unchanged.
                    if (0 < (exStyle & WS_EX_TOPMOST))
                        WinAPI.SetWindowPos(hWnd, new IntPtr(-2), 0, 0, 0, 0, WinAPI.SetWindowPosFlags.IgnoreMove | WinAPI.SetWindowPosFlags.IgnoreResize);

                    // Only when the window has no owner (GWL_HWNDPARENT reads zero) is the
                    // Excel window position prepared for opening.
                    if (WinAPI.GetWindowLong(hWnd, WinAPI.GWL_HWNDPARENT) == 0)
                    {
                        if (_activeWindow != null && _activeWindow.SelectMainContent.ViewModel.XLModule != null)
                            IXRIRIA.MATRIX6.DesignerModule.Helper.XLPositionHelper.PrepareOpen(_vm.Property, _activeWindow.SelectMainContent.ViewModel.XLModule.ExcelApp);
                    }
                }
                catch (Exception ex) { MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString()); }
            }
        }
        /// <summary>
        /// Counts every managed window, the main window included.
        /// </summary>
        public int WindowCount
        {
            get { return _windows.Count; }
        }

        public ViewerWindow MainWindow { get { return _mainWindow; } }

        /// <summary>
        /// Leaves every field null. WindowCount, GetWindow and the other members that use _windows
        /// or _vm need the view-model constructor.
        /// </summary>
        public WindowManager()
        {
        }

        public delegate void PropertyChangedEventHandler(WidgetViewModel sender, ShellItem e);
        public event PropertyChangedEventHandler PopupOpendEvent = null;

        /// <summary>
        /// Builds the main window, subscribes to its popup event, registers it and activates it,
        /// then applies the skin. A failure part way is logged, and the manager is left with
        /// whatever steps had completed.
        /// </summary>
        public WindowManager(WidgetViewModel vm)
        {
            try
            {
                MTXTrace.WritePerfLog("XBrowserMng6", vm.Property.Token, "#WindowManager_CREATE_START#:{0}", vm.Property.Token);
                _vm = vm;
                _windows = new List<ViewerWindow>();

                MTXTrace.WritePerfLog("XBrowserMng6", vm.Property.Token, "#WindowManager:ViewerWindow_START#:{0}", vm.Property.Token);
                _mainWindow = new ViewerWindow(vm);
                MTXTrace.WritePerfLog("XBrowserMng6", vm.Property.Token, "#WindowManager:ViewerWindow_END#:{0}", vm.Property.Token);
                MTXTrace.WritePerfLog("XBrowserMng6", vm.Property.Token, "#WindowManager:WindowsAdd_START#:{0}", vm.Property.Token);
                _mainWindow.PopupOpendEvent += new ViewerWindow.PropertyChangedEventHandler(Viewer_PopupOpendEvent);
                _windows.Add(_mainWindow);

                // Uses the setter rather than the field, so the main window also gets the topmost
                // removal and Excel position preparation.
                ActiveWindow = _mainWindow;
                MTXTrace.WritePerfLog("XBrowserMng6", vm.Property.Token, "#WindowManager:WindowsAdd_END#:{0}", vm.Property.Token);
                MTXTrace.WritePerfLog("XBrowserMng6", vm.Property.Token, "#WindowManager:ReadSkinXml_START#:{0}", vm.Property.Token);
                ReadSkinXml(_mainWindow);

                MTXTrace.WritePerfLog("XBrowserMng6", vm.Property.Token, "#WindowManager:ReadSkinXml_END#:{0}", vm.Property.Token);
            }
            catch (Exception ex) { MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString()); }
            MTXTrace.WritePerfLog("XBrowserMng6", vm.Property.Token, "#WindowManager_CREATE_END#:{0}", vm.Property.Token);
        }
        public void SetMainWindow()
        {
            SetActiveWindow(_mainWindow);
        }
        /// <summary>
        /// An unknown code throws inside the try and is only logged, so the active window stays
        /// unchanged.
        /// </summary>
        public void SetActiveWindow(string code)
        {
            try
            {
                //** 코드값으로 해당 체와 연결함 **//
                ViewerWindow wnd = GetWindow(code);
                if (wnd != null)
                {
                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Info, string.Format("SetActiveWindow {0}", wnd.SelectMainContent.BookInfo.Name));
                    SetActiveWindow(wnd);
                }
                else
                {
                    throw new Exception(string.Format("WindowNot found {0}",code));
                }
            }
            catch (Exception ex) { MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString()); }
        }
        /// <summary>
        /// Does nothing while the window's model is running. Otherwise the Excel window is
        /// activated only when Excel's active window index differs from the window's own index.
        /// </summary>
        public virtual void SetActiveWindow(ViewerWindow wnd)
        {
            try
            {
                if (wnd != null)
                {
                    if (wnd.Model.IsRunning) return;
                    ActiveWindow = wnd;
                    if (wnd.SelectMainContent.ViewModel.XLWindow != null && wnd.SelectMainContent.ViewModel.XLModule.ExcelApp.ActiveWindow != null)
                    {
                        if (wnd.SelectMainContent.ViewModel.XLModule.ExcelApp.ActiveWindow.Index != wnd.SelectMainContent.ViewModel.XLWindow.Index)
                            wnd.SelectMainContent.ViewModel.XLWindow.Activate();
                    }
                }
            }
            catch (Exception ex) { MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString()); }
        }

        /// <summary>
        /// Linear search that returns the first window whose Code matches, or null when none does.
        /// </summary>
        public virtual ViewerWindow GetWindow(string code)
        {
            ViewerWindow viewerWindow = null;
            try
            {
                foreach (ViewerWindow wnd in _windows)
                {
                    if (wnd.Code == code)
                    {
                        viewerWindow = wnd;
                        break;
                    }
                }
            }
            catch (Exception ex) { MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString()); }
            return viewerWindow;
        }
        /// <summary>
        /// Blocks on evt until the dispatcher delegate has run, so it must not be called on that
        /// dispatcher's own thread. An existing window with the same code is reused instead of
        /// duplicated.
        /// </summary>
        public virtual ViewerWindow AddWindow(string code)
        {
            ViewerWindow window = null;
            System.Threading.AutoResetEvent evt = new System.Threading.AutoResetEvent(false);
            ActiveWindow.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    window = GetWindow(code);
                    if (window == null)
                    {
                        window = new ViewerWindow(_vm) { Code = code };
                        window.PopupOpendEvent += new ViewerWindow.PropertyChangedEventHandler(Viewer_PopupOpendEvent);
                        _windows.Add(window);
                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Trace, "AddWindow:ReadSkinXml Call Before!");
                        ReadSkinXml(window);
                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Trace, "AddWindow:ReadSkinXml Call After!");
                    }
                }
                catch (Exception ex) { MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString()); }
                finally
                {
                    evt.Set();
                }
            }));

            evt.WaitOne();
            // Assigns the field directly, so the ActiveWindow setter's topmost and PrepareOpen
            // steps do not run. The license check below is also started for a reused window.
            _activeWindow = window; // 해당 책 윈도우

            //** 라이센스 체크는 시간이 오래걸림 - 쓰레드 태움 **//
            Thread thd = null;
            try
            {
                // The thread is not joined, so AddWindow returns before the license check
                // finishes. Errors inside the check are logged.
                thd = new Thread(new ThreadStart(delegate ()
                {
                    try
                    {
                        _vm.LicenseCheck(window);
                    }
                    catch (Exception ex) { MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString()); }
                }));
                thd.Start();
            }
            catch (Exception ex) { MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString()); }
            return window;
        }
        /// <summary>
        /// Needs _vm; an empty SkinUrl gives the window its default controls without any download.
        /// </summary>
        public void ReadSkinXml(ViewerWindow window)
        {
            try
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Trace, "ReadSkinXml Start!");
                if (string.IsNullOrEmpty(_vm.Property.SkinUrl))
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Trace, "ReadSkinXml _vm.Property.SkinUrl Empty!");
                    window.SetDefaultControl();
                    return;
                }

                // The download fills ms. The completion handler rewinds the stream only on an OK
                // status, and it always releases the wait.
                DataSourceBase conn = _vm.Property.GetConnection("");
                MemoryStream ms = new MemoryStream();
                System.Threading.AutoResetEvent evt = new System.Threading.AutoResetEvent(false);
                conn.ExecuteCompleted += new EventHandler<RequestArgs>((object s, RequestArgs e) =>
                {
                    try
                    {
                        if (e.Status.Code == IXRIRIA.ZENRELIO.Core.enErrorCode.OK)
                        {
                            ms.Seek(0, SeekOrigin.Begin);
                        }
                    }
                    catch (Exception ex) { MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString()); }
                    finally
                    {
                        evt.Set();
                    }
                });
                string url = _vm.Property.SkinUrl;
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Trace, string.Format("ReadSkinXml:URL : {0}", url));
                // A relative skin path is joined to BaseURL after its leading slashes are trimmed;
                // for example, base "B" and "/skin.xml" give "B/skin.xml". Any URL beginning with
                // "http", in any case, is used as is.
                if (!url.StartsWith("http", StringComparison.InvariantCultureIgnoreCase))
                    url = string.Format("{0}/{1}", _vm.Property.BaseURL, url.TrimStart(new char[] { '/' }));
                conn.DownloadFile(url, ms, this);

                // Waits here until the completion handler has run, whatever the status.
                evt.WaitOne();

                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Trace, string.Format("ReadSkinXml: XML : {0}", Encoding.Default.GetString(ms.GetBuffer())));

                // An empty download falls back to default controls, the same as an empty SkinUrl.
                if (ms.Length > 0)
                {
                    XmlDocument xml = new XmlDocument();
                    // With no resolver set, external entities and DTDs referenced by the
                    // downloaded XML are not fetched.
                    xml.XmlResolver = null;
                    xml.Load(ms);
                    XmlNodeList node = xml.GetElementsByTagName("Type");
                    bool leftVisible = false;
                    bool titleLeftVisible = false;
                    // Each Type element is matched on its Name attribute, and names not listed are
                    // ignored. An element without Name throws, and the outer catch then skips the
                    // SetDefaultControl call below.
                    foreach (XmlNode item in node)
                    {
                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Trace, string.Format("ReadSkinXml: Name : {0}, InnerText : {1}", item.Attributes["Name"].Value, item.InnerText));
                        if (item.Attributes["Name"].Value == "Header" && !string.IsNullOrEmpty(item.InnerText))
                        {
                            window.MainHeader.LoadXml(item.InnerText);
                        }
                        if (item.Attributes["Name"].Value == "LeftArea" && !string.IsNullOrEmpty(item.InnerText))
                        {
                            window.LeftContainer.LoadXml(item.InnerText);
                            leftVisible = true;
                        }
                        if (item.Attributes["Name"].Value == "TitleMenu" && !string.IsNullOrEmpty(item.InnerText))
                        {
                            window.SelectMainContent.TitleMenuContainer.LoadXml(item.InnerText);
                            titleLeftVisible = true;
                        }
                        if (item.Attributes["Name"].Value == "TitleLeft" && !string.IsNullOrEmpty(item.InnerText))
                        {
                            window.LoadTitleLeftXml(item.InnerText);
                            leftVisible = true;
                        }
                        if (item.Attributes["Name"].Value == "TitleRight" && !string.IsNullOrEmpty(item.InnerText))
                        {
                            window.LoadTitleRigthXml(item.InnerText);
                        }
                        if (item.Attributes["Name"].Value == "Resource" && !string.IsNullOrEmpty(item.InnerText))
                        {
                            window.ResourceSkinXmlLoad(item.InnerText);
                        }
                    }

                    // The left area is shown when LeftArea or TitleLeft had content, and the
                    // title-left area when TitleMenu had content.
                    window.SetDefaultControl(leftVisible, titleLeftVisible);
                }
                else
                {
                    window.SetDefaultControl();
                }
            }
            catch (Exception ex) { MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString()); }
        }
        /// <summary>
        /// The main window is never closed this way. Other windows leave the list at once, while
        /// their close is queued on the dispatcher.
        /// </summary>
        public virtual void CloseWindow(ViewerWindow wnd)
        {
            try
            {
                if (wnd != _mainWindow)
                {
                    _windows.Remove(wnd);

                    ActiveWindow.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            wnd.Disposed = true;
                            wnd.Close();
                        }
                        catch (Exception ex) { MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString()); }
                    }));
                }
            }
            catch (Exception ex) { MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString()); }
        }

        /// <summary>
        /// The main window is also in _windows, so it is marked and closed inside the loop as well
        /// as after it. An exception at any window stops the remaining closes and is logged.
        /// </summary>
        public void Dispose()
        {
            try
            {
                foreach (ViewerWindow wnd in _windows)
                {
                    wnd.Disposed = true;
                    wnd.Close();
                }

                _mainWindow.Disposed = true;
                _mainWindow.Close();
            }
            catch (Exception ex) { MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString()); }
        }

        /// <summary>
        /// Re-raises a window's popup with the view model as sender in place of the window.
        /// </summary>
        protected void Viewer_PopupOpendEvent(object sender, ShellItem e)
        {
            if (PopupOpendEvent != null)
                PopupOpendEvent(_vm, e);
        }

        #region Helper Method
        /// <summary>
        /// Popup 윈도우 새로 오픈
        /// </summary>
        /// <param name="item"></param>
        public void OpenPopup(ShellItem item)
        {
            try
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Trace, "OpenPopup start");
                // The popup gets its own copy of the active window's property. New items start a
                // separate process in X_PROPERTY popup mode, and other items go to the overridable
                // overload.
                RFBArgument arg = RFBArgument.GetRFBArgument(item);
                arg.Property = new MatrixProperty();
                MatrixProperty.CopyValue(_vm.ActiveWindow.SelectMainContent.ViewModel.Property, arg.Property);
                //** Popup창으로 넘어가므로 X프로퍼티로 변경 **//
                if (item.IsNew)
                {
                    arg.Property.AppInfo.ServiceType = enServiceType.X_PROPERTY;
                    arg.Property.InitUrl = item.Code;
                    arg.Property.FixParam = arg.Param6;
                    arg.Property.UsePortalMenu = false;
                    arg.Property.IsPopUpMode = true;
                    // Tells the new popup process which process opened it.
                    arg.Property.ParentPID = Process.GetCurrentProcess().Id;
                    arg.Tag = "";
                    ServiceViewModel.NewProcessPopup(arg);
                }
                else
                    OpenPopup(arg);
            }
            catch (Exception ex) { MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString()); }
        }


        /// <summary>
        /// Has no behavior in this class; the non-new popup path from OpenPopup(ShellItem) does
        /// nothing unless a subclass overrides this.
        /// </summary>
        public virtual void OpenPopup(IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket.RFBArgument arg){}

        #endregion

    }
}
