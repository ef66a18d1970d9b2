/*
 * Builds and runs metadata queries for a management server whose repository runs on MySQL, and
 * returns the results in a ReturnPacket. The column-info lookup escapes the entity code, joins
 * attribute rows to their owning object, logs the SQL, runs it against the repository and copies
 * any error text into the packet. The physical-entity search maps the table/view choice to a type
 * code, fills a SQL template and passes it to ExecuteDataTable with the given SID. Both methods
 * catch exceptions and still return a packet, so callers must check ErrorMessage rather than
 * expect a throw.
 */
using System;
using System.Data;
using MatrixCoreLib;
using IxriRia.Meta.Const;
using IxriRia.Meta.Base;
/// <summary>
/// MySQLBizObject
/// MySQL을 DBMS로 가진 관리서버의 BizObject
/// 물리모델을 여러개를 SID로 한꺼번에 관리
/// </summary>
namespace IxriRia.Meta.Biz
{
    public class MySQLBizObject : BizObject
    {
        public MySQLBizObject()
        {
        }

        /// <summary>
        /// DBMS 시간조회 함수
        /// </summary>
        public override string GetSysDateText()
        {
            // Returns SQL text to embed in a statement, not a time value, so the time comes from
            // the database server.
            return "NOW()";
        }

        /// <summary>
        /// LogicalSchemaColumnInfo 조회
        /// </summary>
        public override ReturnPacket GetLogicalSchemaColumnInfo(BaseGlobal global, SchemaPacket sPacket)
        {
            ReturnPacket rPacket = new ReturnPacket();

            try
            {
                rPacket.RequestType = enRequestType.ExecuteRecordSet;
                rPacket.ReturnType = ReturnValueType.DataTable;

                // The same key goes into the TransPacket and every repository log entry below, so
                // the query and any error logged for it share one key.
                rPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket tPacket = new TransPacket(rPacket.PacketUniqueKey);
                tPacket.BindTarget = sPacket;

                // A null code becomes an empty string; backslashes and single quotes are doubled
                // so the value stays inside the quoted literal, e.g. O'X becomes O''X.
                string entityCode = (sPacket.EntityCode ?? "").Replace("\\", "\\\\").Replace("'", "''");

                // Key sequence, precision and scale come back as text, with '' when the column is
                // not a key or the number is not positive: a precision of 0 yields '' while 10
                // yields '10'.
                string sSql = "SELECT A.* FROM ( SELECT A.ATTR_CODE, A.ENTITY_CODE, A.ATTR_SOURCE, A.TYPE_NO AS ATTR_TYPE_NO, " +
                    "       A.ATTR_NAME, A.ATTR_SEQ, A.ATTR_KEY_YESNO,     " +
                    "\t   CASE WHEN A.ATTR_KEY_YESNO = 'Y' THEN        " +
                    "\t   \t\tCONVERT(A.ATTR_KEY_SEQ,CHAR)            " +
                    "\t   ELSE                                         " +
                    "\t   \t   ''                                       " +
                    "\t   END ATTR_KEY_SEQ,                            " +
                    "\t   A.ATTR_TYPE, A.ATTR_LENGTH,                  " +
                    "\t   CASE WHEN  A.ATTR_PRECISION > 0 THEN         " +
                    "\t   \t\tCONVERT(A.ATTR_PRECISION, CHAR)         " +
                    "\t   ELSE                                         " +
                    "\t   \t   ''                                       " +
                    "\t   END ATTR_PRECISION,                          " +
                    "\t   CASE WHEN  A.ATTR_SCALE > 0 THEN             " +
                    "\t   \t\tCONVERT(A.ATTR_SCALE , CHAR)            " +
                    "\t   ELSE                                         " +
                    "\t   \t   ''                                       " +
                    "\t   END ATTR_SCALE, A.ATTR_ISNULL,               " +
                    "\t   A.ATTR_COMMENTS , B.DBMS_CODE, B.DBMS_SID,   " +
                    "\t   B.TYPE_NO AS ENTITY_TYPE_NO , B.ENTITY_SOURCE, " +
                    "\t   B.SCHEMA_NAME                                 " +
                    "FROM MTX_META_ATTR A, MTX_META_OBJECT B             " +
                    "WHERE A.ENTITY_CODE = B.ENTITY_CODE                 " +
                    "AND  A.ENTITY_CODE = '" + entityCode + "'  ORDER BY A.ATTR_SEQ ASC ) A";

                // The SQL is logged before it runs, so it is recorded even if execution fails.
                global.CoreConnection.SendRepositoryLog(global.AppModuleType, enLogType.Query, global.ConfigHelper.RepositoryName, tPacket.PacketUniqueKey, sSql);
                global.Logger.WriteLog(this, "GetLogicalSchemaColumnInfo()", sSql, false);

                rPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, sSql, tPacket, 00000);

                // A negative service code marks a failed execution; the error text is read from
                // the connection straight away and written to three logs.
                if (rPacket.ServiceCode < 0)
                {
                    rPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;

                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:ExecuteRecordSet::" + sSql + ":" + rPacket.ErrorMessage, 1);
                    global.CoreConnection.SendRepositoryLog(global.AppModuleType, enLogType.Error, global.ConfigHelper.RepositoryName, tPacket.PacketUniqueKey, rPacket.ErrorMessage);
                    global.Logger.WriteLog(this, "GetLogicalSchemaColumnInfo()", rPacket.ErrorMessage, true);
                }
            }
            catch (Exception ex)
            {
                global.Logger.WriteLog(this, "GetLogicalSchemaColumnInfo()", "", ex);
                global.ExceptionHelper.Publish(ex);

                // The packet keeps its default fields plus this message, so the caller still
                // receives a result.
                rPacket.ErrorMessage = ex.Message.ToString();
            }
            return rPacket;
        }

        //물리 Entity 테이블 리스트 가져오기
        public override ReturnPacket SearchPhysicalEntitys(BaseGlobal global, string dbmsSid, string schemaName, enTableViewType tableType, string keyword)
        {
            ReturnPacket rPacket = new ReturnPacket();

            try
            {
                // Table maps to U and View to V, while Both, All and None map to %, which with the
                // TYPE IN filter matches both U and V; any other enum value keeps T.
                string tableTypeCode = "T";
                switch (tableType)
                {
                    case enTableViewType.Table: tableTypeCode = "U"; break;
                    case enTableViewType.View: tableTypeCode = "V"; break;
                    case enTableViewType.Both: tableTypeCode = "%"; break;
                    case enTableViewType.All: tableTypeCode = "%"; break;
                    case enTableViewType.None: tableTypeCode = "%"; break;
                }

                string sqlTemplate = @" SELECT  DB_NAME() AS SCHEMA_NAME
        ,  DB_NAME() AS OWNER
        ,  S.NAME + '.' + O.NAME    AS TABLE_NAME
        ,  RTRIM(ISNULL( CONVERT( CHAR(50),D.VALUE), ''))  AS TABLE_DESC
         , CASE O.TYPE  WHEN 'U' THEN 'TABLE'  WHEN 'V' THEN 'VIEW' END AS TABLE_TYPE
    FROM SYS.OBJECTS O
  LEFT JOIN SYS.SCHEMAS S ON S.SCHEMA_ID = O.SCHEMA_ID
    LEFT JOIN SYS.EXTENDED_PROPERTIES D ON D.MAJOR_ID = O.OBJECT_ID AND D.MINOR_ID = 0
    WHERE DB_NAME() LIKE '{0}' AND  O.NAME LIKE  '{1}'
   AND TYPE IN ('U', 'V')
   AND O.TYPE LIKE '{2}'   ";

                global.Logger.WriteLog(this, "SearchPhysicalEntitys(" + dbmsSid + ", " + schemaName + ", " + keyword + ")", "START", false);

                // Only single quotes are doubled here. Keyword goes into LIKE unchanged otherwise,
                // so any % or _ the caller passes acts as a wildcard, e.g. CUST% matches names
                // starting with CUST.
                string sql = string.Format(sqlTemplate, (schemaName ?? "").Replace("'", "''"), (keyword ?? "").Replace("'", "''"), tableTypeCode);
                // The packet is replaced by the one ExecuteDataTable returns; if an exception is
                // thrown before this point, the catch writes its message into the initial empty
                // packet.
                rPacket = ExecuteDataTable(global, dbmsSid, sql, -1);
            }
            catch (Exception ex)
            {
                global.Logger.WriteLog(this, "SearchPhysicalEntitys(" + dbmsSid + ", " + schemaName + ", " + keyword + ")", "", ex);
                global.ExceptionHelper.Publish(ex);

                rPacket.ErrorMessage = ex.Message.ToString();
            }
            return rPacket;
        }

    }
}
