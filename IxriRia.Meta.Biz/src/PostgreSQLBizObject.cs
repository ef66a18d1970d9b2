/*
 * Supplies the PostgreSQL variant of the metadata object by inheriting from MsSqlBizObject and
 * replacing the members whose SQL text differs: the current-time expression, the repository column
 * query, the physical table search and the repository keyword search. Each query method builds its
 * SQL as a string, logs it, runs it through global.CoreConnection and returns a ReturnPacket.
 * Failures are reported through ServiceCode and ErrorMessage rather than thrown. The literal
 * escaping helper comes from the base class, so single quotes in input are doubled before being
 * spliced into quoted literals.
 */
using System;
using System.Data;
using IxriRia.Meta.Base;
using IxriRia.Meta.Const;
using MatrixCoreLib;

namespace IxriRia.Meta.Biz
{
	/// <summary>
	/// PostgreSQLBizObject에 대한 요약 설명입니다.
	/// </summary>
	public class PostgreSQLBizObject : MsSqlBizObject
	{
		public PostgreSQLBizObject()
		{
		}
		/// <summary>
		/// The same override is needed for every base-class member whose SQL differs, since
		/// anything not overridden runs the SQL Server text.
		/// </summary>
		public override string GetSysDateText()
		{
			// NOW() returns the start time of the current transaction, so repeated uses inside one
			// transaction give the same value.
			return "NOW()";
		}

		/// <summary>
		/// Returns one row per column of the entity named by sPacket.EntityCode, joined with its
		/// object's DBMS, schema and source fields. Only the to_char calls and the quoted aliases
		/// differ from the base query, so callers see the same column names whichever database runs
		/// it.
		/// </summary>
		public override ReturnPacket GetLogicalSchemaColumnInfo(BaseGlobal global,IxriRia.Meta.Biz.SchemaPacket sPacket)
		{
			ReturnPacket oReturnPacket = new ReturnPacket();

			try
			{
				oReturnPacket.RequestType = enRequestType.enRequestDirect;
				oReturnPacket.ReturnType = ReturnValueType.DataTable;
				// The key must exist before the TransPacket is built, because the packet is
				// constructed from it; the same key then labels the SQL log and any error trace.
				oReturnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

				TransPacket oTransPacket = new TransPacket(oReturnPacket.PacketUniqueKey);
				oTransPacket.BindTarget = sPacket;
				string strSQL;

				// Every column gets a quoted upper-case alias so the result names match the other
				// databases; unquoted names would come back in lower case.
				strSQL =" SELECT A.ATTR_CODE as \"ATTR_CODE\"\n";
				strSQL+=" , A.ENTITY_CODE  as \"ENTITY_CODE\"\n";
				strSQL+=" , A.ATTR_SOURCE  as \"ATTR_SOURCE\"\n";
				// to_char with '999' fits at most three digits and adds a leading sign space, e.g.
				// 12 becomes ' 12'; larger values print as '###'.
				strSQL+=" , to_char(A.TYPE_NO, '999') AS \"ATTR_TYPE_NO\" \n";
				strSQL+="        , A.ATTR_NAME    as \"ATTR_NAME\"\n";
				strSQL+="        , A.ATTR_SEQ   as \"ATTR_SEQ\"\n";
				strSQL+="        , A.ATTR_KEY_YESNO  as \"ATTR_KEY_YESNO\"\n";
				// Any ATTR_KEY_YESNO other than 'Y', NULL included, takes the ELSE branch and
				// yields an empty string.
				strSQL+="\t   , CASE WHEN  A.ATTR_KEY_YESNO = 'Y' THEN \n";
				strSQL+="         \t   \t\tto_char(A.ATTR_KEY_SEQ, '999') \n";
				strSQL+="      \t   ELSE \n";
				strSQL+="  \t  \t   ''                                       \n";
				strSQL+=" \t   END \"ATTR_KEY_SEQ\",     \n";
			
				strSQL+=" \t   A.ATTR_TYPE as \"ATTR_TYPE\", A.ATTR_LENGTH  as \"ATTR_LENGTH\",  \n";
			
				// A precision of 0 or NULL fails the > 0 test and gives ''; for example, 10 gives
				// ' 10', which includes the sign space from to_char.
				strSQL+="\t   CASE WHEN  A.ATTR_PRECISION > 0 THEN         \n";
				strSQL+="   \t   \t\tto_char(A.ATTR_PRECISION, '999')    \n";
				strSQL+="   \t   ELSE                                         \n";
				strSQL+=" \t   \t   ''                                        \n";
				strSQL+=" \t   END \"ATTR_PRECISION\",                            \n";
			
				strSQL+="\t   CASE WHEN  A.ATTR_SCALE > 0 THEN                   \n";
				strSQL+="   \t   \t\tto_char(A.ATTR_SCALE, '999')       \n";
				strSQL+="\t   ELSE                                              \n";
				strSQL+="\t   \t   ''                                            \n";
				strSQL+="\t   END \"ATTR_SCALE\", A.ATTR_ISNULL  as \"ATTR_ISNULL\",                     \n";
				strSQL+="\t   A.ATTR_COMMENTS   as \"ATTR_COMMENTS\" , B.DBMS_CODE    as \"DBMS_CODE\", B.DBMS_SID   as \"DBMS_SID\",         \n";
				strSQL+="\t   B.TYPE_NO AS \"ENTITY_TYPE_NO\" , B.ENTITY_SOURCE   as \"ENTITY_SOURCE\", \n";
				strSQL+="\t   B.SCHEMA_NAME    as \"SCHEMA_NAME\"                               \n";
				strSQL+=" FROM \n";
				strSQL+=" MTX_META_ATTR A, MTX_META_OBJECT B                      \n";
				strSQL+=" WHERE A.ENTITY_CODE = B.ENTITY_CODE \n";
				strSQL+=" AND  A.ENTITY_CODE = '"+EscapeSqlLiteral(sPacket.EntityCode) +"' \n";

				strSQL+=" ORDER BY A.ATTR_SEQ ASC ";			

				global.CoreConnection.SendRepositoryLog(global.AppModuleType, enLogType.elProcessSQL,global.ConfigHelper.RepositoryName, oTransPacket.PacketUniqueKey, strSQL);
				global.Logger.WriteLog(this, "GetLogicalSchemaColumnInfo()", strSQL,false);

				// On failure, the error text is copied into the packet first and then written to
				// the local log, the repository error trace and the logger, all under the same
				// packet key.
				oReturnPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, strSQL, oTransPacket, enQueryModeConstants.enClientSide);
				if(oReturnPacket.ServiceCode < 0)
				{
					oReturnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
					global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:ExecuteRecordSet::" + strSQL + ":" + oReturnPacket.ErrorMessage, enLogWriteMethod.IOWRITE);					
					global.CoreConnection.SendRepositoryLog(global.AppModuleType, enLogType.elErrorTrace, global.ConfigHelper.RepositoryName, oTransPacket.PacketUniqueKey, oReturnPacket.ErrorMessage);
					global.Logger.WriteLog(this, "GetLogicalSchemaColumnInfo()", oReturnPacket.ErrorMessage,true);
				}	
			}
			catch(Exception ex)
			{
				// An exception from any step, including GetUniqueKey, is published and its message
				// is returned in the packet; ServiceCode keeps whatever it held before the throw.
				global.Logger.WriteLog(this, "GetLogicalSchemaColumnInfo()", "", ex);
				global.ExceptionHelper.Publish(ex);
				oReturnPacket.ErrorMessage = ex.Message.ToString();
			}
			return oReturnPacket;
		}
		/// <summary>
		/// Same SYS catalog query as MsSql2005BizObject, with the same placeholder order.
		/// </summary>
		public override ReturnPacket SearchPhysicalEntitys(BaseGlobal global,string dbmsSid, string schemaName, enTableViewType tableType,string keyword)
		{
			ReturnPacket oReturnPacket = new ReturnPacket();
			try
			{
				string objType = "U";
				switch(tableType)
				{
					case enTableViewType.Table:
						objType = "U";
						break;
					case enTableViewType.View:
						objType = "V";
						break;
					case enTableViewType.Both:
						objType = "%";
						break;	
					case enTableViewType.Group:
						objType = "%";
						break;
					case enTableViewType.None:
						objType = "%";
						break;					
				}
				// dbmsSid == database name
				String strSQL = @"
					SELECT  DB_NAME() AS SCHEMA_NAME
						,  DB_NAME() AS OWNER
						,  S.NAME + '.' + O.NAME    AS TABLE_NAME
						,  RTRIM(ISNULL( CONVERT( CHAR(50),D.VALUE), ''))  AS TABLE_DESC
						, CASE O.TYPE
							WHEN 'U' THEN 'TABLE'
							WHEN 'V' THEN 'VIEW'
						  END AS TABLE_TYPE
					FROM SYS.OBJECTS O
					LEFT JOIN SYS.SCHEMAS S ON S.SCHEMA_ID = O.SCHEMA_ID
					LEFT JOIN SYS.EXTENDED_PROPERTIES D ON D.MAJOR_ID = O.OBJECT_ID AND D.MINOR_ID = 0
					WHERE DB_NAME() LIKE '{0}' AND  O.NAME LIKE  '{1}'   AND TYPE IN ('U', 'V')   AND O.TYPE LIKE '{2}'   ";
				global.Logger.WriteLog(this, "SearchPhysicalEntitys(" + dbmsSid + ", " + schemaName + ", " + keyword + ")", "START", false);
				// Placeholders are filled as {0} schemaName, {1} keyword and {2} object type,
				// which is not the base class order where {1} is the type; any change to the query
				// text must keep this argument list in step. The keyword gets no added wildcards,
				// so 'ORD' matches only a table named exactly ORD, while 'ORD%' matches by prefix.
				String strGetSQL =  string.Format(strSQL, EscapeSqlLiteral(schemaName), EscapeSqlLiteral(keyword), objType);
				// The SQL runs on the connection named by dbmsSid. When no exception occurs, the
				// packet created above is replaced by the one ExecuteDataTable returns.
				oReturnPacket = ExecuteDataTable(global, dbmsSid, strGetSQL, -1);
			}
			catch(Exception ex)
			{
				global.Logger.WriteLog(this, "SearchPhysicalEntitys(" + dbmsSid + ", " + schemaName + ", " + keyword + ")", "", ex);
				global.ExceptionHelper.Publish(ex);
				oReturnPacket.ErrorMessage = ex.Message.ToString();
			}

			return oReturnPacket;
		}
		/// <summary>
		/// Searches repository entities and columns whose name or comment contains the keyword and
		/// returns both in one table ordered by parent name.
		/// </summary>
		public override ReturnPacket GetLogicalSchemaSearchInfo(BaseGlobal global, string dbmsSid, string keyword)
		{
			ReturnPacket oReturnPacket = new ReturnPacket();

			try
			{
				oReturnPacket.RequestType = enRequestType.enRequestDirect;
				oReturnPacket.ReturnType = ReturnValueType.DataTable;
				oReturnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

				// Unlike the column query, this TransPacket gets no BindTarget.
				TransPacket oTransPacket = new TransPacket(oReturnPacket.PacketUniqueKey);
				// Escaped by hand here because the keyword is placed inside '%...%'. A null
				// keyword throws, and the catch turns that into an ErrorMessage.
				keyword = keyword.Replace("'", "''");
				// Only quotes are escaped, so a % or _ in the keyword still acts as a LIKE
				// wildcard. For example, 'A_B' also finds 'AXB'.
				string strSQL;
				// Both searches are wrapped in the derived table VRS so that a single ORDER BY
				// sorts the combined rows.
				strSQL = " SELECT *\n";
				strSQL+= " FROM (\n";
				
				//엔터티
				strSQL+= @" SELECT 
						A.TYPE_NO            AS ""TYPE_NO""
						, A.ENTITY_CODE        AS ""CODE""
						, A.ENTITY_LOGICALNAME AS ""NAME""
						, A.ENTITY_COMMENTS    AS ""DESCRIPTION""
						, B.ENTITY_LOGICALNAME AS ""PARENT_NAME""
						, A.SCHEMA_NAME        AS ""SCHEMA_NAME""
						, A.ENTITY_SOURCE      AS ""ENTITY_SOURCE""
					FROM MTX_META_OBJECT A
					INNER JOIN MTX_META_RELATION C
						ON A.ENTITY_CODE = C.ENTITY_CODE
					INNER JOIN MTX_META_OBJECT B
						ON C.P_ENTITY_CODE = B.ENTITY_CODE AND B.TYPE_NO IN (11, 12, 14, 9)
					WHERE A.TYPE_NO IN (1, 2, 3, 4, 5, 6)
					  AND A.DBMS_SID = '" + EscapeSqlLiteral(dbmsSid) + "'" 
					  + "  AND (A.ENTITY_LOGICALNAME LIKE '%" + keyword + "%' OR A.ENTITY_COMMENTS LIKE '%" + keyword + "%')" +
					"  UNION \n ";


				// Column half: type 7 keeps its code and every other column type is reported as
				// 10. Both halves must keep the same column count and order for the UNION.
				strSQL+= "   SELECT CASE A.TYPE_NO\n";
				strSQL+= "   WHEN 7 THEN  7\n";
				strSQL+= "   ELSE 10 END AS \"TYPE_NO\"\n ";
				strSQL+= "   , A.ATTR_CODE AS \"CODE\"\n";
				strSQL+= "   , A.ATTR_NAME AS \"NAME\"      \t "
			      + "      , A.ATTR_COMMENTS AS \"DESCRIPTION\"\n"
			      + "   , B.ENTITY_LOGICALNAME AS \"PARENT_NAME\"\n"
			      + "   , B.SCHEMA_NAME   AS \"SCHEMA_NAME\"\n"
				  + "   , B.ENTITY_SOURCE   AS \"ENTITY_SOURCE\"" ;
				// The column half joins each column only to its own object and puts no type filter
				// on B, so columns of every object under dbmsSid are searched. The entity half
				// instead requires a parent through MTX_META_RELATION with TYPE_NO 11, 12, 14 or
				// 9, so an entity without such a parent is never returned.
				strSQL+= "  FROM MTX_META_ATTR A INNER JOIN MTX_META_OBJECT B\n"
					+ "  ON  A.ENTITY_CODE = B.ENTITY_CODE  \n"
					+ "   WHERE  B.DBMS_SID = '" + EscapeSqlLiteral(dbmsSid) + "'"
					+ "    AND (A.ATTR_NAME LIKE '%" + keyword + "%' OR"
					+ " A.ATTR_COMMENTS LIKE '%" + keyword + "%')";

				// UNION also removes duplicate rows between the halves. The quoted alias must
				// match the inner aliases exactly.
				strSQL+= "  ) VRS ORDER BY VRS.\"PARENT_NAME\"";

				// These log entries are sent under dbmsSid, but the query itself runs on the
				// repository.
				global.CoreConnection.SendRepositoryLog(global.AppModuleType, enLogType.elProcessSQL, dbmsSid, oTransPacket.PacketUniqueKey, strSQL);
				global.Logger.WriteLog(this, "GetLogicalSchemaSearchInfo()", strSQL,false);
				// Both halves run as one statement on the repository, so an error in either half
				// returns no rows at all.
				oReturnPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, strSQL, oTransPacket, enQueryModeConstants.enClientSide);
				if(oReturnPacket.ServiceCode < 0)
				{
					oReturnPacket.ErrorMessage = global.CoreConnection.GetLastError().ErrorMessage;
					global.CoreConnection.LogWrite(global.AppModuleType, "\nERROR:GetLogicalSchemaSearchInfo::" + strSQL + ":" + oReturnPacket.ErrorMessage, enLogWriteMethod.IOWRITE);					
					global.CoreConnection.SendRepositoryLog(global.AppModuleType, enLogType.elErrorTrace, dbmsSid, oTransPacket.PacketUniqueKey, oReturnPacket.ErrorMessage);
					global.Logger.WriteLog(this, "GetLogicalSchemaSearchInfo()", oReturnPacket.ErrorMessage,true);
				}	
			}
			catch(Exception ex)
			{
				// Exceptions, including the one a null keyword causes, end up here with only
				// ErrorMessage set.
				global.Logger.WriteLog(this, "GetLogicalSchemaSearchInfo()", "", ex);
				global.ExceptionHelper.Publish(ex);
				oReturnPacket.ErrorMessage = ex.Message.ToString();
			}
			return oReturnPacket;
		}
	}
}
