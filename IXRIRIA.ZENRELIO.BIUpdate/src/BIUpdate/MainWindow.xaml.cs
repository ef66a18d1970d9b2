/*
 * Hosts the update window for non-silent runs. The constructor subscribes to the view model's
 * completion and before-install events and binds the view model as data context, and Window_Loaded
 * then starts the check. Outside Verbose mode the window is moved off-screen and hidden from the
 * taskbar; in Background mode it is moved back when installation is about to begin. OnEnd either
 * shows the uninstall result or closes the window after a countdown.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

using IXRIRIA.ZENRELIO.BIUpdate.Model;
using IXRIRIA.ZENRELIO.BIUpdate.Common;
using IXRIRIA.ZENRELIO.BIUpdate.Util;
using IXRIRIA.ZENRELIO.BIUpdate.Resource;

namespace IXRIRIA.ZENRELIO.BIUpdate
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
        #region Field
        /// <summary>
        /// Left position saved before the window is moved off-screen, and restored by
        /// _vm_OnBeforeInstall.
        /// </summary>
        private double _x;
        protected UPViewModel _vm;
        #endregion

        #region Constructor Destructor
        public MainWindow(UPViewModel vm)
        {
            _vm = vm;
            _vm.MainWnd = this;
            // Subscribed before the window loads, since Window_Loaded starts the check that raises
            // these events.
            _vm.OnComplete += new EventHandler<UpdateEventArgs>(_vm_InstallComplete);
            _vm.OnBeforeInstall += new EventHandler<UpdateEventArgs>(_vm_OnBeforeInstall);
            InitializeComponent();
            this.DataContext = _vm;
            Util.MessageBox.lblDetails = UPStrings.lblDetail;
        }

        #endregion

        private void _vm_OnBeforeInstall(object sender, UpdateEventArgs e)
        {
            // Only Background mode brings the window back; the change is posted through the
            // dispatcher so it runs on the window's thread.
            if(_vm.Model.ShowMode == (int)enShowMode.Background)
                this.Dispatcher.BeginInvoke(new Action(()=>
                    {
                        this.Left = this._x;
                        this.ShowInTaskbar = true;
                    }));
        }

        private void _vm_InstallComplete(object sender, UpdateEventArgs e)
        {
            bool exitWithMessage = false;
            // Complete and Cancel count as normal endings. Any other status shows a warning only in
            // Verbose mode and ends as cancelled.
            if (e.Status == UpdateEventArgs.enStatus.Complete || e.Status == UpdateEventArgs.enStatus.Cancel)
                _vm.StatusMessage = UPStrings.msgComplete;
            else
            {
                if (_vm.Model.ShowMode == (int)enShowMode.Verbose)
                    Util.MessageBox.ShowWarning(e.Message, "");
                exitWithMessage = true;
            }
            OnEnd(exitWithMessage);
        }

        #region Method
        public void OnEnd(bool isCancel)
        {
            _vm.ButtonCaption = "OK";
            // Uninstall runs leave the window open with an OK caption and a result message instead
            // of closing it.
            if(_vm.Model.IsUninstall)
            {
                _vm.StatusMessage = UPStrings.msgUninstalled;
                if (isCancel)
                    _vm.StatusMessage = string.Format(UPStrings.msgCancel, _vm.Title);
            }
            else
            {
                // The countdown is 10 seconds in Verbose mode and 1 second otherwise. The first
                // timer decrements waitSec each second for the close message. The second timer
                // takes its interval from waitSec before either timer starts, then stops both and
                // closes the window on the UI thread. In Verbose mode, for example, the message
                // shows 9, 8 and so on, and the window closes after 10 seconds.
                int waitSec = 10;
                if(_vm.Model.ShowMode != (int)enShowMode.Verbose)
                {
                    waitSec = 1;
                }
                System.Timers.Timer tmr = new System.Timers.Timer();
                tmr.Interval = 1000;
                tmr.Elapsed += (snd, arg) =>
                {
                    _vm.DetailMessage = string.Format(UPStrings.msgClose, --waitSec);
                };

                System.Timers.Timer tmrExit = new System.Timers.Timer();
                tmrExit.Interval = waitSec * 1000;
                tmrExit.Elapsed += (snd, arg) =>
                    {
                        tmr.Stop();
                        tmrExit.Stop();
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this.Close();
                        }));
                    };
                tmr.Start();
                tmrExit.Start();
            }
        }
        public void Start()
        {
            try
            {
                // Exceptions from Check never escape; in non-verbose modes they end the run
                // as cancelled, without a message.
                _vm.Check();
            }
            catch
            {
                // Verbose mode shows a formatted error and leaves the window open instead of
                // ending the run.
                if(_vm.Model.ShowMode == (int)enShowMode.Verbose)
                {
                    string msg = string.Format(UPStrings.msgError, _vm.Title);
                    Util.MessageBox.ShowWarning(msg, "");
                }
                else
                    OnEnd(true);
            }
        }
        #endregion

        #region Event
        private void btnCancel(object sender, RoutedEventArgs e)
        {
            // cancel
            this.Close();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if(_vm.Model.ShowMode != (int)enShowMode.Verbose)
            {
                this._x = this.Left;
                this.Left = -1000;
                this.ShowInTaskbar = false;
            }
            this.Start();
        }
        #endregion 
    }
}
