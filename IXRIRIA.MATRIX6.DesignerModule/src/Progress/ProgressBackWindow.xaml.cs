/*
 * A dim, borderless backdrop window covers an owner window and carries a second progress window
 * centered on top of it. The constructor binds the view model and forwards a ProgressWindow's
 * cancel to it. ShowWindow, HideWindow, MinimizeProgress and CloseWindow act on both windows
 * together. Placement goes through SetCenterWindow: it reads the owner's screen rectangle through
 * the view model's OwnerHandle, converts device pixels to WPF units with the current DPI, and
 * centers the foreground window. The native handle is cached in _hwnd and reused to set or clear
 * the native owner.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Progress;
using System.Drawing;
using System.Windows.Interop;
using System.IO;


namespace IXRIRIA.MATRIX6.DesignerModule.Progress
{
    /// <summary>
    /// ProgressBackWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ProgressBackWindow : Window
    {
        #region private member
        /// <summary>
        /// Bound as DataContext; supplies OwnerHandle for placement and receives cancel requests.
        /// </summary>
        private ProgressWindowViewModel _viewModel = null;
        /// <summary>
        /// The foreground window that is moved, shown, hidden and closed along with this one; only
        /// the second constructor sets it.
        /// </summary>
        protected Window _wnd = null;
        #endregion

        public event EventHandler<EventArgs> OnCancel;

        public ProgressBackWindow()
        {
            InitializeComponent();
        }

        public ProgressBackWindow(ProgressWindowViewModel viewModel, Window wnd)
            : this()
        {
            try
            {
                this._viewModel = viewModel;
                this.DataContext = _viewModel;

                this.ShowInTaskbar = false;

                // WPF allows AllowsTransparency only with WindowStyle None, and only before the
                // window is shown, so both are set here in the constructor.
                this.AllowsTransparency = true;
                this.WindowStyle = System.Windows.WindowStyle.None;

                this.Opacity = 0.2;

                _wnd = wnd;

                // Cancel is wired only when the foreground window is a ProgressWindow; other
                // window types are kept but their cancel does not reach the view model.
                if (wnd is ProgressWindow)
                {
                    (wnd as ProgressWindow).OnCancel += (s, e) =>
                    {
                        _viewModel.RaiseOnCancel();
                    };
                }
            }

            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        
        /// <summary>
        /// Positions saved by MinimizeProgress(true) and restored by MinimizeProgress(false);
        /// restoring before any minimize moves both windows to left 0.
        /// </summary>
        private int prevLeft = 0;
        private int prevProgressLeft = 0;
        public void MinimizeProgress(bool minimize)
        { 
            if(_wnd != null) {
                // Both windows are parked far offscreen at left -10000 rather than minimized, so
                // they keep their size and ownership.
                if(minimize) {
                    prevLeft = (int)Left;
                    prevProgressLeft = (int)_wnd.Left;
                    Left = -10000;
                    _wnd.Left = -10000;
                }
                else {
                    Left = prevLeft;
                    _wnd.Left = prevProgressLeft;
                }
            }
        
        }


        #region public method
        /// <summary>
        /// 디바이트 스케일을 구하는 함수.
        /// </summary>
        /// <param name="visual"></param>
        /// <returns></returns>
        public static SizeF GetCurrentDpi(System.Windows.Media.Visual visual)
        {
            // Stays 0 x 0 when the visual has no presentation source yet, for example before the
            // window has a handle.
            SizeF res = new SizeF();

            try
            {
                PresentationSource source = PresentationSource.FromVisual(visual);

                if (source != null)
                {

                    // M11 is the horizontal device scale; at 150% scaling M11 is 1.5, giving 96 *
                    // 1.5 = 144 DPI.
                    double dpiX = 96.0 * source.CompositionTarget.TransformToDevice.M11;
                    double dpiY = 96.0 * source.CompositionTarget.TransformToDevice.M22;

                    res = new SizeF((float)dpiX, (float)dpiY);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }

            return res;
        }
        
        /// <summary>
        /// Zero until ShowWindow or SetCenterWindow has stored the handle.
        /// </summary>
        public IntPtr GetHandle()
        {
            return _hwnd;
        }

        public void HideWindow()
        {
            try 
            {
                // Setting GWL_HWNDPARENT to 0 removes the native owner link made in ShowWindow or
                // OnSourceInitialized before both windows are hidden.
                WinAPI.SetWindowLong(_hwnd, WinAPI.GWL_HWNDPARENT, 0);

                Hide();
                _wnd.Hide();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public void ShowWindow()
        {
            try
            {
                // The handle is zero before the window's source exists. On the first show,
                // centering and owner setup are skipped here and done by OnSourceInitialized
                // instead.
                _hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                if (_hwnd != IntPtr.Zero)
                {
                    SetCenterWindow();

                    if (_viewModel.OwnerHandle != 0)
                    {
                        WinAPI.SetWindowLong(_hwnd, WinAPI.GWL_HWNDPARENT, (uint)_viewModel.OwnerHandle);
                    }
                }

                
                Show();
                _wnd.Show();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Closes the foreground window first, then this backdrop.
        /// </summary>
        public void CloseWindow()
        {
            _wnd.Close();
            Close();
        }


        public void SetCenterWindow(Int32Rect rc)
        {
            try
            {
                SizeF sizeF = GetCurrentDpi(this);
                // k converts device pixels to WPF units; at 144 DPI it is 1.5.
                SizeF k = new SizeF() { Width = sizeF.Width / 96, Height = sizeF.Height / 96 };

                // Example: owner X = 300 device pixels at k = 1.5 gives Left = 200.
                Left = rc.X / k.Width;
                Top = rc.Y / k.Height;
                Width = rc.Width / k.Width;
                Height = rc.Height / k.Height;

                _hwnd = new WindowInteropHelper(this).Handle;
                // Making this window the WPF owner keeps the progress window above the backdrop.
                _wnd.Owner = this;
                _wnd.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                
                // Example: backdrop width 800 and progress width 300 place the progress window 250
                // units in from the backdrop's left edge.
                _wnd.Left = Left + (Width / 2 - _wnd.Width / 2);
                _wnd.Top = Top + (Height / 2 - _wnd.Height / 2);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 모니터 크기에 맞춰서 조절하는 함수
        /// 모니터 크기에 유연하게 대응하도록 수정. 
        /// </summary>
        public void SetCenterWindow()
        {
            try
            {
                WinAPI.Win32Rect ownerRect = new WinAPI.Win32Rect();

                WinAPI.GetWindowRect((IntPtr)_viewModel.OwnerHandle, ref ownerRect);

                Int32Rect rc = new Int32Rect()
                {
                    X = ownerRect.Left,
                    Y = ownerRect.Top,
                    Width = ownerRect.Width,
                    Height = ownerRect.Height
                };

                SetCenterWindow(rc);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Runs once the native handle exists. The first centering happens here, and
        /// SetCenterWindow stores _hwnd before the native owner is set.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            try
            {
                base.OnSourceInitialized(e);

                this.SetCenterWindow();

                if (_viewModel.OwnerHandle != 0)
                    WinAPI.SetWindowLong(_hwnd, WinAPI.GWL_HWNDPARENT, (uint)_viewModel.OwnerHandle);

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private nint _hwnd;
        
        /// <summary>
        /// Captures the desktop pixels inside rc and shows them as the backdrop image; failures are
        /// only logged as warnings.
        /// </summary>
        public void CaptureOwner(WinAPI.Win32Rect rc)
        {
            try
            {
                try
                {
                    BitmapSource bitmapSource = WinAPI.CaptureRegion(WinAPI.GetDesktopWindow(), rc.Left, rc.Top, rc.Width, rc.Height, true);

                    if (bitmapSource != null)
                    {
                        PngBitmapEncoder encoder = new PngBitmapEncoder();
                        BitmapFrame bitmapFrame = BitmapFrame.Create(bitmapSource);
                        encoder.Frames.Add(bitmapFrame);
                        using (MemoryStream ms = new MemoryStream())
                        {
                            encoder.Save(ms);

                            this.imgBack.Source = bitmapSource;
                        }
                    }

                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Warning, ex.ToString());
                }
            }
            finally
            {
            }
        }
    }
}
