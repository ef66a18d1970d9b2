/*
 * Supplies the Sybase IQ variant of the metadata object: the current-time expression, the
 * repository column query and a table search over the SYSTABLE and SYSUSERPERM catalogs. Each
 * query method builds SQL text, logs it, runs it and returns a ReturnPacket. A negative service
 * code or a thrown exception becomes an ErrorMessage instead of being propagated. Values placed
 * inside quoted literals go through this class's own private escaping helper, because the class
 * derives from BizObject and not from MsSqlBizObject.
 */
using System;
using System.Data;
using IxriRia.Meta.Base;
using IxriRia.Meta.Const;
using MatrixCoreLib;
namespace IxriRia.Meta.Biz
{
	/// <summary>
	/// SybaseIQBizObject에 대한 요약 설명입니다.
	/// </summary>
	public class SybaseIQBizObject : BizObject
	{
		public SybaseIQBizObject()
		{
		}

		/// <summary>
		/// Doubles single quotes for use inside a '...' literal; null stays null.
		/// </summary>
		private static string EscapeSqlLiteral(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		public override string GetSysDateText()
		{
			// Returned as SQL text, the same expression the SQL Server variant uses.
			return "GETDATE()";
		}

		/// <summary>
		/// Same repository query as the other databases; only the CONVERT syntax has to suit this
		/// server.
		/// </summary>
		public override ReturnPacket GetLogicalSchemaColumnInfo(BaseGlobal global, SchemaPacket sPacket)
		{
			ReturnPacket oReturnPacket = new ReturnPacket();

			try
			{
				oReturnPacket.RequestType = enRequestType.enRequestDirect;
				oReturnPacket.ReturnType = ReturnValueType.DataTable;
				// The key must exist before the TransPacket is built, since the packet is
				// constructed from it; the same key labels the SQL log and any error trace.
				oReturnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

				TransPacket oTransPacket = new TransPacket(oReturnPacket.PacketUniqueKey);
				oTransPacket.BindTarget = sPacket;
				string strSQL;

				strSQL =" SELECT A.ATTR_CODE \n";
				strSQL+=" , A.ENTITY_CODE \n";
				strSQL+=" , A.ATTR_SOURCE \n";
				strSQL+=" , CONVERT(VARChAR(10), A.TYPE_NO) AS ATTR_TYPE_NO \n";
				strSQL+="        , A.ATTR_NAME \n";
				strSQL+="        , A.ATTR_SEQ \n";
				strSQL+="        , A.ATTR_KEY_YESNO \n";
				// Any ATTR_KEY_YESNO other than 'Y', NULL included, gives ''; for example, a key
				// column with sequence 2 gives '2'.
				strSQL+="\t   , CASE WHEN  A.ATTR_KEY_YESNO ='Y' THEN \n";
				strSQL+="         \t   \t\tCONVERT(VARChAR(10),A.ATTR_KEY_SEQ) \n";
				strSQL+="      \t   ELSE \n";
				strSQL+="  \t  \t   ''                                       \n";
				strSQL+=" \t   END ATTR_KEY_SEQ,     \n";
			
				strSQL+=" \t   A.ATTR_TYPE, \n";
				strSQL+="\t   A.ATTR_LENGTH,   \n";
			
				// A precision or scale of 0 or NULL fails the > 0 test and yields '' rather than
				// '0'.
				strSQL+="\t   CASE WHEN  A.ATTR_PRECISION > 0 THEN         \n";
				strSQL+="   \t   \t\tCONVERT(VARChAR(10),A.ATTR_PRECISION)    \n";
				strSQL+="   \t   ELSE                                         \n";
				strSQL+=" \t   \t   ''                                        \n";
				strSQL+=" \t   END ATTR_PRECISION,                            \n";
			
				strSQL+="\t   CASE WHEN  A.ATTR_SCALE > 0 THEN                   \n";
				strSQL+="   \t   \t\tCONVERT(VARChAR(10),A.ATTR_SCALE)       \n";
				strSQL+="\t   ELSE                                              \n";
				strSQL+="\t   \t   ''                                            \n";
				strSQL+="\t   END ATTR_SCALE, A.ATTR_ISNULL,                     \n";
				strSQL+="\t   A.ATTR_COMMENTS , B.DBMS_CODE, B.DBMS_SID,         \n";
				strSQL+="\t   B.TYPE_NO AS ENTITY_TYPE_NO , B.ENTITY_SOURCE, \n";
				strSQL+="\t   B.SCHEMA_NAME                                       \n";
				strSQL+=" FROM \n";
				strSQL+=" MTX_META_ATTR A, MTX_META_OBJECT B                      \n";
				strSQL+=" WHERE A.ENTITY_CODE = B.ENTITY_CODE \n";
				// Escaped because the code sits inside a quoted literal.
				strSQL+=" AND  A.ENTITY_CODE = '"+EscapeSqlLiteral(sPacket.EntityCode) +"' \n";

				strSQL+=" ORDER BY A.ATTR_SEQ ASC ";			

				global.CoreConnection.SendRepositoryLog(global.AppModuleType, enLogType.elProcessSQL,global.ConfigHelper.RepositoryName, oTransPacket.PacketUniqueKey, strSQL);
				global.Logger.WriteLog(this, "GetLogicalSchemaColumnInfo()", strSQL,false);

				// The query runs on the repository connection. Only a negative result triggers the
				// error path, so zero and positive codes are passed back unchanged.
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
				// An exception from any step is logged and published, and its message is returned
				// in the packet instead of being rethrown.
				global.Logger.WriteLog(this, "GetLogicalSchemaColumnInfo()", "", ex);
				global.ExceptionHelper.Publish(ex);
				oReturnPacket.ErrorMessage = ex.Message.ToString();
			}
			return oReturnPacket;
		}
		public override ReturnPacket SearchPhysicalEntitys(BaseGlobal global,string dbmsSid, string schemaName, enTableViewType tableType,string keyword)
		{
			ReturnPacket oReturnPacket = new ReturnPacket();

			try
			{
				// IQ
				string objType = "BASE";
				// TABLE_TYPE is matched as a prefix through LIKE '{1}%', so 'BASE' or 'VIEW' picks
				// one kind and '%' keeps all of them. An enum value that is not listed keeps
				// 'BASE'.
				switch(tableType)
				{
					case enTableViewType.Table:
						objType = "BASE";
						break;
					case enTableViewType.View:
						objType = "VIEW";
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
					SELECT  
					USER_NAME ( SYSUSERPERM.USER_ID ) AS SCHEMA_NAME
					,     USER_NAME ( SYSUSERPERM.USER_ID ) AS OWNER  
					,     TABLE_NAME
					,     SYSTABLE.REMARKS AS TABLE_DESC
					,     CASE TABLE_TYPE
							WHEN 'BASE' THEN 'TABLE'
							ELSE TABLE_TYPE
						  END TABLE_TYPE
					FROM
						SYSTABLE, SYSUSERPERM
					WHERE 
						SYSTABLE.CREATOR = SYSUSERPERM.USER_ID
					AND   SYSUSERPERM.USER_ID = USER_ID('{0}')
					AND   TABLE_TYPE  LIKE '{1}%'
					AND   ( TABLE_NAME  LIKE '{2}%'  OR SYSTABLE.REMARKS LIKE '{2}%' )";

				// The keyword also gets a trailing %, so it matches by prefix: 'ORD' finds ORDERS
				// and ORD_ITEM in either TABLE_NAME or REMARKS. A null keyword formats as an empty
				// prefix and matches every non-null name of that user.
				global.Logger.WriteLog(this, "SearchPhysicalEntitys(" + dbmsSid + ", " + schemaName + ", " + keyword + ")", "START", false);
				// schemaName is passed to USER_ID('{0}'), so it is treated as a user name, not as
				// a database.
				String strGetSQL =  string.Format(strSQL, EscapeSqlLiteral(schemaName), objType, EscapeSqlLiteral(keyword));
				// Runs on the connection named by dbmsSid; when no exception occurs, the packet
				// becomes the one ExecuteDataTable returns.
				oReturnPacket = ExecuteDataTable(global, dbmsSid, strGetSQL, -1);
			}
			catch(Exception ex)
			{
				// If anything above throws, the caller gets the packet created before the try with
				// only ErrorMessage filled in.
				global.Logger.WriteLog(this, "SearchPhysicalEntitys(" + dbmsSid + ", " + schemaName + ", " + keyword + ")", "", ex);
				global.ExceptionHelper.Publish(ex);
				oReturnPacket.ErrorMessage = ex.Message.ToString();
			}
			return oReturnPacket;
		}
	}
}
