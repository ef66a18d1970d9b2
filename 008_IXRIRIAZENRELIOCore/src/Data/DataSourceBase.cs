/*
 * Sends SQL, service and file requests to a server over HTTP POST and reports the results through
 * events. Each call encrypts its arguments with MTXEncoder, builds a form, SOAP or multipart body,
 * and usually sends it through BeginPost. BeginPost records a RequestArgs in _requests.
 * RequestReady and then ResponseReady write the body, read the reply into ResponseData and end in
 * OnExecuteCompleted, which removes the request and raises ExecuteCompleted. The static
 * CookieContainer, created by Open when it is still null, and the static ProxyURL and allDone are
 * shared by all instances. Blocking helpers wait on an AutoResetEvent that an ExecuteCompleted
 * handler sets, and the file methods post to UploadURL, some synchronously and some through their
 * own callback chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading;
using System.Reflection;
using System.Linq.Expressions;
using System.Data;
using System.Web;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using IXRIRIA.ZENRELIO.Core.Util;
using System.Xml.Linq;

namespace IXRIRIA.ZENRELIO.Core.Data
{
    /// <summary>
    /// 서버와의 데이터 통신 처리를 위한 기본 클래스
    /// </summary>
    public class DataSourceBase
    {
        #region Protected Member variable

        /// <summary>
        /// Requests that BeginPost has sent and that have not yet reached OnExecuteCompleted;
        /// Cancel walks this list to send stop messages. Each access in this class locks the list
        /// itself, because the callbacks that remove entries run on thread-pool threads.
        /// </summary>
        protected List<RequestArgs> _requests = new List<RequestArgs>();

        /// <summary>
        /// Copied into each request's Stream.LimitBytes by BeginPost; it starts at 0 until
        /// LimitBytes is set.
        /// </summary>
        protected long _limitBytes = 0;
        protected static string _mafHeader;

        #endregion

        #region Private Member Variable

        /// <summary>
        /// Only a flag: Cancel sets it true and most Execute-style calls reset it to false at their
        /// start. The actual abort is done by Cancel through the stop post and RequestArgs.Cancel.
        /// </summary>
        private bool isCanceled = false;
        private string _UserCode = "";
        private string _ServerURL = "";

        /// <summary>
        /// Used only by the DownloadFile(serverURL, tag) overload; the constructor wires its
        /// OpenReadCompleted event to the virtual _webClient_OpenReadCompleted.
        /// </summary>
        private CookieWebClient _webClient;

        /// <summary>
        /// Stored by the Execute overload that takes enableParent and copied into args.EnableParent
        /// by every later BeginPost on this instance, not only the next one.
        /// </summary>
        private bool _enableParent;
        private string _UploadURL = "";

        /// <summary>
        /// Extra fields that the upload body builders write as multipart parts after their fixed
        /// fields. AddParam fills it, but GetUploadRequest clears and refills it, so fields added
        /// with AddParam before that call are not sent by it.
        /// </summary>
        private Dictionary<string, PostParamArg> _postParams;

        private string _moduleName;

        private string _paramEx;

        #endregion

        #region Protected variable

        /// <summary>
        /// Sent as the SessionID element inside the SOAP Execute envelope; in this class only the
        /// SessionID setter assigns it.
        /// </summary>
        protected string _sessionID;
        /// <summary>
        /// Chooses the current-time expression and the null function in SendRepositoryLog; the
        /// constructor starts it at DBSQLServer2008.
        /// </summary>
        protected enDBType _repositoryDBType;
        protected RepositoryProperty _repositoryInfo;
        /// <summary>
        /// Boundary and closing footer for the UploadFile path. UploadFile sets both and
        /// BeginUploadFileRequestStream reads them later on a callback thread, so they must still
        /// hold that upload's boundary when the callback writes the body.
        /// </summary>
        protected byte[] _footer;
        protected byte[] _boundary;

        #endregion


        #region property

        public string ParamEx
        {
            // When not empty, the Execute overloads send this value SEED-encrypted and URL-encoded
            // as paramEx.
            get { return _paramEx; }
            set { _paramEx = value; }
        }

        public static CookieContainer Cookies
        {
            // Static, so one cookie jar, and with it one server session, is shared by every
            // instance in the process; BeginPost attaches it to each request unless CookieString
            // is set.
            get { return DataSourceBase._cookies; }
            set { DataSourceBase._cookies = value; }
        }

        public bool IsCanceled
        {
            get { return isCanceled; }
            set { isCanceled = value; }
        }

        public string IPAddress
        {
            // Filled from LocalIPAddress in the constructor and sent encrypted as clientip in the
            // logging fields of form posts and uploads.
            get;
            set;
        }

        public long LimitBytes
        {
            get { return _limitBytes; }
            set { _limitBytes = value; }
        }

        public enDBType RepositoryDBType
        {
            get { return _repositoryDBType; }
            set { _repositoryDBType = value; }
        }

        public RepositoryProperty RepositoryInfo
        {
            get { return _repositoryInfo; }
        }

        /// <summary>
        /// 서버에서 전달받은 Session ID
        /// </summary>
        public string SessionID
        {
            get { return _sessionID; }
            set { _sessionID = value; }

        }

        /// <summary>
        /// 사용자별 유효성을 체크하기 위한 세션 KEY
        /// </summary>
        public string SID
        {
            // When not empty, appended unencrypted as SID to the form posts; Open's login post
            // writes its own fixed SID instead.
            get;
            set;
        }

        /// <summary>
        /// 서버로 전달할 추가 정보 인자
        /// </summary>
        public string Others
        {
            // When not empty, sent SEED-encrypted and URL-encoded as Others; the query and DML
            // forms also repeat the same value as attr3.
            get;
            set;
        }

        /// <summary>
        /// 텍스트 인코딩 방식
        /// </summary>
        public enTextEncoding TextEncoding
        {
            get;
            set;
        }

        /// <summary>
        /// Row 구분자
        /// </summary>
        public string RowDelimiter
        {
            get;
            set;
        }

        /// <summary>
        /// Column 구분자
        /// </summary>
        public string ColDelimiter
        {
            get;
            set;
        }

        /// <summary>
        /// DataSource에서 Agent.maf 으로 요청하고 있는지
        /// </summary>
        public bool IsAgentMaf
        {
            // Open sets this when the URL contains agent.maf. It makes the first Execute overload
            // add log fields and makes SendRepositoryLog skip SQL execution log types.
            get;
            set;
        }

        /// <summary>
        /// Debug 모드 여부
        /// </summary>
        public bool IsDebugMode
        {
            get;
            set;
        }

        /// <summary>
        /// Read only by ExecuteDML, which adds newSqlType=R or newSqlType=E to the form; the value
        /// none adds nothing.
        /// </summary>
        public enSqlType IsNewSqlType
        {
            get;
            set;
        }

        /// <summary>
        /// Values for IsNewSqlType; none is the field's default value, so DML posts carry no
        /// newSqlType unless a caller sets R or E.
        /// </summary>
        public enum enSqlType
        {
            none,
            R,// R or E 구분
            E,
        }

        public string ModuleName
        {
            // Falls back to Consts.CAPTION when unset or empty, so the trace calls and BeginPost's
            // ConnectionGroupName always get a non-empty module name.
            get { string moduleName = _moduleName; if (string.IsNullOrEmpty(moduleName)) moduleName = Consts.CAPTION; return moduleName; }
            set { _moduleName = value; }
        }

        public string NewSqlType
        {
            // String form read only by the cacheOption Execute overload, which sends it unencoded
            // as newSqlType; it is separate from the IsNewSqlType enum that ExecuteDML reads.
            get;
            set;
        }

        public string ResponseData
        {
            // The upload response handlers copy the parsed server reply here through args.Context,
            // so it holds the latest upload result for this instance.
            get;
            set;
        }


        public int StreamOption
        {
            // Bit flags copied into each request's Stream.StreamOption. When the
            // Consts.MAFSTREAMOPTION2_NEWDELIMITER bit is set, the Execute overloads add
            // isNewDelimiter=true, whatever the other bits are.
            get;
            set;
        }

        public bool EnableProxy
        {
            // The constructor sets this true once ProxyURL is known. When it is false, requests
            // get a null or empty proxy, which means a direct connection.
            get;
            set;
        }

        public static string ProxyURL
        {
            // Static value taken from the current user's IE proxy settings, and passed to WinHTTP
            // as the auto-config URL by GetProxyForURL.
            get;
            set;
        }

        /// <summary>
        /// When true, MakeMetaSQL sends its SOAP body SEED-encrypted inside MTX_ENCRYPT_BODY tags
        /// instead of as plain XML.
        /// </summary>
        public bool UseSecurityReqeust { get; set; }

        /// <summary>
        /// When not empty, BeginPost sends this string as a raw Cookie header instead of attaching
        /// the shared container, so cookies set by those responses are not stored in the container.
        /// </summary>
        public string CookieString { get; set; }

        public string UserCode
        {
            get { return _UserCode; }
            set { _UserCode = value; }
        }

        public bool Opened
        {
            // Open sets this true after it finishes without an exception, even when no login post
            // was needed; DownloadFile checks it so that it calls Open only once.
            get;
            set;
        }

        public string ServerURL
        {
            // Target of the query, DML and ServerServiceExecute posts; Open overwrites it with the
            // URL it is given.
            get { return _ServerURL; }
            set { _ServerURL = value; }
        }

        public string UploadURL
        {
            // Target of the upload, move, delete and create requests; it must be an absolute URL,
            // because each of those methods builds a new Uri from it.
            get { return _UploadURL; }
            set { _UploadURL = value; }
        }

        #endregion

        #region internal event

        protected virtual void OnStatusChanged(object sender, StatusEventArgs e)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a null reference.
            EventHandler<StatusEventArgs> handler = this.StatusChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void OnExecuteCompleted(object sender, RequestArgs e)
        {
            try
            {
                MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.DBG, "OnExecuteCompleted Start");
                // The removal is done under the list lock, so Cancel, which walks the list under
                // the same lock, does not see a request once it has been removed here.
                lock (_requests)
                {
                    // Remove does nothing for requests that were never added, such as license
                    // checks, UploadFile uploads and the posts sent through the callback BeginPost
                    // overload.
                    _requests.Remove(e);

                    // A canceled request gets the message "canceled", which replaces any error
                    // text that its callback recorded.
                    if (e.Status.IsCanceled)
                        e.Status.ErrorMessage = "canceled";

                    // The end time is filled only when the callback left it unset, so a time that
                    // a response handler set earlier is kept.
                    if (e.Status.ReceiveEndTime == DateTime.MinValue)
                        e.Status.ReceiveEndTime = DateTime.Now;
                }
                // The event is raised outside the lock, so a handler that starts a new request can
                // take the lock in BeginPost from another thread without waiting on this one.
                EventHandler<RequestArgs> handler = this.ExecuteCompleted;
                if (handler != null)
                {
                    MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.DBG, string.Format("Raise handler Start requestType:{0}", e.RequestType.ToString()));
                    handler(sender, e);
                    MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.DBG, "Raise handler End");
                }
            }
            catch (Exception ex)
            {
                // Any exception from a handler is logged and swallowed, so it does not escape the
                // thread-pool callback that called this method.
                MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.ERR, ex.ToString());
            }
            MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.DBG, "OnExecuteCompleted end");

        }

        #endregion

        #region Public Event

        public event EventHandler<RequestArgs> GetSessionComplete;

        public event EventHandler<RequestArgs> ExecuteCompleted;

        public event EventHandler<StatusEventArgs> StatusChanged;

        public void RaiseGetSessionComplete(object sender, RequestArgs args)
        {
            // This always passes this instance as the sender, whatever the sender argument is.
            if (GetSessionComplete != null) GetSessionComplete(this, args);
        }

        #endregion

        #region public method

        public DataSourceBase()
        {
            // These ServicePointManager settings are static and apply to all HttpWebRequest
            // traffic in the process, so each new instance sets them again. The callback accepts a
            // server certificate only when there are no SSL policy errors.
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(OnRemoteCertificateValidationCallback);
            // This is only the default limit: BeginPost raises ConnectionLimit to 100 on the
            // service points of its own requests.
            ServicePointManager.DefaultConnectionLimit = 4;
            ServicePointManager.CheckCertificateRevocationList = false;
            ServicePointManager.UseNagleAlgorithm = true;

            _webClient = new CookieWebClient();
            // The handler is virtual and does nothing in this class, so only a subclass override
            // sees WebClient download completions.
            _webClient.OpenReadCompleted += new OpenReadCompletedEventHandler(_webClient_OpenReadCompleted);

            _repositoryDBType = enDBType.DBSQLServer2008;

            EnableProxy = false;

            // IE 프락시 설정 구하기
            WinAPI.WINHTTP_CURRENT_USER_IE_PROXY_CONFIG ieProxyConfig = new WinAPI.WINHTTP_CURRENT_USER_IE_PROXY_CONFIG();
            bool getProxy = WinAPI.WinHttpGetIEProxyConfigForCurrentUser(ref ieProxyConfig);
            MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.DBG, string.Format("DataSourceBase Init getProxy:{0},ieProxyAuconfigurl:{1},Proxy:{2}", getProxy,ieProxyConfig.AutoConfigUrl, ieProxyConfig.Proxy));
            // The WinHTTP struct is used only when the call succeeds. When both an auto-config URL
            // and a fixed proxy are present, the fixed proxy is assigned second and is the value
            // that ProxyURL keeps.
            if (getProxy)
            {
                if (!string.IsNullOrEmpty(ieProxyConfig.AutoConfigUrl))
                    ProxyURL = ieProxyConfig.AutoConfigUrl;

                if (!string.IsNullOrEmpty(ieProxyConfig.Proxy))
                    ProxyURL = ieProxyConfig.Proxy;
            }

            // ProxyURL is static, so a value found by an earlier instance still turns EnableProxy
            // on here, even when this lookup found nothing.
            if (!string.IsNullOrEmpty(ProxyURL))
                EnableProxy = true;

            // The address is resolved once here, by a DNS lookup of the local host name; later
            // network changes do not update it.
            IPAddress = LocalIPAddress();

            _postParams = new Dictionary<string, PostParamArg>();
        }

        private bool OnRemoteCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// 클라이언트에서 서버로 전송할 인자를 추가
        /// </summary>
        /// <param name="name">변수명</param>
        /// <param name="value">값</param>
        public void AddParam(string name, string value)
        {
            // A repeated name overwrites the stored value instead of adding a second field, so
            // each name appears at most once in a multipart body built from _postParams.
            if (!_postParams.ContainsKey(name))
                _postParams.Add(name, new PostParamArg(name, value));
            else
                _postParams[name].Value = value;
        }

        public virtual void DownloadFile(string serverFilename, enServerPath ServerRelatePath, string filename, Stream fstream, object tag)
        {

        }

        public virtual void DownloadFile(string serverURL, object tag)
        {
            try
            {
                RequestArgs args = new RequestArgs();
                args.RequestType = enRequestType.reqDownloadFile;
                args.Context = this;
                args.Tag = tag;
                args.Status.Tag = tag;

                // The WebClient uses the same static cookie container as the BeginPost requests,
                // so the session cookie obtained by Open is sent with the download.
                _webClient.CookieContainer = _cookies;
                // GetEmptyWebProxy forces a direct connection. When the proxy is enabled but
                // WinHTTP returns nothing, the WebClient keeps whatever proxy it had before.
                if (!EnableProxy)
                    _webClient.Proxy = GlobalProxySelection.GetEmptyWebProxy();
                else
                {
                    WebProxy p = GetProxyForURL(serverURL);
                    if (p != null)
                        _webClient.Proxy = p;
                }
                // The download completes in _webClient_OpenReadCompleted, with args as the user
                // state; exceptions thrown before the download starts are only logged.
                _webClient.OpenReadAsync(new Uri(serverURL, UriKind.Absolute), args);

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        public virtual void DownloadFile(string serverURL, Stream outStream, object tag)
        {
            MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.DBG, string.Format("DownloadFile start {0}", serverURL));

            try
            {
                // Open runs at most once for this instance here. Because Open replaces ServerURL
                // with the download URL, later query calls on this instance post to that URL
                // unless ServerURL is set again.
                if (!this.Opened)
                    this.Open(serverURL);

                MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.DBG, string.Format("RequestArgs start {0}", serverURL));

                RequestArgs args = new RequestArgs();
                args.DownloadStream = outStream;
                args.RequestType = enRequestType.reqDownloadFile;
                args.Context = this;
                args.Tag = tag;
                args.Status.Tag = tag;
                // The args built above is passed as req, so BeginPost reuses it and its
                // DownloadStream travels with the request. The body is empty, and the base
                // ResponseReady only reads the reply as text into ResponseData.
                BeginPost(serverURL, "", enRequestType.reqDownloadFile, tag, "application/x-www-form-urlencoded", args);

                MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.DBG, string.Format("request end {0}", serverURL));
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        public virtual void SQLSyntaxCheck(string serverURL, string connID, string sqlText, object tag)
        {
            IsCanceled = false;
            Close();

            // The SQL text is SEED-encrypted and then URL-encoded, so the cipher text arrives as a
            // single form value; connID and UserCode are sent as they are.
            string postData = string.Format("Connection={0}&sqlText={1}&userid={2}", connID, HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, sqlText)), UserCode);

            IAsyncResult result = BeginPost(this.ServerURL, postData, enRequestType.reqSQLSyntaxCheck, tag);
        }

        public IAsyncResult LicenseCheck(string licenseURL, enModuleType moduleType)
        {
            // The unique key is sent encrypted as serialid and is also kept in args.Tag;
            // ReadLicense later passes it as the key that decrypts the server's reply.
            string key = MTXEncoder.GetUniqueKey();

            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ENV, string.Format("licenseURL {0}, key {1}", licenseURL, key));

            // Last step of the chain started by BeginGetRequestStream below: it runs after
            // doStreamWrite has sent the form, reads and decrypts the reply, and then calls
            // OnExecuteCompleted.
            AsyncCallback ReadLicense = delegate(IAsyncResult asyncResult)
            {
                RequestArgs argument = null;
                try
                {
                    argument = asyncResult.AsyncState as RequestArgs;
                    HttpWebResponse webRes = (HttpWebResponse)argument.Request.EndGetResponse(asyncResult);
                    // A status other than 200 becomes an MTXException, so the catch below records
                    // errHttpReceiveResponse with the status name as the message.
                    if (webRes.StatusCode != HttpStatusCode.OK)
                    {
                        throw new MTXException(enErrorCode.errHttpReceiveResponse, webRes.StatusCode.ToString());
                    }

                    Stream responseStream = webRes.GetResponseStream(); //stream에 결과값을 세팅한다.

                    // StreamMAF reads the whole reply stream, and its StringBuffer text is
                    // decrypted with the key held in args.Tag.
                    StreamMAF streamMAF = new StreamMAF();
                    streamMAF.Read(ref responseStream);

                    string licenseResponse = MTXEncoder.Decrypt(enEncodeType.encSEED, streamMAF.StringBuffer.ToString(), argument.Tag as string);
                    MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ENV, string.Format("License check result {0}", licenseResponse));

                    argument.LicenseStatus = new LicenseArgs(licenseResponse);

                    MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, string.Format("license check result src {0}: key : {1}, decode {2}", streamMAF.StringBuffer, argument.Tag as string, licenseResponse));

                    webRes.Close();
                }
                catch (MTXException ex)
                {
                    // Failures are stored on the status rather than rethrown, so the completion
                    // event still fires with the error code and message.
                    argument.Status.Code = ex.ErrorCode;
                    argument.Status.ErrorMessage = ex.Message;
                }
                catch (Exception ex)
                {
                    argument.Status.Code = enErrorCode.errHttpReadData;
                    argument.Status.ErrorMessage = ex.ToString();
                }
                finally
                {
                }

                // A failed check still gets a LicenseStatus, built from an empty string, so
                // handlers can read it without a null check.
                if (argument.LicenseStatus == null)
                    argument.LicenseStatus = new LicenseArgs("");

                // The license request was never added to _requests, so the removal inside
                // OnExecuteCompleted finds nothing to remove.
                this.OnExecuteCompleted(this, argument);

            };

            RequestArgs args = new RequestArgs();
            args.RequestType = enRequestType.reqLicenseCheck;
            // Unlike BeginPost, this request sends the current user's default credentials and has
            // no cookie container.
            args.Request = (HttpWebRequest)WebRequest.Create(new Uri(licenseURL));
            if (!this.EnableProxy)
                args.Request.Proxy = null;
            else
            {
                WebProxy p = GetProxyForURL(licenseURL);
                if (p != null)
                    args.Request.Proxy = p;
            }
            args.Request.Credentials = CredentialCache.DefaultCredentials;
            args.Request.UserAgent = "MatrixCore3.0 WinHTTP";
            args.Request.Accept = "application/x-ms-application, image/jpeg, application/xaml+xml, image/gif, image/pjpeg, application/x-ms-xbap, */*";
            args.Request.Method = "POST";
            args.Context = this;
            args.Request.ContentType = "application/x-www-form-urlencoded";
            // UID and serialid are SEED-encrypted and URL-encoded. module is the code from
            // GetModuleCodeFromModuleType, for example D0 for modReportDesigner, and flag and
            // agentcd are fixed.
            args.PostData = string.Format("UID={0}&module={1}&flag=C&agentcd=SM&serialid={2}",
                HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, this.UserCode)),
                GetModuleCodeFromModuleType(moduleType),
                HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, key)));

            args.Tag = key;

            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, string.Format("license check postdata {0}", args.PostData));

            // Runs when the request stream is ready: it writes PostData through a StreamWriter,
            // closes it, and starts the response read that lands in ReadLicense, passing the same
            // args as the async state.
            AsyncCallback doStreamWrite = delegate(IAsyncResult asyncResult)
            {
                RequestArgs argument = null;

                argument = asyncResult.AsyncState as RequestArgs;

                Stream stream = argument.Request.EndGetRequestStream(asyncResult);
                StreamWriter sw = new StreamWriter(stream);
                sw.Write(argument.PostData);
                sw.Flush();
                sw.Close();

                argument.Request.BeginGetResponse(new AsyncCallback(ReadLicense), argument);
            };

            // The returned IAsyncResult covers only the request-stream step; the license outcome
            // arrives through ExecuteCompleted with RequestType reqLicenseCheck.
            IAsyncResult result = args.Request.BeginGetRequestStream(doStreamWrite, args);

            return result;
        }

        protected void GetSessionCallback(System.IAsyncResult asynchronousResult)
        {
            // The asynchronous result is ignored: GetSessionComplete is raised with a new reqLogin
            // args that carries no response data.
            RequestArgs args = new RequestArgs();
            args.RequestType = enRequestType.reqLogin;

            if (GetSessionComplete != null)
                GetSessionComplete(this, args);
        }

        #endregion

        #region HTTPGet AsyncDownloadFile

        public RequestArgs GetDownloadRequest(string serverURL)
        {
            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, string.Format("GetDownloadRequest start {0}", serverURL));

            RequestArgs args = new RequestArgs();

            try
            {
                DateTime current = DateTime.UtcNow;
                args.Request = (HttpWebRequest)WebRequest.Create(new Uri(serverURL));
                if (!EnableProxy)
                    args.Request.Proxy = null;
                else
                {
                    WebProxy p = GetProxyForURL(serverURL);
                    if (p != null)
                        args.Request.Proxy = p;
                }
                args.Request.Accept = "application/x-ms-application, image/jpeg, application/xaml+xml, image/gif, image/pjpeg, application/x-ms-xbap, */*";
                // Blocking call: GetResponse waits for the server, and the open response stream is
                // returned in DownloadStream for the caller to read and close. On any failure the
                // exception is logged and args comes back with DownloadStream unset.
                WebResponse res = args.Request.GetResponse();
                args.DownloadStream = res.GetResponseStream();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.ERR, ex.ToString());
            }

            return args;
        }
            
        #endregion

        #region HTTPPost AsyncUploadFile

        /// <summary>
        /// Starts a streamed multipart upload and returns it half-written. The form fields and the
        /// file part's headers are already sent; the caller must write exactly fileSize bytes of
        /// file data to args.RequestStream and then call CloseUploadRequest, which adds the trailer
        /// and reads the reply.
        /// </summary>
        public RequestArgs GetUploadRequest(string pathName, string filename, string code, string fcode, long fileSize, enModuleType logMooduleType, string modifyDate, object tag, string flag = "", string rfcode = "")
        {
            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, string.Format("Upload file start {0} {1}", pathName, filename));

            RequestArgs args = new RequestArgs();
            args.Request = (HttpWebRequest)WebRequest.Create(new Uri(this.UploadURL));
            if (!EnableProxy)
                args.Request.Proxy = null;
            else
            {
                WebProxy p = GetProxyForURL(UploadURL);
                if (p != null)
                    args.Request.Proxy = p;
            }
            args.Request.UserAgent = "MatrixCore3.0 WinHTTP";
            args.Request.Accept = "application/x-ms-application, image/jpeg, application/xaml+xml, image/gif, image/pjpeg, application/x-ms-xbap, */*";
            // Write buffering is off, so the body goes straight to the connection and the
            // ContentLength set below must equal the number of bytes actually written.
            args.Request.AllowWriteStreamBuffering = false;
            args.Request.Method = "POST";

            args.Request.KeepAlive = false;
            ServicePoint swh = args.Request.ServicePoint;
            // Sets the non-public ServicePoint property HttpBehaviour to byte 0 through
            // reflection. If the runtime has no such property, GetProperty returns null and the
            // SetValue call throws.
            PropertyInfo pi = swh.GetType().GetProperty("HttpBehaviour", BindingFlags.Instance | BindingFlags.NonPublic);
            pi.SetValue(swh, (byte)0, null);

            // Turns off the Expect: 100-continue handshake, so the headers and body are sent
            // without waiting for an interim reply from the server.
            args.Request.ServicePoint.Expect100Continue = false;

            args.Request.CookieContainer = _cookies;

            args.Tag = tag;

            args.Status.Tag = tag;
            args.RequestType = enRequestType.reqUploadFile;
            args.Context = this;

            // The boundary is ----------CORE- plus the 32 uppercase hex digits of a new GUID plus
            // a dash, 48 characters in all, so each request gets its own value that is unlikely to
            // occur in the file data.
            string uniqueKey = "----------CORE-" + Guid.NewGuid().ToString().ToUpper().Replace("-", "") + "-";
            string newLine = uniqueKey + "\r\n";
            // These locals shadow the _boundary and _footer fields, so this path leaves the fields
            // used by UploadFile untouched; CloseUploadRequest rebuilds the same footer from
            // RequestBoundary.
            byte[] _boundary = System.Text.Encoding.UTF8.GetBytes("--" + newLine);
            byte[] _footer = System.Text.Encoding.UTF8.GetBytes("--" + uniqueKey + "--\r\n");
            byte[] _crlf = System.Text.Encoding.UTF8.GetBytes("\r\n");

            args.RequestBoundary = uniqueKey;

            args.Request.ContentType = "multipart/form-data; boundary=" + uniqueKey;

            // Clearing first means parameters left by an earlier call or added through AddParam
            // are not sent. Each name below is added at most once, so Dictionary.Add does not
            // throw.
            _postParams.Clear();
            _postParams.Add("scode", new PostParamArg("scode", code));
            _postParams.Add("sfcode", new PostParamArg("sfcode", fcode));
            _postParams.Add("tpath", new PostParamArg("tpath", pathName));
            _postParams.Add("tcode", new PostParamArg("tcode", code));
            _postParams.Add("tfcode", new PostParamArg("tfcode", fcode));
            _postParams.Add("rfcode", new PostParamArg("rfcode", rfcode));
            
            if (!string.IsNullOrEmpty(modifyDate))
                _postParams.Add("mdate", new PostParamArg("mdate", modifyDate));

            // An empty flag defaults to "1"; a flag of "2" makes makeShareUploadStream send the
            // file part under a generated .zip name.
            if (!string.IsNullOrEmpty(flag))
                _postParams.Add("flag", new PostParamArg("flag", flag));
            else
                _postParams.Add("flag", new PostParamArg("flag", "1"));

            if (this.IsDebugMode)
                _postParams.Add("isDebugMode", new PostParamArg("isDebugMode", "true"));

            // The module code starts as the code for logMooduleType. For a name without '|' it is
            // looked up from the file extension instead, with that code as the fallback; a failed
            // lookup is logged and keeps the default.
            string fileModuleCode = GetModuleCodeFromModuleType(logMooduleType);

            try
            {
                if (filename.IndexOf("|") < 0)
                {
                    string extension = System.IO.Path.GetExtension(filename);
                    fileModuleCode = Shell.ShellItem.GetModuleCodeFromFileExtention(extension, GetModuleCodeFromModuleType(logMooduleType));
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }

            // The log fields are SEED-encrypted but not URL-encoded, because multipart parts carry
            // their values raw.
            _postParams.Add("module", new PostParamArg("module", MTXEncoder.Encrypt(enEncodeType.encSEED, fileModuleCode)));
            _postParams.Add("logtype", new PostParamArg("logtype", MTXEncoder.Encrypt(enEncodeType.encSEED, ((int)(MTXDefaultLogType.FileUpdate)).ToString())));
            _postParams.Add("clientip", new PostParamArg("clientip", MTXEncoder.Encrypt(enEncodeType.encSEED, IPAddress)));
            _postParams.Add("object", new PostParamArg("object", MTXEncoder.Encrypt(enEncodeType.encSEED, code)));
            _postParams.Add("attr1", new PostParamArg("attr1", MTXEncoder.Encrypt(enEncodeType.encSEED, fcode)));
            _postParams.Add("attr2", new PostParamArg("attr2", MTXEncoder.Encrypt(enEncodeType.encSEED, filename)));

            // Builds only the form fields and the file part's headers, in memory and with the
            // local boundary; no file bytes are in this stream.
            args.UploadStream = makeShareUploadStream(pathName, filename, _boundary);
            // The length is computed in advance because write buffering is off. Example: a
            // 900-byte header stream, a 10,000-byte file, 2 bytes of CRLF and a 54-byte footer (2
            // dashes, the 48-character boundary, then --\r\n) give 10,956.
            args.Request.ContentLength = args.UploadStream.Length + fileSize + _crlf.Length + _footer.Length;

            // GetRequestStream opens the connection and sends the headers; from here on the
            // declared ContentLength must be met exactly.
            args.RequestStream = args.Request.GetRequestStream();
            
            byte[] buffer = new byte[4096];

            // Writing into the MemoryStream left its position at the end, so it is rewound before
            // being copied to the request in 4 KB chunks.
            args.UploadStream.Seek(0, System.IO.SeekOrigin.Begin);
            int len = 0;
            while ((len = args.UploadStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                args.RequestStream.Write(buffer, 0, len);
            }
            args.UploadStream.Close();

            // The request stream is still open; the caller owns it until CloseUploadRequest writes
            // the trailer and closes it.
            return args;
        }

        public static void CloseUploadRequest(RequestArgs request)
        {
            // Static, so it works from the RequestArgs alone. It rebuilds the footer from
            // RequestBoundary, which must be the boundary that started the body.
            byte[] _footer = System.Text.Encoding.UTF8.GetBytes("--" + request.RequestBoundary + "--\r\n");

            byte[] _crlf = System.Text.Encoding.UTF8.GetBytes("\r\n");
            // This CRLF ends the file part before the closing boundary; it is the 2 bytes that
            // GetUploadRequest counted into ContentLength.
            request.RequestStream.Write(_crlf, 0, _crlf.Length);

           
            request.RequestStream.Write(_footer, 0, _footer.Length);

            // Closing the request stream completes the body; GetResponse then blocks until the
            // server answers.
            request.RequestStream.Close();

            WebResponse response = null;
            try
            {
                response = request.Request.GetResponse();
                Stream receiveStream = response.GetResponseStream();

                StreamReader sr = new StreamReader(receiveStream);
                string streamData = sr.ReadToEnd().Trim();

                // The reply counts as a success only when the trimmed text contains <@s@>0.
                // Anything else sets errUploadFail, and a leading <@e@> is cut from the message.
                if (streamData.IndexOf("<@s@>0") < 0)
                {
                    request.Status.Code = enErrorCode.errUploadFail;
                    if (streamData.StartsWith("<@e@>"))
                    {
                        request.Status.Code = enErrorCode.errUploadFail;
                        // Example: a reply of <@e@>disk full gives the error message "disk full".
                        request.Status.ErrorMessage = streamData.Substring("<@e@>".Length, streamData.Length - "<@e@>".Length);
                    }
                    else
                    {
                        request.Status.ErrorMessage = streamData;
                    }
                }
                else
                {
                    // Skips the 5-character marker and the character after it, so a reply of
                    // <@s@>0OK yields "OK"; the value is also copied to the owning data source's
                    // ResponseData.
                    request.ResponseData = streamData.Substring(("<@s@>".Length + 1));
                    request.Context.ResponseData = request.ResponseData;
                }
                MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.DBG, string.Format("File uploaded, server response is: {0}", sr.ReadToEnd()));
            }
            catch (Exception ex)
            {
                // Any failure, including an HTTP error status that GetResponse throws as a
                // WebException, is only logged; Status keeps whatever values it had before.
                MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.ERR, ex.ToString());
                if (response != null)
                {
                    response.Close();
                    response = null;
                }
            }
            finally
            {
                // Request is cleared in every case, so the RequestArgs no longer holds the
                // finished HttpWebRequest.
                request.Request = null;
            }
        }

        /// <summary>
        /// Sends a move as one blocking URL-encoded form post to UploadURL and returns the raw
        /// reply text. Unlike the upload paths, it does not check the reply for markers, and
        /// exceptions from the request reach the caller.
        /// </summary>
        public virtual string MoveObject(string sPath, string sName, string sCode, string sfCode, string tPath, string tName, string tCode, string tfCode, string flag, enModuleType logMooduleType, object tag)
        {
            string resultData = "";
            IsCanceled = false;
            Close();

            // Every form starts with the encrypted UID and a fresh hashcode of 32 uppercase hex
            // characters, taken from a GUID without dashes, so each post carries its own hashcode.
            string ufields = string.Format("UID={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode)));

            string msg = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
            ufields = ufields + string.Format("&hashcode={0}", msg);

            if (!string.IsNullOrEmpty(SID))
                ufields += string.Format("&SID={0}", SID);

            if (!string.IsNullOrEmpty(this.Others))
            {
                string hOthers = HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, this.Others));
                ufields += string.Format("&Others={0}", hOthers);
            }

            // Paths and codes are sent as given; only the names and the log fields are
            // SEED-encrypted and URL-encoded.
            ufields += string.Format("&spath={0}", sPath);
            ufields += string.Format("&sname={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, sName)));
            ufields += string.Format("&scode={0}", sCode);
            ufields += string.Format("&sfcode={0}", sfCode);

            ufields += string.Format("&tpath={0}", tPath);
            ufields += string.Format("&tname={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, tName)));
            ufields += string.Format("&tcode={0}", tCode);
            ufields += string.Format("&tfcode={0}", tfCode);
            ufields += string.Format("&flag={0}", flag);

            // The module, logtype, clientip, object and attr fields describe the server's log
            // entry; logtype is the integer value of MTXDefaultLogType.FileMove written as text.
            ufields += string.Format("&module={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, GetModuleCodeFromModuleType(logMooduleType))));
            ufields += string.Format("&logtype={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, ((int)(MTXDefaultLogType.FileMove)).ToString())));
            ufields += string.Format("&clientip={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, IPAddress)));
            ufields += string.Format("&object={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, sCode)));
            ufields += string.Format("&attr1={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, sName)));
            ufields += string.Format("&attr2={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, tName)));
            ufields += string.Format("&attr2={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, tfCode)));

            if (this.IsDebugMode)
                ufields += string.Format("&isDebugMode=true");

            RequestArgs args = new RequestArgs();
            args.Request = (HttpWebRequest)WebRequest.Create(new Uri(this.UploadURL));
            // Only the disabled case is handled here; when EnableProxy is true the request keeps
            // its default proxy instead of using the WinHTTP lookup that other paths use.
            if (!EnableProxy)
                args.Request.Proxy = null;
            args.Request.UserAgent = "MatrixCore3.0 WinHTTP";
            args.Request.Accept = "*/*";
            // With write buffering off, ContentLength must be known before GetRequestStream, which
            // is why the whole form is encoded to bytes first.
            args.Request.AllowWriteStreamBuffering = false;
            args.Request.Method = "POST";

            args.Request.KeepAlive = false;
            ServicePoint swh = args.Request.ServicePoint;
            PropertyInfo pi = swh.GetType().GetProperty("HttpBehaviour", BindingFlags.Instance | BindingFlags.NonPublic);
            pi.SetValue(swh, (byte)0, null);

            args.Request.ServicePoint.Expect100Continue = false;

            args.Request.CookieContainer = _cookies;

            args.Tag = tag;

            args.Status.Tag = tag;
            args.Context = this;

            args.Request.ContentType = "application/x-www-form-urlencoded";

            // The length is counted in UTF-8 bytes, not characters, because the bytes are what go
            // on the wire; a non-ASCII path makes the two counts differ.
            byte[] _bufferPostData = System.Text.Encoding.UTF8.GetBytes(ufields);

            args.Request.ContentLength = _bufferPostData.Length;
            args.RequestStream = args.Request.GetRequestStream();
            args.RequestStream.Write(_bufferPostData, 0, _bufferPostData.Length);

            args.RequestStream.Close();

            WebResponse response = null;

            // Blocks until the reply arrives; an HTTP error status reaches the caller as a
            // WebException.
            response = args.Request.GetResponse();
            using (StreamReader sr = new StreamReader(response.GetResponseStream()))
            {
                resultData = sr.ReadToEnd();
            }

            return resultData;
        }

        /// <summary>
        /// Same blocking form post to UploadURL as MoveObject, with the FileDelete log type; the
        /// reply text is returned without being parsed.
        /// </summary>
        public virtual string DeleteObject(string serverPath, string filename, string code, string folderCode, string flag, enModuleType logMooduleType, object tag)
        {
            string resultData = "";
            IsCanceled = false;
            Close();

            string ufields = string.Format("UID={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode)));

            string msg = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
            ufields = ufields + string.Format("&hashcode={0}", msg);

            if (!string.IsNullOrEmpty(SID))
                ufields += string.Format("&SID={0}", SID);

            if (!string.IsNullOrEmpty(this.Others))
            {
                string hOthers = HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, this.Others));
                ufields += string.Format("&Others={0}", hOthers);
            }

            ufields += string.Format("&spath={0}", serverPath);
            ufields += string.Format("&sname={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, filename)));
            ufields += string.Format("&scode={0}", code);
            ufields += string.Format("&sfcode={0}", folderCode);
            ufields += string.Format("&flag={0}", flag);
            ufields += string.Format("&module={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, GetModuleCodeFromModuleType(logMooduleType))));
            ufields += string.Format("&logtype={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, ((int)(MTXDefaultLogType.FileDelete)).ToString())));
            ufields += string.Format("&clientip={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, IPAddress)));
            ufields += string.Format("&object={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, code)));
            // For the server log, attr1 carries the folder code and attr2 the file name.
            ufields += string.Format("&attr1={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, folderCode)));
            ufields += string.Format("&attr2={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, filename)));

            if (this.IsDebugMode)
                ufields += string.Format("&isDebugMode=true");

            RequestArgs args = new RequestArgs();
            args.Request = (HttpWebRequest)WebRequest.Create(new Uri(this.UploadURL));
            if (!EnableProxy)
                args.Request.Proxy = null;
            args.Request.UserAgent = "MatrixCore3.0 WinHTTP";
            args.Request.Accept = "*/*";
            args.Request.AllowWriteStreamBuffering = false;
            args.Request.Method = "POST";

            args.Request.KeepAlive = false;
            ServicePoint swh = args.Request.ServicePoint;
            PropertyInfo pi = swh.GetType().GetProperty("HttpBehaviour", BindingFlags.Instance | BindingFlags.NonPublic);
            pi.SetValue(swh, (byte)0, null);

            args.Request.ServicePoint.Expect100Continue = false;

            args.Request.CookieContainer = _cookies;

            args.Tag = tag;

            args.Status.Tag = tag;
            args.Context = this;

            args.Request.ContentType = "application/x-www-form-urlencoded";

            byte[] _bufferPostData = System.Text.Encoding.UTF8.GetBytes(ufields);

            args.Request.ContentLength = _bufferPostData.Length;
            args.RequestStream = args.Request.GetRequestStream();
            args.RequestStream.Write(_bufferPostData, 0, _bufferPostData.Length);

            args.RequestStream.Close();

            WebResponse response = null;

            response = args.Request.GetResponse();
            using (StreamReader sr = new StreamReader(response.GetResponseStream()))
            {
                resultData = sr.ReadToEnd();
            }

            return resultData;
        }

        /// <summary>
        /// Blocking form post to UploadURL that creates the folder sname under pfcode; the reply
        /// text is returned without being parsed, and exceptions reach the caller.
        /// </summary>
        public virtual string CreateFolder(string sfcode, string sname, string spath, string pfcode, string mdate, string flag, enModuleType logMooduleType, object tag)
        {
            string resultData = "";
            IsCanceled = false;
            Close();

            string ufields = string.Format("UID={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode)));

            string msg = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
            ufields = ufields + string.Format("&hashcode={0}", msg);

            if (!string.IsNullOrEmpty(SID))
                ufields += string.Format("&SID={0}", SID);

            if (!string.IsNullOrEmpty(this.Others))
            {
                string hOthers = HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, this.Others));
                ufields += string.Format("&Others={0}", hOthers);
            }

            ufields += string.Format("&sfcode={0}", sfcode);
            ufields += string.Format("&sname={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, sname)));
            ufields += string.Format("&pfcode={0}", pfcode);
            ufields += string.Format("&mdate={0}", mdate);
            ufields += string.Format("&flag={0}", flag);
            ufields += string.Format("&module={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, GetModuleCodeFromModuleType(logMooduleType))));
            ufields += string.Format("&logtype={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, ((int)(MTXDefaultLogType.FileMove)).ToString())));
            ufields += string.Format("&clientip={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, IPAddress)));

            if (this.IsDebugMode)
                ufields += string.Format("&isDebugMode=true");

            RequestArgs args = new RequestArgs();
            args.Request = (HttpWebRequest)WebRequest.Create(new Uri(this.UploadURL));
            if (!EnableProxy)
                args.Request.Proxy = null;
            args.Request.UserAgent = "MatrixCore3.0 WinHTTP";
            args.Request.Accept = "*/*";
            args.Request.AllowWriteStreamBuffering = false;
            args.Request.Method = "POST";

            args.Request.KeepAlive = false;
            ServicePoint swh = args.Request.ServicePoint;
            PropertyInfo pi = swh.GetType().GetProperty("HttpBehaviour", BindingFlags.Instance | BindingFlags.NonPublic);
            pi.SetValue(swh, (byte)0, null);

            args.Request.ServicePoint.Expect100Continue = false;

            args.Request.CookieContainer = _cookies;

            args.Tag = tag;

            args.Status.Tag = tag;
            args.Context = this;

            args.Request.ContentType = "application/x-www-form-urlencoded";

            byte[] _bufferPostData = System.Text.Encoding.UTF8.GetBytes(ufields);

            args.Request.ContentLength = _bufferPostData.Length;
            args.RequestStream = args.Request.GetRequestStream();
            args.RequestStream.Write(_bufferPostData, 0, _bufferPostData.Length);

            args.RequestStream.Close();

            WebResponse response = null;

            response = args.Request.GetResponse();
            using (StreamReader sr = new StreamReader(response.GetResponseStream()))
            {
                resultData = sr.ReadToEnd();
            }

            return resultData;
        }

        /// <summary>
        /// Blocking form post like CreateFolder that also sends fsize; it sends only the file's
        /// metadata, no file bytes.
        /// </summary>
        public virtual string CreateFile(string scode, string sname, string spath, string pfcode, string mdate, string fsize, string flag, enModuleType logMooduleType, object tag)
        {
            string resultData = "";
            IsCanceled = false;
            Close();

            string ufields = string.Format("UID={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode)));

            string msg = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
            ufields = ufields + string.Format("&hashcode={0}", msg);

            if (!string.IsNullOrEmpty(SID))
                ufields += string.Format("&SID={0}", SID);

            if (!string.IsNullOrEmpty(this.Others))
            {
                string hOthers = HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, this.Others));
                ufields += string.Format("&Others={0}", hOthers);
            }
            ufields += string.Format("&scode={0}", scode);
            ufields += string.Format("&sname={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, sname)));
            ufields += string.Format("&spath={0}", spath);
            ufields += string.Format("&pfcode={0}", pfcode);
            ufields += string.Format("&mdate={0}", mdate);
            ufields += string.Format("&fsize={0}", fsize);
            ufields += string.Format("&flag={0}", flag);
            ufields += string.Format("&module={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, GetModuleCodeFromModuleType(logMooduleType))));
            ufields += string.Format("&logtype={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, ((int)(MTXDefaultLogType.FileMove)).ToString())));
            ufields += string.Format("&clientip={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, IPAddress)));

            if (this.IsDebugMode)
                ufields += string.Format("&isDebugMode=true");

            RequestArgs args = new RequestArgs();
            args.Request = (HttpWebRequest)WebRequest.Create(new Uri(this.UploadURL));
            if (!EnableProxy)
                args.Request.Proxy = null;
            args.Request.UserAgent = "MatrixCore3.0 WinHTTP";
            args.Request.Accept = "*/*";
            args.Request.AllowWriteStreamBuffering = false;
            args.Request.Method = "POST";

            args.Request.KeepAlive = false;
            ServicePoint swh = args.Request.ServicePoint;
            PropertyInfo pi = swh.GetType().GetProperty("HttpBehaviour", BindingFlags.Instance | BindingFlags.NonPublic);
            pi.SetValue(swh, (byte)0, null);

            args.Request.ServicePoint.Expect100Continue = false;

            args.Request.CookieContainer = _cookies;

            args.Tag = tag;

            args.Status.Tag = tag;
            args.Context = this;

            args.Request.ContentType = "application/x-www-form-urlencoded";

            byte[] _bufferPostData = System.Text.Encoding.UTF8.GetBytes(ufields);

            args.Request.ContentLength = _bufferPostData.Length;
            args.RequestStream = args.Request.GetRequestStream();
            args.RequestStream.Write(_bufferPostData, 0, _bufferPostData.Length);

            args.RequestStream.Close();

            WebResponse response = null;

            response = args.Request.GetResponse();
            using (StreamReader sr = new StreamReader(response.GetResponseStream()))
            {
                resultData = sr.ReadToEnd();
            }

            return resultData;
        }

        /// <summary>
        /// Asynchronous whole-file upload. This method prepares the request,
        /// BeginUploadFileRequestStream writes the multipart body, BeginUploadFileGetResponse
        /// judges the reply, and OnExecuteCompleted raises ExecuteCompleted. A failure during setup
        /// is logged and null is returned with no completion event.
        /// </summary>
        public IAsyncResult UploadFile(string folderName, string fileName, Stream fileStream, object tag)
        {
            IAsyncResult result = null;
            try
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, string.Format("Upload file start {0} {1}", folderName, fileName));
                RequestArgs args = new RequestArgs();
                args.Request = (HttpWebRequest)WebRequest.Create(new Uri(this.UploadURL));
                if (!EnableProxy)
                    args.Request.Proxy = null;
                else
                {
                    WebProxy p = GetProxyForURL(UploadURL);
                    if (p != null)
                        args.Request.Proxy = p;
                }
                args.Request.UserAgent = "MatrixCore3.0 WinHTTP";
                args.Request.Accept = "application/x-ms-application, image/jpeg, application/xaml+xml, image/gif, image/pjpeg, application/x-ms-xbap, */*";
                args.Request.Method = "POST";

                ServicePoint swh = args.Request.ServicePoint;
                PropertyInfo pi = swh.GetType().GetProperty("HttpBehaviour", BindingFlags.Instance | BindingFlags.NonPublic);
                pi.SetValue(swh, (byte)0, null);

                args.Request.ServicePoint.Expect100Continue = false;

                args.Request.CookieContainer = _cookies;

                args.Tag = tag;

                args.Status.Tag = tag;
                args.RequestType = enRequestType.reqUploadFile;
                args.Context = this;

                //중복 방지 코드 생성 
                string uniqueKey = "----------CORE-" + Guid.NewGuid().ToString().ToUpper().Replace("-", "") + "-";
                string newLine = uniqueKey + "\r\n";
                // Stored in the instance fields rather than locals, because the body is written
                // later in BeginUploadFileRequestStream, which reads them from these fields.
                _boundary = System.Text.Encoding.UTF8.GetBytes("--" + newLine);
                _footer = System.Text.Encoding.UTF8.GetBytes("--" + uniqueKey + "--\r\n");
                
                args.Request.ContentType = "multipart/form-data; boundary=" + uniqueKey;

                // The callback reads the caller's stream from position 0 and then closes it, so
                // the stream must be seekable and must not be used again afterwards.
                args.FileStream = fileStream;
                args.FolerName = folderName;
                args.FileName = fileName;

                // Write buffering stays on and no ContentLength is set, so the runtime buffers the
                // body to measure it before sending.
                result = args.Request.BeginGetRequestStream(new AsyncCallback(BeginUploadFileRequestStream), args);

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }

            return result;
        }

        /// <summary>
        /// Computes the byte length of the body that makeUploadStream builds with the instance
        /// _boundary and _footer, part by part in the same order, so _boundary and _footer must
        /// already be set, as UploadFile does. Each part costs the 52-byte boundary line (--, 48
        /// characters, CRLF) plus its UTF-8 header text.
        /// </summary>
        long GetUploadFileSize(string folderName, string fileName, Stream fStream)
        {
            int size = 0;
            // Each text field is a boundary line, then a Content-Disposition header, a blank line,
            // the value and a CRLF.
            string fieldFormat = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n";
            string fieldContent = string.Format(fieldFormat, "fpath", folderName);
            byte[] bytes = this.getStringToByteArray(fieldContent);

            size += _boundary.Length;
            size += bytes.Length;

            fieldContent = string.Format(fieldFormat, "newname", fileName);
            bytes = this.getStringToByteArray(fieldContent);

            size += _boundary.Length;
            size += bytes.Length;

            fieldContent = string.Format(fieldFormat, "flag", "1");
            bytes = this.getStringToByteArray(fieldContent);

            size += _boundary.Length;
            size += bytes.Length;

            fieldContent = string.Format(fieldFormat, "UID", MTXEncoder.Encrypt(enEncodeType.encSEED, this.UserCode));
            bytes = this.getStringToByteArray(fieldContent);

            size += _boundary.Length;
            size += bytes.Length;

            foreach (KeyValuePair<string, PostParamArg> pair in _postParams)
            {
                fieldContent = string.Format(fieldFormat, pair.Value.Name, pair.Value.Value);
                bytes = this.getStringToByteArray(fieldContent);

                size += _boundary.Length;
                size += bytes.Length;
            }

            fieldContent = string.Format("Content-Disposition: form-data; name=\"file\"; filename=\"{0}\"\r\n", fileName);
            bytes = this.getStringToByteArray(fieldContent);

            size += _boundary.Length;
            size += bytes.Length;


            fieldContent = "Content-Type: application/octet-stream\r\n";
            bytes = this.getStringToByteArray(fieldContent);
            size += bytes.Length;

            byte[] crlf = System.Text.Encoding.UTF8.GetBytes("\r\n");
            size += crlf.Length;
            // The whole stream length is counted, matching makeUploadStream, which rewinds to
            // position 0 before copying.
            size += (int)fStream.Length;
            size += _footer.Length;

            return size;
        }

        /// <summary>
        /// Builds a complete multipart body in memory, file included: the fields fpath, newname,
        /// flag=1 and the encrypted UID, then every _postParams entry, then the file part, its
        /// bytes, a CRLF and the footer. The source stream is closed, and the returned stream is
        /// left at its end, so a reader must seek to 0 first.
        /// </summary>
        Stream makeUploadStream(string folderName, string fileName, Stream fStream, byte[] boundary, byte[] _footer)
        {
            Stream stream = new MemoryStream();
            string fieldFormat = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n";
            string fieldContent = string.Format(fieldFormat, "fpath", folderName);
            byte[] bytes = this.getStringToByteArray(fieldContent);

            stream.Write(boundary, 0, boundary.Length);
            stream.Write(bytes, 0, bytes.Length);

            fieldContent = string.Format(fieldFormat, "newname", fileName);
            bytes = this.getStringToByteArray(fieldContent);

            stream.Write(boundary, 0, boundary.Length);
            stream.Write(bytes, 0, bytes.Length);

            fieldContent = string.Format(fieldFormat, "flag", "1");
            bytes = this.getStringToByteArray(fieldContent);

            stream.Write(boundary, 0, boundary.Length);
            stream.Write(bytes, 0, bytes.Length);

            fieldContent = string.Format(fieldFormat, "UID", MTXEncoder.Encrypt(enEncodeType.encSEED, this.UserCode));
            bytes = this.getStringToByteArray(fieldContent);

            stream.Write(boundary, 0, boundary.Length);
            stream.Write(bytes, 0, bytes.Length);

            foreach (KeyValuePair<string, PostParamArg> pair in _postParams)
            {
                fieldContent = string.Format(fieldFormat, pair.Value.Name, pair.Value.Value);
                bytes = this.getStringToByteArray(fieldContent);

                stream.Write(boundary, 0, boundary.Length);
                stream.Write(bytes, 0, bytes.Length);
            }

            fieldContent = string.Format("Content-Disposition: form-data; name=\"file\"; filename=\"{0}\"\r\n", fileName);
            bytes = this.getStringToByteArray(fieldContent);

            stream.Write(boundary, 0, boundary.Length);
            stream.Write(bytes, 0, bytes.Length);


            fieldContent = "Content-Type: application/octet-stream\r\n";
            bytes = this.getStringToByteArray(fieldContent);
            stream.Write(bytes, 0, bytes.Length);

            byte[] crlf = System.Text.Encoding.UTF8.GetBytes("\r\n");
            stream.Write(crlf, 0, crlf.Length);

            // append file content
            byte[] buffer = new byte[1024];
            fStream.Seek(0, SeekOrigin.Begin);
            while (true)
            {
                int bytesRead = fStream.Read(buffer, 0, 1024);
                if (bytesRead < 1)
                {
                    break;
                }
                stream.Write(buffer, 0, bytesRead);
            }
            // Setting the parameter to null clears only the local copy; the Close call is what
            // releases the caller's stream.
            fStream.Flush();
            fStream.Close();
            fStream = null;

            stream.Write(crlf, 0, crlf.Length);
            stream.Write(_footer, 0, _footer.Length);

            return stream;
        }

        /// <summary>
        /// Same field layout as the full builder, but it stops after the file part's headers and
        /// the blank line, leaving the file bytes, the CRLF and the footer to the caller.
        /// </summary>
        Stream makeUploadStream(string folderName, string fileName, byte[] boundary)
        {
            Stream stream = new MemoryStream();
            string fieldFormat = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n";
            string fieldContent = string.Format(fieldFormat, "fpath", folderName);
            byte[] bytes = this.getStringToByteArray(fieldContent);

            stream.Write(boundary, 0, boundary.Length);
            stream.Write(bytes, 0, bytes.Length);

            fieldContent = string.Format(fieldFormat, "newname", fileName);
            bytes = this.getStringToByteArray(fieldContent);

            stream.Write(boundary, 0, boundary.Length);
            stream.Write(bytes, 0, bytes.Length);

            fieldContent = string.Format(fieldFormat, "flag", "1");
            bytes = this.getStringToByteArray(fieldContent);

            stream.Write(boundary, 0, boundary.Length);
            stream.Write(bytes, 0, bytes.Length);

            fieldContent = string.Format(fieldFormat, "UID", MTXEncoder.Encrypt(enEncodeType.encSEED, this.UserCode));
            bytes = this.getStringToByteArray(fieldContent);

            stream.Write(boundary, 0, boundary.Length);
            stream.Write(bytes, 0, bytes.Length);

            foreach (KeyValuePair<string, PostParamArg> pair in _postParams)
            {
                fieldContent = string.Format(fieldFormat, pair.Value.Name, pair.Value.Value);
                bytes = this.getStringToByteArray(fieldContent);

                stream.Write(boundary, 0, boundary.Length);
                stream.Write(bytes, 0, bytes.Length);
            }

            fieldContent = string.Format("Content-Disposition: form-data; name=\"file\"; filename=\"{0}\"\r\n", fileName);
            bytes = this.getStringToByteArray(fieldContent);

            stream.Write(boundary, 0, boundary.Length);
            stream.Write(bytes, 0, bytes.Length);


            fieldContent = "Content-Type: application/octet-stream\r\n";
            bytes = this.getStringToByteArray(fieldContent);
            stream.Write(bytes, 0, bytes.Length);

            byte[] crlf = System.Text.Encoding.UTF8.GetBytes("\r\n");
            stream.Write(crlf, 0, crlf.Length);

            return stream;
        }

        /// <summary>
        /// Header builder used by GetUploadRequest: the fields spath, the encrypted sname and the
        /// encrypted UID come first, then the _postParams entries, then the file part's headers
        /// without any file bytes.
        /// </summary>
        Stream makeShareUploadStream(string folderName, string fileName, byte[] boundary)
        {
            Stream stream = new MemoryStream();
            string fieldFormat = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n";
            string fieldContent = string.Format(fieldFormat, "spath", folderName);
            byte[] bytes = this.getStringToByteArray(fieldContent);

            stream.Write(boundary, 0, boundary.Length);
            stream.Write(bytes, 0, bytes.Length);

            fieldContent = string.Format(fieldFormat, "sname", MTXEncoder.Encrypt(enEncodeType.encSEED, fileName));
            bytes = this.getStringToByteArray(fieldContent);

            stream.Write(boundary, 0, boundary.Length);
            stream.Write(bytes, 0, bytes.Length);

            fieldContent = string.Format(fieldFormat, "UID", MTXEncoder.Encrypt(enEncodeType.encSEED, this.UserCode));
            bytes = this.getStringToByteArray(fieldContent);

            stream.Write(boundary, 0, boundary.Length);
            stream.Write(bytes, 0, bytes.Length);

            foreach (KeyValuePair<string, PostParamArg> pair in _postParams)
            {
                fieldContent = string.Format(fieldFormat, pair.Value.Name, pair.Value.Value);
                bytes = this.getStringToByteArray(fieldContent);

                stream.Write(boundary, 0, boundary.Length);
                stream.Write(bytes, 0, bytes.Length);

                // When the flag field is "2", the file part is named with a generated UP key plus
                // .zip instead of the given name; the encrypted sname field above still carries
                // the original name.
                if (pair.Key == "flag" && pair.Value.Value == "2")
                    fileName = MTXEncoder.GetUniqueKey("UP") + ".zip";
            }

            fieldContent = string.Format("Content-Disposition: form-data; name=\"file\"; filename=\"{0}\"\r\n", fileName);
            bytes = this.getStringToByteArray(fieldContent);

            stream.Write(boundary, 0, boundary.Length);
            stream.Write(bytes, 0, bytes.Length);

            fieldContent = "Content-Type: application/octet-stream\r\n";
            bytes = this.getStringToByteArray(fieldContent);
            stream.Write(bytes, 0, bytes.Length);

            byte[] crlf = System.Text.Encoding.UTF8.GetBytes("\r\n");
            stream.Write(crlf, 0, crlf.Length);

            return stream;
        }

        /// <summary>
        /// new UTF8Encoding() with GetBytes emits no byte order mark, so the lengths counted for
        /// ContentLength match the bytes written.
        /// </summary>
        byte[] getStringToByteArray(string str)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetBytes(str);
        }

        /// <summary>
        /// Second step of UploadFile: writes the same layout as makeUploadStream straight into the
        /// request stream, using the instance _boundary and _footer, and then starts the response
        /// read. Any failure sets errUploadFail and completes the request at once through
        /// OnExecuteCompleted.
        /// </summary>
        void BeginUploadFileRequestStream(IAsyncResult asyncResult)
        {
            RequestArgs args = asyncResult.AsyncState as RequestArgs;
            try
            {
                Stream requestStream = args.Request.EndGetRequestStream(asyncResult);

                string fieldFormat = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n";
                string fieldContent = string.Format(fieldFormat, "fpath", args.FolerName);
                byte[] bytes = this.getStringToByteArray(fieldContent);

                requestStream.Write(_boundary, 0, _boundary.Length);
                requestStream.Write(bytes, 0, bytes.Length);

                fieldContent = string.Format(fieldFormat, "newname", args.FileName);
                bytes = this.getStringToByteArray(fieldContent);

                requestStream.Write(_boundary, 0, _boundary.Length);
                requestStream.Write(bytes, 0, bytes.Length);

                fieldContent = string.Format(fieldFormat, "flag", "1");
                bytes = this.getStringToByteArray(fieldContent);

                requestStream.Write(_boundary, 0, _boundary.Length);
                requestStream.Write(bytes, 0, bytes.Length);

                fieldContent = string.Format(fieldFormat, "UID", MTXEncoder.Encrypt(enEncodeType.encSEED, this.UserCode));
                bytes = this.getStringToByteArray(fieldContent);

                requestStream.Write(_boundary, 0, _boundary.Length);
                requestStream.Write(bytes, 0, bytes.Length);

                foreach (KeyValuePair<string, PostParamArg> pair in _postParams)
                {
                    fieldContent = string.Format(fieldFormat, pair.Value.Name, pair.Value.Value);
                    bytes = this.getStringToByteArray(fieldContent);

                    requestStream.Write(_boundary, 0, _boundary.Length);
                    requestStream.Write(bytes, 0, bytes.Length);
                }

                fieldContent = string.Format("Content-Disposition: form-data; name=\"file\"; filename=\"{0}\"\r\n", args.FileName);
                bytes = this.getStringToByteArray(fieldContent);

                requestStream.Write(_boundary, 0, _boundary.Length);
                requestStream.Write(bytes, 0, bytes.Length);


                fieldContent = "Content-Type: application/octet-stream\r\n";
                bytes = this.getStringToByteArray(fieldContent);
                requestStream.Write(bytes, 0, bytes.Length);

                byte[] crlf = System.Text.Encoding.UTF8.GetBytes("\r\n");
                requestStream.Write(crlf, 0, crlf.Length);

                // append file content
                byte[] buffer = new byte[1024];
                // The caller's stream is copied in 1 KB chunks, starting from its beginning.
                args.FileStream.Seek(0, SeekOrigin.Begin);
                while (true)
                {
                    int bytesRead = args.FileStream.Read(buffer, 0, buffer.Length);
                    if (bytesRead < 1)
                    {
                        break;
                    }
                    requestStream.Write(buffer, 0, bytesRead);
                }

                args.FileStream.Flush();
                // The caller's stream is closed here, on the callback thread, once its bytes have
                // been written.
                args.FileStream.Close();
                args.FileStream = null;

                requestStream.Write(crlf, 0, crlf.Length);
                requestStream.Write(_footer, 0, _footer.Length);
                // Closing the request stream completes the body, which must happen before
                // BeginGetResponse can deliver the reply.
                requestStream.Close();

                IAsyncResult result = args.Request.BeginGetResponse(new AsyncCallback(BeginUploadFileGetResponse), args);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
                args.Status.Code = enErrorCode.errUploadFail;
                args.Status.ErrorMessage = ex.Message;
                OnExecuteCompleted(this, args);
            }
        }

        /// <summary>
        /// Callback that completes as soon as the request stream opens and hands that stream over
        /// in UploadStream, so an ExecuteCompleted handler writes the body itself.
        /// </summary>
        void GetUploadFileRequestStream(IAsyncResult asyncResult)
        {
            RequestArgs args = asyncResult.AsyncState as RequestArgs;
            try
            {
                args.UploadStream = args.Request.EndGetRequestStream(asyncResult);

                OnExecuteCompleted(this, args);

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
                args.Status.Code = enErrorCode.errUploadFail;
                args.Status.ErrorMessage = ex.Message;
                OnExecuteCompleted(this, args);
            }
        }

        void BeginUploadFileGetResponse(IAsyncResult asyncResult)
        {
            RequestArgs args = new RequestArgs();

            try
            {
                args = asyncResult.AsyncState as RequestArgs;
                HttpWebResponse webRes = (HttpWebResponse)args.Request.EndGetResponse(asyncResult);
                if (webRes.StatusCode != HttpStatusCode.OK)
                {
                    throw new MTXException(enErrorCode.errHttpReceiveResponse, webRes.StatusCode.ToString());
                }

                Stream responseStream = webRes.GetResponseStream(); //stream에 결과값을 세팅한다.

                StreamReader sr = new StreamReader(responseStream);
                string streamData = sr.ReadToEnd().Trim();

                if (streamData.IndexOf("<@s@>0") < 0)
                {
                    args.Status.Code = enErrorCode.errUploadFail;
                    if (streamData.StartsWith("<@e@>"))
                    {
                        args.Status.Code = enErrorCode.errUploadFail;
                        args.Status.ErrorMessage = streamData.Substring("<@e@>".Length, streamData.Length - "<@e@>".Length);
                    }
                    else
                    {
                        args.Status.ErrorMessage = streamData;
                    }
                }
                else
                {
                    // For a reply of <@s@>0OK, Substring(6) gives "OK", which is stored on args
                    // and copied to the owning data source.
                    args.ResponseData = streamData.Substring(("<@s@>".Length + 1));
                    args.Context.ResponseData = args.ResponseData;
                }
                webRes.Close();

            }
            catch (MTXException ex)
            {
                args.Status.Code = ex.ErrorCode;
                args.Status.ErrorMessage = ex.Message;
            }
            catch (Exception ex)
            {
                args.Status.Code = enErrorCode.errHttpReadData;
                args.Status.ErrorMessage = ex.ToString();
            }

            OnExecuteCompleted(this, args);
        }

        #endregion

        #region public static method 

        /// <summary>
        /// Points this instance at serverURL. When the process has no cookie container yet, it
        /// creates one and sends a login post, so later requests share the session cookies set in
        /// reply. It always returns null; the login result arrives through ExecuteCompleted as a
        /// reqLogin request.
        /// </summary>
        public virtual IAsyncResult Open(string serverURL)
        {
            MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.DBG, string.Format("Open start {0}", serverURL));
            Close();
            
            this.ServerURL = serverURL;

            IAsyncResult returnValue = null;

            try
            {
                //URL에 AgentMaf이 포함되어있으면 클래스 안에 IsAgentMaf를 체크해준다.
                try
                {
                    // IndexOf must be above 0, so a URL that begins with agent.maf does not count;
                    // IsAgentMaf is only ever set true here, never reset.
                    if (0 < serverURL.ToLower().IndexOf("agent.maf")) IsAgentMaf = true;
                }
                catch { }

                //쿠키가 null인 경우에만 셋팅해준다.
                if (DataSourceBase.Cookies == null)
                {
                    //쿠키를 사용하여 세션의 중복 사용을 막는다.
                    DataSourceBase.Cookies = new CookieContainer();
                    // The WebClient used by DownloadFile gets the same new container.
                    this._webClient.CookieContainer = DataSourceBase.Cookies;

                    // Locking on the new container serialises this login setup with any other code
                    // that locks the same object.
                    lock (DataSourceBase.Cookies)
                    {
                        RequestArgs args = new RequestArgs();

                        string w_url = "";
                        // Example: from base/app/Query.maf the login URL becomes
                        // base/app/Login.maf. When the last slash is at index 0 or there is none,
                        // w_url stays empty, new Uri throws, and the outer catch logs it with
                        // Opened left false.
                        int idx = serverURL.LastIndexOf('/');
                        if (0 < idx)
                        {
                            w_url = serverURL.Substring(0, idx);
                            w_url += "/Login.maf";
                        }
                        
                        args.Request = WebRequest.Create(new Uri(w_url)) as HttpWebRequest;
                        if (!this.EnableProxy)
                            args.Request.Proxy = null;
                        else
                        {
                            WebProxy p = GetProxyForURL(w_url);
                            if (p != null)
                                args.Request.Proxy = p;
                        }
                        args.Request.Timeout = 1000;
                        args.Request.UserAgent = "MatrixCore3.0 WinHTTP";
                        args.Request.Accept = "application/x-ms-application, image/jpeg, application/xaml+xml, image/gif, image/pjpeg, application/x-ms-xbap, */*";
                        args.Request.Method = "POST";
                        args.Request.CookieContainer = DataSourceBase.Cookies;

                        string postData = string.Format("SID=#003");
                        args.PostData = postData;

                        // args goes in as the tag, not as req, so BeginPost builds its own
                        // RequestArgs and request to serverURL; the Login.maf request set up above
                        // travels only as that request's Tag.
                        this.BeginPost(serverURL, postData, enRequestType.reqLogin, args, "application/x-www-form-urlencoded");
                    }

                }//쿠키를 사용하는 코드 끝

                this.Opened = true;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
            finally
            {
            }
            return returnValue;
        }

        public virtual IAsyncResult ExportFile(string connID, string sqlText, object tag, string fileName, enCacheOption cacheOption = enCacheOption.caNone, object template = null)
        {
            return null;
        }

        public virtual IAsyncResult ExportFile(string connID, string sqlText, object tag, Stream writeStream, string fileName, enCacheOption cacheOption = enCacheOption.caNone)
        {
            return null;
        }

        /// <summary>
        /// 통합 서비스 처리를 위한 명령어 실행
        /// </summary>
        /// <param name="serviceCode">서비스 코드</param>
        /// <param name="tag">설정 값</param>
        /// <param name="dbType">실행 대상 DBMS</param>
        /// <param name="args">매개 변수</param>
        public IAsyncResult ExecuteService(string serviceCode, object tag, enDBType dbType,
            string arg1 = "", string arg2 = "", string arg3 = "", string arg4 = "", string arg5 = "", string arg6 = "", string arg7 = "", string arg8 = "", string arg9 = "")
        {
            // Turns a service code into SQL locally when ReservedSQLHelper knows it, and otherwise
            // hands the code to the server. All nine arguments are added even when empty, so
            // MakeSQL sees them by position.
            IAsyncResult result = null;
            ReservedSQLHelper serviceHelper = new ReservedSQLHelper();
            serviceHelper.Arguments.Add(arg1);
            serviceHelper.Arguments.Add(arg2);
            serviceHelper.Arguments.Add(arg3);
            serviceHelper.Arguments.Add(arg4);
            serviceHelper.Arguments.Add(arg5);
            serviceHelper.Arguments.Add(arg6);
            serviceHelper.Arguments.Add(arg7);
            serviceHelper.Arguments.Add(arg8);
            serviceHelper.Arguments.Add(arg9);

            string sql = "";

            // An empty result means there is no local SQL for this code, and the call falls
            // through to ServerServiceExecute.
            sql = serviceHelper.MakeSQL(serviceCode, dbType, UserCode);
            if (string.IsNullOrEmpty(sql))
            {
                //2015.02.12 서비스를 통한 서버 쿼리 구조 추가
                result = ServerServiceExecute(serviceCode, tag, dbType, arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8, arg9);
            }
            else
            {
                // Repository SQL always runs against Consts.REPOSITORY. The listed codes go
                // through ExecuteDML, and every other repository code runs as a query with a
                // record limit of 0.
                if (serviceHelper.IsRepositorySQL(serviceCode))
                {
                    switch (serviceCode)
                    {
                        case "R500":
                            result = ExecuteDML(Consts.REPOSITORY, sql, tag); 
                            break;
                        case "R510":
                            result = ExecuteDML(Consts.REPOSITORY, sql, tag); 
                            break;
                        case "R211":
                        case "R212":
                        case "R213":
                        case "R214":
                        case "R215":
                        case "R216":
                        case "R061":
                        case "R062":
                            result = ExecuteDML(Consts.REPOSITORY, sql, tag); 
                            break;
                        default:
                            result = Execute(Consts.REPOSITORY, sql, tag, 0); 
                            break;
                    }
                }
                else
                {
                    // Outside the repository, S040 to S043 still run against the repository, while
                    // any other code uses arg1 as the connection ID; for example, arg1 CONN1 sends
                    // Connection=CONN1.
                    switch (serviceCode)
                    {
                        case "S040":
                        case "S041":
                        case "S042":
                        case "S043":
                            result = Execute(Consts.REPOSITORY, sql, tag, 0);
                            break;
                        default:
                            result = Execute(arg1, sql, tag, 0); 
                            break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Asks the server to run a predefined query. The service code picks a psid and optional
        /// object and filter values, and the form goes to the Agentquery.maf endpoint next to
        /// ServerURL.
        /// </summary>
        public virtual IAsyncResult ServerServiceExecute(string serviceCode, object tag, enDBType dbType,
            string arg1 = "", string arg2 = "", string arg3 = "", string arg4 = "", string arg5 = "", string arg6 = "", string arg7 = "", string arg8 = "", string arg9 = "")
        {
            // rtntype and resencrypt are fixed values on every such call; arg1 is sent unencrypted
            // as the connection ID.
            string postData = string.Format("UID={0}&Connection={1}&rtntype=2&resencrypt=4", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode)), arg1);
            string psid = "";
            string sqlparam = "";
            string ojcode = "";

            // Codes not listed leave psid, sqlparam and ojcode empty, so the form still carries
            // SID=, sqlparam= and ojcode= with no values. Example: S020 with arg2 HR and arg4 T1
            // sends SID=#M09, sqlparam=OWNER:HR and ojcode=T1.
            switch (serviceCode) {
                case "S000":
                case "S001":
                    psid = "#M02";
                    break;
                case "S010":
                case "S030":
                    psid = "#M03";
                    ojcode = arg2;
                    sqlparam = string.Format("TABLE_TYPE:{0}", arg4);
                    break;
                case "S020":
                    psid = "#M09";
                    sqlparam = string.Format("OWNER:{0}", arg2);
                    ojcode = arg4;
                    break;
                case "S022":
                    psid = "#M05";
                    ojcode = arg4;
                    sqlparam = string.Format("OWNER:{0}", arg2);
                    break;
            }

            postData += string.Format("&SID={0}", psid);
            postData += string.Format("&sqlparam={0}", sqlparam);
            postData += string.Format("&ojcode={0}", ojcode);
            string msg = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
            postData += string.Format("&hashcode={0}", msg);

            // Example: a ServerURL of base/servlet/Data.maf gives
            // base/servlet/Agentquery.maf?agentcd=AM. When servlet/ is not found after index 0,
            // ServerURL is used unchanged.
            int idx = ServerURL.IndexOf("servlet/");
            
            string w_url = ServerURL;
            if (0 < idx)
                w_url = string.Format("{0}servlet/Agentquery.maf?agentcd=AM", ServerURL.Substring(0, idx));

            IAsyncResult returnValue = BeginPost(w_url, postData, enRequestType.reqExecute, tag, "application/x-www-form-urlencoded");
            return returnValue;
        }

        /// <summary>
        /// MD5, through MTXEncoder, of connID followed directly by sqlText. There is no separator,
        /// so A1 with SELECT 1 and A with 1SELECT 1 hash the same input. Returns an empty string if
        /// hashing throws.
        /// </summary>
        public static string GetQueryHashCode(string connID, string sqlText) {
            string result = "";
            try
            {
                //캐시관리하기위해쿼리의 결과를 체크하는 부분
                string hashsrc = connID + sqlText;
                result = MTXEncoder.Encrypt(enEncodeType.encMD5, hashsrc);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.ERR, ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Query form with server-side logging: when IsAgentMaf is set it adds the module, logtype,
        /// clientip and object fields, and attr1 to attr3 when they are given. Unlike the paging
        /// and DML variants, it does not call Close.
        /// </summary>
        public virtual IAsyncResult Execute(string connID, string sqlText, object tag, long maxRecordCount, enModuleType logMooduleType, enLogType logType, string logAttr1 = "", string logAttr2 = "", string logAttr3 = "")
        {
            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.SQL, string.Format("Execute Connection Code : {0}\n SQL : {1}", connID, sqlText));
            IsCanceled = false;

            string postData = string.Format("Connection={0}&MaxRecord={1}&sqlText={2}&UID={3}",
                    connID,
                    maxRecordCount, HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, sqlText)),
                    HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode)));

            string msg = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
            postData = postData + string.Format("&hashcode={0}", msg);

            if (!string.IsNullOrEmpty(SID))
                postData += string.Format("&SID={0}", SID);

            if (!string.IsNullOrEmpty(this.Others))
            {
                string hOthers = HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, this.Others));
                postData += string.Format("&Others={0}", hOthers);
                // attr3 here carries the encrypted Others value, and a second attr3 is appended
                // below when IsAgentMaf is set and logAttr3 is given.
                postData += string.Format("&attr3={0}", hOthers);
            }

            if (this.IsAgentMaf)
            {
                postData += string.Format("&module={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, GetModuleCodeFromModuleType(logMooduleType))));
                postData += string.Format("&logtype={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, ((int)(logType)).ToString())));
                postData += string.Format("&clientip={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, IPAddress)));
                postData += string.Format("&object={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, connID)));
                
                if (!string.IsNullOrEmpty(logAttr1))
                    postData += string.Format("&attr1={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, logAttr1)));
                
                if (!string.IsNullOrEmpty(logAttr2))
                    postData += string.Format("&attr2={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, logAttr2)));
                
                if (!string.IsNullOrEmpty(logAttr3))
                    postData += string.Format("&attr3={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, logAttr3)));
            }

            if (!string.IsNullOrEmpty(this.ParamEx))
            {
                postData += string.Format("&paramEx={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, this.ParamEx)));
            }

            if (this.IsDebugMode)
            {
                postData += "&isDebugMode=true";
            }
            // Bitwise test, so any StreamOption value with the new-delimiter bit set turns this
            // on.
            if (0 < (this.StreamOption & Consts.MAFSTREAMOPTION2_NEWDELIMITER))
            {
                postData += "&isNewDelimiter=true";
            }

            IAsyncResult returnValue = BeginPost(this.ServerURL, postData, enRequestType.reqExecute, tag, "application/x-www-form-urlencoded");

            return returnValue;

        }

        /// <summary>
        /// Stores enableParent for BeginPost and runs the cacheOption overload with no caching; the
        /// flag stays set for later calls on this instance.
        /// </summary>
        public IAsyncResult Execute(string connID, string sqlText, object tag, long maxRecordCount, bool enableParent)
        {
            IsCanceled = false;
            _enableParent = enableParent;

            return Execute(connID, sqlText, tag, maxRecordCount, enCacheOption.caNone);
        }

        /// <summary>
        /// 가로 방향 페이징 (현재 페이지, 잘려지지 않고 페이징 가능)
        /// </summary>
        /// <param name="connID"></param>
        /// <param name="sqlText"></param>
        /// <param name="tag"></param>
        /// <param name="pageSize"></param>
        /// <param name="currentPage"></param>
        /// <param name="cacheOption"></param>
        /// <param name="dbType"></param>
        /// <returns></returns>
        public virtual IAsyncResult Execute(string connID, string sqlText, object tag, long pageSize, long currentPage, enCacheOption cacheOption = enCacheOption.caNone, enDBType dbType = enDBType.DBOracle)
        {
            // Paging query form. MaxRecord is sent only together with paging, and the SchemaType=2
            // marker for SAP BW also makes BeginPost set the stream's decoding to encXML.
            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.SQL, string.Format("Execute Connection Code : {0}\n SQL : {1}", connID, sqlText));
            IsCanceled = false;
            Close();

            string postData = string.Format("Connection={0}&sqlText={1}&UID={2}",
                    connID,
                     HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, sqlText)),
                    HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode)));

            string msg = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
            postData += string.Format("&hashcode={0}", msg);

            if (!string.IsNullOrEmpty(SID))
                postData += string.Format("&SID={0}", SID);

            if (!string.IsNullOrEmpty(this.Others))
            {
                string hOthers = HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, this.Others));
                postData += string.Format("&Others={0}", hOthers);
                postData += string.Format("&attr3={0}", hOthers);
            }

            if (!string.IsNullOrEmpty(this.ParamEx))
            {
                postData += string.Format("&paramEx={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, this.ParamEx)));
            }

            // Example: pageSize 50 and currentPage 3 add paging=3|50 and MaxRecord=50; a pageSize
            // of 0 or less sends neither field.
            if (0 < pageSize)
            {
                // 가로 페이징을 사용
                postData += string.Format("&paging={0}|{1}", currentPage, pageSize);
                postData += string.Format("&MaxRecord={0}", pageSize);
            }

            if (dbType == enDBType.DBSAPBW)
                postData += "&SchemaType=2";

            if (0 < (this.StreamOption & Consts.MAFSTREAMOPTION2_NEWDELIMITER))
            {
                postData += "&isNewDelimiter=true";
            }

            IAsyncResult returnValue = BeginPost(this.ServerURL, postData, enRequestType.reqExecute, tag, "application/x-www-form-urlencoded");

            return returnValue;
        }

        /// <summary>
        /// 서버에 SQL 실행 요청 (1:1 대응되는 요청/잘림 없이 한 번에 전송/통합 조회)
        /// </summary>
        /// <param name="serverURL"></param>
        /// <param name="connID">Connection 정보</param>
        /// <param name="sqlText">실행할 SQL</param>
        /// <param name="tag">추가 설정</param>
        /// <param name="maxRecordCount">최대 로드 건수</param>
        /// <param name="cacheOption">서버 캐시를 할 것인지 여부를 판단하는 설정</param>
        /// <param name="dbType">SAP BW는 필드 타입이 다르다고 함.. 그래서 2로 관리하고 있음</param>
        /// <param name="pageSize">0이상일때만 페이지 정보를 서버로 전달함</param>
        /// <param name="currentPage"></param>
        /// <returns></returns>
        public virtual IAsyncResult Execute(string serverURL, string connID, string sqlText, object tag, long maxRecordCount, enCacheOption cacheOption = enCacheOption.caNone, enDBType dbType = enDBType.DBOracle, long pageSize = 0, long currentPage = 0)
        {
            // Posts a SOAP Execute envelope to the serverURL argument instead of ServerURL. The
            // values are inserted as text without XML escaping, and the UserID and SQL text are
            // SEED-encrypted first.
            IsCanceled = false;
            Close();

            string postBody = "";

            postBody = @"<s:Envelope xmlns:s=""http://schemas.xmlsoap.org/soap/envelope/""><s:Body><Execute xmlns:i=""http://www.w3.org/2001/XMLSchema-instance"" xmlns=""http://tempuri.org/"">";
            postBody += "<serviceArg>";
            postBody += string.Format("<SessionID>{0}</SessionID><ConnectionID>{1}</ConnectionID><UserID>{2}</UserID><SQLText>{3}</SQLText>",
                    SessionID, 
                    connID,
                    MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode),
                    MTXEncoder.Encrypt(enEncodeType.encSEED, sqlText));

            postBody += string.Format("<MaxRecordCount>{0}</MaxRecordCount><CacheOption>{1}</CacheOption>",
                maxRecordCount,
                cacheOption.ToString());

            // The paging elements are added only for a positive pageSize, for example PageSize 100
            // with CurrentPage 2.
            if (0 < pageSize)
            {
                postBody += string.Format("<PageSize>{0}</PageSize><CurrentPage>{1}</CurrentPage>",
                    pageSize,
                    currentPage);
            }

            postBody += "</serviceArg>";
            postBody += "</Execute></s:Body></s:Envelope>";

            // This content-type string includes the header name, and BeginPost assigns it to
            // ContentType exactly as given.
            IAsyncResult returnValue = BeginPost(serverURL, postBody, enRequestType.reqExecute, tag, "Content-Type: text/xml; charset=utf-8");

            return returnValue;
        }


        /// <summary>
        /// 서버에 SQL 실행 요청 (MaxRecordCount 반영 / 한 번에 전송)
        /// </summary>
        /// <param name="connID"></param>
        /// <param name="sqlText"></param>
        /// <param name="tag"></param>
        /// <param name="maxRecordCount">최대 추출 건수 설정 값 (default: 0)</param>
        /// <param name="cacheOption">캐시 설정 여부 (default: caNone)</param>
        /// <param name="dbType">DBMS별 처리를 위한 메타 정보 (default: enDBType.DBOracle)</param>
        /// <returns></returns>
        public virtual IAsyncResult Execute(string connID, string sqlText, object tag, long maxRecordCount, enCacheOption cacheOption = enCacheOption.caNone, enDBType dbType = enDBType.DBOracle)
        {
            // Main query form, called by ExecuteService, GetDataTable and the enableParent
            // overload. The hashcode is a fresh GUID on each call, so two identical queries still
            // post different bodies.
            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.SQL, string.Format("Execute Connection Code : {0}\n SQL : {1}", connID, sqlText));
            IsCanceled = false;

            string postData = string.Format("Connection={0}&MaxRecord={1}&sqlText={2}&UID={3}",
                    connID,
                    maxRecordCount, HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, sqlText)),
                    HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode)));

            string msg = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
            postData = postData + string.Format("&hashcode={0}", msg);

            if(!string.IsNullOrEmpty(SID))
                postData += string.Format("&SID={0}", SID);

            if (!string.IsNullOrEmpty(this.Others))
            {
                string hOthers = HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, this.Others));
                postData += string.Format("&Others={0}", hOthers);
                postData += string.Format("&attr3={0}", hOthers);
            }

            if (!string.IsNullOrEmpty(this.ParamEx))
            {
                postData += string.Format("&paramEx={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, this.ParamEx)));
            }

            // SchemaType=2 is added only for SAP BW; BeginPost finds it in the body and sets
            // encXML decoding on the stream.
            if (dbType == enDBType.DBSAPBW)
                postData += "&SchemaType=2";

            if (this.IsDebugMode)
            {
                postData += "&isDebugMode=true";
            }

            if (!string.IsNullOrEmpty(this.NewSqlType))
            {
                postData += string.Format("&newSqlType={0}", this.NewSqlType);
            }

            if (0 < (this.StreamOption & Consts.MAFSTREAMOPTION2_NEWDELIMITER))
            {
                postData += "&isNewDelimiter=true";
            }

            IAsyncResult returnValue = BeginPost(this.ServerURL, postData, enRequestType.reqExecute, tag, "application/x-www-form-urlencoded");

            return returnValue;
        }
        
        /// <summary>
        /// 서버에 SQL 실행 요청 (DML 실행)
        /// </summary>
        /// <param name="connID">DBMS 연결 정보</param>
        /// <param name="sqlText">실행할 SQL</param>
        /// <param name="tag">추가 설정</param>
        /// <returns></returns>
        public IAsyncResult ExecuteDML(string connID, string sqlText, object tag)
        {
            // Like the main query form but with ExecuteDML=1 and no MaxRecord, and it calls Close
            // first, which resets the shared allDone event. SendRepositoryLog and ExecuteService
            // send their inserts and updates through here.
            MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.SQL, string.Format("ExecuteDML Connection Code : {0}\n SQL : {1}", connID, sqlText));
            IsCanceled = false;
            Close();

            string postData = string.Format("Connection={0}&ExecuteDML=1&sqlText={1}&UID={2}", connID, HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, sqlText)), HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode)));

            string msg = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
            postData = postData + string.Format("&hashcode={0}", msg);

            if (!string.IsNullOrEmpty(SID))
                postData += string.Format("&SID={0}", SID);

            if (!string.IsNullOrEmpty(this.Others))
            {
                string hOthers = HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, this.Others));
                postData += string.Format("&Others={0}", hOthers);
                postData += string.Format("&attr3={0}", hOthers);
            }

            if (this.IsDebugMode)
            {
                postData += "&isDebugMode=true";
            }

            if (this.IsNewSqlType == enSqlType.R)
            {
                postData += "&newSqlType=R";
            }

            if (this.IsNewSqlType == enSqlType.E)
            {
                postData += "&newSqlType=E";
            }

            IAsyncResult returnValue = BeginPost(this.ServerURL, postData, enRequestType.reqExecuteDML, tag, "application/x-www-form-urlencoded");

            return returnValue;
        }

        public virtual IAsyncResult MakeMetaSQL(string serverURL, string layoutXML, bool distinctRecord, string sqlHint, bool includeAlias, long maxRecord, object tag)
        {
            // Builds a SOAP MakeSQLLayout request around the caller's layout XML and posts it to
            // serverURL as reqMETAService.
            StringBuilder strBuilder = new StringBuilder();
            StringBuilder sbBody = new StringBuilder();


            sbBody.Append(@"<s:Envelope xmlns:s=""http://schemas.xmlsoap.org/soap/envelope/"">" + "\n");

            sbBody.Append(@"<s:Body>" + "\n");
            sbBody.Append(@"<MakeSQLLayout xmlns:i=""http://www.w3.org/2001/XMLSchema-instance"" xmlns=""http://tempuri.org/"">" + "\n");
            sbBody.Append(@"<arg>" + "\n");

            sbBody.Append("<ErrorCode>0</ErrorCode>" + "\n");
            sbBody.AppendFormat("<DefaultSQLHint>{0}</DefaultSQLHint>" + "\n", sqlHint);
            // DistinctRecord is sent lowercased as true or false, while IncludeAlias keeps the
            // .NET casing, True or False.
            sbBody.AppendFormat("<DistinctRecord>{0}</DistinctRecord>", distinctRecord.ToString().ToLower());
            sbBody.AppendFormat("<IncludeAlias>{0}</IncludeAlias>", includeAlias.ToString());
            sbBody.AppendFormat(@"<MaxRecordCount xmlns:d5p1=""http://www.w3.org/2001/XMLSchema"" i:type=""d5p1:long"">{0}</MaxRecordCount>", maxRecord);
            sbBody.AppendFormat("<UserID>{0}</UserID>", this.UserCode);
            // The UTF-16 XML declaration is removed because the layout is embedded inside the
            // envelope; a declaration written in any other form is left in place.
            sbBody.Append(layoutXML.Replace(@"<?xml version=""1.0"" encoding=""utf-16""?>", ""));

            sbBody.Append(@"</arg>" + "\n");


            sbBody.Append("</MakeSQLLayout>" + "\n");
            sbBody.Append(@"</s:Body>" + "\n");
            sbBody.Append("</s:Envelope>");


            // With UseSecurityReqeust the whole envelope is encrypted and wrapped; otherwise the
            // body builder itself is used as the post body.
            if (this.UseSecurityReqeust)
            {
                strBuilder.Append("<MTX_ENCRYPT_BODY>");
                strBuilder.Append(MTXEncoder.Encrypt(enEncodeType.encSEED, sbBody.ToString()));
                strBuilder.Append("</MTX_ENCRYPT_BODY>");
            }
            else
                strBuilder = sbBody;

            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, string.Format("===> 홍길동 MakeMetaSQL postData : {0}", strBuilder));

            IAsyncResult result = BeginPost(serverURL, strBuilder.ToString(), enRequestType.reqMETAService, tag, "Content-Type: text/xml; charset=utf-8");

            return result;
        }

        /// <summary>
        /// Writes one MTX_LOG row through ExecuteDML against the repository; for report opens it
        /// also increments MTX_REPORT.ACCESS_CNT in the same post. It returns null in every case,
        /// so the caller never gets the request handle.
        /// </summary>
        public virtual IAsyncResult SendRepositoryLog(enModuleType moduleType, enLogType logType, string logAttribute1 = "", string logAttribute2 = "", string logAttribute3 = "")
        {
            string today = "";
            string nvl = "";

            string strInsertAll = "";
            string strInsertLog = "";

            string moduleCode = "";

            string updateCount = "";

            // Agent.Maf 사용 시 SQL 실행 관련 로그는 전송하지 않음
            if (this.IsAgentMaf && (logType == enLogType.logSQLExecuteStart || logType == enLogType.logSQLExecuteEnd || logType == enLogType.logSQLExecuteFail))
                return null;
            
            moduleCode = GetModuleCodeFromModuleType(moduleType);

            // Single quotes are doubled because attributes 1 and 2 are placed inside quoted SQL
            // literals; for example O'Neil becomes O''Neil.
            if(!string.IsNullOrEmpty(logAttribute1))
                logAttribute1 = logAttribute1.Replace("'", "''");

            if (!string.IsNullOrEmpty(logAttribute2))
                logAttribute2 = logAttribute2.Replace("'", "''");

                //메타UPDATE쿼리에 <@ 가 포함되어 있을 떄 " '\\<@' ESCAPE '\\'" 문장을 쿼리의 후미에 붙이도록 패킷핸들러에서 코딩되어 있기 때문에 MT로 바꾸었다가 다시 복원시킨다.
            if (!string.IsNullOrEmpty(logAttribute3))
            {
                logAttribute3 = logAttribute3.Replace("<@r@>", "<@mr@>");
                logAttribute3 = logAttribute3.Replace("<@t@>", "<@mt@>");
            }


            // Picks the SQL current-time expression and null function for the repository DBMS.
            // Types not listed leave both empty, so the LOG_TIME slot in the VALUES list is blank.
            switch (this._repositoryDBType)
            {
                case enDBType.DBOracle:
                case enDBType.DBTibero:
                    today = "SYSDATE";
                    nvl = "NVL";
                    break;
                case enDBType.DBSQLServer:
                case enDBType.DBSQLServer2005:
                case enDBType.DBSQLServer2008:
                    today = "getdate()";
                    nvl = "ISNULL";
                    break;
                case enDBType.DBDB2:
                    today = "SYSDATE";
                    nvl = "COALESCE";
                    break;
                case enDBType.DBMySQL:
                case enDBType.DBMaria:
                    today = "NOW()";
                    nvl = "ifnull";
                    break;
                case enDBType.DBSybaseIQ:
                case enDBType.DBSybaseASE:
                    today = "GETDATE()";
                    nvl = "ISNULL";
                    break;
            }

            strInsertAll = "\tINSERT INTO MTX_LOG ";
            strInsertAll += "        ( MODULE_NAME ";
            strInsertAll += "        , LOGTYPE_CODE ";
            strInsertAll += "        , USER_CODE ";
            strInsertAll += "        , USER_IPADDR ";
            strInsertAll += "        , LOG_TIME ";
            strInsertAll += "        , LOG_ATTRIBUTE1 ";
            strInsertAll += "        , LOG_ATTRIBUTE2 ";
            strInsertAll += "        , LOG_ATTRIBUTE3 ";
            strInsertAll += "        ) ";
            strInsertAll += "        VALUES ";

            // LOG_ATTRIBUTE2 is cut to its first 255 characters; logAttribute2 must not be null
            // here, because its Length is read without a check.
            if(255 < logAttribute2.Length)
                logAttribute2 = logAttribute2.Substring(0,255);
            
            // A non-empty attribute3 is not written into the SQL. The statement gets a ?
            // placeholder and the value follows after the <@t@> separator, which is why that
            // marker was renamed inside the value above.
            if (!string.IsNullOrEmpty(logAttribute3))
                strInsertLog = string.Format(
                    @"{0} ('{1}', '{2}', '{3}', '{4}', {5}, '{6}', '{7}', ?)<@t@>{8}",
                    strInsertAll,
                    moduleCode,
                    (int)logType,
                    (this.UserCode ?? "").Replace("'", "''"),
                    (this.IPAddress ?? "").Replace("'", "''"),
                    today,
                    logAttribute1,
                    logAttribute2,
                    logAttribute3);
            else
            {
                // Without attribute3, that slot gets an empty quoted literal ''.
                strInsertLog = string.Format(
                    "{0} ('{1}', '{2}', '{3}', '{4}', {5}, '{6}', '{7}', '{8}')",
                    strInsertAll,
                    moduleCode,
                    (int)logType,
                    (this.UserCode ?? "").Replace("'", "''"),
                    (this.IPAddress ?? "").Replace("'", "''"),
                    today,
                    logAttribute1,
                    logAttribute2,
                    logAttribute3);
            }

            if (logType == enLogType.logReportOpen)
            {
                // Example on SQL Server: UPDATE MTX_REPORT SET ACCESS_CNT = ISNULL(ACCESS_CNT,0) +
                // 1 WHERE REPORT_CODE = 'R1'. It is appended after the <@r@> separator, so both
                // statements travel in one post.
                updateCount = string.Format(" UPDATE MTX_REPORT SET ACCESS_CNT = {0}(ACCESS_CNT,0) + 1 WHERE REPORT_CODE = '{1}'", nvl, logAttribute1);

                strInsertLog += "<@r@>";
                strInsertLog += updateCount;
            }

            // The null tag means the completion event for this post carries no caller context.
            ExecuteDML(Consts.REPOSITORY, strInsertLog, null);


            return null;
        }

        /// <summary>
        /// Simpler post for callers that handle the reply themselves. The body is written
        /// synchronously, then BeginGetResponse starts with the HttpWebRequest itself as the async
        /// state, so the callback must cast AsyncState to HttpWebRequest. The request is not added
        /// to _requests and never reaches OnExecuteCompleted.
        /// </summary>
        public IAsyncResult BeginPost(string serverURL, string postData, AsyncCallback callback, string contentType = "application/x-www-form-urlencoded")
        {
            IAsyncResult result = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(serverURL));
                if (!EnableProxy)
                    request.Proxy = null;
                else
                {
                    WebProxy p = GetProxyForURL(serverURL);
                    if (p != null)
                        request.Proxy = p;
                }

                request.Timeout = System.Threading.Timeout.Infinite;
                request.UserAgent = "MatrixCore3.0 WinHTTP";
                request.Accept = "application/x-ms-application, image/jpeg, application/xaml+xml, image/gif, image/pjpeg, application/x-ms-xbap, */*";
                request.CookieContainer = DataSourceBase.Cookies;
                request.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);

                request.Method = "POST";
                request.ContentType = contentType;
                // A null body is sent as zero bytes.
                byte[] body = Encoding.UTF8.GetBytes(postData ?? "");
                using (Stream bodyStream = request.GetRequestStream())
                {
                    bodyStream.Write(body, 0, body.Length);
                }

                result = request.BeginGetResponse(new AsyncCallback(callback.Invoke), request);
                
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.ERR, ex.ToString());
            }
            finally
            {
            }

            return result;

        }

        /// <summary>
        /// Central send path: it registers args in _requests, builds an HttpWebRequest for
        /// serverURL with two-hour timeouts and the session cookies, and starts the asynchronous
        /// chain. Normal requests continue in RequestReady and ResponseReady, while reqStop
        /// requests go to CancelRequestReady instead. Setup failures are logged and null is
        /// returned.
        /// </summary>
        public IAsyncResult BeginPost(string serverURL, string postData, enRequestType requestType, object tag, string contentType = "application/x-www-form-urlencoded", RequestArgs req = null)
        {
            IAsyncResult result = null;
            try
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.PER, string.Format("SendPost : URL {0} Data : [{1}]", serverURL, postData));

                RequestArgs args = null;
                // A caller-supplied req keeps its own fields, such as DownloadStream, but Request,
                // Tag, RequestType, Context and PostData are overwritten below.
                if(req == null)
                    args = new RequestArgs();
                else
                    args = req;
                
                // Stop requests are not listed, so a later Cancel does not pick them up and send a
                // stop for a stop.
                if(requestType != enRequestType.reqStop)
                {
                    lock (_requests)
                    {
                        _requests.Add(args);
                    }
                }
            

                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, string.Format("SendPost request set : URL {0} Data : [{1}] enableProxy:{2}", serverURL, postData,EnableProxy));


                //20130103 -콜백 처리시 가져갈 변수포함
                args.Stream.StreamOption = StreamOption;
                // EnableParent comes from the last Execute call that set it on this instance, not
                // from this request's caller.
                args.EnableParent = _enableParent;

                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, string.Format("SendPost request create start : URL {0} Data : [{1}]", serverURL, postData));

                args.Request = WebRequest.Create(serverURL) as HttpWebRequest;

                if (!EnableProxy)
                    args.Request.Proxy = null;
                else
                {
                    WebProxy p = GetProxyForURL(serverURL);
                    if (p != null)
                        args.Request.Proxy = p;
                }

                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, string.Format("SendPost request create end : URL {0} Data : [{1}]", serverURL, postData));

                // 7,200,000 ms is two hours, both for the response wait and for each read or write
                // on the stream.
                args.Request.Timeout = 7200000;
                args.Request.ReadWriteTimeout = 7200000;
                
                args.Request.ServicePoint.MaxIdleTime = 7200000;
                // A ConnectionLimit of 100 on this service point overrides the default of 4 set in
                // the constructor, and ConnectionGroupName keeps the connections of different
                // module names apart.
                args.Request.ServicePoint.ConnectionLimit = 100;
                args.Request.ConnectionGroupName = ModuleName;
                args.Request.UserAgent = "MatrixCore3.0 WinHTTP";
                args.Request.Accept = "application/x-ms-application, image/jpeg, application/xaml+xml, image/gif, image/pjpeg, application/x-ms-xbap, */*";

                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, string.Format("SendPost HttpBehaviour : URL {0} Data : [{1}]", serverURL, postData));

                ServicePoint swh = args.Request.ServicePoint;
                PropertyInfo pi = swh.GetType().GetProperty("HttpBehaviour", BindingFlags.Instance | BindingFlags.NonPublic);
                pi.SetValue(swh, (byte)0, null);

                args.Request.ServicePoint.Expect100Continue = false;
                args.Request.Method = "POST";
                args.Tag = tag;

                args.Status.Tag = tag;
                args.RequestType = requestType;
                args.Context = this;

                args.Request.ContentType = contentType;
                args.PostData = postData;

                // A non-empty CookieString replaces the shared container with a raw Cookie header.
                if(!string.IsNullOrEmpty(CookieString))
                    args.Request.Headers["Cookie"] = CookieString;
                else
                    args.Request.CookieContainer = DataSourceBase.Cookies;

                args.Request.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);

                args.Stream.LimitBytes = LimitBytes;
                // Detects the SAP BW marker that the Execute overloads add anywhere after the
                // first character of the body, and switches the stream's decoding to encXML.
                if(0 < postData.IndexOf("SchemaType=2"))
                    args.Stream.EncodeType = enEncodeType.encXML;

                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, string.Format("SendPost BeginGetRequestStream : URL {0} Data : [{1}]", serverURL, postData));

                if (requestType == enRequestType.reqStop)
                    result = args.Request.BeginGetRequestStream(new AsyncCallback(CancelRequestReady), args);
                else
                    result = args.Request.BeginGetRequestStream(new AsyncCallback(RequestReady), args);


                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.PER, string.Format("SendPost End : URL {0} Data : [{1}]", serverURL, postData));
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
            finally
            {
            }

            return result;

        }

        /// <summary>
        /// Sets isCanceled, then, newest first, posts a stop message for each pending request to
        /// the same URI, with the original form prefixed by a stop SID, and aborts the request
        /// through RequestArgs.Cancel. The list lock is held throughout, so completions on other
        /// threads that remove entries wait until it finishes.
        /// </summary>
        public virtual void Cancel()
        {
            isCanceled = true;

            try
            {
                lock (_requests)
                {
                    RequestArgs rq = null;
                    // Walking backwards keeps the indexes valid if an entry is removed during the
                    // walk, which the reentrant lock allows on this same thread.
                    for (int i = _requests.Count - 1; 0 <= i; i--)
                    {
                        rq = _requests[i];

                        if (rq == null)
                            continue;

                        string cancelMessage = "SID=#009&";

                        cancelMessage += rq.PostData;

                        IAsyncResult result = BeginPost(rq.Request.RequestUri.AbsoluteUri, cancelMessage, enRequestType.reqStop, null, "application/x-www-form-urlencoded");
                        rq.Cancel();
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        public void WaitForResponse()
        {
        }
        

        public object Clone()
        {
            // MemberwiseClone is shallow: the copy shares _requests, _postParams, the WebClient
            // and the current event handlers with the original.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// 리포지터리 DBMS 종류를 조회한다.
        /// </summary>
        /// <returns></returns>
        public enDBType GetRepositoryDBInfo()
        {
            // Blocks for up to 5 seconds while service R300 runs and returns the last row's
            // PRODUCT_NO as an enDBType. It returns DBOracle on an error, an empty result or a
            // timeout.
            enDBType returnValue = enDBType.DBOracle;

            try
            {

                
                AutoResetEvent evt = new AutoResetEvent(false);


                ExecuteCompleted += delegate(object s, RequestArgs e)
                {
                    if (e.Status.Code == enErrorCode.errNone)
                    {
                        foreach (DataRow dr in e.DataTable.Rows)
                        {
                            // Passing an int default selects the int overload of GetFieldValue, so
                            // a blank or non-numeric PRODUCT_NO falls back to DBOracle.
                            returnValue = (enDBType)DataSourceBase.GetFieldValue(dr, "PRODUCT_NO", (int)enDBType.DBOracle);
                        }
                    }
                    
                    evt.Set();
                };

                this.ExecuteService("R300", this, this.RepositoryDBType, Consts.REPOSITORY);

                // The result of WaitOne is ignored, so a timeout simply returns the value held at
                // that moment.
                evt.WaitOne(5000);

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
            finally
            {

            }
            return returnValue;
        }
        
        #endregion

        #region HTTP Event_Handler

        protected virtual void _webClient_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
        }

        #endregion

        #region GetDataTable 호스트 도움 공통 별도 메서드

        /// <summary>
        /// 해당 SQL에 대한 결과가 하나라도 존재하는지에 대해서 반환
        /// </summary>
        /// <param name="sqlText"></param>
        /// <returns></returns>
        public bool IsExistRecord(string dbmsCode, string sqlText)
        {
            // Runs the query on a separate data source from DataSourceFactory, so this instance's
            // own events are not involved. It asks for at most one record and waits up to 5
            // seconds, returning true only if a row arrived in time; errors and timeouts give
            // false.
            bool result = false;

            AutoResetEvent evt = new AutoResetEvent(false);

            DataSourceBase dataSource = null;

            try
            {
                dataSource = DataSourceFactory.getConnection(ServerURL);
                dataSource.UserCode = UserCode;
                dataSource.Open(this.ServerURL);
                dataSource.IsDebugMode = true;

                dataSource.ExecuteCompleted += (s, e) =>
                {
                    try
                    {
                        if (e.Status.Code != enErrorCode.errNone)
                            throw new Exception(e.Status.ErrorMessage);

                        if (0 < e.DataTable.Rows.Count)
                            result = true;
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
                    }
                    finally
                    {
                        evt.Set();
                    }

                };

                dataSource.Execute(dbmsCode, sqlText, this, 1, enCacheOption.caNone, enDBType.DBOracle);
                evt.WaitOne(5000);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
            finally
            {

            }

            return result;
        }


        public DataTable GetDataTable(string dbmsCode, string sqlText, int timeout = 5000)
        {
            // Blocking query on this instance: returns the completed request's DataTable, or null
            // when nothing completes within timeout milliseconds (5000 by default).
            AutoResetEvent evt = new AutoResetEvent(false);
            
            DataTable returnValue = null;

            ExecuteCompleted += delegate(object s, RequestArgs e)
            {
                try
                {
                    returnValue = e.DataTable;
                }
                catch (Exception)
                {
                }
                finally
                {
                    evt.Set();
                }
            };

            this.Execute(dbmsCode, sqlText, null, 0, enCacheOption.caNone, enDBType.DBOracle);

            evt.WaitOne(timeout);

            return returnValue;
        }

        /// <summary>
        /// Writes the stop body once the request stream is ready and starts the response read. The
        /// reply goes to the virtual CancelResponseReady, which does nothing in this class, and
        /// errors are only logged.
        /// </summary>
        public virtual void CancelRequestReady(IAsyncResult asyncResult)
        {
            try
            {
                RequestArgs args = asyncResult.AsyncState as RequestArgs;
                Stream requestStream = args.Request.EndGetRequestStream(asyncResult);
                StreamWriter sw = new StreamWriter(requestStream);
                sw.Write(args.PostData);
                sw.Flush();
                sw.Close();
                IAsyncResult result = args.Request.BeginGetResponse(new AsyncCallback(CancelResponseReady), args);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }

        public virtual void CancelResponseReady(IAsyncResult asyncResult)
        {

        }

        /// <summary>
        /// Second step of BeginPost: writes PostData through a StreamWriter, stamps
        /// RequestStartTime if it is unset, and starts the response read into ResponseReady. A
        /// failure here completes the request with errHttpOpenRequestFail.
        /// </summary>
        public virtual void RequestReady(IAsyncResult asyncResult)
        {
            RequestArgs args = null;
            try
            {
                MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.DBG, "RequestReady start");
                args = asyncResult.AsyncState as RequestArgs;
                Stream requestStream = args.Request.EndGetRequestStream(asyncResult);
                StreamWriter sw = new StreamWriter(requestStream);
                sw.Write(args.PostData);
                sw.Flush();
                // Closing the writer also closes the request stream, which must be closed before
                // the response is requested.
                sw.Close();

                if (args.Status.RequestStartTime == DateTime.MinValue)
                    args.Status.RequestStartTime = DateTime.Now;

                IAsyncResult result = args.Request.BeginGetResponse(new AsyncCallback(ResponseReady), args);
                MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.DBG, "RequestReady end");
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, ex.ToString());
                args.Status.Code = enErrorCode.errHttpOpenRequestFail;
                args.Status.ErrorMessage = ex.ToString();
                OnExecuteCompleted(this, args);
            }

        }

        /// <summary>
        /// Final step of BeginPost in this class: reads the whole reply as text into ResponseData
        /// and hands the args to OnExecuteCompleted, with each kind of failure mapped to an error
        /// code and message.
        /// </summary>
        public virtual void ResponseReady(IAsyncResult asyncResult)
        {
            RequestArgs args = null;
            try
            {
                args = asyncResult.AsyncState as RequestArgs;
                HttpWebResponse webRes = (HttpWebResponse)args.Request.EndGetResponse(asyncResult);
                // Only 200 counts as success; any other status that arrives here becomes
                // errHttpReceiveResponse with the status name as the message.
                if (webRes.StatusCode != HttpStatusCode.OK)
                {
                    throw new MTXException(enErrorCode.errHttpReceiveResponse, webRes.StatusCode.ToString());
                }

                Stream responseStream = webRes.GetResponseStream(); //stream에 결과값을 세팅한다.

                StreamReader sr = new StreamReader(responseStream);
                args.ResponseData = sr.ReadToEnd();

                webRes.Close();
            }
            catch (MTXException ex)
            {
                args.Status.Code = ex.ErrorCode;
                args.Status.ErrorMessage = ex.Message;
            }
            catch (WebException ex)
            {
                // Transport errors, including HTTP error statuses that EndGetResponse throws as
                // WebException, map to errHttpReadData with a connection-error prefix on the
                // message.
                args.Status.Code = enErrorCode.errHttpReadData;
                args.Status.ErrorMessage = "Server 연결 오류 !! \n" + ex.Message;
            }
            catch (System.Security.SecurityException ex)
            {
                args.Status.Code = enErrorCode.errHttpReadData;
                args.Status.ErrorMessage = "보안 오류 !! \n아래의 권한 설정 파일을 확인 바랍니다. \n" + "   http://yourdomain:port/clientaccesspolicy.xml" + " \n" + "   http://yourdomain:port/crossdomain.xml" + " \n" + ex.Message;
            }
            catch (Exception ex)
            {
                args.Status.Code = enErrorCode.errHttpReadData;
                args.Status.ErrorMessage = ex.ToString();
            }
            OnExecuteCompleted(this, args);
        }

        #endregion

        #region proxy
        /// <summary>
        /// Asks WinHTTP which proxy serves url, using the static ProxyURL as the auto-config
        /// location. It returns a WebProxy for the answer, or null when WinHTTP finds none or a
        /// call throws; each call opens and closes its own WinHTTP session.
        /// </summary>
        public WebProxy GetProxyForURL(string url)
        {
            WebProxy p = null;
            string returnValue = "";

            try
            {
                MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.DBG, string.Format("GetProxyForURL start {0}", url));

                IntPtr hHttpSession = WinAPI.WinHttpOpen("User", 0, IntPtr.Zero, IntPtr.Zero, 0);

                WinAPI.WINHTTP_AUTOPROXY_OPTIONS _01Options = new WinAPI.WINHTTP_AUTOPROXY_OPTIONS();
                WinAPI.WINHTTP_PROXY_INFO _02ProxyInfo = new WinAPI.WINHTTP_PROXY_INFO();

                _01Options.dwFlags          = (uint)WinAPI.WinHttpAutoProxyFlag.WINHTTP_AUTOPROXY_CONFIG_URL;
                _01Options.dwAutoDetectFlags= (uint)WinAPI.WinHttpAutoDetectType.WINHTTP_AUTO_DETECT_TYPE_DHCP | (uint)WinAPI.WinHttpAutoDetectType.WINHTTP_AUTO_DETECT_TYPE_DNS_A;
                _01Options.lpszAutoConfigUrl= ProxyURL;

                bool _res = WinAPI.WinHttpGetProxyForUrl(hHttpSession, url, ref _01Options, ref _02ProxyInfo);

                WinAPI.WinHttpCloseHandle(hHttpSession);

                if (_res)
                {
                    returnValue = _02ProxyInfo.lpszProxy;

                    p = new WebProxy(returnValue);
                }

                MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.DBG, string.Format("GetProxyForURL {0} -> {1}", url, returnValue));
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Consts.CAPTION, MTXTrace.enDebugType.ERR, ex.ToString());
            }

            return p;
        }
        #endregion

        #region Localize Datetiem

        /// <summary>
        /// 로컬 PC의 IPv4 주소를 구하는 함수
        /// </summary>
        public string LocalIPAddress()
        {
            // Returns the first IPv4 address, in list order, for the local host name, or an empty
            // string when there is none; DNS errors are not caught here, so they reach the
            // constructor.
            System.Net.IPHostEntry host;
            string localIP = "";
            host = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
            foreach (System.Net.IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    localIP = ip.ToString();
                    break;
                }
            }
            return localIP;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Maps a module type to the code sent in module fields. Two pairs share a code: modCustom
        /// and modMatrixExplorer both give NN, and modReportDesigner and modbelveLia both give D0;
        /// any type not listed gives Unknown.
        /// </summary>
        static protected string GetModuleCodeFromModuleType(enModuleType moduleType)
        {
            string moduleCode = "";
            switch (moduleType)
            {
                case enModuleType.modCustom:
                    moduleCode = "NN";
                    break;
                case enModuleType.modReportDesigner:
                    moduleCode = "D0";
                    break;
                case enModuleType.modReportViewer:
                    moduleCode = "V0";
                    break;
                case enModuleType.modRepositoryAdmin:
                    moduleCode = "A0";
                    break;
                case enModuleType.modMetaDesigner:
                    moduleCode = "M0";
                    break;
                case enModuleType.modMetaViewer:
                    moduleCode = "MV";
                    break;
                case enModuleType.modSchemaAdmin:
                    moduleCode = "MM";
                    break;
                case enModuleType.modMatrixExplorer:
                    moduleCode = "NN";
                    break;
                case enModuleType.modControlSheet:
                    moduleCode = "C0";
                    break;
                case enModuleType.modWebDesigner:
                    moduleCode = "MW";
                    break;
                case enModuleType.modRefreshComponent:
                    moduleCode = "R0";
                    break;
                case enModuleType.modMobile:
                    moduleCode = "B0";
                    break;
                case enModuleType.modbelveLia:
                    moduleCode = "D0";
                    break;
                case enModuleType.modiSHARE:
                    moduleCode = "SH";
                    break;
                default:
                    moduleCode = "Unknown";
                    break;
            }
            return moduleCode;
        }

        #endregion

        /// <summary>
        /// Returns the cell as text, or nullValue when the indexer returns null; a missing column
        /// throws inside the try and the method returns an empty string.
        /// </summary>
        public static string GetFieldValue(DataRow row, string fieldName, string nullValue = "")
        {
            string returnValue = "";
            try
            {
                if (row[fieldName] == null)
                    returnValue = nullValue;
                else
                    returnValue = row[fieldName].ToString();
            }
            catch
            {
            }

            return returnValue;
        }

        /// <summary>
        /// Parses the cell's text: an empty cell, a missing column or text that is not an integer
        /// all leave defaultValue. Example: "42" gives 42, while "4.2" gives the default.
        /// </summary>
        public static int GetFieldValue(DataRow row, string fieldName, int defaultValue = 0)
        {
            int returnValue = defaultValue;
            try
            {
                if (!string.IsNullOrEmpty(row[fieldName].ToString()))
                    returnValue = Convert.ToInt32(row[fieldName].ToString());
            }
            catch
            {
            }

            return returnValue;
        }

        /// <summary>
        /// Same rules as the int overload, with the Int64 range, so "3000000000" parses here but
        /// falls back to the default in the int version.
        /// </summary>
        public static long GetFieldValue(DataRow row, string fieldName, long defaultValue = 0)
        {
            long returnValue = defaultValue;
            try
            {
                if (!string.IsNullOrEmpty(row[fieldName].ToString()))
                    returnValue = Convert.ToInt64(row[fieldName].ToString());
            }
            catch
            {
            }

            return returnValue;
        }

        /// <summary>
        /// Parses the cell's text with Convert.ToDateTime under the current culture, so the same
        /// text can parse differently on machines with other date settings; failures keep
        /// defaultValue.
        /// </summary>
        public static DateTime GetFieldValue(DataRow row, string fieldName, DateTime defaultValue)
        {
            DateTime returnValue = defaultValue;
            try
            {
                if (!string.IsNullOrEmpty(row[fieldName].ToString()))
                    returnValue = Convert.ToDateTime(row[fieldName].ToString());
            }
            catch
            {
            }

            return returnValue;
        }

        /// <summary>
        /// Only resets the static allDone event, which affects all instances; pending HTTP requests
        /// are not touched.
        /// </summary>
        public void Close()
        {
            allDone.Reset();
        }

        #region HTTP Variable

        /// <summary>
        /// Backs the static Cookies property; it stays null until Open or a caller assigns a
        /// container.
        /// </summary>
        private static CookieContainer _cookies = null;

        /// <summary>
        /// Static and shared by all instances; Close resets it to unsignalled.
        /// </summary>
        public static ManualResetEvent allDone = new ManualResetEvent(false);

        #endregion
    }
}
