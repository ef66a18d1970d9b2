/*
 * Hosts a WebBrowser as a plugin popup and wires it to a BrowserBroker so page script can reach
 * the designer. Model must be set before the control loads, because that setter reads the
 * MatrixProperty and creates the broker. Loading navigates to DatasetXML as a URL, with the token
 * appended when present. The broker becomes ObjectForScripting once the browser loads, and script
 * errors are suppressed after each navigation.
 */
using System;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using System.AddIn.Contract;
using System.Windows.Controls;
using System.Windows;

namespace IXRIRIA.MATRIX6.DesignerModule.Views
{
    /// <summary>
    /// BrowserView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class BrowserView : UserControl, IPluginPopup
    {
        MatrixProperty _property;

        BrowserBroker _broker;
        bool _isLoaded;

        IPluginModel _pluginModel;
        public IPluginModel Model
        {
            get
            {
                return _pluginModel;
            }
            set
            {
                _pluginModel = value;
                // Throws InvalidCastException if the model's Property is not a MatrixProperty.
                _property = (MatrixProperty)_pluginModel.Property;

                _broker = new BrowserBroker(_property.EncryptedUserCode);
                _broker.OnCommand += new BrowserBroker.OnCommandDel(_broker_OnCommand);
                _broker.LanguageCode = _property.LanguageCode;
            }
        }
        public INativeHandleContract Window { get; set; }

        public BrowserView()
        {
            InitializeComponent();
            _isLoaded = false;
        }

        public BrowserView(FrameworkElement view)
            : this()
        {
            View = view;
        }

        public FrameworkElement View { get; set; }
        public string Title { get; set; }

        public bool Dispose()
        {
            try
            {
                browser.Dispose();

                if (Disposed != null) Disposed(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            // Returns true even when disposal failed and was logged.
            return true;
        }

        public event EventHandler Disposed;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            string strDatasetXML = _pluginModel.DatasetXML;
            // Appends "&token=" plus the token to the string as it stands, and new Uri throws if
            // the result is not an absolute URI.
            if (!string.IsNullOrEmpty(_property.Token))  strDatasetXML += string.Format("&token={0}", _property.Token);
            browser.Navigate(new Uri(strDatasetXML));
        }

        private void _broker_OnCommand(CommandArgs args)
        {
        }

        private void browser_Loaded(object sender, RoutedEventArgs e)
        {
            ((WebBrowser)sender).ObjectForScripting = _broker;
        }

        private void browser_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            //WScriptErrorsSuppressed(이벤트메소드 안에서 처리)
           Common.WPFWebBrowserHelper.ScriptErrorsSuppressed(browser, true);
        }
    }
}
