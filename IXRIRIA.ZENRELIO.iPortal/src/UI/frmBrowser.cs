/*
 * Hosts portal pages in a WebBrowser window whose page script talks back through a BrowserBroker
 * set as ObjectForScripting. Broker commands close the window, or resize it to a requested size
 * and, on the first such request, tile it beside windows already in the shared
 * PortalModel.OpenWindows list. On each navigation the form takes the page title, links the page's
 * window.opener to the opener browser and flags designviewer.jsp pages. Closing takes two passes:
 * the first FormClosing cancels, lets the page tear down through fnDestroyViewer and navigates to
 * about:blank, whose arrival closes the form for real.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Timers;
using System.Web;
using System.Windows.Forms;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.ZENRELIO.iPortal.Common;
using Constants = IXRIRIA.ZENRELIO.iPortal.Common.Constants;
using IXRIRIA.ZENRELIO.iPortal.Model;

using IXRIRIA.MATRIX6.DesignerModule.Views;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.Common;

using mshtml;

namespace IXRIRIA.ZENRELIO.iPortal.UI
{
    public partial class frmBrowser : Form
    {
        /// <summary>
        /// Set as ObjectForScripting after every navigation; its OnCommand event is the only route
        /// from page script into this form.
        /// </summary>
        protected BrowserBroker _broker;

        /// <summary>
        /// Set only by the constructor that takes a model, where its NewWindow2 event is hooked.
        /// </summary>
        protected SHDocVw.WebBrowser _nativeBrowser;

        /// <summary>
        /// Set once a navigated URL contains designviewer.jsp and never cleared; it makes the first
        /// close ask for confirmation.
        /// </summary>
        private bool _isDesignerURL;
        /// <summary>
        /// Null for a window with no opener; otherwise each navigation links the page's
        /// window.opener to this browser's window.
        /// </summary>
        private WebBrowser _opener = null;
        /// <summary>
        /// Lower bounds for movewindow; a requested size below a bound gets the bound itself
        /// instead of the frame margin.
        /// </summary>
        private Size _minSizepopup = new Size(270, 155);

        protected PortalModel Model { get; set; }
        public string Code { get; set; }

        /// <summary>
        /// Becomes true at the first movewindow, so later movewindow calls still resize the window
        /// but no longer move or register it.
        /// </summary>
        protected bool _isContentLoaded = false;
        /// <summary>
        /// True from the first FormClosing until about:blank is reached, so the Close issued there
        /// passes straight through.
        /// </summary>
        protected bool _isClose = false; //강제 종료 처리
        
        public frmBrowser()
        {
            InitializeComponent();
            // Starts at 85% of the current screen, e.g. 1920x1080 gives 1632x918.
            Width = (int)(Screen.FromControl(this).Bounds.Width * 0.85);
            Height = (int)(Screen.FromControl(this).Bounds.Height * 0.85);
            CenterToParent();
            _broker = new BrowserBroker("");

            // Subscribed in this base constructor so both constructors handle broker commands.
            _broker.OnCommand += new BrowserBroker.OnCommandDel(_broker_OnCommand);
        }

        /// <summary>
        /// A window the portal page opens: the page's script reaches the opener through window.opener.
        /// </summary>
        public frmBrowser(PortalModel model, string url, string title, WebBrowser opener) : this()
        {
            Model = model;
            _opener = opener;
            if (!string.IsNullOrEmpty(title)) Text = title;
            // Hooked before Navigate so the arrival of the first page is handled too.
            browser.Navigated += new WebBrowserNavigatedEventHandler(browser_Navigated);
            browser.Navigate(url);

            _nativeBrowser = (SHDocVw.WebBrowser)browser.ActiveXInstance;
            _nativeBrowser.NewWindow2 += new SHDocVw.DWebBrowserEvents2_NewWindow2EventHandler(_nativeBrowser_NewWindow2);
        }

        private void browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Hands this form's own browser control back as ppDisp, leaving Cancel unchanged.
        /// </summary>
        private void _nativeBrowser_NewWindow2(ref object ppDisp, ref bool Cancel)
        {
            ppDisp = this.browser;
        }

        /// <summary>
        /// Reads the non-public htmlWindow2 field of each HtmlWindow by reflection to reach the
        /// IHTMLWindow2 objects, then points the popup's window.opener at the opener's window.self;
        /// any failure, such as a missing document or field, is only logged.
        /// </summary>
        private void SetOpener(WebBrowser opener, WebBrowser popup)
        {
            try
            {
                // get IHTMLWindow's from the web browsers
                HtmlWindow ow = popup.Document.Window;
                HtmlWindow kw = opener.Document.Window;
                // One FieldInfo, taken from the popup's window type, is used for both windows.
                FieldInfo fi = ow.GetType().GetField("htmlWindow2", BindingFlags.NonPublic | BindingFlags.Instance);
                IHTMLWindow2 oKicked = (IHTMLWindow2)fi.GetValue(ow);
                IHTMLWindow2 kKicker = (IHTMLWindow2)fi.GetValue(kw);

                oKicked.window.opener = kKicker.window.self;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constants.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// The enCommand switch and the Code string are checked separately, so a single call can
        /// match in both.
        /// </summary>
        private void _broker_OnCommand(CommandArgs args)
        {
            switch (args.Command)
            {
                //팝업 제거
                case enCommand.cmdClose:
                    // Starts the two-pass close handled in FormClosing.
                    Close();
                    break;
            }

            string code = args.Code;
            if (code == "close")
            {
                // Holds the calling thread about one second before closing: the timer sets the
                // event after 1000 ms and WaitOne gives up after 1000 ms anyway.
                AutoResetEvent evt = new AutoResetEvent(false);

                System.Timers.Timer tmr = new System.Timers.Timer(1000d);

                tmr.Elapsed += new ElapsedEventHandler((object s, ElapsedEventArgs arg) =>
                {
                    tmr.Stop();
                    evt.Set();
                });

                tmr.Start();
                evt.WaitOne(1000);

                Close();
            }
            else if (code == "movewindow")
            {
                browser.ScrollBarsEnabled = false;

                IHTMLDocument2 htmlDocument2 = (IHTMLDocument2)browser.Document.DomDocument;
                IHTMLDocument3 htmlDocument3 = (IHTMLDocument3)browser.Document.DomDocument;

                IHTMLElement2 body = (IHTMLElement2)htmlDocument2.body;
                IHTMLElement2 element = (IHTMLElement2)htmlDocument3.documentElement;

                int bodyWidth = Math.Max(body.scrollWidth, element.scrollWidth);
                int bodyHeight = Math.Max(element.scrollHeight, body.scrollHeight);

                int currentWidth = 0;
                int currentHeight = 0;

                // Width and height come as parameters in args.Name; a missing key leaves 0, which
                // is raised to the minimum, and Convert.ToInt32 throws on non-numeric text.
                KeyValueCollection dic = Util.ParseParam(args.Name);

                if (dic.ContainsKey("width"))
                    currentWidth = Convert.ToInt32(dic["width"].Value);

                if (dic.ContainsKey("height"))
                    currentHeight = Convert.ToInt32(dic["height"].Value);

                // Sizes at or above the bound get a frame margin: width 400 becomes 425 and height
                // 300 becomes 337, while width 100 becomes 270 and height 0 becomes 155.
                if (currentWidth < _minSizepopup.Width) currentWidth = _minSizepopup.Width;
                else currentWidth += 25;

                if (currentHeight < _minSizepopup.Height) currentHeight = _minSizepopup.Height;
                else currentHeight += 37;

                this.Width = currentWidth;
                this.Height = currentHeight;

                // Locks the shared list because every window with this model reads and adds to it.
                lock (Model.OpenWindows)
                {
                    if (!_isContentLoaded)
                    {
                        if (0 < Model.OpenWindows.Count)
                        {
                            int left = 0;
                            int top = 0;

                            // Only the last window's result is used: after an even index the next
                            // spot is 10 px right of it at the same top, and after an odd index it
                            // is at the left edge below that window by the tallest height seen.
                            // One window at (0,0), 500 wide, gives (510,0); a second at (510,0)
                            // with tallest height 400 gives (0,400).
                            for (int maxHeight = 0, maxWidth = 0, i = 0; i < Model.OpenWindows.Count; i++)
                            {
                                frmBrowser win = Model.OpenWindows[i];
                                if (maxHeight < win.Height) maxHeight = win.Height;
                                if (maxWidth < win.Width) maxWidth = win.Width;

                                if (i % 2 == 0)
                                {
                                    left = win.Left + win.Width + 10;
                                    top = win.Top;
                                }
                                else
                                {
                                    left = 0;
                                    top = win.Top + maxHeight;
                                }
                            }

                            Top = top;
                            Left = left;
                        }
                        else
                        {
                            Left = 0;
                            Top = 0;
                        }

                        _isContentLoaded = true;

                        // Registered once here; FormClosed removes it again.
                        if (!Model.OpenWindows.Contains(this)) Model.OpenWindows.Add(this);
                    }
                }
            }
        }

        private void browser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            try
            {
                //about:blank에 도착하면 다시 이벤트 처리
                if (this._isClose && e.Url.ToString() == "about:blank")
                {
                    this.Close();

                    return;
                }

                WebBrowser other = (WebBrowser)sender;
                if (_opener != null) SetOpener(_opener, other);

                if (!string.IsNullOrEmpty(browser.DocumentTitle))
                    this.Text = browser.DocumentTitle;

                // Assigned again on every navigation so each new document can reach the broker.
                browser.ObjectForScripting = _broker;
                this.Focus();
                string url = e.Url.ToString();
                
                // Lower-cased, so the match ignores case; a match at index 0 does not count.
                if (0<url.ToLower().IndexOf("designviewer.jsp" )) _isDesignerURL = true;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constants.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// Posts the AES128-encrypted, URL-encoded user code to SimpleSSO.maf and blocks until the
        /// completion handler sets the event. It returns the response from its first "SSO-" onward,
        /// or the whole response when the marker is absent, and an empty string when nothing comes
        /// back or the post throws.
        /// </summary>
        private string GetSSOToken()
        {
            string token = "";
            DataSourceBase ds = new DataSourceBase();
            AutoResetEvent evt = new AutoResetEvent(false);

            try
            {
                string url = String.Format("{0}/servlet/SimpleSSO.maf?userId={1}",
                    this.Model.BaseURL,
                    HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.AES128, this.Model.UserCode))
                );

                ds.ExecuteCompleted += ((object s, RequestArgs e) =>
                {
                    try
                    {
                        token = e.ResponseData;

                        if (!string.IsNullOrEmpty(token))
                        {
                            int idx = token.IndexOf("SSO-");

                            // A marker at index 0 fails this test, but the response then already
                            // starts with it and stays as it is.
                            if (0 < idx)
                                token = token.Substring(idx);
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog(Constants.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
                    }
                    finally
                    {
                        // Set in finally so the waiting thread is released even when reading the
                        // response throws.
                        evt.Set();
                    }
                });

                ds.BeginPost(url, "", enRequestType.Page, this, "application/x-www-form-urlencoded", null);
                evt.WaitOne();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constants.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
                evt.Set();
            }

            return token;
        }

        private void frmBrowser_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Only the first close attempt enters here; the close from browser_Navigated skips
                // it because _isClose is already set.
                if (!this._isClose) //강제창 종료
                {
                    this._isClose = true; //강제 종료 처리
                    // Cancelled so the page can be torn down and blanked before the form really
                    // closes.
                    e.Cancel = true; //Form 종료 취소
                    if (this._isDesignerURL)
                    {
                        if (MessageBox.Show(LanguageManager.msgQuitMessageNoSave, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                             == DialogResult.No)
                        {
                            // Answering No clears the flag, so the next close attempt asks again.
                            this._isClose = false;
                            return;
                        }
                        browser.Document.InvokeScript("fnDestroyViewer");
                    }
                    else
                    {
                        browser.Document.InvokeScript("fnDestroyViewer");
                    }
                    // Arrival at about:blank runs browser_Navigated, which closes the form; if
                    // InvokeScript throws, this line is skipped, the close stays cancelled and
                    // _isClose stays true, so the next close attempt goes through at once.
                    browser.Navigate("about:blank");
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constants.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        private void frmBrowser_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Drops this form from both registries so later tiling skips it; a key that a later popup
            // with the same key took over stays with that popup.
            if (Model.Windows.ContainsKey(Code) && Model.Windows[Code] == this) Model.Windows.Remove(Code);
            if (Model.OpenWindows.Contains(this)) Model.OpenWindows.Remove(this);
        }
    }
}
