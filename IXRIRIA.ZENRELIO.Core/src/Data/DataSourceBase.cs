/*
 * Sends query, DML, service, license, logging and file operations to a server as HTTP POSTs and
 * reports the results through events. Most asynchronous calls build a form-encoded or SOAP body
 * and pass it to the RequestArgs-based BeginPost. BeginPost registers the request in _requests;
 * RequestReady then writes the body, ResponseReady reads the reply, and OnExecuteCompleted removes
 * the request and raises ExecuteCompleted. MoveObject, DeleteObject, CreateFolder, CreateFile,
 * GetUploadRequest and CloseUploadRequest instead block on synchronous requests to UploadURL.
 * Cookies, ProxyURL, DatabaseType and allDone are static, so every instance in the process shares
 * them. Open is normally called first: it sets ServerURL and, when no shared cookie container
 * exists yet, creates one and starts a reqLogin post so later requests carry the session cookies.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Net;
using System.IO;
using System.Security;
using System.Windows;
using System.Threading;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.ZENRELIO.Core.Shell;

namespace IXRIRIA.ZENRELIO.Core.Data
{
    /// <summary>
    /// Most entry points are virtual, so a derived class can replace the query, download and
    /// callback steps. Each RequestArgs built here carries the instance as its Context, which lets
    /// callbacks and the static CloseUploadRequest write ResponseData back to it.
    /// </summary>
    public class DataSourceBase
    {
        /// <summary>
        /// Close resets this event to non-signalled. Because it is static, a Close on any instance
        /// resets it for all instances.
        /// </summary>
        public static ManualResetEvent allDone = new ManualResetEvent(false);
        /// <summary>
        /// Process-wide cache of the repository database type. DBNONE means it has not been fetched
        /// yet; GetRepositoryDBInfo fills it from the R300 service reply and then returns the
        /// cached value without asking the server again.
        /// </summary>
        public static enDBType DatabaseType = enDBType.DBNONE;
        protected static string _mafHeader;
        public string ParamEx { get; set; }
        /// <summary>
        /// Requests still in flight. BeginPost adds every request except reqStop,
        /// OnExecuteCompleted removes each finished one, and Cancel walks the list. Callbacks
        /// arrive on thread-pool threads, so all access locks the list object itself.
        /// </summary>
        protected List<RequestArgs> _requests = new List<RequestArgs>();
        /// <summary>
        /// Copied into each request's stream by BeginPost as its LimitBytes; the default is 0.
        /// </summary>
        protected long _limitBytes = 0L;
        protected string _sessionID;
        /// <summary>
        /// Chooses the SQL dialect in SendRepositoryLog and the escaping rules in EscapeSqlLiteral.
        /// The constructor sets it to DBSQLServer2008 until a caller changes RepositoryDBType.
        /// </summary>
        protected enDBType _repositoryDBType;
        protected RepositoryProperty _repositoryInfo;
        /// <summary>
        /// Closing multipart boundary for the UploadFile path. UploadFile sets it, and
        /// BeginUploadFileRequestStream and GetUploadFileSize read it later.
        /// </summary>
        protected byte[] _footer;
        /// <summary>
        /// Part delimiter for the UploadFile path, written as "--" plus the boundary plus CRLF.
        /// GetUploadRequest uses a local array of the same name and leaves this field alone.
        /// </summary>
        protected byte[] _boundary;
        /// <summary>
        /// Carries the asynchronous download of the two-argument DownloadFile. Its completion goes
        /// to the virtual _webClient_OpenReadCompleted, not to ExecuteCompleted.
        /// </summary>
        private CookieWebClient _webClient;
        /// <summary>
        /// Process-wide cookie container. Open creates it on the first login, and BeginPost creates
        /// it lazily if it is still null. Requests attach it so that session cookies set by the
        /// server reach later calls from any instance.
        /// </summary>
        public static CookieContainer Cookies { get; set; }
        public bool IsCanceled { get; set; }
        public string IPAddress { get; set; }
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
        public string SessionID
        {
            get { return _sessionID; }
            set { _sessionID = value; }
        }
        public string SID { get; set; }
        public string Others { get; set; }
        public enTextEncoding TextEncoding { get; set; }
        public string RowDelimiter { get; set; }
        public string ColDelimiter { get; set; }
        /// <summary>
        /// Open sets this when the lowercased URL contains agent.maf after position 0. It adds
        /// encrypted logging fields to the logging Execute overload and makes SendRepositoryLog
        /// skip the SQL-execution log types.
        /// </summary>
        public bool IsAgentMaf { get; set; }
        public bool IsDebugMode { get; set; }
        /// <summary>
        /// Only ExecuteDML reads this. The values R and E each add a newSqlType field; none and
        /// Structed add nothing.
        /// </summary>
        public enSqlType IsNewSqlType { get; set; }
        public enum enSqlType
        {
            none = 0,
            R,
            E,
            Structed = 3,
        };
        /// <summary>
        /// Set only by the enableParent Execute overload and copied into each RequestArgs by
        /// BeginPost. It keeps its last value for every later request on the instance until that
        /// overload is called again.
        /// </summary>
        private bool _enableParent = false;
        /// <summary>
        /// Extra multipart form fields. AddParam adds or updates them, and GetUploadRequest clears
        /// and refills them. Every multipart builder writes them after its own fixed fields, in
        /// dictionary enumeration order, each preceded by a boundary.
        /// </summary>
        private Dictionary<string, PostParamArg> _postParams = null;
        private string _moduleName;
        /// <summary>
        /// Besides the log category, BeginPost uses this value as the request's
        /// ConnectionGroupName. Instances with different module names therefore keep separate
        /// connection groups.
        /// </summary>
        public string ModuleName
        {
            get
            {
                string result = _moduleName;
                // An unset or empty name falls back to i-MATRIX, so the getter never returns null
                // or empty.
                if (String.IsNullOrEmpty(result)) result = "i-MATRIX";
                return result;
            }
            set
            {
                _moduleName = value;
            }
        }
        /// <summary>
        /// Free-form value that the cache-option Execute appends as newSqlType. It is separate from
        /// the enum-driven IsNewSqlType, which only ExecuteDML reads.
        /// </summary>
        public string NewSqlType { get; set; }
        public string ResponseData { get; set; }
        /// <summary>
        /// Bit flags. When bit 0x02 is set, the Execute overloads add isNewDelimiter=true, and
        /// BeginPost copies the whole value into each request's stream.
        /// </summary>
        public int StreamOption { get; set; }
        public bool EnableProxy { get; set; }
        /// <summary>
        /// Auto-config script location handed to WinHTTP in GetProxyForURL. Each constructor
        /// overwrites it when the user's IE settings supply a value, and because it is static the
        /// latest value applies to every instance.
        /// </summary>
        public static string ProxyURL { get; set; }
        /// <summary>
        /// When true, MakeMetaSQL encrypts the whole SOAP envelope and sends it inside an
        /// MTX_ENCRYPT_BODY element.
        /// </summary>
        public bool UseSecurityReqeust { get; set; }
        /// <summary>
        /// When non-empty, BeginPost sends this text as a raw Cookie header and does not attach the
        /// shared container.
        /// </summary>
        public string CookieString { get; set; }
        /// <summary>
        /// Passed into every RequestArgs and into the StreamMAF that this class creates.
        /// </summary>
        public Dictionary<string, string> MetaColInfo { get; set; }
        /// <summary>
        /// The last body built by MakeMetaSQL, already encrypted when UseSecurityReqeust is set.
        /// </summary>
        public string RequestData { get; set; }

        /// <summary>
        /// Configures process-wide networking, hooks the web client's completion event, reads the
        /// current user's IE proxy settings and records the local IPv4 address. Every new instance
        /// repeats the ServicePointManager setup.
        /// </summary>
        public DataSourceBase()
        {
            // These ServicePointManager properties are static, so they affect all HTTP traffic in
            // the process. A failure is logged and construction continues.
            try
            {
                // Installs this instance's handler for the whole process, so the most recently
                // constructed instance owns the callback.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = OnRemoteCertificateValidationCallback;

                //타임 아웃으로 act할때 Connectio close 문제 해결.
                System.Net.ServicePointManager.DefaultConnectionLimit = 4;
                System.Net.ServicePointManager.CheckCertificateRevocationList = false;
                System.Net.ServicePointManager.UseNagleAlgorithm = true;
                // Sets which protocol versions every later outgoing connection in the process may
                // negotiate.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            catch (Exception x)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, x.ToString());
            }

            // The web client and its OpenReadCompleted handler are created once per instance and
            // reused by every download through the two-argument DownloadFile.
            _webClient = new CookieWebClient();
            _webClient.OpenReadCompleted += new OpenReadCompletedEventHandler(_webClient_OpenReadCompleted);
            _repositoryDBType = enDBType.DBSQLServer2008;

            // Starts disabled and is switched on below only when a proxy URL is known.
            EnableProxy = false;

            //HTTP PROXY 값 설정하기전 가져와서 확인한다.
            WinAPI.WINHTTP_CURRENT_USER_IE_PROXY_CONFIG ieProxyAuconfigurl = new WinAPI.WINHTTP_CURRENT_USER_IE_PROXY_CONFIG();

            // Fills the struct through the WinHTTP call. If the call fails, ProxyURL keeps
            // whatever an earlier instance stored.
            bool getProxy = WinAPI.WinHttpGetIEProxyConfigForCurrentUser(ref ieProxyAuconfigurl);
            // Logs the raw lookup result, so the proxy decision can be traced without a debugger.
            MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, String.Format("DataSourceBase Init getProxy:{0},ieProxyAuconfigurl:{1},Proxy:{2}",
                getProxy, ieProxyAuconfigurl.AutoConfigUrl, ieProxyAuconfigurl.Proxy));

            if (getProxy)
            {
                // Both fields go into the same static. When both are present, the explicit Proxy
                // value overwrites the auto-config URL stored first.
                if (!String.IsNullOrEmpty(ieProxyAuconfigurl.AutoConfigUrl))
                    DataSourceBase.ProxyURL = ieProxyAuconfigurl.AutoConfigUrl;

                if (!String.IsNullOrEmpty(ieProxyAuconfigurl.Proxy))
                    DataSourceBase.ProxyURL = ieProxyAuconfigurl.Proxy;
            }

            // The test reads the static ProxyURL, not this constructor's result. A value found by
            // any earlier instance therefore also enables the proxy here.
            if (!String.IsNullOrEmpty(ProxyURL))
                EnableProxy = true;

            // Resolved once at construction. It is reused for every clientip field and repository
            // log, and it stays empty if the DNS lookup fails.
            IPAddress = this.LocalIPAddress();
            // Created after the web client so that AddParam and the upload builders always find a
            // dictionary.
            _postParams = new Dictionary<string, PostParamArg>();
        }

        /// <summary>
        /// Accepts the server certificate only when SslPolicyErrors reports no problem at all, so
        /// name-mismatch and chain errors both fail the TLS handshake.
        /// </summary>
        private bool OnRemoteCertificateValidationCallback(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// A new name adds a field. A duplicate name updates the Value of the existing PostParamArg
        /// in place, so the field keeps its original position in the enumeration. GetUploadRequest
        /// clears the dictionary, so values added before it are not sent on that path.
        /// </summary>
        public void AddParam(string name, string value)
        {
            if (!_postParams.ContainsKey(name))
                _postParams.Add(name, new PostParamArg(name, value));
            else
                _postParams[name].Value = value;
        }

        /// <summary>
        /// Raised by RaiseGetSessionComplete and GetSessionCallback, with this instance as sender.
        /// </summary>
        public event EventHandler<RequestArgs> GetSessionComplete;

        /// <summary>
        /// Raised by OnExecuteCompleted after a tracked request, the license check or an UploadFile
        /// request finishes, whether it succeeded or failed. Handlers tell requests apart by
        /// RequestType and Tag.
        /// </summary>
        public event EventHandler<RequestArgs> ExecuteCompleted;

        /// <summary>
        /// BeginPost raises this with the Preparing status and progress 0 before it creates the
        /// HTTP request.
        /// </summary>
        public event EventHandler<StatusEventArgs> StatusChanged;

        /// <summary>
        /// The sender argument is ignored; subscribers always receive this instance as sender.
        /// </summary>
        public void RaiseGetSessionComplete(object sender, RequestArgs args)
        {
            if (GetSessionComplete != null) GetSessionComplete(this, args);
        }

        #region Virtual Method(EventHandler)

        /// <summary>
        /// Copies the delegate to a local before the null check, so a handler removed on another
        /// thread between the check and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnStatusChanged(object sender, StatusEventArgs e)
        {
            EventHandler<StatusEventArgs> handler = StatusChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// The last step of each asynchronous request. It drops the request from _requests, turns a
        /// cancelled status into the message canceled, stamps the receive end time if it is still
        /// unset, and then raises ExecuteCompleted.
        /// </summary>
        protected virtual void OnExecuteCompleted(object sender, RequestArgs e)
        {
            try
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, "OnExecuteCompleted Start");

                // The lock covers only this bookkeeping. Handlers run after it is released, so
                // other threads starting or cancelling requests do not wait on a slow subscriber.
                lock (_requests)
                {
                    // Removing an entry that was never added does nothing. This covers reqStop
                    // posts, license checks and UploadFile requests, none of which enter the list.
                    _requests.Remove(e);

                    if (e.Status.IsCanceled)
                        e.Status.ErrorMessage = "canceled";

                    // DateTime.MinValue marks an unset time, so a receive end time recorded
                    // earlier in the pipeline is kept.
                    if (e.Status.ReceiveEndTime == DateTime.MinValue)
                        e.Status.ReceiveEndTime = DateTime.Now;
                }
                // Copied to a local for the same reason as in OnStatusChanged.
                EventHandler<RequestArgs> handler = ExecuteCompleted;
                if (handler != null)
                {
                    MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, String.Format("Raise handler Start requestType:{0}", e.RequestType.ToString()));
                    handler(sender, e);
                    MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, "Raise handler End");
                }
            }
            catch (Exception x)
            {
                // Exceptions thrown by handlers are logged and swallowed here, so they do not
                // escape into the network callback thread.
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, x.ToString());
            }
            MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, "OnExecuteCompleted end");
        }

        /// <summary>
        /// Empty in this class. The outcome of the two-argument DownloadFile is visible only
        /// through an override of this method.
        /// </summary>
        protected virtual void _webClient_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
        }

        #endregion

        private string _UserCode = "";
        public string UserCode
        {
            get { return this._UserCode; }
            set { this._UserCode = value; }
        }

        private bool _Opened;
        public bool Opened
        {
            get { return this._Opened; }
            set { this._Opened = value; }
        }

        private string _ServerURL = "";
        public string ServerURL
        {
            get { return this._ServerURL; }
            set { this._ServerURL = value; }
        }

        private string _UploadURL = "";
        public string UploadURL
        {
            get { return this._UploadURL; }
            set { this._UploadURL = value; }
        }

        #region Methods

        /// <summary>
        /// Sets IsCanceled, then for each registered request, from the last one added to the first,
        /// posts a reqStop message to that request's URI and calls Cancel on the arguments. Errors
        /// are logged and stop the loop.
        /// </summary>
        public virtual void Cancel()
        {
            IsCanceled = true;

            try
            {
                // Holding the lock keeps OnExecuteCompleted on other threads from removing entries
                // while the loop runs. The stop posts do not enter the list, because BeginPost
                // skips reqStop.
                lock (_requests)
                {
                    RequestArgs req = null;
                    for (int i = _requests.Count - 1; 0 <= i; i--)
                    {
                        req = _requests[i];
                        // Null entries are skipped so a single bad slot does not end the whole
                        // cancellation.
                        if (req == null) continue;

                        // The stop body is a fixed SID field followed by the original form body.
                        // The original must therefore already be form-encoded for the two to join
                        // into one valid body.
                        string postData = String.Format("SID={0}&", "#009");
                        postData += req.PostData;

                        // The stop post uses the cancelled request's absolute URI and goes through
                        // CancelRequestReady. In this class its response callback does nothing, so
                        // no ExecuteCompleted event follows it.
                        IAsyncResult iar = BeginPost(req.Request.RequestUri.AbsoluteUri, postData, enRequestType.reqStop, null, "application/x-www-form-urlencoded");
                        req.Cancel();
                    }
                }
            }
            catch (Exception x)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, x.ToString());
            }
        }

        public void WaitForResponse()
        {
        }

        /// <summary>
        /// Shallow copy. The clone shares _requests, _postParams, the web client and the current
        /// event subscribers with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Open Server
        /// </summary>
        /// <param name="serverURL"></param>
        /// <returns></returns>
        public virtual IAsyncResult Open(string serverURL)
        {
            MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, String.Format("Open start {0}", serverURL));

            // Only resets the static allDone event; requests already in flight continue.
            Close();

            this.ServerURL = serverURL;

            IAsyncResult iar = null;

            try
            {
                // Lowercases the URL before searching, so any casing matches, but a match at index
                // 0 is not counted because the test is 0 < position. The empty catch keeps a null
                // URL from stopping Open at this point.
                if (0 < serverURL.ToLower().IndexOf("agent.maf")) this.IsAgentMaf = true;
            }
            catch { }

            try
            {
                // Runs once per process: the whole login block is skipped as soon as any instance,
                // or a BeginPost, has created the container.
                if (DataSourceBase.Cookies == null)
                {
                    Cookies = new CookieContainer();

                    // Binds this instance's web client to the new container. Other instances bind
                    // theirs in DownloadFile.
                    _webClient.CookieContainer = Cookies;

                    lock (Cookies)
                    {
                        // The lock on the fresh container keeps other threads that lock Cookies
                        // out while the login is prepared.
                        RequestArgs request = new RequestArgs(MetaColInfo);

                        string loginUrl = "";
                        // The login URL replaces the last path segment, so a/b/Query.maf becomes
                        // a/b/Login.maf. Without a slash after position 0, loginUrl stays empty,
                        // new Uri throws, the outer catch logs it, and _Opened stays false.
                        int idx = serverURL.LastIndexOf('/');
                        if (0 < idx)
                        {
                            loginUrl = serverURL.Substring(0, idx);
                            loginUrl += "/Login.maf";
                        }

                        // The Login.maf request is configured here with proxy, a one-second
                        // timeout, headers and cookies.
                        request.Request = System.Net.WebRequest.Create(new Uri(loginUrl)) as HttpWebRequest;
                        if (!this.EnableProxy)
                            request.Request.Proxy = null;
                        else
                        {

                            WebProxy proxy = this.GetProxyForURL(loginUrl);
                            if (proxy != null)
                                request.Request.Proxy = proxy;

                        }
                        // 1000 ms applies only to synchronous calls on this request object.
                        request.Request.Timeout = 1000;
                        request.Request.UserAgent = "MatrixCore3.0 WinHTTP";
                        request.Request.Accept = "application/x-ms-application, image/jpeg, application/xaml+xml, image/gif, image/pjpeg, application/x-ms-xbap, */*";
                        request.Request.Method = "POST";

                        request.Request.CookieContainer = Cookies;

                        String postData = String.Format("SID={0}", "#003");
                        request.PostData = postData;

                        // The RequestArgs built above goes into BeginPost's tag parameter, not its
                        // req parameter. BeginPost therefore creates its own request to serverURL
                        // carrying the same body, and the Login.maf request travels only as the
                        // Tag that completion handlers see.
                        BeginPost(serverURL, postData, enRequestType.reqLogin, request, "application/x-www-form-urlencoded");
                    }
                }

                // Set even when the login was skipped, or when BeginPost logged a failure instead
                // of throwing, because BeginPost catches its own errors.
                _Opened = true;
            }
            catch (Exception x)
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, x.ToString());
            }
            finally { }

            return iar;
        }

        /// <summary>
        /// 대용량 데이터일 경우를 대비하여 File 로 바로 [file I/O는 Oracle driver 에서 direct 이용이라 속도가 빠름]
        /// </summary>
        /// <param name="connID"></param>
        /// <param name="sqlText"></param>
        /// <param name="tag"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public virtual IAsyncResult ExportFile(string connID, string sqlText, object tag, string fileName, enCacheOption cacheOption = enCacheOption.caNone, object template = null)
        {
            return null;
        }

        public virtual IAsyncResult ExportFile(string connID, string sqlText, object tag, Stream writeStream, string fileName, enCacheOption cacheOption = enCacheOption.caNone)
        {
            return null;
        }

        /// <summary>
        /// NewAgent 처리 요청
        /// </summary>
        /// <param name="serviceCode"></param>
        /// <param name="tag"></param>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        /// <param name="arg3"></param>
        /// <param name="arg4"></param>
        /// <param name="arg5"></param>
        /// <returns></returns>
        public IAsyncResult ExecuteService(string serviceCode, object tag, enDBType dbType, string arg1 = "", string arg2 = "",
            string arg3 = "", string arg4 = "", string arg5 = "", string arg6 = "",
            string arg7 = "", string arg8 = "", string arg9 = "")
        {
            IAsyncResult asyncResult = null;
            ReservedSQLHelper reservedHelper = new ReservedSQLHelper();

            // All nine arguments are added in order, empty ones included, so each keeps a fixed
            // position for MakeSQL.
            reservedHelper.Arguments.Add(arg1);
            reservedHelper.Arguments.Add(arg2);
            reservedHelper.Arguments.Add(arg3);
            reservedHelper.Arguments.Add(arg4);
            reservedHelper.Arguments.Add(arg5);
            reservedHelper.Arguments.Add(arg6);
            reservedHelper.Arguments.Add(arg7);
            reservedHelper.Arguments.Add(arg8);
            reservedHelper.Arguments.Add(arg9);

            String sqlText = "";
            sqlText = reservedHelper.MakeSQL(serviceCode, dbType, UserCode);

            // An empty result from MakeSQL selects the server-side service path, which gets the
            // original arguments unchanged.
            if (String.IsNullOrEmpty(sqlText))
            {
                asyncResult = ServerServiceExecute(serviceCode, tag, dbType, arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8, arg9);
            }
            else
            {
                // Repository codes run on the MTXRPTY connection. The ten listed codes go through
                // ExecuteDML; the others go through the cache-option Execute with MaxRecord 0 and
                // DBOracle, whatever the dbType argument says.
                if (reservedHelper.IsRepositorySQL(serviceCode))
                {
                    switch (serviceCode)
                    {
                        case "R500":
                        case "R510":
                        case "R211":
                        case "R212":
                        case "R213":
                        case "R214":
                        case "R215":
                        case "R216":
                        case "R061":
                        case "R062":
                            asyncResult = ExecuteDML("MTXRPTY", sqlText, tag);
                            break;
                        default:
                            asyncResult = Execute("MTXRPTY", sqlText, tag, 0, enCacheOption.caNone, enDBType.DBOracle);
                            break;
                    }
                }
                else
                {
                    // For other codes, S040, S041, S042 and S043 still use MTXRPTY, while every
                    // remaining code takes arg1 as the connection ID.
                    switch (serviceCode)
                    {
                        case "S040":
                        case "S041":
                        case "S042":
                        case "S043":
                            asyncResult = Execute("MTXRPTY", sqlText, tag, 0, enCacheOption.caNone, enDBType.DBOracle);
                            break;
                        default:
                            asyncResult = Execute(arg1, sqlText, tag, 0, enCacheOption.caNone, enDBType.DBOracle);
                            break;
                    }
                }
            }

            return asyncResult;
        }

        /// <summary>
        /// Agent MAF 형 서비스 실행
        /// </summary>
        /// <param name="serviceCode"></param>
        /// <param name="tag"></param>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        /// <param name="arg3"></param>
        /// <param name="arg4"></param>
        /// <param name="arg5"></param>
        /// <param name="arg6"></param>
        /// <param name="arg7"></param>
        /// <param name="arg8"></param>
        /// <param name="arg9"></param>
        /// <returns></returns>
        public virtual IAsyncResult ServerServiceExecute(string serviceCode, object tag, enDBType dbType, String arg1 = "", String arg2 = "",
            String arg3 = "", String arg4 = "", String arg5 = "", String arg6 = "",
            String arg7 = "", String arg8 = "", String arg9 = "")
        {
            // rtntype and resencrypt are fixed values. The encrypted user code is URL-encoded
            // because it sits inside a form body, while arg1 goes in as plain text.
            String postData = String.Format("UID={0}&Connection={1}&rtntype=2&resencrypt=4",
                HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, this.UserCode)), arg1);

            String serviceCodeValue = "";

            String sqlParam = "";
            String tableName = "";

            switch (serviceCode)
            {
                case "S000":
                case "S001":
                    // S000 and S001 send only the SID value, with empty sqlparam and ojcode.
                    serviceCodeValue = "#M02";
                    break;
                case "S010":
                case "S030":
                    serviceCodeValue = "#M03";
                    tableName = arg2;
                    // Example: S010 with arg4 TABLE and arg5 EMP sends sqlparam
                    // TABLE_TYPE:TABLE;TABLE_NAME:EMP, and arg2 becomes ojcode.
                    sqlParam = String.Format("TABLE_TYPE:{0};TABLE_NAME:{1}", arg4, arg5);
                    break;
                case "S020":
                    // S020 and S022 both send the owner from arg2 and the object name from arg4,
                    // but with different SID values.
                    serviceCodeValue = "#M09";
                    sqlParam = String.Format("OWNER:{0}", arg2);
                    tableName = arg4;
                    break;
                case "S022":
                    serviceCodeValue = "#M05";
                    tableName = arg4;
                    sqlParam = String.Format("OWNER:{0}", arg2);
                    break;
            }

            // sqlparam is URL-encoded because its colons and semicolons travel inside the form
            // body; ojcode is appended as is.
            postData += String.Format("&SID={0}", serviceCodeValue);
            postData += String.Format("&sqlparam={0}", HttpUtility.UrlEncode(sqlParam));
            postData += String.Format("&ojcode={0}", tableName);

            // Each request gets a fresh 32-character uppercase hex value: a GUID string has 36
            // characters, and removing its four dashes leaves 32.
            String hashcode = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
            postData += String.Format("&hashcode={0}", hashcode);

            // Example: a/servlet/Query.maf becomes a/servlet/Agentquery.maf?agentcd=AM. When
            // servlet/ is missing (-1) or sits at index 0, ServerURL is used unchanged.
            int idx = ServerURL.IndexOf("servlet/");
            string url = ServerURL;

            //Agentquery.maf 에만 허용 되는 서비스이므로(Login.maf 이 아님) agentcd를 아예 넣고 URL 재조정한다.
            if (0 < idx)
                url = String.Format("{0}servlet/Agentquery.maf?agentcd=AM", ServerURL.Substring(0, idx));

            // Posted as reqExecute, so the reply takes the same RequestReady, ResponseReady and
            // OnExecuteCompleted path as a query.
            return BeginPost(url, postData, enRequestType.reqExecute, tag, "application/x-www-form-urlencoded");
        }

        /// <summary>
        /// Concatenates the connection ID and SQL text and passes them to MTXEncoder with encMD5.
        /// On failure it logs and returns an empty string, so callers should treat empty as no
        /// hash.
        /// </summary>
        public static string GetQueryHashCode(string connID, string sqlText)
        {
            String hashcode = "";

            try
            {
                String hashSrc = connID + sqlText;

                hashcode = MTXEncoder.Encrypt(enEncodeType.encMD5, hashSrc);
            }
            catch (Exception x)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, x.ToString());
            }

            return hashcode;
        }

        /// <summary>
        /// Select Query
        /// </summary>
        /// <param name="connID"></param>
        /// <param name="sqlText"></param>
        /// <param name="tag"></param>
        /// <param name="maxRecordCount"></param>
        public virtual IAsyncResult Execute(string connID, string sqlText, object tag, long maxRecordCount, enModuleType logMooduleType, enLogType logType, string logAttr1 = "", string logAttr2 = "", string logAttr3 = "")
        {
            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.SQL, String.Format("Execute Connection Code : {0}\n SQL : {1}", connID, sqlText));

            // Clears a cancellation left by an earlier Cancel, so the new request starts
            // uncancelled.
            IsCanceled = false;

            // sqlText and UID are encrypted and URL-encoded; Connection and MaxRecord are written
            // as plain text.
            String postData = String.Format("Connection={0}&MaxRecord={1}&sqlText={2}&UID={3}", connID, maxRecordCount,
                HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, sqlText)), HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode)));

            String hashcode = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
            postData += String.Format("&hashcode={0}", hashcode);
            // SID is sent only when set. A value left on the instance by an earlier caller is sent
            // again.
            if (!String.IsNullOrEmpty(SID)) postData += String.Format("&SID={0}", SID);

            if (!String.IsNullOrEmpty(this.Others))
            {
                // The same encrypted Others value goes out twice, once as Others and once as
                // attr3.
                String otherService = HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, this.Others));
                postData += String.Format("&Others={0}", otherService);
                postData += String.Format("&attr3={0}", otherService);
            }

            if (this.IsAgentMaf)
            {
                // module is the two-letter code from GetModuleCodeFromModuleType, or Unknown for
                // unmapped types. logtype is the enum's integer value written as text before
                // encryption.
                postData += String.Format("&module={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, GetModuleCodeFromModuleType(logMooduleType))));
                postData += String.Format("&logtype={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, ((Int32)logType).ToString())));
                postData += String.Format("&clientip={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, IPAddress)));
                postData += String.Format("&object={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, connID)));
                if (!String.IsNullOrEmpty(logAttr1)) postData += String.Format("&attr1={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, logAttr1)));
                if (!String.IsNullOrEmpty(logAttr2)) postData += String.Format("&attr2={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, logAttr2)));
                if (!String.IsNullOrEmpty(logAttr3)) postData += String.Format("&attr3={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, logAttr3)));
            }

            // ParamEx, when set, is encrypted and URL-encoded like the SQL.
            if (!String.IsNullOrEmpty(ParamEx))
            {
                postData += String.Format("&paramEx={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, this.ParamEx)));
            }

            if (this.IsDebugMode)
            {
                postData += "&isDebugMode=true";
            }

            // Bit test on StreamOption: the values 2 and 3 add the field, while 0 and 1 do not.
            if ((this.StreamOption & 0x02) > 0)
            {
                postData += "&isNewDelimiter=true";
            }
            return BeginPost(ServerURL, postData, enRequestType.reqExecute, tag, "application/x-www-form-urlencoded");
        }

        /// <summary>
        /// Stores enableParent on the instance, then delegates to the cache-option overload with
        /// caNone and DBOracle. The flag reaches the request when BeginPost copies it. The SQL is
        /// logged here and again by the delegate.
        /// </summary>
        public IAsyncResult Execute(string connID, string sqlText, object tag, long maxRecordCount, bool enableParent)
        {
            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.SQL, String.Format("Execute Connection Code : {0}\n SQL : {1}", connID, sqlText));

            this.IsCanceled = false;
            this._enableParent = enableParent;

            return Execute(connID, sqlText, tag, maxRecordCount, enCacheOption.caNone, enDBType.DBOracle);
        }

        /// <summary>
        /// Paged query. It calls Close first, and when pageSize is positive it sends the page
        /// number and page size and caps MaxRecord at the page size. DBSAPBW adds SchemaType=2,
        /// which also makes BeginPost switch the response stream to XML decoding.
        /// </summary>
        public virtual IAsyncResult Execute(string connID, string sqlText, object tag, long pageSize, long currentPage, enCacheOption cacheOption = enCacheOption.caNone, enDBType dbType = enDBType.DBOracle)
        {
            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.SQL, String.Format("Execute Connection Code : {0}\n SQL : {1}", connID, sqlText));

            this.IsCanceled = false;

            this.Close();

            // Unlike the other form overloads, MaxRecord is not part of the base fields; it
            // appears only with paging.
            String postData = String.Format("Connection={0}&sqlText={1}&UID={2}", connID, HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, sqlText)),
                HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode)));

            String hashcode = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
            postData += String.Format("&hashcode={0}", hashcode);

            if (!String.IsNullOrEmpty(SID)) postData += String.Format("&SID={0}", SID);
            if (!String.IsNullOrEmpty(this.Others))
            {
                String otherService = HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, this.Others));
                postData += String.Format("&Others={0}", otherService);
                postData += String.Format("&attr3={0}", otherService);
            }

            if (!String.IsNullOrEmpty(ParamEx))
            {
                postData += String.Format("&paramEx={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, this.ParamEx)));
            }

            if (0 < pageSize)
            {
                // Example: page 3 with 50 rows sends paging=3|50&MaxRecord=50. With pageSize 0,
                // neither field is sent and the server gets no row cap from this request.
                postData += String.Format("&paging={0}|{1}", currentPage, pageSize);
                postData += String.Format("&MaxRecord={0}", pageSize);
            }

            // BeginPost looks for this exact text in the body to decide how to decode the
            // response.
            if (dbType == enDBType.DBSAPBW)
                postData += "&SchemaType=2";

            if ((this.StreamOption & 0x02) > 0)
            {
                postData += "&isNewDelimiter=true";
            }
            return BeginPost(ServerURL, postData, enRequestType.reqExecute, tag, "application/x-www-form-urlencoded");
        }

        /// <summary>
        /// Soap Select Query
        /// </summary>
        /// <param name="serverURL"></param>
        /// <param name="connID"></param>
        /// <param name="sqlText"></param>
        /// <param name="tag"></param>
        /// <param name="maxRecordCount"></param>
        /// <returns></returns>
        public virtual IAsyncResult Execute(string serverURL, string connID, string sqlText, object tag, long maxRecordCount, enCacheOption cacheOption = enCacheOption.caNone, enDBType dbType = enDBType.DBOracle, long pageSize = 0, long currentPage = 0)
        {
            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.SQL, String.Format("Execute Connection Code : {0}\n SQL : {1}", connID, sqlText));

            this.IsCanceled = false;

            this.Close();

            String xmlData = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><Execute xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns=\"http://tempuri.org/\">";
            xmlData += "<serviceArg>";
            // SessionID and connID go in as they are; only the user code and SQL are encrypted.
            xmlData += String.Format("<SessionID>{0}</SessionID><ConnectionID>{1}</ConnectionID><UserID>{2}</UserID><SQLText>{3}</SQLText>",
                SessionID, connID, MTXEncoder.Encrypt(enEncodeType.encSEED, this.UserCode), MTXEncoder.Encrypt(enEncodeType.encSEED, sqlText));
            // The cache option is written by enum name through ToString.
            xmlData += String.Format("<MaxRecordCount>{0}</MaxRecordCount><CacheOption>{1}</CacheOption>", maxRecordCount, cacheOption.ToString());
            // Paging elements appear only for a positive pageSize, so a currentPage on its own is
            // never sent.
            if (0 < pageSize)
            {
                xmlData += String.Format("<PageSize>{0}</PageSize><CurrentPage>{1}</CurrentPage>", pageSize, currentPage);
            }
            xmlData += "</serviceArg>";
            xmlData += "</Execute></s:Body></s:Envelope>";

            // The SOAP text goes through the same BeginPost as the form requests, so it is
            // tracked, cancellable and completed through ExecuteCompleted.
            return BeginPost(serverURL, xmlData, enRequestType.reqExecute, tag, "text/xml; charset=utf-8");
        }

        /// <summary>
        /// Agent 설정시 공통 실행
        /// </summary>
        /// <param name="connID"></param>
        /// <param name="sqlText"></param>
        /// <param name="tag"></param>
        /// <param name="maxRecordCount"></param>
        /// <param name="cacheOption"></param>
        /// <param name="dbType"></param>
        /// <returns></returns>
        public virtual IAsyncResult Execute(string connID, string sqlText, object tag, long maxRecordCount, enCacheOption cacheOption = enCacheOption.caNone, enDBType dbType = enDBType.DBOracle)
        {
            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.SQL, String.Format("Execute Connection Code : {0}\n SQL : {1}", connID, sqlText));

            IsCanceled = false;

            String postData = String.Format("Connection={0}&MaxRecord={1}&sqlText={2}&UID={3}", connID, maxRecordCount,
                HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, sqlText)), HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode)));

            String hashcode = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
            postData += String.Format("&hashcode={0}", hashcode);

            // SID is sent only when the instance has one; it is never generated here.
            if (!String.IsNullOrEmpty(SID)) postData += String.Format("&SID={0}", SID);

            if (!String.IsNullOrEmpty(Others))
            {
                String otherService = HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, Others));
                postData += String.Format("&Others={0}", otherService);
                postData += String.Format("&attr3={0}", otherService);
            }

            if (!String.IsNullOrEmpty(ParamEx))
            {
                postData += String.Format("&paramEx={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, this.ParamEx)));
            }

            // Only DBSAPBW changes the body; every other type, including the DBOracle default,
            // adds nothing.
            if (dbType == enDBType.DBSAPBW)
                postData += "&SchemaType=2";

            if (IsDebugMode)
            {
                postData += "&isDebugMode=true";
            }

            if (!string.IsNullOrEmpty(NewSqlType))
            {
                // NewSqlType is appended without URL encoding, as a raw field value.
                postData += $"&newSqlType={NewSqlType}";
            }

            if ((this.StreamOption & 0x02) > 0)
            {
                postData += "&isNewDelimiter=true";
            }
            return BeginPost(ServerURL, postData, enRequestType.reqExecute, tag, "application/x-www-form-urlencoded");
        }

        /// <summary>
        /// NQL(DML) Access Protocol
        /// </summary>
        /// <param name="connID"></param>
        /// <param name="sqlText"></param>
        /// <param name="tag"></param>
        public IAsyncResult ExecuteDML(string connID, string sqlText, object tag)
        {
            MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.SQL, String.Format("ExecuteDML Connection Code : {0}\n SQL : {1}", connID, sqlText));

            IsCanceled = false;

            // Resets the shared allDone event, as the paged overload does.
            Close();

            // ExecuteDML=1 comes right after the connection; the SQL and user code are encrypted
            // and URL-encoded as in Execute.
            String postData = String.Format("Connection={0}&ExecuteDML=1&sqlText={1}&UID={2}", connID,
                HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, sqlText)), HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode)));

            String hashcode = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
            postData += String.Format("&hashcode={0}", hashcode);

            if (!String.IsNullOrEmpty(SID)) postData += String.Format("&SID={0}", SID);

            if (!String.IsNullOrEmpty(Others))
            {
                String otherService = HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, Others));
                postData += String.Format("&Others={0}", otherService);
                postData += String.Format("&attr3={0}", otherService);
            }

            if (IsDebugMode)
            {
                postData += "&isDebugMode=true";
            }

            // R and E are separate enum values, so at most one newSqlType field is added.
            if (IsNewSqlType == enSqlType.R)
            {
                postData += "&newSqlType=R";
            }

            if (IsNewSqlType == enSqlType.E)
            {
                postData += "&newSqlType=E";
            }

            return BeginPost(ServerURL, postData, enRequestType.reqExecuteDML, tag, "application/x-www-form-urlencoded");
        }

        /// <summary>
        /// Meta SQL을 만드는 SOAP 서비스 요청
        /// </summary>
        /// <param name="serverURL"></param>
        /// <param name="layoutXML"></param>
        /// <param name="distinctRecord"></param>
        /// <param name="sqlHint"></param>
        /// <param name="includeAlias"></param>
        /// <param name="tag"></param>
        public virtual IAsyncResult MakeMetaSQL(string serverURL, string layoutXML, bool distinctRecord, string sqlHint, bool includeAlias, long maxRecord, object tag)
        {
            StringBuilder header = new StringBuilder();
            StringBuilder body = new StringBuilder();

            body.Append("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\">\n");
            body.Append("<s:Body>\n");

            body.Append("<MakeSQLLayout xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns=\"http://tempuri.org/\">\n");
            body.Append("<arg>\n");
            // ErrorCode is always sent as 0 in the request envelope.
            body.Append("<ErrorCode>0</ErrorCode>\n");
            body.AppendFormat("<DefaultSQLHint>{0}</DefaultSQLHint>\n", sqlHint);
            // DistinctRecord is lowercased to true or false, while IncludeAlias keeps the True or
            // False casing of bool.ToString.
            body.AppendFormat("<DistinctRecord>{0}</DistinctRecord>", distinctRecord.ToString().ToLower());
            body.AppendFormat("<IncludeAlias>{0}</IncludeAlias>", includeAlias.ToString());
            // The record limit carries an explicit xsd long type attribute, unlike the other
            // elements.
            body.AppendFormat("<MaxRecordCount xmlns:d5p1=\"http://www.w3.org/2001/XMLSchema\" i:type=\"d5p1:long\">{0}</MaxRecordCount>", maxRecord);
            body.AppendFormat("<UserID>{0}</UserID>", this.UserCode);
            // Removes only this exact utf-16 declaration, because an XML declaration cannot appear
            // inside the envelope. A declaration with other spacing or another encoding is left in
            // place.
            body.Append(layoutXML.Replace(@"<?xml version=""1.0"" encoding=""utf-16""?>", ""));
            body.Append("</arg>\n");
            body.Append("</MakeSQLLayout>\n");

            body.Append("</s:Body>\n");
            body.Append("</s:Envelope>");

            // Encryption covers the complete envelope, so the posted text is an MTX_ENCRYPT_BODY
            // element rather than SOAP, even though the content type stays text/xml.
            if (this.UseSecurityReqeust)
            {
                header.Append("<MTX_ENCRYPT_BODY>");
                header.Append(MTXEncoder.Encrypt(enEncodeType.encSEED, body.ToString()));
                header.Append("</MTX_ENCRYPT_BODY>");
            }
            else
                header = body;

            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, $"===> 홍길동 MakeMetaSQL postData : {header}");

            // Stored before posting, so RequestData holds the body even if BeginPost fails.
            this.RequestData = header.ToString();

            return BeginPost(serverURL, header.ToString(), enRequestType.reqMETAService, tag, "text/xml; charset=utf-8");
        }

        #region send repository log

        /// <summary>
        /// Builds an INSERT into MTX_LOG in the repository's SQL dialect, adds an access-count
        /// UPDATE when a report is opened, and sends the text through ExecuteDML on MTXRPTY. It
        /// returns null; any outcome arrives as a reqExecuteDML ExecuteCompleted event.
        /// </summary>
        public virtual IAsyncResult SendRepositoryLog(enModuleType moduleType, enLogType logType, string logAttribute1 = "", string logAttribute2 = "", string logAttribute3 = "")
        {
            string nullstring = "";
            string sysdate = "";
            string insertStatement = "";
            string postData = "";
            string moduleCode = "";
            string updatequerycount = "";

            // Execute already sends module and logtype fields itself when IsAgentMaf is set. Here
            // the three SQL-execution log types return without sending anything.
            if (this.IsAgentMaf && (logType == enLogType.logSQLExecuteStart || logType == enLogType.logSQLExecuteEnd || logType == enLogType.logSQLExecuteFail)) return null;

            // Module codes come from GetModuleCodeFromModuleType, so an unmapped module type is
            // logged as Unknown.
            moduleCode = GetModuleCodeFromModuleType(moduleType);

            // Truncation to 255 characters happens before escaping. A 255-character value
            // containing five quotes therefore becomes a 260-character literal.
            if (255 < logAttribute2.Length)
                logAttribute2 = logAttribute2.Substring(0, 255);

            // Values are placed inside quoted SQL literals, so quotes are doubled, and on MySQL or
            // MariaDB backslashes are doubled too.
            logAttribute1 = EscapeSqlLiteral(logAttribute1);
            logAttribute2 = EscapeSqlLiteral(logAttribute2);

            string userCode = EscapeSqlLiteral(this.UserCode);
            string ipAddress = EscapeSqlLiteral(this.IPAddress);

            // Attribute 3 is not quoted into the VALUES list. It is sent after a <@t@> marker in
            // place of the ? placeholder. Any <@r@> or <@t@> inside it becomes <@mr@> or <@mt@>,
            // keeping the markers this method adds unambiguous.
            if (!String.IsNullOrEmpty(logAttribute3))
            {
                logAttribute3 = logAttribute3.Replace("<@r@>", "<@mr@>");
                logAttribute3 = logAttribute3.Replace("<@t@>", "<@mt@>");
            }

            // Chooses the dialect's current-time expression and null-replacement function. A type
            // outside the switch leaves both empty, so the LOG_TIME value in the SQL text is
            // blank.
            switch (this._repositoryDBType)
            {
                case enDBType.DBOracle:
                case enDBType.DBTibero:
                    sysdate = "SYSDATE";
                    nullstring = "NVL";
                    break;

                case enDBType.DBSQLServer:
                case enDBType.DBSQLServer2005:
                case enDBType.DBSQLServer2008:
                case enDBType.DBSQLServer2008N:
                    sysdate = "getdate()";
                    nullstring = "ISNULL";
                    break;

                case enDBType.DBDB2:
                    sysdate = "SYSDATE";
                    nullstring = "COALESCE";
                    break;

                case enDBType.DBMySQL:
                case enDBType.DBMaria:
                    sysdate = "NOW()";
                    nullstring = "ifnull";
                    break;

                case enDBType.DBSybaseIQ:
                case enDBType.DBSybaseASE:
                    sysdate = "GETDATE()";
                    nullstring = "ISNULL";
                    break;
            }

            // Column order here must match the value order of the two format strings below.
            insertStatement = "\tINSERT INTO MTX_LOG ";
            insertStatement += "        ( MODULE_NAME ";
            insertStatement += "        , LOGTYPE_CODE ";
            insertStatement += "        , USER_CODE ";
            insertStatement += "        , USER_IPADDR ";
            insertStatement += "        , LOG_TIME ";
            insertStatement += "        , LOG_ATTRIBUTE1 ";
            insertStatement += "        , LOG_ATTRIBUTE2 ";
            insertStatement += "        , LOG_ATTRIBUTE3 ";
            insertStatement += "        ) ";
            insertStatement += "        VALUES ";

            // Example with attribute 3 set: VALUES ('V0', '<type>', 'user', 'ip', SYSDATE, 'a1',
            // 'a2', ?)<@t@>a3. Without it, the last column receives an empty '' literal.
            if (!String.IsNullOrEmpty(logAttribute3))
                postData = String.Format("{0} ('{1}', '{2}', '{3}', '{4}', {5}, '{6}', '{7}', ?)<@t@>{8}", insertStatement, moduleCode, ((Int32)logType).ToString(), userCode, ipAddress, sysdate, logAttribute1, logAttribute2, logAttribute3);
            else
                postData = String.Format("{0} ('{1}', '{2}', '{3}', '{4}', {5}, '{6}', '{7}', '{8}')", insertStatement, moduleCode, ((Int32)logType).ToString(), userCode, ipAddress, sysdate, logAttribute1, logAttribute2, logAttribute3);

            // Opening a report also raises ACCESS_CNT for the report whose code is logAttribute1,
            // after a <@r@> marker. The null function treats a missing count as 0, so the first
            // open stores 1.
            if (logType == enLogType.logReportOpen)
            {
                updatequerycount = String.Format(" UPDATE MTX_REPORT SET ACCESS_CNT = {0}(ACCESS_CNT,0) + 1 WHERE REPORT_CODE = '{1}'", nullstring, logAttribute1);
                postData += "<@r@>";
                postData += updatequerycount;
            }

            // Sent with a null tag. ExecuteDML also calls Close, which resets the shared allDone
            // event.
            this.ExecuteDML("MTXRPTY", postData, null);

            return null;
        }

        /// <summary>
        /// Null and empty values come back unchanged. Backslashes are doubled first, and only for
        /// MySQL and MariaDB; quotes are doubled for every type. Example: it's becomes it''s, and
        /// on MySQL a single backslash becomes two.
        /// </summary>
        private string EscapeSqlLiteral(string value)
        {
            if (String.IsNullOrEmpty(value)) return value;

            if (this._repositoryDBType == enDBType.DBMySQL || this._repositoryDBType == enDBType.DBMaria)
                value = value.Replace("\\", "\\\\");

            return value.Replace("'", "''");
        }

        #endregion

        /// <summary>
        /// Lightweight POST. It writes the UTF-8 body synchronously, then starts the response with
        /// the caller's callback and passes the HttpWebRequest as AsyncState. It skips _requests,
        /// status events and RequestArgs, so OnExecuteCompleted is not raised for it. A null
        /// postData is sent as an empty body.
        /// </summary>
        public IAsyncResult BeginPost(string serverURL, string postData, AsyncCallback callback, string contentType = "application/x-www-form-urlencoded")
        {
            IAsyncResult iar = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(serverURL));
                // With the proxy disabled, Proxy is set to null so no proxy is used at all,
                // including the system default.
                if (!this.EnableProxy)
                    request.Proxy = null;
                else
                {
                    WebProxy proxy = this.GetProxyForURL(serverURL);
                    if (proxy != null)
                        request.Proxy = proxy;
                }
                // -1 means no limit for the synchronous GetRequestStream below; the asynchronous
                // response does not use this property.
                request.Timeout = -1;
                request.UserAgent = "MatrixCore3.0 WinHTTP";
                request.Accept = "application/x-ms-application, image/jpeg, application/xaml+xml, image/gif, image/pjpeg, application/x-ms-xbap, */*";

                // Attaches the shared container, so cookies from the login are sent and new ones
                // are stored.
                request.CookieContainer = Cookies;
                // NoCacheNoStore keeps replies out of the local cache, so every call reaches the
                // server.
                request.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);

                request.Method = "POST";
                request.ContentType = contentType;
                byte[] body = Encoding.UTF8.GetBytes(postData ?? "");
                // The body is written and the stream closed before BeginGetResponse, which needs
                // the request body complete.
                using (Stream bodyStream = request.GetRequestStream())
                {
                    bodyStream.Write(body, 0, body.Length);
                }

                iar = request.BeginGetResponse(new AsyncCallback(callback.Invoke), request);
            }
            catch (Exception x)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, x.ToString());
            }
            return iar;
        }

        /// <summary>
        /// Core asynchronous POST. It reuses or creates a RequestArgs, raises a Preparing status,
        /// registers the request unless it is a stop, configures a new HttpWebRequest with long
        /// timeouts and cookies, and starts writing the body through RequestReady or
        /// CancelRequestReady. Errors are logged and return null without an ExecuteCompleted event.
        /// </summary>
        public IAsyncResult BeginPost(string serverURL, string postData,
            enRequestType requestType, object tag, string contentType = "application/x-www-form-urlencoded", RequestArgs req = null)
        {
            IAsyncResult iar = null;
            try
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.PER, String.Format("SendPost : URL {0} Data : [{1}]", serverURL, postData));

                RequestArgs args = null;
                // A supplied req keeps fields the caller set, such as the DownloadStream of the
                // download overloads. Its Request is replaced below.
                if (req == null)
                    args = new RequestArgs(MetaColInfo);
                else
                    args = req;

                args.Status.Status = "Preparing";
                args.Status.Progress = 0;

                // Subscribers see the Preparing status before any network work, and before the
                // request exists.
                OnStatusChanged(this, args.Status);

                // Stop posts stay out of the list, so Cancel never cancels them and
                // OnExecuteCompleted has nothing to remove for them.
                if (requestType != enRequestType.reqStop)
                {
                    lock (_requests)
                    {
                        _requests.Add(args);
                    }
                }

                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, String.Format("SendPost request set : URL {0} Data : [{1}] enableProxy:{2}", serverURL, postData, this.EnableProxy));

                // The stream options and parent flag are copied at send time, so changing them
                // later does not affect this request.
                args.Stream.StreamOption = this.StreamOption;
                args.EnableParent = _enableParent;
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, String.Format("SendPost request create start : URL {0} Data : [{1}]", serverURL, postData));
                // A fresh request every time; a supplied req loses any Request it held before.
                args.Request = WebRequest.Create(serverURL) as HttpWebRequest;

                if (!this.EnableProxy)
                    args.Request.Proxy = null;
                else
                {
                    WebProxy proxy = this.GetProxyForURL(serverURL);
                    if (proxy != null)
                        args.Request.Proxy = proxy;
                }

                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, String.Format("SendPost request create end : URL {0} Data : [{1}]", serverURL, postData));
                // 7,200,000 ms, that is 2 × 60 × 60 × 1000. ReadWriteTimeout also limits each read
                // of a long-running response stream.
                args.Request.Timeout = 2 * 60 * 60 * 1000;       // 2 hours
                args.Request.ReadWriteTimeout = 2 * 60 * 60 * 1000; //2013.09.02 BW Multi Select List 때문에 조정
                // The ServicePoint is shared per host, so the idle time and the limit of 100
                // connections apply to every request to this server, not just this one.
                args.Request.ServicePoint.MaxIdleTime = 2 * 60 * 60 * 1000;       // 2 hours
                args.Request.ServicePoint.ConnectionLimit = 100;  // 2013.08.29
                // Using the module name as the group name keeps each module's connections in a
                // separate pool on that service point.
                args.Request.ConnectionGroupName = this.ModuleName; // 2013.08.29
                args.Request.UserAgent = "MatrixCore3.0 WinHTTP";
                args.Request.Accept = "application/x-ms-application, image/jpeg, application/xaml+xml, image/gif, image/pjpeg, application/x-ms-xbap, */*";

                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, String.Format("SendPost HttpBehaviour : URL {0} Data : [{1}]", serverURL, postData));
                // Uses reflection to set the service point's non-public HttpBehaviour property. If
                // the property does not exist, the null-conditional call skips the assignment.
                var sp = args.Request.ServicePoint;
                var prop = sp.GetType().GetProperty("HttpBehaviour", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                prop?.SetValue(sp, (byte)0, null);

                // With Expect100Continue off, the body is sent without first waiting for an
                // interim 100 response.
                args.Request.ServicePoint.Expect100Continue = false; // 2013.08.29
                args.Request.Method = "POST";

                args.Tag = tag;
                args.Status.Tag = tag;
                args.RequestType = requestType;
                // Context links the arguments back to this instance for callbacks and for
                // CloseUploadRequest.
                args.Context = this;

                args.Request.ContentType = contentType;
                // The body is kept on the arguments because RequestReady writes it later and
                // Cancel reuses it for the stop message.
                args.PostData = postData;

                // A non-empty CookieString wins: it goes out as a raw header and no container is
                // attached, so cookies set by this reply are not stored.
                if (!string.IsNullOrEmpty(this.CookieString))
                {
                    MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, "BeginPost Cookie Header Set Before");
                    args.Request.Headers["Cookie"] = this.CookieString;
                    MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, "BeginPost Cookie Header Set After");
                }
                else
                {
                    // Creates the shared container lazily. After this, Open sees a non-null
                    // container and skips its login step.
                    if (Cookies == null)
                    {
                        MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, $"BeginPost Cookie is Null");
                        Cookies = new CookieContainer();
                        MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, $"BeginPost Cookie New::{args.Request.Headers["Cookie"]}");
                    }
                    args.Request.CookieContainer = Cookies;
                }
                
                // NoCacheNoStore here as well, so replies never come from a local cache.
                args.Request.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);

                args.Stream.LimitBytes = this.LimitBytes;
                // The marker must appear after position 0. Execute bodies start with Connection=,
                // so a SchemaType=2 field in them is always found.
                if (0 < postData.IndexOf("SchemaType=2"))
                    args.Stream.EncodeType = enEncodeType.encXML;

                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, String.Format("SendPost BeginGetRequestStream : URL {0} Data : [{1}]", serverURL, postData));
                // In this class, stop posts write their body in CancelRequestReady and get no
                // completion event. All others go through RequestReady, ResponseReady and
                // OnExecuteCompleted.
                if (requestType == enRequestType.reqStop)
                    iar = args.Request.BeginGetRequestStream(new AsyncCallback(CancelRequestReady), args);
                else
                    iar = args.Request.BeginGetRequestStream(new AsyncCallback(RequestReady), args);
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.PER, String.Format("SendPost End : URL {0} Data : [{1}]", serverURL, postData));
            }
            catch (Exception x)
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, x.ToString());
            }

            return iar;
        }

        #region Download File
        /// <summary>
        /// DownloadFile - 저장 File Path를 요청하여 File을 받아 Stream-Request Event Handler 로 return 한다.
        /// </summary>
        /// <param name="serverURL"></param>
        /// <param name="tag"></param>
        public virtual void DownloadFile(string serverURL, object tag)
        {
            try
            {
                RequestArgs args = new RequestArgs(MetaColInfo);

                args.RequestType = enRequestType.reqDownloadFile;
                args.Context = this;
                args.Tag = tag;
                args.Status.Tag = tag;

                // Binds the shared container before each download, because only the instance whose
                // Open created the container bound it.
                _webClient.CookieContainer = Cookies;

                // With the proxy disabled, an empty proxy replaces any system default.
                if (!this.EnableProxy)
                    _webClient.Proxy = GlobalProxySelection.GetEmptyWebProxy();
                else
                {
                    WebProxy proxy = this.GetProxyForURL(serverURL);
                    if (proxy != null) _webClient.Proxy = proxy;
                }

                _webClient.OpenReadAsync(new Uri(serverURL, System.UriKind.Absolute), args);
            }
            catch (Exception x)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, x.ToString());
            }
        }

        /// <summary>
        /// DownloadFile - 저장 File Path를 요청하여 File을 받아 Stream-Request Event Handler 로 return 한다.
        /// </summary>
        /// <param name="serverURL"></param>
        /// <param name="outStream"></param>
        /// <param name="tag"></param>
        public virtual void DownloadFile(string serverURL, Stream outStream, object tag)
        {
            MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, String.Format("DownloadFile start {0}", serverURL));

            try
            {
                if (!this.Opened) Open(serverURL);

                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, String.Format("RequestArgs start {0}", serverURL));
                RequestArgs args = new RequestArgs(MetaColInfo);

                // The caller's stream rides on the arguments, so the response step can write the
                // downloaded data into it.
                args.DownloadStream = outStream;
                args.RequestType = enRequestType.reqDownloadFile;
                args.Context = this;
                args.Tag = tag;
                args.Status.Tag = tag;

                // Passing args as req keeps DownloadStream; BeginPost then sets the Request, tag
                // and type on that same object.
                BeginPost(serverURL, "", enRequestType.reqDownloadFile, tag, "application/x-www-form-urlencoded", args);

                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, String.Format("request end {0}", serverURL));
            }
            catch (Exception x)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, x.ToString());
            }
        }

        /// <summary>
        /// DownloadFile - 저장 File 정보를 request string을 이용하여 서비스 서버에 요청 File을 받아 Stream-Request Event Handler 로 return 한다.
        /// </summary>
        /// <param name="serverURL"></param>
        /// <param name="outStream"></param>
        /// <param name="tag"></param>
        public virtual void DownloadFile(string serverURL, string postData, Stream outStream, object tag, string contentType = "application/x-www-form-urlencoded")
        {
            MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, String.Format("DownloadFile start {0}", serverURL));

            try
            {
                if (!this.Opened) Open(serverURL);

                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, String.Format("RequestArgs start {0}", serverURL));
                RequestArgs args = new RequestArgs(MetaColInfo);

                args.DownloadStream = outStream;
                args.RequestType = enRequestType.reqDownloadFile;
                args.Context = this;
                args.Tag = tag;
                args.Status.Tag = tag;

                BeginPost(serverURL, postData, enRequestType.reqDownloadFile, tag, contentType, args);

                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, String.Format("request end {0}", serverURL));
            }
            catch (Exception x)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, x.ToString());
            }
        }

        /// <summary>
        /// Query 실행 전에 구문을 Parsing 한다.
        /// </summary>
        /// <param name="serverURL"></param>
        /// <param name="connID"></param>
        /// <param name="sqlText"></param>
        /// <param name="tag"></param>
        public virtual void SQLSyntaxCheck(string serverURL, string connID, string sqlText, object tag)
        {
            IsCanceled = false;

            // Resets the shared allDone event before posting, as the other query overloads do.
            Close();

            String postData = String.Format("Connection={0}&sqlText={1}&userid={2}", connID,
                HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, sqlText)), this.UserCode);

            IAsyncResult iar = BeginPost(ServerURL, postData, enRequestType.reqSQLSyntaxCheck, tag, "application/x-www-form-urlencoded");

        }

        #endregion

        /// <summary>
        /// 라이센스 체크
        /// </summary>
        public IAsyncResult LicenseCheck(string licenseURL, enModuleType moduleType)
        {
            String guidKey = MTXEncoder.GetUniqueKey();

            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ENV, String.Format("licenseURL {0}, key {1}", licenseURL, guidKey));

            // Response step: reads the whole reply through StreamMAF, decrypts the buffered text
            // with the key kept in Tag, and parses the result into LicenseArgs.
            AsyncCallback callback = delegate (IAsyncResult args)
            {
                RequestArgs requestArgs = null;
                try
                {
                    requestArgs = args.AsyncState as RequestArgs;

                    HttpWebResponse response = (HttpWebResponse)requestArgs.Request.EndGetResponse(args);

                    // A non-OK status becomes an MTXException so it shares the error handling
                    // below.
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        throw new MTXException(enErrorCode.errHttpReceiveResponse, response.StatusCode.ToString());
                    }

                    Stream dataStream = response.GetResponseStream();

                    StreamMAF stream = new StreamMAF();
                    stream.MetaColInfo = MetaColInfo;

                    // StreamMAF reads the response stream to its end into StringBuffer before
                    // decryption.
                    stream.Read(ref dataStream);

                    // Decryption needs the same key that was encrypted into serialid. If Tag is
                    // replaced, decryption runs without that key.
                    String xml = MTXEncoder.Decrypt(enEncodeType.encSEED, stream.StringBuffer.ToString(), (requestArgs.Tag as String));

                    MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ENV, String.Format("License check result {0}", xml));

                    requestArgs.LicenseStatus = new LicenseArgs(xml);
                    MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, String.Format("license check result src {0}: key : {1}, decode {2}", stream.StringBuffer, requestArgs.Tag as String, xml));
                    response.Close();
                }
                catch (MTXException x)
                {
                    // The exception's own code is kept; any other exception below becomes
                    // errHttpReadData with the full exception text.
                    requestArgs.Status.Code = x.ErrorCode;
                    requestArgs.Status.ErrorMessage = x.Message;
                }
                catch (Exception x)
                {
                    requestArgs.Status.Code = enErrorCode.errHttpReadData;
                    requestArgs.Status.ErrorMessage = x.ToString();
                }

                // Even on failure, LicenseStatus is built from an empty string, so handlers can
                // read it without a null check.
                if (requestArgs.LicenseStatus == null)
                    requestArgs.LicenseStatus = new LicenseArgs("");

                // Completion runs on every path through this callback, with this instance as
                // sender.
                OnExecuteCompleted(this, requestArgs);
            };

            // Built by hand here rather than through BeginPost.
            RequestArgs request = new RequestArgs(MetaColInfo);

            request.RequestType = enRequestType.reqLicenseCheck;
            request.Request = WebRequest.Create(new Uri(licenseURL)) as HttpWebRequest;
            if (!this.EnableProxy)
                request.Request.Proxy = null;
            else
            {
                WebProxy proxy = this.GetProxyForURL(licenseURL);
                if (proxy != null)
                    request.Request.Proxy = proxy;
            }
            // Sends the current Windows user's default credentials; no other request in this class
            // sets Credentials.
            request.Request.Credentials = CredentialCache.DefaultCredentials;
            request.Request.UserAgent = "MatrixCore3.0 WinHTTP";
            request.Request.Accept = "application/x-ms-application, image/jpeg, application/xaml+xml, image/gif, image/pjpeg, application/x-ms-xbap, */*";

            request.Request.Method = "POST";
            request.Context = this;
            request.Request.ContentType = "application/x-www-form-urlencoded";
            // module is sent as the plain two-letter code, while UID and serialid are encrypted
            // and URL-encoded.
            request.PostData = String.Format("UID={0}&module={1}&flag=C&agentcd=SM&serialid={2}",
                HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode)), GetModuleCodeFromModuleType(moduleType), HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, guidKey)));
            // Tag carries the key to the response step, which uses it for decryption.
            request.Tag = guidKey;

            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, String.Format("license check postdata {0}", request.PostData));

            // Request step: writes PostData with a StreamWriter, which encodes UTF-8 by default,
            // closes it, then starts the response with the callback above. This step has no try
            // block of its own.
            AsyncCallback requestCallBack = delegate (IAsyncResult args)
            {
                RequestArgs requestArgs = null;

                requestArgs = args.AsyncState as RequestArgs;

                Stream stream = requestArgs.Request.EndGetRequestStream(args);

                StreamWriter writer = new StreamWriter(stream);
                writer.Write(requestArgs.PostData);
                writer.Flush();
                writer.Close();

                requestArgs.Request.BeginGetResponse(new AsyncCallback(callback.Invoke), requestArgs);
            };

            // Starts the chain by opening the request stream; the returned result covers only that
            // first step.
            return request.Request.BeginGetRequestStream(requestCallBack, request);
        }

        /// <summary>
        /// Ignores the asynchronous result and raises GetSessionComplete with a fresh reqLogin
        /// RequestArgs, so handlers receive no response data.
        /// </summary>
        protected void GetSessionCallback(IAsyncResult asynchronousResult)
        {
            RequestArgs args = new RequestArgs(MetaColInfo);

            args.RequestType = enRequestType.reqLogin;

            if (GetSessionComplete != null) GetSessionComplete(this, args);
        }
        #endregion

        #region Virtual Methods

        /// <summary>
        /// Synchronous GET that blocks in GetResponse and returns the response stream in
        /// DownloadStream. The response object is not kept, so closing that stream is how the
        /// caller releases the connection. On failure the error is only logged and DownloadStream
        /// stays unset. No cookie container is attached.
        /// </summary>
        public RequestArgs GetDownloadRequest(string serverURL)
        {
            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, String.Format("GetDownloadRequest start {0}", serverURL));

            RequestArgs args = new RequestArgs(MetaColInfo);
            try
            {
                DateTime start = DateTime.UtcNow;
                args.Request = WebRequest.Create(new Uri(serverURL)) as HttpWebRequest;
                if (!this.EnableProxy)
                    args.Request.Proxy = null;
                else
                {
                    WebProxy proxy = this.GetProxyForURL(serverURL);
                    if (proxy != null)
                        args.Request.Proxy = proxy;

                }
                args.Request.Accept = "application/x-ms-application, image/jpeg, application/xaml+xml, image/gif, image/pjpeg, application/x-ms-xbap, */*";
                // GetResponse blocks the calling thread until the headers arrive.
                WebResponse response = args.Request.GetResponse();
                args.DownloadStream = response.GetResponseStream();
            }
            catch (Exception x)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, x.ToString());
            }
            return args;
        }

        /// <summary>
        /// Synchronous start of a multipart upload to UploadURL. It resets and refills _postParams,
        /// writes the form fields and the file-part header to the request stream, and returns with
        /// that stream still open. The caller then writes exactly fileSize bytes of content and
        /// calls CloseUploadRequest. Apart from the module-code lookup, errors propagate to the
        /// caller.
        /// </summary>
        public RequestArgs GetUploadRequest(string pathName, string filename, string code, string fcode, long fileSize, enModuleType logMooduleType, string modifyDate, object tag, string flag = "", string rfcode = "")
        {
            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, String.Format("Upload file start {0} {1}", pathName, filename));

            RequestArgs req = new RequestArgs(MetaColInfo);
            req.Request = WebRequest.Create(new Uri(UploadURL)) as HttpWebRequest;

            if (!this.EnableProxy)
                req.Request.Proxy = null;
            else
            {
                WebProxy proxy = this.GetProxyForURL(this.UploadURL);
                if (proxy != null)
                    req.Request.Proxy = proxy;
            }

            req.Request.UserAgent = "MatrixCore3.0 WinHTTP";
            req.Request.Accept = "application/x-ms-application, image/jpeg, application/xaml+xml, image/gif, image/pjpeg, application/x-ms-xbap, */*";

            // With write buffering off, ContentLength must be exact before GetRequestStream, which
            // is why it is computed below.
            req.Request.AllowWriteStreamBuffering = false;
            req.Request.Method = "POST";
            // The connection closes after this upload instead of returning to the pool.
            req.Request.KeepAlive = false;

            var sp = req.Request.ServicePoint;
            var prop = sp.GetType().GetProperty("HttpBehaviour", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            prop?.SetValue(sp, (byte)0, null);
            req.Request.ServicePoint.Expect100Continue = false; // 2013.08.29

            req.Request.CookieContainer = Cookies;

            req.Tag = tag;
            req.Status.Tag = tag;
            req.RequestType = enRequestType.reqUploadFile;
            req.Context = this;

            // The boundary is ten dashes, CORE-, 32 hex digits and a final dash, 48 characters in
            // all. A new GUID per upload keeps it from matching file content by chance.
            String boundary = "----------CORE-" + Guid.NewGuid().ToString().ToUpper().Replace("-", "") + "-";
            String boundaryString = boundary + "\r\n";

            req.RequestBoundary = boundary;
            req.Request.ContentType = "multipart/form-data; boundary=" + boundary;

            // Clearing first drops any AddParam values, so only the fields added below are sent on
            // this path.
            this._postParams.Clear();

            // scode and tcode both carry code; sfcode and tfcode both carry fcode.
            this._postParams.Add("scode", new PostParamArg("scode", code));
            this._postParams.Add("sfcode", new PostParamArg("sfcode", fcode));

            this._postParams.Add("tpath", new PostParamArg("tpath", pathName));
            this._postParams.Add("tcode", new PostParamArg("tcode", code));
            this._postParams.Add("tfcode", new PostParamArg("tfcode", fcode));

            this._postParams.Add("rfcode", new PostParamArg("rfcode", rfcode));

            if (!String.IsNullOrEmpty(modifyDate))
                this._postParams.Add("mdate", new PostParamArg("mdate", modifyDate));

            // flag defaults to 1. A flag of 2 also makes makeShareUploadStream give the file part
            // a generated .zip name.
            if (!String.IsNullOrEmpty(flag))
                this._postParams.Add("flag", new PostParamArg("flag", flag));
            else
                this._postParams.Add("flag", new PostParamArg("flag", "1"));

            // Added only in debug mode, so the field is absent otherwise rather than set to false.
            if (this.IsDebugMode)
                this._postParams.Add("isDebugMode", new PostParamArg("isDebugMode", "true"));

            String moduleCode = GetModuleCodeFromModuleType(logMooduleType);
            try
            {
                // A name containing | keeps the module type's code. Otherwise ShellItem maps the
                // extension, with the module type's code as the fallback argument, and a failure
                // is only logged.
                if (filename.IndexOf("|") < 0)
                {
                    string ext = Path.GetExtension(filename);
                    moduleCode = ShellItem.GetModuleCodeFromFileExtention(ext, GetModuleCodeFromModuleType(logMooduleType));
                }
            }
            catch (Exception x)
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, x.ToString());
            }

            // The logging fields are encrypted but not URL-encoded, because multipart values are
            // not form-encoded.
            this._postParams.Add("module", new PostParamArg("module", MTXEncoder.Encrypt(enEncodeType.encSEED, moduleCode)));
            this._postParams.Add("logtype", new PostParamArg("logtype", MTXEncoder.Encrypt(enEncodeType.encSEED, ((Int32)enLogType.logFileUpload).ToString())));
            this._postParams.Add("clientip", new PostParamArg("clientip", MTXEncoder.Encrypt(enEncodeType.encSEED, IPAddress)));
            this._postParams.Add("object", new PostParamArg("object", MTXEncoder.Encrypt(enEncodeType.encSEED, code)));
            this._postParams.Add("attr1", new PostParamArg("attr1", MTXEncoder.Encrypt(enEncodeType.encSEED, fcode)));
            this._postParams.Add("attr2", new PostParamArg("attr2", MTXEncoder.Encrypt(enEncodeType.encSEED, filename)));

            // These local arrays hide the _boundary and _footer fields, so this path leaves the
            // state used by UploadFile untouched.
            byte[] _boundary = Encoding.UTF8.GetBytes("--" + boundaryString);
            byte[] _footer = Encoding.UTF8.GetBytes("--" + boundary + "--\r\n");

            // pathName is sent as the spath field.
            req.UploadStream = makeShareUploadStream(pathName, filename, _boundary);
            // Length = prepared header bytes + fileSize + 2 for the CRLF that CloseUploadRequest
            // writes + the footer. The footer is "--", the 48-character boundary and "--" CRLF, 54
            // bytes. Example: 900 header bytes and a 10,000-byte file give 10,956.
            req.Request.ContentLength = req.UploadStream.Length + fileSize + 2 + _footer.Length;

            // Opens the connection; this call blocks, and a wrong ContentLength surfaces later
            // when the stream is closed.
            req.RequestStream = req.Request.GetRequestStream();

            // Copies the prepared headers in 4 KB chunks after rewinding, because the memory
            // stream is positioned at its end after writing.
            byte[] temp = new Byte[4096];
            req.UploadStream.Seek(0, SeekOrigin.Begin);
            int readBytes = 0;

            while ((readBytes = req.UploadStream.Read(temp, 0, temp.Length)) != 0)
            {
                req.RequestStream.Write(temp, 0, readBytes);
            }
            req.UploadStream.Close();

            return req;
        }

        public static void CloseUploadRequest(RequestArgs request)
        {
            // The footer is rebuilt from RequestBoundary, so it matches the boundary in the
            // request's content type.
            byte[] _footer1 = Encoding.UTF8.GetBytes("--" + request.RequestBoundary + "--\r\n");
            byte[] _enter = Encoding.UTF8.GetBytes("\r\n");

            // The CRLF ends the file content before the closing delimiter; it is the 2 extra bytes
            // counted in ContentLength.
            request.RequestStream.Write(_enter, 0, _enter.Length);
            request.RequestStream.Write(_footer1, 0, _footer1.Length);
            request.RequestStream.Close();

            WebResponse response = null;

            try
            {
                response = request.Request.GetResponse();
                Stream s = response.GetResponseStream();
                StreamReader sr = new StreamReader(s);
                String requestResult = sr.ReadToEnd().Trim();
                // Success is detected anywhere in the trimmed reply. A reply starting with <@e@>
                // contributes only the text after that marker to the error message; any other
                // reply is used whole.
                if (requestResult.IndexOf("<@s@>0") < 0)
                {
                    request.Status.Code = enErrorCode.errUploadFail;
                    if (requestResult.StartsWith("<@e@>"))
                    {
                        request.Status.Code = enErrorCode.errUploadFail;
                        request.Status.ErrorMessage = requestResult.Substring("<@e@>".Length, requestResult.Length - "<@e@>".Length);
                    }
                    else
                    {
                        request.Status.ErrorMessage = requestResult;
                    }
                }
                else
                {
                    // Example: <@s@>0abc gives abc, because the slice skips the five-character
                    // marker and the single character after it. The result is also copied to the
                    // owning instance's ResponseData.
                    request.ResponseData = requestResult.Substring("<@s@>".Length + 1);
                    request.Context.ResponseData = request.ResponseData;
                }

                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, String.Format("File uploaded, server response is: {0}", sr.ReadToEnd()));
            }
            catch (Exception x)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, x.ToString());
                if (response != null)
                {
                    response.Close();
                    response = null;
                }
            }
            finally { request.Request = null; }

        }

        /// <summary>
        /// Synchronous form POST to UploadURL that describes a source and a target object with
        /// logFileMove logging fields. It blocks for the reply and returns the raw text. There is
        /// no try block, so network errors reach the caller.
        /// </summary>
        public virtual String MoveObject(String sPath, String sName, String sCode, String sfCode,
            String tPath, String tName, String tCode, String tfCode, String flag,
            enModuleType logMooduleType, object tag)
        {
            String result = "";

            IsCanceled = false;

            // Clears IsCanceled and resets allDone, although this request never enters _requests.
            Close();

            String postData = String.Format("UID={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode)));
            String hashcode = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
            postData += String.Format("&hashcode={0}", hashcode);
            if (!String.IsNullOrEmpty(SID)) postData += String.Format("&SID={0}", SID);

            if (!String.IsNullOrEmpty(Others))
            {
                String otherService = HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, Others));
                postData += String.Format("&Others={0}", otherService);
            }

            // Paths, codes and flag go in as plain text; names and logging fields are encrypted
            // and URL-encoded.
            postData += String.Format("&spath={0}", sPath);
            postData += String.Format("&sname={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, sName)));
            postData += String.Format("&scode={0}", sCode);
            postData += String.Format("&sfcode={0}", sfCode);
            postData += String.Format("&tpath={0}", tPath);
            postData += String.Format("&tname={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, tName)));
            postData += String.Format("&tcode={0}", tCode);
            postData += String.Format("&tfcode={0}", tfCode);
            postData += String.Format("&flag={0}", flag);
            postData += String.Format("&module={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, GetModuleCodeFromModuleType(logMooduleType))));
            postData += String.Format("&logtype={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, ((int)enLogType.logFileMove).ToString())));
            postData += String.Format("&clientip={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, IPAddress)));
            postData += String.Format("&object={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, sCode)));
            postData += String.Format("&attr1={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, sName)));
            postData += String.Format("&attr2={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, tName)));
            postData += String.Format("&attr2={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, tfCode)));

            if (IsDebugMode)
            {
                postData += "&isDebugMode=true";
            }

            RequestArgs req = new RequestArgs(MetaColInfo);
            req.Request = WebRequest.Create(new Uri(UploadURL)) as HttpWebRequest;
            // Only the disabled case is handled; when proxies are enabled, the request keeps its
            // default proxy instead of calling GetProxyForURL.
            if (!this.EnableProxy)
                req.Request.Proxy = null;
            req.Request.UserAgent = "MatrixCore3.0 WinHTTP";
            req.Request.Accept = "*/*";

            // Buffering is off, so ContentLength is set from the UTF-8 byte count before the
            // stream is opened.
            req.Request.AllowWriteStreamBuffering = false;
            req.Request.Method = "POST";

            req.Request.KeepAlive = false;

            var sp = req.Request.ServicePoint;
            var prop = sp.GetType().GetProperty("HttpBehaviour", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            prop?.SetValue(sp, (byte)0, null);
            req.Request.ServicePoint.Expect100Continue = false; // 2013.08.29

            req.Request.CookieContainer = Cookies;

            req.Tag = tag;
            req.Status.Tag = tag;
            req.Context = this;

            req.Request.ContentType = "application/x-www-form-urlencoded";

            byte[] postBytes = Encoding.UTF8.GetBytes(postData);
            req.Request.ContentLength = postBytes.Length;

            req.RequestStream = req.Request.GetRequestStream();
            req.RequestStream.Write(postBytes, 0, postBytes.Length);
            req.RequestStream.Close();

            // Blocks until the server replies; the whole body is returned as text, with no status
            // parsing.
            WebResponse r = req.Request.GetResponse();
            using (StreamReader v = new StreamReader(r.GetResponseStream()))
            {
                result = v.ReadToEnd();
            }

            return result;
        }

        /// <summary>
        /// Synchronous POST to UploadURL that asks the server to delete an object. It sends the
        /// path, encrypted name, codes and flag with logFileDelete logging fields, blocks for the
        /// reply and returns the raw text. Errors reach the caller.
        /// </summary>
        public virtual String DeleteObject(String serverPath, String filename, String code, String folderCode, string flag, enModuleType logMooduleType, object tag)
        {
            String result = "";

            IsCanceled = false;

            Close();

            String postData = String.Format("UID={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode)));
            String hashcode = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
            postData += String.Format("&hashcode={0}", hashcode);
            if (!String.IsNullOrEmpty(SID)) postData += String.Format("&SID={0}", SID);

            if (!String.IsNullOrEmpty(Others))
            {
                String otherService = HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, Others));
                postData += String.Format("&Others={0}", otherService);
            }
            // The server path, code and folder code are plain text; only the file name and logging
            // fields are encrypted.
            postData += String.Format("&spath={0}", serverPath);
            postData += String.Format("&sname={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, filename)));
            postData += String.Format("&scode={0}", code);
            postData += String.Format("&sfcode={0}", folderCode);
            postData += String.Format("&flag={0}", flag);
            postData += String.Format("&module={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, GetModuleCodeFromModuleType(logMooduleType))));
            postData += String.Format("&logtype={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, ((int)enLogType.logFileDelete).ToString())));
            postData += String.Format("&clientip={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, IPAddress)));
            postData += String.Format("&object={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, code)));
            postData += String.Format("&attr1={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, folderCode)));
            postData += String.Format("&attr2={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, filename)));

            if (IsDebugMode)
            {
                postData += "&isDebugMode=true";
            }

            RequestArgs req = new RequestArgs(MetaColInfo);
            req.Request = WebRequest.Create(new Uri(UploadURL)) as HttpWebRequest;
            if (!this.EnableProxy)
                req.Request.Proxy = null;
            req.Request.UserAgent = "MatrixCore3.0 WinHTTP";
            req.Request.Accept = "*/*";

            req.Request.AllowWriteStreamBuffering = false;
            req.Request.Method = "POST";

            req.Request.KeepAlive = false;

            var sp = req.Request.ServicePoint;
            var prop = sp.GetType().GetProperty("HttpBehaviour", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            prop?.SetValue(sp, (byte)0, null);
            req.Request.ServicePoint.Expect100Continue = false; // 2013.08.29

            req.Request.CookieContainer = Cookies;

            req.Tag = tag;
            req.Status.Tag = tag;
            req.Context = this;

            req.Request.ContentType = "application/x-www-form-urlencoded";

            // ContentLength must equal these UTF-8 bytes because write buffering is off.
            byte[] postBytes = Encoding.UTF8.GetBytes(postData);
            req.Request.ContentLength = postBytes.Length;

            req.RequestStream = req.Request.GetRequestStream();
            req.RequestStream.Write(postBytes, 0, postBytes.Length);
            req.RequestStream.Close();

            WebResponse r = req.Request.GetResponse();
            using (StreamReader v = new StreamReader(r.GetResponseStream()))
            {
                result = v.ReadToEnd();
            }

            return result;
        }

        /// <summary>
        /// Synchronous POST to UploadURL that asks the server to create a folder from its code,
        /// encrypted name, parent code, date and flag. It logs with the logFileMove type, blocks
        /// for the reply and returns the raw text. spath is accepted but not added to the body.
        /// </summary>
        public virtual String CreateFolder(String sfcode, String sname, string spath, String pfcode,
            String mdate, String flag, enModuleType logMooduleType, object tag)
        {
            String result = "";

            IsCanceled = false;

            Close();

            String postData = String.Format("UID={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode)));
            String hashcode = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
            postData += String.Format("&hashcode={0}", hashcode);
            if (!String.IsNullOrEmpty(SID)) postData += String.Format("&SID={0}", SID);

            if (!String.IsNullOrEmpty(Others))
            {
                String otherService = HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, Others));
                postData += String.Format("&Others={0}", otherService);
            }

            postData += String.Format("&sfcode={0}", sfcode);
            postData += String.Format("&sname={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, sname)));
            postData += String.Format("&pfcode={0}", pfcode);
            postData += String.Format("&mdate={0}", mdate);
            postData += String.Format("&flag={0}", flag);
            postData += String.Format("&module={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, GetModuleCodeFromModuleType(logMooduleType))));
            postData += String.Format("&logtype={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, ((int)enLogType.logFileMove).ToString())));
            postData += String.Format("&clientip={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, IPAddress)));

            if (IsDebugMode)
            {
                postData += "&isDebugMode=true";
            }

            RequestArgs req = new RequestArgs(MetaColInfo);
            req.Request = WebRequest.Create(new Uri(UploadURL)) as HttpWebRequest;
            if (!this.EnableProxy)
                req.Request.Proxy = null;
            req.Request.UserAgent = "MatrixCore3.0 WinHTTP";
            req.Request.Accept = "*/*";

            req.Request.AllowWriteStreamBuffering = false;
            req.Request.Method = "POST";

            req.Request.KeepAlive = false;

            var sp = req.Request.ServicePoint;
            var prop = sp.GetType().GetProperty("HttpBehaviour", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            prop?.SetValue(sp, (byte)0, null);
            req.Request.ServicePoint.Expect100Continue = false; // 2013.08.29

            req.Request.CookieContainer = Cookies;

            req.Tag = tag;
            req.Status.Tag = tag;
            req.Context = this;

            req.Request.ContentType = "application/x-www-form-urlencoded";

            // The exact UTF-8 length is required before opening the unbuffered stream.
            byte[] postBytes = Encoding.UTF8.GetBytes(postData);
            req.Request.ContentLength = postBytes.Length;

            req.RequestStream = req.Request.GetRequestStream();
            req.RequestStream.Write(postBytes, 0, postBytes.Length);
            req.RequestStream.Close();

            WebResponse r = req.Request.GetResponse();
            using (StreamReader v = new StreamReader(r.GetResponseStream()))
            {
                result = v.ReadToEnd();
            }

            return result;
        }

        /// <summary>
        /// Synchronous POST to UploadURL that registers a file from its code, encrypted name, path,
        /// parent code, date, size and flag, logged with the logFileMove type. It blocks for the
        /// reply and returns the raw text. Errors reach the caller.
        /// </summary>
        public virtual String CreateFile(String scode, String sname, string spath, String pfcode,
            String mdate, String fsize, String flag, enModuleType logMooduleType, object tag)
        {
            String result = "";

            IsCanceled = false;

            Close();

            String postData = String.Format("UID={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode)));
            String hashcode = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
            postData += String.Format("&hashcode={0}", hashcode);
            if (!String.IsNullOrEmpty(SID)) postData += String.Format("&SID={0}", SID);

            if (!String.IsNullOrEmpty(Others))
            {
                String otherService = HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, Others));
                postData += String.Format("&Others={0}", otherService);
            }

            postData += String.Format("&scode={0}", scode);
            postData += String.Format("&sname={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, sname)));
            postData += String.Format("&spath={0}", spath);
            postData += String.Format("&pfcode={0}", pfcode);
            postData += String.Format("&mdate={0}", mdate);
            // fsize is sent exactly as the caller formatted it.
            postData += String.Format("&fsize={0}", fsize);

            postData += String.Format("&flag={0}", flag);
            postData += String.Format("&module={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, GetModuleCodeFromModuleType(logMooduleType))));
            postData += String.Format("&logtype={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, ((int)enLogType.logFileMove).ToString())));
            postData += String.Format("&clientip={0}", HttpUtility.UrlEncode(MTXEncoder.Encrypt(enEncodeType.encSEED, IPAddress)));

            if (IsDebugMode)
            {
                postData += "&isDebugMode=true";
            }

            RequestArgs req = new RequestArgs(MetaColInfo);
            req.Request = WebRequest.Create(new Uri(UploadURL)) as HttpWebRequest;
            if (!this.EnableProxy)
                req.Request.Proxy = null;
            req.Request.UserAgent = "MatrixCore3.0 WinHTTP";
            req.Request.Accept = "*/*";

            req.Request.AllowWriteStreamBuffering = false;
            req.Request.Method = "POST";

            req.Request.KeepAlive = false;

            var sp = req.Request.ServicePoint;
            var prop = sp.GetType().GetProperty("HttpBehaviour", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            prop?.SetValue(sp, (byte)0, null);
            req.Request.ServicePoint.Expect100Continue = false; // 2013.08.29

            req.Request.CookieContainer = Cookies;

            req.Tag = tag;
            req.Status.Tag = tag;
            req.Context = this;

            req.Request.ContentType = "application/x-www-form-urlencoded";

            byte[] postBytes = Encoding.UTF8.GetBytes(postData);
            req.Request.ContentLength = postBytes.Length;

            req.RequestStream = req.Request.GetRequestStream();
            req.RequestStream.Write(postBytes, 0, postBytes.Length);
            req.RequestStream.Close();

            WebResponse r = req.Request.GetResponse();
            using (StreamReader v = new StreamReader(r.GetResponseStream()))
            {
                result = v.ReadToEnd();
            }

            return result;
        }

        /// <summary>
        /// file 업로드 처리
        /// </summary>
        /// <param name="folderName">파일 업로드 경로</param>
        /// <param name="fileName">업로드 파일 명</param>
        /// <param name="fileStream">업로드 파일 스트림</param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public IAsyncResult UploadFile(string folderName, string fileName, Stream fileStream, object tag)
        {
            IAsyncResult iar = null;

            try
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.DBG, String.Format("Upload file start {0} {1}", folderName, fileName));

                RequestArgs req = new RequestArgs(MetaColInfo);
                req.Request = WebRequest.Create(new Uri(UploadURL)) as HttpWebRequest;
                if (!this.EnableProxy)
                    req.Request.Proxy = null;
                else
                {
                    WebProxy proxy = this.GetProxyForURL(UploadURL);
                    if (proxy != null)
                        req.Request.Proxy = proxy;
                }
                req.Request.UserAgent = "MatrixCore3.0 WinHTTP";
                req.Request.Accept = "application/x-ms-application, image/jpeg, application/xaml+xml, image/gif, image/pjpeg, application/x-ms-xbap, */*";

                req.Request.Method = "POST";

                var sp = req.Request.ServicePoint;
                var prop = sp.GetType().GetProperty("HttpBehaviour", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                prop?.SetValue(sp, (byte)0, null);
                req.Request.ServicePoint.Expect100Continue = false; // 2013.08.29

                req.Request.CookieContainer = Cookies;

                req.Tag = tag;
                req.Status.Tag = tag;
                req.RequestType = enRequestType.reqUploadFile;
                req.Context = this;

                String boundary = "----------CORE-" + Guid.NewGuid().ToString().ToUpper().Replace("-", "") + "-";

                String boundaryString = boundary + "\r\n";

                // Stored on the instance because BeginUploadFileRequestStream runs later on
                // another thread and reads these fields.
                _boundary = Encoding.UTF8.GetBytes("--" + boundaryString);
                _footer = Encoding.UTF8.GetBytes("--" + boundary + "--\r\n");

                req.Request.ContentType = "multipart/form-data; boundary=" + boundary;

                // The caller's stream must stay open until the callback copies it; the callback
                // closes it.
                req.FileStream = fileStream;
                req.FolerName = folderName;
                req.FileName = fileName;

                // No ContentLength is set and buffering stays at its default, so the body is
                // collected before it is sent.
                iar = req.Request.BeginGetRequestStream(BeginUploadFileRequestStream, req);
            }
            catch (Exception x)
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, x.ToString());
            }
            return iar;
        }

        /// <summary>
        /// Adds up the byte length of the body that BeginUploadFileRequestStream writes, using the
        /// same fields in the same order and the instance boundary and footer. Any change to the
        /// field sequence must be made in both places. fStream.Length must be available, so a
        /// stream without a length throws.
        /// </summary>
        private long GetUploadFileSize(string folderName, String fileName, Stream fStream)
        {
            int upByteSize = 0;

            String headerTemplate = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n";
            String nameHeader = String.Format(headerTemplate, "fpath", folderName);
            byte[] _nameHeader = getStringToByteArray(nameHeader);

            // Each field costs one boundary plus its header block; four fixed fields come before
            // the _postParams entries.
            upByteSize += _boundary.Length;
            upByteSize += _nameHeader.Length;

            nameHeader = String.Format(headerTemplate, "newname", fileName);
            _nameHeader = getStringToByteArray(nameHeader);

            upByteSize += _boundary.Length;
            upByteSize += _nameHeader.Length;

            nameHeader = String.Format(headerTemplate, "flag", "1");
            _nameHeader = getStringToByteArray(nameHeader);

            upByteSize += _boundary.Length;
            upByteSize += _nameHeader.Length;

            nameHeader = String.Format(headerTemplate, "UID", MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode));
            _nameHeader = getStringToByteArray(nameHeader);

            upByteSize += _boundary.Length;
            upByteSize += _nameHeader.Length;

            foreach (KeyValuePair<String, PostParamArg> item in this._postParams)
            {
                nameHeader = String.Format(headerTemplate, item.Value.Name, item.Value.Value);

                _nameHeader = getStringToByteArray(nameHeader);

                upByteSize += _boundary.Length;
                upByteSize += _nameHeader.Length;
            }

            nameHeader = String.Format("Content-Disposition: form-data; name=\"file\"; filename=\"{0}\"\r\n", fileName);

            _nameHeader = getStringToByteArray(nameHeader);

            upByteSize += _boundary.Length;
            upByteSize += _nameHeader.Length;

            nameHeader = "Content-Type: application/octet-stream\r\n";
            _nameHeader = getStringToByteArray(nameHeader);
            upByteSize += _nameHeader.Length;

            // The single CRLF counted here separates the part headers from the content. The CRLF
            // written after the content is not added.
            byte[] nl = Encoding.UTF8.GetBytes("\r\n");
            upByteSize += nl.Length;
            upByteSize += (int)fStream.Length;

            upByteSize += _footer.Length;

            return upByteSize;
        }

        /// <summary>
        /// Builds a complete UploadFile-style body in memory: the fpath, newname, flag 1 and
        /// encrypted UID fields, then _postParams, then the file part with the stream's content, a
        /// CRLF and the footer. It closes fStream after copying. The returned stream is positioned
        /// at its end, so a reader must seek to 0 first.
        /// </summary>
        private Stream makeUploadStream(string folderName, string fileName, Stream fStream, byte[] boundary, byte[] _footer)
        {
            Stream upStream = new MemoryStream();

            String headerTemplate = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n";
            String nameHeader = String.Format(headerTemplate, "fpath", folderName);
            byte[] _nameHeader = getStringToByteArray(nameHeader);

            upStream.Write(boundary, 0, boundary.Length);
            upStream.Write(_nameHeader, 0, _nameHeader.Length);

            nameHeader = String.Format(headerTemplate, "newname", fileName);
            _nameHeader = getStringToByteArray(nameHeader);

            upStream.Write(boundary, 0, boundary.Length);
            upStream.Write(_nameHeader, 0, _nameHeader.Length);

            nameHeader = String.Format(headerTemplate, "flag", "1");
            _nameHeader = getStringToByteArray(nameHeader);

            upStream.Write(boundary, 0, boundary.Length);
            upStream.Write(_nameHeader, 0, _nameHeader.Length);

            nameHeader = String.Format(headerTemplate, "UID", MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode));
            _nameHeader = getStringToByteArray(nameHeader);

            upStream.Write(boundary, 0, boundary.Length);
            upStream.Write(_nameHeader, 0, _nameHeader.Length);

            foreach (KeyValuePair<String, PostParamArg> item in this._postParams)
            {
                nameHeader = String.Format(headerTemplate, item.Value.Name, item.Value.Value);

                _nameHeader = getStringToByteArray(nameHeader);

                upStream.Write(boundary, 0, boundary.Length);
                upStream.Write(_nameHeader, 0, _nameHeader.Length);
            }

            nameHeader = String.Format("Content-Disposition: form-data; name=\"file\"; filename=\"{0}\"\r\n", fileName);

            _nameHeader = getStringToByteArray(nameHeader);

            upStream.Write(boundary, 0, boundary.Length);
            upStream.Write(_nameHeader, 0, _nameHeader.Length);

            nameHeader = "Content-Type: application/octet-stream\r\n";
            _nameHeader = getStringToByteArray(nameHeader);
            upStream.Write(_nameHeader, 0, _nameHeader.Length);

            byte[] nl = Encoding.UTF8.GetBytes("\r\n");
            upStream.Write(nl, 0, nl.Length);

            byte[] data = new byte[1024];

            // Rewinds to the start whatever the stream's current position, so a stream that cannot
            // seek throws here.
            fStream.Seek(0, SeekOrigin.Begin);
            while (true)
            {
                int readCount = fStream.Read(data, 0, 1024);
                if (readCount < 1)
                    break;
                upStream.Write(data, 0, readCount);
            }

            // Closing here ends the caller's stream; setting the parameter to null affects only
            // this method.
            fStream.Flush();
            fStream.Close();
            fStream = null;

            upStream.Write(nl, 0, nl.Length);
            upStream.Write(_footer, 0, _footer.Length);

            return upStream;
        }

        /// <summary>
        /// Same field sequence as the five-argument version, but it stops after the file-part
        /// headers and the blank line. The content, final CRLF and footer are left to the caller,
        /// and the returned stream is positioned at its end.
        /// </summary>
        private Stream makeUploadStream(string folderName, string fileName, byte[] boundary)
        {
            Stream upStream = new MemoryStream();

            String headerTemplate = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n";
            String nameHeader = String.Format(headerTemplate, "fpath", folderName);
            byte[] _nameHeader = getStringToByteArray(nameHeader);

            upStream.Write(boundary, 0, boundary.Length);
            upStream.Write(_nameHeader, 0, _nameHeader.Length);

            nameHeader = String.Format(headerTemplate, "newname", fileName);
            _nameHeader = getStringToByteArray(nameHeader);

            upStream.Write(boundary, 0, boundary.Length);
            upStream.Write(_nameHeader, 0, _nameHeader.Length);

            nameHeader = String.Format(headerTemplate, "flag", "1");
            _nameHeader = getStringToByteArray(nameHeader);

            upStream.Write(boundary, 0, boundary.Length);
            upStream.Write(_nameHeader, 0, _nameHeader.Length);

            nameHeader = String.Format(headerTemplate, "UID", MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode));
            _nameHeader = getStringToByteArray(nameHeader);

            upStream.Write(boundary, 0, boundary.Length);
            upStream.Write(_nameHeader, 0, _nameHeader.Length);

            foreach (KeyValuePair<String, PostParamArg> item in this._postParams)
            {
                nameHeader = String.Format(headerTemplate, item.Value.Name, item.Value.Value);

                _nameHeader = getStringToByteArray(nameHeader);

                upStream.Write(boundary, 0, boundary.Length);
                upStream.Write(_nameHeader, 0, _nameHeader.Length);
            }

            nameHeader = String.Format("Content-Disposition: form-data; name=\"file\"; filename=\"{0}\"\r\n", fileName);
            
            _nameHeader = getStringToByteArray(nameHeader);

            upStream.Write(boundary, 0, boundary.Length);
            upStream.Write(_nameHeader, 0, _nameHeader.Length);

            nameHeader = "Content-Type: application/octet-stream\r\n";
            _nameHeader = getStringToByteArray(nameHeader);
            upStream.Write(_nameHeader, 0, _nameHeader.Length);

            byte[] nl = Encoding.UTF8.GetBytes("\r\n");
            upStream.Write(nl, 0, nl.Length);

            return upStream;
        }

        /// <summary>
        /// Header block for GetUploadRequest: spath, encrypted sname and encrypted UID fields, then
        /// _postParams, then the file-part headers and a blank line. Unlike makeUploadStream it has
        /// no fixed fpath, newname or flag fields; flag comes from _postParams.
        /// </summary>
        private Stream makeShareUploadStream(string folderName, string fileName, byte[] boundary)
        {
            Stream upStream = new MemoryStream();

            String headerTemplate = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n";
            String nameHeader = String.Format(headerTemplate, "spath", folderName);
            byte[] _nameHeader = getStringToByteArray(nameHeader);

            upStream.Write(boundary, 0, boundary.Length);
            upStream.Write(_nameHeader, 0, _nameHeader.Length);

            // The real file name travels encrypted in sname, independent of the name written in
            // the file part header.
            nameHeader = String.Format(headerTemplate, "sname", MTXEncoder.Encrypt(enEncodeType.encSEED, fileName));
            _nameHeader = getStringToByteArray(nameHeader);

            upStream.Write(boundary, 0, boundary.Length);
            upStream.Write(_nameHeader, 0, _nameHeader.Length);

            nameHeader = String.Format(headerTemplate, "UID", MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode));
            _nameHeader = getStringToByteArray(nameHeader);

            upStream.Write(boundary, 0, boundary.Length);
            upStream.Write(_nameHeader, 0, _nameHeader.Length);

            foreach (KeyValuePair<String, PostParamArg> item in this._postParams)
            {
                nameHeader = String.Format(headerTemplate, item.Value.Name, item.Value.Value);

                _nameHeader = getStringToByteArray(nameHeader);

                upStream.Write(boundary, 0, boundary.Length);
                upStream.Write(_nameHeader, 0, _nameHeader.Length);

                // A flag of 2 replaces the part's file name with a key from
                // MTXEncoder.GetUniqueKey with UP, plus .zip. The file part is written after the
                // loop, so the rename applies wherever flag sits in the dictionary.
                if (item.Key == "flag" && item.Value.Value == "2") //2013.08.19 엑셀 다운로드 서버에서 파일명 URLEncoding보다 Encription  처리를 했으므로, 이를 위해 추가
                    fileName = MTXEncoder.GetUniqueKey("UP") + ".zip";
            }

            nameHeader = String.Format("Content-Disposition: form-data; name=\"file\"; filename=\"{0}\"\r\n", fileName);

            _nameHeader = getStringToByteArray(nameHeader);

            upStream.Write(boundary, 0, boundary.Length);
            upStream.Write(_nameHeader, 0, _nameHeader.Length);

            nameHeader = "Content-Type: application/octet-stream\r\n";
            _nameHeader = getStringToByteArray(nameHeader);
            upStream.Write(_nameHeader, 0, _nameHeader.Length);

            byte[] nl = Encoding.UTF8.GetBytes("\r\n");
            upStream.Write(nl, 0, nl.Length);

            return upStream;
        }

        /// <summary>
        /// Encodes as plain UTF-8; GetBytes adds no byte order mark, so the header bytes match the
        /// boundary bytes made with Encoding.UTF8.
        /// </summary>
        private byte[] getStringToByteArray(String str)
        {
            UTF8Encoding UTF8 = new UTF8Encoding();

            return UTF8.GetBytes(str);
        }

        #region Upload File Operation.

        /// <summary>
        /// Request-stream callback for UploadFile. It writes the same parts as makeUploadStream
        /// straight to the network stream, copies the caller's file in 1 KB chunks, closes it, adds
        /// a CRLF and the instance footer, and waits for the reply in BeginUploadFileGetResponse.
        /// Any failure records errUploadFail and completes the request at once.
        /// </summary>
        private void BeginUploadFileRequestStream(IAsyncResult asyncResult)
        {
            RequestArgs req = asyncResult.AsyncState as RequestArgs;
            try
            {
                Stream postStream = req.Request.EndGetRequestStream(asyncResult);

                String headerTemplate = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n";
                String nameHeader = String.Format(headerTemplate, "fpath", req.FolerName);
                byte[] _nameHeader = getStringToByteArray(nameHeader);

                // Every field block is a boundary line followed by its Content-Disposition header,
                // blank line, value and CRLF.
                postStream.Write(_boundary, 0, _boundary.Length);
                postStream.Write(_nameHeader, 0, _nameHeader.Length);

                nameHeader = String.Format(headerTemplate, "newname", req.FileName);
                _nameHeader = getStringToByteArray(nameHeader);

                postStream.Write(_boundary, 0, _boundary.Length);
                postStream.Write(_nameHeader, 0, _nameHeader.Length);

                nameHeader = String.Format(headerTemplate, "flag", "1");
                _nameHeader = getStringToByteArray(nameHeader);

                postStream.Write(_boundary, 0, _boundary.Length);
                postStream.Write(_nameHeader, 0, _nameHeader.Length);

                nameHeader = String.Format(headerTemplate, "UID", MTXEncoder.Encrypt(enEncodeType.encSEED, UserCode));
                _nameHeader = getStringToByteArray(nameHeader);

                postStream.Write(_boundary, 0, _boundary.Length);
                postStream.Write(_nameHeader, 0, _nameHeader.Length);

                foreach (KeyValuePair<String, PostParamArg> item in this._postParams)
                {
                    nameHeader = String.Format(headerTemplate, item.Value.Name, item.Value.Value);

                    _nameHeader = getStringToByteArray(nameHeader);

                    postStream.Write(_boundary, 0, _boundary.Length);
                    postStream.Write(_nameHeader, 0, _nameHeader.Length);
                }

                nameHeader = String.Format("Content-Disposition: form-data; name=\"file\"; filename=\"{0}\"\r\n", req.FileName);

                _nameHeader = getStringToByteArray(nameHeader);

                postStream.Write(_boundary, 0, _boundary.Length);
                postStream.Write(_nameHeader, 0, _nameHeader.Length);

                nameHeader = "Content-Type: application/octet-stream\r\n";
                _nameHeader = getStringToByteArray(nameHeader);
                postStream.Write(_nameHeader, 0, _nameHeader.Length);

                byte[] nl = Encoding.UTF8.GetBytes("\r\n");
                postStream.Write(nl, 0, nl.Length);
                byte[] data = new byte[1024];

                // Rewinds before copying, so the whole stream is sent even if the caller left it
                // at its end; a stream that cannot seek throws into the catch below.
                req.FileStream.Seek(0, SeekOrigin.Begin);
                while (true)
                {
                    int readCount = req.FileStream.Read(data, 0, 1024);
                    if (readCount < 1)
                        break;
                    postStream.Write(data, 0, readCount);
                }
                // The caller's stream is closed and released here, so the caller cannot reuse it
                // after UploadFile.
                req.FileStream.Flush();
                req.FileStream.Close();
                req.FileStream = null;

                // CRLF ends the content, and the footer with a trailing double dash ends the
                // multipart body.
                postStream.Write(nl, 0, nl.Length);
                postStream.Write(_footer, 0, _footer.Length);
                // Closing the request stream completes the upload body before the response is
                // requested.
                postStream.Close();

                IAsyncResult iar = req.Request.BeginGetResponse(new AsyncCallback(BeginUploadFileGetResponse), req);
            }
            catch (Exception x)
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, x.ToString());
                req.Status.Code = enErrorCode.errUploadFail;
                req.Status.ErrorMessage = x.Message;
                OnExecuteCompleted(this, req);
            }
        }

        /// <summary>
        /// Completion-style callback that only captures the open request stream as UploadStream and
        /// raises ExecuteCompleted at once, leaving the handler to write the body.
        /// </summary>
        private void GetUploadFileRequestStream(IAsyncResult asyncResult)
        {
            RequestArgs req = asyncResult.AsyncState as RequestArgs;
            try
            {
                req.UploadStream = req.Request.EndGetRequestStream(asyncResult);
                OnExecuteCompleted(this, req);
            }
            catch (Exception x)
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, x.ToString());
                req.Status.Code = enErrorCode.errUploadFail;
                req.Status.ErrorMessage = x.Message;
                OnExecuteCompleted(this, req);
            }

        }

        private void BeginUploadFileGetResponse(IAsyncResult asyncResult)
        {
            // The placeholder gives the catch blocks an object to write into if reading AsyncState
            // throws.
            RequestArgs req = new RequestArgs(MetaColInfo);
            try
            {

                req = asyncResult.AsyncState as RequestArgs;

                HttpWebResponse response = (HttpWebResponse)req.Request.EndGetResponse(asyncResult);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new MTXException(enErrorCode.errHttpReceiveResponse, response.StatusCode.ToString());
                }

                Stream dataStream = response.GetResponseStream();

                StreamReader sr = new StreamReader(dataStream);

                String requestResult = sr.ReadToEnd().Trim();
                if (requestResult.IndexOf("<@s@>0") < 0)
                {
                    req.Status.Code = enErrorCode.errUploadFail;
                    if (requestResult.StartsWith("<@e@>"))
                    {
                        req.Status.Code = enErrorCode.errUploadFail;
                        req.Status.ErrorMessage = requestResult.Substring("<@e@>".Length, requestResult.Length - "<@e@>".Length);
                    }
                    else
                    {
                        req.Status.ErrorMessage = requestResult;
                    }
                }
                else
                {
                    // Skips the marker and the character after it, so <@s@>0abc yields abc; the
                    // value is copied to the owning instance.
                    req.ResponseData = requestResult.Substring("<@s@>".Length + 1);
                    req.Context.ResponseData = req.ResponseData;
                }

                response.Close();
            }
            catch (MTXException x)
            {
                req.Status.Code = x.ErrorCode;
                req.Status.ErrorMessage = x.Message;
            }
            catch (Exception x)
            {
                req.Status.Code = enErrorCode.errHttpReadData;
                req.Status.ErrorMessage = x.ToString();
            }

            OnExecuteCompleted(this, req);
        }

        #endregion

        /// <summary>
        /// Only resets the static allDone event. It neither closes nor cancels requests, and
        /// because the event is static, every instance sees the reset.
        /// </summary>
        public void Close()
        {
            allDone.Reset();
        }

        #region Asynchronous Methods

        /// <summary>
        /// Writes the stop body and asks for the response. Errors are only logged, because stop
        /// posts are not tracked and have no completion event.
        /// </summary>
        public virtual void CancelRequestReady(IAsyncResult asyncResult)
        {
            try
            {
                RequestArgs req = asyncResult.AsyncState as RequestArgs;

                Stream postStream = req.Request.EndGetRequestStream(asyncResult);
                StreamWriter writer = new StreamWriter(postStream);
                writer.Write(req.PostData);
                writer.Flush();
                writer.Close();

                IAsyncResult iar = req.Request.BeginGetResponse(new AsyncCallback(CancelResponseReady), req);
            }
            catch (Exception x)
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, x.ToString());
            }
        }

        public virtual void CancelResponseReady(IAsyncResult asyncResult)
        {
        }

        /// <summary>
        /// Writes PostData as UTF-8 through a StreamWriter, stamps RequestStartTime if it is unset,
        /// and starts the response with ResponseReady. A failure records errHttpOpenRequestFail and
        /// still completes the request, so its handler runs.
        /// </summary>
        public virtual void RequestReady(IAsyncResult asyncResult)
        {
            RequestArgs req = null;
            try
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, "RequestReady start");
                req = asyncResult.AsyncState as RequestArgs;

                Stream postStream = req.Request.EndGetRequestStream(asyncResult);
                StreamWriter writer = new StreamWriter(postStream);
                writer.Write(req.PostData);

                writer.Flush();
                // Closing the writer also closes the request stream, which completes the body
                // before the response is requested.
                writer.Close();

                // DateTime.MinValue marks an unset start, so an earlier stamp on a reused
                // RequestArgs is kept.
                if (req.Status.RequestStartTime == DateTime.MinValue)
                    req.Status.RequestStartTime = DateTime.Now;

                IAsyncResult iar = req.Request.BeginGetResponse(new AsyncCallback(ResponseReady), req);
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, "RequestReady end");
            }
            catch (Exception x)
            {
                MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, x.ToString());
                req.Status.Code = enErrorCode.errHttpOpenRequestFail;
                req.Status.ErrorMessage = x.ToString();
                OnExecuteCompleted(this, req);
            }
        }

        /// <summary>
        /// Reads the whole response as text into ResponseData, then completes the request. Non-OK
        /// status, WebException, SecurityException and other errors each map to a status code and
        /// message, and OnExecuteCompleted runs in every case.
        /// </summary>
        public virtual void ResponseReady(IAsyncResult asyncResult)
        {
            RequestArgs req = null;

            try
            {
                req = asyncResult.AsyncState as RequestArgs;

                HttpWebResponse response = (HttpWebResponse)req.Request.EndGetResponse(asyncResult);

                // EndGetResponse throws WebException for error statuses, so this check catches
                // success codes other than 200, such as 204.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new MTXException(enErrorCode.errHttpReceiveResponse, response.StatusCode.ToString());
                }

                StreamReader sr = new StreamReader(response.GetResponseStream());
                req.ResponseData = sr.ReadToEnd();

                response.Close();
            }
            catch (MTXException x)
            {
                req.Status.Code = x.ErrorCode;
                req.Status.ErrorMessage = x.Message;
            }
            catch (WebException x)
            {
                req.Status.Code = enErrorCode.errHttpReadData;
                // Connection and HTTP errors get a fixed text prefix followed by the exception
                // message.
                req.Status.ErrorMessage = "Server 연결 오류 !! \n" + x.Message;
            }
            catch (SecurityException x)
            {
                // Security exceptions get a fixed text about access policy files followed by the
                // exception message.
                req.Status.Code = enErrorCode.errHttpReadData;
                req.Status.ErrorMessage = "보안 오류 !! \n아래의 권한 설정 파일을 확인 바랍니다. \n   http://yourdomain:port/clientaccesspolicy.xml \n   http://yourdomain:port/crossdomain.xml \n" + x.Message;
            }
            catch (Exception x)
            {
                req.Status.Code = enErrorCode.errHttpReadData;
                req.Status.ErrorMessage = x.ToString();
            }

            OnExecuteCompleted(this, req);
        }

        #endregion

        /// <summary>
        /// Asks WinHTTP which proxy serves url, using ProxyURL as the auto-config script location.
        /// It returns a WebProxy built from the reported proxy string, or null when the lookup
        /// fails or throws.
        /// </summary>
        public WebProxy GetProxyForURL(string url)
        {
            WebProxy proxy = null;

            string output = "";

            try
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, String.Format("GetProxyForURL start {0}", url));

                // Opens a short-lived WinHTTP session for this one lookup and closes it right
                // after the query.
                IntPtr hSession = WinAPI.WinHttpOpen("User", 0, IntPtr.Zero, IntPtr.Zero, 0);

                WinAPI.WINHTTP_AUTOPROXY_OPTIONS autoProxyOption = new WinAPI.WINHTTP_AUTOPROXY_OPTIONS();
                WinAPI.WINHTTP_PROXY_INFO proxyInfo = new WinAPI.WINHTTP_PROXY_INFO();

                autoProxyOption.dwFlags = 2;            // auto config url
                autoProxyOption.dwAutoDetectFlags = 3;  // DHCP | DNS
                // A null ProxyURL passes no script location; the lookup then reports failure and
                // no proxy is returned.
                autoProxyOption.lpszAutoConfigUrl = ProxyURL;

                bool bReturn = WinAPI.WinHttpGetProxyForUrl(hSession, url, ref autoProxyOption, ref proxyInfo);

                WinAPI.WinHttpCloseHandle(hSession);

                // Only a successful lookup creates a WebProxy; callers keep the request's current
                // proxy when null comes back.
                if (bReturn)
                {
                    output = proxyInfo.lpszProxy;
                    proxy = new WebProxy(output);
                }

                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DBG, String.Format("GetProxyForURL {0} -> {1}", url, output));
            }
            catch (Exception x)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, x.ToString());
            }

            return proxy;
        }

        /// <summary>
        /// Repository DB의 종류를 구하는 프로시저의 공통버전
        /// </summary>
        /// <returns></returns>
        public enDBType GetRepositoryDBInfo()
        {
            enDBType result = enDBType.DBOracle;
            if(DatabaseType == enDBType.DBNONE)
            {
                try
                {
                    using (AutoResetEvent evt = new AutoResetEvent(false))
                    {
                        //Repository DataBase Type을 가져오는 처리를 만든다.
                        EventHandler<RequestArgs> handler = (object s, RequestArgs e) =>
                        {
                            // Only an error-free reply with a table updates the cache. With
                            // several rows the last one wins, and a missing or empty PRODUCT_NO
                            // yields the default 1, cast to enDBType.
                            if (e.Status.Code == enErrorCode.errNone)
                            {
                                if (e.DataTable != null)
                                {
                                    foreach (DataRow row in e.DataTable.Rows)
                                    {
                                        DatabaseType = (enDBType)GetFieldValue(row, "PRODUCT_NO", 1);
                                        result = DatabaseType;
                                    }
                                }
                            }

                            // Set on every path, so a failed reply ends the wait early instead of
                            // letting it run the full 5 seconds.
                            evt.Set();
                        };
                        ExecuteCompleted += handler;

                        // Passes this instance as the tag and MTXRPTY as arg1; ReservedSQLHelper
                        // supplies the R300 SQL.
                        ExecuteService("R300", this, this.RepositoryDBType, "MTXRPTY");
                        // After 5000 ms without a reply the wait ends quietly. The handler is then
                        // removed, so a late reply no longer updates the cache.
                        evt.WaitOne(5000);
                        ExecuteCompleted -= handler;
                    }
                }
                catch (Exception x)
                {
                    MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, x.ToString());
                }
            }
            else
            {
                result = DatabaseType;
            }
            return result;
        }

        /// <summary>
        /// Maps module types to the codes sent in module fields and repository logs. Some types
        /// share a code: modCustom and modMatrixExplorer give NN, and modReportDesigner and
        /// modbelveLia give D0. An unmapped type gives Unknown.
        /// </summary>
        protected static string GetModuleCodeFromModuleType(enModuleType moduleType)
        {
            string output = "";

            switch (moduleType)
            {
                case enModuleType.modCustom:
                    output = "NN";
                    break;
                case enModuleType.modReportDesigner:
                    output = "D0";
                    break;
                case enModuleType.modReportViewer: 
                    output = "V0";
                    break;
                case enModuleType.modRepositoryAdmin:
                    output = "A0";
                    break;
                case enModuleType.modMetaDesigner:
                    output = "M0";
                    break;
                case enModuleType.modMetaViewer:
                    output = "MV";
                    break;
                case enModuleType.modSchemaAdmin:
                    output = "MM";
                    break;
                case enModuleType.modMatrixExplorer:
                    output = "NN";
                    break;
                case enModuleType.modControlSheet:
                    output = "C0";
                    break;
                case enModuleType.modWebDesigner:
                    output = "MW";
                    break;
                case enModuleType.modRefreshComponent:
                    output = "R0";
                    break;
                case enModuleType.modMobile:
                    output = "B0";
                    break;
                case enModuleType.modbelveLia:
                    output = "D0";
                    break;
                case enModuleType.modiSHARE:
                    output = "SH";
                    break;
                default:
                    output = "Unknown";
                    break;
            }

            return output;
        }

        /// <summary>
        /// Returns the first IPv4 address in the host's DNS entry, skipping IPv6 ones. It returns
        /// an empty string when there is none or the lookup throws.
        /// </summary>
        public string LocalIPAddress()
        {

            IPHostEntry host;
            string localIP = "";

            try
            {
                string strHostName = Dns.GetHostName();

                if (!string.IsNullOrEmpty(strHostName))
                {
                    // Resolves the host name again rather than reusing strHostName; both calls
                    // return the local machine name.
                    host = Dns.GetHostEntry(Dns.GetHostName());

                    foreach (IPAddress ip in host.AddressList)
                    {
                        if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        {
                            localIP = ip.ToString();
                            break;
                        }

                    }
                }
            }
            catch (Exception x) 
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, x.ToString());                
            }

            return localIP;
        }

        /// <summary>
        /// Returns the column text. nullValue is used only when the indexer returns a C# null,
        /// which DataRow does not do for database nulls: it returns DBNull, whose text is empty. A
        /// missing column throws inside the try and yields an empty string, not nullValue.
        /// </summary>
        public static string GetFieldValue(DataRow row, string fieldName, string nullValue = "")
        {
            string result = "";

            try
            {
                if (row[fieldName] == null)
                    result = nullValue;
                else
                    result = row[fieldName].ToString();
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Empty text, a missing column or a non-numeric value all return defaultValue. Example: 42
        /// gives 42, while 4.2 fails Convert.ToInt32 and gives the default.
        /// </summary>
        public static int GetFieldValue(DataRow row, string fieldName, int defaultValue = 0)
        {
            int result = defaultValue;
            try
            {
                if (!String.IsNullOrEmpty(row[fieldName].ToString()))
                    result = Convert.ToInt32(row[fieldName].ToString());
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Same rules as the int overload, with the 64-bit range; text too large for a long also
        /// returns defaultValue.
        /// </summary>
        public static long GetFieldValue(DataRow row, string fieldName, Int64 defaultValue = 0)
        {
            long result = defaultValue;
            try
            {
                if (!String.IsNullOrEmpty(row[fieldName].ToString()))
                    result = Convert.ToInt64(row[fieldName].ToString());
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Parses with Convert.ToDateTime, which follows the current culture's date format, so the
        /// same text can parse differently on machines with other culture settings. Unparsable text
        /// returns defaultValue.
        /// </summary>
        public static DateTime GetFieldValue(DataRow row, string fieldName, DateTime defaultValue)
        {
            var result = defaultValue;
            try
            {
                if (!String.IsNullOrEmpty(row[fieldName].ToString()))
                    result = Convert.ToDateTime(row[fieldName].ToString());
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Opens a separate connection from DataSourceFactory for ServerURL, runs sqlText with
        /// MaxRecord 1 and waits up to 5 seconds. It returns true only when an error-free reply
        /// with at least one row arrives in time.
        /// </summary>
        public bool IsExistRecord(string dbmsCode, string sqlText)
        {
            bool result = false;
            using (AutoResetEvent evt = new AutoResetEvent(false))
            {
                DataSourceBase conn = null;
                try
                {
                    conn = DataSourceFactory.getConnection(this.ServerURL);
                    conn.UserCode = this.UserCode;
                    // Open runs on the new connection with the same URL; once the shared cookie
                    // container exists, it skips the login.
                    conn.Open(this.ServerURL);

                    // Set after Open, so only the query below carries isDebugMode=true.
                    conn.IsDebugMode = true;

                    conn.ExecuteCompleted += (object s, RequestArgs e) =>
                    {
                        try
                        {
                            if (e.Status.Code != enErrorCode.errNone) throw new Exception(e.Status.ErrorMessage);
                            if (0 < e.DataTable.Rows.Count) result = true;
                        }
                        catch (Exception x)
                        {
                            MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, x.ToString());
                        }
                        finally
                        {
                            evt.Set();
                        }
                    };

                    // With the int literal 1 and no cache option, this resolves to the
                    // cache-option Execute, so MaxRecord is 1 and caNone and DBOracle apply.
                    conn.Execute(dbmsCode, sqlText, this, 1);

                    // On timeout, result stays false and the method returns without waiting any
                    // longer.
                    evt.WaitOne(5000);
                }
                catch (Exception x)
                {
                    MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.ERR, x.ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// 비동기 방식의 호출결과가 필요한 코딩 방식
        /// </summary>
        public DataTable GetDataTable(string dbmsCode, string sqlText, int timeout = 5000)
        {
            using (AutoResetEvent evt = new AutoResetEvent(false))
            {
                DataTable result = null;
                // Takes whichever completion this instance raises first and signals the wait on
                // every path, even if reading the table throws.
                EventHandler<RequestArgs> handler = (object s, RequestArgs e) =>
                {
                    try
                    {
                        result = e.DataTable;
                    }
                    catch (Exception) { }
                    finally
                    {
                        evt.Set();
                    }
                };
                this.ExecuteCompleted += handler;

                // Resolves to the cache-option Execute with a null tag, MaxRecord 0 and the
                // default caNone and DBOracle.
                this.Execute(dbmsCode, sqlText, null, 0);
                // The handler is removed right after the wait, whether it ended by signal or
                // timeout, so later completions do not touch result.
                evt.WaitOne(timeout);
                this.ExecuteCompleted -= handler;

                return result;
            }
        }

        #endregion

    }
}
