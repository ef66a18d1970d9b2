/*
 * Sends file-dialog commands for folders and reports to a report service as form posts, and reads
 * a report's backup history through a SQL query, both over one connection opened on first use. No
 * call returns a result directly: the connection's ExecuteCompleted event reaches
 * mConnection_ExecuteCompleted, which fills a ReportServiceEventArgs and raises
 * OnExecuteCompleted. The requested service type and the caller's tag ride inside those args, so a
 * listener can tell which request a result answers.
 */
using System;
using System.Collections.Generic;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using System.Data;

namespace iCANVAS.Dialog.Biz
{
    /// <summary>
    /// Server operations the dialog can request; Execute turns each into a command name in the post
    /// body, while ExecuteBackupList reports its results as ReadBackupList.
    /// </summary>
    public enum enFileDialogServiceType
    {
        DeleteFolder = 1,
        DeleteReport = 2,
        RenameFolder = 3,
        RenameReport = 4,
        CreateFolder = 5,
        CheckSaveFileName = 6,
        CheckOpenFileName = 7,
        BackupReport = 8,
        RestoreReport = 9,
        ReadBackupList = 10,
        UpdateAuthority = 11,
        UpdateCategory = 12,
        MoveFolder = 13
    }
    public class ReportServiceClient
    {
        #region CONSTANTS
        /// <summary>
        /// Joins user code, language index and department path in the user info field that Execute
        /// sends.
        /// </summary>
        public const string SPLITTER = "§";
        /// <summary>
        /// Result codes the service may place in its CODE field; mConnection_ExecuteCompleted maps
        /// each to IsSuccess and an error text.
        /// </summary>
        public const string OK = "OK";
        public const string NG = "NG";
        public const string NO_AUTHORITY = "NO_AUTHORITY";
        public const string NOT_EMPTY = "NOT_EMPTY";
        public const string FOLDER_EXIST = "FOLDER_EXIST";
        public const string FILE_EXIST = "FILE_EXIST";
        public const string FILE_NOT_EXIST = "FILE_NOT_EXIST";

        #endregion

        #region Variables
        /// <summary>
        /// Created once by Connect and reused by every request; stays null while
        /// DialogSetting.ServiceURL is empty.
        /// </summary>
        private DataSourceBase mConnection = null;
        #endregion

        #region Constructor
        public ReportServiceClient()
        {
        }
        #endregion
        #region Methods
        /// <summary>
        /// Connect
        /// </summary>
        public void Connect()
        {
            // Only the first call with a service URL builds and opens the connection and hooks the
            // completion handler, so later calls neither reconnect nor subscribe the handler
            // twice.
            if (mConnection == null && !string.IsNullOrEmpty(DialogSetting.ServiceURL))
            {
                mConnection = DataSourceFactory.getConnection(DialogSetting.ServiceURL);
                mConnection.IsCanceled = false;
                mConnection.UserCode = DialogSetting.UserCode;
                mConnection.ModuleName = "i-AUD";
                mConnection.ExecuteCompleted += new EventHandler<RequestArgs>(mConnection_ExecuteCompleted);
                mConnection.Open(DialogSetting.ServiceURL);
            }
        }
        /// <summary>
        /// Execute
        /// </summary>     
        public void Execute(enFileDialogServiceType t, string code, string name, string moduleCode, object tag, bool checkAuth)
        {
            // Same as the full overload with no extension, so no ext field is sent.
            Execute(t, code, name, moduleCode, tag, checkAuth, null);
        }
        /// <summary>
        /// Builds a form-urlencoded body and posts it to DialogSetting.ReportServiceURL. code,
        /// name, ext and the user info each go through BizFactory.getEncrypt and then URL encoding;
        /// moduleCode and the command name are inserted as given.
        /// </summary>
        public void Execute(enFileDialogServiceType t, string code, string name, string moduleCode, object tag, bool checkAuth, string ext)
        {
            Connect();
            int updateLang = 1;
            // Placeholders: {0} command, {1} code, {2} name, {3} module code, {4} update-language
            // flag, always 1, {5} user info; enc=true is always sent.
            string data = "_WORK_TYPE_=FILE_DIALOG&cmd={0}&code={1}&name={2}&md={3}&updatelang={4}&enc=true&data={5}";
            // auth=n is added only when the caller turns the authority check off.
            if (!checkAuth)
            {
                data += "&auth=n";
            }
            if (!string.IsNullOrEmpty(ext))
            {
                data = data + "&ext=" + System.Web.HttpUtility.UrlEncode(BizFactory.getEncrypt(ext));                
            }
            // For user code U1, language index 2 and department path /A/B this gives "U1§2§/A/B"
            // before it is encoded.
            string userDeptInfo = string.Format("{0}{3}{1}{3}{2}", DialogSetting.UserCode, DialogSetting.LanguageIndex, DialogSetting.DeptPath, SPLITTER);            
            name = System.Web.HttpUtility.UrlEncode(BizFactory.getEncrypt(name));
            code = System.Web.HttpUtility.UrlEncode(BizFactory.getEncrypt(code));
            userDeptInfo = System.Web.HttpUtility.UrlEncode(BizFactory.getEncrypt(userDeptInfo));

            // Chooses only the command name; every case fills the same six placeholders in the
            // same order.
            switch (t)
            {
                case enFileDialogServiceType.DeleteFolder:
                    data = string.Format(data, "DELETE_FOLDER", code, name, moduleCode, updateLang, userDeptInfo);
                    break;
                case enFileDialogServiceType.DeleteReport:
                    data = string.Format(data, "DELETE_REPORT", code, name, moduleCode, updateLang, userDeptInfo);
                    break;
                case enFileDialogServiceType.RenameFolder:
                    data = string.Format(data, "RENAME_FOLDER", code, name, moduleCode, updateLang, userDeptInfo);
                    break;
                case enFileDialogServiceType.RenameReport:
                    data = string.Format(data, "RENAME_REPORT", code, name, moduleCode, updateLang, userDeptInfo);
                    break;
                case enFileDialogServiceType.CreateFolder:
                    data = string.Format(data, "CREATE_FOLDER", code, name, moduleCode, updateLang, userDeptInfo);
                    break;
                case enFileDialogServiceType.CheckSaveFileName:
                    data = string.Format(data, "CHK_SAVE_NAME", code, name, moduleCode, updateLang, userDeptInfo);
                    break;
                case enFileDialogServiceType.CheckOpenFileName:
                    data = string.Format(data, "CHK_OPEN_NAME", code, name, moduleCode, updateLang, userDeptInfo);
                    break;
                case enFileDialogServiceType.BackupReport:
                    data = string.Format(data, "BACKUP_REPORT", code, name, moduleCode, updateLang, userDeptInfo);
                    break;
                case enFileDialogServiceType.RestoreReport:
                    data = string.Format(data, "RESTORE_REPORT", code, name, moduleCode, updateLang, userDeptInfo);
                    break;
                case enFileDialogServiceType.UpdateAuthority:
                    data = string.Format(data, "UPDATE_AUTHORITY", code, name, moduleCode, updateLang, userDeptInfo);
                    break;
                case enFileDialogServiceType.UpdateCategory:
                    data = string.Format(data, "UPDATE_CATEGORY", code, name, moduleCode, updateLang, userDeptInfo);
                    break;
                case enFileDialogServiceType.MoveFolder:
                    data = string.Format(data, "MOVE_FOLDER", code, name, moduleCode, updateLang, userDeptInfo);
                    break;
            }
            // Holds the service type and caller tag; the completion handler expects to find it
            // again as e.Tag, fills in the outcome and raises it.
            ReportServiceEventArgs args = new ReportServiceEventArgs(t, tag);
            mConnection.BeginPost(DialogSetting.ReportServiceURL, data, enRequestType.Post, args, "application/x-www-form-urlencoded", null);
        }
        /// <summary>
        /// Lists the saved versions of one report, newest first by SEQ, with the report's name and
        /// each version's size, creator, date and description; the rows arrive as a DataTable in
        /// the completion event.
        /// </summary>
        public void ExecuteBackupList(string reportCode, object tag)
        {
            Connect();
            // Single quotes in reportCode are doubled so the value stays inside its SQL string
            // literal: R'1 becomes R''1.
            string cmdSql = "  SELECT B.REPORT_CODE, B.REPORT_NAME " +
                         "         , A.SEQ AS REPORT_VERSION " +
                         "         , A.REPORT_SIZE    " +
                         "\t   , A.CREATE_USER    " +
                         "\t   , A.CREATE_DATE    " +
                         "\t   , A.CM_DESC    " +
                         "FROM MTX_CM_REPORT_LIST A    " +
                         "INNER JOIN MTX_REPORT B ON A.REPORT_CODE = B.REPORT_CODE    " +
                         "WHERE A.REPORT_CODE = '" + reportCode.Replace("'", "''") + "'    " +
                         "ORDER BY A.SEQ DESC  ";
            ReportServiceEventArgs args = new ReportServiceEventArgs(enFileDialogServiceType.ReadBackupList, tag);
            mConnection.Execute("MTXRPTY", cmdSql, args, 0L, enCacheOption.None, enDBType.MSSQL);
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Select requests copy the result table or the error message; post requests parse a marked
        /// result block out of the response text. Either way the same args object is then raised
        /// through OnExecuteCompleted.
        /// </summary>
        private void mConnection_ExecuteCompleted(object sender, RequestArgs e)
        {
            ReportServiceEventArgs args = null;
            try
            {
                args = e.Tag as ReportServiceEventArgs;
                if (e.RequestType == enRequestType.Select)
                {
                    if (e.Status.Code == enErrorCode.Success)
                    {
                        args.IsSuccess = true;
                        args.DataTable = e.DataTable;
                    }
                    else
                    {
                        args.IsSuccess = false;
                        args.Error = e.Status.ErrorMessage;
                    }
                }
                else if (e.RequestType == enRequestType.Post)
                {
                    if (e.Status.Code == enErrorCode.Success)
                    {
                        string responseData = e.ResponseData;
                        // An empty body is a failure even though the transport reported success.
                        if (string.IsNullOrEmpty(responseData))
                        {
                            args.IsSuccess = false;
                            args.Error = "Bad Request (#01)";
                        }
                        else
                        {
                            // The result is the text between these two markers; anything outside
                            // them is ignored, and a response missing either one is a failure.
                            string start = "<@RESULT_START@>";
                            string end = "<@RESULT_END@>";

                            int i = responseData.IndexOf(start, 0);
                            // Searching from past the start marker means an end marker appearing
                            // earlier cannot be taken.
                            int j = responseData.IndexOf(end, start.Length + i);
                            if (i >= 0 && j >= 0)
                            {
                                // Length equals j - (i + start.Length), the text strictly between
                                // the markers: start marker at 0 (16 characters), end marker at 40
                                // gives the 24 characters from index 16.
                                string s = responseData.Substring(i + start.Length, responseData.Length - (i + start.Length) - (responseData.Length - j));
                                // Entries are split on <@r@> and each is cut at its first '=', so
                                // values may contain '='; entries without '=' are dropped.
                                // "CODE=OK<@r@>NAME=x<@r@>SEQ=3" sets CODE to "OK", NAME to "x"
                                // and Values["SEQ"] to "3".
                                string[] sa = s.Split(new string[] { "<@r@>" }, StringSplitOptions.RemoveEmptyEntries);
                                int x;
                                string key, value;
                                for (int k = 0; k < sa.Length; k++)
                                {
                                    x = sa[k].IndexOf("=", 0);
                                    if (x >= 0)
                                    {
                                        key = sa[k].Substring(0, x);
                                        value = sa[k].Substring(x + 1);
                                        if ("CODE".Equals(key))
                                        {
                                            // CODE and NAME are trimmed into their own properties;
                                            // other keys keep their raw value, and setValue keeps
                                            // only the first occurrence.
                                            args.CODE = value.Trim();
                                        }
                                        else if ("NAME".Equals(key))
                                        {
                                            args.NAME = value.Trim();
                                        }
                                        else
                                        {
                                            args.setValue(key, value);
                                        }
                                    }
                                }
                                // A code matching no case, including null when no CODE entry came
                                // back, leaves IsSuccess at its default false and Error unset.
                                switch (args.CODE)
                                {
                                    case OK:
                                        args.IsSuccess = true;
                                        break;
                                    case NG:
                                        args.IsSuccess = false;
                                        args.Error = args.NAME;
                                        break;
                                    case NOT_EMPTY:
                                        args.IsSuccess = false;
                                        // These codes replace NAME with a localized message from
                                        // ResourceManager, English fallback given, and copy it to
                                        // Error.
                                        args.NAME = ResourceManager.getLanguage("msgFolderDeleteFail", "Only empty folders can be deleted.");
                                        args.Error = args.NAME;
                                        break;
                                    case NO_AUTHORITY:
                                        args.IsSuccess = false;
                                        args.NAME = ResourceManager.getLanguage("msgNoAuthority", "You have no authority.");
                                        args.Error = args.NAME;
                                        break;
                                    case FILE_EXIST:
                                    case FOLDER_EXIST:
                                        args.IsSuccess = false;
                                        args.NAME = ResourceManager.getLanguage("msgFileExist", "The file already exists in the same directory.");
                                        args.Error = args.NAME;
                                        break;
                                    case FILE_NOT_EXIST:
                                        args.IsSuccess = false;
                                        // Only Error is set here; NAME keeps what the server sent.
                                        args.Error = ResourceManager.getLanguage("msgFilenotfound", "'{0}'\ndoes not exist. \nPlease check the file name and try again.");
                                        break;
                                }
                            }
                            else
                            {
                                args.IsSuccess = false;
                                args.Error = "Bad Request (#01)";
                            }                            
                        }                        
                    }
                    else
                    {
                        args.IsSuccess = false;
                        args.Error = e.Status.ErrorMessage;
                    }
                }
            }
            catch(Exception)
            {
                // Any exception during parsing turns into a failure whose Error is the string form
                // of the RequestArgs e.
                args.IsSuccess = false;
                args.Error = e.ToString();
            }

            // Exceptions thrown by subscribers are caught and dropped so they do not propagate out
            // of this handler.
            try
            {
                if (OnExecuteCompleted != null)
                {
                    OnExecuteCompleted.Invoke(this, args);
                }
            }
            catch
            {
            }
        }
        #endregion
        /// <summary>
        /// Forwards to the connection, which exists only after Connect has created it.
        /// </summary>
        public void Cancel()
        {
            mConnection.Cancel();
        }

        #region Events
        public event EventHandler<ReportServiceEventArgs> OnExecuteCompleted;
        #endregion
    }

    /// <summary>
    /// Outcome of one request: the ServiceType and Tag given at the start, the parsed CODE, NAME
    /// and other key/value pairs, IsSuccess and Error, and for the backup query the DataTable.
    /// </summary>
    public class ReportServiceEventArgs : EventArgs
    {
        /// <summary>
        /// Values is created only by the two-argument constructor; getValue returns null while it
        /// is missing.
        /// </summary>
        public ReportServiceEventArgs() { }
        public ReportServiceEventArgs(enFileDialogServiceType t, object tag)
        {
            ServiceType = t;
            Tag = tag;
            Values = new Dictionary<string, string>();
        }
        public object Tag { get; set; }               
        public string CODE { get; set; }
        public string NAME { get; set; }
        public Dictionary<string, string> Values { get; set; }
        public string getValue(string key)
        {
            if (Values != null && Values.ContainsKey(key)) return Values[key];
            else return null;
        }
        public void setValue(string key, string value)
        {
            // The first value for a key wins; a repeated key is ignored rather than overwriting or
            // throwing.
            if (!Values.ContainsKey(key))
            {
                Values.Add(key, value);
            }            
        }

        public bool IsSuccess { get; set; }
        public string Error { get; set; }
        public enFileDialogServiceType ServiceType { get; set; }
        public DataTable DataTable { get; set; }
    }
}
