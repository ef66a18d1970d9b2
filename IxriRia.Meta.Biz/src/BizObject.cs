/*
 * Builds SQL text and service requests for a metadata repository and for other connected
 * databases, sends them through global.CoreConnection, and reports each outcome in a ReturnPacket
 * instead of throwing. Most public methods share one shape: they fill a ReturnPacket, take a
 * unique key for a TransPacket, log, call Execute, ExecuteDML or ExecuteService, copy the last
 * error on a negative ServiceCode, and turn caught exceptions into ErrorMessage. The bulk writers
 * append separator-terminated statements to one buffer, upload it in chunks through
 * fnSendQueryToRepogitory, and finish with a "#025" call on the same path. Subclasses supply the
 * date text and the physical entity search.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;

using IxriRia.Meta.Const;
using IxriRia.Meta.Base;
using QueryBuilder.Diagram.Info;
using IxriRia.Meta.Doc;
using IxriRia.Meta.Util;
using MatrixCoreLib;

namespace IxriRia.Meta.Biz
{
    /// <summary>
    /// Holds no fields: every member reads its connection, logger, progress bar and configuration
    /// from the BaseGlobal passed in, so one instance can serve calls for any global. Date values
    /// in generated inserts come from the object that BizFactory.GetBizObject(global) returns, not
    /// from this instance.
    /// </summary>
    public abstract class BizObject
    {
        #region 추상

        /// <summary>
        /// Supplies the text stored in DateTime columns of generated inserts: CREATE_DATE and
        /// MODIFY_DATE in SetMetaReport, and CREATE_DATE for each attribute in UpdateColumnInfo.
        /// Whatever it returns ends up inside statements run on the repository, so it has to be
        /// valid there as a ColumnType.DateTime value.
        /// </summary>
        public abstract string GetSysDateText();

        /// <summary>
        /// Left to each subclass. It receives a DBMS SID, a schema name, a table or view filter and
        /// a keyword, and like the other members it reports through a ReturnPacket.
        /// </summary>
        public abstract ReturnPacket SearchPhysicalEntitys(BaseGlobal global, string dbmsSid, string schemaName, enTableViewType tableType, string keyword);

        /// <summary>
        /// Runs sql on the connection named by connCode and returns the packet as soon as Execute
        /// answers. It has no try/catch, no Connect call and no logging, so an exception raised by
        /// CoreConnection reaches the caller directly. The four-argument overload below connects
        /// first, logs and catches.
        /// </summary>
        public ReturnPacket ExecuteDataTable(BaseGlobal global, string connCode, string sql)
        {
            ReturnPacket returnPacket = new ReturnPacket();
            // Marked repRequestValue with a DataTable result, the same marking the other plain
            // SELECT helpers in this class use.
            returnPacket.RequestType = MatrixCoreLib.enRequestType.repRequestValue;
            returnPacket.ReturnType = ReturnValueType.DataTable;
            // The same key labels the packet and the TransPacket built from it, so the request and
            // its ReturnPacket carry one identifier.
            returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

            TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);
            // The row-count argument is fixed at 0 here, the same value the repository lookups in
            // this class pass; the overload below lets the caller choose it.
            returnPacket.ServiceCode = global.CoreConnection.Execute(connCode, sql, t, 0);

            // A negative ServiceCode is the failure signal throughout this class. Only then is the
            // last error copied; otherwise ErrorMessage stays unset.
            if (returnPacket.ServiceCode < 0)
            {
                returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
            }

            return returnPacket;
        }
        #endregion

        #region protected
        /// <summary>
        /// Maps a key to the relative path given to the "#024" uploads and to the final "#025"
        /// call: keyName "K1" yields "sqlloader/K1.SQL". ExecuteDataCollection, SetMetaReport and
        /// SaveReportCatalog each pass one tmpFileName to every such call, so all their chunks and
        /// the closing call name the same path.
        /// </summary>
        protected string GetSqlLoaderDirectory(string keyName)
        {
            return String.Format("sqlloader/{0}.SQL", keyName);
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' literal: O'Brien becomes
        /// O''Brien. Null stays null, and string concatenation turns it into nothing, so a null
        /// code produces the literal ''. Only the quote is changed; percent and underscore are left
        /// alone, so inside the LIKE patterns of GetAuthSubjectList they keep their wildcard
        /// meaning.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

        #region DML Service

        /// <summary>
        /// Asks service "R025" for connection rows of the logged-in user. The packet is marked
        /// repCommandService because the work goes through ExecuteService, not through a SELECT
        /// written here.
        /// </summary>
        public ReturnPacket GetConnectionInfo(BaseGlobal global)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repCommandService;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);

                // The start entry is logged with the error flag false; the same WriteLog call with
                // true marks the failure entry below.
                global.Logger.WriteLog(this, "GetConnectionInfo", "", false);

                // Every ExecuteService call in this class passes exactly nine values after the
                // TransPacket and pads unused slots with empty strings; here the user code fills
                // the first slot.
                returnPacket.ServiceCode = global.CoreConnection.ExecuteService("R025", t
                        , global.UserInfo.User.code
                        , string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);

                if (returnPacket.ServiceCode < 0)
                {
                    // The message is copied before logging, so both log outputs below carry the
                    // same text.
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;

                    // Failures are reported twice here: to global.Logger with the error flag set,
                    // and to CoreConnection.LogWrite with a "\nERROR:" prefix and the module type.
                    // The DML methods further down also send a loggingError entry to the
                    // repository log.
                    global.Logger.WriteLog(this, "GetConnectionInfo", returnPacket.ErrorMessage, true);

                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:GetConnectionInfo" + "::" + returnPacket.ErrorMessage, 1);
                }
            }

            catch (Exception e)
            {
                // Exceptions are logged, handed to ExceptionHelper.Publish and then stored as
                // ErrorMessage, and the method still returns the packet. Callers must check
                // ErrorMessage rather than expect a throw.
                global.Logger.WriteLog(this, "GetConnectionInfo", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            // On success ErrorMessage is left unset and ServiceCode holds the service's result
            // code.
            return returnPacket;
        }

        /// <summary>
        /// DBMS 유형 취득
        /// </summary>
        public ReturnPacket GetDBMSList(BaseGlobal global)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repRequestValue;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);

                global.Logger.WriteLog(this, "GetDBMSList", "", false);
                // The capacity of 500 is only a starting size for the builder; the text may grow
                // past it.
                StringBuilder sb = new StringBuilder(500);
                sb.Append(" SELECT T1.SERVER_NAME , T1.SERVER_IPADDR     ");
                sb.Append("       ,T2.DBMS_CODE   , T2.DBMS_ALIAS_NAME   ");
                sb.Append("       ,T2.PRODUCT_NO  , T2.DBMS_SID          ");
                sb.Append("       ,T2.DBMS_UID    , T2.DBMS_OID          ");
                sb.Append("       ,T2.DBMS_DESC                          ");
                sb.Append(" FROM MTX_SERVER T1                           ");
                // The inner join pairs each DBMS with its server row by SERVER_CODE, so a DBMS
                // whose server row is missing does not appear. Results are sorted by DBMS_SID.
                sb.Append(" INNER JOIN MTX_DBMS T2 ON T1.SERVER_CODE = T2.SERVER_CODE   ");
                sb.Append(" ORDER BY T2.DBMS_SID ASC   ");
                // Repository lookups name their target with ConfigHelper.RepositoryName as the
                // connection code.
                returnPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, sb.ToString(), t, 0);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.Logger.WriteLog(this, "GetDBMSList", returnPacket.ErrorMessage, true);
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:GetDBMSList" + "::" + returnPacket.ErrorMessage, 1);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "GetDBMSList", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        /// <summary>
        /// Report Code중 주어진 코드가 사용된것의 갯수
        /// </summary>
        public ReturnPacket getReportCodeCount(BaseGlobal global, string reportCode)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repRequestValue;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);

                global.Logger.WriteLog(this, "getReportCodeCount", "", false);
                StringBuilder sb = new StringBuilder(500);
                // Produces a single COUNT(*) row for the exact REPORT_CODE. For reportCode "A'1"
                // the filter reads REPORT_CODE = 'A''1'; for null it reads REPORT_CODE = ''.
                sb.AppendFormat(" SELECT COUNT(*) FROM MTX_REPORT WHERE REPORT_CODE = '{0}'   ", EscapeSqlValue(reportCode));
                returnPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, sb.ToString(), t, 0);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.Logger.WriteLog(this, "getReportCodeCount", returnPacket.ErrorMessage, true);
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:getReportCodeCount" + "::" + returnPacket.ErrorMessage, 1);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "getReportCodeCount", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        /// <summary>
        /// 유저의 소속 그룹정보를 가져온다.
        /// </summary>
        public ReturnPacket getUserRoll(BaseGlobal global)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repRequestValue;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);

                global.Logger.WriteLog(this, "getUserRoll", "", false);
                StringBuilder sb = new StringBuilder(500);
                // Only group codes present in MTX_GROUP and linked to the user through
                // MTX_GROUP_LINK come back; the inner join drops a link row that points at a
                // missing group.
                sb.Append("  SELECT T1.GROUP_CODE ");
                sb.Append("  FROM MTX_GROUP T1 ");
                sb.Append("  INNER JOIN MTX_GROUP_LINK T2  ");
                sb.Append("       ON T1.GROUP_CODE = T2.GROUP_CODE ");
                // The user code is quote-doubled inline, the same rule EscapeSqlValue applies. A
                // null user code would throw here and end in the catch with that exception's
                // message.
                sb.AppendFormat("  WHERE T2.USER_CODE = '{0}' ", global.UserInfo.User.code.Replace("'", "''"));

                returnPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, sb.ToString(), t, 0);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.Logger.WriteLog(this, "getUserRoll", returnPacket.ErrorMessage, true);
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:getUserRoll" + "::" + returnPacket.ErrorMessage, 1);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "getUserRoll", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        /// <summary>
        /// 사용자 옵션정보를 가져온다.
        /// </summary>
        public ReturnPacket getServerOptions(BaseGlobal global)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repRequestValue;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);

                global.Logger.WriteLog(this, "getServerOptions", "", false);

                // No WHERE and no ORDER BY, so every option row is returned in the order the
                // database yields.
                returnPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, " SELECT OPTION_CODE, OPTION_VALUE FROM MTX_OPTION ", t, 0);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.Logger.WriteLog(this, "getServerOptions", returnPacket.ErrorMessage, true);
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:getServerOptions" + "::" + returnPacket.ErrorMessage, 1);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "getServerOptions", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        /// <summary>
        /// 메타연결 정보 취득
        /// </summary>
        public ReturnPacket getMetaLinkInfo(BaseGlobal global, bool forInput)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repRequestValue;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);

                global.Logger.WriteLog(this, "getMetaLinkInfo", "", false);
                StringBuilder sb = new StringBuilder(500);
                // DISTINCT folds the many object rows of one schema into one line per source SID,
                // schema and link target.
                sb.Append(" SELECT DISTINCT T1.DBMS_SID,  T1.SCHEMA_NAME ");
                sb.Append("               , T2.TO_DBMS_SID, T2.TO_SCHEMA_NAME   ");
                sb.Append(" FROM MTX_META_OBJECT T1   ");
                // forInput true keeps every schema found in MTX_META_OBJECT, with TO_DBMS_SID and
                // TO_SCHEMA_NAME null where no link row exists; false keeps only linked schemas.
                // With schema A linked and schema B not, true returns A and B (B with nulls) and
                // false returns only A.
                if (forInput)
                {
                    sb.Append(" LEFT OUTER JOIN MTX_META_LINK T2 ON T1.DBMS_SID = T2.DBMS_SID   ");
                    sb.Append("                            AND T1.SCHEMA_NAME = T2.SCHEMA_NAME  ");
                }
                else
                {
                    sb.Append(" INNER JOIN MTX_META_LINK T2 ON T1.DBMS_SID = T2.DBMS_SID   ");
                    sb.Append("                            AND T1.SCHEMA_NAME = T2.SCHEMA_NAME  ");
                }
                // Sorting is on the source SID and schema only, so several targets for one schema
                // come out in no fixed order among themselves.
                sb.Append(" ORDER BY T1.DBMS_SID ASC, T1.SCHEMA_NAME ASC  ");

                returnPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, sb.ToString(), t, 0);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.Logger.WriteLog(this, "getMetaLinkInfo", returnPacket.ErrorMessage, true);
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:getMetaLinkInfo" + "::" + returnPacket.ErrorMessage, 1);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "getMetaLinkInfo", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        /// <summary>
        /// 언어 구분 정보를 가져온다.
        /// </summary>
        public ReturnPacket GetLanguageInfo(BaseGlobal global)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repCommandService;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);

                global.Logger.WriteLog(this, "GetLanguageInfo", "", false);

                // Service "R110" is called with all nine slots empty, so nothing from the user or
                // the arguments shapes this request.
                returnPacket.ServiceCode = global.CoreConnection.ExecuteService("R110", t
                        , string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.Logger.WriteLog(this, "GetLanguageInfo", returnPacket.ErrorMessage, true);
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:GetLanguageInfo" + "::" + returnPacket.ErrorMessage, 1);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "GetLanguageInfo", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        /// <summary>
        /// Removes one entity's metadata. Both DELETE statements go out in one ExecuteDML request,
        /// joined by BIConstants.QUERY_SEPARATOR: MTX_META_OBJECT first and MTX_META_ATTR second,
        /// each matching ENTITY_CODE after quote doubling.
        /// </summary>
        public ReturnPacket DeleteExtentionTable(BaseGlobal global, string entityCode)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            try
            {
                // Marked repExecuteNonQuery with an Object result, matching the DML path; no rows
                // are expected back.
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repExecuteNonQuery;
                returnPacket.ReturnType = ReturnValueType.Object;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);
                string query =
                    "DELETE FROM MTX_META_OBJECT WHERE ENTITY_CODE = '" + EscapeSqlValue(entityCode) + "'" + BIConstants.QUERY_SEPARATOR +
                    "DELETE FROM MTX_META_ATTR WHERE ENTITY_CODE = '" + EscapeSqlValue(entityCode) + "'";

                // The full statement text goes to the repository work log before it runs. The
                // error entry below uses the same packet key, so both log entries refer to one
                // request.
                global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingWorkLog, global.ConfigHelper.RepositoryName, t.PacketUniqueKey, query);

                global.Logger.WriteLog(this, "DeleteExtentionTable", query, false);
                // repResponseNone is passed here, while the public ExecuteDML below asks for
                // repResponseValue.
                returnPacket.ServiceCode = global.CoreConnection.ExecuteDML(global.ConfigHelper.RepositoryName, query, t, MatrixCoreLib.enResponseType.repResponseNone);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.Logger.WriteLog(this, "DeleteExtentionTable", returnPacket.ErrorMessage, true);
                    // This error line also carries the entity code, so the failing entity can be
                    // identified from the LogWrite output alone.
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:DeleteExtentionTable" + "::" + entityCode + ":" + returnPacket.ErrorMessage, 1);

                    global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingError, global.ConfigHelper.RepositoryName, t.PacketUniqueKey, returnPacket.ErrorMessage);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "DeleteExtentionTable", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        /// <summary>
        /// 쿼리 실행 ( DML 구문이 아닌 쿼리를 실행시킬때 사용 )
        /// </summary>
        public ReturnPacket ExecuteNoneQuery(BaseGlobal global, string Query)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repCommandService;
                returnPacket.ReturnType = ReturnValueType.Object;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);

                // The work log is written before the call and the error log after a failure, both
                // keyed by t.PacketUniqueKey.
                global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingWorkLog, global.ConfigHelper.RepositoryName, t.PacketUniqueKey, Query);
                global.Logger.WriteLog(this, "ExecuteNoneQuery", Query, false);
                returnPacket.ServiceCode = global.CoreConnection.ExecuteService("#023", t
                    , global.ConfigHelper.RepositoryName, Query, "1"
                    , string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    // The failing query text is included in the LogWrite line, ahead of the error
                    // message.
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:ExecuteNoneQuery" + "::" + Query + ":" + returnPacket.ErrorMessage, 1);

                    global.Logger.WriteLog(this, "ExecuteNoneQuery", returnPacket.ErrorMessage, true);
                    global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingError, global.ConfigHelper.RepositoryName, t.PacketUniqueKey, returnPacket.ErrorMessage);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "ExecuteNoneQuery", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        /// <summary>
        /// DML 실행
        /// </summary>
        public ReturnPacket ExecuteDML(BaseGlobal global, string Query)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repExecuteNonQuery;
                returnPacket.ReturnType = ReturnValueType.Object;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);

                global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingWorkLog, global.ConfigHelper.RepositoryName, t.PacketUniqueKey, Query);

                global.Logger.WriteLog(this, "ExecuteDML", Query, false);
                returnPacket.ServiceCode = global.CoreConnection.ExecuteDML(global.ConfigHelper.RepositoryName, Query, t, MatrixCoreLib.enResponseType.repResponseValue);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:ExecuteDML" + "::" + Query + ":" + returnPacket.ErrorMessage, 1);
                    global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingError, global.ConfigHelper.RepositoryName, t.PacketUniqueKey, returnPacket.ErrorMessage);

                    global.Logger.WriteLog(this, "ExecuteDML", returnPacket.ErrorMessage, true);
                }
            }
            catch (Exception e)
            {
                // This catch logs the query text itself, where most catches here log an empty
                // string.
                global.Logger.WriteLog(this, "ExecuteDML", Query, e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        /// <summary>
        /// Record Set 으로 데이터 취득
        /// </summary>
        public ReturnPacket ExecuteRecordSet(BaseGlobal global, string dbmsCode, string sQuery)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repRequestValue;
                returnPacket.ReturnType = ReturnValueType.RecordSet;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);

                // The work log and the error log are both sent under dbmsCode rather than the
                // repository name.
                global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingWorkLog, dbmsCode, t.PacketUniqueKey, sQuery);
                global.Logger.WriteLog(this, "ExecuteRecordSet(" + dbmsCode + ")", sQuery, false);

                returnPacket.ServiceCode = global.CoreConnection.Execute(dbmsCode, sQuery, t, global.ConfigHelper.QueryMaxRowCount);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:ExecuteRecordSet" + "::" + sQuery + ":" + returnPacket.ErrorMessage, 1);
                    global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingError, dbmsCode, t.PacketUniqueKey, returnPacket.ErrorMessage);

                    global.Logger.WriteLog(this, "ExecuteRecordSet(" + dbmsCode + ")", returnPacket.ErrorMessage, true);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "ExecuteRecordSet(" + dbmsCode + ")", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        /// <summary>
        /// 데이터테이블로 데이터 조회
        /// </summary>
        public ReturnPacket ExecuteDataTable(BaseGlobal global, string dbmsCode, string sQuery, int maxRowCnt)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repRequestValue;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);

                returnPacket.ServiceCode = global.CoreConnection.Connect(dbmsCode, null);
                // WaitForResponse follows Connect before ServiceCode is checked; every method here
                // that connects keeps this order.
                global.CoreConnection.WaitForResponse();

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;

                    // The throw routes the failure into the catch, which replaces ErrorMessage
                    // with the exception text: a connect error "E" ends up as "Connection fail:E".
                    throw new Exception("Connection fail:" + returnPacket.ErrorMessage);
                }

                global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingWorkLog, dbmsCode, t.PacketUniqueKey, sQuery);
                global.Logger.WriteLog(this, "ExecuteDataTable(" + dbmsCode + ")", sQuery, false);

                // maxRowCnt is passed through unchanged; no default is applied here.
                returnPacket.ServiceCode = global.CoreConnection.Execute(dbmsCode, sQuery, t, maxRowCnt);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:ExecuteRecordSet" + "::" + sQuery + ":" + returnPacket.ErrorMessage, 1);
                    global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingError, dbmsCode, t.PacketUniqueKey, returnPacket.ErrorMessage);

                    global.Logger.WriteLog(this, "ExecuteDataTable(" + dbmsCode + ")", returnPacket.ErrorMessage, true);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "ExecuteDataTable(" + dbmsCode + ")", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        /// <summary>
        /// Query배치실행
        /// </summary>
        public ReturnPacket ExecuteDataCollection(BaseGlobal global, QueryDataCollectionPacket cols)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            // Created before the try so the finally block can end it on every path out of the try.
            CoreBatchExecuter coreBatch = new CoreBatchExecuter(global);
            try
            {
                // The "FILE" key is written back into cols.KeyTag, replacing any value the caller
                // set. It serves as the upload file name and later as the final packet key.
                cols.KeyTag = global.CoreConnection.GetUniqueKey("FILE");

                string tmpFileName = cols.KeyTag;
                // Initial capacity is 1048576 characters, twice the 524288 threshold at which
                // fnSendQueryToRepogitory uploads.
                StringBuilder sb = new StringBuilder(1048576);

                global.ProgressBar.SetProgressStatus("STATUS_TRANSACTION_WORKING");

                string querySeparator = BIConstants.QUERY_SEPARATOR;
                // totalCount is fixed before the loop and only feeds the progress text, for
                // example 3 of 40.
                int queryCount = 0, totalCount = cols.DataPcketCollection.Count;

                foreach (QueryDataPacket qp in cols.DataPcketCollection)
                {
                    // Cancelling between packets returns at once with the localized cancel message
                    // and hides the progress bar. Statements already uploaded are not followed by
                    // the "#025" call.
                    if (global.ProgressBar.Canceled)
                    {
                        global.Logger.WriteLog(this, "ExecuteDataCollection()", "작업 취소", false);
                        returnPacket.ErrorMessage = global.ReourceHelper.GetString("STATUS_USER_JOB_CANCEL");
                        global.ProgressBar.HideProgressBar();

                        return returnPacket;
                    }
                    queryCount++;
                    global.ProgressBar.SetProgressStatus("STATUS_TRANSACTION_QUERY_MAKE", queryCount, totalCount);
                    // Each statement is terminated by the separator. Script packets contribute
                    // their TableName text as a statement of its own. A WorkType outside these
                    // four appends nothing, yet the flush check still runs.
                    if (qp.WorkType == WorkType.Insert)
                    {
                        sb.Append(qp.GetInsertQuery() + querySeparator);
                    }
                    else if (qp.WorkType == WorkType.Update)
                    {
                        sb.Append(qp.GetUpdateQuery() + querySeparator);
                    }
                    else if (qp.WorkType == WorkType.Delete)
                    {
                        sb.Append(qp.GetDeleteQuery() + querySeparator);
                    }
                    else if (qp.WorkType == WorkType.Script)
                    {
                        sb.Append(qp.TableName + querySeparator);
                    }

                    // With chkSize true this call uploads only once the buffer holds at least
                    // 524288 characters, and then empties it. Below that it returns a blank packet
                    // and the loop keeps appending.
                    returnPacket = fnSendQueryToRepogitory(global, ref sb, tmpFileName, true);
                    // An upload error becomes an exception prefixed with "[Server transfer
                    // error:#024]", which the catch then stores as ErrorMessage.
                    if (!string.IsNullOrEmpty(returnPacket.ErrorMessage))
                        throw new Exception("[Server transfer error:#024]" + returnPacket.ErrorMessage);
                }

                // chkSize false forces an upload of whatever is left, even an empty buffer, so
                // every statement has reached "#024" before "#025" is called.
                returnPacket = fnSendQueryToRepogitory(global, ref sb, tmpFileName, false);
                if (!string.IsNullOrEmpty(returnPacket.ErrorMessage))
                    throw new Exception("[Server transfer error:#024]" + returnPacket.ErrorMessage);

                // The packet returned by the last flush is reused: it is retyped here and given
                // KeyTag as its key.
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repCommandService;
                returnPacket.ReturnType = ReturnValueType.Object;
                returnPacket.PacketUniqueKey = cols.KeyTag;

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);

                coreBatch.BeginTrans();
                global.Logger.WriteLog(this, "ExecuteDataCollection().ExecuteService(#025)", "", false);
                global.ProgressBar.SetProgressStatus("STATUS_COMMIT_TRAN");
                // "#025" gets the repository name, an empty query slot, "1" and the same path used
                // for every chunk, so it refers to the uploaded text instead of carrying SQL
                // itself.
                returnPacket.ServiceCode = global.CoreConnection.ExecuteService("#025", t
                    , global.ConfigHelper.RepositoryName, "", "1", GetSqlLoaderDirectory(tmpFileName)
                    , string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                if (returnPacket.ServiceCode < 0)
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;

                // Execute runs even after a negative ServiceCode. ErrorMessage, whether set above
                // or during this call, decides whether the method logs and returns early.
                coreBatch.Execute(returnPacket, true);
                if (!string.IsNullOrEmpty(returnPacket.ErrorMessage))
                {
                    global.Logger.WriteLog(this, "ExecuteDataCollection().ExecuteService(#025)", returnPacket.ErrorMessage, true);
                    return returnPacket;
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "ExecuteDataCollection()", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            finally
            {
                // EndTrans runs on success, error and cancellation alike.
                coreBatch.EndTrans();
                coreBatch = null;
            }
            return returnPacket;
        }

        /// <summary>
        /// 논리 스키마 컬럼 정보를 취득한다.
        /// </summary>
        public virtual ReturnPacket GetLogicalSchemaColumnInfo(BaseGlobal global, SchemaPacket sPacket)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repRequestValue;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);
                // sPacket travels with the request as BindTarget; this method does not read it
                // back.
                t.BindTarget = sPacket;

                // The attribute's TYPE_NO is exposed as the text column ATTR_TYPE_NO and the
                // object's as ENTITY_TYPE_NO, so the two TYPE_NO columns do not clash in the
                // result.
                string metaQuery = " SELECT A.ATTR_CODE, A.ENTITY_CODE, A.ATTR_SOURCE, TO_CHAR(A.TYPE_NO) AS ATTR_TYPE_NO,        A.ATTR_NAME, A.ATTR_SEQ, A.ATTR_KEY_YESNO,     " +
                                    "\t   CASE WHEN A.ATTR_KEY_YESNO = 'Y' THEN        " +
                                    "\t   \t\tTO_CHAR(A.ATTR_KEY_SEQ)                 " +
                                    "\t   ELSE                                         " +
                                    "\t   \t   ''                                       " +
                                    "\t   END ATTR_KEY_SEQ,                            " +
                                    "\t   A.ATTR_TYPE, A.ATTR_LENGTH,                  " +
                                    "\t   CASE WHEN  A.ATTR_PRECISION > 0 THEN         " +
                                    "\t   \t\tTO_CHAR(A.ATTR_PRECISION)               " +
                                    "\t   ELSE                                         " +
                                    "\t   \t   ''                                       " +
                                    "\t   END ATTR_PRECISION,                          " +
                                    "\t   CASE WHEN  A.ATTR_SCALE > 0 THEN             " +
                                    "\t   \t\tTO_CHAR(A.ATTR_SCALE)                   " +
                                    "\t   ELSE                                         " +
                                    "\t   \t   ''                                       " +
                                    "\t   END ATTR_SCALE, A.ATTR_ISNULL,               " +
                                    "\t   A.ATTR_COMMENTS , B.DBMS_CODE, B.DBMS_SID,   " +
                                    "\t   B.TYPE_NO AS ENTITY_TYPE_NO , B.ENTITY_SOURCE, " +
                                    "\t   B.SCHEMA_NAME                                 " +
                                    "FROM MTX_META_ATTR A, MTX_META_OBJECT B             " +
                                    "WHERE A.ENTITY_CODE = B.ENTITY_CODE                 " +
                                    "AND  A.ENTITY_CODE = '" + EscapeSqlValue(sPacket.EntityCode) + "'  ORDER BY A.ATTR_SEQ ASC ";
                global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingWorkLog, global.ConfigHelper.RepositoryName, t.PacketUniqueKey, metaQuery);

                global.Logger.WriteLog(this, "GetLogicalSchemaColumnInfo()", metaQuery, false);
                returnPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, metaQuery, t, 0);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:ExecuteRecordSet" + "::" + metaQuery + ":" + returnPacket.ErrorMessage, 1);
                    global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingError, global.ConfigHelper.RepositoryName, t.PacketUniqueKey, returnPacket.ErrorMessage);

                    global.Logger.WriteLog(this, "GetLogicalSchemaColumnInfo()", returnPacket.ErrorMessage, true);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "GetLogicalSchemaColumnInfo()", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        /// <summary>
        /// 논리 스키마 데이터 정보를 취득한다.
        /// </summary>
        public ReturnPacket GetLogicalSchemaDataInfo(BaseGlobal global, DataTable attrInfo, SchemaPacket sPacket)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repRequestValue;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);
                t.BindTarget = sPacket;

                string connCode = "";
                string attrQuery = "";

                // attrInfo must hold at least one row. Null or empty throws "attribute info is
                // null", which the catch stores as ErrorMessage.
                if (attrInfo == null || attrInfo.Rows.Count < 1)
                    throw new Exception("attribute info is null");

                // Only row 0 is read, so any DBMS_CODE on later rows is ignored.
                connCode = attrInfo.Rows[0]["DBMS_CODE"].ToString();

                // Every branch of the switch below replaces the default "SELECT ", so it is never
                // sent as is.
                string sSourcePart = "SELECT ";

                switch (global.getDBMSType(sPacket.DBMSCode))
                {
                    case enDBType.dbPostgreSQL:
                        // A virtual entity's EntitySource goes in as a derived table: source
                        // "SELECT A FROM T" becomes "SELECT RS.* FROM (SELECT A FROM T) RS".
                        if (sPacket.NodeTagType == enMetaType.mtStVirtual)
                        {
                            sSourcePart = "SELECT RS.*"
                                + "  FROM (" + sPacket.EntitySource + ") RS   ";
                        }
                        else
                        {
                            string sDbmsSid = sPacket.DBMSSID;
                            string sSchemaCode = sPacket.SchemaCode;

                            // getMetaLinkInfo may replace the SID and the schema through its ref
                            // arguments; only the returned schema is used below.
                            global.getMetaLinkInfo(ref sDbmsSid, ref sSchemaCode);

                            string sEntitySource = sPacket.EntitySource;

                            // When the linked schema differs, every "old." prefix in the source is
                            // rewritten: SchemaCode "SRC", linked schema "TGT" and source
                            // "SRC.EMP" give "TGT.EMP".
                            if (sPacket.SchemaCode != sSchemaCode)
                                sEntitySource = sEntitySource.Replace(sPacket.SchemaCode + ".", sSchemaCode + ".");

                            // Each dot-separated part is put in double quotes, so PostgreSQL keeps
                            // its case: TGT.emp becomes "TGT"."emp". RemoveEmptyEntries drops
                            // empty parts, so "a..b" yields "a"."b".
                            string[] sTokenEntity = sEntitySource.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                            sEntitySource = "";
                            for (int i = 0; i < sTokenEntity.Length; i++)
                            {
                                if (!string.IsNullOrEmpty(sEntitySource))
                                    sEntitySource += ".";
                                sEntitySource = sEntitySource + "\"" + sTokenEntity[i] + "\"";
                            }

                            sSourcePart = "SELECT *"
                            + "  FROM   " + sEntitySource + " ";
                        }
                        break;
                    // For these types there is no link lookup and no schema rewrite; the entity is
                    // read by EntityLogicalName exactly as stored.
                    case enDBType.dbSAPHana:
                    case enDBType.dbTibero4:
                    case enDBType.dbTibero5:
                    case enDBType.dbQubeDB:
                    case enDBType.dbEAPDB:
                    case enDBType.dbMySQL:
                        if (sPacket.NodeTagType == enMetaType.mtStVirtual)
                        {
                            sSourcePart = "SELECT RS.*"
                                + "  FROM (" + sPacket.EntitySource + ") RS   ";
                        }
                        else
                        {
                            string sEntitySource = sPacket.EntityLogicalName;

                            sSourcePart = "SELECT *"
                            + "  FROM   " + sEntitySource + " ";
                        }
                        break;
                    // Any other DBMS type gets the same link lookup and schema rewrite as
                    // PostgreSQL but no quoting, so names are sent as written.
                    default:
                        if (sPacket.NodeTagType == enMetaType.mtStVirtual)
                        {
                            sSourcePart = "SELECT RS.*"
                                + "  FROM (" + sPacket.EntitySource + ") RS   ";
                        }
                        else
                        {
                            string sDbmsSid = sPacket.DBMSSID;
                            string sSchemaCode = sPacket.SchemaCode;

                            global.getMetaLinkInfo(ref sDbmsSid, ref sSchemaCode);

                            string sEntitySource = sPacket.EntitySource;

                            if (sPacket.SchemaCode != sSchemaCode)
                                sEntitySource = sEntitySource.Replace(sPacket.SchemaCode + ".", sSchemaCode + ".");

                            sSourcePart = "SELECT *"
                            + "  FROM   " + sEntitySource + " ";
                        }
                        break;
                }

                attrQuery = sSourcePart;

                // The work log is written before Connect, so the entry exists even when connecting
                // fails.
                global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingWorkLog, connCode, t.PacketUniqueKey, attrQuery);
                global.Logger.WriteLog(this, "GetLogicalSchemaDataInfo()", attrQuery, false);

                // The connection is opened only after the SQL is built, so a bad attrInfo fails
                // before any connect attempt.
                returnPacket.ServiceCode = global.CoreConnection.Connect(connCode, null);
                global.CoreConnection.WaitForResponse();

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;

                    // The thrown text, "Connection Fail " plus the last error, replaces the
                    // ErrorMessage set just above once the catch runs.
                    throw new Exception("Connection Fail " + global.CoreConnection.GetLastError().ErrorMessage);
                }

                // Rows are capped with ConfigHelper.QueryMaxRowCount.
                returnPacket.ServiceCode = global.CoreConnection.Execute(connCode, attrQuery, t, global.ConfigHelper.QueryMaxRowCount);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:GetLogicalSchemaDataInfo" + "::" + attrQuery + ":" + returnPacket.ErrorMessage, 1);
                    global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingError, connCode, t.PacketUniqueKey, returnPacket.ErrorMessage);

                    global.Logger.WriteLog(this, "GetLogicalSchemaDataInfo()", returnPacket.ErrorMessage, true);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "GetLogicalSchemaDataInfo()", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        /// <summary>
        /// 논리 스키마 조회 정보를 취득한다.
        /// </summary>
        public virtual ReturnPacket GetLogicalSchemaSearchInfo(BaseGlobal global, string dbmsSid, string keyword)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repRequestValue;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);

                // The keyword is quote-doubled in place before it goes into '%...%'. A null
                // keyword throws here and ends in the catch. An empty one gives LIKE '%%', which
                // matches every non-null name or comment.
                keyword = keyword.Replace("'", "''"); //싱글콜트 치환

                // Both joins in the object half are inner, so an object with no relation row to a
                // parent of the listed types is not found, even when its name matches.
                string metaQuery = " SELECT TYPE_NO, CODE, NAME, DESCRIPTION, PARENT_NAME, SCHEMA_NAME "
                                    + ", ENTITY_SOURCE, PARENT_ENTITY_CODE "
                                    + "  FROM    "
                                    + "(    "
                                    + "SELECT A.TYPE_NO     "
                                    + "\t   , A.ENTITY_CODE        AS CODE     "
                                    + "\t   , A.ENTITY_LOGICALNAME AS NAME    "
                                    + "\t   , A.ENTITY_COMMENTS    AS DESCRIPTION     "
                                    + "\t   , B.ENTITY_LOGICALNAME AS  PARENT_NAME     "
                                    + "\t   , A.SCHEMA_NAME        AS SCHEMA_NAME     "
                                    + "\t   , A.ENTITY_SOURCE      AS ENTITY_SOURCE     "
                                    + "\t   , A.PARENT_ENTITY_CODE   AS PARENT_ENTITY_CODE     "
                                    + "FROM MTX_META_OBJECT A       "
                                    + "INNER JOIN MTX_META_RELATION C ON A.ENTITY_CODE = C.ENTITY_CODE       "
                                    + "INNER JOIN MTX_META_OBJECT B ON C.P_ENTITY_CODE = B.ENTITY_CODE  AND B.TYPE_NO IN (11,12,14,9) "
                                    + "WHERE A.TYPE_NO IN (1,2, 3, 4, 5,6)  AND  A.DBMS_SID = '" + EscapeSqlValue(dbmsSid) + "'"
                                    + "    AND (A.ENTITY_LOGICALNAME LIKE '%" + keyword + "%' OR A.ENTITY_COMMENTS LIKE '%" + keyword + "%')"
                                    + "    UNION ALL"
                                    + "    SELECT CASE A.TYPE_NO"
                                    + "    \t   WHEN 7 THEN  7"
                                    + "    \t   ELSE 10 END       AS TYPE_NO"
                                    + "    \t   , A.ATTR_CODE     AS CODE "
                                    + "    \t   , A.ATTR_NAME     AS NAME    "
                                    + "     , A.ATTR_COMMENTS AS DESCRIPTION   "
                                    + "\t   , B.ENTITY_LOGICALNAME AS PARENT_NAME "
                                    + "   \t   , B.SCHEMA_NAME  AS SCHEMA_NAME"
                                    + "   \t   , B.ENTITY_SOURCE AS ENTITY_SOURCE     "
                                    + "\t   , B.ENTITY_CODE AS PARENT_ENTITY_CODE     "
                                    + " FROM MTX_META_ATTR A "
                                    + "INNER JOIN MTX_META_OBJECT B ON A.ENTITY_CODE = B.ENTITY_CODE "
                                    + " WHERE B.DBMS_SID = '" + EscapeSqlValue(dbmsSid) + "'"
                                    + "    AND (A.ATTR_NAME LIKE '%" + keyword + "%' OR A.ATTR_COMMENTS LIKE '%" + keyword + "%')"
                                    + "    ) VRS ORDER BY TYPE_NO ASC, PARENT_NAME ASC ";
                global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingWorkLog, dbmsSid, t.PacketUniqueKey, metaQuery);

                global.Logger.WriteLog(this, "GetLogicalSchemaSearchInfo()", metaQuery, false);
                returnPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, metaQuery, t, 0);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:GetLogicalSchemaSearchInfo" + "::" + metaQuery + ":" + returnPacket.ErrorMessage, 1);
                    global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingError, dbmsSid, t.PacketUniqueKey, returnPacket.ErrorMessage);

                    global.Logger.WriteLog(this, "GetLogicalSchemaSearchInfo()", returnPacket.ErrorMessage, true);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "GetLogicalSchemaSearchInfo()", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        /// <summary>
        /// Security 관련 정보를 조회하여 리턴한다.
        /// </summary>
        public virtual ReturnPacket GetAuthorityList(BaseGlobal global, string authObjectCode)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repRequestValue;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);

                string metaQuery =
                    "SELECT A.AUTH_SUBJECT_CODE            " +
                    ", C.NAME  AS SUBJECT_NAME         " +
                    ",A.AUTH_OBJECT_CODE            " +
                    ",A.SUBJECT_CODE                " +
                    ",A.OBJECT_CODE                 " +
                    ",A.AUTHORITY_NO                " +
                    ",A.ROWAUTH_CODE                " +
                    ",B.AUTH_COMMENTS               " +
                    ",B.AUTH_PRIORITY               " +
                    ",B.AUTH_GROUP_CODE       " +
                    "FROM MTX_META_AUTHORITY A           " +
                    "LEFT OUTER JOIN MTX_META_ROWAUTH B ON  B.ENTITY_CODE = A.AUTH_OBJECT_CODE  " +
                    "AND B.ROWAUTH_CODE = A.ROWAUTH_CODE       " +
                    "INNER JOIN (        " +
                    "SELECT 'U0' AS TYPE,USER_CODE AS CODE,  USER_NAME AS NAME FROM MTX_USER         " +
                    "UNION ALL        " +
                    "SELECT 'G0' AS TYPE,GROUP_CODE AS CODE,  GROUP_NAME AS NAME FROM MTX_GROUP         " +
                    "UNION ALL        " +
                    "SELECT 'O0' AS TYPE,ORG_CODE  AS CODE,   ORG_NAME AS NAME FROM MTX_ORG       " +
                    ") C ON C.TYPE = A.SUBJECT_CODE AND C.CODE = A.AUTH_SUBJECT_CODE " +
                    "WHERE A.AUTH_OBJECT_CODE = '" + EscapeSqlValue(authObjectCode) + "'";
                global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingWorkLog, global.ConfigHelper.RepositoryName, t.PacketUniqueKey, metaQuery);

                global.Logger.WriteLog(this, "GetAuthorityList(" + authObjectCode + ")", metaQuery, false);
                // Unlike most repository reads here, this one passes ConfigHelper.QueryMaxRowCount
                // instead of 0.
                returnPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, metaQuery, t, global.ConfigHelper.QueryMaxRowCount);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:GetAuthorityList" + "::" + metaQuery + ":" + returnPacket.ErrorMessage, 1);
                    global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingError, global.ConfigHelper.RepositoryName, t.PacketUniqueKey, returnPacket.ErrorMessage);

                    global.Logger.WriteLog(this, "GetAuthorityList(" + authObjectCode + ")", returnPacket.ErrorMessage, true);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "GetAuthorityList(" + authObjectCode + ")", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        /// <summary>
        /// Uploads the statements gathered in sb through service "#024" to the path for
        /// saveFileName, but only when needed: with chkSize true it waits until the buffer reaches
        /// 524288 characters, and with chkSize false it always uploads. Each upload gets its own
        /// "MKEY" packet key and its own CoreBatchExecuter. An empty ErrorMessage in the result
        /// means nothing failed, whether or not anything was sent.
        /// </summary>
        protected ReturnPacket fnSendQueryToRepogitory(BaseGlobal global, ref StringBuilder sb, string saveFileName, bool chkSize)
        {
            CoreBatchExecuter coreBatch = null;
            ReturnPacket returnPacket = new ReturnPacket();
            TransPacket t = null;
            // 1048576 / 2 = 524288 characters, the upload threshold when chkSize is true.
            int querySize = 1048576 / 2;

            try
            {
                bool bChkSize = true;
                // A cancelled progress bar returns the cancel message, even on the forced final
                // call. Every caller then throws "[Server transfer error:#024]" plus that message,
                // and its catch stores it.
                if (global.ProgressBar.Canceled)
                {
                    returnPacket.ErrorMessage = global.ReourceHelper.GetString("STATUS_USER_JOB_CANCEL");
                    return returnPacket;
                }

                // bChkSize starts true and is cleared only when the check is requested and the
                // buffer is short. chkSize false always uploads; chkSize true skips at 300000
                // characters and uploads at 524288 or more.
                if (chkSize)
                {
                    if (sb.Length < querySize)
                    {
                        bChkSize = false;
                    }
                }

                if (bChkSize)
                {
                    // The batch object is created only for an actual upload, so a skipped call
                    // leaves coreBatch null.
                    coreBatch = new CoreBatchExecuter(global);
                    coreBatch.BeginTrans();

                    returnPacket.RequestType = MatrixCoreLib.enRequestType.repCommandService;
                    returnPacket.ReturnType = ReturnValueType.Object;
                    returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("MKEY");

                    t = new TransPacket(returnPacket.PacketUniqueKey);

                    global.ProgressBar.SetProgressStatus("STATUS_TRANSACTION_UPLOAD");

                    global.Logger.WriteLog(this, "fnSendQueryToRepogitory(" + saveFileName + ")", sb.ToString(), false);
                    // The whole buffer text goes in the query slot, together with the repository
                    // name, "1" and the sqlloader path. "#025" later receives the same leading
                    // slots with an empty query.
                    returnPacket.ServiceCode = global.CoreConnection.ExecuteService("#024", t
                            , global.ConfigHelper.RepositoryName, sb.ToString(), "1", GetSqlLoaderDirectory(saveFileName)
                            , string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                    if (returnPacket.ServiceCode < 0)
                    {
                        returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    }
                    // Execute runs regardless of the service code; the ErrorMessage check after it
                    // decides the outcome.
                    coreBatch.Execute(returnPacket, true);
                    if (!string.IsNullOrEmpty(returnPacket.ErrorMessage))
                    {
                        global.Logger.WriteLog(this, "fnSendQueryToRepogitory(" + saveFileName + ")", returnPacket.ErrorMessage, true);
                        return returnPacket;
                    }
                    // The caller's builder is passed by ref and emptied only after a clean upload,
                    // so on failure the unsent text stays in it. Every caller here aborts on that
                    // failure anyway.
                    sb.Remove(0, sb.Length);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "fnSendQueryToRepogitory(" + saveFileName + ")", "", e);
                // Unlike the other catches here, this one stores the message before calling
                // Publish.
                returnPacket.ErrorMessage = e.Message.ToString();
                global.ExceptionHelper.Publish(e);
            }
            finally
            {
                // EndTrans is called only when an upload began, since coreBatch is null otherwise.
                if (coreBatch != null)
                    coreBatch.EndTrans();

                coreBatch = null;
            }
            return returnPacket;
        }

        /// <summary>
        /// Rewrites the stored copy of one report document. It first queues deletes for all five
        /// report tables by REPORT_CODE, then inserts the report row and one row per meta field,
        /// per diagram link, per diagram table and per table field. Each packet is rendered with
        /// GetExecuteQuery, appended after a separator and offered to fnSendQueryToRepogitory; the
        /// collection is then cleared so no statement is written twice. A forced final upload and
        /// one "#025" call finish the run.
        /// </summary>
        public ReturnPacket SetMetaReport(BaseGlobal global, Document doc)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            // Created before the try so finally can end it; BeginTrans is called only right before
            // "#025".
            CoreBatchExecuter coreBatch = new CoreBatchExecuter(global);
            try
            {
                // tmpFileName names the upload path. collection.KeyTag, a second unique key,
                // becomes the packet key of the final "#025" call.
                string tmpFileName = global.CoreConnection.GetUniqueKey("PKET");
                StringBuilder sb = new StringBuilder(1048576);

                global.Logger.WriteLog(this, "SetMetaReport(" + doc.Name + ")", "START", false);

                QueryDataCollectionPacket collection = new QueryDataCollectionPacket();
                collection.KeyTag = global.CoreConnection.GetUniqueKey("PKET");
                QueryDataPacket q = null;


                global.ProgressBar.SetProgressStatus("STATUS_META_REPORT_CREATE");
                //DELETE

                q = new QueryDataPacket(collection.DataPcketCollection.Count.ToString());
                // The five deletes cover exactly the tables this method fills later, and they come
                // before every insert in the buffer. The report's old rows are therefore removed
                // ahead of its new rows within the same uploaded run.
                q.TableName = "MTX_META_REPORT";
                q.WorkType = WorkType.Delete;
                q.Columns.Add(new ColumnItem("REPORT_CODE", doc.Key, ColumnType.String, true));
                collection.DataPcketCollection.Add(q);

                q = new QueryDataPacket(collection.DataPcketCollection.Count.ToString());
                q.TableName = "MTX_META_R_FIELD";
                q.WorkType = WorkType.Delete;
                q.Columns.Add(new ColumnItem("REPORT_CODE", doc.Key, ColumnType.String, true));
                collection.DataPcketCollection.Add(q);

                q = new QueryDataPacket(collection.DataPcketCollection.Count.ToString());
                q.TableName = "MTX_META_D_LINK";
                q.WorkType = WorkType.Delete;
                q.Columns.Add(new ColumnItem("REPORT_CODE", doc.Key, ColumnType.String, true));
                collection.DataPcketCollection.Add(q);

                q = new QueryDataPacket(collection.DataPcketCollection.Count.ToString());
                q.TableName = "MTX_META_D_TABLE";
                q.WorkType = WorkType.Delete;
                q.Columns.Add(new ColumnItem("REPORT_CODE", doc.Key, ColumnType.String, true));
                collection.DataPcketCollection.Add(q);

                q = new QueryDataPacket(collection.DataPcketCollection.Count.ToString());
                q.TableName = "MTX_META_D_FIELD";
                q.WorkType = WorkType.Delete;
                q.Columns.Add(new ColumnItem("REPORT_CODE", doc.Key, ColumnType.String, true));
                collection.DataPcketCollection.Add(q);
                // GetExecuteQuery renders all five delete packets at once. From here on each block
                // is preceded, not followed, by the separator.
                sb.Append(collection.GetExecuteQuery());
                returnPacket = fnSendQueryToRepogitory(global, ref sb, tmpFileName, true);
                if (!string.IsNullOrEmpty(returnPacket.ErrorMessage))
                    throw new Exception("[Server transfer error:#024]" + returnPacket.ErrorMessage);
                // Clearing after each append keeps GetExecuteQuery from rendering the same packet
                // into the buffer a second time.
                collection.DataPcketCollection.Clear();

                global.Logger.WriteLog(this, "SetMetaReport(" + doc.Name + ")", "Report 테이블 등록(MTX_META_REPORT)", false);

                //INSERT
                q = new QueryDataPacket(collection.DataPcketCollection.Count.ToString());
                // Each QueryDataPacket id is the collection's current count as text. It is "0"
                // here because the collection was just cleared.
                q.TableName = "MTX_META_REPORT";
                q.WorkType = WorkType.Insert;
                q.Columns.Add(new ColumnItem("REPORT_CODE", doc.Key, ColumnType.String, true));
                q.Columns.Add(new ColumnItem("REPORT_NAME", doc.Name, ColumnType.String, false));
                q.Columns.Add(new ColumnItem("DBMS_CODE", doc.ConnectionInfo.Key, ColumnType.String, false));
                q.Columns.Add(new ColumnItem("REPORT_COMMENTS", doc.Description, ColumnType.String, false));
                // Both date columns take their text from GetSysDateText on the object BizFactory
                // returns, fetched once per column.
                q.Columns.Add(new ColumnItem("CREATE_DATE", BizFactory.GetBizObject(global).GetSysDateText(), ColumnType.DateTime, false));
                q.Columns.Add(new ColumnItem("MODIFY_DATE", BizFactory.GetBizObject(global).GetSysDateText(), ColumnType.DateTime, false));
                collection.DataPcketCollection.Add(q);

                sb.Append(BIConstants.QUERY_SEPARATOR);
                sb.Append(collection.GetExecuteQuery());
                returnPacket = fnSendQueryToRepogitory(global, ref sb, tmpFileName, true);
                if (!string.IsNullOrEmpty(returnPacket.ErrorMessage))
                    throw new Exception("[Server transfer error:#024]" + returnPacket.ErrorMessage);
                collection.DataPcketCollection.Clear();

                global.Logger.WriteLog(this, "SetMetaReport(" + doc.Name + ")", "Report Meta Field정보 등록(MTX_META_R_FIELD)", false);

                // i counts fields from 1 and doubles as FIELD_SEQ, so the first field in
                // collection order is stored with 1 and the second with 2.
                int i = 0;
                foreach (MetaFieldItem f in doc.FieldDocument.MetaFieldCollection)
                {
                    i++;
                    global.ProgressBar.SetProgressStatus("STATUS_META_REPORT_FIELD_CREATE", i, doc.FieldDocument.MetaFieldCollection.Count);

                    q = new QueryDataPacket(collection.DataPcketCollection.Count.ToString());
                    q.TableName = "MTX_META_R_FIELD";
                    q.WorkType = WorkType.Insert;
                    q.Columns.Add(new ColumnItem("REPORT_CODE", doc.Key, ColumnType.String, true));
                    q.Columns.Add(new ColumnItem("FIELD_CODE", f.Id, ColumnType.String, true));
                    q.Columns.Add(new ColumnItem("PARENT_FIELD_CODE", f.ParentID, ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("FIELD_NAME", f.Name, ColumnType.String, false));
                    // Enum values are stored through ToString("g"), which gives the member name,
                    // or the number when a value has no named member. The other enum columns of
                    // this row follow the same rule.
                    q.Columns.Add(new ColumnItem("DATA_TYPE", f.DataType.ToString("g"), ColumnType.String, false));
                    if (f.Formula == null)
                        q.Columns.Add(new ColumnItem("FORMULA", f.Id, ColumnType.String, false)); //FORMULA 가 NULL이면 오류가 나서 임시로 ID를 넣음
                    else
                    {
                        // Formula text goes through Utils.getByteString with a limit of 2000;
                        // descriptions use a limit of 300 below.
                        q.Columns.Add(new ColumnItem("FORMULA", Utils.getByteString(f.Formula, 2000), ColumnType.String, false));
                    }
                    q.Columns.Add(new ColumnItem("ROLLUP_TYPE", f.RollUpType.ToString("g"), ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("FIELD_TYPE", f.FIeldType.ToString("g"), ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("CATEGORY", f.Category.ToString("g"), ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("FIELD_COMMENTS", Utils.getByteString(f.Description, 300), ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("SUMMARY_TYPE", f.SummaryType.ToString("g"), ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("GROUP_ORDER", f.GroupOrder.ToString(), ColumnType.Numeric, false));
                    q.Columns.Add(new ColumnItem("AFTER_ROLLUP_TYPE", f.AfterRollUpType.ToString("g"), ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("PERIOD_ROLLUP_TYPE", f.PeriodRollUpType.ToString("g"), ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("FIELD_SEQ", i.ToString(), ColumnType.Numeric, false));

                    collection.DataPcketCollection.Add(q);
                    sb.Append(BIConstants.QUERY_SEPARATOR);
                    sb.Append(collection.GetExecuteQuery());
                    returnPacket = fnSendQueryToRepogitory(global, ref sb, tmpFileName, true);
                    if (!string.IsNullOrEmpty(returnPacket.ErrorMessage))
                        throw new Exception("[Server transfer error:#024]" + returnPacket.ErrorMessage);
                    collection.DataPcketCollection.Clear();

                }

                global.Logger.WriteLog(this, "SetMetaReport(" + doc.Name + ")", "Report Diagram Link 정보 등록(MTX_META_D_LINK)", false);
                i = 0;
                // Links are written in diagram order. LINK_NAME falls back to the link code when
                // the name is null or empty.
                foreach (LinkInfo li in doc.DiagramControl.Document.Links)
                {
                    i++;
                            global.ProgressBar.SetProgressStatus("STATUS_META_REPORT_DLINK_CREATE", i, doc.DiagramControl.Document.Links.Count);

                    q = new QueryDataPacket(collection.DataPcketCollection.Count.ToString());
                    q.TableName = "MTX_META_D_LINK";
                    q.WorkType = WorkType.Insert;
                    q.Columns.Add(new ColumnItem("REPORT_CODE", doc.Key, ColumnType.String, true));
                    q.Columns.Add(new ColumnItem("LINK_CODE", li.Code, ColumnType.String, true));
                    q.Columns.Add(new ColumnItem("PARENT_LINK_CODE", li.ParentCode, ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("LINK_NAME", string.IsNullOrEmpty(li.Name) ? li.Code : li.Name, ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("LINK_COMMENTS", li.Description, ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("PHYSICAL_CODE", li.PhysicalCode, ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("META_TYPE", li.Type.ToString(), ColumnType.String, false));

                    // Table codes are taken from the parent of each endpoint field, so From, To
                    // and their Parent must be set on every link.
                    q.Columns.Add(new ColumnItem("FROM_TABLE_CODE", li.From.Parent.Code, ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("FROM_FIELD_CODE", li.From.Code, ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("TO_TABLE_CODE", li.To.Parent.Code, ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("TO_FIELD_CODE", li.To.Code, ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("OPERATOR_TYPE", li.Operator, ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("JOIN_TYPE", li.JoinType.ToString(), ColumnType.String, false));

                    collection.DataPcketCollection.Add(q);
                    sb.Append(BIConstants.QUERY_SEPARATOR);
                    sb.Append(collection.GetExecuteQuery());
                    returnPacket = fnSendQueryToRepogitory(global, ref sb, tmpFileName, true);
                    if (!string.IsNullOrEmpty(returnPacket.ErrorMessage))
                        throw new Exception("[Server transfer error:#024]" + returnPacket.ErrorMessage);
                    collection.DataPcketCollection.Clear();
                }



                global.Logger.WriteLog(this, "SetMetaReport(" + doc.Name + ")", "Report Diagram Table 정보 등록(MTX_META_D_TABLE)", false);
                i = 0;
                // Each table row is followed at once by the rows of its own fields, so a table's
                // fields are uploaded right after it.
                foreach (TableInfo ti in doc.DiagramControl.Document.Tables)
                {
                    i++;

                    q = new QueryDataPacket(collection.DataPcketCollection.Count.ToString());
                    q.TableName = "MTX_META_D_TABLE";
                    q.WorkType = WorkType.Insert;
                    q.Columns.Add(new ColumnItem("REPORT_CODE", doc.Key, ColumnType.String, true));
                    q.Columns.Add(new ColumnItem("TABLE_CODE", ti.Code, ColumnType.String, true));
                    q.Columns.Add(new ColumnItem("PARENT_TABLE_CODE", ti.ParentCode, ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("TABLE_NAME", ti.Name, ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("TABLE_COMMENTS", ti.Description, ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("PHYSICAL_CODE", Utils.getByteString(ti.PhysicalCode, 2000), ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("META_TYPE", ti.Type.ToString(), ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("OWNER_NAME", ti.Owner, ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("CRITERIA", Utils.getByteString(ti.Criteria, 2000), ColumnType.String, false));
                    // The shape's rectangle coordinates are stored as numeric columns through
                    // ToString.
                    q.Columns.Add(new ColumnItem("POS_LEFT", ti.Shape.Rectangle.Left.ToString(), ColumnType.Numeric, false));
                    q.Columns.Add(new ColumnItem("POS_TOP", ti.Shape.Rectangle.Top.ToString(), ColumnType.Numeric, false));
                    q.Columns.Add(new ColumnItem("POS_WIDTH", ti.Shape.Rectangle.Width.ToString(), ColumnType.Numeric, false));
                    q.Columns.Add(new ColumnItem("POS_HEIGHT", ti.Shape.Rectangle.Height.ToString(), ColumnType.Numeric, false));
                    q.Columns.Add(new ColumnItem("COLLAPSED", ti.Shape.Collapsed ? "Y" : "N", ColumnType.String, false));
                    // A missing key-field or normal-field folder is stored as collapsed, "Y".
                    if (ti.Shape.KeyFields != null)
                        q.Columns.Add(new ColumnItem("KEYFOLDER_COLLAPSED", ti.Shape.KeyFields.Collapsed ? "Y" : "N", ColumnType.String, false));
                    else
                        q.Columns.Add(new ColumnItem("KEYFOLDER_COLLAPSED", "Y", ColumnType.String, false));
                    if (ti.Shape.NormalFields != null)
                        q.Columns.Add(new ColumnItem("NORMALFOLDER_COLLAPSED", ti.Shape.NormalFields.Collapsed ? "Y" : "N", ColumnType.String, false));
                    else
                        q.Columns.Add(new ColumnItem("NORMALFOLDER_COLLAPSED", "Y", ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("DISPLAY_ORDER", ti.Shape.FieldDisplayOrder.ToString(), ColumnType.String, false));
                    q.Columns.Add(new ColumnItem("ALIAS_CUSTOM", ti.AliasCustom, ColumnType.String, false));
                    collection.DataPcketCollection.Add(q);
                    sb.Append(BIConstants.QUERY_SEPARATOR);
                    sb.Append(collection.GetExecuteQuery());
                    returnPacket = fnSendQueryToRepogitory(global, ref sb, tmpFileName, true);
                    if (!string.IsNullOrEmpty(returnPacket.ErrorMessage))
                        throw new Exception("[Server transfer error:#024]" + returnPacket.ErrorMessage);
                    collection.DataPcketCollection.Clear();

                    // j restarts at 1 for each table and is stored as FIELD_POSITION, so positions
                    // count within one table only.
                    int j = 0;
                    foreach (TableFieldInfo fi in ti.Fields)
                    {
                        j++;
                        // Progress shows both the table index and the field index within that
                        // table.
                        global.ProgressBar.SetProgressStatus("STATUS_META_REPORT_DFIELD_CREATE", i, doc.DiagramControl.Document.Tables.Count, j, ti.Fields.Count);

                        q = new QueryDataPacket(collection.DataPcketCollection.Count.ToString());
                        q.TableName = "MTX_META_D_FIELD";
                        q.WorkType = WorkType.Insert;
                        q.Columns.Add(new ColumnItem("REPORT_CODE", doc.Key, ColumnType.String, true));
                        q.Columns.Add(new ColumnItem("TABLE_CODE", fi.Parent.Code, ColumnType.String, true));
                        q.Columns.Add(new ColumnItem("FIELD_CODE", fi.Code, ColumnType.String, true));
                        q.Columns.Add(new ColumnItem("PARENT_FIELD_CODE", fi.ParentCode, ColumnType.String, false));
                        q.Columns.Add(new ColumnItem("FIELD_NAME", fi.Name, ColumnType.String, false));
                        q.Columns.Add(new ColumnItem("FIELD_COMMENTS", fi.Description, ColumnType.String, false));
                        q.Columns.Add(new ColumnItem("PHYSICAL_CODE", Utils.getByteString(fi.PhysicalCode, 2000), ColumnType.String, false));
                        q.Columns.Add(new ColumnItem("META_TYPE", fi.Type.ToString(), ColumnType.String, false));
                        q.Columns.Add(new ColumnItem("FIELD_POSITION", j.ToString(), ColumnType.Numeric, false));
                        q.Columns.Add(new ColumnItem("KEY_POSITION", fi.KeyPosition.ToString(), ColumnType.Numeric, false));
                        q.Columns.Add(new ColumnItem("DATA_TYPE", fi.DataType.ToString(), ColumnType.String, false));

                        q.Columns.Add(new ColumnItem("DATATYPE_DESCRIPTION", fi.DataTypeDesc, ColumnType.String, false));
                        q.Columns.Add(new ColumnItem("FIELD_LENGTH", fi.Length.ToString(), ColumnType.Numeric, false));
                        q.Columns.Add(new ColumnItem("FIELD_SCALE", fi.Scale.ToString(), ColumnType.Numeric, false));
                        q.Columns.Add(new ColumnItem("FIELD_PRECISION", fi.Precision.ToString(), ColumnType.Numeric, false));

                        q.Columns.Add(new ColumnItem("NULLABLE", fi.Nullable ? "Y" : "N", ColumnType.String, false));
                        q.Columns.Add(new ColumnItem("CHECKED", fi.Checked ? "Y" : "N", ColumnType.String, false));
                        q.Columns.Add(new ColumnItem("ORDER_BY", fi.OrderBy.ToString(), ColumnType.String, false));
                        q.Columns.Add(new ColumnItem("GROUP_FUNCTION", fi.GroupFunction.ToString(), ColumnType.String, false));
                        // A null field formula is stored as empty text. A non-null one goes
                        // through getByteString with a limit of 4000, twice the limit used for
                        // meta field formulas.
                        if (fi.Formula == null)
                            q.Columns.Add(new ColumnItem("FORMULA", "", ColumnType.String, false)); //FORMULA 가 NULL이면 오류가 나서 임시로 ""
                        else
                        {
                            q.Columns.Add(new ColumnItem("FORMULA", Utils.getByteString(fi.Formula, 4000), ColumnType.String, false));
                        }


                        collection.DataPcketCollection.Add(q);
                        sb.Append(BIConstants.QUERY_SEPARATOR);
                        sb.Append(collection.GetExecuteQuery());
                        returnPacket = fnSendQueryToRepogitory(global, ref sb, tmpFileName, true);
                        if (!string.IsNullOrEmpty(returnPacket.ErrorMessage))
                            throw new Exception("[Server transfer error:#024]" + returnPacket.ErrorMessage);
                        collection.DataPcketCollection.Clear();
                    }
                }
                // Forced upload of the remainder, so nothing is left in the buffer before "#025".
                returnPacket = fnSendQueryToRepogitory(global, ref sb, tmpFileName, false);
                if (!string.IsNullOrEmpty(returnPacket.ErrorMessage))
                    throw new Exception("[Server transfer error:#024]" + returnPacket.ErrorMessage);
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repCommandService;
                returnPacket.ReturnType = ReturnValueType.Object;
                returnPacket.PacketUniqueKey = collection.KeyTag;
                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);

                // The only BeginTrans on this object; it wraps the "#025" call and the Execute
                // that follows.
                coreBatch.BeginTrans();
                global.ProgressBar.SetProgressStatus("STATUS_COMMIT_TRAN");
                returnPacket.ServiceCode = global.CoreConnection.ExecuteService("#025", t
                    , global.ConfigHelper.RepositoryName, "", "1", GetSqlLoaderDirectory(tmpFileName)
                    , string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                if (returnPacket.ServiceCode < 0)
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;


                // As in ExecuteDataCollection, Execute runs even after a negative code, and
                // ErrorMessage then decides the early return.
                coreBatch.Execute(returnPacket, true);
                if (!string.IsNullOrEmpty(returnPacket.ErrorMessage))
                {
                    global.Logger.WriteLog(this, "SetMetaReport(" + doc.Name + ")", returnPacket.ErrorMessage, true);
                    return returnPacket;
                }
                collection = null;
                global.Logger.WriteLog(this, "SetMetaReport(" + doc.Name + ")", "END", false);

            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "SetMetaReport(" + doc.Name + ")", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            finally
            {
                coreBatch.EndTrans();
                coreBatch = null;
            }
            return returnPacket;
        }

        /// <summary>
        /// Rebuilds the report's catalog of referenced tables and columns in MTX_META_REPORT_TABLE
        /// and MTX_META_REPORT_COLUMN. Bare keys are first inserted under a temporary REPORT_CODE.
        /// An INSERT ... SELECT then copies them under doc.Key while joining MTX_META_OBJECT or
        /// MTX_META_ATTR for names, types and comments, and the temporary rows are deleted.
        /// Everything goes into one buffer, so the uploaded text reads: delete old rows, insert
        /// staged rows, copy them, delete the staged rows.
        /// </summary>
        public virtual ReturnPacket SaveReportCatalog(BaseGlobal global, Document doc)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            CoreBatchExecuter coreBatch = new CoreBatchExecuter(global);
            try
            {
                int index = 0;
                string tmpFileName = global.CoreConnection.GetUniqueKey("PKET");
                StringBuilder sb = new StringBuilder(1048576);

                global.Logger.WriteLog(this, "SaveReportCatalog(" + doc.Name + ")", "START", false);

                QueryDataCollectionPacket collection = new QueryDataCollectionPacket();
                collection.KeyTag = global.CoreConnection.GetUniqueKey("PKET");
                QueryDataPacket q = null;

                global.ProgressBar.SetProgressStatus("STATUS_META_REPORT_CREATE");
                //DELETE

                q = new QueryDataPacket(collection.DataPcketCollection.Count.ToString());
                q.TableName = "MTX_META_REPORT_TABLE";
                q.WorkType = WorkType.Delete;
                q.Columns.Add(new ColumnItem("REPORT_CODE", doc.Key, ColumnType.String, true));
                collection.DataPcketCollection.Add(q);

                // The delete of the old table rows is the first statement in the buffer, ahead of
                // everything below.
                sb.Append(collection.GetExecuteQuery());

                returnPacket = fnSendQueryToRepogitory(global, ref sb, tmpFileName, true);
                if (!string.IsNullOrEmpty(returnPacket.ErrorMessage))
                    throw new Exception("[Server transfer error:#024]" + returnPacket.ErrorMessage);
                collection.DataPcketCollection.Clear();

                global.Logger.WriteLog(this, "SaveReportCatalog(" + doc.Name + ")", "Report Diagram Table 정보 등록(MTX_META_REPORT_TABLE)", false);

                // Maps each distinct source table to one TableInfo. A copy is keyed by its
                // SourceTableCode and skipped when that is empty; any other table is keyed by its
                // own Code; the first table seen for a key wins. With original T1 and a copy whose
                // source is T1, only whichever of the two comes first is kept.
                Dictionary<string, TableInfo> refTables = new Dictionary<string, TableInfo>();

                foreach (TableInfo ti in doc.DiagramControl.Document.Tables)
                {
                    if (ti.IsCopy)
                    {
                        if (!string.IsNullOrEmpty(ti.SourceTableCode))
                        {
                            if (!refTables.ContainsKey(ti.SourceTableCode))
                            {
                                refTables.Add(ti.SourceTableCode, ti);
                            }
                        }
                    }
                    else
                    {
                        if (!refTables.ContainsKey(ti.Code))
                        {
                            refTables.Add(ti.Code, ti);
                        }
                    }
                }

                index = 0;
                
                // A fresh key from GetUniqueKey("TMP_") serves as the staging REPORT_CODE, which
                // keeps staged rows apart from the rows stored under doc.Key.
                string tmpExistReportCode = global.CoreConnection.GetUniqueKey("TMP_");
                foreach (TableInfo ti in refTables.Values)
                {
                    index++;

                    q = new QueryDataPacket(collection.DataPcketCollection.Count.ToString());
                    q.TableName = "MTX_META_REPORT_TABLE";
                    q.WorkType = WorkType.Insert;
                    // Staged rows carry the temporary code and fill only ENTITY_CODE and
                    // ENTITY_NAME; the copy below supplies the other columns.
                    q.Columns.Add(new ColumnItem("REPORT_CODE", tmpExistReportCode, ColumnType.String, true));
                    q.Columns.Add(new ColumnItem("ENTITY_CODE", ti.Code, ColumnType.String, true));
                    q.Columns.Add(new ColumnItem("ENTITY_NAME", ti.Name, ColumnType.String, false));
                    collection.DataPcketCollection.Add(q);

                    sb.Append(BIConstants.QUERY_SEPARATOR);
                    sb.Append(collection.GetExecuteQuery());

                    returnPacket = fnSendQueryToRepogitory(global, ref sb, tmpFileName, true);
                    if (!string.IsNullOrEmpty(returnPacket.ErrorMessage))
                    {
                        throw new Exception("[Server transfer error:#024]" + returnPacket.ErrorMessage);
                    }

                    collection.DataPcketCollection.Clear();
                }

                sb.Append(BIConstants.QUERY_SEPARATOR);
                // Copies the staged rows under doc.Key, taking SID, schema, comments and TYPE_NO
                // from MTX_META_OBJECT. The left join keeps a staged entity that has no object
                // row, with those columns null. ENTITY_NAME always comes from the staged row.
                sb.AppendLine("INSERT INTO MTX_META_REPORT_TABLE ");
                sb.AppendLine("    (REPORT_CODE, ENTITY_CODE,  DBMS_SID ");
                sb.AppendLine("\t , SCHEMA_NAME, ENTITY_NAME, ENTITY_COMMENTS, TYPE_NO) ");
                sb.AppendLine(" SELECT '" + EscapeSqlValue(doc.Key) + "' , T1.ENTITY_CODE ");
                sb.AppendLine("     , T2.DBMS_SID ");
                sb.AppendLine("\t , T2.SCHEMA_NAME ");
                sb.AppendLine("\t , T1.ENTITY_NAME ");
                sb.AppendLine("\t , T2.ENTITY_COMMENTS ");
                sb.AppendLine("\t , T2.TYPE_NO\t  ");
                sb.AppendLine(" FROM MTX_META_REPORT_TABLE T1 ");
                sb.AppendLine("  LEFT OUTER JOIN MTX_META_OBJECT T2 ON T1.ENTITY_CODE = T2.ENTITY_CODE ");
                sb.AppendLine(" WHERE T1.REPORT_CODE = '" + tmpExistReportCode + "' ");
                sb.Append(BIConstants.QUERY_SEPARATOR);

                // Removing the staged rows has to follow the copy. Both go into the same buffer,
                // so their order here is their order in the uploaded text.
                sb.AppendLine("DELETE FROM MTX_META_REPORT_TABLE WHERE REPORT_CODE = '" + tmpExistReportCode + "' ");

                global.Logger.WriteLog(this, "SaveReportCatalog(" + doc.Name + ")", "Report Meta Field정보 등록(MTX_META_REPORT_COLUMN)", false);

                index = 0;
                BaseItemCollection columns = new BaseItemCollection();
                foreach (MetaFieldItem mf in doc.FieldDocument.MetaFieldCollection)
                {
                    // Relation and constant fields are skipped entirely, including the
                    // RelationFields step at the end of this loop body.
                    if (mf.FIeldType == enMetaFieldType.mfRelation)
                    {
                        continue;
                    }

                    if(mf.FIeldType == enMetaFieldType.mfConstant)
                    {
                        continue;
                    }

                    if (mf.FIeldType == enMetaFieldType.mfFormula)
                    {
                        // A formula's bracketed names are extracted, so "[F1]*[F2]" gives F1 and
                        // F2. A name is kept only when it is a key of MetaFieldCollection whose
                        // field has type mfColumn, so references to other formulas are not
                        // expanded further.
                        BaseItemCollection formulars = this.getColumnListInFormula(mf.Formula);
                        foreach (BaseItem column in formulars)
                        {
                            if (!doc.FieldDocument.MetaFieldCollection.ContainsKey(column.Id))
                            {
                                continue;
                            }
                            MetaFieldItem m = doc.FieldDocument.MetaFieldCollection[column.Id] as MetaFieldItem;
                            if (m.FIeldType != enMetaFieldType.mfColumn)
                            {
                                continue;
                            }

                            if (!columns.ContainsKey(m.Id))
                                columns.Add(m.Id, m.Name);
                        }
                    }
                    else
                    {
                        // Any other field type adds itself by Id and Name.
                        if (!columns.ContainsKey(mf.Id))
                            columns.Add(mf.Id, mf.Name);
                    }

                    // Related fields of every remaining field are added, skipping ids already
                    // present.
                    if (mf.RelationFields != null)
                    {
                        foreach (BaseItem item in mf.RelationFields)
                        {
                            if (!columns.ContainsKey(item.Id))
                                columns.Add(item);
                        }
                    }
                }

                // Both endpoints of every diagram link are added by field code, so join columns
                // count as used even when no meta field shows them.
                foreach (LinkInfo item in doc.DiagramControl.Document.Links)
                {
                    if (!columns.ContainsKey(item.FromFieldCode))
                    {
                        columns.Add(item.FromFieldCode);
                    }

                    if (!columns.ContainsKey(item.ToFieldCode))
                    {
                        columns.Add(item.ToFieldCode);
                    }
                }
                
                BaseItemCollection refColumns = new BaseItemCollection();
                // Each collected column is looked up in every diagram table whose fields contain
                // its Id. A column found in several tables is handled once per table, and the key
                // check removes duplicates.
                foreach (BaseItem column in columns)
                {
                    index++;
                    foreach (TableInfo ti in doc.DiagramControl.Document.Tables)
                    {
                        if (ti.Fields.Contains(column.Id))
                        {
                            if (ti.IsCopy)
                            {
                                string sColCode;
                                // A column of a copied table is recorded under its source table:
                                // source "S.T" and column name "AMT" give "S.T.AMT". Without a
                                // source, the column's own Id is used.
                                if (!string.IsNullOrEmpty(ti.SourceTableCode))
                                {
                                    sColCode = ti.SourceTableCode + "." + column.Name;
                                }
                                else
                                {
                                    sColCode = column.Id;
                                }

                                if (!refColumns.ContainsKey(sColCode))
                                {
                                    refColumns.Add(sColCode);
                                }
                            }
                            else
                            {
                                if (!refColumns.ContainsKey(column.Id))
                                {
                                    refColumns.Add(column);
                                }
                            }
                        }
                    }
                }

                sb.Append(BIConstants.QUERY_SEPARATOR);
                // The old column rows of doc.Key are deleted ahead of the staged column inserts
                // that follow in the buffer.
                sb.AppendLine("DELETE FROM MTX_META_REPORT_COLUMN WHERE REPORT_CODE = '" + EscapeSqlValue(doc.Key) + "' ");
                
                // Each staged column insert is rendered, appended and offered to the threshold
                // upload one at a time, like the staged table inserts above.
                foreach (BaseItem bf in refColumns)
                {
                    q = new QueryDataPacket(collection.DataPcketCollection.Count.ToString());
                    q.TableName = "MTX_META_REPORT_COLUMN";
                    q.WorkType = WorkType.Insert;
                    // Staged column rows use the same temporary code as the staged tables and hold
                    // only ATTR_CODE.
                    q.Columns.Add(new ColumnItem("REPORT_CODE", tmpExistReportCode, ColumnType.String, true));
                    q.Columns.Add(new ColumnItem("ATTR_CODE", bf.Id, ColumnType.String, true));
                    collection.DataPcketCollection.Add(q);

                    sb.Append(BIConstants.QUERY_SEPARATOR);
                    sb.Append(collection.GetExecuteQuery());

                    returnPacket = fnSendQueryToRepogitory(global, ref sb, tmpFileName, true);
                    if (!string.IsNullOrEmpty(returnPacket.ErrorMessage))
                        throw new Exception("[Server transfer error:#024]" + returnPacket.ErrorMessage);

                    collection.DataPcketCollection.Clear();
                }

                sb.Append(BIConstants.QUERY_SEPARATOR);
                // Copies the staged columns under doc.Key, filling name, type and comments from
                // MTX_META_ATTR and schema, entity code and logical name from MTX_META_OBJECT.
                // Both joins are left joins, so an ATTR_CODE with no attribute row is still
                // stored, with those columns null.
                sb.AppendLine(" INSERT INTO MTX_META_REPORT_COLUMN ");
                sb.AppendLine(" (REPORT_CODE, ATTR_CODE, ATTR_NAME, ATTR_TYPE, ATTR_COMMENTS, SCHEMA_NAME, ENTITY_CODE, ENTITY_NAME) ");
                sb.AppendLine(" SELECT '" + EscapeSqlValue(doc.Key) + "' ");
                sb.AppendLine("      , T1.ATTR_CODE ");
                sb.AppendLine(" \t , T2.ATTR_NAME ");
                sb.AppendLine(" \t , T2.ATTR_TYPE ");
                sb.AppendLine(" \t , T2.ATTR_COMMENTS ");
                sb.AppendLine("     , T3.SCHEMA_NAME ");
                sb.AppendLine("     , T2.ENTITY_CODE ");
                sb.AppendLine("     , T3.ENTITY_LOGICALNAME ");
                sb.AppendLine(" FROM MTX_META_REPORT_COLUMN T1 ");
                sb.AppendLine(" LEFT OUTER JOIN MTX_META_ATTR    T2 ON T1.ATTR_CODE = T2.ATTR_CODE ");
                sb.AppendLine(" LEFT OUTER JOIN MTX_META_OBJECT  T3 ON T2.ENTITY_CODE = T3.ENTITY_CODE ");
                sb.AppendLine(" WHERE T1.REPORT_CODE = '" + tmpExistReportCode + "' ");
                sb.Append(BIConstants.QUERY_SEPARATOR);

                // The last statement removes the staged column rows, leaving only the rows under
                // doc.Key.
                sb.AppendLine("DELETE FROM MTX_META_REPORT_COLUMN WHERE REPORT_CODE = '" + tmpExistReportCode + "' ");
                
                // Forced upload of whatever remains. When refColumns is empty, the table copy, the
                // column delete and the column copy all reach "#024" only through this call.
                returnPacket = fnSendQueryToRepogitory(global, ref sb, tmpFileName, false);
                if (!string.IsNullOrEmpty(returnPacket.ErrorMessage))
                    throw new Exception("[Server transfer error:#024]" + returnPacket.ErrorMessage);

                returnPacket.RequestType = MatrixCoreLib.enRequestType.repCommandService;
                returnPacket.ReturnType = ReturnValueType.Object;
                returnPacket.PacketUniqueKey = collection.KeyTag;
                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);

                // BeginTrans wraps only the "#025" call and the Execute after it, as in
                // SetMetaReport.
                coreBatch.BeginTrans();
                global.ProgressBar.SetProgressStatus("STATUS_COMMIT_TRAN");
                returnPacket.ServiceCode = global.CoreConnection.ExecuteService("#025", t
                    , global.ConfigHelper.RepositoryName, "", "1", GetSqlLoaderDirectory(tmpFileName)
                    , string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                if (returnPacket.ServiceCode < 0)
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;


                coreBatch.Execute(returnPacket, true);
                if (!string.IsNullOrEmpty(returnPacket.ErrorMessage))
                {
                    global.Logger.WriteLog(this, "SaveReportCatalog(" + doc.Name + ")", returnPacket.ErrorMessage, true);
                    return returnPacket;
                }

                collection = null;
                global.Logger.WriteLog(this, "SaveReportCatalog(" + doc.Name + ")", "END", false);
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "SetMetaReport(" + doc.Name + ")", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            finally
            {
                coreBatch.EndTrans();
                coreBatch = null;
            }
            return returnPacket;
        }

        /// <summary>
        ///  formula에서 column들을 추출하여 리턴한다.
        /// </summary>
        public BaseItemCollection getColumnListInFormula(string formula)
        {
            BaseItemCollection list = new BaseItemCollection();
            try
            {
                char[] items = formula.ToCharArray();
                bool inBrace = false;
                string aColumn = "";
                for (int i = 0; i < items.Length; i++)
                {
                    switch (items[i])
                    {
                        case ']':
                            inBrace = false;
                            if (!list.ContainsKey(aColumn))
                            {
                                list.Add(aColumn);
                            }
                            aColumn = "";
                            break;
                        case '[':
                            inBrace = true;
                            aColumn = "";
                            break;
                        default:
                            if (inBrace)
                            {
                                aColumn += items[i];
                            }
                            break;
                    }
                }
                // Catches a name left open at the end: after "[C" the loop ends with aColumn "C",
                // which is added here.
                if (!string.IsNullOrEmpty(aColumn))
                {
                    if (!list.ContainsKey(aColumn))
                    {
                        list.Add(aColumn);
                    }
                }
            }
            catch (Exception)
            {
            }
            return list;
        }

        /// <summary>
        /// Lists the diagram fields of a report whose FIELD_CODE has no MTX_META_ATTR row: the left
        /// join plus C.ATTR_CODE IS NULL keeps only unmatched fields, and grouping on every
        /// selected column removes duplicate lines.
        /// </summary>
        public ReturnPacket GetMetaReportNotValidateFieldList(BaseGlobal global, string reportCode)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repRequestValue;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);
                // The report code itself is the BindTarget here, not a schema packet.
                t.BindTarget = reportCode;

                string metaQuery =
                    " SELECT A.TABLE_CODE, A.TABLE_NAME, A.TABLE_COMMENTS, B.FIELD_CODE, B.FIELD_NAME, B.FIELD_COMMENTS " +
                    " FROM MTX_META_D_TABLE A " +
                    " INNER JOIN MTX_META_D_FIELD B  " +
                    " ON A.TABLE_CODE = B.TABLE_CODE " +
                    " LEFT OUTER JOIN MTX_META_ATTR C ON B.FIELD_CODE = C.ATTR_CODE " +
                    " WHERE A.REPORT_CODE ='" + EscapeSqlValue(reportCode) + "' " +
                    " AND   C.ATTR_CODE IS NULL " +
                    " GROUP BY A.TABLE_CODE, A.TABLE_NAME, A.TABLE_COMMENTS, B.FIELD_CODE, B.FIELD_NAME, B.FIELD_COMMENTS";

                global.Logger.WriteLog(this, "GetMetaReportNotValidateFieldList(" + reportCode + ")", metaQuery, false);
                returnPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, metaQuery, t, 0);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:ExecuteRecordSet" + "::" + metaQuery + ":" + returnPacket.ErrorMessage, 1);
                    global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingError, global.ConfigHelper.RepositoryName, t.PacketUniqueKey, returnPacket.ErrorMessage);

                    global.Logger.WriteLog(this, "GetMetaReportNotValidateFieldList(" + reportCode + ")", returnPacket.ErrorMessage, true);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "GetMetaReportNotValidateFieldList(" + reportCode + ")", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }

            return returnPacket;
        }

        /// <summary>
        /// Lists the reports affected by an entity or by one of its columns. The server option
        /// REPORT_CATALOG_VERSION picks the source. "1" reads the catalog tables
        /// MTX_META_REPORT_COLUMN and MTX_META_REPORT_TABLE that SaveReportCatalog fills. Any other
        /// value reads MTX_META_R_FIELD and MTX_META_D_TABLE, which SetMetaReport fills. A
        /// non-empty columnCode searches by column; otherwise the search is by entity.
        /// </summary>
        public ReturnPacket GetMetaEffectCheck(BaseGlobal global, string entityCode, string columnCode)
        {
            ReturnPacket returnPacket = new ReturnPacket();
            CoreBatchExecuter coreBatch = new CoreBatchExecuter(global);

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repRequestValue;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                // This lookup and the two after it use "TPKT" keys and run Execute inside a
                // CoreBatchExecuter, unlike the single-query readers above.
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("TPKT");

                string metaQuery = "";

                if (global.getServerOption("REPORT_CATALOG_VERSION") == "1")
                {
                    // With columnCode null or empty the entity branch runs; a null entityCode then
                    // throws at its Replace and ends in the catch.
                    if (!string.IsNullOrEmpty(columnCode))
                    {
                        // FOLDER_PATH is always the empty literal in the SQL. DISTINCT leaves one
                        // line per report, even when several columns or tables match.
                        metaQuery = "SELECT DISTINCT '' FOLDER_PATH    " +
                                    "\t\t    , T2.FOLDER_CODE    " +
                                    "\t\t\t, T2.REPORT_CODE    " +
                                    "\t\t\t, T2.REPORT_NAME    " +
                                    "\t\t\t, T2.REPORT_DESC    " +
                                    "\t\t\t, T2.OWNER_CODE    " +
                                    "\t\t\t, T2.CREATE_DATE    " +
                                    "     FROM MTX_META_REPORT_COLUMN T1 " +
                                    "   \tINNER JOIN  MTX_REPORT T2 ON T1.REPORT_CODE = T2.REPORT_CODE\t" +
                                    "    \tWHERE T1.ATTR_CODE = '" + columnCode.Replace("'", "''") + "'";
                    }
                    else
                    {
                        metaQuery = "SELECT DISTINCT '' FOLDER_PATH    " +
                                    "\t\t    , T2.FOLDER_CODE    " +
                                    "\t\t\t, T2.REPORT_CODE    " +
                                    "\t\t\t, T2.REPORT_NAME    " +
                                    "\t\t\t, T2.REPORT_DESC    " +
                                    "\t\t\t, T2.OWNER_CODE    " +
                                    "\t\t\t, T2.CREATE_DATE    " +
                                    "     FROM MTX_META_REPORT_TABLE T1 " +
                                    "   \tINNER JOIN  MTX_REPORT T2 ON T1.REPORT_CODE = T2.REPORT_CODE\t" +
                                    "    \tWHERE T1.ENTITY_CODE = '" + entityCode.Replace("'", "''") + "'";
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(columnCode))
                    {
                        metaQuery =
                             "  SELECT DISTINCT '' FOLDER_PATH    " +
                                "\t\t, C.FOLDER_CODE    " +
                                "\t\t, C.REPORT_CODE    " +
                                "\t\t, C.REPORT_NAME    " +
                                "\t\t, C.REPORT_DESC    " +
                                "\t\t, C.OWNER_CODE    " +
                                "\t\t, C.CREATE_DATE    " +
                                "  FROM MTX_META_R_FIELD A " +
                                "    INNER JOIN  MTX_META_REPORT B ON B.REPORT_CODE = A.REPORT_CODE " +
                                "    INNER JOIN  MTX_REPORT C ON C.REPORT_CODE = B.REPORT_CODE " +
                                "    WHERE A.FIELD_CODE = '" + columnCode.Replace("'", "''") + "'";
                    }
                    else
                    {
                            metaQuery =
                             "  SELECT DISTINCT '' FOLDER_PATH    " +
                                    "\t\t, C.FOLDER_CODE    " +
                                    "\t\t, C.REPORT_CODE    " +
                                    "\t\t, C.REPORT_NAME    " +
                                    "\t\t, C.REPORT_DESC    " +
                                    "\t\t, C.OWNER_CODE    " +
                                    "\t\t, C.CREATE_DATE    " +
                                "  FROM MTX_META_D_TABLE A " +
                                  "    INNER JOIN  MTX_META_REPORT B ON B.REPORT_CODE = A.REPORT_CODE " +
                                  "    INNER JOIN  MTX_REPORT C ON C.REPORT_CODE = B.REPORT_CODE " +
                                "    WHERE A.TABLE_CODE = '" + entityCode.Replace("'", "''") + "'";
                    }
                }
                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);
                coreBatch.BeginTrans();
                global.Logger.WriteLog(this, "GetMetaEffectCheck(" + entityCode + ")", metaQuery, false);
                returnPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, metaQuery, t, 0);
                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.Logger.WriteLog(this, "GetMetaEffectCheck(" + entityCode + ")", returnPacket.ErrorMessage, true);
                }
                // Execute runs after the query whether or not ServiceCode was negative.
                coreBatch.Execute(returnPacket, true);
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "GetMetaEffectCheck(" + entityCode + ")", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            finally
            {
                // EndTrans runs whatever happened above.
                coreBatch.EndTrans();
                coreBatch = null;
            }

            return returnPacket;
        }

        /// <summary>
        /// Lists the places where a meta report is used, with report and module names. Both joins
        /// are inner, so a use row whose report or module code is missing from MTX_REPORT or
        /// MTX_MODULE_CODE is left out.
        /// </summary>
        public ReturnPacket GetMetaUseReports(BaseGlobal global, string metareportCode)
        {
            ReturnPacket returnPacket = new ReturnPacket();
            CoreBatchExecuter coreBatch = new CoreBatchExecuter(global);

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repRequestValue;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("TPKT");

                string metaQuery = " SELECT '' FOLDER_PATH, B.FOLDER_CODE, " +
                                    " A.META_REPORT_CODE, " +
                                    "        A.REPORT_CODE, " +
                                    "        B.REPORT_NAME, " +
                                    "        A.SHEET_NAME, " +
                                    "         A.CONTROL_NAME, " +
                                    "\t    C.MODULE_NAME, " +
                                    "        B.OWNER_CODE , " +
                                    " \t    B.CREATE_DATE   " +
                                    "                        FROM MTX_META_USE_REPORT A " +
                                    "                   INNER JOIN  MTX_REPORT      B ON A.REPORT_CODE = B.REPORT_CODE " +
                                    " INNER JOIN  MTX_MODULE_CODE C ON A.MODULE_CODE = C.MODULE_CODE" +
                                    "  WHERE A.META_REPORT_CODE = '" + EscapeSqlValue(metareportCode) + "' ";

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);
                coreBatch.BeginTrans();
                global.Logger.WriteLog(this, "GetMetaUseReports(" + metareportCode + ")", metaQuery, false);
                returnPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, metaQuery, t, 0);
                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.Logger.WriteLog(this, "GetMetaUseReports(" + metareportCode + ")", returnPacket.ErrorMessage, true);
                }
                coreBatch.Execute(returnPacket, true);
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "GetMetaUseReports(" + metareportCode + ")", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            finally
            {
                coreBatch.EndTrans();
                coreBatch = null;
            }
            return returnPacket;
        }

        /// <summary>
        /// Returns every folder as a flat list ordered by FOLDER_CODE; the hierarchy is present
        /// only through PARENT_FOLDER_CODE.
        /// </summary>
        public ReturnPacket GetRepositoryFolders(BaseGlobal global)
        {
            ReturnPacket returnPacket = new ReturnPacket();
            CoreBatchExecuter coreBatch = new CoreBatchExecuter(global);

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repRequestValue;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("TPKT");

                string metaQuery =
                    " SELECT FOLDER_CODE, FOLDER_NAME, PARENT_FOLDER_CODE FROM MTX_FOLDER "
                  + "  ORDER BY FOLDER_CODE ASC ";
                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);
                coreBatch.BeginTrans();
                global.Logger.WriteLog(this, "GetRepositoryFolders()", metaQuery, false);
                returnPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, metaQuery, t, 0);
                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.Logger.WriteLog(this, "GetRepositoryFolders()", returnPacket.ErrorMessage, true);
                }
                coreBatch.Execute(returnPacket, true);
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "GetRepositoryFolders()", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            finally
            {
                coreBatch.EndTrans();
                coreBatch = null;
            }
            return returnPacket;
        }

        /// <summary>
        /// Calls service "#006" for dbmsCode with "1" in the third slot and dbmsCode again,
        /// schemaCode and typeStr in the fourth to sixth slots. schemaCode also rides along as the
        /// BindTarget.
        /// </summary>
        public ReturnPacket UpdatePhysicalTableInfo(BaseGlobal global, string dbmsCode, string schemaCode, string typeStr)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repCommandService;
                returnPacket.ReturnType = ReturnValueType.Object;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);
                t.BindTarget = schemaCode;

                global.Logger.WriteLog(this, "UpdatePhysicalTableInfo(" + dbmsCode + " , " + schemaCode + ")", "#006", false);
                returnPacket.ServiceCode = global.CoreConnection.ExecuteService("#006", t
                    , dbmsCode, "", "1"
                    , dbmsCode, schemaCode, typeStr, ""
                    , "", "");

                // The error log is sent under dbmsCode, the connection the service was asked to
                // act on.
                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:UpdatePhysicalTableInfo:" + returnPacket.ErrorMessage, 1);
                    global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingError, dbmsCode, t.PacketUniqueKey, returnPacket.ErrorMessage);

                    global.Logger.WriteLog(this, "UpdatePhysicalTableInfo(" + dbmsCode + " , " + schemaCode + ")", returnPacket.ErrorMessage, true);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "UpdatePhysicalTableInfo(" + dbmsCode + " , " + schemaCode + ")", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        /// <summary>
        /// DBMS의 스키마 정보를 가져온다.
        /// </summary>
        public ReturnPacket GetPhyicalSchemaList(BaseGlobal global, string dbmsCode)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repCommandService;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                returnPacket.ServiceCode = global.CoreConnection.Connect(dbmsCode, null);
                global.CoreConnection.WaitForResponse();

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    throw new Exception("Connect Fail ::" + global.CoreConnection.GetLastError().ErrorMessage);
                }

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);

                global.Logger.WriteLog(this, "GetPhyicalSchemaList(" + dbmsCode + ")", "S001", false);
                returnPacket.ServiceCode = global.CoreConnection.ExecuteService("S001", t
                        , dbmsCode
                        , string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:GetPhyicalSchemaList" + "::" + dbmsCode + ":" + returnPacket.ErrorMessage, 1);

                    global.Logger.WriteLog(this, "GetPhyicalSchemaList(" + dbmsCode + ")", returnPacket.ErrorMessage, true);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "GetPhyicalSchemaList(" + dbmsCode + ")", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        /// <summary>
        /// 논리스키마 테이블 리스트 조회
        /// </summary>
        public ReturnPacket GetLogicalMetaStoredObjectList(BaseGlobal global, string schemaName)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repRequestValue;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                String sQuery = "SELECT ENTITY_CODE FROM MTX_META_OBJECT "
                    + " WHERE SCHEMA_NAME = '" + EscapeSqlValue(schemaName) + "'"
                    + "   AND TYPE_NO IN(1,2,3,5) ";

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);
                // No BindTarget is attached to this request.
                t.BindTarget = null;

                global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingWorkLog, global.ConfigHelper.RepositoryName, t.PacketUniqueKey, sQuery);

                global.Logger.WriteLog(this, "GetLogicalMetaStoredObjectList(" + schemaName + ")", sQuery, false);
                returnPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, sQuery, t, 0);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:ExecuteRecordSet" + "::" + sQuery + ":" + returnPacket.ErrorMessage, 1);
                    global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingError, global.ConfigHelper.RepositoryName, t.PacketUniqueKey, returnPacket.ErrorMessage);

                    global.Logger.WriteLog(this, "GetLogicalMetaStoredObjectList(" + schemaName + ")", returnPacket.ErrorMessage, true);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "GetLogicalMetaStoredObjectList(" + schemaName + ")", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        /// <summary>
        /// 논리스키마의 아이템 리스트 조회
        /// </summary>
        public ReturnPacket GetLogicalItemList(BaseGlobal global, SchemaPacket sPacket)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repRequestValue;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                string parentEntityCode = sPacket.EntityCode;

                if (sPacket.NodeTagType == enMetaType.mtDatabase)
                {
                    //DBMS에 속한 스키마 물리적 코드를 리턴한다.
                    parentEntityCode = global.getMetaLinkTargetSidList(sPacket.DBMSSID);
                }

                string metaQuery = "SELECT A.ENTITY_CODE, A.TYPE_NO, "
                            + "   A.SCHEMA_NAME, "
                            + "\t   A.DBMS_SID, "
                            + "   A.DBMS_CODE, "
                            + " A.ENTITY_SOURCE, "
                            + "\t   A.PARENT_ENTITY_CODE, "
                            + "       A.ENTITY_LOGICALNAME, "
                            + "\t   A.ENTITY_COMMENTS "
                            + "  FROM MTX_META_OBJECT A "
                            + "          INNER JOIN MTX_META_RELATION B "
                            + "                     ON A.ENTITY_CODE = B.ENTITY_CODE "
                            + " WHERE B.P_ENTITY_CODE = '" + EscapeSqlValue(parentEntityCode) + "'"
                            + " ORDER BY ENTITY_LOGICALNAME ";

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);

                // The caller's sPacket is changed here: its PacketUniqueKey is set to this
                // request's key before it is bound.
                sPacket.PacketUniqueKey = returnPacket.PacketUniqueKey;
                t.BindTarget = sPacket;

                global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingWorkLog, global.ConfigHelper.RepositoryName, t.PacketUniqueKey, metaQuery);

                global.Logger.WriteLog(this, "GetLogicalItemList(" + sPacket.EntityCode + ")", metaQuery, false);
                returnPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, metaQuery, t, 0);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:ExecuteRecordSet" + "::" + metaQuery + ":" + returnPacket.ErrorMessage, 1);
                    global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingError, global.ConfigHelper.RepositoryName, t.PacketUniqueKey, returnPacket.ErrorMessage);

                    global.Logger.WriteLog(this, "GetLogicalItemList(" + sPacket.EntityCode + ")", returnPacket.ErrorMessage, true);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "GetLogicalItemList(" + sPacket.EntityCode + ")", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        /// <summary>
        /// 컬럼 정보를 메타에 Update한다.
        /// </summary>
        public ReturnPacket UpdateColumnInfo(BaseGlobal global, string dbmsCode, string owner, string tableName,
            string entityCode, enMetaType type, QueryDataCollectionPacket queryCollection, bool isCommit)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            CoreBatchExecuter coreBatch = new CoreBatchExecuter(global);

            QueryDataPacket q = null;

            // A null collection is replaced by a new one. A caller-supplied collection receives
            // the packets, which stay there for the caller when isCommit is false.
            if (queryCollection == null)
                queryCollection = new QueryDataCollectionPacket();

            try
            {
                // ExecuteDataCollection replaces this "key" value with its own "FILE" key when
                // isCommit is true.
                queryCollection.KeyTag = global.CoreConnection.GetUniqueKey("key");

                returnPacket.ServiceCode = global.CoreConnection.Connect(dbmsCode, null);
                global.CoreConnection.WaitForResponse();

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;

                    throw new Exception("Connect Fail ::" + global.CoreConnection.GetLastError().ErrorMessage);
                }
                global.Logger.WriteLog(this, "UpdateColumnInfo(" + dbmsCode + "," + owner + "," + tableName + "," + entityCode + " )", "START", false);

                returnPacket.RequestType = MatrixCoreLib.enRequestType.repCommandService;
                // The DataTable marking fits the column rows read from this packet; the fallback
                // below may put a synthetic table on it instead.
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("key");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);

                coreBatch.BeginTrans();

                // Cancel is enabled on the progress bar and checked twice: before the column query
                // and after it.
                global.ProgressBar.EnableUserCancel = true;
                if (global.ProgressBar.Canceled)
                {
                    returnPacket.ErrorMessage = global.ReourceHelper.GetString("STATUS_USER_JOB_CANCEL");
                    global.ProgressBar.HideProgressBar();

                    return returnPacket;
                }

                // The enum name becomes the type argument of the services. Synonyms instead send
                // "Synonym", owner "PUBLIC" and the full table name.
                string sType = type.ToString("g");
                string sOwner = owner;
                string sTableName = "";
                if (type == enMetaType.mtSynonym)
                {
                    sType = "Synonym";
                    sOwner = "PUBLIC";
                    sTableName = tableName;
                }
                else
                {
                    try
                    {
                        // Strips "owner." from the front: owner "HR" and tableName "HR.EMP" give
                        // "EMP". When the start index lies past the end, as with owner "HR" and
                        // tableName "AB", Substring throws, and the fallback removes every "HR."
                        // occurrence instead, leaving "AB".
                        sTableName = tableName.Substring(owner.Length + 1);
                    }
                    catch
                    {
                        sTableName = tableName.Replace(string.Format("{0}.", owner), "");
                    }
                }
                global.ProgressBar.SetProgressStatus("STATUS_COLUMNINFO_SEARCH", tableName);

                global.Logger.WriteLog(this, "UpdateColumnInfo(" + dbmsCode + "," + owner + "," + tableName + "," + entityCode + " )", "S020", false);

                // Split always yields at least one element, so s becomes the text before the first
                // dot, or the whole code when there is none: "DB1.HR.EMP" gives "DB1".
                string s = entityCode;
                string[] sArry = s.Split('.');
                if (sArry.Length > 0)
                    s = sArry[0];

                string realOwner = owner;
                // realOwner may be replaced by the linked schema. It becomes the owner sent to
                // both services and the schema in the fallback SELECT.
                global.getMetaLinkInfo(ref s, ref realOwner);

                string realSchema = realOwner;

                // The third slot is "PUBLIC" for synonyms and the resolved owner otherwise.
                returnPacket.ServiceCode = global.CoreConnection.ExecuteService(
                "S020", t
                , dbmsCode, realOwner, sOwner.Equals("PUBLIC") ? sOwner : realOwner, sTableName
                , string.Empty, sType, string.Empty, string.Empty, string.Empty);

                if (returnPacket.ServiceCode < 0)
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;

                // The code below reads the column rows from returnPacket.ReturnDataTable, so they
                // are expected on the packet once Execute has run.
                coreBatch.Execute(returnPacket, true);

                if (!string.IsNullOrEmpty(returnPacket.ErrorMessage))
                {
                    global.Logger.WriteLog(this, "UpdateColumnInfo(" + dbmsCode + "," + owner + "," + tableName + "," + entityCode + " )", returnPacket.ErrorMessage, true);
                    return returnPacket;
                }

                if (global.ProgressBar.Canceled)
                {
                    // This check sets a fixed message, while the first check reads
                    // STATUS_USER_JOB_CANCEL through the resource helper.
                    returnPacket.ErrorMessage = "사용자 작업 취소";
                    global.ProgressBar.HideProgressBar();

                    return returnPacket;
                }

                ReturnPacket primaryKeyPacket = null;

                // Primary keys are fetched only for these three types. For any other type
                // primaryKeyPacket stays null and every column is stored as non-key.
                if (type == enMetaType.mtTable || type == enMetaType.mtSynonym
                    || type == enMetaType.mtTableSchema)
                {
                    global.ProgressBar.SetProgressStatus("STATUS_COLUMNKEY_SEARCH", tableName);

                    primaryKeyPacket = new ReturnPacket();
                    primaryKeyPacket.RequestType = MatrixCoreLib.enRequestType.repCommandService;
                    primaryKeyPacket.ReturnType = ReturnValueType.DataTable;
                    // The key query gets its own packet and key, so its rows and errors stay
                    // separate from the column result.
                    primaryKeyPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("key");

                    TransPacket pt = new TransPacket(primaryKeyPacket.PacketUniqueKey);

                    global.Logger.WriteLog(this, "UpdateColumnInfo(" + dbmsCode + "," + owner + "," + tableName + "," + entityCode + " )", "S022", false);
                    primaryKeyPacket.ServiceCode = global.CoreConnection.ExecuteService(
                    "S022", pt
                    , dbmsCode, realOwner, sOwner.Equals("PUBLIC") ? sOwner : realOwner, sTableName
                    , "P", sType, string.Empty, string.Empty, string.Empty);

                    // A failure here returns primaryKeyPacket itself, so the caller sees the key
                    // query's error rather than returnPacket.
                    if (primaryKeyPacket.ServiceCode < 0)
                        primaryKeyPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;

                    coreBatch.Execute(primaryKeyPacket, true);
                    if (!string.IsNullOrEmpty(primaryKeyPacket.ErrorMessage))
                    {
                        global.Logger.WriteLog(this, "UpdateColumnInfo(" + dbmsCode + "," + owner + "," + tableName + "," + entityCode + " )", primaryKeyPacket.ErrorMessage, true);
                        return primaryKeyPacket;
                    }
                }
                // When the column table is null, nothing is queued and the S020 packet is returned
                // as is.
                if (returnPacket.ReturnDataTable != null)
                {
                    // Zero rows fall back to sampling the object directly with a row argument of
                    // 1, reusing TransPacket t, and deriving the columns from the result's schema.
                    if (returnPacket.ReturnDataTable.Rows.Count == 0)
                    {
                        //MTX_META_O_NAME로 조회시 못찾은 경우는 Query Table 일 밖에 없다.
                        //이런 경우 SELECT QUERY로 조회

                        returnPacket.ServiceCode = global.CoreConnection.Execute(dbmsCode, string.Format("SELECT * FROM {0}.{1}", realOwner, sTableName), t, 1);

                        if (returnPacket.ServiceCode < 0)
                            returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;

                        coreBatch.Execute(returnPacket, true);
                        if (!string.IsNullOrEmpty(returnPacket.ErrorMessage))
                        {
                            global.Logger.WriteLog(this, "UpdateColumnInfo(" + dbmsCode + "," + owner + "," + tableName + "," + entityCode + " )", returnPacket.ErrorMessage, true);
                            // A failing sample raises TableNotFoundException named "owner.table".
                            // Its dedicated catch records the exception in both ErrorMessage and
                            // Exception.
                            throw new TableNotFoundException(string.Format("{0}.{1}", realOwner, sTableName));
                        }

                        //임시 컬럼 생성
                        DataTable columnDT = new DataTable();
                        // The synthetic table uses the same column names the insert loop below
                        // reads from the S020 rows, so both paths share that loop.
                        columnDT.Columns.Add("OWNER", typeof(string));
                        columnDT.Columns.Add("TABLE_NAME", typeof(string));
                        columnDT.Columns.Add("POSITION", typeof(double));
                        columnDT.Columns.Add("COLUMN_NAME", typeof(string));
                        columnDT.Columns.Add("COLUMN_DESC", typeof(string));
                        columnDT.Columns.Add("DATA_TYPE_DESC", typeof(string));
                        columnDT.Columns.Add("DATA_TYPE", typeof(string));
                        columnDT.Columns.Add("DATA_LENGTH", typeof(double));
                        columnDT.Columns.Add("DATA_PRECISION", typeof(double));
                        columnDT.Columns.Add("DATA_SCALE", typeof(double));
                        columnDT.Columns.Add("NULLABLE", typeof(double));

                        int iPosition = 0;
                        foreach (DataColumn dc in returnPacket.ReturnDataTable.Columns)
                        {
                            DataRow nr = columnDT.NewRow();
                            nr["OWNER"] = realOwner;
                            nr["TABLE_NAME"] = sTableName;
                            nr["POSITION"] = ++iPosition;

                            nr["COLUMN_NAME"] = dc.ColumnName;
                            nr["COLUMN_DESC"] = "";

                            // String columns map to VARCHAR; double, long and int to NUMBER;
                            // DateTime to DATETIME. Any other .NET type leaves both type columns
                            // DBNull, which later becomes an empty ATTR_TYPE.
                            if (dc.DataType == typeof(string))
                            {
                                nr["DATA_TYPE_DESC"] = "VARCHAR";
                                nr["DATA_TYPE"] = "VARCHAR";
                            }
                            else if (dc.DataType == typeof(double) || dc.DataType == typeof(long) || dc.DataType == typeof(int))
                            {
                                nr["DATA_TYPE_DESC"] = "NUMBER";
                                nr["DATA_TYPE"] = "NUMBER";
                            }
                            else if (dc.DataType == typeof(DateTime))
                            {
                                nr["DATA_TYPE_DESC"] = "DATETIME";
                                nr["DATA_TYPE"] = "DATETIME";

                            }
                            // Length, precision and scale are set to 0, and NULLABLE 0 makes
                            // ATTR_ISNULL "N" in the loop below.
                            nr["DATA_LENGTH"] = 0;
                            nr["DATA_PRECISION"] = 0;
                            nr["DATA_SCALE"] = 0;
                            nr["NULLABLE"] = 0;
                            //new컬럼 생성
                            columnDT.Rows.Add(nr);
                        }
                        returnPacket.ReturnDataTable = columnDT;
                    }

                    // The delete is queued first, so the entity's existing attributes are removed
                    // ahead of the new rows within the same batch.
                    q = new QueryDataPacket("MTX_META_ATTR", WorkType.Delete);
                    q.Columns.Add(new ColumnItem("ENTITY_CODE", entityCode, ColumnType.String, true));

                    queryCollection.DataPcketCollection.Add(q);

                    foreach (DataRow dr in returnPacket.ReturnDataTable.Rows)
                    {
                        // For entityCode "E1", owner "HR", TABLE_NAME "EMP" and COLUMN_NAME "ID",
                        // ATTR_CODE is "E1.ID" and ATTR_SOURCE is "HR.EMP.ID"; a synonym drops the
                        // owner and gives "EMP.ID". The owner used here is the parameter, not the
                        // resolved realOwner.
                        string attrCode = entityCode + "." + dr["COLUMN_NAME"].ToString();
                        string attrSource = owner + "." + dr["TABLE_NAME"].ToString() + "." + dr["COLUMN_NAME"].ToString();

                        if (type == enMetaType.mtSynonym)
                        {
                            attrSource = dr["TABLE_NAME"].ToString() + "." + dr["COLUMN_NAME"].ToString();
                        }

                        q = new QueryDataPacket("MTX_META_ATTR", WorkType.Insert);
                        q.Columns.Add(new ColumnItem("ATTR_CODE", attrCode, ColumnType.String, true));
                        q.Columns.Add(new ColumnItem("ENTITY_CODE", entityCode, ColumnType.String, true));
                        q.Columns.Add(new ColumnItem("ATTR_SOURCE", attrSource, ColumnType.String, false));
                        // TYPE_NO stores the integer value of the enMetaType.
                        q.Columns.Add(new ColumnItem("TYPE_NO", Convert.ToInt32(type).ToString(), ColumnType.Numeric, false));
                        // Column names go through getByteString with a limit of 100.
                        q.Columns.Add(new ColumnItem("ATTR_NAME", Utils.getByteString(Convert.ToString(dr["COLUMN_NAME"]), 100), ColumnType.String, false));
                        q.Columns.Add(new ColumnItem("ATTR_SEQ", dr["POSITION"].ToString(), ColumnType.Numeric, false));

                        if (primaryKeyPacket != null && primaryKeyPacket.ReturnDataTable != null)
                        {
                            // A column counts as a key when the key result has a row with the same
                            // COLUMN_NAME; that row's POSITION becomes ATTR_KEY_SEQ. Otherwise the
                            // column gets "N" and an empty sequence.
                            DataRow[] checkRows = primaryKeyPacket.ReturnDataTable.Select("[COLUMN_NAME]='" + dr["COLUMN_NAME"].ToString() + "'");
                            if (checkRows.Length > 0)
                            {
                                q.Columns.Add(new ColumnItem("ATTR_KEY_YESNO", "Y", ColumnType.String, false));
                                q.Columns.Add(new ColumnItem("ATTR_KEY_SEQ", checkRows[0]["POSITION"].ToString(), ColumnType.Numeric, false));
                            }
                            else
                            {
                                q.Columns.Add(new ColumnItem("ATTR_KEY_YESNO", "N", ColumnType.String, false));
                                q.Columns.Add(new ColumnItem("ATTR_KEY_SEQ", "", ColumnType.Numeric, false));
                            }
                        }
                        else
                        {
                            q.Columns.Add(new ColumnItem("ATTR_KEY_YESNO", "N", ColumnType.String, false));
                            q.Columns.Add(new ColumnItem("ATTR_KEY_SEQ", "", ColumnType.Numeric, false));
                        }

                        q.Columns.Add(new ColumnItem("ATTR_TYPE", dr["DATA_TYPE"].ToString(), ColumnType.String, false));

                        object oColumnLength = dr["DATA_LENGTH"];
                        double dColumnLength = 0;
                        try
                        {
                            // DBNull, a value above 1000000 or a failed conversion all store 0: 50
                            // stays 50, while 2147483647 becomes 0. Precision below follows the
                            // same rule.
                            if (DBNull.Value == oColumnLength)
                            {
                                dColumnLength = 0;
                            }
                            else
                            {
                                dColumnLength = Convert.ToDouble(oColumnLength);
                                if (dColumnLength > 1000000)
                                    dColumnLength = 0;
                            }
                        }
                        catch (Exception)
                        {
                            dColumnLength = 0;
                        }
                        q.Columns.Add(new ColumnItem("ATTR_LENGTH", dColumnLength.ToString(), ColumnType.Numeric, false));
                        object oColumnPrecision = dr["DATA_PRECISION"];
                        double dColumnPrecision = 0;
                        try
                        {
                            if (DBNull.Value == oColumnPrecision)
                            {
                                dColumnPrecision = 0;
                            }
                            else
                            {
                                dColumnPrecision = Convert.ToDouble(oColumnPrecision);
                                if (dColumnPrecision > 1000000)
                                    dColumnPrecision = 0;
                            }
                        }
                        catch (Exception)
                        {
                            dColumnPrecision = 0;
                        }
                        q.Columns.Add(new ColumnItem("ATTR_PRECISION", dColumnPrecision.ToString(), ColumnType.Numeric, false));
                        // Scale is stored as its raw text without the range checks, so DBNull
                        // becomes an empty value.
                        q.Columns.Add(new ColumnItem("ATTR_SCALE", dr["DATA_SCALE"].ToString(), ColumnType.Numeric, false));
                        // Only the text "0" means not nullable. Any other value, including the
                        // empty text of DBNull, stores "Y".
                        q.Columns.Add(new ColumnItem("ATTR_ISNULL", dr["NULLABLE"].ToString() == "0" ? "N" : "Y", ColumnType.String, false));

                        // Comments are cut with a limit of 300. When the cut result is null or
                        // empty, the uncut comment is used instead. Both the raw and the cut text
                        // are logged for every column.
                        String comments = Convert.ToString(dr["COLUMN_DESC"]);
                        if(comments == null)
                        {
                            comments = "";
                        }
                        global.Logger.WriteLog("UpdateColumnInfo(RECIVE_DATA)", dr["COLUMN_NAME"].ToString() + "=" + comments);
                        String cutComments = Utils.getByteString(Convert.ToString(dr["COLUMN_DESC"]), 300);
                        global.Logger.WriteLog("UpdateColumnInfo(CutByLength AFTER)", dr["COLUMN_NAME"].ToString() + "=" + cutComments);
                        if (String.IsNullOrEmpty(cutComments))
                        {
                            cutComments = comments;
                        }
                        q.Columns.Add(new ColumnItem("ATTR_COMMENTS", cutComments, ColumnType.String, false));
                        q.Columns.Add(new ColumnItem("CREATE_DATE", BizFactory.GetBizObject(global).GetSysDateText(), ColumnType.DateTime, false));

                        queryCollection.DataPcketCollection.Add(q);
                    }

                    // With isCommit false, the queued packets stay in queryCollection and
                    // returnPacket keeps the column query result.
                    if (isCommit)
                    {
                        returnPacket = ExecuteDataCollection(global, queryCollection);
                        if (returnPacket.ServiceCode < 0)
                            returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    }
                }

                global.Logger.WriteLog(this, "UpdateColumnInfo(" + dbmsCode + "," + owner + "," + tableName + "," + entityCode + " )", "END", false);
            }
            catch (TableNotFoundException e)
            {
                global.Logger.WriteLog(this, "UpdateColumnInfo(" + dbmsCode + "," + owner + "," + tableName + "," + entityCode + " )", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
                returnPacket.Exception = e;
            }
            catch (UserCancelException e)
            {
                returnPacket.ErrorMessage = e.Message.ToString();
                returnPacket.Exception = e;
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "UpdateColumnInfo(" + dbmsCode + "," + owner + "," + tableName + "," + entityCode + " )", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
                returnPacket.Exception = e;
            }
            finally
            {
                q = null;
                // Setting queryCollection to null only clears the local parameter; a collection
                // passed in by the caller keeps the packets added above.
                queryCollection = null;

                coreBatch.EndTrans();
                coreBatch = null;
            }
            return returnPacket;
        }

        /// <summary>
        /// 스키마 소유의 테이블-컬럼 정보를 읽어 메타에 Update한다.
        /// </summary>
        public ReturnPacket UpdateSchemaColumnInfo(BaseGlobal global, string sid, string owner, string dbmsCode)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            CoreBatchExecuter coreBatch = new CoreBatchExecuter(global);

            try
            {
                global.Logger.WriteLog(this, "UpdateSchemaColumnInfo(" + sid + "," + owner + ")", "START", false);

                returnPacket.RequestType = MatrixCoreLib.enRequestType.repRequestValue;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("key");

                // This key covers only the entity list query; each UpdateColumnInfo call makes its
                // own keys.
                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);

                coreBatch.BeginTrans();
                global.ProgressBar.SetProgressStatus("STATUS_SCHEMA_TABLE_QUERY", owner);
                // 3. MTX_META_OBJECT 조회
                string query = String.Format(
                            "SELECT ENTITY_CODE, DBMS_CODE, SCHEMA_NAME, ENTITY_SOURCE  "
                        + ", TYPE_NO  "
                        + "FROM MTX_META_OBJECT A "
                        + "  WHERE DBMS_SID = '{0}' AND SCHEMA_NAME ='{1}' " +
                    "AND TYPE_NO IN (1,2,3) " +
                    "ORDER BY ENTITY_CODE\t", EscapeSqlValue(sid), EscapeSqlValue(owner));
                global.Logger.WriteLog(this, "UpdateSchemaColumnInfo(" + sid + "," + owner + ")", query, false);
                returnPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, query, t, 0);

                if (returnPacket.ServiceCode < 0)
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;

                // The entity rows are read from returnPacket.ReturnDataTable after this call.
                coreBatch.Execute(returnPacket, true);
                if (!string.IsNullOrEmpty(returnPacket.ErrorMessage))
                {
                    global.Logger.WriteLog(this, "UpdateSchemaColumnInfo(" + sid + "," + owner + ")", returnPacket.ErrorMessage, true);
                    return returnPacket;
                }

                int currentcount = 0;
                int totalcount = 0;
                if (returnPacket.ReturnDataTable != null)
                {
                    totalcount = returnPacket.ReturnDataTable.Rows.Count;

                    // Cancel is checked once here; each UpdateColumnInfo call checks it again for
                    // its own table.
                    if (global.ProgressBar.Canceled)
                    {
                        returnPacket.ErrorMessage = "사용자 작업 취소";
                        global.ProgressBar.HideProgressBar();

                        return returnPacket;
                    }

                    // foreach evaluates its collection once, so reassigning returnPacket inside
                    // the loop does not change which rows are iterated; the original entity table
                    // is walked to its end.
                    foreach (DataRow dr in returnPacket.ReturnDataTable.Rows)
                    {
                        currentcount++;
                        global.ProgressBar.SetCurrentOfTotal(currentcount, totalcount);

                        // Each call passes isCommit true and a null collection, so every entity is
                        // run as its own batch, and nothing here undoes earlier calls when a later
                        // one fails.
                        returnPacket = UpdateColumnInfo(global, dbmsCode, owner
                            , dr["ENTITY_SOURCE"].ToString(), dr["ENTITY_CODE"].ToString()
                            , (enMetaType)Convert.ToInt32(dr["TYPE_NO"].ToString()), null, true);

                        // The first failing entity ends the loop, and its packet, carrying that
                        // entity's error, is returned.
                        if (!string.IsNullOrEmpty(returnPacket.ErrorMessage))
                            return returnPacket;
                    }
                }

                global.Logger.WriteLog(this, "UpdateSchemaColumnInfo(" + sid + "," + owner + ")", "END", false);
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "UpdateSchemaColumnInfo(" + sid + "," + owner + ")", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            finally
            {
                coreBatch.EndTrans();
                coreBatch = null;
            }
            return returnPacket;
        }

        /// <summary>
        /// 조직의 하위 조직, 사용자 리스트 가져오기
        /// </summary>
        public ReturnPacket GetDeptChildrens(BaseGlobal global, string parentCode, object node)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repRequestValue;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);
                // t.Command names the request, and t.BindTarget carries the caller's node object
                // alongside it.
                t.Command = "GetDeptChildrens";
                t.BindTarget = node;

                string qry = "";

                if (string.IsNullOrEmpty(parentCode))
                {
                    qry += " SELECT 'O0' AS \"TYPE\", ORG_CODE AS  \"CODE\", ORG_NAME AS  \"NAME2\", ORG_DESC AS  \"DESC2\" FROM MTX_ORG ";
                    qry += " WHERE ORG_CODE = 'DEFAULT' ";
                }
                else
                {
                    qry += " SELECT 'O0' AS  \"TYPE\", ORG_CODE AS  \"CODE\", ORG_NAME  AS  \"NAME2\", ORG_DESC AS  \"DESC2\" FROM MTX_ORG ";
                    qry += string.Format(" WHERE PARENT_ORG_CODE = '{0}' ", EscapeSqlValue(parentCode));
                    qry += " UNION ALL ";
                    qry += " SELECT 'U0' AS  \"TYPE\", USER_CODE AS  \"CODE\", USER_NAME AS  \"NAME2\", '' AS  \"DESC2\" FROM MTX_USER ";
                    // Users whose LOCK_FLAG is 'Y' are left out. A NULL LOCK_FLAG is left out too,
                    // since NULL <> 'Y' is not true in SQL.
                    qry += string.Format(" WHERE ORG_CODE = '{0}' AND  LOCK_FLAG <> 'Y'   ", EscapeSqlValue(parentCode));
                }

                global.Logger.WriteLog(this, "GetDeptChildrens(" + parentCode + ")", qry, false);
                returnPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, qry, t, 0);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:ExecuteRecordSet" + "::" + qry + ":" + returnPacket.ErrorMessage, 1);
                    global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingError, global.ConfigHelper.RepositoryName, t.PacketUniqueKey, returnPacket.ErrorMessage);

                    global.Logger.WriteLog(this, "GetDeptChildrens()", returnPacket.ErrorMessage, true);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "GetDeptChildrens()", "", e);
                global.ExceptionHelper.Publish(e);

                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        /// <summary>
        /// 그룹 정보 가져오기
        /// </summary>
        public ReturnPacket GetGroupList(BaseGlobal global, object node)
        {
            ReturnPacket returnPacket = new ReturnPacket();

            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repRequestValue;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);
                t.Command = "GetGroupList";
                t.BindTarget = node;

                StringBuilder qrySb = new StringBuilder();
                qrySb.AppendLine(" SELECT 'G0'       AS \"TYPE\" ");
                qrySb.AppendLine("\t\t, GROUP_CODE AS \"CODE\" ");
                qrySb.AppendLine("\t\t, GROUP_NAME AS \"NAME2\" ");
                qrySb.AppendLine("\t\t, GROUP_DESC AS \"DESC2\"  ");
                qrySb.AppendLine(" FROM MTX_GROUP ");

                global.Logger.WriteLog(this, "GetGroupList()", qrySb.ToString(), false);
                returnPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, qrySb.ToString(), t, 0);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:ExecuteRecordSet" + "::" + qrySb.ToString() + ":" + returnPacket.ErrorMessage, 1);
                    global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingError, global.ConfigHelper.RepositoryName, t.PacketUniqueKey, returnPacket.ErrorMessage);

                    global.Logger.WriteLog(this, "GetGroupList()", returnPacket.ErrorMessage, true);
                }
                qrySb = null;
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "GetGroupList()", "", e);
                global.ExceptionHelper.Publish(e);

                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        /// <summary>
        ///  그룹의 멤버 리스트 가져오기
        /// </summary>
        public ReturnPacket GetGroupMemberList(BaseGlobal global, string grpCode, object node)
        {
            ReturnPacket returnPacket = new ReturnPacket();
            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repRequestValue;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);
                t.Command = "GetGroupMemberList";
                t.BindTarget = node;

                string qry = "";

                qry += " SELECT 'U0' \"TYPE\", T1.USER_CODE AS \"CODE\", T1.USER_NAME AS \"NAME2\", '' AS \"DESC2\" ";
                qry += " FROM MTX_USER T1 ";
                qry += "    INNER JOIN  MTX_GROUP_LINK T2 ON T1.USER_CODE = T2.USER_CODE ";
                qry += string.Format(" WHERE T2.GROUP_CODE  = '{0}' AND T1.LOCK_FLAG <> 'Y' ", EscapeSqlValue(grpCode));

                global.Logger.WriteLog(this, "GetGroupMemberList()", qry, false);
                returnPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, qry, t, 0);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:ExecuteRecordSet" + "::" + qry + ":" + returnPacket.ErrorMessage, 1);
                    global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingError, global.ConfigHelper.RepositoryName, t.PacketUniqueKey, returnPacket.ErrorMessage);

                    global.Logger.WriteLog(this, "GetGroupMemberList()", returnPacket.ErrorMessage, true);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "GetGroupMemberList()", "", e);
                global.ExceptionHelper.Publish(e);

                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        /// <summary>
        ///  권한 그룹 가져오기
        /// </summary>
        public ReturnPacket GetAuthSubjectList(BaseGlobal global, string keyCode, string keyWord)
        {
            ReturnPacket returnPacket = new ReturnPacket();
            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repRequestValue;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);
                t.Command = "GetAuthSubjectList";

                string qry = "";
                bool preFlag = false;
                // Any other keyCode matches no block and leaves qry empty; the empty string is
                // still sent to Execute.
                if (keyCode == "*" || keyCode == "ORG")
                {
                    qry += " SELECT 'O0' AS  \"TYPE\", ORG_CODE AS \"CODE\", ORG_NAME  AS \"NAME2\", ORG_DESC AS \"DESC2\" FROM MTX_ORG ";
                    if (!string.IsNullOrEmpty(keyWord))
                    {
                        qry += string.Format(" WHERE ( ORG_CODE LIKE '%{0}%'  OR ORG_NAME LIKE '%{0}%'  OR ORG_DESC LIKE '%{0}%' ) ", EscapeSqlValue(keyWord));
                    }
                    preFlag = true;
                }

                if (keyCode == "*" || keyCode == "GROUP")
                {
                    if (preFlag)
                        qry += " UNION ";

                    qry += " SELECT 'G0' AS \"TYPE\", GROUP_CODE AS \"CODE\", GROUP_NAME AS  \"NAME2\", GROUP_DESC AS \"DESC2\" FROM MTX_GROUP ";
                    if (!string.IsNullOrEmpty(keyWord))
                    {
                        qry += string.Format(" WHERE ( GROUP_CODE LIKE '%{0}%'  OR GROUP_NAME LIKE '%{0}%'  OR GROUP_DESC LIKE '%{0}%' ) ", EscapeSqlValue(keyWord));
                    }
                    preFlag = true;
                }

                if (keyCode == "*" || keyCode == "USER")
                {
                    if (preFlag)
                        qry += " UNION ";

                    qry += " SELECT 'U0' AS \"TYPE\", USER_CODE AS \"CODE\", USER_NAME AS  \"NAME2\", USER_DESC AS \"DESC2\" FROM MTX_USER ";
                    // The user part always has a WHERE on LOCK_FLAG, so its keyword filter is
                    // joined with AND instead of starting a WHERE.
                    qry += " WHERE  LOCK_FLAG <> 'Y' ";
                    if (!string.IsNullOrEmpty(keyWord))
                    {
                        qry += string.Format(" AND ( USER_CODE LIKE '%{0}%'  OR USER_NAME LIKE '%{0}%'  OR USER_DESC LIKE '%{0}%' ) ", EscapeSqlValue(keyWord));
                    }
                    preFlag = true;
                }

                global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingWorkLog, global.ConfigHelper.RepositoryName, t.PacketUniqueKey, qry);
                global.Logger.WriteLog(this, "GetAuthSubjectList()", qry, false);
                returnPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, qry, t, 0);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:ExecuteRecordSet" + "::" + qry + ":" + returnPacket.ErrorMessage, 1);
                    global.CoreConnection.SendRepositoryLog(global.AppModuleType, MatrixCoreLib.enLogType.loggingError, global.ConfigHelper.RepositoryName, t.PacketUniqueKey, returnPacket.ErrorMessage);

                    global.Logger.WriteLog(this, "GetAuthSubjectList()", returnPacket.ErrorMessage, true);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "GetAuthSubjectList()", "", e);
                global.ExceptionHelper.Publish(e);

                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        /// <summary>
        /// Lists the physical tables of a schema on a live connection: it connects to dbmsCode,
        /// resolves the linked schema and calls service "S010". The resolved schema is sent both as
        /// schema and as owner. checkOwner true sends an empty flag, while false sends "Y".
        /// </summary>
        public virtual ReturnPacket getPhysicalTableList(BaseGlobal global, string dbmsCode, string dbmsSID, string schemaName, string owner, string tableType, string tableName, bool checkOwner)
        {
            ReturnPacket returnPacket = new ReturnPacket();
            try
            {
                returnPacket.RequestType = MatrixCoreLib.enRequestType.repCommandService;
                returnPacket.ReturnType = ReturnValueType.DataTable;
                returnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket t = new TransPacket(returnPacket.PacketUniqueKey);
                global.Logger.WriteLog(this, "getPhysicalTableList", "", false);

                returnPacket.ServiceCode = global.CoreConnection.Connect(dbmsCode, null);
                global.CoreConnection.WaitForResponse();

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    throw new Exception("Connect Fail ::" + global.CoreConnection.GetLastError().ErrorMessage);
                }

                string realSchema = schemaName;
                // dbmsSID is passed by ref, so the lookup may change the parameter; only
                // realSchema is sent on.
                global.getMetaLinkInfo(ref dbmsSID, ref realSchema);
                string realOwner = realSchema;

                returnPacket.ServiceCode = global.CoreConnection.ExecuteService("S010", t
                    , dbmsCode, realSchema, realOwner
                    , tableType, tableName, checkOwner ? string.Empty : "Y"
                    , string.Empty, string.Empty, string.Empty);

                if (returnPacket.ServiceCode < 0)
                {
                    returnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
                    global.Logger.WriteLog(this, "getPhysicalTableList", returnPacket.ErrorMessage, true);
                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:getPhysicalTableList" + "::" + returnPacket.ErrorMessage, 1);
                }
            }
            catch (Exception e)
            {
                global.Logger.WriteLog(this, "getPhysicalTableList", "", e);
                global.ExceptionHelper.Publish(e);
                returnPacket.ErrorMessage = e.Message.ToString();
            }
            return returnPacket;
        }

        #endregion
    }
}
