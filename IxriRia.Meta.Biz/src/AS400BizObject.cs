/*
 * Supplies the AS/400 (DB2/400) variant of the DB2 business object by overriding three of its
 * members: the server-side timestamp expression, the repository query for one logical entity's
 * columns, and the physical table and view search. Both queries are built as SQL text. Caller
 * strings pass through EscapeSqlLiteral so that single quotes are doubled before they land inside
 * quoted literals. Each query method logs its SQL and runs it through the global core connection,
 * either directly or through the inherited ExecuteDataTable. Failures are reported in the returned
 * packet's ErrorMessage instead of being thrown.
 */
using System;
using System.Data;

using IxriRia.Meta.Base;
using IxriRia.Meta.Const;
using IxriRia.Meta.Util;
using QB.Diagramming.Core;
using MatrixCoreLib;

namespace IxriRia.Meta.Biz
{
    /// <summary>
    /// <pre>
    ///  클래스명 : IxriRia.Meta.Biz.AS400BizObject
    ///  설     명 : AS/400(DB2/400) 데이터베이스 처리 객체
    /// </pre>
    /// </summary>
    public class AS400BizObject : DB2BizObject
    {
        public AS400BizObject() : base()
        {

        }

        /// <summary>
        /// 현재 날짜를 문자열 포멧으로 얻는다.
        /// </summary>
        /// <returns></returns>
        public override string GetSysDateText()
        {
            // Returns the DB2 special-register expression rather than a formatted date, so the
            // time is taken by the database when this text is placed inside a statement.
            return "CURRENT TIMESTAMP";
        }


        /// <summary>
        /// 논리적 스키마의 컬럼정보를 데이터베이스로부터 얻는다.
        /// </summary>        
        /// <param name="global">전역변수셋</param>
        /// <param name="sPacket">테이블 제어패킷</param> 
        /// <returns>처리 결과</returns>
        public override ReturnPacket GetLogicalSchemaColumnInfo(BaseGlobal global, SchemaPacket sPacket)
        {
            ReturnPacket retPacket = new ReturnPacket();

            try
            {
                retPacket.RequestType = enRequestType.Select;
                retPacket.ReturnType = ReturnValueType.DataTable;
                // The key drawn with the "PKET" prefix is also handed to the TransPacket below, so
                // the SQL log, the error log and the execution all refer to the same request key.
                retPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

                TransPacket tPacket = new TransPacket(retPacket.PacketUniqueKey);
                tPacket.BindTarget = sPacket;


                // The CASE columns turn numbers into text and blank out values that do not apply.
                // A non-key column gets '' for ATTR_KEY_SEQ, and a precision or scale that is not
                // above 0 becomes ''; for example, ATTR_PRECISION 10 gives '10' but 0 gives ''.
                // TYPE_NO is returned from both tables, as ATTR_TYPE_NO (text) and ENTITY_TYPE_NO.
                // Only the requested entity's attributes are selected, in ATTR_SEQ order.
                string sSQLText = " SELECT A.ATTR_CODE, A.ENTITY_CODE, A.ATTR_SOURCE, CAST(A.TYPE_NO AS VARCHAR(10) ) AS ATTR_TYPE_NO," +
                                "        A.ATTR_NAME, A.ATTR_SEQ, A.ATTR_KEY_YESNO," +
                                "     \t   CASE WHEN A.ATTR_KEY_YESNO = 'Y' THEN        " +
                                "\t   \t\tCAST(A.ATTR_KEY_SEQ  AS VARCHAR(10))    " +
                                "\t   ELSE                                         " +
                                "\t   \t   ''                                       " +
                                "\t   END ATTR_KEY_SEQ,                            " +
                                "\t   A.ATTR_TYPE, A.ATTR_LENGTH,                  " +
                                "\t   CASE WHEN  A.ATTR_PRECISION > 0 THEN         " +
                                "\t   \t\tCAST(A.ATTR_PRECISION  AS VARCHAR(10))  " +
                                "\t   ELSE                                         " +
                                "\t   \t   ''                                       " +
                                "\t   END ATTR_PRECISION,                          " +
                                "\t   CASE WHEN  A.ATTR_SCALE > 0 THEN             " +
                                "\t   \t\tCAST(A.ATTR_SCALE  AS VARCHAR(10))      " +
                                "\t   ELSE                                         " +
                                "\t   \t   ''                                       " +
                                "\t   END ATTR_SCALE, A.ATTR_ISNULL,               " +
                                "\t   A.ATTR_COMMENTS , B.DBMS_CODE, B.DBMS_SID,   " +
                                "\t   B.TYPE_NO AS ENTITY_TYPE_NO , B.ENTITY_SOURCE, " +
                                "\t   B.SCHEMA_NAME                                 " +
                                "FROM MTX_META_ATTR A, MTX_META_OBJECT B             " +
                                "WHERE A.ENTITY_CODE = B.ENTITY_CODE                 " +
                                "AND  A.ENTITY_CODE = '" + EscapeSqlLiteral(sPacket.EntityCode) + "'" +
                                "  ORDER BY A.ATTR_SEQ ASC ";


                global.CoreConnection.SendRepositoryLog(global.AppModuleType, enLogType.SQLTEXT, global.ConfigHelper.RepositoryName
                                                          , tPacket.PacketUniqueKey, sSQLText);


                global.Logger.WriteLog(this, "GetLogicalSchemaColumnInfo()", sSQLText, false);

                // Runs against the repository connection named in the configuration, not a target
                // DBMS; a negative return code marks failure.
                retPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, sSQLText, tPacket, 0);


                if (retPacket.ServiceCode < 0)
                {
                    // On failure, the error text comes from the connection's last error and is
                    // written to three sinks: the connection log, the repository SQL-error log and
                    // the application logger.
                    retPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;

                    global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:ExecuteRecordSet::" + sSQLText + ":" + retPacket.ErrorMessage, 1);

                    global.CoreConnection.SendRepositoryLog(global.AppModuleType, enLogType.SQLERROR, global.ConfigHelper.RepositoryName
                                                          , tPacket.PacketUniqueKey, retPacket.ErrorMessage);

                    global.Logger.WriteLog(this, "GetLogicalSchemaColumnInfo()", retPacket.ErrorMessage, true);
                }

            }
            catch (Exception ex)
            {
                // Exceptions are logged and published but not rethrown; the packet is still
                // returned, so callers must check ErrorMessage as well as ServiceCode.
                global.Logger.WriteLog(this, "GetLogicalSchemaColumnInfo()", "", ex);
                global.ExceptionHelper.Publish(ex);
                retPacket.ErrorMessage = ex.Message.ToString();
            }

            return retPacket;
        }

        /// <summary>
        /// 물리적 테이블 리스트를 데이터베이스로부터 얻는다.
        /// </summary>
        /// <param name="global">전역 변수셋</param>
        /// <param name="dbmsSid">대상 DB 식별ID</param>
        /// <param name="schemaName">스키마 이름</param>
        /// <param name="tableType">검색될 오프젝트의 유형</param>
        /// <param name="keyword">검색키워드</param>
        /// <returns>처리결과</returns>
        public override ReturnPacket SearchPhysicalEntitys(BaseGlobal global, string dbmsSid, string schemaName, enTableViewType tableType, string keyword)
        {
            ReturnPacket retPacket = new ReturnPacket();

            try
            {
                // "U" is also the result for any enum value the switch does not list.
                string sObjType = "U";
                // Maps the filter onto a LIKE pattern for O.TYPE: ViewOnly gives 'V', TableOnly
                // gives 'U', and None, TableAndView and All give '%'. With '%', the TYPE IN ('U',
                // 'V') condition still limits the rows to tables and views.
                switch (tableType)
                {

                    case enTableViewType.None:
                        sObjType = "%";
                        break;
                    case enTableViewType.TableOnly:
                        sObjType = "U";
                        break;
                    case enTableViewType.ViewOnly:
                        sObjType = "V";
                        break;
                    case enTableViewType.TableAndView:
                        sObjType = "%";
                        break;

                    case enTableViewType.All:
                        sObjType = "%";
                        break;
                }

                // {0} and {1} receive the escaped schema name and keyword as LIKE patterns, so any
                // '%' or '_' in them still act as wildcards; {2} receives the fixed type code from
                // the switch. The schema name is matched against DB_NAME(), and TABLE_NAME is
                // built as schema.object.
                string sQuery0 = " SELECT  DB_NAME() AS SCHEMA_NAME " +
                                "       ,  DB_NAME() AS OWNER " +
                                "       ,  S.NAME + '.' + O.NAME    AS TABLE_NAME " +
                                "       ,  RTRIM(ISNULL( CONVERT( CHAR(50),D.VALUE), ''))  AS TABLE_DESC  " +
                                "       , CASE O.TYPE  WHEN 'U' THEN 'TABLE' " +
                                " WHEN 'V' THEN 'VIEW' END AS TABLE_TYPE   " +
                                " FROM SYS.OBJECTS O " +
                                " LEFT JOIN SYS.SCHEMAS S ON S.SCHEMA_ID = O.SCHEMA_ID  " +
                                "  LEFT JOIN SYS.EXTENDED_PROPERTIES D ON D.MAJOR_ID = O.OBJECT_ID AND D.MINOR_ID = 0  " +
                                "  WHERE DB_NAME() LIKE '{0}' " +
                                "AND  O.NAME LIKE  '{1}'  " +
                                " AND TYPE IN ('U', 'V')  " +
                                " AND O.TYPE LIKE '{2}'   ";

                global.Logger.WriteLog(this, "SearchPhysicalEntitys(" + dbmsSid + ", " + schemaName + ", " + keyword + ")", "START", false);

                // For example, the keyword AB'C is written as 'AB''C' inside the literal, so the
                // quote cannot end the string early.
                string sQuery = string.Format(sQuery0, EscapeSqlLiteral(schemaName), EscapeSqlLiteral(keyword), sObjType);

                // The result replaces the packet created above; if the call throws, the catch
                // block fills in the original empty packet instead.
                retPacket = this.ExecuteDataTable(global, dbmsSid, sQuery, -1);
            }
            catch (Exception ex)
            {
                global.Logger.WriteLog(this, "SearchPhysicalEntitys(" + dbmsSid + ", " + schemaName + ", " + keyword + ")", "", ex);
                global.ExceptionHelper.Publish(ex);
                retPacket.ErrorMessage = ex.Message.ToString();
            }

            return retPacket;
        }

        /// <summary>
        /// SQL 문자열 리터럴에 넣을 값의 작은따옴표를 이스케이프한다.
        /// </summary>
        /// <param name="value">원래 값</param>
        /// <returns>이스케이프된 값</returns>
        private static string EscapeSqlLiteral(string value)
        {
            // Null passes through unchanged, and string.Format then writes it as empty text; a
            // null keyword therefore gives LIKE '', which matches only empty names.
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
