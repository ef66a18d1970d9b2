// The native MATRIX core client's Connection coclass, written as a managed class (COM activation of the
// native DLL is not possible here): it speaks the server protocol through IXRIRIA.ZENRELIO.Core's
// DataSourceBase and raises OnExecuteComplete with the reply (an ADODB Recordset, the DML answer, or the
// error text with a non-zero wParam) for each request in the order sent, as the native client does: on the thread that
// opened the connection, while it pumps its messages (Application.DoEvents, WaitForResponse).
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Core = IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;

namespace MatrixCoreLib
{
    public interface IConnection
    {
        event _IConnectionEvents_OnExecuteCompleteEventHandler OnExecuteComplete;
        event _IConnectionEvents_OnStatusChangeEventHandler OnStatusChange;
        bool Opened { get; }
        RepositoryProperty RepositoryProperty { get; }
        bool DisplayAlert { get; set; }
        bool IsDebugMode { get; set; }
        int DebugLevel { get; set; }
        string LogfilePath { get; set; }
        int Open(string Server);
        int Login(string userID, string password, enModuleType moduleType, enEncodeType encodeType, object tag, bool async);
        int Connect(string connectionCode, object tag);
        int Execute(string connectionCode, string sqlText, object tag, int maxRecordCount = 0);
        int ExecuteService(string serviceCode, object tag, string arg1 = "", string arg2 = "", string arg3 = "", string arg4 = "", string arg5 = "", string arg6 = "", string arg7 = "", string arg8 = "", string arg9 = "");
        int ExecuteDML(string connectionCode, string sqlText, object tag, enResponseType responseType);
        int SendRepositoryLog(enModuleType moduleType, enLogType logType, string logAttribute1 = "", string logAttribute2 = "", string logAttribute3 = "");
        int LogWrite(enModuleType moduleType, string logText, int DebugLevel = 1);
        string GetUniqueKey(string prefix);
        stErrorInfo GetLastError();
        void WaitForResponse();
        int Cancel(int serviceCode, bool wait);
        int CancelAll();
        void Close();
        string GetLastErrorMessage();
        object GetLastRecordset();
        int UploadFile(string uploadURL, string fileName, string newName, string folderName, int flag);
        int DownloadFile(string downloadURL, string fileName, int flag);
    }

    public interface IRepositoryProperty
    {
        enDBType DBType { get; }
        string UploadURL { get; }
        string DownloadURL { get; }
    }

    public class ConnectionClass : Connection
    {
        /// <summary>What travels as the Core request's tag: the caller's tag and the kind of request.</summary>
        class Request
        {
            public enRequestType Type;
            public object Tag;
            public Stream File;
            /// <summary>Set when the reply has come: the handler's arguments wait until the requests sent before it are raised.</summary>
            public Action Reply;
        }

        class Repository : RepositoryProperty
        {
            public enDBType DBType { get; set; }
            public string UploadURL { get; set; }
            public string DownloadURL { get; set; }
        }

        [ThreadStatic]
        static bool raising;
        static int uniqueKey;

        readonly object sync = new object();
        readonly ManualResetEvent idle = new ManualResetEvent(true);
        DataSourceBase source;
        Control owner;
        Thread ownerThread;
        int running;
        /// <summary>The requests not raised yet, in the order they were sent.</summary>
        readonly System.Collections.Generic.List<Request> sent = new System.Collections.Generic.List<Request>();
        stErrorInfo lastError;
        object lastRecordset;

        public event _IConnectionEvents_OnExecuteCompleteEventHandler OnExecuteComplete;
        public event _IConnectionEvents_OnStatusChangeEventHandler OnStatusChange;

        public bool DisplayAlert { get; set; }
        public bool IsDebugMode { get; set; }
        public int DebugLevel { get; set; }
        public string LogfilePath { get; set; }

        public bool Opened
        {
            get { return source != null && source.Opened; }
        }

        public RepositoryProperty RepositoryProperty
        {
            get
            {
                // The file servlets sit beside the query servlet the connection was opened on.
                string servlets = source == null ? "" : source.ServerURL.Substring(0, source.ServerURL.LastIndexOf('/') + 1);
                return new Repository { DBType = source == null ? enDBType.DBNONE : (enDBType)(int)(source.RepositoryInfo != null ? source.RepositoryInfo.DBType : source.RepositoryDBType), UploadURL = servlets + "Upload.maf", DownloadURL = servlets + "Download.maf" };
            }
        }

        /// <summary>Opens the server (its session login when this process has none yet) and waits for it.</summary>
        public int Open(string Server)
        {
            lastError = new stErrorInfo();
            ownerThread = Thread.CurrentThread;
            owner = new Control();
            owner.CreateControl();
            source = DataSourceFactory.getConnection(Server);
            source.IsDebugMode = IsDebugMode;
            source.ExecuteCompleted += Source_ExecuteCompleted;
            using (var session = new ManualResetEvent(DataSourceBase.Cookies != null))
            {
                source.GetSessionComplete += (s, e) => session.Set();
                Unbound(() => source.Open(Server));
                if (!session.WaitOne(30000))
                    return Fail(enErrorCode.errHttpSessionInitFail, "No session from " + Server);
            }
            Unbound(() => source.RepositoryDBType = source.GetRepositoryDBInfo());
            return 0;
        }

        /// <summary>
        /// The server knows the user by the UID of each post: the login is logged in the repository and
        /// completes with OnExecuteComplete(reqLogin).
        /// </summary>
        public int Login(string userID, string password, enModuleType moduleType, enEncodeType encodeType, object tag, bool async)
        {
            if (!Opened)
                return Fail(enErrorCode.errServerNotOpened, "The server is not opened.");
            source.UserCode = userID;
            SendRepositoryLog(moduleType, enLogType.logLogin, userID);
            return Send(enRequestType.reqLogin, tag, request => ThreadPool.QueueUserWorkItem(_ => Complete(request, 0, null)));
        }

        /// <summary>The server opens the DBMS of a connection code with each request: nothing to send.</summary>
        public int Connect(string connectionCode, object tag)
        {
            return Opened ? 0 : Fail(enErrorCode.errServerNotOpened, "The server is not opened.");
        }

        public int Execute(string connectionCode, string sqlText, object tag, int maxRecordCount = 0)
        {
            return Send(enRequestType.reqExecute, tag, request => source.Execute(connectionCode, sqlText, request, maxRecordCount));
        }

        public int Execute(string connectionCode, string sqlText, object tag, enQueryModeConstants queryMode)
        {
            return Execute(connectionCode, sqlText, tag, 0);
        }

        /// <summary>
        /// A numbered service: the repository's reserved SQL (Rxxx), the server's catalogue services (Sxxx), or
        /// a server service (#xxx) posted with its SID: the connection code (arg1), SQL text (arg2, encrypted
        /// as Execute sends it) and two attributes (arg3, arg4), answered as a DML post is.
        /// </summary>
        public int ExecuteService(string serviceCode, object tag, string arg1 = "", string arg2 = "", string arg3 = "", string arg4 = "", string arg5 = "", string arg6 = "", string arg7 = "", string arg8 = "", string arg9 = "")
        {
            if (serviceCode.StartsWith("#"))
                return Send(enRequestType.reqExecuteService, tag, request => source.BeginPost(source.ServerURL,
                    string.Format("SID={0}&Connection={1}&UID={2}&sqlText={3}&attr2={4}&attr3={5}&hashcode={6}", Uri.EscapeDataString(serviceCode), Uri.EscapeDataString(arg1),
                        Uri.EscapeDataString(Core.Data.MTXEncoder.Encrypt(Core.Data.enEncodeType.encSEED, source.UserCode)), Uri.EscapeDataString(Core.Data.MTXEncoder.Encrypt(Core.Data.enEncodeType.encSEED, arg2)),
                        Uri.EscapeDataString(arg3), Uri.EscapeDataString(arg4), Guid.NewGuid().ToString("N")),
                    Core.enRequestType.reqExecuteDML, request));
            return Send(enRequestType.reqExecuteService, tag, request => source.ExecuteService(serviceCode, request, source.RepositoryDBType, arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8, arg9));
        }

        public int ExecuteDML(string connectionCode, string sqlText, object tag, enResponseType responseType)
        {
            return Send(enRequestType.reqExecuteDML, tag, request => source.ExecuteDML(connectionCode, sqlText, request));
        }

        public int SendRepositoryLog(enModuleType moduleType, enLogType logType, string logAttribute1 = "", string logAttribute2 = "", string logAttribute3 = "")
        {
            if (!Opened)
                return Fail(enErrorCode.errServerNotOpened, "The server is not opened.");
            Unbound(() => source.SendRepositoryLog((Core.enModuleType)(int)moduleType, (Core.enLogType)(int)logType, logAttribute1 ?? "", logAttribute2 ?? "", logAttribute3 ?? ""));
            return 0;
        }

        /// <summary>Appends the text to the log file (LogfilePath) when its level is within DebugLevel.</summary>
        public int LogWrite(enModuleType moduleType, string logText, int DebugLevel = 1)
        {
            if (string.IsNullOrEmpty(LogfilePath) || DebugLevel > this.DebugLevel)
                return 0;
            lock (sync)
                File.AppendAllText(LogfilePath, string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}{3}", DateTime.Now, moduleType, logText, Environment.NewLine));
            return 0;
        }

        public int LogWrite(enModuleType moduleType, string logText, Enum level)
        {
            return LogWrite(moduleType, logText, 1);
        }

        public string GetUniqueKey(string prefix)
        {
            return string.Format("{0}{1:yyyyMMddHHmmss}{2:D6}", prefix, DateTime.Now, Interlocked.Increment(ref uniqueKey));
        }

        public stErrorInfo GetLastError()
        {
            return lastError;
        }

        /// <summary>Waits until every request sent has been answered and its OnExecuteComplete handled.</summary>
        public void WaitForResponse()
        {
            if (raising)
                return;
            if (Thread.CurrentThread != ownerThread)
                idle.WaitOne();
            else
                while (!idle.WaitOne(10))
                    Application.DoEvents();
        }

        public int Cancel(int serviceCode, bool wait)
        {
            return CancelAll();
        }

        public int CancelAll()
        {
            if (source != null)
                source.Cancel();
            return 0;
        }

        public void Close()
        {
            if (source == null)
                return;
            source.Close();
            source.Opened = false;
        }

        public string GetLastErrorMessage()
        {
            return lastError.ErrorMessage ?? "";
        }

        /// <summary>The recordset of the last query answered.</summary>
        public object GetLastRecordset()
        {
            return lastRecordset;
        }

        /// <summary>Uploads a local file to the server's file folder as folderName/newName.</summary>
        public int UploadFile(string uploadURL, string fileName, string newName, string folderName, int flag)
        {
            return Send(enRequestType.reqUploadFile, null, request =>
            {
                request.File = File.OpenRead(fileName);
                source.UploadURL = uploadURL;
                source.UploadFile(folderName, newName, request.File, request);
            });
        }

        /// <summary>Downloads a server file (downloadURL names it) to a local file.</summary>
        public int DownloadFile(string downloadURL, string fileName, int flag)
        {
            return Send(enRequestType.reqDownloadFile, null, request =>
            {
                request.File = File.Create(fileName);
                source.DownloadFile(downloadURL, request.File, request);
            });
        }

        /// <summary>
        /// Calls the data source with no synchronization context on this thread: its replies come on pool threads
        /// and the owner control hands them to the opening thread. (Mono's HTTP client posts its continuations to
        /// the WinForms context, which delivers to the process's first WinForms thread only: a reply never reached
        /// a connection opened on another thread, nor one whose thread waits blocked.)
        /// </summary>
        static void Unbound(Action call)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                call();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }

        int Fail(enErrorCode code, string message)
        {
            lastError = new stErrorInfo { ErrorCode = code, ErrorMessage = message };
            return -1;
        }

        /// <summary>Starts a request; its number is the service code the callers keep.</summary>
        int Send(enRequestType type, object tag, Action<Request> post)
        {
            if (!Opened)
                return Fail(enErrorCode.errServerNotOpened, "The server is not opened.");
            lastError = new stErrorInfo();
            lock (sync)
                if (running++ == 0)
                    idle.Reset();
            var request = new Request { Type = type, Tag = tag };
            lock (sent)
                sent.Add(request);
            try
            {
                Unbound(() => post(request));
            }
            catch (Exception x)
            {
                lock (sent)
                    sent.Remove(request);
                Finished();
                return Fail(enErrorCode.errHttpSendRequestFail, x.Message);
            }
            return Interlocked.Increment(ref uniqueKey);
        }

        void Source_ExecuteCompleted(object sender, RequestArgs e)
        {
            var request = e.Tag as Request;
            if (request == null)
                return;
            int wParam = 0;
            object lParam;
            if (e.Status.Code != Core.enErrorCode.errNone)
            {
                lastError = new stErrorInfo { ErrorCode = (enErrorCode)(int)e.Status.Code, ErrorMessage = e.Status.ErrorMessage };
                wParam = (int)e.Status.Code;
                lParam = e.Status.ErrorMessage;
            }
            else
                lParam = e.Stream != null && e.DataTable != null ? ToRecordset(e.DataTable) : e.ResponseData;
            if (request.File != null)
                request.File.Dispose();
            else if (e.Stream != null)
                lastRecordset = lParam;
            Complete(request, wParam, lParam);
        }

        /// <summary>
        /// Hands the reply to the opening thread in the order the requests were sent, as the native client answers
        /// them: a caller that sends two requests for one job (e.g. a table's fields, then its keys) reads them in that order.
        /// </summary>
        void Complete(Request request, int wParam, object lParam)
        {
            lock (sent)
            {
                request.Reply = () => Raise(request, wParam, lParam);
                while (sent.Count > 0 && sent[0].Reply != null)
                {
                    owner.BeginInvoke(sent[0].Reply);
                    sent.RemoveAt(0);
                }
            }
        }

        void Raise(Request request, int wParam, object lParam)
        {
            try
            {
                raising = true;
                var handler = OnExecuteComplete;
                if (handler != null)
                    handler(request.Type, request.Tag, wParam, lParam);
            }
            finally
            {
                raising = false;
                Finished();
            }
        }

        /// <summary>
        /// The reply's rows as an ADO recordset (the ADODB stand-in; Core's DataConverter creates ADO's COM
        /// class, which cannot be activated here), with the ADO types Core gives each column.
        /// </summary>
        static ADODB.Recordset ToRecordset(DataTable table)
        {
            var recordset = new ADOR.Recordset { CursorLocation = ADOR.CursorLocationEnum.adUseClient };
            foreach (DataColumn column in table.Columns)
                recordset.Fields.Append(column.ColumnName, DataConverter.TranslateType(column.DataType), column.MaxLength,
                    column.AllowDBNull ? ADOR.FieldAttributeEnum.adFldIsNullable : ADOR.FieldAttributeEnum.adFldUnspecified, null);
            recordset.Open(Type.Missing, Type.Missing, ADOR.CursorTypeEnum.adOpenStatic, ADOR.LockTypeEnum.adLockOptimistic, 0);
            object[] names = table.Columns.Cast<DataColumn>().Select(c => (object)c.ColumnName).ToArray();
            foreach (DataRow row in table.Rows)
                recordset.AddNew(names, row.ItemArray);
            recordset.MoveFirst();
            return recordset;
        }

        void Finished()
        {
            lock (sync)
                if (--running == 0)
                    idle.Set();
        }
    }
}
