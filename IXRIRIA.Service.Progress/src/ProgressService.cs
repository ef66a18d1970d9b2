/*
 * Serves one WebSocket client that drives a progress or splash window. Incoming text frames are
 * parsed as JSON ServiceArgs and dispatched by Name, and replies such as "Showed" and "Cancel" go
 * back as JSON. Socket commands run as actions queued to a hidden WinForms form created in the
 * constructor, so window work happens on that form's thread. The shown window gets this object as
 * DataContext, and the property setters raise PropertyChanged so bound controls follow status
 * commands.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WebSockets.Server.WebSocket;
using IXRIRIA.ZENRELIO.Core.Util;
using System.ComponentModel;
using IXRIRIA.Service.Core.Model;
using IXRIRIA.Service.Core.UI;
using IXRIRIA.Service.Core.Helper;
using IXRIRIA.Service.Progress.UI;
using Newtonsoft.Json;
using System.Threading;
using System.Windows.Threading;
using System.Windows.Interop;
using IXRIRIA.Service.Core;
using IXRIRIA.MATRIX6.DesignerModule.Util;

namespace IXRIRIA.Service.Progress
{
	public class ProgressService : WebSocketService, INotifyPropertyChanged
	{
		private readonly WebSockets.Common.IWebSocketLogger _logger;

		#region "Properties"
		public void RaisePropertyChanged(string propertyName)
		{
			this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Exceptions thrown by any handler are swallowed, so a failing binding cannot break a
		/// command.
		/// </summary>
		protected void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			try
			{
				if (PropertyChanged != null) PropertyChanged(this, e);
			}
			catch { }
		}

		private string _title;
		/// <summary>
		/// Title
		/// </summary>
		public string Title
		{
			get { return _title; }
			// Null or empty values are ignored and the previous title stays, so SetStatus with an
			// empty Title leaves it unchanged.
			set
			{
				if (!string.IsNullOrEmpty(value))
				{
					_title = value;
					RaisePropertyChanged("Title");
				}
			}
		}

		private string _version;
		/// <summary>
		/// Version
		/// </summary>
		public string Version
		{
			get { return _version; }
			set
			{
				if (!string.IsNullOrEmpty(value))
				{
					_version = value;
					RaisePropertyChanged("Version");
				}
			}
		}

		private string _detail;
		/// <summary>
		/// Text
		/// </summary>
		public string Detail
		{
			get { return _detail; }
			set
			{
				_detail = value;
				RaisePropertyChanged("Detail");
			}
		}

		private double _opacity;
		/// <summary>
		/// Opacity
		/// </summary>
		public double Opacity
		{
			get { return _opacity; }
			set
			{
				_opacity = value;
				RaisePropertyChanged("Opacity");
			}
		}
		#endregion

		/// <summary>
		/// Serializes Show calls so two callers cannot both see _wnd as null and create two
		/// windows.
		/// </summary>
		private object _showLock = new object();

		/// <summary>
		/// Hidden form whose thread runs every action passed to BeginInvoke.
		/// </summary>
		System.Windows.Forms.Form _frmThread = null;

		private MahApps.Metro.Controls.MetroWindow _wnd;

		public ProgressService(System.IO.Stream stream, System.Net.Sockets.TcpClient tcpClient, string header, WebSockets.Common.IWebSocketLogger logger) : base(stream, tcpClient, header, true, logger)
		{
			_logger = logger;

			// Thread refine
			_frmThread = new Core.UI.frmUIThread();
			// The form is shown fully transparent and out of the taskbar because
			// Control.BeginInvoke needs its window handle to exist.
			_frmThread.ShowInTaskbar = false;
			_frmThread.Opacity = 0;
			_frmThread.Show();

			_opacity = 1;
		}


		/// <summary>
		/// Disposed
		/// </summary>
		public override void Dispose()
		{
			try
			{
				// The socket side is disposed first, then the hidden form; an exception from
				// base.Dispose skips closing the form and is logged rather than thrown.
				base.Dispose();

				// CloseThread
				CloseForm(_frmThread);
			}

			catch (Exception ex)
			{
				MTXTrace.WriteLog(ConstantProgressService.ModuleName, ex);
			}
		}



		/// <summary>
		/// Form Close
		/// </summary>
		/// <param name="form"></param>
		private delegate void CloseMethod(System.Windows.Forms.Form form);

		/// <summary>
		/// Re-calls itself through Invoke when the caller is off the form's thread, so Close runs
		/// on that thread; an already disposed form is left alone.
		/// </summary>
		private static void CloseForm(System.Windows.Forms.Form form)
		{
			if (!form.IsDisposed)
			{
				if (form.InvokeRequired)
				{
					CloseMethod d = new CloseMethod(CloseForm);
					form.Invoke(d, new object[] { form });
				}
				else
				{
					form.Close();
				}
			}
		}


		/// <summary>
		/// Command to Designer
		/// </summary>
		/// <param name="arg"></param>
		public void SendCommand(ServiceArgs arg)
		{
			// Serialization or send failures are logged, not thrown, so callers such as the cancel
			// handler never see them.
			try
			{
				string text = JsonConvert.SerializeObject(arg);
				Send(text);
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(ConstantProgressService.ModuleName, ex);
			}

		}



		/// <summary>
		/// Dispatcher
		/// </summary>
		/// <param name="act"></param>
		public void BeginInvoke(Action act)
		{
			// Queues the action and returns at once; a null action is ignored.
			if (act != null)
            {
				_frmThread.BeginInvoke(act);
			}
		}


		/// <summary>
		/// Completed
		/// </summary>
		/// <param name="name"></param>
		/// <param name="farg"></param>
		public void PushMessage(string name, MATRIX6.DesignerModule.Model.MatrixFileArgs farg)
		{
			Core.Model.ServiceArgs arg = new Core.Model.ServiceArgs();
			arg.Name = name;
			arg.FileArg = farg;

			SendCommand(arg);
		}

		protected override void OnTextFrame(string text)
		{
			try
			{
				// Only errors raised while parsing or queuing reach this catch, and their text is
				// sent back to the client; errors inside the queued action occur later on the form
				// thread.
				Core.Model.ServiceArgs arg = JsonConvert.DeserializeObject<ServiceArgs>(text);

				OnCommand(arg);
			}
			catch (Exception ex)
			{
				Send(ex.ToString());
			}

		}



		/// <summary>
		/// Command
		/// </summary>
		/// <param name="e"></param>
		private void OnCommand(ServiceArgs e)
		{
			Action act = new Action(() =>
			{
				switch (e.Name)
				{
					case "Show":
						Show(e.ProgressInfo, e.HostInfo);
						break;

					case "SetStatus":
						SetStatus(e.ProgressInfo);
						break;

					case "SetVisible":
						// Params[0] goes through Convert.ToBoolean, so true or "True" both work.
						SetVisible(Convert.ToBoolean(e.Params[0]));
						break;

					case "UpdateHostInfo":
						UpdateHostInfo(e.HostInfo);
						break;
				}

				// Lets the hidden form's thread process pending messages right after the command.
				System.Windows.Forms.Application.DoEvents();
			});

			BeginInvoke(act);
		}



		/// <summary>
		/// 状態の取得
		/// Command : Status
		/// </summary>
		/// <param name="arg"></param>
		private void SetStatus(Core.Model.ProgressArgs arg)
		{
			Title = arg.Title;
			Detail = arg.Detail;
			Version = arg.Version;
		}




		#region "Window Control"
		/// <summary>
		/// Command: Show
		/// </summary>
		/// <param name="arg"></param>
		public void Show(Core.Model.ProgressArgs arg,  HostInfoArgs hostinfo)
		{
			lock (_showLock)
			{
				// A ProgressArgs with IsShow false closes the window instead of showing it.
				if (arg.IsShow)
				{
					SetStatus(arg);

					if (_wnd == null)
					{
						// WindowStyle 3 picks the splash window; otherwise a nonzero HWndParent
						// picks the progress window, and with neither, _wnd stays null and nothing
						// is shown, yet Opacity and host info are still applied.
						if (hostinfo != null && hostinfo.WindowStyle == 3)
						{
							_wnd = new SplashWindow();
						}
						else if (hostinfo != null && hostinfo.HWndParent != 0)
						{
							ProgressWindow pWnd = new ProgressWindow(hostinfo);
							pWnd.OnCancel += (s, e) => {
								PushMessage("Cancel", null);

							};

							_wnd = pWnd;
						}

						if (_wnd != null)
						{
							_wnd.DataContext = this;
							_wnd.ContentRendered += (s, e) => {
								SendCommand(new ServiceArgs() { Name = "Showed" });
							};

							_wnd.Show();
						}
					}
					else
					{
						// A window already open is reused: shown again if hidden, then re-owned
						// below.
						if (_wnd.Visibility != Visibility.Visible) _wnd.Show();

						if (hostinfo!=null && hostinfo.HWndParent!=0)
                        {
							//自身をオーナーに設定
							IMonitoringWindow wnd = _wnd as IMonitoringWindow;
							if (wnd != null)
							{
								// Re-owning needs a positive HWndOwner, which gets focus, while
								// HWndParent is what gets written as the window's owner; without
								// it only an error is logged.
								if (0 < hostinfo.HWndOwner)
								{
									MATRIX6.DesignerModule.Helper.XLPositionHelper.SetFocus(hostinfo.HWndOwner);

									WinAPI.SetWindowLong(wnd.HWnd, (int)WinAPI.enWindowLongInfo.GWL_HWNDPARENT, (uint)hostinfo.HWndParent);
								}
								else
                                {
									MTXTrace.WriteLog(ConstantProgressService.ModuleName, MTXTrace.enDebugType.error, "hostinfo.HWndOwner is null");
								}
							}
						}
					}


					Opacity = arg.Opacity;

					// 親の位置を設定する
					UpdateHostInfo(hostinfo);
				}
				else
				{
					Hide(0);
				}
			}
		}


		/// <summary>
		/// Hide
		/// </summary>
		public void Hide(int delay = 0)
		{
			// Runs on the form thread: clears the detail text, then closes and forgets the window
			// so the next Show builds a new one.
			Action act = new Action(() =>
			{
				Title = "";
				Detail = "";

				if (_wnd != null)
				{
					_wnd.Close();
					_wnd = null;
				}


			});

			if (0 < delay)
			{
				// The delay is in milliseconds; Elapsed fires on a pool thread, so it stops the
				// timer to fire once and then queues the close.
				System.Timers.Timer tm = new System.Timers.Timer(delay);
				tm.Elapsed += (s, e) => {
					try
					{
						tm.Stop();
						BeginInvoke(act);
					}

					catch (Exception ex)
					{
						Send(ex.ToString());
					}

				};

				tm.Start();
			}
			else BeginInvoke(act);
		}


		/// <summary>
		/// ProgressWindowの表示を切り替える
		/// </summary>
		/// <param name="value"></param>
		public void SetVisible(bool value)
		{
			if(_wnd!=null)
            {
				// Only a ProgressWindow reacts; a splash window ignores visibility and host
				// updates.
				if (_wnd is ProgressWindow) ((ProgressWindow)_wnd).Visible = value;
			}
		}

		/// <summary>
		/// 親データの更新
		/// </summary>
		/// <param name="hostinfo"></param>
		public void UpdateHostInfo(HostInfoArgs hostinfo)
		{
			if(_wnd!=null)
            {
				if (_wnd is ProgressWindow) ((ProgressWindow)_wnd).UpdateHostInfo(hostinfo);
			}
		}
		#endregion


	}
}
