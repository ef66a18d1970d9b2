/*
 * Hosts a web page in a WPF WebBrowser as a plugin popup for an open or save dialog, and relays
 * messages between that page and the plugin model. Assigning Model builds a BrowserBroker from the
 * model's MatrixProperty. browser_Loaded exposes that broker to page script, and Window_Loaded
 * navigates to the shell URL. The broker's OnCommand events then drive _broker_OnCommand, which
 * calls page script to start the dialog once the page has loaded and forwards close, open and save
 * results to the model through SendCommand. Model must be set before the control loads, since both
 * load handlers read the fields it fills.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using IXRIRIA.ZENRELIO.Core;


using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Model;

using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.Views
{
    public partial class ShellWindow : UserControl,IPluginPopup
    {
        #region Private Variables

        /// <summary>
        /// Receives calls from page script once attached as ObjectForScripting and raises
        /// OnCommand; a new one is created on each Model assignment.
        /// </summary>
        BrowserBroker _broker = null;
        IPluginModel _pluginModel = null; //화면 호출시에 받아오는 값
        MatrixProperty _property = null;

        #endregion

        #region Model

        /// <summary>
        /// The setter needs a non-null model whose Property is a MatrixProperty, or dereferencing
        /// the cast result throws. The broker gets the encrypted user code and language code here,
        /// so it exists before browser_Loaded hands it to the page.
        /// </summary>
        public IPluginModel Model
        {
            set
            {
                _pluginModel = value;

                _property = _pluginModel.Property as MatrixProperty;
                _broker = new BrowserBroker(_property.EncryptedUserCode);
                _broker.OnCommand += new BrowserBroker.OnCommandDel(_broker_OnCommand);
                _broker.LanguageCode = _property.LanguageCode;
            }
            get
            {
                return _pluginModel;
            }
        }

        #endregion

        public System.AddIn.Contract.INativeHandleContract Window { get; set; }

        public FrameworkElement View { get; set; }

        public string Title { get; set; }


        #region Event

        public event System.EventHandler Disposed;

        #endregion

        public ShellWindow()
        {
            InitializeComponent();
        }

        private void _nativeBrowser_NewWindow(string URL, int Flags, string TargetFrameName, ref Object PostData, string Headers, ref bool Processed)
        {
            
        }

        public ShellWindow(System.Windows.FrameworkElement view)
            : this()
        {
            View = view;
        }

        /// <summary>
        /// Disposes the browser, then raises Disposed. If disposal throws, the exception is logged,
        /// Disposed is not raised, and true is still returned.
        /// </summary>
        public bool Dispose()
        {
            try
            {
                browser.Dispose();

                if (Disposed != null)
                    Disposed(this, EventArgs.Empty);
            }
            catch (Exception oException)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, oException.ToString());
            }

            return true;
        }

        /// <summary>
        /// Closing runs the same teardown as an explicit Dispose call.
        /// </summary>
        private void ShellWindow_Closed(object sender, EventArgs e)
        {
            Dispose();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.DEBUG, "ShellWindow loaded");

                string url;

                // Bit 8192 of EnableFeature overwrites ShellURL on the shared property with a
                // fixed page whose path already carries a query string, so the token is joined
                // with '&' rather than '?'. For example, EnableFeature 8200 gives 8200 & 8192 =
                // 8192, and with token T the URL becomes
                // BaseURL/iMgt/shell.jsp?moduletype=12&token=T.
                if (0 < (_property.EnableFeature & 8192))
                {
                    _property.ShellURL = "iMgt/shell.jsp?moduletype=12";
                    url = string.Format("{0}/{1}", _property.BaseURL, _property.ShellURL);
                    if (!string.IsNullOrEmpty(_property.Token))
                        url += string.Format("&token={0}", _property.Token);
                }
                else
                {
                    // Otherwise the configured ShellURL is used as it is and the token starts the
                    // query string; a null or empty token adds nothing.
                    url = string.Format("{0}/{1}", _property.BaseURL, _property.ShellURL);
                    if (!string.IsNullOrEmpty(_property.Token))
                        url += string.Format("?token={0}", _property.Token);
                }

                browser.Navigate(new Uri(url));
            }
            catch (Exception oException)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, oException.ToString());
            }
        }

        /// <summary>
        /// Dispatches commands raised by page script through the broker. Any exception is logged
        /// here, so a failing command does not propagate back into the page's call.
        /// </summary>
        void _broker_OnCommand(CommandArgs args)
        {
            try
            {
                #region Event traffic

                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.DEBUG, string.Format("_broker_OnCommand {0}", args.Command));

                switch (args.Command)
                {
                    case enCommand.cmdNone:
                        // Only the openwindow code opens a modal browser window for the given
                        // name; cmdNone with any other code does nothing.
                        if (args.Code == "openwindow")
                        {
                            frmWebBrowser window = new frmWebBrowser(_property, args.Name);
                            window.ShowDialog();
                        }
                        break;

                    case enCommand.cmdLoadComplete:
                        {
                            // Runs after the page reports it has loaded, so its script functions
                            // can be called. The dialog type chooses fnOpenDialog or fnSaveDialog,
                            // and the model's filter, filter index and folder namespace are passed
                            // in the order listed.
                            if (_pluginModel.DialogType == enDialogType.dlgOpen)
                                browser.InvokeScript("fnOpenDialog", new object[] { _pluginModel.FileFilter, _pluginModel.DefaultFilterIndex, _pluginModel.FolderNameSpace, true });
                            else
                                browser.InvokeScript("fnSaveDialog", new object[] { _pluginModel.Name
                                                                                    , _pluginModel.Description
                                                                                    , _pluginModel.FileFilter
                                                                                    , _pluginModel.DefaultFilterIndex
                                                                                    , _pluginModel.FolderNameSpace
                                                                                    , true
                                                                                    , _pluginModel.InputDescriptionCheck });
                        }
                        break;

                    // Close, open and save results go to the plugin model under the command names
                    // OnClose, Open and SaveAs, with the page's arguments in the order listed.
                    case enCommand.cmdClose:
                        _pluginModel.SendCommand("OnClose", new object[] { args.Result });
                        break;

                    case enCommand.cmdOpen:
                        _pluginModel.SendCommand("Open", new object[] { args.IsLocal, args.Code, args.Name, args.Description, args.FolderCode });
                        break;

                    case enCommand.cmdSave:
                        _pluginModel.SendCommand("SaveAs", new object[] { args.IsLocal, args.Code, args.Name, args.Description, args.FolderCode });
                        break;
                    case enCommand.cmdNew:
                        break;
                    case enCommand.cmdTemplateNew:

                        break;
                }
                #endregion
            }
            catch (Exception oException)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, oException.ToString());
            }
        }

        /// <summary>
        /// Script error suppression is reapplied after each navigation.
        /// </summary>
        private void browser_Navigated(object sender, NavigationEventArgs e)
        {            
            WPFWebBrowserHelper.ScriptErrorsSuppressed(browser, true);
        }

        /// <summary>
        /// Attaching the broker as ObjectForScripting lets page script call into it. If Model has
        /// not been set yet, the broker is still null and null is attached.
        /// </summary>
        private void browser_Loaded(object sender, RoutedEventArgs e)
        {
            ((WebBrowser)sender).ObjectForScripting = _broker;

            try
            { }
            catch (Exception oException)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, oException.ToString());
            }
        }

        
    }
}
