/*
 * Starts the designer from command-line arguments: a kind, a base64 JSON property block, then
 * arguments that depend on the kind. For "openreport" it builds a portal popup URL from report
 * JSON; for "opendesigner" and "editreport" it decodes a URL and window rectangle. It then signs
 * into the portal and sets the session cookie before constructing the PopupWindow, sizes it and
 * shows it. Any startup failure is logged and ends the application. Unhandled exceptions elsewhere
 * write a minidump.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.ZENRELIO.Core.Util;
using Newtonsoft.Json;
using System.Drawing;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using Debugger.Minidump;
using System.Windows.Controls;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using Newtonsoft.Json.Linq;
using IXRIRIA.MATRIX6.DesignerModule.Views;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using MahApps.Metro.Controls;

namespace ReportDesigner
{
	/// <summary>
	/// App.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class App : Application
	{
		private void Application_Startup(object sender, StartupEventArgs e)
		{
			// Subscribed before any argument parsing, so unhandled exceptions from this point on
			// reach the dump writer.
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
			//HTML5에서 넘어온 arg[0] : polaris(포탈), designer(Designer), widget(위젯)     arg[1] : base64(공통 property)     arg[2] : base64(saas or onpremise), arg[3] : base64(html5 window url)

			MatrixProperty property = null;
			// This stays NONE when kind or report type matches no case.
			PopupWindow.WINDOW_STYLE style = PopupWindow.WINDOW_STYLE.NONE;
			// A default Rectangle has zero width and height, so the later size check leaves the
			// window alone unless the designer branch deserializes one.
			Rectangle rect = new Rectangle();
			string url = string.Empty, windowSpecs = string.Empty;
			try
			{
				// Too few arguments throws here or below; the outer catch logs it and shuts the
				// application down.
				String kind = e.Args[0];
				string properyData = Encoding.UTF8.GetString(Convert.FromBase64String(e.Args[1]));
				string temp = WebControlOptions.RemoveCookieDataForMatrixProperty(properyData);

				property = JsonConvert.DeserializeObject<MatrixProperty>(temp);

				switch (kind)
				{
					case "openreport": //Window  App
						{
							string reportData = e.Args[2];

							// Unlike the other arguments, Args[2] is raw JSON here, not base64. A
							// missing report_code, visible_menu or report_type key gives null, and
							// calling ToString on it throws into the outer catch. Only
							// window_specs is optional.
							JObject reportModel = JsonConvert.DeserializeObject<JObject>(reportData);
							string reportCode = reportModel["report_code"].ToString();
							string btnVisibility = reportModel["visible_menu"].ToString().ToLower();
							if (reportModel["window_specs"] != null) windowSpecs = reportModel["window_specs"].ToString().ToLower();
						
							//Token발행(Trusted방식, 파라매터 없이 ReportCode만 넘김)
							if (property.ForceSimpleSSO)
							{
								// Only this branch puts a token in the URL; the other relies on
								// the cookie that NewSession sets.
								string token = Util.GetSSOToken(property.BaseURL, property.UserCode, "");
								url = $"{property.BaseURL}/portal/popupView.jsp?token={token}&id={reportCode}&btn={btnVisibility}";
							}
							else
							{
								url = $"{property.BaseURL}/portal/popupView.jsp?id={reportCode}&btn={btnVisibility}";
							}

							switch (reportModel["report_type"].ToString())
							{
								case "MW": style = PopupWindow.WINDOW_STYLE.VIEWER_WINDOW; break;
								case "SD": style = PopupWindow.WINDOW_STYLE.DESIGNER_WINDOW; break;
								case "ST": style = PopupWindow.WINDOW_STYLE.SRDESIGNER_WINDOW; break;
							}
						}
						break;
					case "opendesigner": //Canvas 5  (화면띄우는 창이 다름)  , opendesigner : Canvas6 DESIGNER
					case "editreport":// Portal 등 위젯에서 더블클릭에 의한 실행
						{
							string type = string.Empty;

							// For these kinds Args[2] is a plain label, not base64.
							switch (e.Args[2])
							{
								case "CANVAS5":
									style = PopupWindow.WINDOW_STYLE.VIEWER_WINDOW;
									break;
								case "CANVAS6":
									style = PopupWindow.WINDOW_STYLE.DESIGNER_WINDOW;
									break;
								case "ISTREAM":
									style = PopupWindow.WINDOW_STYLE.SRDESIGNER_WINDOW;
									break;
								default:
									break;
							}

							url = Encoding.UTF8.GetString(Convert.FromBase64String(e.Args[3]));
							try
							{
								//파일Export요청이 올때는 URL, 일반 요청시에는 Window크기 정보
								Uri uri = new Uri(url);
								// If Args[3] decodes to an absolute URI, Args[4] carries the
								// base64 rectangle JSON. If Uri parsing fails, or Args[4] is
								// absent or bad, the decoded Args[3] is taken as the rectangle
								// JSON and no URL is used.
								type = Encoding.UTF8.GetString(Convert.FromBase64String(e.Args[4]));
							}
							catch
							{
								type = url;
								url = string.Empty;
							}
							rect = JsonConvert.DeserializeObject<Rectangle>(type);
						}
						break;
				}

				NewSession(property);
				
				PopupWindow window = new PopupWindow(property, style, (MetroWindow)null, (WebBrowser)null, url, (KeyValueCollection)null, (WebFormData)null, (PopupWindow)null, true); //로그인에서 넘어와서 실행될 화면은 다 PopupWindow Object를 사용한다.

				// Both dimensions must be nonzero; a rectangle with width 800 and height 0 is
				// ignored.
				if (rect.Width != 0 && rect.Height != 0)
				{
					window.Width = rect.Width;
					window.Height = rect.Height;
					window.Left = rect.Left;
					window.Top = rect.Top;
				}

				// Applied after the rectangle, so any key given here overrides it. Keys are
				// lowercase because the whole spec string was lowercased.
				if (!string.IsNullOrEmpty(windowSpecs))
				{
					try
					{
						// A parse or number error is swallowed. Values set before it stay, and
						// IsAlreadyWindowSize is then left unset.
						KeyValueCollection windowSpecsValue = Util.ParseParam(windowSpecs);
						if (!string.IsNullOrEmpty(windowSpecsValue["width"].Value)) window.Width = Convert.ToDouble(windowSpecsValue["width"].Value);
						if (!string.IsNullOrEmpty(windowSpecsValue["height"].Value)) window.Height = Convert.ToDouble(windowSpecsValue["height"].Value);
						if (!string.IsNullOrEmpty(windowSpecsValue["left"].Value)) window.Left = Convert.ToDouble(windowSpecsValue["left"].Value);
						if (!string.IsNullOrEmpty(windowSpecsValue["top"].Value)) window.Top = Convert.ToDouble(windowSpecsValue["top"].Value);

						window.IsAlreadyWindowSize = true;
					}
					catch
					{
					}
				}
				
				window.Show();
			}
			catch (Exception ex)
			{
				IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("ReportDesigner", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.LOG_ERROR, ex.ToString());
				Current.Shutdown();
			}
		}

		void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			try
			{
				// The same process id names the file and selects the process to dump.
				int pid = System.Diagnostics.Process.GetCurrentProcess().Id;
				string processName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
				// A LocalApplicationData path ending in "AppData\Local" becomes
				// "AppData\LocalLow\IxriRia\Dump".
				string path = string.Format(@"{0}Low\IxriRia\Dump", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}
				// For process ReportDesigner with id 1234 this gives
				// "<timestamp>_ReportDesigner_1234.dmp" inside the dump folder.
				string file = string.Format(@"{0}\{1}_{2}_{3}.dmp", path, DateTime.Now.ToString("yyyyMMdd_HHmmss"), processName, pid);
				bool bRet = MinidumpWriter.MakeDump(file, pid);
			}
			catch (Exception ex)
			{
				// A failure while dumping is only logged, so the handler itself never throws.
				MTXTrace.WriteLog("ReportDesigner", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.LOG_ERROR, ex.ToString());
			}
		}

		private void NewSession(MatrixProperty property)
		{
			//포탈 웹에 전달할 SSO 인증용 Cookie구성
			try
			{
				// A fresh token is fetched here even when the openreport branch already put one in
				// the URL.
				property.Token = Util.GetSSOToken(property.BaseURL, property.UserCode, "");
				property.CookieString = Util.SSOLogin(property.GetConnection(""), property.BaseURL, property.Token);

				WebBrowserControlHelper.SetSessionCookie(property.CookieString, property.BaseURL);
			}
			catch (Exception ex)
			{
				// Errors are logged and startup continues, so the window still opens without the
				// session cookie.
				MTXTrace.WriteLog("ReportDesigner", MTXTrace.enDebugType.LOG_ERROR, "NewSession Error :{0}", ex.ToString());
			}
		}
	}
}
