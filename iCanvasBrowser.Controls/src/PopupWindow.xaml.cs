/*
 * Hosts one browser tab's content in a standalone window and relays its events. The url
 * constructor creates a TabItemModel and a TabItemContent, places the content in FMainGrid, and
 * listens to the model so that its icon and caption become the window's Icon and Title. When the
 * page asks for a new window, a further PopupWindow opens, offset from this one. When the page
 * asks to close, the content is closed and disposed before the window closes. Load-completion
 * events are passed on through OnDocumentLoadCompleted.
 */
using iCanvasBrowser.Controls.Tab;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
namespace iCanvasBrowser.Controls
{
    /// <summary>
    /// PopupWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PopupWindow : Window
    {
        /// <summary>
        /// Title set by the caller; when non-empty it takes precedence over the page caption unless
        /// IsAutoPopUp is true.
        /// </summary>
        private String mHeaderText;
        private TabItemContent mContent;
        private TabItemModel mModel;
        public event EventHandler<BrowserEventArgs> OnDocumentLoadCompleted;
        /// <summary>
        /// Builds no model or content, so members that use mContent or mModel need the url
        /// constructor instead.
        /// </summary>
        public PopupWindow()
        {
            InitializeComponent();
        }
        private bool mIsAutoPopup = false;
        /// <summary>
        /// Set on windows created for a page's new-window request; it lets the page caption replace
        /// the title even when HeaderText is set.
        /// </summary>
        public bool IsAutoPopUp
        {
            get
            {
                return mIsAutoPopup;
            }
            set
            {
                mIsAutoPopup = value;
            }
        }
        public String HeaderText
        {
            get
            {
                return mHeaderText;
            }
            set
            {
                mHeaderText = value;
                // A null or empty header leaves the current Title unchanged.
                if (!String.IsNullOrEmpty(mHeaderText))
                {
                    this.Title = mHeaderText;
                }
            }
        }
        public PopupWindow(String url)
        {
            InitializeComponent();
            mModel = new TabItemModel();
            mContent = new TabItemContent(mModel);
            mContent.OnDocumentLoadCompleted += new EventHandler<BrowserEventArgs>(MContent_OnDocumentLoadCompleted);
            mContent.OnCreateNewWindow += new EventHandler<BrowserEventArgs>(MContent_OnCreateNewWindow);
            mContent.OnWindowClossed += new EventHandler<WindowClosingEventArgs>(MContent_OnWindowClosing);
            FMainGrid.Children.Add(mContent);
            // Subscribed before URL is assigned so that any property changes raised during the
            // first assignment reach MModel_PropertyChanged.
            mModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(MModel_PropertyChanged);

            mModel.URL = url;

            //默认直接隐藏菜单
            mContent.ShowHideMenu(false);
        }

        public object getBrowserScriptObject()
        {
            return mContent.getBrowserScriptObject();
        }

        private void MContent_OnWindowClosing(object sender, WindowClosingEventArgs e)
        {
            // Failures while closing or disposing the content are swallowed so that this.Close()
            // below still runs.
            try
            {
                mContent.Close();
                mContent.Dispose();
                mModel = null;
                mContent = null;
            }
            catch
            {
            }
            this.Close();
        }
        public Object Opener
        {
            get
            {
                return mContent.Opener;
            }
            set
            {
                mContent.Opener = value;
            }
        }
        private String mWindowName;
        public String WindowName
        {
            get
            {
                return mWindowName;
            }
            set
            {
                mWindowName = value;
            }
        }
        public void Navigate(String url)
        {
            // Clearing the URL first means assigning url is always a change from the previous
            // value, even when url equals the current address.
            mModel.URL = "";
            mModel.URL = url;
        }
        private void MContent_OnCreateNewWindow(object sender, BrowserEventArgs e)
        {
            // Marks the request handled and opens the target in a new popup placed 10 pixels right
            // of and below this window, with the same size.
            e.Handled = true;
            PopupWindow lPopup = new PopupWindow(e.TargetURL);
            lPopup.Left = this.Left + 10;
            lPopup.Top = this.Top + 10;
            lPopup.Width = this.Width;
            lPopup.Height = this.Height;
            lPopup.IsAutoPopUp = true;
            lPopup.Opener = this.mContent.Opener;
            // A popup pushed past the work area moves back to 0 on that axis; for example, Left
            // 1915 in a 1920-wide area becomes 1925 and is reset to 0.
            if (lPopup.Left > System.Windows.SystemParameters.WorkArea.Width)
                lPopup.Left = 0;
            if (lPopup.Top > System.Windows.SystemParameters.WorkArea.Height)
                lPopup.Top = 0;
            lPopup.Closed += (senderx, ex) =>
            {
                MainWindow.MemoryRelease();
            };
            lPopup.Show();
        }

        private void MContent_OnDocumentLoadCompleted(object sender, BrowserEventArgs e)
        {
            if (OnDocumentLoadCompleted != null)
            {
                OnDocumentLoadCompleted(sender, e);
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // A false result from the content vetoes the close. If MContent_OnWindowClosing
                // already released the content, mContent is null, the call throws, and the catch
                // lets the close go ahead.
                if (!mContent.Close())
                {
                    e.Cancel = true;
                    return;
                }
            }
            catch (Exception)
            {

            }
        }

        private void MModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "IConURL")
                {
                    if (!String.IsNullOrEmpty(mModel.IConURL))
                    {
                        // A URL that the Uri constructor rejects throws, and the catch below
                        // leaves the icon as it was.
                        this.Icon = new BitmapImage(new Uri(mModel.IConURL));
                    }
                }
                else if (e.PropertyName == "Caption")
                {
                    // The page caption becomes the title only when no HeaderText was given or when
                    // the window is an auto popup.
                    if (String.IsNullOrEmpty(this.mHeaderText) || this.IsAutoPopUp)
                        this.Title = mModel.Caption;
                }
            }
            catch
            {

            }
        }
    }
}
