/*
 * Shows a metadata web page in an embedded browser and exposes a `BrowserBroker` to the page's
 * script. The browser starts hidden. When the control loads, it navigates to
 * `BaseURL/DataSourceURL` with `type=Meta`. When the broker reports `cmdLoadComplete`, the page's
 * `fnOpenMeta` script is called and the browser is revealed. `Dispose` releases the browser and
 * unsubscribes from the broker.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Model;

namespace IXRIRIA.MATRIX6.DesignerModule.Views
{
    /// <summary>
    /// DatasetView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DatasetView : UserControl, IWizardPage, IDisposable
    {
        #region Private variables
        /// <summary>
        /// Supplied by the caller; it serves both as the page's scripting object and as the source
        /// of `OnCommand` notifications.
        /// </summary>
        BrowserBroker _broker;
        MatrixProperty _property;
        #endregion

        #region Constructors
        public DatasetView()
        {
            InitializeComponent();
            
            // Kept hidden until the page reports load complete, so a partly loaded page is not
            // shown.
            browser.Visibility = Visibility.Hidden;

            // If the `LoadStoryboard` resource is missing or not a `Storyboard`, the cast yields
            // null.
            this.BeginStoryboard(this.Resources["LoadStoryboard"] as Storyboard);
        }

        /// <summary>
        /// `UserControl_Loaded` reads `_property` and `Dispose` reads `_broker`, so this
        /// constructor is the one that prepares the control for use.
        /// </summary>
        public DatasetView(MatrixProperty property, BrowserBroker broker) : this()
        {
            this._broker = broker;
            this._property = property;

            _broker.OnCommand += _broker_OnCommand;
            
        }
        #endregion

        #region Events handlers
        private void _broker_OnCommand(CommandArgs args)
        {
            // Only `cmdLoadComplete` is acted on; any other command is ignored.
            switch (args.Command)
            {
                case enCommand.cmdLoadComplete:
                    // The script runs before the browser is made visible.
                    browser.InvokeScript("fnOpenMeta");
                    browser.Visibility = Visibility.Visible;
                    break;
            }
        }
        #endregion

        #region Public methods
        public void Dispose()
        {
            try
            {
                // The browser is disposed before unsubscribing; any exception from either step is
                // logged, not rethrown.
                this.browser.Dispose();

                _broker.OnCommand -= _broker_OnCommand;

            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, e.ToString());
            }
        }
        #endregion

        #region Logic, Helper methods
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // BaseURL and DataSourceURL are joined with a slash here, as in
                // DatasetWindow.
                string webURL = string.Format("{0}/{1}?type=Meta", _property.BaseURL, _property.DataSourceURL);

                // A malformed combined URL throws `UriFormatException`, which the catch below
                // logs.
                browser.Navigate(new Uri(webURL));
            }
            catch (Exception e1)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, e1.ToString());
            }
        }
        private void browser_Loaded(object sender, RoutedEventArgs e)
        {
            // Assigned once the browser loads, so script calls from the page reach the broker.
            this.browser.ObjectForScripting = this._broker;
        }

        private void browser_Navigated(object sender, NavigationEventArgs e)
        {
            // Reapplied after every navigation to suppress script error dialogs for the newly
            // loaded page.
            WPFWebBrowserHelper.ScriptErrorsSuppressed(browser, true);
        }
        #endregion
    }
}
