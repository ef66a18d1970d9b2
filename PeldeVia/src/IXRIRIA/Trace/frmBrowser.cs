/*
 * Hosts a hidden web page and reports back through the broker's result arguments. The flow runs
 * constructor, then Navigate, then either a broker command or a failure path, which raises
 * OnCommandCompleted. The constructor builds the start URL, adding an SSO token if asked. Navigate
 * first probes the URL with a plain HTTP request and only loads it in the browser if no error code
 * has been recorded. resultArgs and ErrorCode are shared by every path and reused, not replaced.
 * Closing the form sends the browser to about:blank, and that navigation raises OnBrowerClosed.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Security.Cryptography;
using System.Web;
using System.Drawing;

namespace IXRIRIA.Trace {
    public partial class frmBrowser : Form {
        #region Fields    
        /// <summary>
        /// Supplies the commands handled by _broker_OnCommand and its Module value for every
        /// result; it is also exposed to page script in frmBrowser_Load.
        /// </summary>
        private PeldeVia.Check.BrowserBroker _broker;
        private HtmlDocument htmlDocument;
        /// <summary>
        /// Set only when the top-level document finishes loading; while false,
        /// frmBrowser_Deactivate treats losing focus as a failed load.
        /// </summary>
        private bool isBrowserloadFinished;
        /// <summary>
        /// Created lazily by whichever failure path runs first and overwritten by each broker
        /// command, so later paths update the same object.
        /// </summary>
        private PeldeVia.Check.Model.CommandArgs resultArgs {
            get;
            set;
        }
        private HttpWebRequest webRequest;
        private HttpWebResponse webResponse;
        private HttpStatusCode webRequestStatusCode;
        private string fullURL;
        /// <summary>
        /// An empty value means no error has been recorded; Navigate skips the browser navigation
        /// when it is not empty.
        /// </summary>
        public string ErrorCode {
            get;
            set;
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised from browser_Navigated once the closing about:blank page has loaded, carrying the
        /// last resultArgs.
        /// </summary>
        public event EventHandler<PeldeVia.Check.Model.CommandArgs> OnBrowerClosed;
        public event EventHandler<PeldeVia.Check.Model.CommandArgs> OnCommandCompleted;
        #endregion 

        #region Delegate Function
        public void RaiseOnCommandCompleted(object sender, PeldeVia.Check.Model.CommandArgs e) {
            if (OnCommandCompleted != null)
                OnCommandCompleted(sender, e);
        }
        #endregion Delegate Function

        /// <summary>
        /// Keeps each top-level control's font size but swaps the family for frmMain.DefaultFont;
        /// nested controls are not visited, and any exception silently stops the loop.
        /// </summary>
        public void SetFrmDefaultFont() {
            Control.ControlCollection ctls = this.Controls;
            float fFontSize = 0f;
            Font nFont = null;
            try {
                if (!string.IsNullOrEmpty(frmMain.DefaultFont)) {
                    fFontSize = 0f;
                    nFont = null;
                    foreach (Control ctl in ctls) {
                        fFontSize = ctl.Font.Size;
                        nFont = new System.Drawing.Font(frmMain.DefaultFont, fFontSize);
                        ctl.Font = nFont;
                    }
                }
            } catch {
            }
        }

        public frmBrowser() {
            InitializeComponent();
            SetFrmDefaultFont();
            resultArgs = null;
            this.ErrorCode = string.Empty;
            this.isBrowserloadFinished = false;
            // Example: on a 1920x1080 screen the form becomes 192x108; OnLoad also makes it fully
            // transparent.
            this.Width = (int)(Screen.FromControl(this).Bounds.Width * 0.1);
            this.Height = (int)(Screen.FromControl(this).Bounds.Height * 0.1);
            CenterToParent();
        }


        public frmBrowser(string baseUrl, string userCode, string startUrl, string title, PeldeVia.Check.BrowserBroker broker, bool isUseSSO = false)
            : this() {
            this._broker = broker;
            this._broker.OnCommand += new PeldeVia.Check.BrowserBroker.OnCommandDel(_broker_OnCommand);
            this.FormClosed += new FormClosedEventHandler(frmBrowser_FormClosed);
            this.browser.DocumentCompleted +=
                    new WebBrowserDocumentCompletedEventHandler(browser_DocumentCompleted);
            this.fullURL = string.Empty;
            Control.CheckForIllegalCrossThreadCalls = false;
            this.Deactivate += new EventHandler(frmBrowser_Deactivate);
            // If the token request fails, fullURL stays empty, so a later Navigate call reports
            // MTXWRER000 rather than this code.
            if (isUseSSO) {
                try {
                    string token = GetSSOToken(baseUrl, userCode);
                    if (token == null)
                        throw new InvalidOperationException();
                    startUrl += string.Format("&token={0}", token);
                    fullURL = string.Format("{0}/{1}", baseUrl, startUrl);
                } catch (Exception) {
                    this.ErrorCode = "MTXCIER010";
                    if (resultArgs == null)
                        resultArgs = new PeldeVia.Check.Model.CommandArgs();
                    resultArgs.Result = false;
                    resultArgs.Module = _broker.Module;
                    resultArgs.ErrorCode = this.ErrorCode;
                }
            }
            else
                fullURL = string.Format("{0}/{1}", baseUrl, startUrl);
            this.Text = title;
        }
        /// <summary>
        /// Fires when the form loses focus while the page is still loading. A failed result
        /// (existing or newly built with "Script Error--") is reported and the form closes; a
        /// result already marked successful is left alone.
        /// </summary>
        private void frmBrowser_Deactivate(object sender, EventArgs e) {
            try {
                if (browser != null) {
                    if (browser.ReadyState != WebBrowserReadyState.Complete && browser.IsBusy && !isBrowserloadFinished) {
                        if (resultArgs == null) {
                            resultArgs = new PeldeVia.Check.Model.CommandArgs();
                            resultArgs.Result = false;
                            if (string.IsNullOrEmpty(this.ErrorCode)) {
                                this.ErrorCode = "Script Error--";
                            }
                            resultArgs.ErrorCode = this.ErrorCode;
                        }
                        resultArgs.Module = _broker.Module;
                        if (!resultArgs.Result) {
                            RaiseOnCommandCompleted(this, resultArgs);
                            Close();
                        }
                    }
                }
            } catch (Exception) {
            }
        }
        /// <summary>
        /// Callers must run this after construction; every failure raises OnCommandCompleted with
        /// Result false instead of throwing.
        /// </summary>
        public void Navigate() {

            if (string.IsNullOrEmpty(fullURL) || string.IsNullOrEmpty(fullURL.Trim())) {
                this.ErrorCode = "MTXWRER000";
                if (resultArgs == null)
                    resultArgs = new PeldeVia.Check.Model.CommandArgs();
                resultArgs.Result = false;
                resultArgs.Module = _broker.Module;
                resultArgs.ErrorCode = this.ErrorCode;
                RaiseOnCommandCompleted(this, resultArgs);
                return;
            }
            try {
                try {
                    webRequest = (HttpWebRequest)HttpWebRequest.Create(fullURL);
                } catch (Exception) {
                    webRequest = null;
                    this.ErrorCode = "MTXWRER001";
                    if (resultArgs == null)
                        resultArgs = new PeldeVia.Check.Model.CommandArgs();
                    resultArgs.Result = false;
                    resultArgs.Module = _broker.Module;
                    resultArgs.ErrorCode = this.ErrorCode;
                    RaiseOnCommandCompleted(this, resultArgs);
                    return;
                }
                if (webRequest != null) {
                    webRequest.Method = "GET";
                    // With redirects off, a 3xx response is returned normally instead of being
                    // followed, so only error statuses reach the WebException handler.
                    webRequest.AllowAutoRedirect = false; //Redirect 하지 않고 StatusCode 확인
                    webResponse = (HttpWebResponse)webRequest.GetResponse();
                    StreamReader responseReader = new StreamReader(webResponse.GetResponseStream());
                    webRequestStatusCode = webResponse.StatusCode;

                    // Close response to avoid exceeding connection threshold
                    webResponse.Close();
                }
            } catch (WebException ex) {
                if (ex.Status == WebExceptionStatus.ProtocolError) {
                    webResponse = (HttpWebResponse)ex.Response;
                    webRequestStatusCode = webResponse.StatusCode;
                    // Example: a 404 gives "MTXWRER001_NotFound_" followed by the exception
                    // message.
                    this.ErrorCode = "MTXWRER001_" + webRequestStatusCode.ToString() + "_" + ex.Message.ToString();
                    if (resultArgs == null)
                        resultArgs = new PeldeVia.Check.Model.CommandArgs();
                    resultArgs.Result = false;
                    resultArgs.Module = _broker.Module;
                    resultArgs.ErrorCode = this.ErrorCode;
                }
                else {
                    this.ErrorCode = "MTXWRER002_" + ex.Message.ToString();
                    if (resultArgs == null)
                        resultArgs = new PeldeVia.Check.Model.CommandArgs();
                    resultArgs.Result = false;
                    resultArgs.Module = _broker.Module;
                    resultArgs.ErrorCode = this.ErrorCode;
                }
                RaiseOnCommandCompleted(this, resultArgs);
                return;
            }
            try {
                // A previously recorded error code blocks navigation, and the stored result is
                // reported instead.
                if (!string.IsNullOrEmpty(this.ErrorCode)) {
                    RaiseOnCommandCompleted(this, resultArgs);
                }
                else {
                    browser.Navigate(new Uri(fullURL));
                }
            } catch (Exception) {
                if (resultArgs == null)
                    resultArgs = new PeldeVia.Check.Model.CommandArgs();
                resultArgs.Result = false;
                resultArgs.Module = _broker.Module;
                if (string.IsNullOrEmpty(this.ErrorCode)) {
                    this.ErrorCode = "MTXCIER011";
                }
                resultArgs.ErrorCode = this.ErrorCode;
                RaiseOnCommandCompleted(this, resultArgs);
            }
        }

        /// <summary>
        /// 웹브라우저 컨트롤에서 페이지 로드가 완료 되었을때 발생하는 이벤트 핸들러
        /// </summary>
        /// <param name="sender">일반적으로 웹브라우저컨트롤을 의미</param>
        /// <param name="e">Url을 변경하면 발생, Url에 변화가 없다면 발생지 않음</param>
        void browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e) {
            // Frames raise their own DocumentCompleted events, so only the event whose URL matches
            // the browser's top-level URL marks the load finished.
            if (e.Url.AbsoluteUri == browser.Url.AbsoluteUri) {
                isBrowserloadFinished = true;
            }
        }

        /// <summary>
        /// Every command replaces resultArgs, so a later close or deactivate reports the broker's
        /// latest arguments. Only cmdLoadComplete is forwarded to OnCommandCompleted.
        /// </summary>
        void _broker_OnCommand(PeldeVia.Check.Model.CommandArgs args) {
            resultArgs = args;
            switch (args.Command) {
                case enChkCommand.cmdLoadComplete:
                    RaiseOnCommandCompleted(this, args);
                    break;
                case enChkCommand.cmdClose:
                    break;
            }
        }

        void _nativeBrowser_NewWindow2(ref object ppDisp, ref bool Cancel) {
            ppDisp = browser;
        }

        #region 브라우저 Closed Eve nt

        /// <summary>
        /// Second half of closing: frmBrowser_FormClosed sets _isClose and loads about:blank, and
        /// that navigation lands here. After closing, the last result goes out via OnBrowerClosed
        /// and is then cleared so it is sent only once.
        /// </summary>
        void browser_Navigated(object sender, WebBrowserNavigatedEventArgs e) {
            if ((_isClose) && e.Url.ToString() == "about:blank") {
                this.Close();

                try {
                    try {
                        if (resultArgs != null)
                            OnBrowerClosed(this, resultArgs);
                    } catch (Exception) {

                    }

                } finally {
                    resultArgs = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// SSO TOKEN 값을 요청함. 
        /// </summary>
        private string GetSSOToken(string baseUrl, string userCode) {
            // Returns the trimmed response body, or null if building the request, sending it or
            // reading the response throws.
            string strToken = "";
            try {
                // 1.SSO TOKEN API URL
                string strUri = string.Format("{0}/servlet/SimpleSSO.maf?userId={1}", baseUrl, HttpUtility.UrlEncode(IXRIRIA.ZENRELIO.Core.Data.MTXEncoder.Encrypt(IXRIRIA.ZENRELIO.Core.Data.enEncodeType.encSEED, userCode)));
                // 2. 요청 오브젝트 생성
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(strUri);
                // The user code is encrypted with the SEED encoder type and URL-encoded before
                // being placed in the query string.
                request.UserAgent = "MatrixCore3.0 WinHTTP";
                // 3. 응답 얻기
                using (WebResponse response = request.GetResponse())
                //4. 응답읽기
                using (Stream webStream = response.GetResponseStream())
                using (StreamReader reader = new StreamReader(webStream)) {
                    strToken = reader.ReadToEnd().Trim();
                }
            } catch (Exception) {
                strToken = null;
            }
            return strToken;
        }

        #region EventHandler 
        /// <summary>
        /// Calls the page's fnDestroyViewer, then loads about:blank once; _isClose guards against
        /// repeating this when browser_Navigated calls Close again. The catch repeats the
        /// navigation so a missing script or document does not skip it.
        /// </summary>
        private void frmBrowser_FormClosed(object sender, FormClosedEventArgs e) {
            try {
                browser.Document.InvokeScript("fnDestroyViewer");
                if (!_isClose) {
                    _isClose = true;
                    browser.Navigate("about:blank");
                }

            } catch (Exception) {
                if (!_isClose) {
                    _isClose = true;
                    browser.Navigate("about:blank");
                }

            }
        }

        private void frmBrowser_FormClosing(object sender, FormClosingEventArgs e) {
            try {
                browser.Document.InvokeScript("fnDestroyViewer");
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Detaches the handlers added by the constructors and clears the shared result state;
        /// exceptions are ignored.
        /// </summary>
        public void Dispose() {
            try {
                this.browser.Dispose();
                this._broker.OnCommand -= new PeldeVia.Check.BrowserBroker.OnCommandDel(_broker_OnCommand);
                this.FormClosed -= new FormClosedEventHandler(frmBrowser_FormClosed);
                this.browser.DocumentCompleted -=
                        new WebBrowserDocumentCompletedEventHandler(browser_DocumentCompleted);
                this.Deactivate -= new EventHandler(frmBrowser_Deactivate);
                resultArgs = null;
                ErrorCode = null;
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Becomes true once closing has started; browser_Navigated acts on about:blank only after
        /// that.
        /// </summary>
        protected bool _isClose = false;

        private void frmBrowser_Load(object sender, EventArgs e) {
            browser.ObjectForScripting = _broker;
        }
        #endregion

        /// <summary>
        /// Zero opacity keeps the form invisible while the browser works.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            this.Opacity = 0d;
            base.OnLoad(e);
        }
    }
}
