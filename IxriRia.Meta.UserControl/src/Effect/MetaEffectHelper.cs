/*
 * Runs SELECT queries against the metadata repository. They list a schema's tables and columns,
 * find the reports that depend on chosen tables, columns or meta reports, and list the objects and
 * report links one report uses. Every public static method follows the same path: caller values
 * are spliced into SQL text with single quotes doubled, a CoreBatchExecuter is created and
 * BeginTrans called, the SQL runs through BizFactory's ExecuteDataTable against
 * global.ConfigHelper.RepositoryName, the packet goes through the executer's Execute, and EndTrans
 * runs in finally. No state is shared between calls, because each call creates its own executer.
 * Failures are logged, published and returned in the packet's ErrorMessage rather than rethrown.
 */
using System;
using System.Text;
using System.Windows.Forms;
using IxriRia.Meta.Base;
using IxriRia.Meta.Biz;
using IxriRia.Meta.Localize;
using IxriRia.Meta.Util;
using IxriRia.Meta.Const;
using IxriRia.Meta.Doc;

namespace IxriRia.Meta.UserControl.Effect
{
    /// <summary>
    /// 메타효과분석 조회, Helper Class
    /// </summary>
    public class MetaEffectHelper
    {
        /// <summary>
        /// 대상스키마의 테이블 목록 쿼리
        /// </summary>
        public static ReturnPacket getTableList(BaseGlobal global, string sid, string schema)
        {
            // Starts as null so the finally block can tell whether construction was reached. If
            // sid or schema is null, Replace throws before this is assigned, and EndTrans is then
            // skipped.
            CoreBatchExecuter executer = null;
            // Created up front so the catch block always has a packet to carry ErrorMessage, even
            // when the failure happens before ExecuteDataTable returns one.
            ReturnPacket returnVal = new ReturnPacket();
            try
            {
                StringBuilder buf = new StringBuilder();
                buf.AppendLine(" SELECT    T1.ENTITY_CODE        ");
                buf.AppendLine("         , T1.TYPE_NO            ");
                buf.AppendLine("	        , T1.SCHEMA_NAME        ");
                buf.AppendLine("	        , T1.DBMS_SID           ");
                buf.AppendLine("	        , T1.ENTITY_LOGICALNAME ");
                buf.AppendLine("	        , T1.ENTITY_COMMENTS    ");
                buf.AppendLine("	        , T1.ENTITY_SOURCE      ");
                buf.AppendLine(" FROM MTX_META_OBJECT T1         ");
                // Doubling each single quote keeps the value inside its SQL string literal; for
                // example, AB'C becomes 'AB''C'. AppendFormat adds no line break, so this clause
                // and the next share one line and stay apart only through their padding spaces.
                buf.AppendFormat(" WHERE T1.DBMS_SID    = '{0}'  ", sid.Replace("'", "''"));
                buf.AppendFormat("   AND T1.SCHEMA_NAME = '{0}'  ", schema.Replace("'", "''"));
                // Only objects whose TYPE_NO is one of these five values are listed.
                // getBeforeSchemaList uses the same set plus 4.
                buf.AppendLine("     AND T1.TYPE_NO IN (1, 2, 3, 5,33) ");
                // Sorting by logical name gives the caller tables in name order rather than by
                // code.
                buf.AppendLine(" ORDER BY T1.ENTITY_LOGICALNAME ASC ");

                // BeginTrans is called before the query runs, and the packet ExecuteDataTable
                // returns is then passed to Execute with true before being handed back.
                executer = new CoreBatchExecuter(global);
                executer.BeginTrans();
                returnVal = BizFactory.GetBizObject(global).ExecuteDataTable(global, global.ConfigHelper.RepositoryName, buf.ToString());
                executer.Execute(returnVal, true);

                return returnVal;
            }
            catch (Exception ex)
            {
                // The log label echoes the arguments as given; a null argument concatenates as
                // empty text.
                global.Logger.WriteLog("getTableList(" + sid + "," + schema + ")", "", ex);
                global.ExceptionHelper.Publish(ex);
                // returnVal here is either the fresh packet or the one ExecuteDataTable returned,
                // depending on where the exception came from. Callers see the failure only through
                // ErrorMessage, since nothing is rethrown.
                returnVal.ErrorMessage = ex.Message.ToString();
                return returnVal;
            }
            finally
            {
                // Runs on both the success path and the error path once the executer exists, after
                // the return value has already been chosen.
                if (executer != null)
                {
                    executer.EndTrans();
                    executer = null;
                }
            }
        }

        /// <summary>
        /// 대상테이블의 속성 리스트 쿼리
        /// </summary>
        public static ReturnPacket getColumnList(BaseGlobal global, string entityCode)
        {
            CoreBatchExecuter executer = null;
            ReturnPacket returnVal = new ReturnPacket();
            try
            {
                StringBuilder buf = new StringBuilder();
                // Returns one row per attribute of the given entity, including key flag and
                // sequence, length, precision, scale and nullability.
                buf.AppendLine("  SELECT   T1.ATTR_CODE           ");
                buf.AppendLine("  		, T1.ENTITY_CODE         ");
                buf.AppendLine("  		, T1.ATTR_SOURCE         ");
                buf.AppendLine("  		, T1.TYPE_NO             ");
                buf.AppendLine("  		, T1.ATTR_NAME           ");
                buf.AppendLine("  		, T1.ATTR_SEQ            ");
                buf.AppendLine("  		, T1.ATTR_KEY_YESNO      ");
                buf.AppendLine("  		, T1.ATTR_KEY_SEQ        ");
                buf.AppendLine("  		, T1.ATTR_TYPE           ");
                buf.AppendLine("  		, T1.ATTR_LENGTH         ");
                buf.AppendLine("  		, T1.ATTR_PRECISION      ");
                buf.AppendLine("  		, T1.ATTR_SCALE          ");
                buf.AppendLine("  		, T1.ATTR_ISNULL         ");
                buf.AppendLine("  		, T1.ATTR_COMMENTS       ");          
                buf.AppendLine("  FROM MTX_META_ATTR T1           ");
                // AppendFormat leaves no line break; the leading spaces of the ORDER BY line keep
                // the two clauses apart. A null entityCode throws here and comes back as
                // ErrorMessage.
                buf.AppendFormat("  WHERE T1.ENTITY_CODE =  '{0}'  ", entityCode.Replace("'", "''"));
                // ATTR_SEQ order makes each row's position match the stored column sequence.
                buf.AppendLine("  ORDER BY T1.ATTR_SEQ  ASC       ");
                

                executer = new CoreBatchExecuter(global);
                executer.BeginTrans();
                returnVal = BizFactory.GetBizObject(global).ExecuteDataTable(global, global.ConfigHelper.RepositoryName, buf.ToString());
                executer.Execute(returnVal, true);

                return returnVal;
            }
            catch (Exception ex)
            {
                // The entity code is logged as passed, before escaping.
                global.Logger.WriteLog("getColumnList(" + entityCode + ")", "", ex);
                global.ExceptionHelper.Publish(ex);
                returnVal.ErrorMessage = ex.Message.ToString();
                return returnVal;
            }
            finally
            {
                if (executer != null)
                {
                    // Same cleanup as getTableList: EndTrans only if the executer was constructed.
                    executer.EndTrans();
                    executer = null;
                }
            }
        }
        /// <summary>
        /// 변경해야할 타켓 스키마 쿼리
        /// </summary>
        public static ReturnPacket getBeforeSchemaList(BaseGlobal global, string sid, string schema)
        {
            CoreBatchExecuter executer = null;
            ReturnPacket returnVal = new ReturnPacket();
            try
            {
                StringBuilder buf = new StringBuilder();
                // Produces one row per attribute, carrying its table's code, name, comment, type
                // and source. The table columns are renamed TABLE_*, so this result's shape
                // differs from getTableList even where the source columns are the same.
                buf.AppendLine(" SELECT  T1.ENTITY_CODE         AS TABLE_CODE ");
                buf.AppendLine("       , T1.ENTITY_LOGICALNAME  AS TABLE_NAME ");
                buf.AppendLine(" 	  , T1.ENTITY_COMMENTS     AS TABLE_DESC ");
                buf.AppendLine(" 	  , T1.TYPE_NO             AS TABLE_TYPE ");
                buf.AppendLine(" 	  , T1.ENTITY_SOURCE       AS ENTITY_SOURCE ");
                buf.AppendLine(" 	  , T2.ATTR_CODE           AS ATTR_CODE ");
                buf.AppendLine(" 	  , T2.ATTR_NAME           AS ATTR_NAME ");
                buf.AppendLine(" 	  , T2.ATTR_COMMENTS       AS ATTR_DESC ");
                buf.AppendLine(" 	  , T2.ATTR_TYPE           AS ATTR_TYPE	   ");

                buf.AppendLine(" FROM MTX_META_OBJECT T1 ");
                // The inner join drops any object with no rows in MTX_META_ATTR, so a table
                // without attributes does not appear at all.
                buf.AppendLine(" INNER JOIN MTX_META_ATTR T2 ON T1.ENTITY_CODE = T2.ENTITY_CODE ");
                // Plain concatenation is used here instead of AppendFormat, with the same quote
                // doubling; AppendLine ends each clause with a line break.
                buf.AppendLine(" WHERE T1.DBMS_SID    = '" + sid.Replace("'", "''") + "' ");
                buf.AppendLine("   AND T1.SCHEMA_NAME = '" + schema.Replace("'", "''") + "' ");
                // Includes TYPE_NO 4, which getTableList's filter leaves out.
                buf.AppendLine("   AND T1.TYPE_NO IN(1, 2, 3, 4, 5, 33) ");
                // Ordering by ENTITY_CODE first keeps each table's attributes together, and
                // ATTR_SEQ orders them within the table.
                buf.AppendLine(" ORDER BY T1.ENTITY_CODE , T2.ATTR_SEQ ASC ");

                executer = new CoreBatchExecuter(global);
                executer.BeginTrans();
                returnVal = BizFactory.GetBizObject(global).ExecuteDataTable(global, global.ConfigHelper.RepositoryName, buf.ToString());
                executer.Execute(returnVal, true);

                return returnVal;
            }
            catch (Exception ex)
            {
                // A failure returns the packet with ErrorMessage set and no rows guaranteed.
                global.Logger.WriteLog("getBeforeSchemaList(" + sid + "," + schema + ")", "", ex);
                global.ExceptionHelper.Publish(ex);
                returnVal.ErrorMessage = ex.Message.ToString();
                return returnVal;
            }
            finally
            {
                if (executer != null)
                {
                    executer.EndTrans();
                    executer = null;
                }
            }
        }
        /// <summary>
        /// 메타 효과분석 목록
        /// </summary>
        public static ReturnPacket getEffectWorkList(BaseGlobal global, string sid, string schema)
        {
            CoreBatchExecuter executer = null;
            ReturnPacket returnVal = new ReturnPacket();
            try
            {
                StringBuilder buf = new StringBuilder();
                // Joins each work header with its detail rows, so a work with three details
                // returns three rows that repeat the header columns. A work with no detail rows is
                // dropped by the inner join.
                buf.AppendLine(" SELECT M1.WORK_CODE ");
                buf.AppendLine("       , M1.WORK_NAME ");
                buf.AppendLine(" 	  , M1.WORK_DESC ");
                buf.AppendLine(" 	  , M1.DBMS_SID ");
                buf.AppendLine(" 	  , M1.SCHEMA_NAME ");
                buf.AppendLine(" 	  , M1.CREATE_CODE ");
                buf.AppendLine(" 	  , M1.CREATE_DATE ");
                buf.AppendLine(" 	  , D1.ENTITY_CODE ");
                buf.AppendLine(" 	  , D1.ATTR_CODE ");
                buf.AppendLine(" 	  , D1.STATUS_CODE ");
                buf.AppendLine(" 	  , D1.OBJECT_NAME ");
                buf.AppendLine(" 	  , D1.OBJECT_INFO ");
                buf.AppendLine(" FROM MTX_META_EFFECT_WORK M1 ");
                buf.AppendLine(" INNER JOIN  MTX_META_EFFECT_WORK_DETAIL D1 ");
                buf.AppendLine("  			ON M1.WORK_CODE = D1.WORK_CODE ");
                // Filters only on the header's SID and schema. There is no ORDER BY, so row order
                // is whatever the database returns.
                buf.AppendLine(" WHERE M1.DBMS_SID    = '" + sid.Replace("'", "''") + "' ");
                buf.AppendLine("   AND M1.SCHEMA_NAME = '" + schema.Replace("'", "''") + "' ");
                executer = new CoreBatchExecuter(global);
                executer.BeginTrans();
                returnVal = BizFactory.GetBizObject(global).ExecuteDataTable(global, global.ConfigHelper.RepositoryName, buf.ToString());
                // Same Execute call with true as the other methods, made before returning.
                executer.Execute(returnVal, true);

                return returnVal;
            }
            catch (Exception ex)
            {
                global.Logger.WriteLog("getEffectWorkList(" + sid + "," + schema + ")", "", ex);
                global.ExceptionHelper.Publish(ex);
                returnVal.ErrorMessage = ex.Message.ToString();
                return returnVal;
            }
            finally
            {
                if (executer != null)
                {
                    executer.EndTrans();
                    executer = null;
                }
            }
        }


        /// <summary>
        /// 테이블 속성변경시 효과분석 리스트 - 오브젝트 분석
        /// </summary>
        /// <param name="entityCodes"></param>
        public static ReturnPacket getMetaEffectCheckList(BaseGlobal global, BaseItemCollection entityCodes)
        {
            CoreBatchExecuter executer = null;
            ReturnPacket returnVal = new ReturnPacket();
            // Declared outside try so the catch block can put the built list into its log label.
            string codeList = "";
            try
            {
                StringBuilder buf = new StringBuilder();
                // Builds a comma-separated IN list from each item's Id, quoting each value and
                // doubling its quotes. For example, Ids E1 and A'B give 'E1','A''B'. The comma is
                // added only once the list is non-empty, so no leading comma appears.
                foreach (BaseItem item in entityCodes)
                {
                    if (!string.IsNullOrEmpty(codeList)) { codeList += ","; }
                    codeList += "'" + item.Id.Replace("'", "''") + "'";
                }               
                
                  // First branch: reports linked directly to any of the entities through
                  // MTX_META_REPORT_TABLE. They are tagged META, and META_CODE is the report's own
                  // code.
                  buf.AppendLine(" SELECT DISTINCT T2.MODULE_CODE ");
                  buf.AppendLine("       , T2.FOLDER_CODE ");
                  buf.AppendLine("       , T2.REPORT_CODE ");
                  buf.AppendLine("       , T2.REPORT_NAME ");
                  buf.AppendLine("       , T2.REPORT_DESC ");
                  buf.AppendLine("       , T2.OWNER_CODE ");
                  buf.AppendLine("       , T2.MODIFY_DATE ");
                  buf.AppendLine("       , T2.REPORT_CODE AS META_CODE ");
                  buf.AppendLine("       , 'META' AS TYPE_CODE ");                  
                  // EXT_CODE and EXT_NAME are constant empty columns, so this result has the same
                  // eleven columns as the other effect-check queries.
                  buf.AppendLine("       , '' AS EXT_CODE ");
                  buf.AppendLine("       , '' AS EXT_NAME ");
                  buf.AppendLine(" FROM  MTX_META_REPORT_TABLE T1 ");
                  buf.AppendLine(" INNER JOIN MTX_REPORT T2 ON T1.REPORT_CODE = T2.REPORT_CODE ");
                  buf.AppendLine(" WHERE T1.ENTITY_CODE IN(" + codeList + ")");

                  // UNION ALL keeps rows found by both branches, and the DISTINCT above applies
                  // only to the first branch. Both branches must list the same eleven columns in
                  // the same order.
                  buf.AppendLine(" UNION ALL ");

                  // Second branch: M1 is a report linked to the entities, and U1 maps it to the
                  // reports recorded as using it. T2 is that using report, tagged REPORT, with
                  // META_CODE pointing back to M1.
                  buf.AppendLine(" SELECT  T2.MODULE_CODE ");
                  buf.AppendLine("       , T2.FOLDER_CODE ");
                  buf.AppendLine("       , T2.REPORT_CODE ");
                  buf.AppendLine("       , T2.REPORT_NAME ");
                  buf.AppendLine("       , T2.REPORT_DESC ");
                  buf.AppendLine("       , T2.OWNER_CODE ");
                  buf.AppendLine("       , T2.MODIFY_DATE ");
                  buf.AppendLine("       , M1.REPORT_CODE AS META_CODE ");
                  buf.AppendLine("       , 'REPORT' AS TYPE_CODE ");
                  buf.AppendLine("       , '' AS EXT_CODE ");
                  buf.AppendLine("       , '' AS EXT_NAME ");
                  buf.AppendLine(" FROM  MTX_META_REPORT_TABLE T1 ");
                  buf.AppendLine(" INNER JOIN MTX_REPORT M1 ON T1.REPORT_CODE = M1.REPORT_CODE ");
                  buf.AppendLine(" INNER JOIN MTX_META_USE_REPORT U1 ON M1.REPORT_CODE = U1.META_REPORT_CODE ");
                  buf.AppendLine(" INNER JOIN MTX_REPORT T2 ON T2.REPORT_CODE = U1.REPORT_CODE ");
                  // The same codeList is reused, so both branches filter on the identical entity
                  // set.
                  buf.AppendLine(" WHERE T1.ENTITY_CODE IN (" + codeList + ") ");

                executer = new CoreBatchExecuter(global);
                executer.BeginTrans();
                returnVal = BizFactory.GetBizObject(global).ExecuteDataTable(global, global.ConfigHelper.RepositoryName, buf.ToString());
                executer.Execute(returnVal, true);

                return returnVal;
            }
            catch (Exception ex)
            {
                // codeList holds whatever was built before the failure. It is empty if the
                // collection was null or the first item failed.
                global.Logger.WriteLog("getMetaEffectCheckList(" + codeList + ")", "", ex);
                global.ExceptionHelper.Publish(ex);
                returnVal.ErrorMessage = ex.Message.ToString();
                return returnVal;
            }
            finally
            {
                if (executer != null)
                {
                    executer.EndTrans();
                    executer = null;
                }
            }
        }


        /// <summary>
        /// 속성 속성변경시 효과분석 리스트 - 오브젝트 분석
        /// </summary>
        /// <param name="columns"></param>
        public static ReturnPacket getMetaEffectCheckListByAttributes(BaseGlobal global, BaseItemCollection columns)
        {
            CoreBatchExecuter executer = null;
            ReturnPacket returnVal = new ReturnPacket();
            string codeList = "";
            try
            {
                StringBuilder buf = new StringBuilder();
                // Builds the IN list the same way as getMetaEffectCheckList, here over attribute
                // codes taken from each item's Id.
                foreach (BaseItem item in columns)
                {
                    if (!string.IsNullOrEmpty(codeList)) { codeList += ","; }
                    codeList += "'" + item.Id.Replace("'", "''") + "'";
                }
                  // First branch: reports whose MTX_SQL_ATTR_META entries reference any listed
                  // attribute, tagged REPORT. Unlike the table-based query, META_CODE equals the
                  // row's own REPORT_CODE in both branches here.
                  buf.AppendLine(" SELECT DISTINCT  T2.MODULE_CODE  ");
                  buf.AppendLine("        , T2.FOLDER_CODE  ");
                  buf.AppendLine("        , T2.REPORT_CODE  ");
                  buf.AppendLine("        , T2.REPORT_NAME  ");
                  buf.AppendLine("        , T2.REPORT_DESC  ");
                  buf.AppendLine("        , T2.OWNER_CODE  ");
                  buf.AppendLine("        , T2.MODIFY_DATE  ");
                  buf.AppendLine("        , T2.REPORT_CODE AS META_CODE  ");
                  buf.AppendLine("        , 'REPORT' AS TYPE_CODE  ");                   
                  buf.AppendLine("        , '' AS EXT_CODE  ");
                  buf.AppendLine("        , '' AS EXT_NAME  ");
                  buf.AppendLine("  FROM  MTX_SQL_ATTR_META T1  ");
                  buf.AppendLine("  INNER JOIN MTX_REPORT T2 ON T1.REPORT_CODE = T2.REPORT_CODE  ");
                  buf.AppendLine("  WHERE T1.ATTR_CODE IN(" + codeList + ") ");

                  buf.AppendLine("  UNION ALL  ");

                  // Second branch: reports listed in MTX_META_REPORT_COLUMN for the attributes,
                  // tagged META. Each branch is DISTINCT on its own, but UNION ALL can still
                  // return the same report once per branch.
                  buf.AppendLine("  SELECT DISTINCT T2.MODULE_CODE  ");
                  buf.AppendLine("        , T2.FOLDER_CODE  ");
                  buf.AppendLine("        , T2.REPORT_CODE  ");
                  buf.AppendLine("        , T2.REPORT_NAME  ");
                  buf.AppendLine("        , T2.REPORT_DESC  ");
                  buf.AppendLine("        , T2.OWNER_CODE  ");
                  buf.AppendLine("        , T2.MODIFY_DATE  ");
                  buf.AppendLine("        , T2.REPORT_CODE AS META_CODE  ");
                  buf.AppendLine("        , 'META' AS TYPE_CODE   ");
                  buf.AppendLine("        , '' AS EXT_CODE  ");
                  buf.AppendLine("        , '' AS EXT_NAME  ");
                  buf.AppendLine("  FROM  MTX_META_REPORT_COLUMN T1  ");
                  buf.AppendLine("  INNER JOIN MTX_REPORT T2 ON T1.REPORT_CODE = T2.REPORT_CODE  ");
                  buf.AppendLine("  WHERE T1.ATTR_CODE IN (" + codeList + ") ");

                executer = new CoreBatchExecuter(global);
                executer.BeginTrans();
                returnVal = BizFactory.GetBizObject(global).ExecuteDataTable(global, global.ConfigHelper.RepositoryName, buf.ToString());
                executer.Execute(returnVal, true);

                return returnVal;
            }
            catch (Exception ex)
            {
                // The log label carries the quoted, escaped attribute list rather than the raw
                // collection.
                global.Logger.WriteLog("getMetaEffectCheckListByAttributes(" + codeList + ")", "", ex);
                global.ExceptionHelper.Publish(ex);
                returnVal.ErrorMessage = ex.Message.ToString();
                return returnVal;
            }
            finally
            {
                if (executer != null)
                {
                    executer.EndTrans();
                    executer = null;
                }
            }
        }


        /// <summary>
        /// 메타변경 효과분석 리스트 - 메타 리포트
        /// </summary>
        /// <param name="metaList"></param>
        public static ReturnPacket getMetaEffectCheckListMetaReport(BaseGlobal global, BaseItemCollection metaList)
        {
            CoreBatchExecuter executer = null;
            ReturnPacket returnVal = new ReturnPacket();
            string codeList = "";
            try
            {
                StringBuilder buf = new StringBuilder();
                // Same IN-list construction as the two methods above, over meta report codes.
                foreach (BaseItem item in metaList)
                {
                    if (!string.IsNullOrEmpty(codeList)) { codeList += ","; }
                    codeList += "'" + item.Id.Replace("'", "''") + "'";
                }

                    // Follows MTX_META_USE_REPORT from the given meta reports to the reports that
                    // use them. T2 is the using report and M1 supplies META_CODE, so each row
                    // pairs a report with the meta report it depends on. There is a single branch
                    // tagged REPORT, with the same column shape as the two queries above.
                    buf.AppendLine(" SELECT  T2.MODULE_CODE ");
                    buf.AppendLine("       , T2.FOLDER_CODE ");
                    buf.AppendLine("       , T2.REPORT_CODE ");
                    buf.AppendLine("       , T2.REPORT_NAME ");
                    buf.AppendLine("       , T2.REPORT_DESC ");
                    buf.AppendLine("       , T2.OWNER_CODE ");
                    buf.AppendLine("       , T2.MODIFY_DATE ");
                    buf.AppendLine("       , M1.REPORT_CODE AS META_CODE ");
                    buf.AppendLine("       , 'REPORT' AS TYPE_CODE ");                    
                    buf.AppendLine("       , '' AS EXT_CODE ");
                    buf.AppendLine("       , '' AS EXT_NAME ");
                    buf.AppendLine(" FROM MTX_REPORT M1 ");
                    buf.AppendLine(" INNER JOIN MTX_META_USE_REPORT U1 ON M1.REPORT_CODE = U1.META_REPORT_CODE ");
                    buf.AppendLine(" INNER JOIN MTX_REPORT T2 ON T2.REPORT_CODE = U1.REPORT_CODE ");
                    // The filter is on U1.META_REPORT_CODE, which equals M1.REPORT_CODE through
                    // the join.
                    buf.AppendLine(" WHERE U1.META_REPORT_CODE IN (" + codeList + ") ");
                executer = new CoreBatchExecuter(global);
                executer.BeginTrans();
                returnVal = BizFactory.GetBizObject(global).ExecuteDataTable(global, global.ConfigHelper.RepositoryName, buf.ToString());
                executer.Execute(returnVal, true);

                return returnVal;
            }
            catch (Exception ex)
            {
                global.Logger.WriteLog("getMetaEffectCheckListMetaReport(" + codeList + ")", "", ex);
                global.ExceptionHelper.Publish(ex);
                returnVal.ErrorMessage = ex.Message.ToString();
                return returnVal;
            }
            finally
            {
                if (executer != null)
                {
                    executer.EndTrans();
                    executer = null;
                }
            }
        }

       
        /// <summary>
        /// 선택한 메타가 리포트에 사용하는 오브젝트 명 - 메타 리포트
        /// </summary>
        public static ReturnPacket getMetaReportUseObjectList(BaseGlobal global, string metaCode)
        {
            CoreBatchExecuter executer = null;
            ReturnPacket returnVal = new ReturnPacket();
            try
            {
                StringBuilder buf = new StringBuilder();
              
           
                // The outer query fixes the columns ENTITY_CODE through SQL_NAME. These are the
                // same names getReportUseObjectList returns, so both results share one shape; here
                // SQL_ID and SQL_NAME are always empty text.
                buf.AppendLine("   SELECT V1.ENTITY_CODE  ");
                buf.AppendLine("    	   , V1.SCHEMA_NAME  ");
                buf.AppendLine("    	   , V1.ENTITY_NAME ");
                buf.AppendLine("    	   , V1.ENTITY_COMMENTS  ");
                buf.AppendLine("    	   , V1.ATTR_NAME  ");
                buf.AppendLine("    	   , V1.ATTR_TYPE  ");
                buf.AppendLine("    	   , V1.ATTR_COMMENTS  ");
                buf.AppendLine("    	   , V1.TYPE_NO  ");
                buf.AppendLine("         , '' AS SQL_ID    ");
                buf.AppendLine("         , '' AS SQL_NAME    ");

                buf.AppendLine("  FROM ( ");
                // Column-level rows: each column entry of the meta report. Attribute type and
                // comment come from MTX_META_ATTR, and entity comment and TYPE_NO come from
                // MTX_META_OBJECT. The outer joins keep entries whose attribute or object row is
                // absent, leaving those fields null.
                buf.AppendLine("  	SELECT  P1.ENTITY_CODE ");
                buf.AppendLine("  	      , P1.SCHEMA_NAME ");
                buf.AppendLine("  		  , P1.ENTITY_NAME ");
                buf.AppendLine("  		  , P3.ENTITY_COMMENTS  ");
                buf.AppendLine("  		  , P1.ATTR_NAME ");
                buf.AppendLine("  	      , P2.ATTR_TYPE ");
                buf.AppendLine("  		  , P2.ATTR_COMMENTS ");
                buf.AppendLine("  		  , P3.TYPE_NO  ");
                buf.AppendLine("  	FROM MTX_META_REPORT_COLUMN P1  ");
                buf.AppendLine("  	LEFT OUTER JOIN MTX_META_ATTR P2 ON P1.ATTR_CODE = P2.ATTR_CODE ");
                buf.AppendLine("  	LEFT OUTER JOIN  MTX_META_OBJECT P3 ON P2.ENTITY_CODE = P3.ENTITY_CODE	 ");
                // metaCode appears in both branches, quote-doubled each time, so both filter on
                // the same report.
                buf.AppendLine("  	WHERE P1.REPORT_CODE = '" + metaCode.Replace("'", "''") + "'  ");
                buf.AppendLine("  	UNION ALL	 ");
                // Table-level rows: each table entry of the meta report with empty attribute
                // fields. A table used as a whole and a table used by column therefore both
                // appear.
                buf.AppendLine("  	SELECT  T1.ENTITY_CODE ");
                buf.AppendLine("  	       , T1.SCHEMA_NAME ");
                buf.AppendLine("  		   , T1.ENTITY_NAME ");
                buf.AppendLine("  		   , T1.ENTITY_COMMENTS ");
                buf.AppendLine("  		   , '' AS  ATTR_NAME ");
                buf.AppendLine("  		   , '' AS  ATTR_TYPE ");
                buf.AppendLine("  		   , '' AS  ATTR_COMMENTS ");
                buf.AppendLine("  		   , T1.TYPE_NO ");
                buf.AppendLine("  	FROM  MTX_META_REPORT_TABLE T1 ");
                buf.AppendLine("  	LEFT OUTER JOIN MTX_META_OBJECT T2 ON T1.ENTITY_CODE = T2.ENTITY_CODE		 ");
                buf.AppendLine("  	WHERE T1.REPORT_CODE = '" + metaCode.Replace("'", "''") + "'  ");
                buf.AppendLine("  	 ");
                // Ordering is applied to the combined set, by schema and then entity name.
                buf.AppendLine("  ) V1   ORDER BY V1.SCHEMA_NAME  ,V1.ENTITY_NAME ASC ");



                executer = new CoreBatchExecuter(global);
                executer.BeginTrans();
                returnVal = BizFactory.GetBizObject(global).ExecuteDataTable(global, global.ConfigHelper.RepositoryName, buf.ToString());
                executer.Execute(returnVal, true);

                return returnVal;
            }
            catch (Exception ex)
            {
                // A null metaCode fails at the first Replace and is reported here with the label
                // showing an empty argument.
                global.Logger.WriteLog("getMetaReportUseObjectList(" + metaCode + ")", "", ex);
                global.ExceptionHelper.Publish(ex);
                returnVal.ErrorMessage = ex.Message.ToString();
                return returnVal;
            }
            finally
            {
                if (executer != null)
                {
                    executer.EndTrans();
                    executer = null;
                }
            }
        }



        /// <summary>
        /// 선택한 리포트에 사용하는 오브젝트 명 - 리포트
        /// </summary>
        /// <param name="reportCode"></param>
        public static ReturnPacket getReportUseObjectList(BaseGlobal global, string reportCode)
        {
            CoreBatchExecuter executer = null;
            ReturnPacket returnVal = new ReturnPacket();
            try
            {
                StringBuilder buf = new StringBuilder();

                // For one report, lists each attribute its SQL statements reference, with the
                // owning object's schema, name, comment and TYPE_NO and the SQL id and name.
                // ENTITY_LOGICALNAME is renamed ENTITY_NAME to match getMetaReportUseObjectList.
                buf.AppendLine("     SELECT T1.ENTITY_CODE  ");
                buf.AppendLine("    	 , T1.SCHEMA_NAME  ");
                buf.AppendLine("    	 , T1.ENTITY_LOGICALNAME  AS ENTITY_NAME ");
                buf.AppendLine("    	 , T1.ENTITY_COMMENTS  ");
                buf.AppendLine("    	 , T3.ATTR_NAME  ");
                buf.AppendLine("    	 , T3.ATTR_TYPE  ");
                buf.AppendLine("    	 , T3.ATTR_COMMENTS  ");
                buf.AppendLine("    	 , T1.TYPE_NO   ");
                buf.AppendLine("    	 , T2.SQL_ID   ");
                buf.AppendLine("    	 , T2.SQL_NAME   ");
                buf.AppendLine("    FROM MTX_META_OBJECT T1  ");
                buf.AppendLine("    INNER JOIN (   \t  \t\t  ");
                // The subquery maps each referenced attribute to its entity and SQL statement.
                // GROUP BY collapses repeated references, so each SQL, entity and attribute
                // combination appears once.
                buf.AppendLine("    		SELECT V3.SQL_ID , V3.SQL_NAME, V2.ENTITY_CODE, V1.ATTR_CODE  FROM MTX_SQL_ATTR_META V1  ");
                buf.AppendLine("    		INNER JOIN MTX_META_ATTR V2 ON V1.ATTR_CODE = V2.ATTR_CODE  ");
                // V3 is matched on both REPORT_CODE and SQL_ID, so a SQL id is resolved only
                // within the report that owns it.
                buf.AppendLine("         INNER JOIN MTX_SQL V3 ON V1.REPORT_CODE = V3.REPORT_CODE AND V1.SQL_ID = V3.SQL_ID  ");
                buf.AppendLine("    		WHERE V1.REPORT_CODE = '" + reportCode.Replace("'", "''") + "'   	 ");
                buf.AppendLine("    		GROUP BY V3.SQL_ID , V3.SQL_NAME, V2.ENTITY_CODE, V1.ATTR_CODE  ");
                buf.AppendLine("       ) T2 ON T1.ENTITY_CODE = T2.ENTITY_CODE  ");
                // Joining T3 on both entity and attribute code fetches the attribute's details and
                // its ATTR_SEQ. The inner joins drop references that have no matching object or
                // attribute row.
                buf.AppendLine("    INNER JOIN MTX_META_ATTR T3 ON T1.ENTITY_CODE = T3.ENTITY_CODE  ");
                buf.AppendLine("                                AND T2.ATTR_CODE = T3.ATTR_CODE ");
                // Rows are ordered by schema, then object name, then attribute sequence within the
                // object.
                buf.AppendLine("    ORDER BY T1.SCHEMA_NAME,T1.ENTITY_LOGICALNAME, T3.ATTR_SEQ ");

                executer = new CoreBatchExecuter(global);
                executer.BeginTrans();
                returnVal = BizFactory.GetBizObject(global).ExecuteDataTable(global, global.ConfigHelper.RepositoryName, buf.ToString());
                executer.Execute(returnVal, true);

                return returnVal;
            }
            catch (Exception ex)
            {
                global.Logger.WriteLog("getReportUseObjectList(" + reportCode + ")", "", ex);
                global.ExceptionHelper.Publish(ex);
                returnVal.ErrorMessage = ex.Message.ToString();
                return returnVal;
            }
            finally
            {
                if (executer != null)
                {
                    executer.EndTrans();
                    executer = null;
                }
            }
        }


    /// <summary>
        /// 선택한 메타가 사용하는 리포트 목록 - 리포트
        /// </summary>
        public static ReturnPacket getMetaReportUseReportList(BaseGlobal global, string metaCode)
        {
            CoreBatchExecuter executer = null;
            ReturnPacket returnVal = new ReturnPacket();
            try
            {
                StringBuilder buf = new StringBuilder();
                // Returns the reports that use the given meta report. The link row's
                // META_REPORT_CODE is the filter, and its REPORT_CODE selects the report whose
                // folder, code, name and module are returned.
                buf.AppendLine(" SELECT T2.FOLDER_CODE       ");
                buf.AppendLine("        , T2.REPORT_CODE     ");
                buf.AppendLine(" 	   , T2.REPORT_NAME     ");
                buf.AppendLine(" 	   , T2.MODULE_CODE     ");
                buf.AppendLine(" FROM MTX_META_USE_REPORT T1 ");
                buf.AppendLine(" INNER JOIN MTX_REPORT T2 ON T1.REPORT_CODE = T2.REPORT_CODE   ");
                buf.AppendLine(" WHERE T1.META_REPORT_CODE =  '" + metaCode.Replace("'", "''") + "'   ");
                executer = new CoreBatchExecuter(global);
                executer.BeginTrans();
                returnVal = BizFactory.GetBizObject(global).ExecuteDataTable(global, global.ConfigHelper.RepositoryName, buf.ToString());
                // As elsewhere, the packet passes through Execute before EndTrans runs in finally.
                executer.Execute(returnVal, true);

                return returnVal;
            }
            catch (Exception ex)
            {
                global.Logger.WriteLog("getMetaReportUseReportList(" + metaCode + ")", "", ex);
                global.ExceptionHelper.Publish(ex);
                returnVal.ErrorMessage = ex.Message.ToString();
                return returnVal;
            }
            finally
            {
                if (executer != null)
                {
                    executer.EndTrans();
                    executer = null;
                }
            }
        }

        /// <summary>
        /// 선택한 리포트가 사용하는 메타 목록 - 리포트
        /// </summary>
        /// <param name="reportCode"></param>
        public static ReturnPacket getReportUseMetaList(BaseGlobal global, string reportCode)
        {
            CoreBatchExecuter executer = null;
            ReturnPacket returnVal = new ReturnPacket();
            try
            {
                StringBuilder buf = new StringBuilder();
                // Works in the reverse direction of getMetaReportUseReportList over the same link
                // table. Filtering on REPORT_CODE and joining on META_REPORT_CODE returns the meta
                // reports the given report uses, in the same four columns.
                buf.AppendLine(" SELECT T2.FOLDER_CODE       ");
                buf.AppendLine("        , T2.REPORT_CODE     ");
                buf.AppendLine(" 	   , T2.REPORT_NAME     ");
                buf.AppendLine(" 	   , T2.MODULE_CODE     ");
                buf.AppendLine(" FROM MTX_META_USE_REPORT T1 ");
                buf.AppendLine(" INNER JOIN MTX_REPORT T2 ON T1.META_REPORT_CODE = T2.REPORT_CODE   ");
                buf.AppendLine(" WHERE T1.REPORT_CODE =  '" + reportCode.Replace("'", "''") + "'   ");
                executer = new CoreBatchExecuter(global);
                executer.BeginTrans();
                returnVal = BizFactory.GetBizObject(global).ExecuteDataTable(global, global.ConfigHelper.RepositoryName, buf.ToString());
                executer.Execute(returnVal, true);

                return returnVal;
            }
            catch (Exception ex)
            {
                // The report code is logged unescaped, as passed in.
                global.Logger.WriteLog("getReportUseMetaList(" + reportCode + ")", "", ex);
                global.ExceptionHelper.Publish(ex);
                returnVal.ErrorMessage = ex.Message.ToString();
                return returnVal;
            }
            finally
            {
                if (executer != null)
                {
                    // EndTrans is reached here for both outcomes whenever the executer was
                    // constructed.
                    executer.EndTrans();
                    executer = null;
                }
            }
        }
        
    }
}
