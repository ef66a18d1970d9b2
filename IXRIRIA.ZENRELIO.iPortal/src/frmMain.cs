/*
 * Hosts the portal in an embedded browser form and connects page script with the desktop. A form
 * built without a model reads its addresses from configuration; one built with a model first
 * fetches a token from an SSO servlet and adds it to the start address. On every navigation the
 * broker is set as ObjectForScripting, so script commands reach _broker_OnCommand, which stores
 * the user code, closes the form or moves child windows. New-window requests either relaunch this
 * executable as a separate process or open owned frmBrowser windows kept in Model.Windows by key.
 * Closing takes two passes, guarded by _isClose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Web;

using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;

using IXRIRIA.ZENRELIO.iPortal.Model;
using IXRIRIA.ZENRELIO.iPortal.UI;

using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Views;
using IXRIRIA.MATRIX.MultiLanguagePack;


namespace IXRIRIA.ZENRELIO.iPortal {
	public partial class frmMain : Form {
		/// <summary>
		/// Set once a designer or design viewer page has loaded and never cleared, so every later
		/// close asks for confirmation.
		/// </summary>
		private bool _isCloseWarn = false;
		
		protected BrowserBroker _broker;
		protected PortalModel Model { get; set; }
		/// <summary>
		/// Cached after the first successful lookup so the icon is downloaded only once per form.
		/// </summary>
		protected string FaviconURL { get; set; }

		/// <summary>
		/// True between the first, cancelled closing pass and the second one; while set,
		/// FormClosing lets the close go through.
		/// </summary>
		protected bool				_isClose = false;
		/// <summary>
		/// The underlying ActiveX browser, used because its NewWindow event supplies the target URL
		/// and a Processed flag that suppresses the browser's own window.
		/// </summary>
		protected SHDocVw.WebBrowser_V1	_nativeBrowser;

		public frmMain() {
			InitializeComponent();

			// Sizes the form to 85% of the screen holding it, e.g. 1920x1080 becomes 1632x918.
			this.Width = (int)(Screen.FromControl(this).Bounds.Width	* 0.85);
			this.Height = (int)(Screen.FromControl(this).Bounds.Height	* 0.85);
			this.CenterToParent();
			InitPortal(true);
		}

		public frmMain(PortalModel model) {
			// Set before InitializeComponent so InitPortal(false) can use the supplied BaseURL,
			// StartURL and UserCode.
			this.Model			= model;
			InitializeComponent();

			this.Width = (int)(Screen.FromControl(this).Bounds.Width	* 0.85);
			this.Height = (int)(Screen.FromControl(this).Bounds.Height	* 0.85);
			this.CenterToParent();
			InitPortal(false);

		}

		/// <summary>
		/// The start window reads App.config; a relaunched one has its model and signs on with an SSO token.
		/// </summary>
		private void InitPortal(bool isStart) {
			if(isStart) {
				this.Model = new PortalModel();
				ReadConfiguration();
			}
			if(!string.IsNullOrEmpty(this.Model.Title)) this.Text = this.Model.Title;

			_broker = new BrowserBroker("");
			_broker.OnCommand += new BrowserBroker.OnCommandDel(_broker_OnCommand);
			browser.Navigated += new WebBrowserNavigatedEventHandler(browser_Navigated);

			string strURL = this.Model.BaseURL + this.Model.StartURL;
			if(!isStart) strURL += string.Format("{0}token={1}", strURL.Contains("?") ? "&" : "?", GetSSOToken());
			browser.Navigate(strURL);

			_nativeBrowser = (SHDocVw.WebBrowser_V1)browser.ActiveXInstance;
			_nativeBrowser.NewWindow += new SHDocVw.DWebBrowserEvents_NewWindowEventHandler(_nativeBrowser_NewWindow);
		}

		private void _broker_OnCommand(CommandArgs args) {
			// Only "movewindow" breaks out of the switch to reach the parsing below; every other
			// code returns here.
			switch(args.Code.ToLower()) {
				case "movewindow"	: {
				} break;

				case "init"			: { this.Model.UserCode				= MTXEncoder.Decrypt(enEncodeType.Base64, args.Name);	} return;
				case "close"		: { this.Close();	} return;
				default : { return; }
			}

			// Requires "key" plus "left", "top", "width" and "height" as integers; a key not yet
			// in Model.Windows is ignored.
			KeyValueCollection param = Util.ParseParam(args.Name);
			if(param.ContainsKey("key")) {
				string strKey = param["key"].Value;
				if(this.Model.Windows.ContainsKey(strKey)) {
					this.Model.Windows[strKey].Left		= Convert.ToInt32(param["left"].Value);
					this.Model.Windows[strKey].Top		= Convert.ToInt32(param["top"].Value);
					this.Model.Windows[strKey].Width	= Convert.ToInt32(param["width"].Value);
					this.Model.Windows[strKey].Height	= Convert.ToInt32(param["height"].Value);
				}
			}
		}

		private void browser_Navigated(object sender, WebBrowserNavigatedEventArgs e) {
			MTXTrace.WriteLog("i-PORTAL_CS", MTXTrace.enDebugType.Special, string.Format("navigate complete {0}", e.Url));

			// Assigned again after each navigation so script on the newly loaded page can reach
			// the broker.
			browser.ObjectForScripting = _broker;


			// Second stage of a close without a warning: FormClosing navigated here, and since
			// _isClose is already set, this Close is allowed through.
			if(_isClose && e.Url.ToString() == "about:blank") {
				this.Close();
				return;
			}

			string strTitle = (string)browser.Document.InvokeScript("eval", new object[] { "document.title.toString()" });

			if(!string.IsNullOrEmpty(strTitle)) this.Text = strTitle;

			if(string.IsNullOrEmpty(FaviconURL)) {
				FaviconURL = GetFaviconURL();
				if(!string.IsNullOrEmpty(FaviconURL)) {
					// Downloads with no proxy; any failure is only logged, and the lookup runs
					// again on the next navigation because FaviconURL is already non-empty only if
					// a link was found.
					WebClient webClient = new WebClient();
					webClient.Proxy = GlobalProxySelection.GetEmptyWebProxy();
					try {
						byte[] webBuffer = webClient.DownloadData(FaviconURL);

						MemoryStream memoryStream = new MemoryStream(webBuffer);
						System.Drawing.Icon icon = new System.Drawing.Icon(memoryStream);
						this.Icon = icon;

						// Hiding and showing the form again makes the new icon appear.
						this.Visible = false;
						this.Visible = true;
					} catch(Exception ex) {
						MTXTrace.WriteLog("i-PORTAL_CS", MTXTrace.enDebugType.Error, ex.ToString());
					}
					webClient.Dispose();
				}
			}

			string strURL = e.Url.ToString();
			// Matches only at an index above zero, which always holds for a full URL because the
			// scheme comes first.
			if(0 < strURL.ToLower().IndexOf("designviewer.jsp") || 0 < strURL.ToLower().IndexOf("designer.jsp")) _isCloseWarn = true;
			try {
				SetActiveWindow(this.Handle);
				WinAPI.SetForegroundWindow((int)this.Handle);
				WinAPI.ForceWindowIntoForeground((int)this.Handle, false);
			} catch {}
		}

		private string GetFaviconURL() {
			string favicon = "";

			// Takes the first LINK whose rel equals "icon" ignoring case; a value such as
			// "shortcut icon" does not match. Returns "" when none is found.
			HtmlElementCollection col = browser.Document.GetElementsByTagName("LINK");
			foreach(HtmlElement element in col)
			{
				if(string.Compare(element.GetAttribute("rel"), "icon", true) == 0)
				{
					favicon = element.GetAttribute("href");
					favicon = ToAbsoluteUrl(browser.Url, favicon);
					break;
				}
			}
			return favicon;
		}
		public String ToAbsoluteUrl(Uri url, String relativeUrl) {
			if(String.IsNullOrEmpty(relativeUrl))
				return relativeUrl;

			if(relativeUrl.ToLower().StartsWith("http")) {
				return relativeUrl;
			} else {
				string strPortNumber = url.Port != 80 ? ":" + url.Port : string.Empty;
				return String.Format("{0}://{1}{2}{3}", url.Scheme, url.Host, strPortNumber, relativeUrl);
			}
		}

		[DllImport("user32.dll", EntryPoint = "SetActiveWindow", SetLastError = true)]
		public static extern IntPtr SetActiveWindow(IntPtr hWnd);

		/// <summary>
		/// A missing key leaves the matching model property null; exceptions are only logged.
		/// </summary>
		public void ReadConfiguration() {
			try {
				this.Model.BaseURL		= System.Configuration.ConfigurationSettings.AppSettings["BaseURL"];
				this.Model.StartURL		= System.Configuration.ConfigurationSettings.AppSettings["StartURL"];
				this.Model.Title		= System.Configuration.ConfigurationSettings.AppSettings["Title"];
			} catch(Exception ex) {
				MTXTrace.WriteLog("i-PORTAL_CS", MTXTrace.enDebugType.Error, ex.ToString());
			}
		}

		private void _nativeBrowser_NewWindow(string URL, int Flags, string TargetFrameName, ref object PostData, string Headers, ref bool Processed) {
			// Setting this stops the browser from opening its own window, whichever branch runs
			// below.
			Processed = true;

			bool isPopupNewWindow = false;
			string strURL = URL.ToLower();
			if(0 < strURL.IndexOf("detourview.jsp?md=d0") || 0 < strURL.IndexOf("detourview.jsp?md=mw") || 0 < strURL.IndexOf("popupview.jsp")) isPopupNewWindow = true;

			if(isPopupNewWindow) {
				// CONTEXT_PATH comes from page script. The child process gets four pipe-separated
				// fields: base, URL without the base, encrypted user code and an empty last field.
				string strBaseUrl	= (string)browser.Document.InvokeScript("eval", new object[] { "CONTEXT_PATH" });
				string strParam		= string.Format("{0}|{1}|{2}|{3}", strBaseUrl, URL.Replace(strBaseUrl, ""), MTXEncoder.Encrypt(enEncodeType.Base64, this.Model.UserCode), "");

				Process proc		= Process.GetCurrentProcess();
				string fullPath		= proc.MainModule.FileName;
				WinAPI.ShellExecute(IntPtr.Zero, "open", fullPath, QuoteArgument(strParam), Path.GetDirectoryName(fullPath), WinAPI.ShowCommands.SW_SHOW);
			} else {
				frmBrowser browserWindow = new frmBrowser(this.Model, URL, "", browser);

				System.Uri uri = new Uri(URL);
				string strKey		= HttpUtility.ParseQueryString(uri.Query).Get("key");
				string strWidth		= HttpUtility.ParseQueryString(uri.Query).Get("width");
				string strHeight	= HttpUtility.ParseQueryString(uri.Query).Get("height");
				string strLeft		= HttpUtility.ParseQueryString(uri.Query).Get("left");
				string strTop		= HttpUtility.ParseQueryString(uri.Query).Get("top");

				// When a key is given, the window starts at 100x100 unless width or height
				// override it. Otherwise the key is built from the window's hash code.
				if(!string.IsNullOrEmpty(strKey)) {
					browserWindow.Width = 100;
					browserWindow.Height = 100;
				} else strKey = string.Format("wnd{0}", browserWindow.GetHashCode());
				if(!string.IsNullOrEmpty(strWidth))	browserWindow.Width		= Convert.ToInt32(strWidth);
				if(!string.IsNullOrEmpty(strHeight))browserWindow.Height	= Convert.ToInt32(strHeight);
				if(!string.IsNullOrEmpty(strLeft))	browserWindow.Left		= Convert.ToInt32(strLeft);
				if(!string.IsNullOrEmpty(strTop))	browserWindow.Top		= Convert.ToInt32(strTop);

				browserWindow.Code = strKey;
				// The indexer replaces any window already stored under the same key; the key is
				// what "movewindow" commands use.
				this.Model.Windows[strKey] = browserWindow;
				browserWindow.Show(this);
			}
		}

		/// <summary>
		/// Quotes for the Windows command-line parser. Backslashes before a quote are doubled plus
		/// one, and trailing ones are doubled, e.g. c:\dir\ becomes "c:\dir\\".
		/// </summary>
		private static string QuoteArgument(string arg) {
			StringBuilder sb = new StringBuilder("\"");
			int backslashes = 0;
			foreach(char c in arg) {
				if(c == '\\') { backslashes++; continue; }
				if(c == '"') sb.Append('\\', backslashes * 2 + 1);
				else sb.Append('\\', backslashes);
				sb.Append(c);
				backslashes = 0;
			}
			sb.Append('\\', backslashes * 2);
			sb.Append('"');
			return sb.ToString();
		}

		/// <summary>
		/// Evaluates each dotted prefix under window, e.g. "a.b" evaluates window.a, then
		/// window.a.b, and returns null at the first part that is null.
		/// </summary>
		private object GetGlobalVariable(WebBrowser browser, string variable) {
			string[] variables = variable.Split(new[] {'.'});
			int index = 0;
			object varValue = null;
			string strTemp = "window";
			while(index < variables.Length) {
				strTemp += "." + variables[index];
				varValue = browser.Document.InvokeScript("eval", new object[] { strTemp });
				if(null == varValue) {
					return varValue;
				}
				index++;
			}
			return varValue;
		}

		private void frmMain_FormClosing(object sender, FormClosingEventArgs e) {
			try {
				if(!_isClose) {
					try {
						if(0 < this.Model.Windows.Count) {
							// Copied into a list so the dictionary itself is not enumerated while
							// the child windows close.
							List<frmBrowser> lstClose = new List<frmBrowser>();
							foreach(KeyValuePair<string, frmBrowser> child in this.Model.Windows) {
								lstClose.Add(child.Value);
							}

							foreach(frmBrowser child in lstClose) {
								child.Focus();
								child.Close();
							}
						}
					} catch(Exception ex) {
						MTXTrace.WriteLog("i-PORTAL_CS", MTXTrace.enDebugType.Error, ex.ToString());
					}

					_isClose = true;
					// The first pass always cancels; the actual close happens later through
					// another Close call once _isClose is true.
					e.Cancel = true;

					if(_isCloseWarn) {
						DialogResult result = MessageBox.Show(LanguageManager.msgQuitMessageNoSave, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
						if(result == DialogResult.No) {
							_isClose = false;
							return;
						}
					}

					// If any child window is still open after the attempts to close it, the close
					// is abandoned and _isClose is reset.
					if(0 < this.Model.Windows.Count) {
						_isClose = false;
						return;
					}

					browser.Document.InvokeScript("fnDestroyViewer");

					AutoResetEvent evt = new AutoResetEvent(false);
					// With a warning, the UI thread waits about one second (timer or timeout)
					// after fnDestroyViewer before closing. Otherwise it closes when about:blank
					// reports navigation complete.
					if(_isCloseWarn) {
						System.Timers.Timer tmr = new System.Timers.Timer(1000);
						tmr.Elapsed += delegate(object s, ElapsedEventArgs arg) {
								tmr.Stop();
								evt.Set();
						};
						tmr.Start();
						evt.WaitOne(1000);
						this.Close();
					} else browser.Navigate("about:blank");
				}
			} catch(Exception ex) {
				MTXTrace.WriteLog("i-PORTAL_CS", MTXTrace.enDebugType.Error, ex.ToString());
			}
		}

		private void frmMain_Shown(object sender, EventArgs e) {

		}

		protected override void OnHandleCreated(EventArgs e) {
			base.OnHandleCreated(e);
			try {
				SetActiveWindow(this.Handle);
				WinAPI.SetForegroundWindow((int)this.Handle);
				WinAPI.ForceWindowIntoForeground((int)this.Handle, false);
			} catch {}
		}

		private string GetSSOToken() {
			string strResult = "";

			DataSourceBase dsb = new DataSourceBase();
			AutoResetEvent evt = new AutoResetEvent(false);

			try {
				// The user code is encrypted, then URL-encoded, and sent as the userId query
				// value.
				string strSSOURL = string.Format("{0}/servlet/SimpleSSO.maf?userId={1}", this.Model.BaseURL, HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.Base64, this.Model.UserCode)));

				dsb.ExecuteCompleted += delegate(object s, RequestArgs e) {
					try {
						strResult = e.ResponseData;
						if(!string.IsNullOrEmpty(strResult)) {
							// Keeps the text from "SSO-" onward when it appears after the first
							// character, e.g. "ok SSO-x" becomes "SSO-x". Without it, the whole
							// response is returned.
							int index = strResult.IndexOf("SSO-");
							if(0 < index)
								strResult = strResult.Substring(index);
						}
					} catch(Exception ex) {
						MTXTrace.WriteLog("i-PORTAL_CS", MTXTrace.enDebugType.Error, ex.ToString());
					} finally {
						evt.Set();
					}
				};

				dsb.BeginPost(strSSOURL, "", enRequestType.Raw, this, "application/x-www-form-urlencoded", null);

				// Blocks for up to five seconds. If no reply arrives in that time, the empty
				// string set above is returned.
				evt.WaitOne(5000);
			} catch(Exception ex) {
				MTXTrace.WriteLog("i-PORTAL_CS", MTXTrace.enDebugType.Error, ex.ToString());
				evt.Set();
			}
			return strResult;
		}
	}
}
