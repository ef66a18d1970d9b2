/*
 * The foreground progress dialog. Once loaded, it centers itself over the native window whose
 * handle is in HWndOwner. When built with a ProgressViewModel, it also stores its own handle
 * there. Clicking cancel raises OnCancel and then closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Drawing;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using System.Windows.Interop;

namespace IXRIRIA.MATRIX6.DesignerModule.Progress
{
    public partial class ProgressWindow : Window
    {
        ProgressViewModel _viewModel = null;

        /// <summary>
        /// Native handle of the window to center over; it must be set before the window loads.
        /// </summary>
        public int HWndOwner
        {
            get;
            set;
        }

        public ProgressWindow()
        {
            InitializeComponent();

        }

        public ProgressWindow(ProgressViewModel viewModel)
            : this()
        {
            _viewModel = viewModel;
            this.DataContext = _viewModel;
        }

        /// <summary>
        /// The view model becomes the DataContext; _viewModel, a ProgressViewModel, stays null.
        /// </summary>
        public ProgressWindow(ProgressWindowViewModel viewModel)
            : this()
        {
            this.DataContext = viewModel;
        }

        public void SetCenterWindow()
        {
            try
            {
                WinAPI.Win32Rect ownerRect = new WinAPI.Win32Rect();
                                                                             
                WinAPI.GetWindowRect((IntPtr)HWndOwner, ref ownerRect);

                SizeF sizeF = GetCurrentDpi(this);
                SizeF k = new SizeF() { Width = sizeF.Width / 96, Height = sizeF.Height / 96 };

                double dpi;
                // Owner coordinates from GetWindowRect are in device pixels and are divided by
                // this value to get WPF units.
                dpi = ScreenInfo.GetDPBelveLia();

                double x = ownerRect.Left / dpi;
                double y = ownerRect.Top / dpi;


                
                // Example: owner Left 300, Width 1200, dpi 1.5 and ActualWidth 400 give 200 + (400
                // - 200) = 400. The cast makes the half-width an integer division.
                this.Left = x + ((ownerRect.Width / dpi) / 2 - (int)this.ActualWidth / 2);
                this.Top = y + ((ownerRect.Height / dpi) /2 - (int)this.ActualHeight / 2);
                
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        #region OnCancel events
        public event EventHandler<EventArgs> OnCancel;

        /// <summary>
        /// Listeners run before the window closes; the event arguments are null.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (OnCancel != null)
                OnCancel(this, null);

            Close();
        }
        #endregion

        /// <summary>
        /// Centering runs on Loaded because ActualWidth and ActualHeight are only measured by then.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_viewModel != null)
                    _viewModel.ProgressWindowHandle = new WindowInteropHelper(this).Handle;
                SetCenterWindow();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("Progressbar", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        /// <summary>
        /// Returns 0 x 0 when the visual is not yet attached to a presentation source.
        /// </summary>
        public static SizeF GetCurrentDpi(System.Windows.Media.Visual visual)
        {
            SizeF res = new SizeF();

            try
            {
                PresentationSource source = PresentationSource.FromVisual(visual);

                if (source != null)
                {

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
    }
}
