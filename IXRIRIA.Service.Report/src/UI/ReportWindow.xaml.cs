/*
 * Hosts a report view, bound to a ReportViewModel, in a WPF window tied to a native host window
 * whose handle comes from HostInfoArgs. With window style None it becomes either a child of the
 * host or an owned window placed at an offset over it, and it is registered with WindowMonitor.
 * Otherwise it is a plain resizable window. A window procedure hook turns a range of custom
 * messages into owner events. These move the window off-screen, show it again after fitting it to
 * the host, or ask the parent for a captured image. SourceInitialized reads the host info and view
 * model given to the constructor, and Loaded then fits the window to the host.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.Service.Core.Helper;
using IXRIRIA.Service.Core.Model;
using IXRIRIA.Service.Report.Model;
using IXRIRIA.Service.Report.Pool;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;

namespace IXRIRIA.Service.Report.UI
{
	/// <summary>
	/// ReportWindow.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class ReportWindow : Window, IMonitoringWindow
	{
		public Point Offset { get; set; }
		public Point PositionMargin { get; set; }
		public IntPtr HWnd { get { return _hwnd; } }
		public IntPtr HWndHost
		{
			get
			{
				IntPtr hwnd = IntPtr.Zero;
				if (null != _hostinfo)
					hwnd = new IntPtr(_hostinfo.HWndHost);
				return hwnd;
			}
		}
		public IntPtr HWndTab { get; set; }


		public HostInfoArgs HostInfo
		{
			get
			{
				return _hostinfo;
			}
		}
		public IntPtr HWndOwner { get; set; }
		public bool IsAttached { get; set; }
		/// <summary>
		/// Showing takes effect only for the current report, after resizing to the host. Hiding
		/// always takes effect.
		/// </summary>
		public bool Visible
		{
			get { return _visible; }
			set
			{
				_visible = value;
				if (_visible)
				{
					if (_vm.IsCurrentReport)
					{
						SyncHostSize();
						ShowWindow(value);
					}
				}
				else if (_visible == false)
					ShowWindow(value);
			}
		}
		public bool EnableWindowEvents { get; set; }

		public bool IsCurrentReport
		{
			get
			{
				bool rslt = false;
				if (_vm != null) rslt = _vm.IsCurrentReport;
				return rslt;
			}
		}

		private ReportViewModel _vm;
		private IntPtr _hwnd;
		private HostInfoArgs _hostinfo;
		private bool _visible;
		private bool _privVisible; //원도우창이 표시되지 않으면 Visible = flase 상태에서 Parent.VisibleProgress(_vm.VisibleXL)설정으로 VisibleXL이 True임으로 0409

		public ReportWindow()
		{
			InitializeComponent();
			EnableWindowEvents = true;
		}

		public ReportWindow(ReportViewModel vm, HostInfoArgs hostinfo) : this()
		{
			try
			{
				_vm = vm;
				this.DataContext = _vm;
				_hostinfo = hostinfo;
				_visible = true;
				// The host's numeric window style later decides, in SourceInitialized, whether
				// this window is embedded in the host.
				this.WindowStyle = (WindowStyle)_hostinfo.WindowStyle;
				UpdateHostInfo(hostinfo);
				grdMain.Children.Add(_vm.View);
            }
			catch(Exception e)
			{
				MTXTrace.WriteLog("IXRIRIA.Service.Report", e);
			}
		}

		public void UpdateHostInfo(HostInfoArgs hostinfo)
		{
			if (hostinfo != null)
			{
				// Offsets are scaled by the DPI ratio and rounded up, then the unscaled margin is
				// added. For example, offsets 10 and 20 at ratio 1.25 give 13 and 25, and MarginX
				// 2 makes the offset (15, 25). All-zero offsets leave Offset unchanged.
				if (0 != hostinfo.OffsetX || 0 != hostinfo.OffsetY)
				{
					hostinfo.DPBelveLia = ReportViewModel.DPBelveLia;
					this.Offset = new Point(Math.Ceiling(hostinfo.OffsetX * hostinfo.DPIZoomRatio), Math.Ceiling(hostinfo.OffsetY * hostinfo.DPIZoomRatio));
					if (hostinfo.MarginX != 0 || hostinfo.MarginY != 0) this.Offset = Point.Add(this.Offset, new Vector(hostinfo.MarginX, hostinfo.MarginY));
				}

				// PositionMargin is scaled the same way and later shrinks the width and height
				// that remain after the offset.
				if (0 != hostinfo.MarginX2 || 0 != hostinfo.MarginY2)
				{
					this.PositionMargin = new Point(Math.Ceiling(hostinfo.MarginX2 * hostinfo.DPIZoomRatio), Math.Ceiling(hostinfo.MarginY2 * hostinfo.DPIZoomRatio));
				}
			}
		}

		public void OnOwnerWindowEvent(enWindowMessage eventType)
		{
			var owner = WinAPI.GetParent(this.HWndHost);
			bool pwndVisible = WinAPI.IsWindowVisible(owner);
			MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Info, "OnOwnerWindowEvent {0} Visible {1} owner : {2} pwnd : {3}, pwndVisible : {4}", 
				eventType.ToString(), this.Visible, this.HWndOwner, owner, pwndVisible);
			// Before the window hides for a move, a resize or an invisible owner, its visibility
			// is stored in _privVisible, so the matching leave or parent event can show it again.
			// The current report asks its parent for a window image rather than hiding, and other
			// reports simply hide.
			switch (eventType)
			{
				case enWindowMessage.EnterSizeMove:
					_privVisible = Visible;
					if (Visible)
					{
						if (IsCurrentReport) _vm.Parent.GetWindowImage();
						else Visible = false;
					}
					break;
				case enWindowMessage.LeaveSizeMove:
					if (_privVisible && !Visible) Visible = true;
					break;
				// For these events the window reacts only while its owner window is not visible.
				case enWindowMessage.EnterMineSizeMove:
					if (!pwndVisible)
					{
						if (Visible)
						{
							_privVisible = Visible;
							if (IsCurrentReport)  Visible = false;
						}
					}
					break;
				case enWindowMessage.LeaveMineSizeMove:
					if (_privVisible && !Visible) Visible = true;
					break;
				// When the owner is hidden, a captured image stands in for the window. When the
				// owner is visible, a shown current report is refitted to the host.
				case enWindowMessage.Restored:
					if (!pwndVisible)
					{
						_privVisible = Visible;
						if (IsCurrentReport) _vm.Parent.GetWindowImage(true);
						else Visible = false;
					}
					else if (Visible && IsCurrentReport) SyncHostSize();
					break;
				case enWindowMessage.ParentChange:
					// After a real owner change, visibility is read again from the new owner
					// before the window decides to hide or show.
					if (HWndOwner != owner) {
						OnParentChange(owner);
						pwndVisible = WinAPI.IsWindowVisible(owner);
					}
					if (!pwndVisible)
					{
						if (Visible)
						{
							_privVisible = Visible;
							if (IsCurrentReport) _vm.Parent.GetWindowImage(true);
							else Visible = false;
						}
					}
					else if (_privVisible && !Visible)
					{
						Visible = true;
					}
					break;
			}
		}
		private void OnParentChange(IntPtr newParent)
		{
			// The window is taken out of WindowMonitor before HWndOwner changes and added back
			// afterwards, so it is re-added with the new owner already set.
			lock (this)
			{
				bool isVisible = WinAPI.IsWindowVisible(newParent);
				MTXTrace.WriteLog("IXRIRIA.Service.Report", MTXTrace.enDebugType.Info, "Parent Change :{0} -> {1}, visible {2}", HWndOwner, newParent, isVisible);
				WindowMonitor.Remove(this);
				this.HWndOwner = newParent;
				WindowMonitor.Add(this);
			}
		}

		public System.Windows.Media.ImageSource GetWindowImage()
		{
			IntPtr hwnd = WinAPI.GetForegroundWindow();
			// Brings the host to the front unless the host or the view model's XL window is
			// already foreground, then captures this window.
			if (hwnd.ToInt32() != this.HostInfo.HWndHost && hwnd != _vm.HWndXL) WinAPI.SetForegroundWindow(this.HostInfo.HWndHost);
			return WindowMonitor.CaptureWindow(HWnd);
		}

		private void SetWindowImage(bool isImage)
		{
			if (isImage)
			{
				_vm.View.CaptureXLWindow(isImage);
				_vm.VisibleXL = false;
			}
			else
			{
				_vm.VisibleXL = true;
				_vm.SetFocus();
			}
		}

		public void ShowWindow(bool isShow)
		{
			_visible = isShow;
			if (isShow == false)
			{
				// A child window stays in place. An owned window is hidden by moving it to
				// (-10000, -10000), keeping its size and not activating it.
				if (!this.IsAttached)
					WinAPI.SetWindowPos(HWnd, IntPtr.Zero, -10000, -10000, 0, 0, WinAPI.SetWindowPosFlags.SWP_NOSIZE | WinAPI.SetWindowPosFlags.SWP_NOACTIVATE);
				_vm.VisibleXL = false;
			}
			else
			{
				// Dispatcher processing is suspended while the size is synced and VisibleXL is
				// set, so both happen before the dispatcher handles other work.
				using (Dispatcher.DisableProcessing())
				{
					SyncHostSize();
					_vm.VisibleXL = true;
				}
			}
			// The parent's progress display follows the final VisibleXL value.
			_vm.Parent.VisibleProgress(_vm.VisibleXL);
		}

		public void SyncHostSize()
		{
			var hostRect = new WinAPI.Win32Rect();
			var chatRect = new WinAPI.Win32Rect();
			WinAPI.GetWindowRect(new IntPtr(this._hostinfo.HWndHost), ref hostRect);
			WinAPI.GetWindowRect(HWnd, ref chatRect);
			// A child fills the host at (0, 0). An owned window sits at the host's corner plus
			// Offset, losing Offset plus PositionMargin from its size. For example, a host at
			// (100, 50) of 800x600 with Offset (13, 25) and margin (5, 10) gives (113, 75) and
			// 782x565.
			if (this.IsAttached)
				WinAPI.SetWindowPos(HWnd, IntPtr.Zero, 0, 0, hostRect.Width, hostRect.Height, WinAPI.SetWindowPosFlags.SWP_NOZORDER | WinAPI.SetWindowPosFlags.SWP_NOACTIVATE);
			else
			{
				WinAPI.SetWindowPos(HWnd, IntPtr.Zero, (int)(hostRect.Left + this.Offset.X), (int)(hostRect.Top + this.Offset.Y), (int)(hostRect.Width - this.Offset.X - this.PositionMargin.X), (int)(hostRect.Height - this.Offset.Y - this.PositionMargin.Y), WinAPI.SetWindowPosFlags.SWP_NOZORDER | WinAPI.SetWindowPosFlags.SWP_NOACTIVATE);
				WinAPI.GetWindowRect(HWnd, ref hostRect);
			}
			// If the new rectangle matches the window's earlier size, only the XL window is
			// resized. Otherwise the window size is set again without moving it.
			if ((hostRect.Width == chatRect.Width) && (hostRect.Height == chatRect.Height))
			{
				_vm.View.SyncXLWindowSize(false);
			}
			else
			{
				WinAPI.SetWindowPos(HWnd, IntPtr.Zero, 0, 0, hostRect.Width, hostRect.Height, WinAPI.SetWindowPosFlags.SWP_NOMOVE);
			}
		}

		private void Window_SourceInitialized(object sender, EventArgs e)
		{
			_hwnd = new WindowInteropHelper(this).Handle;

			HwndSource src = System.Windows.Interop.HwndSource.FromHwnd(_hwnd);
			src.AddHook(new HwndSourceHook(WndProc));

			// Style None means the window is embedded. With no host caption it becomes a maximized
			// child of the host. With a caption, the host is set as its owner through
			// GWL_HWNDPARENT instead.
			if (this.WindowStyle == WindowStyle.None)
			{
				ShowInTaskbar = false;
				if (string.IsNullOrEmpty(_hostinfo.HostCaption))
				{
					WinAPI.SetParent(this.HWnd, new IntPtr(_hostinfo.HWndHost));
					this.WindowState = WindowState.Maximized;
					this.IsAttached = true;
				}
				else
				{
					WinAPI.SetWindowLong(_hwnd, (int)WinAPI.enWindowLongInfo.GWL_HWNDPARENT, (uint)_hostinfo.HWndHost);
				}
				WindowMonitor.Add(this);
			}
			else
			{
				this.WindowState = WindowState.Normal;
				this.ResizeMode = ResizeMode.CanResizeWithGrip;
				this.Width = 1024;
				this.Height = 768;
			}

			// Zero means the DPI value is not yet known, so it is read from the screen only once.
			if (ReportViewModel.DPBelveLia == 0) ReportViewModel.DPBelveLia = ScreenInfo.GetDPBelveLia();
			this._vm.OnSourceInitialized(this);
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			SyncHostSize();
			_vm.OnWindowLoaded(this);
		}
		private void Window_LocationChanged(object sender, EventArgs e)
		{
			// Only standalone windows move the XL window, deferred so that it runs after the
			// location change.
			if (WindowStyle != WindowStyle.None)
			{
				this.Dispatcher.BeginInvoke(new Action(() =>
				{
					_vm.View.SyncXLWindowLocation();
				}));
				return;
			}
		}

		/// <summary>
		/// Unregisters from WindowMonitor, matching the registration made for embedded windows.
		/// </summary>
		private void Window_Closed(object sender, EventArgs e)
		{
			WindowMonitor.Remove(this);
		}

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            // Lets the view model react while the window is closing, before Closed unregisters it.
            _vm.OnWindowClosed();
		}

		private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
		{
		}

        void IMonitoringWindow.Close()
        {
			this.Close();
        }
		
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
            // Forwards only messages whose values fall between EnterSizeMove and ParentChange,
            // which relies on those enum values forming one range. Returning zero without setting
            // handled lets WPF process each message as usual.
            if ((int)enWindowMessage.EnterSizeMove <= msg && msg <= (int)enWindowMessage.ParentChange)
                OnOwnerWindowEvent((enWindowMessage)msg);
			return IntPtr.Zero;
		}

		private void Window_ContentRendered(object sender, EventArgs e)
		{
			
		}
	}
}
