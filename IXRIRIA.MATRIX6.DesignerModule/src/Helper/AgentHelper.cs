/*
 * Supplies an Excel Application for the Matrix module. The Excel either comes from the agent
 * process's pool or is created fresh through COM. The constructor binds to the agent's running
 * object and its Pool when the agent is enabled outside designer mode. If that fails, it sends a
 * start request to the agent service over a WebSocket and retries once. GetObject tries the pool
 * keyed by BaseURL and otherwise creates Excel, then sizes the window and connects and initialises
 * the add-in module through GetXLModule. Dispose either hands the pool item back through PutObject
 * or closes the Excel that GetObject created.
 */
using System;
using System.Threading;
using Microsoft.Office.Interop.Excel;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using Newtonsoft.Json.Linq;

namespace IXRIRIA.MATRIX6.DesignerModule.Helper
{
    /// <summary>
    /// One helper holds at most one Excel instance. Dispose relies on the state the constructor and
    /// GetObject leave: _property, whether the pool was used, and which Excel was created.
    /// </summary>
    public class AgentHelper : IDisposable
    {
        /// <summary>
        /// The agent's running COM object from GetActiveObject; it stays null when the agent is not
        /// used or cannot be reached.
        /// </summary>
        private object _agentApp = null;
        /// <summary>
        /// The item taken from the pool in GetObject. PutObject returns it by its Cookie and then
        /// clears it.
        /// </summary>
        private object _poolItem = null;
        /// <summary>
        /// The agent's Pool; while it is null, GetObject skips the pool and creates its own Excel.
        /// </summary>
        private object _pool = null;
        private MatrixProperty _property = null;
        /// <summary>
        /// True only after GetObject received a non-null AppObject from a pool item. Dispose uses
        /// it to choose between returning the item and quitting Excel.
        /// </summary>
        private bool _isUseAgent = false;
        /// <summary>
        /// Excel that did not come from the pool; only this instance is quit by Dispose.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Application _xlapp = null;
        /// <summary>
        /// IUnknown pointer carrying two extra COM references taken in GetObject; Dispose releases
        /// both and resets it to zero.
        /// </summary>
        private System.IntPtr _xlUnknown = System.IntPtr.Zero;

        public bool IsUseAgent { get { return _isUseAgent; } }

        /// <summary>
        /// The agent lookup runs only when IsDesignerMode is false and EnableAgent is true;
        /// otherwise _pool stays null and GetObject always creates Excel itself.
        /// </summary>
        public AgentHelper(ref MatrixProperty property)
        {
            System.Action action = null;
            try
            {
                // Wrapped in a delegate so the same lookup can be repeated in the catch after the
                // agent start request.
                action = new System.Action(() =>
                    {
                        // GetActiveObject throws when nothing is registered under this ProgID,
                        // which sends control to the catch below.
                        _agentApp = System.Runtime.InteropServices.Marshal.GetActiveObject("IXRIRIA.MATRIX6.Agent.Application");
                        if (_agentApp != null)
                        {
                            _pool = InvokeHelper.GetPropertyValue(_agentApp, "Pool");
                        }
                    });

                _property = property;
                if (_property.IsDesignerMode == false && _property.EnableAgent == true)
                {
                    MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Debug, "AgentPool GetObject Start");                    
                    action();
                }
            }
            catch (System.Exception ex)
            {
                MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Fatal, string.Format("AgentPool Fail {0}", ex.ToString()));

                MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Fatal, "Agent down, restart request send");
                // Sends the start command and waits up to 3000 ms before the single retry; a
                // second failure is swallowed, leaving _pool null so GetObject falls back to
                // creating Excel.
                StartAgentApplication(3000);
                try
                {
                    action();
                }
                catch (System.Exception)
                { }
            }
        }

        #region IDisposable 멤버

        /// <summary>
        /// A pooled Excel belongs to the agent, so only its item is returned and Excel stays open.
        /// Otherwise events and alerts are turned off, every workbook is closed unsaved, Excel
        /// quits and the wrapper is released. Exceptions there are swallowed so the finally block
        /// still drops the IUnknown references.
        /// </summary>
        public void Dispose()
        {
            if (IsUseAgent)
            {
                PutObject();
                return;
            }
            try
            {
                try
                {
                    _xlapp.EnableEvents = false;
                    _xlapp.DisplayAlerts = false;
                    _xlapp.Visible = false;
                    // Undoes the taskbar hiding that GetObject applies to non-SDI instances
                    // outside designer mode.
                    if (!_property.AppInfo.IsSDIVersion()) _xlapp.ShowWindowsInTaskbar = true;
                    foreach (Microsoft.Office.Interop.Excel.Workbook xlbook in _xlapp.Workbooks)
                    {
                        xlbook.Close(false);
                    }
                    _xlapp.Quit();
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(_xlapp);
                }
                catch
                { }
            }
            finally
            {
                // The two Release calls match GetIUnknownForObject plus AddRef in GetObject.
                // Resetting the pointer makes a repeated Dispose skip this block.
                if (_xlUnknown != System.IntPtr.Zero)
                {
                    System.Runtime.InteropServices.Marshal.Release(_xlUnknown);
                    System.Runtime.InteropServices.Marshal.Release(_xlUnknown);
                    _xlUnknown = System.IntPtr.Zero;
                }
                
            }
        }

        /// <summary>
        /// Returns the Excel in use, or null if none could be obtained or created. vm receives the
        /// module's ViewModel and xlmodule the add-in object. Errors are logged, not thrown.
        /// </summary>
        public Microsoft.Office.Interop.Excel.Application GetObject(ref object vm, ref object xlmodule)
        {
            Microsoft.Office.Interop.Excel.Application xlapp = null;

            try
            {
                // Reset first so that a failed pool attempt leaves the helper in create-own-Excel
                // mode.
                _isUseAgent = false;


                if (_pool != null)
                {
                    _poolItem = InvokeHelper.InvokeMethod(_pool, "GetObjectFromKey", new object[] { _property.BaseURL });
                    if (_poolItem != null)
                    {
                        xlapp = (Microsoft.Office.Interop.Excel.Application)InvokeHelper.GetPropertyValue(_poolItem, "AppObject");

                        // An item without an AppObject is returned at once so the pool gets it
                        // back.
                        if (xlapp == null)
                        {
                            PutObject();
                        }
                        else
                        {
                            _isUseAgent = true;
                            // Stamps the item with this BaseURL, which is also the key
                            // GetObjectFromKey was asked for.
                            InvokeHelper.SetPropertyValue(_poolItem, "Key", _property.BaseURL);
                            MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Debug, "AgentPool GetObject Success");
                        }
                    }
                    else
                    {
                        MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Fatal, "AgentPool GetObject Fail");
                    }
                }
                MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Debug, "AgentPool GetObject End");
            }
            catch (System.Exception ex)
            {
                MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Fatal, string.Format("AgentPool Fail {0}", ex.ToString()));
            }

            // Becomes true only for pooled Excel whose add-in already reports a window handle
            // above zero. In that case full initialisation is skipped and only the ViewModel and
            // property are refreshed.
            bool isExcelMainWindowSet = false;
            BelveLiaProperty p = null;


            try
            {
                // No usable pooled Excel, so a new instance is created through its ProgID.
                if (xlapp == null)
                {
                    Type xlType = null;
                    try
                    {
                        xlType = Type.GetTypeFromProgID("Excel.Application");

                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Debug, "#EXCEL_CREATE_START#");
                    xlapp = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(xlType);
                    MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Debug, "#EXCEL_CREATE_END#");
                    // Both GetIUnknownForObject and AddRef raise the COM reference count. The
                    // pointer is kept so that Dispose releases both references.
                    _xlUnknown = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(xlapp);
                    System.Runtime.InteropServices.Marshal.AddRef(_xlUnknown);
                    _xlapp = xlapp;
                }
                else
                {
                    // For pooled Excel the module is fetched early; its Property, returned through
                    // p, tells whether the module was already set up.
                    xlmodule = GetXLModule(xlapp, ref p);

                    if (0 < p.AppInfo.hWnd) isExcelMainWindowSet = true;
                }



                MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Debug, "#EXCEL_ENV_SET_START#");
                // Outside designer mode the window is maximised. In designer mode it is maximised
                // for non-SDI Excel, normal for SDI, and maximised when narrower or shorter than
                // 200. The designer block below then overrides this with a normal window.
                if (_property.IsDesignerMode == false)
                {
                    MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Debug, "#EXCEL_WindowState_SET_START#");
                    if (xlapp.WindowState != XlWindowState.xlMaximized) xlapp.WindowState = XlWindowState.xlMaximized;
                }
                else
                {
                    if (_property.AppInfo.IsSDIVersion() == false)
                    {
                        if (xlapp.WindowState != XlWindowState.xlMaximized) xlapp.WindowState = XlWindowState.xlMaximized;
                    }
                    else
                    {
                        if (xlapp.WindowState != XlWindowState.xlNormal) xlapp.WindowState = XlWindowState.xlNormal;
                    }

                    if (xlapp.Width < 200 || xlapp.Height < 200) xlapp.WindowState = XlWindowState.xlMaximized;
                }

                bool visible = false;

                if (_property.IsDesignerMode == true)
                {
                    visible = false;

                    // Example: a 1920×1040 working area with GetDPBelveLia returning 1.25 gives
                    // 1920/1.25×0.75 = 1152 wide and 1040/1.25×0.75 = 624 high, placed at 0,0.
                    float dpimat = ScreenInfo.GetDPBelveLia();

                    System.Drawing.Size clientscreensize = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Size;
                    double width = (double)clientscreensize.Width / dpimat * 0.75;
                    double height = (double)clientscreensize.Height / dpimat * 0.75;

                    xlapp.WindowState = XlWindowState.xlNormal;
                    // The size is applied only if Excel actually accepted the normal state.
                    if (xlapp.WindowState == XlWindowState.xlNormal)
                    {
                        xlapp.Width = width;
                        xlapp.Height = height;
                        xlapp.Left = 0;
                        xlapp.Top = 0;
                    }
                }

                // visible is false on every path here, so Excel stays hidden at this point.
                xlapp.Visible = visible;


                // The Version string is parsed with the invariant culture and truncated, for
                // example "16.0" becomes 16.
                _property.AppInfo.Version = (int)Convert.ToDouble(xlapp.Version, System.Globalization.CultureInfo.InvariantCulture);
                _property.AppInfo.hWnd = xlapp.Hwnd;
                _property.AppInfo.MatrixVersion = (int)enMatrixVersion.Version6;

                uint ProcessID = 0;
                // The process id is looked up from the main window handle just stored.
                WinAPI.GetWindowThreadProcessId((System.IntPtr)_property.AppInfo.hWnd, out ProcessID);

                _property.AppInfo.ProcessID = ProcessID;
                MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Debug, "#EXCEL_WindowState_SET_END#");


                // First-time setup runs in this order: window style, module-load flags,
                // SetProperty, InitExcelModule, ViewModel, SetExcelHook outside designer mode,
                // then OpenCommonModule.
                if (isExcelMainWindowSet == false)
                {
                    if (xlmodule == null) xlmodule = GetXLModule(xlapp, ref p);

                    if (xlmodule != null)
                    {
                        MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Debug, "#EXCEL_WS_EX_TOOLWINDOW_START#");
                        if ((_property.AppInfo.IsSDIVersion() == false) && _property.IsDesignerMode != true)
                        {
                            uint exs = WinAPI.GetWindowLong((System.IntPtr)_property.AppInfo.hWnd, WinAPI.GWL_EXSTYLE);
                            // Adding WS_EX_TOOLWINDOW keeps the window off the taskbar, and
                            // WS_EX_NOACTIVATE stops it from becoming active when clicked.
                            exs |= WinAPI.WS_EX_TOOLWINDOW | WinAPI.WS_EX_NOACTIVATE;
                            WinAPI.SetWindowLong((System.IntPtr)_property.AppInfo.hWnd, WinAPI.GWL_EXSTYLE, exs);
                            xlapp.Visible = false;
                            xlapp.ShowWindowsInTaskbar = false;
                        }

                        // The add-in's own load flags are copied into _property before SetProperty
                        // passes _property to the module.
                        _property.IsCommonModuleLoad = p.IsCommonModuleLoad;
                        _property.IsStyleModuleLoad = p.IsStyleModuleLoad;

                        MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Debug, "#EXCEL_WS_EX_TOOLWINDOW_END#");

                        InvokeHelper.InvokeMethod(xlmodule, "SetProperty", new object[] { 
                            _property
                        });

                        MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Debug, "#InitExcelModule_START#");
                        InvokeHelper.InvokeMethod(xlmodule, "InitExcelModule");
                        MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Debug, "#InitExcelModule_END#");

                        vm = InvokeHelper.GetPropertyValue(xlmodule, "ViewModel");

                        if (_property.IsDesignerMode != true) InvokeHelper.InvokeMethod(xlmodule, "SetExcelHook");


                        MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Debug, "#OpenCommonModule_START#");
                        // OpenCommonModule runs only when the AbilityToEditCommonUtility bit of
                        // DisableFeature is clear.
                        if ((_property.DisableFeature & (int)enDisableFeature.AbilityToEditCommonUtility) == 0)
                            InvokeHelper.InvokeMethod(xlmodule, "OpenCommonModule", new object[] { 1, ""});
                        MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Debug, "#OpenCommonModule_END#");
                    }
                }
                else
                {
                    // The module was already initialised, so only the view model and the shared
                    // property are refreshed.
                    vm = InvokeHelper.GetPropertyValue(xlmodule, "ViewModel");

                    _property.IsCommonModuleLoad = p.IsCommonModuleLoad;
                    _property.IsStyleModuleLoad = p.IsStyleModuleLoad;

                    InvokeHelper.InvokeMethod(xlmodule, "SetProperty", new object[] { 
                        _property
                    });
                }             

                // Pooled Excel is never stored in _xlapp, so Dispose will not quit it.
                if (_isUseAgent == false) _xlapp = xlapp;
                MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Debug, "#EXCEL_ENV_SET_END#");
            }
            catch (System.Exception ex)
            {
                MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Fatal, string.Format("GetObject {0}", ex.ToString()));
            }

            return xlapp;
        }
        

        /// <summary>
        /// Looks up the add-in named MATRIX_EXCEL_ADDIN_NAME up to 5 times, 500 ms apart; a lookup
        /// exception is rethrown as "not installed". After connecting it if needed, it polls the
        /// add-in's Object up to 20 times at 500 ms, about 10 s in all. property is set only when
        /// Object was obtained; otherwise it is left unchanged and null is returned.
        /// </summary>
        public static object GetXLModule(Microsoft.Office.Interop.Excel.Application xlapp, ref BelveLiaProperty property)
        {
            object retObj = null;
            object addin = null;
            object xlm = null;

            MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Debug, "#GetXLModule_START#");
            xlm = InvokeHelper.GetPropertyValue(xlapp, "COMAddIns");
            MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Trace, "GetMatrixModule Ready - 4");
            for (int i = 0; i < 5; ++i)
            {
                try
                {
                    addin = InvokeHelper.InvokeMethod(xlm, "item", new object[] { MTXCoreConstants.MATRIX_EXCEL_ADDIN_NAME });
                    MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Trace, "GetMatrixModule Ready - 5");
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Fatal, ex.ToString());
                    throw new Exception(string.Format("{0} is not installed", MTXCoreConstants.MATRIX_EXCEL_ADDIN_NAME));
                }

                if (addin != null) break;
                Thread.Sleep(500);
            }


            if (addin != null)
            {
                // The cast assumes Connect yields a bool.
                bool isConnected = (bool)InvokeHelper.GetPropertyValue(addin, "Connect");
                if (isConnected == false) InvokeHelper.SetPropertyValue(addin, "Connect", true);

                for (int i = 0; i < 20; ++i)
                {
                    try
                    {
                        retObj = InvokeHelper.GetPropertyValue(addin, "Object");
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Fatal, ex.ToString());
                    }
                    if (retObj != null) break;
                    Thread.Sleep(500);
                }
                MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Trace, "GetMatrixModule Ready - 6");
            }

            if (retObj != null) property = (BelveLiaProperty)InvokeHelper.GetPropertyValue(retObj, "Property");

            MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Debug, "#GetXLModule_END#");

            return retObj;
        }


        /// <summary>
        /// Hands the item back to the pool through its Cookie. The finally block clears _poolItem
        /// even when that fails, so a second call does nothing. Errors are logged.
        /// </summary>
        public void PutObject()
        {
            try
            {
                if (_poolItem != null)
                {
                    int cookie = (int)InvokeHelper.GetPropertyValue(_poolItem, "Cookie");
                    InvokeHelper.InvokeMethod(_pool, "PutObjectCookie", new object[] { cookie });
                }
            }
            catch (System.Exception ex)
            {
                MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Fatal, ex.ToString());
            }
            finally
            {
                _poolItem = null;
            }
        }

        /// <summary>
        /// Opens a WebSocket to the agent service and, once the connection opens, sends a
        /// StartAgent command carrying this assembly's folder name. The reply handler logs the
        /// text, disposes the client and sets evt if it exists. When waitms is above zero, the
        /// method then waits up to waitms ms on a new event; zero or a negative value skips the
        /// wait.
        /// </summary>
        public void StartAgentApplication(int waitms = 0)
        {
            AutoResetEvent evt = null;
            try
            {
                WebSocketLogger instanceLogger = new WebSocketLogger();
                string wsurl = "ws://127.0.0.1:7801/cmd";
                using (AgentServiceWebSocketClient client = new AgentServiceWebSocketClient(true, instanceLogger))
                {
                    Uri uri = new Uri(wsurl);
                    client.TextFrame += (s, e) =>
                    {
                        MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Trace, string.Format("Service callback : {0}", e.Text));

                        AgentServiceWebSocketClient ssc = (AgentServiceWebSocketClient)s;
                        ssc.Dispose();

                        if (evt != null) evt.Set();
                    };
                    client.ConnectionOpened += (s, e) =>
                    {

                        JObject sendobj = new JObject();
                        sendobj.Add("Command", (int)AgentServiceCommand.AgentServiceCommandType.StartAgent);
                        sendobj.Add("Title", "");
                        sendobj.Add("Param", string.Format("{{\"param\":{0}}}", ""));
                        sendobj.Add("SessionID", "");
                        sendobj.Add("AppFolderName", MatrixProperty.AssemblyDirectoryName);



                        client.Send(sendobj.ToString());
                    };
                    client.OpenBlocking(uri);
                }
                if (0 < waitms)
                {
                    evt = new AutoResetEvent(false);
                    evt.WaitOne(waitms);
                }
            }
            catch (System.Exception ex)
            {
                MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.Fatal, ex.ToString());
            }
        }
        #endregion


    }

}
