/*
 * Supplies the SQL Server form of the repository and catalog queries: a literal escaper and a
 * bracket quoter shared with subclasses, the SQL Server date function text, a lookup of one
 * entity's attributes in the metadata repository tables, and a search of tables and views in a
 * named database. The attribute lookup runs on global.CoreConnection against the repository and
 * reports its status through ServiceCode. The search runs through the inherited ExecuteDataTable
 * against the given dbmsSid. Both methods catch exceptions, log and publish them, and return a
 * packet whose ErrorMessage holds the message.
 */
using System;
using System.Data;
using IxriRia.Meta.Base;
using IxriRia.Meta.Const;
using MatrixCoreLib;

namespace IxriRia.Meta.Biz
{
	/// <summary>
	/// MsSqlBizObject에 대한 요약 설명입니다.
	/// </summary>
	public class MsSqlBizObject : BizObject
	{
		public MsSqlBizObject()
		{
		}

		/// <summary>
		/// Doubles each single quote so the value stays inside a '...' literal, e.g. O'Neil becomes
		/// O''Neil. Null is returned as null, which string.Format and string concatenation then
		/// insert as an empty string.
		/// </summary>
		protected static string EscapeSqlLiteral(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Wraps a name in square brackets for use as an identifier and doubles any ] inside it, so
		/// a]b becomes [a]]b] and null becomes [].
		/// </summary>
		protected static string QuoteSqlName(string value)
		{
			return "[" + (value == null ? "" : value.Replace("]", "]]")) + "]";
		}

		/// <summary>
		/// Text of the SQL Server function for the current date and time, for placing into
		/// generated SQL.
		/// </summary>
		public override string GetSysDateText()
		{
			return "GETDATE()";
		}

		public override ReturnPacket GetLogicalSchemaColumnInfo(BaseGlobal global,IxriRia.Meta.Biz.SchemaPacket sPacket)
		{
			ReturnPacket oReturnPacket = new ReturnPacket();

			try
			{
				// Describes the result before running the query: a direct request returning a
				// DataTable, with a unique key from the core connection. The same key goes to the
				// TransPacket and to every repository log call, so the request, its SQL and any
				// error can be matched.
				oReturnPacket.RequestType = enRequestType.enRequestDirect;
				oReturnPacket.ReturnType = ReturnValueType.DataTable;
				oReturnPacket.PacketUniqueKey = global.CoreConnection.GetUniqueKey("PKET");

				TransPacket oTransPacket = new TransPacket(oReturnPacket.PacketUniqueKey);
				// The caller's SchemaPacket is attached as the bind target of the transfer packet
				// handed to Execute.
				oTransPacket.BindTarget = sPacket;
				string strSQL;

				strSQL =" SELECT A.ATTR_CODE \n";
				strSQL+=" , A.ENTITY_CODE \n";
				strSQL+=" , A.ATTR_SOURCE \n";
				strSQL+=" , CONVERT(VARCHAR(10), A.TYPE_NO) AS ATTR_TYPE_NO \n";
				strSQL+="        , A.ATTR_NAME \n";
				strSQL+="        , A.ATTR_SEQ \n";
				strSQL+="        , A.ATTR_KEY_YESNO \n";
				// Key sequence, precision and scale come back as text. Each holds the number when
				// the column is a key or the value is above zero, and an empty string otherwise;
				// e.g. ATTR_PRECISION 0 yields ''.
				strSQL+="\t   , CASE WHEN  A.ATTR_KEY_YESNO = 'Y' THEN \n";
				strSQL+="         \t   \t\tCONVERT(VARChAR(10),A.ATTR_KEY_SEQ) \n";
				strSQL+="      \t   ELSE \n";
				strSQL+="  \t  \t   ''                                       \n";
				strSQL+=" \t   END ATTR_KEY_SEQ,     \n";
			
				strSQL+=" \t   A.ATTR_TYPE, \n";
				strSQL+="\t   A.ATTR_LENGTH,   \n";
			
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
				strSQL+="\t   B.TYPE_NO AS ENTITY_TYPE_NO , B.ENTITY_SOURCE ,   \n";
				strSQL+="\t   B.SCHEMA_NAME                                       \n";
				strSQL+=" FROM \n";
				strSQL+=" MTX_META_ATTR A, MTX_META_OBJECT B                      \n";
				strSQL+=" WHERE A.ENTITY_CODE = B.ENTITY_CODE \n";
				// The entity code is the only filter. Rows join each attribute to its owning
				// object and are sorted by ATTR_SEQ.
				strSQL+=" AND  A.ENTITY_CODE = '"+EscapeSqlLiteral(sPacket.EntityCode) +"' \n";

				strSQL+=" ORDER BY A.ATTR_SEQ ASC ";			

				global.CoreConnection.SendRepositoryLog(global.AppModuleType, enLogType.elProcessSQL,global.ConfigHelper.RepositoryName, oTransPacket.PacketUniqueKey, strSQL);
				global.Logger.WriteLog(this, "GetLogicalSchemaColumnInfo()", strSQL,false);

				// Runs on the repository named in the configuration, not on a DBMS connection, in
				// client-side query mode. ServiceCode keeps the status Execute returns.
				oReturnPacket.ServiceCode = global.CoreConnection.Execute(global.ConfigHelper.RepositoryName, strSQL, oTransPacket, enQueryModeConstants.enClientSide);
				// A negative code marks failure. The connection's last error becomes ErrorMessage
				// and is written to the I/O log, the repository error trace and the logger.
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
				// Uses the same mapping as the 2005 override, but here the pattern is matched
				// against the older XTYPE column.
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
					SELECT 
					S.NAME AS SCHEMA_NAME
					, S.NAME   AS OWNER 
					, USER_NAME(U.UID) + '.' +  O.NAME AS TABLE_NAME 
					, RTRIM(ISNULL( CONVERT( CHAR(50),P.VALUE), '')) AS TABLE_DESC 
					, CASE O.XTYPE
						WHEN 'U' THEN 'TABLE'
						WHEN 'V' THEN 'VIEW'
						ELSE O.XTYPE
					  END AS  TABLE_TYPE
					FROM MASTER..SYSDATABASES S 
					LEFT  JOIN {3}..SYSUSERS U                
					ON S.SID = U.SID
					LEFT  JOIN {3}..SYSOBJECTS O              
					ON U.UID=O.UID
					LEFT  JOIN {3}..SYSPROPERTIES P   
					ON  O.ID = P.ID 
					AND   P.SMALLID = 0   
					AND  P.NAME = 'MS_DESCRIPTION' 
					WHERE O.XTYPE IN ('U', 'V')       
					AND  S.NAME = '{0}'    
					AND  O.XTYPE LIKE '{1}'       
					AND ( O.NAME LIKE '{2}'   or RTRIM(ISNULL( CONVERT( CHAR(50),P.VALUE), '')) LIKE '{2}' )            
					AND  PERMISSIONS(O.ID) != 0
					ORDER BY  O.NAME ";
				global.Logger.WriteLog(this, "SearchPhysicalEntitys(" + dbmsSid + ", " + schemaName + ", " + keyword + ")", "START", false);
				// Argument order matters: {0} is schemaName compared with SYSDATABASES.NAME and
				// {1} is the type pattern. {2} is the keyword, matched against both the object
				// name and its MS_DESCRIPTION text. {3} is the bracketed schemaName used as the
				// database prefix for SYSUSERS, SYSOBJECTS and SYSPROPERTIES, so schemaName names
				// a database here.
				String strGetSQL =  string.Format(strSQL, EscapeSqlLiteral(schemaName), objType, EscapeSqlLiteral(keyword), QuoteSqlName(schemaName));

				// The query goes to the dbmsSid connection, and the packet ExecuteDataTable
				// returns replaces the empty one.
				oReturnPacket = ExecuteDataTable(global, dbmsSid, strGetSQL, -1);
			}
			catch(Exception ex)
			{
				// If anything throws, the caller gets the empty packet from the start with only
				// ErrorMessage set.
				global.Logger.WriteLog(this, "SearchPhysicalEntitys(" + dbmsSid + ", " + schemaName + ", " + keyword + ")", "", ex);
				global.ExceptionHelper.Publish(ex);
				oReturnPacket.ErrorMessage = ex.Message.ToString();
			}
			return oReturnPacket;
		}
	}
}
