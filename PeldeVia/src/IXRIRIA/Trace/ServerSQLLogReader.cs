/*
 * Starts the desktop application in a mode chosen by the first command-line argument, and fetches
 * a server SQL log over HTTP. Main either runs a one-off maintenance action and exits, opens the
 * log tracer window, or shows a login dialog before the main window. A named mutex per mode means
 * a second copy of the same mode only reports that it is already running. ServerSQLLogReader posts
 * its key and user code to a servlet endpoint built from ServiceURL and waits for the reply
 * asynchronously. It parses the reply as JSON into a SqlLogResultItem and reports success or
 * failure through OnGetSQLClosed and the GetSQLEventArgs property.
 */
using System;



using System.Data;


using System.Text;

using System.Windows.Forms;

using System.IO;

using System.Diagnostics;

using System.Threading;

using System.Net;



using IXRIRIA.Trace;

using IXRIRIA.MATRIX.MultiLanguagePack;

using PeldeVia.UI;





namespace IXRIRIA.Trace

{
    /// <summary>
    /// Pairs a numeric id with a text message.
    /// </summary>
    internal class QueueItem

    {

        public QueueItem(int id, string text)

        {

            PId = id;

            Message = text;

        }



        public int PId

        {

            get; set;

        }

        public string Message

        {

            get; set;

        }

    }



    internal static class Program

    {

        /// <summary>

        /// 해당 애플리케이션의 주 진입점입니다.

        /// </summary>

        [STAThread]

        static void Main(string[] args)

        {

            // args[0] selects the mode and is compared case-insensitively, so "u" and "U" both
            // match. args[2] optionally carries a language code, and the whole array is passed to
            // the tracer window.
            bool isLogTraceMode = false;
            string logTitle = string.Empty;
            string LangCode = string.Empty;
            PeldeVia.Check.CheckController.IsTestMode = false;
            if (args.Length != 0)
            {
                if (args[0] == "U" || args[0].ToUpper() == "U")
                {
                    PeldeVia.Check.BELVELIACheck.MatrixUnregister();
                    return;
                }
                if (args[0] == "ER" || args[0].ToUpper() == "ER")
                {
                    PeldeVia.Check.BELVELIACheck.ExcelOptionSet();
                    return;
                }
                if (args[0] == "Y" || args[0].ToUpper() == "Y") isLogTraceMode = true;
                try
                {
                    // With fewer than three arguments the index access throws and the catch leaves
                    // LangCode empty, so a lone "Y" starts the tracer with no language code.
                    if (args[2] != null) LangCode = args[2];
                }
                catch
                {
                    LangCode = "";
                }
            }
            if (isLogTraceMode)
            {
                logTitle = "Log Tracer";
            }
            else
            {
                logTitle = "PeldeVia6";
            }

            // Run 여러번 수행 불가
            bool newInstanceCreated = true;
            // The mutex name is the title, so the tracer ("Log Tracer") and the main program
            // ("PeldeVia6") can run side by side. A second instance of the same mode finds the
            // mutex owned and takes the duplicate branch.
            using (Mutex mutex = new Mutex(true, logTitle, out newInstanceCreated))
            {
                if (newInstanceCreated) // 최초 Run 일 경우
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);

                    if (isLogTraceMode)
                    {
                        frmMainBrowser.langCode = LangCode;
                        Application.Run(new frmMainBrowser(args));
                    }
                    else
                    {
                        DialogResult dlgRes;
                        if (!PeldeVia.Check.CheckController.IsTestMode)
                        {
                            using (LoginForm login = new LoginForm(LangCode))
                            {
                                dlgRes = login.ShowDialog();
                            }
                        }
                        else
                        {
                            dlgRes = DialogResult.OK;
                        }

                        if (dlgRes == DialogResult.OK)
                        {
                            // A non-empty language code already set on frmMain takes precedence
                            // over the command-line code.
                            frmMain.LangCode = string.IsNullOrEmpty(frmMain.LangCode) ? LangCode : frmMain.LangCode;

                            Application.Run(new frmMain());
                        }
                    }
                }
                else // 중복 실행한 경우
                {
                    // Loading the resource document first makes its Locale available as the
                    // fallback language when no code was passed.
                    ResourceHelper.LoadDocument(LangCode);

                    if (!string.IsNullOrEmpty(LangCode))
                    {
                        frmMain.LangCode = LangCode;
                    }
                    else
                    {
                        frmMain.LangCode = ResourceHelper.Document.Locale.ToString();
                    }

                    Process current = Process.GetCurrentProcess();
                    // Any other process with the same name triggers the message once, because the
                    // loop breaks after the first match.
                    foreach (Process process in Process.GetProcessesByName(current.ProcessName))
                    {
                        if (process.Id != current.Id)
                        {
                            string msg = LanguageManager.COMMON_015;
                            string caption = LanguageManager.COMMON_016;
                            caption = "Log Tracer";
                            MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Result is true only when the server returned code "0". On failure, Item carries the error
    /// text in retMsg.
    /// </summary>
    public class GetSQLEventArgs : EventArgs
    {
        public bool Result { get; set; }
        public SqlLogResultItem Item { get; set; }
    }

    public class ServerSQLLogReader
    {
        private string mServiceURL;
        private string mUserCode;
        private string mUKey;

        public WebRequest webRequest;

        /// <summary>
        /// Replaced by a new instance on each completion, before the event is raised.
        /// </summary>
        public GetSQLEventArgs GetSQLEventArgs { get; set; }


        public ServerSQLLogReader()
        {

        }


        public event EventHandler<GetSQLEventArgs> OnGetSQLClosed;

        public void RaiseOnGetSQLClosed(object sender, GetSQLEventArgs e)
        {
            if (OnGetSQLClosed != null) OnGetSQLClosed(sender, e);
        }



        public string ServiceURL
        {
            get
            {
                if (string.IsNullOrEmpty(mServiceURL))
                {
                    return string.Empty;
                }
                else
                {
                    if (mServiceURL.EndsWith("/"))
                    {
                        return mServiceURL + "servlet/Studio.maf";
                    }
                    else
                    {
                        return mServiceURL + "/servlet/Studio.maf";
                    }
                }

            }
            set
            {
                mServiceURL = value;
            }
        }



        public string UserCode
        {
            get
            {
                return mUserCode;
            }
            set
            {
                mUserCode = value;
            }
        }

        public string UKey
        {
            get
            {
                return mUKey;
            }
            set
            {
                mUKey = value;
            }
        }



        /// <summary>
        /// Runs as the BeginGetResponse callback, so the event may be raised on a thread other than
        /// ReadServerSQL's caller. The request arrives through AsyncState.
        /// </summary>
        private void FinishWebRequest(IAsyncResult result)
        {
            try
            {
                var request = result.AsyncState as System.Net.HttpWebRequest;
                System.Net.WebResponse response = request.EndGetResponse(result);
                SqlLogResultItem item = null;
                using (var httpWebResponse = (System.Net.HttpWebResponse)response)
                {
                    using (var streamReader = new System.IO.StreamReader(httpWebResponse.GetResponseStream()))
                    {
                        System.Web.Script.Serialization.JavaScriptSerializer ser = new System.Web.Script.Serialization.JavaScriptSerializer();
                        var received = streamReader.ReadToEnd();
                        item = ser.Deserialize<SqlLogResultItem>(received);

                        streamReader.Close();
                    }

                    httpWebResponse.Close();
                }


                // A body that deserializes to null raises no event.
                if (item != null)
                {
                    this.GetSQLEventArgs = new GetSQLEventArgs();

                    this.GetSQLEventArgs.Result = true;
                    this.GetSQLEventArgs.Item = item;

                    // "-99" and every other code except "0" set Result false while still passing
                    // the parsed item. A null retCode throws here and is reported by the catch
                    // block.
                    switch (item.retCode.ToString())
                    {
                        case "0":
                            this.GetSQLEventArgs.Result = true;

                            break;
                        case "-99":
                            this.GetSQLEventArgs.Result = false;

                            break;
                        default:
                            this.GetSQLEventArgs.Result = false;

                            break;

                    }

                    RaiseOnGetSQLClosed(this, this.GetSQLEventArgs);
                }


            }
            catch (System.Exception e)
            {
                // Failures while awaiting or reading the response are reported as a failed event.
                this.GetSQLEventArgs = new GetSQLEventArgs();
                this.GetSQLEventArgs.Item = new SqlLogResultItem();
                // The message is the localized prefix, a blank line and the exception message,
                // plus the inner exception's full text when there is one.
                this.GetSQLEventArgs.Item.retMsg = e.InnerException == null ? string.Format("{0}\n\n{1}", LanguageManager.COMMON_SCRIPT_01, e.Message.ToString())
                : string.Format("{0}\n\n{1}\n{2}", LanguageManager.COMMON_SCRIPT_01, e.Message.ToString(), e.InnerException.ToString());
                this.GetSQLEventArgs.Result = false;
                RaiseOnGetSQLClosed(this, this.GetSQLEventArgs);
            }
            finally
            {
               
                // Cleared after every completion, successful or failed.
                webRequest = null;

            }
        }

        private void StartWebRequest()
        {
            try
            {
                webRequest = System.Net.WebRequest.Create(ServiceURL);

                webRequest.Method = "POST";

                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();

                // The form body has scheck fixed to "false" and carries UKey and UserCode as they
                // stand.
                string postData = string.Format("cname=service.GetSqlLogService&scheck={0}&ukey={1}&userCode={2}",
                    false.ToString().ToLower(),
                    UKey,
                    UserCode);
                byte[] data = System.Text.Encoding.UTF8.GetBytes(postData);

                // ContentLength is the UTF-8 byte count and is set before the request stream is
                // opened.
                webRequest.ContentLength = data.Length;
                webRequest.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";


                // Sending the body is synchronous; only the wait for the response is asynchronous.
                System.IO.Stream stream = webRequest.GetRequestStream();
                stream.Write(data, 0, data.Length);
                stream.Close();



                webRequest.BeginGetResponse(new System.AsyncCallback(FinishWebRequest), webRequest);
            }
            catch (System.Exception e)
            {
                // Keeps the message and inner exception but drops the original type and stack
                // trace.
                throw new System.Exception(e.Message.ToString(), e.InnerException);
            }
        }

        /// <summary>
        /// Returns before the reply arrives. Errors while building or sending the request raise the
        /// failure event synchronously; later errors raise it from the callback.
        /// </summary>
        public void ReadServerSQL()
        {
            try
            {
                StartWebRequest();
            }
            catch (System.Exception e)
            {
                this.GetSQLEventArgs = new GetSQLEventArgs();


                this.GetSQLEventArgs.Item = new SqlLogResultItem();

                this.GetSQLEventArgs.Item.retMsg = e.InnerException == null ? string.Format("{0}\n\n{1}", LanguageManager.COMMON_SCRIPT_01, e.Message.ToString())
                : string.Format("{0}\n\n{1}\n{2}", LanguageManager.COMMON_SCRIPT_01, e.Message.ToString(), e.InnerException.ToString());



                this.GetSQLEventArgs.Result = false;

                RaiseOnGetSQLClosed(this, this.GetSQLEventArgs);

            }
            finally
            {
            }

        }


    }
}
