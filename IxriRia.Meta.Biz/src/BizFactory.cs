/*
 * Maps the repository's database type to a matching BizObject subclass and turns the reply to a
 * core request into a ReturnPacket. A caller gets a dialect object from GetBizObject and runs
 * searches or authority queries through it; each query builds SQL text, escaping quotes in user
 * values with SqlText.Escape. GetAuthorityList gives the packet a unique key and sends a
 * TransPacket with that same key, and GetReturnPacket later uses the key to accept only the reply
 * meant for that packet. ReturnPacket carries the status code, the error text and the result as a
 * DataTable, an ADO recordset or a plain object, and it releases the recordset when disposed.
 */
using System;
using System.Windows.Forms;
using ADODB;
using IxriRia.Meta.Base;
using IxriRia.Meta.Const;
using MatrixCoreLib;
using System.Data;
using QueryBuilder.Diagram.Info;


namespace IxriRia.Meta.Biz
{
    /// <summary>
    /// BizObject生成
    /// </summary>
    public class BizFactory
    {
        /// <summary>
        /// 获取与数据库操作类
        /// </summary>
        public static BizObject GetBizObject(BaseGlobal global)
        {
            // The dialect is chosen from the repository connection's properties, not from any
            // argument, so a new instance is returned on every call for whichever database the
            // repository uses.
            enDBType dbType = global.CoreConnection.RepositoryProperty.DBType;
            switch (dbType)
            {
                // Several types share one class: both Oracle values, MSSQL2005 and MSSQL2008, the
                // two Sybase IQ values, and MySQL with MariaDB each map to a single
                // implementation.
                case enDBType.Oracle:
                case enDBType.DB_ORACLE11: return new OracleBizObject();
                case enDBType.MSSQL: return new MsSqlBizObject();
                case enDBType.DB2: return new DB2BizObject();
                case enDBType.SybaseIQ85: return new SybaseIQBizObject();
                case enDBType.MSSQL2005: return new MsSql2005BizObject();
                case enDBType.MSSQL2008: return new MsSql2005BizObject();
                case enDBType.UniSQLNet: return new UniSQLBizObject();
                case enDBType.Sybaseaseiqlinux: return new SybaseIQBizObject();
                // DA_EXINFORMIX is served by the Oracle implementation, so it gets Oracle's
                // SYSDATE text and Oracle's catalog query.
                case enDBType.DA_EXINFORMIX: return new OracleBizObject();
                case enDBType.MY_SQL: return new MySQLBizObject();
                case enDBType.MY_MARIA: return new MySQLBizObject();
                case enDBType.Teradata: return new DBTeradataBizObject();
                case enDBType.DB_TIBERO: return new TiberoBizObject();
                case enDBType.POSTGRESQL: return new PostgreSQLBizObject();
                case enDBType.AS400: return new AS400BizObject();
                // Any database type not listed ends here with a plain Exception, so callers must
                // be ready for this factory to throw rather than return null.
                default:
                    throw new Exception("Unsupported database");
            }
        }

        /// <summary>
        /// 受信パケット解析
        /// </summary>
        /// <param name="Code"></param>
        /// <param name="tag"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <param name="packet"></param>
        /// <param name="global"></param>
        /// <returns></returns>
        public static BizReturnType GetReturnPacket(enRequestType Code, Object tag, int wParam, Object lParam, ReturnPacket packet, BaseGlobal global)
        {
            // Returns ReciveNone when the message is not for this packet, ReviceNG on a core error
            // or any exception, and ReciveOK once the result is stored in the packet.
            try
            {
                // The tag must be a TransPacket whose key equals the packet's key; a reply to
                // another request (or one with no tag) is ignored, and the packet is left as it
                // was.
                if (tag == null) return BizReturnType.ReciveNone;
                if (!(tag is TransPacket)) return BizReturnType.ReciveNone;
                if (((TransPacket)tag).PacketUniqueKey != packet.PacketUniqueKey) return BizReturnType.ReciveNone;

                // A nonzero wParam signals a core-side failure; the error text is built from
                // lParam plus the connection's last error, and it is written to both the
                // repository log and the local log before returning.
                if (wParam != 0)
                {
                    // lParam is cast to string here; if it holds some other type, the cast throws
                    // and the catch below returns ReviceNG with the cast's message instead.
                    packet.ErrorMessage = string.Format("Core Error : {0}", (string)lParam);
                    stErrorInfo errorInfo = global.CoreConnection.GetLastError();
                    packet.ErrorMessage += errorInfo.ErrorMessage;
                    global.CoreConnection.SendRepositoryLog(global.AppModuleType, enLogType.EXEC_NG, "", packet.PacketUniqueKey, packet.ErrorMessage);
                    global.CoreConnection.LogWrite(global.AppModuleType, packet.ErrorMessage, 1);
                    return BizReturnType.ReviceNG;
                }

                // What is stored depends on the ReturnType the packet was given before sending; a
                // type not listed here (such as None) stores nothing but still logs success.
                switch (packet.ReturnType)
                {
                    case ReturnValueType.DataTable:
                        // The recordset is kept on the packet as well as copied, so Dispose can
                        // later release it.
                        packet.ReturnRecordSet = (ADODB.Recordset)lParam;
                        packet.ReturnDataTable = new DataTable();
                        // OleDbDataAdapter.Fill(DataTable, ADODB recordset) needs ADO's COM objects; the
                        // rows are copied from the recordset's fields instead.
                        foreach (ADODB.Field field in packet.ReturnRecordSet.Fields)
                            packet.ReturnDataTable.Columns.Add(field.Name);
                        // Each record becomes one DataRow, its values copied field by field under
                        // the field names that were added as column names above; Columns.Add with
                        // only a name creates string columns.
                        for (packet.ReturnRecordSet.MoveFirst(); !packet.ReturnRecordSet.EOF; packet.ReturnRecordSet.MoveNext())
                        {
                            DataRow row = packet.ReturnDataTable.NewRow();
                            foreach (ADODB.Field field in packet.ReturnRecordSet.Fields)
                                row[field.Name] = field.Value;
                            packet.ReturnDataTable.Rows.Add(row);
                        }
                        break;
                    case ReturnValueType.RecordSet:
                        packet.ReturnRecordSet = (ADODB.Recordset)lParam;
                        break;
                    // For Object replies, lParam is stored as is, without any cast or copy.
                    case ReturnValueType.Object:
                        packet.ReturnObject = lParam;
                        break;
                }

                // The success log is sent only after the result has been stored without error; an
                // exception during the copy skips it.
                global.CoreConnection.SendRepositoryLog(global.AppModuleType, enLogType.EXEC_OK, "", packet.PacketUniqueKey, "");
                return BizReturnType.ReciveOK;
            }
            catch (Exception ex)
            {
                // Exceptions are published and their message kept on the packet instead of being
                // thrown, so the caller learns of failure from the return value and ErrorMessage.
                global.ExceptionHelper.Publish(ex);
                packet.ErrorMessage = ex.Message;
                return BizReturnType.ReviceNG;
            }
        }
    }

    /// <summary>
    /// SQL文字列リテラル用エスケープ
    /// </summary>
    internal static class SqlText
    {
        /// <summary>
        /// シングルクォートを二重化
        /// </summary>
        internal static string Escape(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal: O'Neil
            // becomes O''Neil. A null stays null, and concatenating null yields an empty string,
            // so a null schema name produces OWNER = ''.
            if (value == null) return null;
            return value.Replace("'", "''");
        }
    }

    /// <summary>
    /// 继承
    /// </summary>
    public class OracleBizObject : BizObject
    {
        /// <summary>
        /// 共通 クエリ返値取得オブジェクト
        /// </summary>
        public OracleBizObject() { }

        /// <summary>
        /// 取得システム日付Text
        /// </summary>
        /// <returns></returns>
        public override string GetSysDateText()
        {
            // Returns the SQL text for the current date and time, for other code to place into
            // statements for this dialect.
            return "SYSDATE";
        }

        /// <summary>
        /// 定義取得 for Oracle
        /// </summary>
        /// <param name="global"></param>
        /// <param name="dbmsSid"></param>
        /// <param name="schemaName"></param>
        /// <param name="tableType"></param>
        /// <param name="keyword"></param>
        /// <returns></returns>
        public override ReturnPacket SearchPhysicalEntitys(BaseGlobal global, string dbmsSid, string schemaName, enTableViewType tableType, string keyword)
        {
            ReturnPacket packet = new ReturnPacket();
            string strSQL = "";
            string strType = "TABLE";
            try
            {
                // The chosen text is later wrapped in % for a LIKE on TABLE_TYPE; an enum value
                // not listed keeps the starting value TABLE.
                switch (tableType)
                {
                    case enTableViewType.Table:
                        strType = "TABLE";
                        break;
                    case enTableViewType.View:
                        strType = "VIEW";
                        break;
                    case enTableViewType.Synonmys:
                        strType = "SYNOMS";
                        break;
                    case enTableViewType.MView:
                        strType = "MVIEW";
                        break;
                    case enTableViewType.All:
                        strType = "%";
                        break;
                }

                // Returns the columns SCHEMA_NAME, OWNER, TABLE_NAME, TABLE_DESC and TABLE_TYPE,
                // with a blank instead of a null comment. Example: schema HR, type View, keyword
                // EMP gives OWNER = 'HR', TABLE_TYPE LIKE '%VIEW%' and TABLE_NAME LIKE '%EMP%',
                // and All gives LIKE '%%%', which matches any non-null type.
                strSQL = "  SELECT OWNER SCHEMA_NAME"
                   + "         ,OWNER"
                   + "         ,TABLE_NAME"
                   + "        ,NVL(COMMENTS,' ') TABLE_DESC"
                   + "         ,TABLE_TYPE"
                   + "   FROM ALL_TAB_COMMENTS"
                   + "   WHERE OWNER = '" + SqlText.Escape(schemaName) + "'"
                   + "    AND TABLE_TYPE LIKE '%" + strType + "%'"
                   + "    AND TABLE_NAME LIKE '%" + SqlText.Escape(keyword) + "%'"
                   + "    AND TABLE_NAME NOT LIKE 'BIN$' ";

                // The START entry is written before running the query, so a failure below has its
                // own log entry after it.
                global.Logger.WriteLog(this, "SearchPhysicalEntitys(" + dbmsSid + ", " + schemaName + ", " + keyword + ")", "START", false);

                // The packet created above is replaced by the one ExecuteDataTable returns; if an
                // exception is thrown first, the catch writes its message into the original empty
                // packet.
                packet = ExecuteDataTable(global, dbmsSid, strSQL, -1);

            }
            catch (Exception ex)
            {
                // The error is logged, published and copied onto the packet, and the packet is
                // still returned instead of the exception being rethrown.
                global.Logger.WriteLog(this, "SearchPhysicalEntitys(" + dbmsSid + ", " + schemaName + ", " + keyword + ")", "", ex);
                global.ExceptionHelper.Publish(ex);
                packet.ErrorMessage = ex.Message.ToString();
            }
            return packet;
        }
    }

    /// <summary>
    /// 继承 for UniSQL 
    /// </summary>
    public class UniSQLBizObject : OracleBizObject
    {
        /// <summary>
        /// 共通 クエリ返値取得オブジェクト
        /// </summary>
        public UniSQLBizObject() { }

        /// <summary>
        /// 取得システム日付Text
        /// </summary>
        /// <returns></returns>
        public override string GetSysDateText()
        {
            // Only the date text differs from the Oracle class; the catalog search is inherited
            // from OracleBizObject unchanged.
            return "SYSDATETIME";
        }

    }

    /// <summary>
    /// 继承 for Teradata
    /// </summary>
    public class DBTeradataBizObject : BizObject
    {
        /// <summary>
        /// Teradata
        /// </summary>
        public DBTeradataBizObject() { }

        /// <summary>
        /// 取得システム日付Text
        /// </summary>
        /// <returns></returns>
        public override string GetSysDateText()
        {
            // CURRENT_TIMESTAMP is returned as the date and time text for this dialect.
            return "CURRENT_TIMESTAMP";
        }

        #region 物理Meta定義取得（テーブル/ビュー）

        /// <summary>
        /// 定義取得 for Teradata
        /// </summary>
        /// <param name="global"></param>
        /// <param name="dbmsSid"></param>
        /// <param name="schemaName"></param>
        /// <param name="tableType"></param>
        /// <param name="keyword"></param>
        /// <returns></returns>
        public override ReturnPacket SearchPhysicalEntitys(BaseGlobal global, string dbmsSid, string schemaName, enTableViewType tableType, string keyword)
        {
            ReturnPacket packet = new ReturnPacket();
            string strSQL = "";
            string strType = "TABLE";
            try
            {
                switch (tableType)
                {
                    case enTableViewType.Table:
                        strType = "TABLE";
                        break;
                    case enTableViewType.View:
                        strType = "VIEW";
                        break;
                    case enTableViewType.Synonmys:
                        strType = "SYNOMS";
                        break;
                    case enTableViewType.MView:
                        strType = "MVIEW";
                        break;
                    case enTableViewType.All:
                        strType = "%";
                        break;
                }

                // Builds the same statement text as the Oracle search, with quotes in the schema
                // name and keyword escaped the same way.
                strSQL = "  SELECT OWNER SCHEMA_NAME"
                   + "         ,OWNER"
                   + "         ,TABLE_NAME"
                   + "        ,NVL(COMMENTS,' ') TABLE_DESC"
                   + "         ,TABLE_TYPE"
                   + "   FROM ALL_TAB_COMMENTS"
                   + "   WHERE OWNER = '" + SqlText.Escape(schemaName) + "'"
                   + "    AND TABLE_TYPE LIKE '%" + strType + "%'"
                   + "    AND TABLE_NAME LIKE '%" + SqlText.Escape(keyword) + "%'"
                   + "    AND TABLE_NAME NOT LIKE 'BIN$' ";

                global.Logger.WriteLog(this, "SearchPhysicalEntitys(" + dbmsSid + ", " + schemaName + ", " + keyword + ")", "START", false);

                packet = ExecuteDataTable(global, dbmsSid, strSQL, -1);

            }
            catch (Exception ex)
            {
                global.Logger.WriteLog(this, "SearchPhysicalEntitys(" + dbmsSid + ", " + schemaName + ", " + keyword + ")", "", ex);
                global.ExceptionHelper.Publish(ex);
                packet.ErrorMessage = ex.Message.ToString();
            }
            return packet;

        }
  
        #endregion

        #region DBMS 権限管理

        /// <summary>
        /// 権限一覧取得
        /// </summary>
        public override ReturnPacket GetAuthorityList(BaseGlobal global, string authObjectCode)
        {
            ReturnPacket packet = new ReturnPacket();

            try
            {
                // The packet's request type, expected DataTable result and fresh unique key are
                // set before sending, because GetReturnPacket reads ReturnType and compares
                // PacketUniqueKey when the reply arrives.
                packet.RequestType = enRequestType.DBMS_EXECUTE;
                packet.ReturnType = ReturnValueType.DataTable;
                packet.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");
                // The TransPacket carries the same key as the packet and goes to Execute as the
                // tag, which is what lets GetReturnPacket match the reply to this packet.
                TransPacket tpPacket = new TransPacket(packet.PacketUniqueKey);
                // Lists the authority rows for one object with the subject's display name. The
                // derived table C unites users (U0), groups (G0) and orgs (O0), and the inner join
                // drops any authority row whose subject is not found; the left join keeps rows
                // that have no row-authority entry, with null B columns.
                string strSQL = "SELECT A.AUTH_SUBJECT_CODE"
                    + "            , C.NAME  AS SUBJECT_NAME"
                    + "         ,A.AUTH_OBJECT_CODE"
                    + "            ,A.SUBJECT_CODE"
                    + "                ,A.OBJECT_CODE"
                    + "                 ,A.AUTHORITY_NO"
                    + "                ,A.ROWAUTH_CODE"
                    + "                ,B.AUTH_COMMENTS"
                    + "               ,B.AUTH_PRIORITY"
                    + "               ,B.AUTH_GROUP_CODE"
                    + "       FROM MTX_META_AUTHORITY A"
                    + "           LEFT OUTER JOIN MTX_META_ROWAUTH B ON  B.ENTITY_CODE = A.AUTH_OBJECT_CODE"
                    + "  AND B.ROWAUTH_CODE = A.ROWAUTH_CODE"
                    + "       INNER JOIN ("
                    + "        SELECT 'U0' AS TYPE_NAME,USER_CODE AS CODE,  USER_NAME AS NAME FROM MTX_USER"
                    + "         UNION ALL"
                    + "        SELECT 'G0' AS TYPE_NAME,GROUP_CODE AS CODE,  GROUP_NAME AS NAME FROM MTX_GROUP"
                    + "         UNION ALL"
                    + "        SELECT 'O0' AS TYPE_NAME,ORG_CODE  AS CODE,   ORG_NAME AS NAME FROM MTX_ORG"
                    + "       ) C ON C.TYPE_NAME = A.SUBJECT_CODE AND C.CODE = A.AUTH_SUBJECT_CODE"
                    + " WHERE A.AUTH_OBJECT_CODE = '" + SqlText.Escape(authObjectCode) + "'";

                global.CoreConnection.SendRepositoryLog(global.AppModuleType,
                                                         enLogType.EXEC_START,
                                                         global.ConfigHelper.RepositoryName,
                                                         tpPacket.PacketUniqueKey, strSQL);
                global.Logger.WriteLog(this, "GetAuthorityList(" + authObjectCode + ")", strSQL, false);

                // The call's return value becomes ServiceCode; a negative value is handled below
                // as a failure.
                packet.ServiceCode =
                global.CoreConnection.Execute(global.ConfigHelper.RepositoryName,
                                             strSQL,
                                             tpPacket, global.ConfigHelper.QueryMaxRowCount);

                // ServiceCode starts at -1, so if Execute throws before this assignment the packet
                // still reads as failed, with the message set by the catch.
                if (packet.ServiceCode < 0)
                {
                    // The core's last error text is stored on the packet and sent to the local
                    // log, the repository log and the logger, so all three record the same
                    // failure.
                    packet.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:GetAuthorityList::" + strSQL + ":" + packet.ErrorMessage, 1);
                    global.CoreConnection.SendRepositoryLog(global.AppModuleType,
                                                            enLogType.EXEC_NG,
                                                            global.ConfigHelper.RepositoryName,
                                                             tpPacket.PacketUniqueKey, packet.ErrorMessage);
                    global.Logger.WriteLog(this, "GetAuthorityList(" + authObjectCode + ")", packet.ErrorMessage, true);
                }
            }
            catch (Exception ex)
            {
                global.Logger.WriteLog(this, "GetAuthorityList(" + authObjectCode + ")", "", ex);
                global.ExceptionHelper.Publish(ex);
                packet.ErrorMessage = ex.Message.ToString();
            }
            return packet;
        }
        #endregion
    }

    /// <summary>
    /// 送信／受信 パケット情報管理
    /// </summary>
    public class ReturnPacket : IDisposable
    {
        #region 変数定義

        /// <summary>
        /// Request type and unique key start unset; the key must be set before a reply can be
        /// matched in GetReturnPacket.
        /// </summary>
        private enRequestType FRequestType;
        private string FPacketUniqueKey;

        /// <summary>
        /// Holds any exception a caller chooses to attach; nothing in these classes sets it.
        /// </summary>
        private System.Exception e;

        #endregion

        #region プロパティ

        /// <summary>
        /// 戻り値情報取得
        /// </summary>
        public int ServiceCode
        {
            get
            {
                return FServiceCode;
            }
            set
            {
                FServiceCode = value;
            }
        }

        /// <summary>
        /// エラーメッセージ取得
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return FErrorMessage;
            }
            set
            {
                FErrorMessage = value;
            }
        }
        /// <summary>
        /// Exception
        /// </summary>
        public System.Exception Exception
        {
            get { return e; }
            set { e = value; }
        }
        /// <summary>
        /// 送信情報取得
        /// </summary>
        public enRequestType RequestType
        {
            get
            {
                return FRequestType;
            }
            set
            {
                FRequestType = value;
            }
        }

        /// <summary>
        /// 送信情報取得
        /// </summary>
        public string PacketUniqueKey
        {
            get
            {
                return FPacketUniqueKey;
            }
            set
            {
                FPacketUniqueKey = value;
            }
        }

        /// <summary>
        /// 戻り値の種別取得
        /// </summary>
        public ReturnValueType ReturnType
        {
            get
            {
                return FReturnType;
            }
            set
            {
                FReturnType = value;
            }
        }

        /// <summary>
        /// 戻り値RecordSet取得
        /// </summary>
        public ADODB.Recordset ReturnRecordSet
        {
            get
            {
                return FReturnRecordSet;
            }
            set
            {
                FReturnRecordSet = value;
            }
        }

        /// <summary>
        /// 戻り値DataTable取得
        /// </summary>
        public DataTable ReturnDataTable
        {
            get
            {
                return FReturnDataTable;
            }
            set
            {
                FReturnDataTable = value;
            }
        }

        /// <summary>
        /// 戻り値 Object
        /// </summary>
        public object ReturnObject
        {
            get
            {
                return FReturnObject;
            }
            set
            {
                FReturnObject = value;
            }
        }
        #endregion

        #region プライベート定数

        /// <summary>
        /// Guards Dispose so the recordset is released only once, whether Dispose runs directly or
        /// from the finalizer.
        /// </summary>
        private bool disposed = false;          // 廃棄済みフラグ

        /// <summary>
        /// The defaults mean a new packet reads as failed (-1), with an empty message, no result
        /// type and no result until a query fills it.
        /// </summary>
        private int FServiceCode = -1;
        private string FErrorMessage = "";
        private ReturnValueType FReturnType = ReturnValueType.None;
        private ADODB.Recordset FReturnRecordSet = null;
        private DataTable FReturnDataTable = null;
        private object FReturnObject = null;
        #endregion

        #region メソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>		
        public ReturnPacket() { }

        /// <summary>
        /// コンストラクタ
        /// </summary>		
        public ReturnPacket(int code, string msg, string uniquekey, ReturnValueType rtnType)
        {
            // Sets status, message, key and result type together; the result slots stay null.
            FServiceCode = code;
            FErrorMessage = msg;
            FPacketUniqueKey = uniquekey;
            FReturnType = rtnType;
        }


        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ReturnPacket()
        {
            // The finalizer passes false, so it drops only the DataTable reference and never
            // releases the COM recordset.
            Dispose(false);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// IDisposable 実装
        /// </summary>
        public void Dispose()
        {
            // Passing true also releases the recordset, and suppressing finalization stops the
            // finalizer from running the cleanup again.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// IDisposable 実装
        /// </summary>
        private void Dispose(bool disposing)
        {
            // Work runs only on the first call; later calls skip straight to setting the flag,
            // which is already true.
            if (!this.disposed)
            {
                try
                {
                    // The DataTable is only unreferenced, not disposed, so a caller holding
                    // ReturnDataTable can still use it.
                    if (this.FReturnDataTable != null) this.FReturnDataTable = null;
                    // ReleaseComObject frees the ADO recordset when Dispose is called directly;
                    // any error during cleanup is swallowed by the empty catch.
                    if (disposing && this.FReturnRecordSet != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(this.FReturnRecordSet);
                        this.FReturnRecordSet = null;
                    }
                }
                catch { }
            }
            this.disposed = true;
        }
        #endregion
    }

    /// <summary>
    /// 继承 for DB2
    /// </summary>
    public class DB2BizObject : BizObject
    {
        /// <summary>
        /// DB2
        /// </summary>
        public DB2BizObject() { }

        /// <summary>
        /// 取得システム日付Text
        /// </summary>
        /// <returns></returns>
        public override string GetSysDateText()
        {
            // Returns the same SYSDATE text as the Oracle class.
            return "SYSDATE";
        }

        /// <summary>
        /// 定義取得 for DB2
        /// </summary>
        /// <param name="global"></param>
        /// <param name="dbmsSid"></param>
        /// <param name="schemaName"></param>
        /// <param name="tableType"></param>
        /// <param name="keyword"></param>
        /// <returns></returns>
        public override ReturnPacket SearchPhysicalEntitys(BaseGlobal global, string dbmsSid, string schemaName, IxriRia.Meta.Const.enTableViewType tableType, string keyword)
        {
            ReturnPacket packet = new ReturnPacket();
            string strSQL = "";
            string strFormat = "";
            // Maps the view type to an object type code for O.TYPE LIKE: Table gives U, View gives
            // V, and the other listed values give %, which with TYPE IN ('U','V') admits both. A
            // value not listed keeps T.
            string strType = "T";
            try
            {

                switch (tableType)
                {
                    case IxriRia.Meta.Const.enTableViewType.Table:
                        strType = "U";
                        break;
                    case IxriRia.Meta.Const.enTableViewType.View:
                        strType = "V";
                        break;
                    case IxriRia.Meta.Const.enTableViewType.Synonmys:
                        strType = "%";
                        break;
                    case IxriRia.Meta.Const.enTableViewType.MView:
                        strType = "%";
                        break;
                    case IxriRia.Meta.Const.enTableViewType.All:
                        strType = "%";
                        break;
                }


                // A format string with three slots: {0} is the escaped schema name matched with
                // LIKE against DB_NAME(), {1} the escaped keyword matched against the object name,
                // {2} the type code. The keyword gets no added %, so it matches exactly unless the
                // caller includes wildcards. TABLE_NAME is schema.name (for example dbo.ORDERS),
                // and descriptions are cut to 50 characters and right-trimmed.
                strFormat = " SELECT  DB_NAME() AS SCHEMA_NAME"
                    + "        ,  DB_NAME() AS OWNER"
                    + "        ,  S.NAME + '.' + O.NAME    AS TABLE_NAME"
                    + "        ,  RTRIM(ISNULL( CONVERT( CHAR(50),D.VALUE), ''))  AS TABLE_DESC "
                    + "        , CASE O.TYPE"
                    + "  WHEN 'U' THEN 'TABLE'"
                    + "  WHEN 'V' THEN 'VIEW' END AS TABLE_TYPE"
                    + "    FROM SYS.OBJECTS O"
                    + "  LEFT JOIN SYS.SCHEMAS S ON S.SCHEMA_ID = O.SCHEMA_ID"
                    + "    LEFT JOIN SYS.EXTENDED_PROPERTIES D ON D.MAJOR_ID = O.OBJECT_ID AND D.MINOR_ID = 0"
                    + "    WHERE DB_NAME() LIKE '{0}' AND  O.NAME LIKE  '{1}' "
                    + "  AND TYPE IN ('U', 'V') "
                    + "  AND O.TYPE LIKE '{2}'   ";

                global.Logger.WriteLog(this, "SearchPhysicalEntitys(" + dbmsSid + ", " + schemaName + ", " + keyword + ")", "START", false);

                // The values are escaped before formatting; braces inside them are not read as
                // placeholders, because string.Format parses only the format string.
                strSQL = string.Format(strFormat, new object[3] { SqlText.Escape(schemaName), SqlText.Escape(keyword), strType });
                packet = ExecuteDataTable(global, dbmsSid, strSQL, -1);

            }
            catch (Exception ex)
            {
                global.Logger.WriteLog(this, "SearchPhysicalEntitys(" + dbmsSid + ", " + schemaName + ", " + keyword + ")", "", ex);
                global.ExceptionHelper.Publish(ex);
                packet.ErrorMessage = ex.Message.ToString();
            }
            return packet;
        }
    }
}
