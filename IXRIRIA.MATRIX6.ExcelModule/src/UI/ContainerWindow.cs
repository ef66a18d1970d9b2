/*
 * Wraps a WPF Page in a window owned by a native window handle, so it opens centered over that
 * owner and stays out of the taskbar. Only the two-argument constructor sets the owner, and it
 * does so before the window is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using IXRIRIA.ZENRELIO.Core.Util;
namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// ContainerWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ContainerWindow : System.Windows.Window
    {
        IntPtr _hwndOwner;

        public ContainerWindow()
        {
            InitializeComponent();
        }
        ///owner를 지정하여 종속윈도우로 만든다.
        public ContainerWindow(System.Windows.Controls.Page page, IntPtr hwndOwner)
        {
            _hwndOwner = hwndOwner;
            // EnsureHandle creates the HWND before the window is shown, which lets Owner take a
            // native handle here.
            WindowInteropHelper wih = new WindowInteropHelper(this);
            IntPtr hwnd = wih.EnsureHandle();
            wih.Owner = _hwndOwner;
            SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
            this.Content = page;

            ShowInTaskbar = false;
            ShowActivated = true;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

       
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
