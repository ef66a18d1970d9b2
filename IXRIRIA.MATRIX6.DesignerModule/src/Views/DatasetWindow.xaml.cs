/*
 * Embeds a browser-based dataset editor as a plugin popup. Assigning `Model` casts `Property` to
 * `MatrixProperty`. It then builds a `BrowserBroker` from the encrypted user code and variable
 * XML, subscribes to its commands, and copies the language, resource string and source type. On
 * load, or via `Init`, the browser navigates to a URL built from `BaseURL`, `DataSourceURL`, a
 * type chosen by the source type, and an optional token. The page answers through the broker in
 * three ways. A metadata-load report makes the control send the host window size back to the page.
 * A load-complete report pushes stored XML into the page. A set-dataset report is relayed to the
 * plugin model. The OK button hands applying to the page's `fnApply` script.
 */
using System;
using System.AddIn.Contract;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Navigation;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Model;

namespace IXRIRIA.MATRIX6.DesignerModule.Views
{
    /// <summary>
    /// DatasetWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DatasetWindow : UserControl, IPluginPopup
    {
        MatrixProperty _property;
        enDataSourceType _sourceType;
        BrowserBroker _broker;
        bool _isLoaded;

        private IPluginModel _pluginModel;

        /// <summary>
        /// Must be set before the control loads, because navigation reads `_property` and
        /// `browser_Loaded` exposes `_broker` to the page.
        /// </summary>
        public IPluginModel Model
        {
            get { return _pluginModel; }
            set {
                _pluginModel = value;
                _property = (MatrixProperty)_pluginModel.Property;
                // Each assignment creates a new broker from the encrypted user code and the
                // model's variable XML, then subscribes to it.
                _broker = new BrowserBroker(_property.EncryptedUserCode, _pluginModel.VariableXML);
                _broker.OnCommand += _broker_OnCommand;
                _broker.LanguageCode = _property.LanguageCode;
                _broker.ResourceString = _pluginModel.ResourceString;
                // The source type later picks the `type=` query value used in navigation.
                this.SourceType = _pluginModel.SourceType;
            }
        }

        public INativeHandleContract Window { get; set; }
        public enDataSourceType SourceType { get => _sourceType; set => _sourceType =  value; }

        public DatasetWindow()
        {
            InitializeComponent();
            
            _isLoaded = false;
        }

        public DatasetWindow(FrameworkElement view) : this()
        {
            View = view;
            
        }

        #region IPluginPopup Members
        public FrameworkElement View { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Disposes the browser, then raises `Disposed`; exceptions are logged and the result is
        /// always true.
        /// </summary>
        public bool Dispose()
        {
            try
            {
                browser.Dispose();
                
                if (this.Disposed != null)
                    Disposed(this, EventArgs.Empty);

            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, e.ToString());
            }
            return true;
        }

        public event EventHandler Disposed;

        /// <summary>
        /// Performs the same navigation that `UserControl_Loaded` does.
        /// </summary>
        public void Init()
        {
            NaviageDatasetWindow();
        }
        #endregion

        private void DatasetWindow_Closed(object sender, EventArgs e)
        {
            Dispose();
        }

        private void _broker_OnCommand(CommandArgs args)
        {
            try
            {
                switch (args.Command)
                {
                    case enCommand.cmdMetaLoadCompleted:
                        // Measures the top-level window hosting this control through its native
                        // handle and passes the window's width and height to the page's
                        // `setMetaInitSize`.
                        WinAPI.Win32Rect rt = new WinAPI.Win32Rect();
                        System.Windows.Window window = System.Windows.Window.GetWindow(this);
                        WindowInteropHelper interopHelper = new WindowInteropHelper(window);
                        WinAPI.GetWindowRect(interopHelper.Handle, ref rt);
                        browser.InvokeScript("setMetaInitSize", rt.Width, rt.Height);
                        break;
                    case enCommand.cmdLoadComplete:
                        _isLoaded = true;

                        // Stored XML is pushed only after the page reports it is ready; when
                        // `XMLText` is empty, nothing is sent.
                        if (!string.IsNullOrEmpty(_pluginModel.XMLText))
                        {
                            browser.InvokeScript("setDataSet", _pluginModel.XMLText);
                        }
                        break;
                    case enCommand.cmdSetDataset:
                        // Relays the page's output type and XML to the plugin model under the
                        // command name `SetDataset`.
                        _pluginModel.SendCommand("SetDataset", args.OutputType, args.XMLText);
                        break;
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, e.ToString());
            }
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
        }

        private void browser_Loaded(object sender, RoutedEventArgs e)
        {
            this.browser.ObjectForScripting = this._broker;

        }
        private void NaviageDatasetWindow()
        {
            try
            {
                // When bit 8192 of `EnableFeature` is set, `DataSourceURL` is overwritten on the
                // property object itself, so later readers of that property see the replaced path.
                if (0 < (_property.EnableFeature & 8192))
                    _property.DataSourceURL = "iStudio/metawizardfm.jsp";

                string webURL = string.Format("{0}/{1}", _property.BaseURL,_property.DataSourceURL);

                // The logged URL is the base path only, before the query string is appended.
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("===> NaviageDatasetWindow URL : {0}", webURL));

                webURL += "?type=";
                // Example: with `BaseURL` "B", `DataSourceURL` "P" and source type `Query`, the
                // result is "B/P?type=QE"; a source type outside these four cases leaves "?type="
                // with no value.
                switch (_sourceType)
                {
                    case enDataSourceType.iMETA:
                        webURL += "Meta";
                        break;
                    case enDataSourceType.iMETALayout:
                        webURL += "MetaLayout";
                        break;
                    case enDataSourceType.Query:
                        webURL += "QE";
                        break;
                    case enDataSourceType.QueryBuilder:
                        webURL += "QB";
                        break;
                }
                // The token parameter is added only when a non-empty token exists.
                if (!string.IsNullOrEmpty(_property.Token))
                    webURL += string.Format("&token={0}", _property.Token);

                // A malformed URL throws `UriFormatException`, which the catch below logs.
                browser.Navigate(new Uri(webURL));
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, e.ToString());
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void browser_Navigated(object sender, NavigationEventArgs e)
        {
            // Reapplied after each navigation so the new page's script errors are suppressed.
            WPFWebBrowserHelper.ScriptErrorsSuppressed(browser, true);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Applying is done entirely by the page script; this handler changes no local state.
            browser.InvokeScript("fnApply");
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancels any close request routed to this handler, so the window stays open.
            e.Cancel = true;
        }

        private void Window_Activated(object sender, EventArgs e)
        {
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Navigates each time the control raises `Loaded`.
            NaviageDatasetWindow();
        }
    }
}
