/*
 * Shows a sizable tool-window WebBrowser in one of two modes. With a MatrixProperty it creates a
 * BrowserBroker for page script and hooks navigation events. In that mode it applies size,
 * position and navigation from comma-separated name=value pairs in the url string, centers itself
 * over the foreground window when no left was given, and takes its title from LanguageManager.
 * With a url and a title it only navigates, centered on screen, with no broker at all. The hosted
 * control is exposed to callers through Browser.
 */
using System;
using System.Windows.Forms;
using System.Web;

using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Resources;

namespace IXRIRIA.MATRIX6.DesignerModule.Views
{
    public partial class frmWebBrowser : Form
    {
        /// <summary>
        /// Null in the url-and-title mode, where the navigation handlers are also never hooked.
        /// </summary>
        private BrowserBroker _broker;

        public System.Windows.Forms.WebBrowser Browser
        {
            get { return this.browser; }
        }
        public frmWebBrowser()
        {
            InitializeComponent();
        }
        public frmWebBrowser(IXRIRIA.MATRIX6.DesignerModule.Model.MatrixProperty property, string url):this()
        {
            _broker = new BrowserBroker(property.EncryptedUserCode);
            _broker.OnCommand += new BrowserBroker.OnCommandDel(_broker_OnCommand);
            _broker.LanguageCode = property.LanguageCode;

            this.browser.Navigated += new WebBrowserNavigatedEventHandler(browser_Navigated);
            this.browser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(browser_DocumentCompleted);
            // This constructor does not navigate by itself; a page loads only when the string
            // holds a url= pair.
            ParseParam(url);

            IntPtr strParentWindowHandle = WinAPI.GetForegroundWindow();
            // A Left of 0 means ParseParam set no left, or set it to 0. Example: a foreground
            // window at Left 100 with Width 1000 and a form 600 wide gives Left 100 + 500 - 300 =
            // 300, and Top matches the window's top.
            if (this.Left == 0)
            {
                WinAPI.Win32Rect _win32Rect = new WinAPI.Win32Rect();
                WinAPI.GetWindowRect(strParentWindowHandle, ref _win32Rect);
                this.Left = _win32Rect.Left + _win32Rect.Width / 2 - this.Width / 2;
                this.Top = _win32Rect.Top;
            }

            // The shared language code is set from the property before the title text is read.
            MatrixStrings.LanguageCode = property.LanguageCode;
            this.Text = LanguageManager.msgAuthoritySettings;
        }

        public frmWebBrowser(string url, string title)
            : this()
        {
            try
            {
                IntPtr strParentWindowHandle = WinAPI.GetForegroundWindow();
                this.ShowInTaskbar = false;
                this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                this.Text = title;
                // CenterScreen takes effect when the form is first shown, since no Left or Top is
                // set in this constructor.
                this.StartPosition = FormStartPosition.CenterScreen;
                // Any exception in this block is swallowed, which leaves an empty form.
                browser.Navigate(url);
            }
            catch (Exception ex)
            {
            }
        }

        

        void browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            ((WebBrowser)sender).Document.Window.Error += new HtmlElementErrorEventHandler(Window_Error);
        }

        /// <summary>
        /// Hooked after each document load; marking the error handled keeps the browser from
        /// reporting it further.
        /// </summary>
        void Window_Error(object sender, HtmlElementErrorEventArgs e)
        {
            e.Handled = true;
        }

        void browser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // Reassigned after every navigation so each new page reaches the broker as
            // window.external.
            this.browser.ObjectForScripting = _broker;
            this.browser.ScriptErrorsSuppressed = false;
        }

        void _broker_OnCommand(CommandArgs args)
        {
            switch (args.Command)
            {
                case enCommand.cmdClose:
                    // This is Form.Close, since this class declares no Close of its own.
                    this.Close();
                    break;
            }
        }

        private void ParseParam(string strParam)
        {
            try
            {
                string strSeperator = ",";
                // Example: "width=700,top=50" sets Width to 700 and Top to 50. A piece with no
                // '=', or one that starts with '=', is skipped.
                string[] parms = strParam.Split(strSeperator.ToCharArray());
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
                                // Navigation starts as soon as the url pair is reached, before any
                                // later pairs are applied.
                                browser.Navigate(value);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (System.Exception ex)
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
    }
}
