/*
 * Keeps an external Excel window placed over the xlHost area of a WPF view and shows, hides,
 * attaches or detaches it. RectXLHost turns xlHost's screen origin and size into device pixels,
 * and SyncXLWindowSize and SyncXLWindowLocation apply that rectangle with SetWindowPos. Both
 * size-change handlers call the sync unless the view model is still opening. AttchWindow and
 * DetachWindow write the host window handle or the desktop window into the Excel window at index
 * -8, and ShowXLWindow hides or shows it. SetControlSize sizes the condition grid from the viewer,
 * and CaptureCondition renders the viewer to JPEG bytes.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.Service.Report.Model;
using MCV;
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using InputControl = System.Windows.Forms.Integration.WindowsFormsHost;
using System.Windows.Interop;
using System.IO;

namespace IXRIRIA.Service.Report.UI
{
    /// <summary>
    /// Interaction logic for ReportView.xaml
    /// </summary>
    public partial class ReportView : UserControl
    {
        /// <summary>
        /// Reused by RectXLHost, so a failed computation returns the last rectangle that was set.
        /// </summary>
        private Int32Rect _xlHHostRect;

        #region [Property]
        public ReportViewModel ViewModel
        {
            // Casts DataContext, so the view model must be set before any member here uses
            // ViewModel.
            get { return (ReportViewModel)DataContext; }
        }

        public MCV.Viewer ControlViewer { get; set; }

        public IntPtr hWnd {  get; set; }
        public IntPtr XLHostHWnd
        {
            get
            {
                IntPtr hWnd1 = IntPtr.Zero; ;
                try
                {
                    // Handle of the HwndSource holding xlHost; when xlHost has no source the null
                    // result throws on Handle, is logged, and IntPtr.Zero is returned.
                    HwndSource source1 = (HwndSource)PresentationSource.FromVisual(xlHost);
                    hWnd1 = source1.Handle;

                    return hWnd1;
                }
                catch (Exception e)
                {
                    MTXTrace.WriteLog("IXRIRIA.Service.Report", e);
                }
                return hWnd1;
            }
        }

        public System.Windows.Int32Rect RectXLHost
        {
            get
            {
                try
                {
                    // PointToScreen already yields device pixels, but ActualWidth and ActualHeight
                    // are device-independent and are scaled by DPBelveLia. At 1.5, 800x600 becomes
                    // 1200x900.
                    System.Windows.Point point = xlHost.PointToScreen(new System.Windows.Point(00d, 00d));
                    _xlHHostRect.X = (int)point.X;
                    _xlHHostRect.Y = (int)point.Y;
                    // Casts truncate: 533.5 DIPs at a scale of 1.5 give 800.25, stored as 800.
                    _xlHHostRect.Width = (int)(xlHost.ActualWidth * ReportViewModel.DPBelveLia);
                    _xlHHostRect.Height = (int)(xlHost.ActualHeight * ReportViewModel.DPBelveLia);
                }
                catch (Exception ex)
                {
                    // On failure the previous rectangle is returned, so Excel keeps its last
                    // position.
                    MTXTrace.WriteLog("IXRIRIA.Service.Report", ex);
                }

                return _xlHHostRect;
            }
        }
        #endregion

        public ReportView()
        {
            InitializeComponent();

            _xlHHostRect = new System.Windows.Int32Rect();
        }

        public void SetControlSize()
        {
            try
            {
                int ConditionHeight = 0;
                // With no viewer the grid is set to height 0.
                if (ControlViewer != null)
                {
                    if (ControlViewer.Visibility != System.Windows.Visibility.Visible)
                        ControlViewer.Visibility = System.Windows.Visibility.Visible;

                    // A selected back sheet uses a fixed height of 32; otherwise the active
                    // sheet's size is used, and if that is 0 or less, the sheet's minimum document
                    // height.
                    if (ControlViewer.IsBackSheetSelected)
                        ConditionHeight = 32;
                    else
                    {
                        if ((ControlViewer.Document != null) && (0 < ControlViewer.Document.WorkSheets.Count))
                            ConditionHeight = Convert.ToInt32(ControlViewer.getActiveSheetSize());

                        if (0 >= ConditionHeight && (ControlViewer.Document.ActiveSheet != null))
                            ConditionHeight = Convert.ToInt32( ControlViewer.Document.ActiveSheet.getDocumentMinimumSize().Height );
                    }
                    // The same height goes to the Excel module's ConditionHeight property.
                    if (ViewModel.XLModule != null)
                        ViewModel.XLModule.SetProperty("ConditionHeight", ConditionHeight);
                }
                this.grdCondition.Height = ConditionHeight;
            }
            catch (Exception e)
            {
                // On an exception the grid keeps its current height.
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.ERROR, e.ToString());
            }
        }

        public void AttchWindow(IntPtr hwndxl)
        {
            uint lpdwNewLong = (uint)XLHostHWnd;
            if (hwndxl != IntPtr.Zero)
            {
                if (ViewModel.XLWindow != null)
                {
                    // Maximizes and activates the workbook window and makes the Excel window
                    // visible before it is linked to the host.
                    if (ViewModel.XLWindow.WindowState != Microsoft.Office.Interop.Excel.XlWindowState.xlMaximized)
                        ViewModel.XLWindow.WindowState = Microsoft.Office.Interop.Excel.XlWindowState.xlMaximized;

                    ViewModel.XLWindow.Activate();
                    if (!WinAPI.IsWindowVisible(ViewModel.HWndXL))
                        WinAPI.ShowWindow(ViewModel.HWndXL, WinAPI.WindowShowStyle.Show);
                }

                // Index -8 of the Excel window receives the WPF host's handle; DetachWindow writes
                // the desktop window there instead.
                WinAPI.SetWindowLong(hwndxl, -8, lpdwNewLong);

                ViewModel.InvokeMethod("ReDrawScrollBar", null);
            }
        }

        public void DetachWindow(IntPtr hwndxl)
        {
            // Reverses AttchWindow, hides Excel and removes this view from its parent, but only
            // when that parent is a Panel.
            WinAPI.SetWindowLong(hwndxl, -8, ((uint)WinAPI.GetDesktopWindow()));

            ShowXLWindow(false);

            Panel panel = this.Parent as Panel;
            if (panel != null)
                panel.Children.Remove(this);
        }

        public void ShowXLWindow(bool isShow, bool isActivate = false)
        {
            try
            {
                if (ViewModel.HWndXL != IntPtr.Zero)
                {
                    if (!isShow)
                    {
                        // The SDI version moves Excel off-screen to -10000,-10000 without
                        // activating it instead of hiding it; a later SyncXLWindowSize moves it
                        // back.
                        if (ViewModel.Property.AppInfo.IsSDIVersion())
                            WinAPI.SetWindowPos(ViewModel.HWndXL, IntPtr.Zero, -10000, -10000, 0, 0, WinAPI.SetWindowPosFlags.NoActivate | WinAPI.SetWindowPosFlags.NoSize);
                        else
                            WinAPI.ShowWindow(ViewModel.HWndXL, WinAPI.WindowShowStyle.Hide);
                    }
                    else
                    {
                        if (isActivate)
                        {
                            // Activation is queued on the dispatcher, so it runs after the resize
                            // and show below.
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.INFORMATION, "ShowXLWindow Name : {0}", ViewModel.Book.Name);

                                    ViewModel.XLWindow.Activate();
                                }
                                catch (Exception e)
                                {
                                    MTXTrace.WriteLog("IXRIRIA.Service.Report", e);
                                }
                            }));
                        }

                        // Fits Excel to the host before it is shown.
                        SyncXLWindowSize(false);

                        if (!ViewModel.Property.AppInfo.IsSDIVersion())
                            WinAPI.ShowWindow(ViewModel.HWndXL, WinAPI.WindowShowStyle.Show);
                    }
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", e);
            }
        }

        public void CaptureXLWindow(bool isCapture)
        {
            try
            {
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", e);
            }
        }


        /// <summary>
        /// 현재 상태를 캡쳐
        /// </summary>
        /// <returns></returns>
        public byte[] CaptureCondition()
        {
            byte[] img = null;
            try
            {
                var viewer = this.ControlViewer;
                // Renders at 96 DPI at the viewer's DIP size, so bitmap pixels equal ActualWidth x
                // ActualHeight; a null viewer or a zero size throws, is logged, and null is
                // returned.
                var bmp = new RenderTargetBitmap((int)viewer.ActualWidth, (int)viewer.ActualHeight, 96, 96, PixelFormats.Pbgra32);
                bmp.Render(viewer);
                var encoder = new JpegBitmapEncoder() { QualityLevel = 100 };

                using (var ms = new MemoryStream())
                {
                    encoder.Frames.Add(BitmapFrame.Create(bmp));
                    encoder.Save(ms);
                    img = ms.ToArray();
                    ms.Close();
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", e);
            }
            return img;
        }

        public void SyncXLWindowSize(bool redraw = false)
        {
            if (ViewModel.HWndXL != IntPtr.Zero)
            {
                System.Windows.Int32Rect rect = this.RectXLHost;
                // Re-applies topmost ordering first when Excel already has the topmost style.
                TopMostCheck(ViewModel.HWndXL);
                MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.INFORMATION, "SyncXLWindowSize rect : {0}", rect.ToString());
                
                WinAPI.SetWindowPos(ViewModel.HWndXL, (IntPtr)WinAPI.HWND.Top, rect.X, rect.Y, rect.Width, rect.Height, WinAPI.SetWindowPosFlags.NoActivate);
                if (redraw)
                {
                    // Processes pending WinForms messages so the move takes effect before the hit
                    // test.
                    System.Windows.Forms.Application.DoEvents();

                    // Probes the centre of the host area, e.g. rect 100,50,1200,900 probes
                    // 700,500.
                    System.Drawing.Point Cursor = new System.Drawing.Point(rect.X + (rect.Width / 2), rect.Y + (rect.Height / 2));
                    IntPtr hWnd2 = IXRIRIA.Service.Core.Helper.WinapN.WindowFromPoint(Cursor.X, Cursor.Y);

                    // If the window at that point does not have Excel as its root, the height is
                    // cut by one pixel and then restored, which sends Excel two size changes.
                    if (WinAPI.GetAncestor(hWnd2, WinAPI.GetAncestorFlags.GA_ROOT) != ViewModel.HWndXL)
                    {
                        WinAPI.SetWindowPos(ViewModel.HWndXL, (IntPtr)WinAPI.HWND.Top, rect.X, rect.Y, rect.Width, (rect.Height - 1), WinAPI.SetWindowPosFlags.NoActivate);

                        WinAPI.SetWindowPos(ViewModel.HWndXL, (IntPtr)WinAPI.HWND.Top, rect.X, rect.Y, rect.Width, rect.Height, WinAPI.SetWindowPosFlags.NoActivate);
                    }
                }
            }
        }

        /// <summary>
        /// 윈도우를 TopMost로 만들어 준다.
        /// </summary>
        /// <param name="hwnd"></param>
        private void TopMostCheck(IntPtr hwnd)
        {
            uint WS_EX_TOPMOST = 8;
            try
            {
                long exStyle = WinAPI.GetWindowLong(hwnd, WinAPI.GWL_EXSTYLE);
                // Only when the topmost bit is already set is HWND_TOPMOST applied again, with
                // position and size kept; otherwise the window is left alone.
                if (0 < (exStyle & WS_EX_TOPMOST))
                    WinAPI.SetWindowPos(hwnd, WinAPI.HWND_TOPMOST, 0, 0, 0, 0, WinAPI.SetWindowPosFlags.NoSize | WinAPI.SetWindowPosFlags.NoMove);
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", e);
            }
        }

        public void SyncXLWindowLocation()
        {
            if (ViewModel.HWndXL != IntPtr.Zero)
            {
                TopMostCheck(ViewModel.HWndXL);

                System.Windows.Int32Rect rect = this.RectXLHost;
                // Moves only; NoSize makes the zero width and height ignored.
                WinAPI.SetWindowPos(ViewModel.HWndXL, (IntPtr)WinAPI.HWND.Top, rect.X, rect.Y, 0, 0, WinAPI.SetWindowPosFlags.NoActivate | WinAPI.SetWindowPosFlags.NoSize);
            }
        }

        private void imgXLHost_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void xlHost_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Skipped while the view model reports IsOpening.
            if(!ViewModel.IsOpening)
                SyncXLWindowSize(false);
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!ViewModel.IsOpening)
                SyncXLWindowSize(false);
        }


    }
}
