/*
 * Base window that loads a plugin window by assembly and type name and talks to it through window
 * messages. Subclasses set _assemblyName and _pluginName in their constructors, because the plugin
 * is loaded in OnSourceInitialized once this window has a handle. That handle goes into the plugin
 * model so the plugin can send WM_COPYDATA strings back, which reach the overridable
 * ExecuteCommand on the UI thread. Closing disposes the plugin and raises OnDisposed.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Runtime.InteropServices;

using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Plugin;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.ZENRELIO.Core.Util;

#endregion

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// WndPluginHostBase
    /// </summary>
    public partial class WndPluginHostBase : Window
    {
        //variable
        protected IPluginPopup _plugin;
        /// <summary>
        /// Created by the parameterless constructor and filled in by subclasses before the plugin
        /// is loaded with it.
        /// </summary>
        protected PluginModel _pluginModel;   //for plugin host 
        protected MatrixProperty _property = null;

        protected string _pluginName;
        protected string _assemblyName;

        public delegate void OnDispsedEventHandler();
        public event OnDispsedEventHandler OnDisposed = null;

        public virtual string WindowTitle
        {
            get { return ""; }
        }

        public WndPluginHostBase()
        {
            InitializeComponent();
            _pluginModel = new PluginModel();
        }

        public WndPluginHostBase(MatrixProperty property) : this()
        {
            _property = property;
            _pluginModel.Property = _property;
            // The SSO token is requested here with the base URL and user code, so it is already in
            // the shared property before the plugin loads.
            _property.Token = IXRIRIA.MATRIX6.DesignerModule.Common.Util.GetSSOToken(_property.BaseURL, _property.UserCode, "");
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            try
            {
                base.OnSourceInitialized(e);
                var source = PresentationSource.FromVisual(this) as HwndSource;
                // The hook is this window's own, so a WM_COPYDATA sent to this window's handle
                // runs this window's ExecuteCommand, whatever host window was opened after it.
                if (source != null)
                {
                    source.AddHook(WndProc);
                }
                PluginHostProxy _pluginhostproxy = new PluginHostProxy { Is64Bit = false };
                _pluginModel.HostHandle = source.Handle.ToInt32();
                _plugin = _pluginhostproxy.LoadPlugin(_assemblyName, _pluginName, _pluginModel);
                this.DataContext = _plugin;
                this.Focus();

                uint extendedStyle = WinAPI.GetWindowLong(source.Handle, WinAPI.GWL_EXSTYLE);
                // Clears this one bit and keeps every other extended style bit.
                extendedStyle &= ~0x00020000u;
                WinAPI.SetWindowLong(source.Handle, WinAPI.GWL_EXSTYLE, extendedStyle);

                var r = new WinAPI.Win32Rect();
                WinAPI.GetWindowRect((System.IntPtr)_pluginModel.HostHandle, ref r);
                // Puts the cursor 10 pixels inside the window's top-left corner; a window at
                // 100,200 gives 110,210.
                WinAPI.SetCursorPos(r.Left + 10, r.Top + 10);

                if (_property.UseAddin)
                    WinAPI.SetWindowLong(source.Handle, WinAPI.GWL_HWNDPARENT, (uint)(int)new WindowInteropHelper(this).Owner);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.error, ex.ToString());
            }
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                WinAPI.WindowMessage wm = (WinAPI.WindowMessage)msg;
                UInt64 message = (UInt64)wParam.ToInt64();

                switch (wm)
                {
                    case WinAPI.WindowMessage.WM_COPYDATA:
                        var cds = (WinAPI.COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(WinAPI.COPYDATASTRUCT));
                        // cbData counts bytes, so dividing by the two-byte char size gives the
                        // character count; 20 bytes gives 10 characters.
                        string strCmd = cds.lpData.Substring(0, (int)cds.cbData / sizeof(Char));
                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.infoTest, strCmd);

                        // Queued rather than run inline, so the message handler returns at once
                        // and the command runs later on this window's dispatcher.
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            ExecuteCommand(strCmd);
                        }));
                        break;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.error, ex.ToString());
            }
            // handled is never set, so WPF continues its own handling of every message,
            // WM_COPYDATA included.
            return IntPtr.Zero;
        }

        #region Internal Command

        protected virtual void ExecuteCommand(string cmd)
        {

        }        
        #endregion


        /// <summary>
        /// The plugin is disposed before OnDisposed is raised; any exception is dropped so closing
        /// is not blocked.
        /// </summary>
        public virtual void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (_plugin != null)
                    _plugin.Dispose();

                if (_property.UseAddin) //switch to add-in window
                    WinAPI.SetForegroundWindow(new WindowInteropHelper(this).Owner.ToInt32());              

                if (OnDisposed != null)
                    OnDisposed();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Outside add-in mode the window stays on top while active and gives this up when
        /// deactivated.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            if (_property.UseAddin)
                return;

            //split screen
            Topmost = true;
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
            if (_property.UseAddin)
                return;

            //split screen
            Topmost = false;
        }
    }
}
