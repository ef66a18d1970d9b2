/*
 * Overlays a WPF window on a native host window known only by handles in HostInfoArgs. Once its
 * own handle exists, it hooks its message loop, takes the host as owner, sizes itself to the
 * host's rectangle and registers with WindowMonitor until closed. UpdateHostInfo turns host
 * offsets and margins into Offset and PositionMargin, and SyncHostSize applies them with
 * SetWindowPos.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

using MahApps.Metro.Controls;


using IXRIRIA.ZENRELIO.Core.Util;

using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.DesignerModule.Helper;

using IXRIRIA.Service.Core.Helper;
using IXRIRIA.Service.Core.Model;
using IXRIRIA.Service.Core.UI;

namespace IXRIRIA.Service.Progress.UI
{
	/// <summary>
	/// ProgressWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class ProgressWindow : MetroWindow,
											IMonitoringWindow
	{
		/// <summary>
		/// Set only by the hostinfo constructor; SyncHostSize and the window setup read it.
		/// </summary>
		private HostInfoArgs _hostinfo;

		/// <summary>
		/// Cancelイベント
		/// </summary>
		public event EventHandler<EventArgs> OnCancel = null;



		/// <summary>
		/// Padding位置
		/// </summary>
		public Point Offset { get; set; }



		/// <summary>
		/// Padding位置
		/// </summary>
		public Point PositionMargin { get; set; }

		/// <summary>
		/// ホストウインドウハンドル
		/// </summary>
		public IntPtr HWndHost
        {
            get
            {
				IntPtr ptr = IntPtr.Zero;

				// Zero when no host info was given.
				if (_hostinfo != null) ptr = (IntPtr)_hostinfo.HWndHost;

				return ptr;
            }
		}

		/// <summary>
		/// ホストウインドウハンドル
		/// </summary>
		public IntPtr HWndOwner { get; set; }

		/// <summary>
		/// タブウインドウハンドル
		/// </summary>
		public IntPtr HWndTab { get; set; }


		private IntPtr _hwnd = IntPtr.Zero;
		public IntPtr HWnd
        {
            get { return _hwnd; } 
        }



		/// <summary>
		/// 表示有無
		/// </summary>
		private bool _visible = false;
		/// <summary>
		/// Setting true first fits the window to the host; false collapses it.
		/// </summary>
		public bool Visible
        {
            get { return _visible; }
			set
            {
				_visible = value;

				// 親にあわせる
				if(value==true) SyncHostSize();

				this.Visibility = _visible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }




		/// <summary>
		/// Constructor
		/// </summary>
		public ProgressWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="hostinfo"></param>
		public ProgressWindow(HostInfoArgs hostinfo):this()
		{
			// _hostinfo is still null here, so this call only changes Visibility.
			this.Visible = true;

			_hostinfo = hostinfo;

			// 親ウィンドウの位置を指定
			UpdateHostInfo(hostinfo);
		}



		/// <summary>
		/// 表示位置を変更
		/// </summary>
		/// <param name="hostinfo"></param>
		public void UpdateHostInfo(HostInfoArgs hostinfo)
		{
			// The argument is not stored, so SyncHostSize keeps using the host info from
			// construction; the argument's DPBelveLia field is overwritten in place.
			if (hostinfo != null)
            {
				// CacDPIを保存
				hostinfo.DPBelveLia = ScreenInfo.GetDPBelveLia();

				// Offset is recomputed only when an offset is nonzero, else the previous value
				// stays. Example: OffsetX 10, OffsetY 20 and DPIZoomRatio 1.25 give
				// Ceiling(12.5)=13 and 25, and MarginX 2 then adds unscaled to make (15, 25).
				if (0 != hostinfo.OffsetX || 0 != hostinfo.OffsetY)
				{
					Offset = new Point(Math.Ceiling(hostinfo.OffsetX * hostinfo.DPIZoomRatio), Math.Ceiling(hostinfo.OffsetY * hostinfo.DPIZoomRatio));

					if (hostinfo.MarginX != 0 || hostinfo.MarginY != 0) Offset = Point.Add(Offset, new Vector(hostinfo.MarginX, hostinfo.MarginY));
				}

				// MarginX2 and MarginY2 are scaled and rounded up the same way; zero for both
				// keeps the old PositionMargin.
				if(0 != hostinfo.MarginX2 || 0 != hostinfo.MarginY2)
                {
					PositionMargin = new Point(Math.Ceiling(hostinfo.MarginX2 * hostinfo.DPIZoomRatio), Math.Ceiling(hostinfo.MarginY2 * hostinfo.DPIZoomRatio));
				}

				if (Visible)
				{
					SyncHostSize();
				}
			}

		}


		/// <summary>
		/// 親のイベントコールバック
		/// </summary>
		/// <param name="eventType"></param>
		public void OnOwnerWindowEvent(enWindowMessage eventType)
		{
			Dispatcher.BeginInvoke(new Action(() => {
				switch (eventType)
				{
					case enWindowMessage.ACTIVATE:
						break;

					case enWindowMessage.AFTERSTATECHANGED:
						break;

					case enWindowMessage.SIZECHANGED:
						break;

					case enWindowMessage.WINDOWPOSCHANGED:
						break;

					case enWindowMessage.BEGINMINIMIZE:
						break;

				}
			}));

		}

		/// <summary>
		/// サイズの合わせ込み
		/// </summary>
		public void SyncHostSize()
		{
			WinAPI.Win32Rect smRect = new WinAPI.Win32Rect();
			WinAPI.Win32Rect ownerRect = new WinAPI.Win32Rect();

			WinAPI.GetWindowRect(HWndHost, ref smRect);
			WinAPI.GetWindowRect(this.HWnd, ref ownerRect);
			// With no host info nothing moves.
			if (_hostinfo != null)
            {
				// Only positive offsets inset the window; zero or negative ones make it cover the
				// host rectangle exactly.
				if (0 < _hostinfo.OffsetX || 0 < _hostinfo.OffsetY)
                {
					// Example: a host at (100, 50) sized 800×600, with Offset (13, 25) and
					// PositionMargin (5, 5), gives position (113, 75) and size 782×570.
					WinAPI.SetWindowPos(this.HWnd, IntPtr.Zero
										, (int)(smRect.Left + Offset.X), (int)(smRect.Top + Offset.Y)
										, (int)(smRect.Width - Offset.X - PositionMargin.X), (int)(smRect.Height - Offset.Y - PositionMargin.Y)
										, WinAPI.SetWindowPosFlags.SWP_NOZORDER | WinAPI.SetWindowPosFlags.SWP_NOACTIVATE);

					// Reads back the window's own rectangle, so the final SetWindowPos below
					// re-applies it unchanged.
					WinAPI.GetWindowRect(HWnd, ref smRect);
				}

				WinAPI.SetWindowPos(this.HWnd, IntPtr.Zero
									, smRect.Left, smRect.Top
									, smRect.Width, smRect.Height
									, WinAPI.SetWindowPosFlags.SWP_NOZORDER | WinAPI.SetWindowPosFlags.SWP_NOACTIVATE);
			}
		}
		#region WindowHandle正式化
		/// <summary>
		/// Reads _hostinfo, so it relies on windows built with the hostinfo constructor; the window
		/// handle exists from this event on.
		/// </summary>
		void MetroWindow_SourceInitialized(object sender, EventArgs e)
		{
			double DPIRatio = ScreenInfo.GetDPBelveLia();

			// WindowNd取得
			_hwnd = new WindowInteropHelper(this).Handle;

			// シンクロ
			HwndSource hwndSource = HwndSource.FromHwnd(_hwnd);
			hwndSource.AddHook(new HwndSourceHook(WndProc));

			//自身をオーナーに設定
			if (0 < _hostinfo.HWndOwner)
			{
				XLPositionHelper.SetFocus(_hostinfo.HWndOwner);

				WinAPI.SetWindowLong(this.HWnd, (int)WinAPI.enWindowLongInfo.GWL_HWNDPARENT, (uint)_hostinfo.HWndParent);
			}
			else
			{
				MTXTrace.WriteLog(ConstantProgressService.ModuleName, MTXTrace.enDebugType.error, "_hostinfo.HWndOwner is null");
			}

			// 通知しない
			this.ShowInTaskbar = false;

			// サイズをあわせる
			WinAPI.Win32Rect rct = new WinAPI.Win32Rect();
			WinAPI.GetWindowRect((IntPtr)_hostinfo.HWndHost, ref rct);

			// Rough placement from the host rectangle multiplied by DPIRatio; SyncHostSize right
			// after sets the exact pixel bounds.
			this.Left = rct.Left * DPIRatio; this.Top = rct.Top * DPIRatio;
			this.Width = rct.Width * DPIRatio; this.Height = rct.Height * DPIRatio;

			// Syncronization
			SyncHostSize();

			// Host Changed移動
			WindowMonitor.Add(this);
		}


		/// <summary>
		/// 表示 & スタイルの完了
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void MetroWindow_Loaded(object sender, RoutedEventArgs e)
		{
			// Fits the window to the host again once it has loaded.
			SyncHostSize();
		}


		void MetroWindow_ContentRendered(object sender, EventArgs e)
		{
		}


		/// <summary>
		/// Unregisters what SourceInitialized added.
		/// </summary>
		void MetroWindow_Closed(object sender, EventArgs e)
		{
			//後始末
			WindowMonitor.Remove(this);
		}
		#endregion

		#region Window位置変更関連
		private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			// Messages 1024 to 1028 are cast to enWindowMessage and forwarded; returning zero
			// without setting handled leaves every message to normal processing.
			if (1024 <= msg && msg <= 1028) OnOwnerWindowEvent((enWindowMessage)msg);

			return IntPtr.Zero;
		}
		#endregion

		/// <summary>
		/// Re-raises the cancel with this window as sender; ProgressService subscribes to send
		/// "Cancel".
		/// </summary>
		private void pg_OnCancel(object sender, EventArgs e)
		{
			if (OnCancel != null) OnCancel(this, e);

		}
	}
}
