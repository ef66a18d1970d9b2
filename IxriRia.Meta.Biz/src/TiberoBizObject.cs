/*
 * Tibero-specific overrides of BizObject: the database's current-date expression and a search over
 * physical tables and views. The search builds a query against ALL_TAB_COMMENTS, runs it through
 * ExecuteDataTable on the given DBMS SID, and returns the result packet. Failures are reported
 * inside that packet instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IxriRia.Meta.Base;
using IxriRia.Meta.Const;

namespace IxriRia.Meta.Biz
{
    public class TiberoBizObject:BizObject
    {
        public TiberoBizObject()
        {
        }

        public override String GetSysDateText()
        {
            return "SYSDATE";
        }

        public override ReturnPacket SearchPhysicalEntitys(BaseGlobal global, String dbmsSid, String schemaName, enTableViewType tableType, String keyword)
        {
            ReturnPacket retPacket = new ReturnPacket();

            try
            {
                #region ############### public List<QueryResults> ListSchemaObjects(string owner, EnTableType tableType) ###############
                // Maps the requested object kind to a substring of TABLE_TYPE. ALL uses %, so the
                // filter becomes LIKE '%%%' and matches every type.
                string typeText = "TABLE";
                switch (tableType)
                {
                    case enTableViewType.XTable:
                        typeText = "TABLE";
                        break;
                    case enTableViewType.XView:
                        typeText = "VIEW";
                        break;
                    case enTableViewType.XSynonym:
                        typeText = "SYNOMS";
                        break;
                    case enTableViewType.XMView:
                        typeText = "MVIEW";
                        break;
                    case enTableViewType.ALL:
                        typeText = "%";
                        break;
                }

                // Single quotes are doubled because the values are placed in the SQL text as
                // literals. A null keyword concatenates as nothing, so the name filter becomes
                // LIKE '%%'.
                string safeSchemaName = (schemaName == null) ? null : schemaName.Replace("'", "''");
                string safeKeyword = (keyword == null) ? null : keyword.Replace("'", "''");

                // The owner must match exactly, while type and name match anywhere: keyword EMP
                // gives TABLE_NAME LIKE '%EMP%'. NVL turns a missing comment into a single space.
                string sql =
                       "  SELECT OWNER SCHEMA_NAME " +
                     "        ,OWNER " +
                     "        ,TABLE_NAME" +
                     "        ,NVL(COMMENTS,' ') TABLE_DESC " +
                     "        ,TABLE_TYPE " +
                     "  FROM ALL_TAB_COMMENTS " +
                     "  WHERE OWNER = '" + safeSchemaName + "'" +
                     "    AND TABLE_TYPE LIKE '%" + typeText + "%'" +
                     "    AND TABLE_NAME LIKE '%" + safeKeyword + "%'" +
                     "    AND TABLE_NAME NOT LIKE 'BIN$%' "; //Recyle bin 사용하여 생성된 Table 은 Search 하지 않는다 (시스템 Table에 대해서는 생성하지 않음 지울것은 Database 생성시 지워짐)

                global.Logger.WriteLog(this, "SearchPhysicalEntitys(" + dbmsSid + ", " + schemaName + ", " + keyword + ")", "START");
                retPacket = this.ExecuteDataTable(global, dbmsSid, sql, -1);                    

                #endregion
            }
            catch (Exception ex)
            {
                // Errors are logged, published and copied into the returned packet's ErrorMessage,
                // so callers check ErrorMessage instead of catching.
                global.Logger.WriteLog(this, "SearchPhysicalEntitys(" + dbmsSid + ", " + schemaName + ", " + keyword + ")", "", ex);
                global.ExceptionHelper.Publish(ex);
                retPacket.ErrorMessage = ex.Message.ToString();
            }

            return retPacket;
        }
    }
}
