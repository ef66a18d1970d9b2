/*
 * Overrides the table and view search for SQL Server 2005 and later. It reads the catalog views
 * SYS.OBJECTS, SYS.SCHEMAS and SYS.EXTENDED_PROPERTIES of the connected database, not the older
 * system tables the base class queries. The escaping helper and ExecuteDataTable are inherited.
 */
using System;
using IxriRia.Meta.Base;
using IxriRia.Meta.Const;
using MatrixCoreLib;

namespace IxriRia.Meta.Biz
{
	/// <summary>
	/// MsSql2005BizObject에 대한 요약 설명입니다.
	/// </summary>
	public class MsSql2005BizObject : MsSqlBizObject
	{
		public MsSql2005BizObject()
		{
		}
				
		public override ReturnPacket SearchPhysicalEntitys(BaseGlobal global,string dbmsSid, string schemaName, enTableViewType tableType,string keyword)
		{
			ReturnPacket oReturnPacket = new ReturnPacket();

			try
			{
				// Maps the view type to a LIKE pattern for O.TYPE: Table gives 'U' and View gives
				// 'V'. Both, Group and None give '%', which, with the TYPE IN ('U', 'V') filter,
				// matches tables and views. Any other value keeps 'U'.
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

				// Placeholder order differs from the base class: {0} is schemaName compared with
				// DB_NAME(), {1} is the keyword matched against the object name, and {2} is the
				// type pattern. Only quotes are doubled, so % and _ in keyword still act as LIKE
				// wildcards.
				String strGetSQL =  string.Format(strSQL, EscapeSqlLiteral(schemaName), EscapeSqlLiteral(keyword), objType);

				oReturnPacket = ExecuteDataTable(global, dbmsSid, strGetSQL, -1);

			}
			catch(Exception ex)
			{
				// An exception here means ExecuteDataTable never assigned a result, so the caller
				// gets the empty packet created at the start with only ErrorMessage set.
				global.Logger.WriteLog(this, "SearchPhysicalEntitys(" + dbmsSid + ", " + schemaName + ", " + keyword + ")", "", ex);
				global.ExceptionHelper.Publish(ex);
				oReturnPacket.ErrorMessage = ex.Message.ToString();
			}
			return oReturnPacket;
		}
	}
}
