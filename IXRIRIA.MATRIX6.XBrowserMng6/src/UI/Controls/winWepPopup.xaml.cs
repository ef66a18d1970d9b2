/*
 * Pop-up window that hosts a WebBrowser and lets the loaded page talk back through a
 * BrowserBroker. Setting WebUrl navigates the browser, and PopupWidth and PopupHeight resize the
 * window. After each navigation the broker becomes the page's ObjectForScripting. The broker is
 * built from the widget view model's encrypted user code, and its ClosePage command closes this
 * window.
 */
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Views;
using IXRIRIA.MATRIX6.XBrowserMng6.Model;
using IXRIRIA.ZENRELIO.Core.Util;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using IXRIRIA.ZENRELIO.Core.Shell;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI.Controls
{
    /// <summary>
    /// winWepPopup.xaml 的互動邏輯
    /// </summary>
    public partial class winWepPopup : Window
    {
        private BrowserBroker _broker;
        private WidgetViewModel _vm;

        string webUrl = "";
        public string WebUrl
        {
            get
            {
                return webUrl;
            }
            set
            {
                webUrl = value;

                // Every assignment starts a new navigation, even if the URL is the same as before.
                MainBrowser.Navigate(webUrl);
            }
        }

        int popupWidth = 100;
        public int PopupWidth
        {
            get
            {
                return popupWidth;
            }
            set
            {
                popupWidth = value;
                // The default of 100 only backs the getter; the window keeps its XAML size until
                // this setter runs.
                this.Width = popupWidth;
            }
        }

        int popupHeight = 100;
        public int PopupHeight
        {
            get
            {
                return popupHeight;
            }
            set
            {
                popupHeight = value;
                this.Height = popupHeight;
            }
        }
        

        public winWepPopup(WidgetViewModel vm)
        {
            InitializeComponent();

            // CenterOwner only takes effect if the caller sets Owner before showing the window.
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            this.Loaded += winWepPopup_Loaded;

            _vm = vm;
            // The view model must carry Property, because the broker is keyed by the encrypted
            // user code.
            _broker = new BrowserBroker(_vm.Property.EncryptedUserCode);
            _broker.OnCommand += _broker_OnCommand;
        }

        void _broker_OnCommand(CommandArgs args)
        {
            try
            {
                // Any command other than ClosePage is ignored.
                if (args.Command == enCommand.ClosePage)
                {
                    this.Close();
                }
            }
            catch (Exception Ex)
            {
                MTXTrace.WriteLog(GetType().Assembly.GetName().Name, MTXTrace.enDebugType.Error, Ex.ToString());
            }
        }

        void winWepPopup_Loaded(object sender, RoutedEventArgs e)
        {
            // The Navigated handler is attached once the window has loaded.
            MainBrowser.Navigated += MainBrowser_Navigated;
        }

        /// <summary>
        /// The broker is assigned again after every navigation, so each newly loaded page gets the
        /// same broker instance.
        /// </summary>
        void MainBrowser_Navigated(object sender, NavigationEventArgs e)
        {
            (sender as WebBrowser).ObjectForScripting = _broker;
        }
    }
}
