/*
 * Keeps the bindable state of a progress or splash display and manages the lifetime of the
 * ProgressBackWindow that shows it over an owner window. The window and the ProgressWindow inside
 * it are both given this object, so they read its properties and see PropertyChanged.
 * SetCenterWindow, MinimizeProgress and GetHandle pass through to the current window, if any.
 * RaiseOnCancel forwards a cancel request to OnCancel subscribers.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;

namespace IXRIRIA.MATRIX6.DesignerModule.Progress
{
    /// <summary>
    /// Drives the progress or splash window. It creates the ProgressBackWindow on the first Show
    /// and drops it as soon as Close is called; the actual close is queued.
    /// </summary>
    public class ProgressWindowViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Chooses splash or progress presentation. The constructor receives it and stores it in
        /// ProgressType.
        /// </summary>
        public enum enProgressType
        {
            Splash,
            Progress
        };

        private string _title;
        private string _detail;
        private string _imagePath;
        private int _minimum;
        private int _maximum;
        private int _value;
        private enProgressType _progressType;
        private bool _enableCancel;
        /// <summary>
        /// The current window, or null before the first Show and after Close. Close swaps it out
        /// with Interlocked.Exchange, so only one caller receives a given instance.
        /// </summary>
        private ProgressBackWindow _wnd;

        public event EventHandler<EventArgs> OnCancel;
        public void RaiseOnCancel()
        {
            // Passes null rather than EventArgs.Empty, so handlers must not read the argument.
            if (OnCancel != null) OnCancel(this,null);
        }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                NotifyPropertyChanged("Title");
            }
        }

        public string Detail
        {
            get
            {
                return _detail;
            }
            set
            {
                _detail = value;
                NotifyPropertyChanged("Detail");
            }
        }

        public string ImagePath
        {
            get
            {
                return _imagePath;
            }
            set
            {
                _imagePath = value;
                NotifyPropertyChanged("ImagePath");
            }
        }

        /// <summary>
        /// Each Show call overwrites this with its argument.
        /// </summary>
        public int OwnerHandle { get; set; }

        public int Minimum
        {
            get
            {
                return _minimum;
            }
            set
            {
                _minimum = value;
                NotifyPropertyChanged("Minimum");
            }
        }

        public int Maximum
        {
            get
            {
                return _maximum;
            }
            set
            {
                _maximum = value;
                NotifyPropertyChanged("Maximum");
            }
        }

        public int Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                NotifyPropertyChanged("Value");
            }
        }

        public enProgressType ProgressType
        {
            get
            {
                return _progressType;
            }
            set
            {
                _progressType = value;
                NotifyPropertyChanged("ProgressType");
            }
        }

        public bool EnableCancel
        {
            get
            {
                return _enableCancel;
            }
            set
            {
                _enableCancel = value;
                NotifyPropertyChanged("EnableCancel");
            }
        }        

        public bool ForegroundWindowOwner { get; set; }

        public void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        int Width = 0;
        int Height = 0;

        public ProgressWindowViewModel(enProgressType progressType)
        {
            this.ProgressType = progressType;
            // Cancel is enabled by default; callers turn it off after construction.
            this.EnableCancel = true;
        }

        public void Dispose()
        {
            try
            {
                if (this._wnd != null)
                {
                    // Invoke blocks until CloseWindow has run on the window's dispatcher thread,
                    // unlike Close, which only queues. _wnd is not cleared here, so a later Show
                    // calls ShowWindow on this same instance.
                    this._wnd.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(_wnd.CloseWindow));
                }
            }
            catch(Exception ex)
            {
                // Failures are logged rather than thrown back to the caller.
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        public void SetCenterWindow(Int32Rect rc)
        {
            // Does nothing when no window exists, for example before Show or after Close.
            if(_wnd != null)
                _wnd.SetCenterWindow(rc);
        }

        public void MinimizeProgress(bool minimize)
        {
            if(_wnd != null)
                _wnd.MinimizeProgress(minimize);
        }

        public void Show(int ownerHandle)
        {
            this.OwnerHandle = ownerHandle;

            // With no window, one is built around this view model and shown; otherwise the
            // existing one is shown again. If the constructor throws, the error is logged and _wnd
            // stays null, so the next Show tries again.
            if (this._wnd == null)
            {
                try{
                    if(this._wnd == null)
                        this._wnd = new ProgressBackWindow(this, new ProgressWindow(this));

                    if (this._wnd != null)
                        this._wnd.ShowWindow();
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                }
            }
            else
            {
                try {
                    if(this._wnd != null)
                        this._wnd.ShowWindow();
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                }
            } 
        }

        public int GetHandle()
        {
            if (this._wnd != null)
            {
                // Casts the native handle to int. Returns 0 when there is no window.
                return (int)this._wnd.GetHandle();
            }
            return 0;
        }

        /// <summary>
        /// Hide has the same effect as Close: the window is released, not just hidden, so the next
        /// Show builds a new one.
        /// </summary>
        public void Hide()
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        public void Close()
        { 
            try
            {                 
                // Exchange reads and clears _wnd in one step, so two concurrent Close calls cannot
                // both obtain the same window.
                ProgressBackWindow wnd = Interlocked.Exchange(ref this._wnd, null);
                if(wnd != null)
                {
                    // BeginInvoke returns at once. _wnd is already cleared, so a Show in between
                    // builds a new window.
                    wnd.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            // Only the call that took the window from _wnd closes it.
                            if (wnd != null)
                            {
                                wnd.Close();

                            }
                        }
                        catch (Exception ex)
                        {
                            // This runs later on the dispatcher thread, so the outer catch never
                            // sees these failures and they are logged here.
                            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                        }
                    }), new object[0]);

                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Resets text to empty and range and value to 0; each assignment raises PropertyChanged.
        /// </summary>
        private void Clear()
        {
            this.Title = string.Empty;
            this.Detail = string.Empty;
            this.Minimum = 0;
            this.Maximum = 0;
            this.Value = 0;
        }
    }
}
