/*
 * Wraps one shared data-source connection and a few direct HTTP requests so that UI code can run
 * queries, DML, form posts, a login sequence, session refreshes and report download/upload against
 * the server. Every public call first ensures the connection exists, then starts an asynchronous
 * request carrying a WebServiceClientArgs. Completions come back through a single handler, which
 * moves work to the UI thread, copies the result into the args and invokes its CallBack. Login is
 * a chain of requests: LOGIN_START, then LOGIN_END, then INIT_DATA_READ, whose response is parsed
 * into DialogSetting before the caller's callback runs. Report saving bypasses the connection and
 * builds its own multipart request, sharing only the connection's cookies.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.IO;
using System.Net;
using System.Data;
using System.Text;
using iCANVAS.Dialog;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using iCANVAS.Common;

namespace iCANVAS.Module.WebService
{
    /// <summary>
    /// A WPF control, so that its Dispatcher can marshal every completion back to the UI thread
    /// before the args and callbacks are touched.
    /// </summary>
    public class WebServiceClient : UserControl
    {
        #region member
        /// <summary>
        /// Created lazily by Connect and reused for the life of the control, with a single
        /// ExecuteCompleted subscription.
        /// </summary>
        private DataSourceBase mConnection = null;
        #endregion
        #region connection
        /// <summary>
        /// Idempotent: a connection is built only while none exists, so repeated calls neither
        /// reopen it nor attach the completion handler twice.
        /// </summary>
        public void Connect()
        {
            // DialogSetting.ServiceURL must be set before the first request; with it empty no
            // connection is created.
            if (mConnection == null && !string.IsNullOrEmpty(DialogSetting.ServiceURL))
            {
                mConnection = DataSourceFactory.getConnection(DialogSetting.ServiceURL);
                mConnection.IsCanceled = false;
                mConnection.UserCode = DialogSetting.UserCode;
                mConnection.ModuleName = "i-CANVAS";
                mConnection.ExecuteCompleted += new EventHandler<RequestArgs>(mConnection_ExecuteCompleted);
                mConnection.Open(DialogSetting.ServiceURL);
            }
        }

        /// <summary>
        /// Runs on whatever thread the connection completes on, so everything below is queued to
        /// the Dispatcher.
        /// </summary>
        void mConnection_ExecuteCompleted(object sender, RequestArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Requests whose Tag is not a WebServiceClientArgs are ignored, and no callback is
                // invoked for them.
                if (e.Tag is WebServiceClientArgs)
                {
                    WebServiceClientArgs args = e.Tag as WebServiceClientArgs;
                    if (args == null) return;
                    if (e.Status.Code == enErrorCode.none)
                    {
                        args.Success = true;
                        // Only the result field matching the request type is copied; ExecuteDML
                        // reports success alone.
                        switch (e.RequestType)
                        {
                            case enRequestType.RetrieveDB:
                                args.DataTable = e.DataTable;
                                break;
                            case enRequestType.Post:
                                args.ResponseData = e.ResponseData;
                                break;
                            case enRequestType.ExecuteDML:
                                break;
                            case enRequestType.DownloadFile:
                                args.Stream = e.DownloadStream;
                                break;
                        }
                        // Login steps return before the callback, so the caller hears back only
                        // once INIT_DATA_READ has been parsed. LOGIN_START's response text is
                        // handed back to Login as the token.
                        if ("LOGIN_START".Equals(args.Command))
                        {
                            Login(args, e.ResponseData);
                            return;
                        }
                        else if ("LOGIN_END".Equals(args.Command))
                        {
                            //로그인 사용자 정보를 가져오기 위한 서비스를 호출
                            args.Command = "INIT_DATA_READ";
                            // The same args object is reused, so the next completion arrives here
                            // again with Command INIT_DATA_READ.
                            string postData = "_WORK_TYPE_=VARIABLE&DATA=" + Utility.getUrlEncode(Utility.getEncrypt("iCANVAS_INIT"));
                            mConnection.BeginPost(DialogSetting.ReportServiceURL, postData, enRequestType.Post, args, "application/x-www-form-urlencoded", null);
                            return;
                        }
                        else if ("INIT_DATA_READ".Equals(args.Command))
                        {
                            //사용자 정보 파싱
                            ReadServerOptionValues(args);
                        }
                    }
                    else
                    {
                        // Only a failed GET_USER_BEFORE_LOGIN query gets a specific error code;
                        // other failures carry only the status message.
                        if ("GET_USER_BEFORE_LOGIN".Equals(args.Command))
                        {
                            args.ErrorCode = "WD_010102";
                        }
                        args.Success = false;
                        args.Message = e.Status.ErrorMessage;
                    }
                    // Reached on failure and on INIT_DATA_READ, UPDATE_SESSION and any other
                    // command; a null CallBack simply means nobody is notified.
                    if (args.CallBack != null)
                    {
                        args.CallBack.Invoke(args);
                    }
                }
            }));
        }
        #endregion

        #region Public Method

        /// <summary> 
        /// 행렬서버 데이터서비스 호출
        /// </summary>
        /// <param name="connID">조회 데이터베이스 ID</param>
        /// <param name="sqlText">조회 SQL</param>
        /// <param name="maxRecordCount">조회할 최대 레코드수</param>
        /// <param name="arg">콜백에 사용할 사용자 인숫값</param>
        public void Execute(string connID, string sqlText, long maxRecordCount, WebServiceClientArgs arg)
        {
            // Results arrive later through mConnection_ExecuteCompleted as args.DataTable, with
            // the callback run on the UI thread.
            Connect();
            mConnection.Execute(connID, sqlText, arg, maxRecordCount, enCacheOption.none, enDBType.Base64);
        }

        /// <summary>
        ///  행렬서버 데이터서비스 호출
        /// </summary>
        /// <param name="serverURL">서버 url주소</param>
        /// <param name="connID">조회 데이터베이스 ID</param>
        /// <param name="sqlText">조회 SQL</param>
        /// <param name="maxRecordCount">조회할 최대 레코드수</param>
        /// <param name="arg">콜백에 사용할 사용자 인숫값</param>
        public void Execute(string serverURL, string connID, string sqlText, long maxRecordCount, WebServiceClientArgs arg)
        {
            // Same as the overload above, but the target server URL is passed explicitly instead
            // of the connection's own.
            Connect();
            mConnection.Execute(serverURL, connID, sqlText, arg, maxRecordCount, enCacheOption.none, enDBType.Base64);
        }

        /// <summary>
        ///  행렬서버 DML(데이터베이스에 데이터를 변경, 추가,삭제 등) SQL 호출
        /// </summary>
        /// <param name="connID">조회 데이터베이스 ID</param>
        /// <param name="sqlText">SQL</param>
        /// <param name="arg">콜백에 사용할 사용자 인숫값</param>

        public void ExecuteDML(string connID, string sqlText, WebServiceClientArgs arg)
        {
            // On completion only args.Success and args.Message are filled in; no data is returned.
            Connect();
            mConnection.ExecuteDML(connID, sqlText, arg);
        }

        /// <summary>
        /// 행렬서버 HTTP WRITE 서비스 호출
        /// </summary>
        /// <param name="url">URL</param>
        /// <param name="postData">쿼리스트링</param>
        /// <param name="arg">콜백에 사용할 사용자 인숫값</param>
        public void BeginPost(string url, string postData, WebServiceClientArgs arg)
        {
            // The response text ends up in args.ResponseData once the completion handler runs.
            Connect();
            mConnection.BeginPost(url, postData, enRequestType.Post, arg, "application/x-www-form-urlencoded", null);
        }
        #region 서버와 세션을 유지하기 위해 ContextURL에 세션유지서블릿을 호출
        public void updateSesstion()
        {
            // Blocking refresh: the calling thread waits for the round trip, and any exception
            // from GetResponse reaches the caller.
            string url = DialogSetting.getContextURL() + "/Common/updateSession.jsp";

            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            // No caching, so every call actually reaches the server.
            request.CachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
            request.ContentType = "application/x-www-form-urlencoded";
            request.UserAgent = "MatrixCore3.0 WinHTTP";

            // Method is left at its default and no body is written; the reply is discarded and
            // only closed.
            WebResponse response = request.GetResponse();
            /*
             * updateSession.jsp호출 후 아무처리 없음
             */
            response.Close();
        }
        /// <summary>
        /// Asynchronous variant of the refresh, posting an empty body through the shared
        /// connection.
        /// </summary>
        public void updateSesstion(WebServiceClientArgs arg)
        {
            Connect();

            string url = DialogSetting.getContextURL() + "/Common/updateSession.jsp";

            // Overwrites any Command already on the args, so the handler treats this completion as
            // a plain post and invokes the callback.
            arg.Command = "UPDATE_SESSION";
            mConnection.BeginPost(url, "", enRequestType.Post, arg, "application/x-www-form-urlencoded", null);
        }
        #endregion
        /// <summary>
        /// Two-phase login: without a token it starts the sequence, and the handler calls back in
        /// with the token from the first response.
        /// </summary>
        public void Login(WebServiceClientArgs arg, string token = null)
        {
            Connect();

            string url = DialogSetting.getContextURL() + "/servlet/SimpleSSO.maf";
            string targetURL = DialogSetting.getContextURL() + "/Common/updateSession.jsp";

            string postData = "";
            // Phase one posts the encrypted, URL-encoded user code plus the session page as
            // targetUrl, which the server is expected to answer with the token.
            if (string.IsNullOrEmpty(token))
            {
                postData = "userId=" + Utility.getUrlEncode(Utility.getEncrypt(DialogSetting.UserCode)) + "&targetUrl=" + Utility.getUrlEncode(targetURL);
                arg.Command = "LOGIN_START";
                mConnection.BeginPost(url, postData, enRequestType.Post, arg, "application/x-www-form-urlencoded", null);
            }
            else
            {
                // The token is appended exactly as received from the first response.
                postData = "token=" + token;
                arg.Command = "LOGIN_END";
                mConnection.BeginPost(url, postData, enRequestType.Post, arg, "application/x-www-form-urlencoded", null);
            }
        }
        /// <summary>
        /// Looks up the user's row and group links before login; the query result comes back as
        /// args.DataTable for the caller to check.
        /// </summary>
        public void Login(WebServiceClientArgs arg, string userCode, string password)
        {
            // Single quotes are doubled so the value stays inside the SQL literal, e.g. O'Neil
            // becomes 'O''Neil'.
            string sqlText = " SELECT T1.USER_CODE, T1.USER_PWD, T1.LOCK_FLAG, T2.GROUP_CODE " +
             " FROM MTX_USER T1 " +
             " LEFT OUTER JOIN  " +
             "  MTX_GROUP_LINK T2  " +
             "  ON T1.USER_CODE = T2.USER_CODE " +
             " WHERE T1.USER_CODE = '" + userCode.Replace("'", "''") + "' ";
            // This command name makes a failed query report error code WD_010102 in the completion
            // handler.
            arg.Command = "GET_USER_BEFORE_LOGIN";
            Connect();
            mConnection.Execute("MTXRPTY", sqlText, arg, 0, false);
        }
        /// <summary>
        /// 웹브라우저로 대쉬보드를 오픈하기 위한 로그인
        /// </summary>
        /// <param name="arg"></param>
        /// <param name="targetURL"></param>
        public void LoginBrowser(WebServiceClientArgs arg,string targetURL)
        {
            // Posts the same first-phase SSO request as Login but to a caller-chosen target, and
            // leaves Command untouched, so the handler runs the login chain only if the args
            // already carry a login command.
            Connect();

            string url = DialogSetting.getContextURL() + "/servlet/SimpleSSO.maf";
            string postData = "";
            postData = "userId=" + Utility.getUrlEncode(Utility.getEncrypt(DialogSetting.UserCode)) + "&targetUrl=" + Utility.getUrlEncode(targetURL);
            mConnection.BeginPost(url, postData, enRequestType.Post, arg, "application/x-www-form-urlencoded", null);

        }

        /// <summary>
        /// Parses the INIT_DATA_READ response into DialogSetting. Args.Success is already true here
        /// and is only set to false on error.
        /// </summary>
        private void ReadServerOptionValues(WebServiceClientArgs arg)
        {
            try
            {
                int start;
                string paramEncoded;
                // The payload is either an error block ending in </@e@>, or <@ ... @> wrapping
                // records separated by <@r@>, each decrypted and split on <@c@>.
                string response = arg.ResponseData.Trim();

                if (string.IsNullOrEmpty(response))
                {
                    arg.Success = false;
                    arg.ErrorCode = "WD_010201";    //서버응답 파싱 오류
                    arg.Message = "Bad Request(Empty)";
                    return;
                }
                if (response.EndsWith("</@e@>"))
                {
                    start = response.LastIndexOf("<@e@>");
                    // For "<@e@>XYZ</@e@>": start is 0, Substring(5) gives "XYZ</@e@>", and
                    // dropping the last 6 characters leaves "XYZ", which is decrypted into the
                    // message.
                    paramEncoded = response.Substring(start + 5);
                    paramEncoded = paramEncoded.Substring(0, paramEncoded.Length - 6);
                    if ("NO_AUTHORITY".Equals(response))
                    {
                        arg.Success = false;
                        arg.ErrorCode = "WD_010101";    //권한 없음
                    }
                    else
                    {
                        arg.Success = false;
                        arg.ErrorCode = "WD_010000";  //기타 오류 
                        arg.Message = Utility.getDecrypt(paramEncoded);
                    }
                    return;
                }
                if (response.StartsWith("<@") && response.EndsWith("@>"))
                {
                    // Strips the two-character markers at both ends. For "<@abc@>": length 7, last
                    // "@>" at 5, count is 7 - (7 - 5 + 2) = 3, giving "abc".
                    response = response.Substring(2, response.Length - (response.Length - response.LastIndexOf("@>") + 2));
                }
                else
                {
                    arg.Success = false;
                    arg.ErrorCode = "WD_010201";    //서버응답 파싱 오류
                    arg.Message = "Bad Request(Invalid Response)";
                    return;
                }

                // Empty records are dropped; records are processed in order, which matters for the
                // language lookup below.
                string[] options = response.Split(new string[] { "<@r@>" }, StringSplitOptions.RemoveEmptyEntries);
                string[] kv;
                DBMSInfo dbmsInfo;
                Dictionary<int, string> languageMap = new Dictionary<int, string>();
                int index;
                string key;
                foreach (string opt in options)
                {
                    response = Utility.getDecrypt(opt);
                    kv = response.Split(new string[] { "<@c@>" }, StringSplitOptions.RemoveEmptyEntries);
                    // Records with fewer than two fields are skipped, so every branch below can
                    // read kv[1] safely.
                    if (kv.Length < 2) continue;
                    if ("OPTION".Equals(kv[0]))
                    {
                        // kv[1] is the option name; a missing value is stored as an empty string.
                        DialogSetting.setRepositoryOption(kv[1], kv.Length > 2 ? kv[2] : "");
                    }
                    else if ("DBMS".Equals(kv[0]))
                    {
                        // DBMS records need at least four fields; the SID field is optional.
                        if (kv.Length > 3)
                        {
                            dbmsInfo = new DBMSInfo();
                            dbmsInfo.Code = kv[1];
                            dbmsInfo.Name = kv[2];
                            // enDBType.Base64 is passed to ToInt as the default for the type
                            // number.
                            dbmsInfo.DbType = (enDBType)Utility.ToInt(kv[3], (int)enDBType.Base64);
                            if (kv.Length > 4) dbmsInfo.DBMS_SID = kv[4];

                            // The entry is replaced when its code already exists, so duplicate
                            // codes keep the last record.
                            if (DialogSetting.DBMSList.ContainsKey(dbmsInfo.Code))
                            {
                                DialogSetting.DBMSList.Remove(dbmsInfo.Code);
                            }
                            DialogSetting.DBMSList.Add(dbmsInfo.Code, dbmsInfo);
                        }
                    }
                    else if ("MTXRPTY".Equals(kv[0]))
                    {
                        if (kv.Length > 3)
                        {
                            DialogSetting.RepositoryDbType = (enDBType)Utility.ToInt(kv[3], (int)enDBType.Base64);
                        }
                    }
                    else if ("USER_ROLE".Equals(kv[0]))
                    {
                        DialogSetting.AddUserRole(kv[1]);
                    }
                    else if ("LANG_LIST".Equals(kv[0]))
                    {
                        if (kv.Length > 2)
                        {
                            // Keys must have at least two characters, and only their final
                            // character is read as the index.
                            if (kv[2].Length > 1)
                            {
                                key = kv[2];
                                // Only one digit is read, so "X3" gives 3 and "X12" gives 2; a
                                // zero or non-numeric result is ignored.
                                index = Utility.ToInt(key.Substring(key.Length - 1), 0);
                                if (index > 0)
                                {
                                    // The first record for an index wins; later duplicates are
                                    // skipped. Language codes are stored in lower case.
                                    if (!languageMap.ContainsKey(index)) languageMap.Add(index, kv[1].ToLower());
                                }
                            }
                        }
                    }
                    else if ("SESSION".Equals(kv[0]))
                    {
                        if (kv.Length > 2)
                        {
                            if ("DeptCode".Equals(kv[1]))
                            {
                                DialogSetting.DeptPath = kv[2];
                            }
                            else if ("USER_NAME".Equals(kv[1]))
                            {
                                DialogSetting.UserName = kv[2];
                            }
                            else if ("LANG_IDX".Equals(kv[1]))
                            {
                                DialogSetting.LanguageIndex = Utility.ToInt(kv[2], 0);
                                // The map holds only LANG_LIST records read so far, so a LANG_IDX
                                // arriving before them leaves the language code unchanged.
                                if (languageMap.ContainsKey(DialogSetting.LanguageIndex))
                                {
                                    DialogSetting.LanguageCode = languageMap[DialogSetting.LanguageIndex];
                                    iCANVAS.Localization.LocalizationHelper.LanguageCode = DialogSetting.LanguageCode;
                                    //언어정보가 변경되면 언어코드를 환경설정에 저장함.
                                    //이후 닫기/아이콘으로 실행하였을 때 해당 언어코드값을 미리셋팅하여 해당 언어 메시지를 로그인창 부터 보기 위해 사용함
                                    try
                                    {
                                        // The language is persisted so the next start can show the
                                        // login screen in it; failures to read or save the config
                                        // are ignored.
                                        ConfigManager cm = new ConfigManager();
                                        cm.Read();
                                        cm.LanguageCode = iCANVAS.Localization.LocalizationHelper.LanguageCode;
                                        cm.Save();
                                    }
                                    catch (Exception) { }
                                }
                            }
                            // Every SESSION pair is also stored generically, including the three
                            // handled above.
                            DialogSetting.setSessionValue(kv[1], kv[2]);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Settings already applied to DialogSetting before the exception stay in place;
                // only the args report the failure.
                arg.Success = false;
                arg.ErrorCode = "WD_010000";    //서버응답  정보로 처리
                arg.Message = ex.ToString();
                LogManager.WriteLog("ReadServerOptionValues",ex);
            }

        }

        public void DownloadReport(WebServiceClientArgs arg, string reportCode)
        {
            // The report code is URL-encoded into the query string of the download servlet.
            Connect();
            string url = DialogSetting.getContextURL() + "/servlet/Download.maf";
            url = url + "?resourceno=" + Utility.getUrlEncode(reportCode);
            // A fresh MemoryStream receives the file; the handler exposes it to the callback as
            // args.Stream.
            mConnection.DownloadFile(url, new MemoryStream(), arg);
        }

        public void SaveReport(WebServiceClientArgs args)
        {
            // Bypasses the shared connection and builds the multipart POST by hand. The caller
            // must fill args.FormData and args.CallBack first.
            string url = DialogSetting.getContextURL() + "/servlet/Studio.maf";
            HttpWebRequest httpRequest = WebRequest.Create(url) as HttpWebRequest;
            args.Request = httpRequest;
            // Reuses the connection's cookie container so the request carries the session set up
            // by login.
            httpRequest.CookieContainer = DataSourceBase.Cookies;
            httpRequest.Method = "POST";
            httpRequest.UserAgent = "Mozilla/4.0(MatrixCore 6.0)";
            httpRequest.Referer = url;
            // The GUID is upper-cased with its hyphens removed, giving 32 hex characters between
            // "----------CORE-" and a trailing hyphen, so the boundary is unlikely to occur in any
            // field value.
            args.FormDataBoundary = "----------CORE-" + Guid.NewGuid().ToString().ToUpper().Replace("-", "") + "-";
            httpRequest.ContentType = "multipart/form-data; boundary=" + args.FormDataBoundary;
            // Request and boundary travel on args, because the callback chain gets nothing else.
            IAsyncResult r = args.Request.BeginGetRequestStream(new AsyncCallback(BeginSaveReportRequestStream), args);

        }
        private void BeginSaveReportRequestStream(IAsyncResult asyncResult)
        {
            // Runs on a thread-pool thread; only the failure path below needs the Dispatcher to
            // reach the callback.
            WebServiceClientArgs request = (asyncResult.AsyncState as WebServiceClientArgs);
            try
            {
                Stream postStream = request.Request.EndGetRequestStream(asyncResult);
                string boundary = request.FormDataBoundary;
                string boundaryTag = boundary + "\r\n";
                byte[] startBoundaryBytes = Encoding.UTF8.GetBytes("--" + boundaryTag);
                byte[] endBoundaryBytes = Encoding.UTF8.GetBytes("--" + boundary + "--\r\n");
                byte[] reqBytes = Encoding.UTF8.GetBytes("\r\n");
                UTF8Encoding encoding = new UTF8Encoding();
                string formDataTemplate = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n";
                string dat = "";
                // Each field is written as "--boundary" CRLF, its Content-Disposition header, a
                // blank line, then the value and CRLF, all UTF-8.
                foreach (string key in request.FormData.Keys)
                {
                    dat = string.Format(formDataTemplate, key, request.FormData[key]);
                    byte[] frmBytes = encoding.GetBytes(dat);
                    postStream.Write(startBoundaryBytes, 0, startBoundaryBytes.Length);
                    postStream.Write(frmBytes, 0, frmBytes.Length);
                }

                // The closing "--boundary--" line ends the body; it is written even when FormData
                // is empty.
                postStream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);
                postStream.Flush();
                // The response is awaited asynchronously and handled in BeginSaveReportGetResponse
                // with the same args.
                IAsyncResult r = request.Request.BeginGetResponse(new AsyncCallback(BeginSaveReportGetResponse), request);
            }
            catch (Exception ex)
            {
                // Failures while writing the body report through the callback on the UI thread, so
                // the caller sees them like any other completion.
                request.Success = false;
                request.Message = "Upload fail !! " + ex.Message;
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    request.CallBack.Invoke(request);
                }));
            }
        }
        private void BeginSaveReportGetResponse(IAsyncResult asyncResult)
        {
            WebServiceClientArgs asyncArgs = null;
            // The whole response handling, including EndGetResponse and reading the body, runs on
            // the UI thread, so the callback can touch UI state directly.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    asyncArgs = asyncResult.AsyncState as WebServiceClientArgs;
                    HttpWebResponse response = (HttpWebResponse)asyncArgs.Request.EndGetResponse(asyncResult);

                    asyncArgs.Success = true;
                    // Any status other than 200 is reported by its enum name, e.g. "HTTP Error
                    // ::Found" for a 302.
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        asyncArgs.Success = false;
                        asyncArgs.Message = "HTTP Error ::" + Enum.GetName(typeof(HttpStatusCode), response.StatusCode);
                        asyncArgs.CallBack.Invoke(asyncArgs);
                        return;
                    }
                    Stream responseStream = response.GetResponseStream();
                    using (StreamReader reader = new StreamReader(responseStream, Encoding.UTF8))
                    {
                        // The body is read completely as UTF-8 text into ResponseData before the
                        // callback runs.
                        asyncArgs.ResponseData = reader.ReadToEnd();
                    }
                    responseStream.Close();
                    response.Close();
                    asyncArgs.CallBack.Invoke(asyncArgs);
                }
                catch (WebException wex)
                {
                    asyncArgs.Success = false;
                    string msg = "Server error!!";
                    // wex.Response is absent for failures such as DNS or connection errors; the
                    // inner catch keeps the message building from throwing then.
                    try
                    {
                        msg += "\nStatus:" + wex.Status.ToString();
                        msg += "\nURL:" + wex.Response.ResponseUri.ToString();
                    }
                    catch
                    {
                    }
                    msg += "\n" + wex.Message;
                    asyncArgs.Message = msg;
                    asyncArgs.CallBack.Invoke(asyncArgs);
                }
                catch (Exception ex)
                {
                    // Any other failure passes the full exception text to the caller; the callback
                    // is invoked on every path through this method.
                    asyncArgs.Success = false;
                    asyncArgs.Message = ex.ToString();
                    asyncArgs.CallBack.Invoke(asyncArgs);
                }
            }));
        }


        #endregion
    }
}
