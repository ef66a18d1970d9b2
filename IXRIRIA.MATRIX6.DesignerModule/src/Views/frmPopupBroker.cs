/*
 * Hosts an invisible WebBrowser popup that stays out of the taskbar, whose page talks back through
 * a BrowserBroker exposed as the script object. The constructor builds the broker from the user
 * code and language of a MatrixProperty and hooks navigation events. It then applies size and
 * position from name=value pairs in the url string, and navigates with a form-urlencoded content
 * type. After each navigation the broker is reattached for script, and after each document load
 * window script errors are marked handled. A close command from the broker blanks the page and
 * disposes the form.
 */
using System;
using System.Windows.Forms;

using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Resources;

namespace IXRIRIA.MATRIX6.DesignerModule.Views
{
    public partial class frmPopupBroker : Form
    {
        /// <summary>
        /// Created only by the property-based constructor, which is also the only place the browser
        /// events are hooked.
        /// </summary>
        private BrowserBroker _broker;

        protected override CreateParams CreateParams
        {
            get
            {
                // Tool windows are left out of the taskbar and the Alt+Tab list, which matches
                // ShowInTaskbar being turned off in the constructor.
                CreateParams cp = base.CreateParams;

                // turn on WS_EX_TOOLWINDOW style bit
                cp.ExStyle |= 0x80;

                return cp;
            }
        }

        public frmPopupBroker()
        {
            InitializeComponent();

            // Fully transparent from the start, so the window is never visible even while it is
            // shown.
            this.Opacity = 0.0;
            this.ShowInTaskbar = false;
        }

        public frmPopupBroker(IXRIRIA.MATRIX6.DesignerModule.Model.MatrixProperty  property, string url) : this()
        {
            _broker = new BrowserBroker(property.EncryptedUserCode);
            _broker.OnCommand += new BrowserBroker.OnCommandDel(_broker_OnCommand);
            _broker.LanguageCode = property.LanguageCode;

            this.browser.Navigated += new WebBrowserNavigatedEventHandler(browser_Navigated);
            this.browser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(browser_DocumentCompleted);
            ParseParam(url);
            MatrixStrings.LanguageCode = property.LanguageCode;

            browser.Navigate(url, null, null, "Content-Type: application/x-www-form-urlencoded");
        }

        void browser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // Set after every navigation so each newly loaded page reaches the broker as
            // window.external.
            this.browser.ObjectForScripting = _broker;
            this.browser.ScriptErrorsSuppressed = false;
        }

        /// <summary>
        /// Hooks the page window's Error event each time a document finishes loading, so its script
        /// errors reach Window_Error.
        /// </summary>
        void browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            ((WebBrowser)sender).Document.Window.Error += new HtmlElementErrorEventHandler(Window_Error);
        }

        void Window_Error(object sender, HtmlElementErrorEventArgs e)
        {
            // Marking the error handled keeps the browser from reporting it any further.
            e.Handled = true;
        }

        void _broker_OnCommand(CommandArgs args)
        {
            switch (args.Command)
            {
                case enCommand.cmdClose:
                    // Calls this class's own Close, which blanks the page and then disposes the
                    // form.
                    this.Close();
                    break;
                case enCommand.cmdLoadComplete:
                    break;
            }
        }
        
        private void ParseParam(string strParam)
        {
            try
            {
                // Example: "width=400,height=300,left=NaN" sets Width to 400, Height to 300 and
                // Left to 0. A piece with no '=', or one that starts with '=', is ignored.
                string[] parms = strParam.Split(',');
                foreach (string parm in parms)
                {
                    string key = "";
                    string value = "";
                    int i = 0;
                    i = parm.IndexOf('=');
                    if (0 < i)
                    {
                        key = parm.Substring(0, i).Trim();
                        value = parm.Substring(i + 1).Trim();
                        switch (key)
                        {
                            case "title":
                                break;
                            case "width":
                                Width = GetValue(value);
                                break;
                            case "height":
                                Height = GetValue(value);
                                break;
                            case "left":
                                Left = GetValue(value);
                                break;
                            case "top":
                                Top = GetValue(value);
                                break;
                            case "url":
                                // Navigates to the value alone; the constructor still navigates to
                                // the full url string afterward.
                                browser.Navigate(value);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A bad number ends parsing at that pair, and the pairs before it stay applied.
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.EXCEPTION, ex.ToString());
            }
        }

        private int GetValue(string value)
        {
            int y = 0;
            // An empty value or "NaN" gives 0. Text such as "12.5" makes Convert.ToInt32 throw,
            // and ParseParam catches that.
            if (!string.IsNullOrEmpty(value) && value != "NaN")
                y = Convert.ToInt32(value);
            return y;
        }

        public void Close()
        {
            // Replaces the page with a blank one before the form and its browser are disposed.
            browser.Navigate(new Uri("about:blank"));
            this.Dispose();
        }
    }
}
