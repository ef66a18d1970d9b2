/*
 * Builds SQL text for report metadata. Short helpers return single SELECT statements, each keyed
 * by a report code whose quotes are doubled. GetReportLanguageSetSQL queries the repository to
 * pick the language name column, then checks whether a dictionary row exists before choosing an
 * UPDATE or an INSERT. GetReportSaveSQL touches no database; it returns one string of delete,
 * insert, update, log and link statements joined by the "<@r@>" marker. Both builders embed
 * GetDateFunction's keyword so timestamps come from the target database's clock.
 */
using System;
using System.Text;
using System.Data;

namespace IXRIRIA.ZENRELIO.Core.Data
{
    public partial class ReservedSQLHelper
    {

        /// <summary>
        /// 將字串值中的單引號轉義，以便放入 SQL 字串常值
        /// </summary>
        internal static string EscapeLiteral(string value)
        {
            // Null passes through unchanged; otherwise each single quote is doubled, so O'Brien
            // becomes O''Brien and stays inside a '...' literal.
            return value == null ? null : value.Replace("'", "''");
        }

        public static string GetReportPropertySQL(string reportCode)
        {
            return string.Format("SELECT * FROM MTX_PROPERTY WHERE REPORT_CODE = '{0}'", EscapeLiteral(reportCode));
        }

        /// <summary>
        /// Returns SQL that writes reportName into MTX_META_DICTIONARY under the column MTX_LANG
        /// gives for languageCode. An existing 'R0' row for the report gets an UPDATE and a missing
        /// one gets an INSERT. It returns an empty string when the lookup table is null or any
        /// exception is caught, including a null languageCode failing on ToUpper.
        /// </summary>
        public static string GetReportLanguageSetSQL(DataSourceBase conn, string reportCode, string reportName, string languageCode)
        {
            var sb = new StringBuilder();
            try
            {
                string langNameColumn = "";
                // The code is upper-cased before matching, so "en" and "EN" select the same
                // MTX_LANG row.
                string strSQL = string.Format(@"SELECT LANG_NAME_COLUMN FROM MTX_LANG
                                            WHERE LANG_CODE = '{0}'", EscapeLiteral(languageCode.ToUpper()));/*LANG_CODE 改為大寫*/

                DataTable dt = conn.GetDataTable(RPTY_CONN, strSQL, 5000);
                if (dt != null)
                {
                    // Only the first returned row is read; its value becomes a column identifier
                    // in the generated statement.
                    langNameColumn = DataSourceBase.GetFieldValue(dt.Rows[0], "LANG_NAME_COLUMN", "");

                    strSQL = string.Format(@" SELECT * FROM MTX_META_DICTIONARY 
                                            WHERE DICTIONARY_OBJECT_CODE = '{0}' 
                                              AND OBJECT_CODE = 'R0'", EscapeLiteral(reportCode));

                    // This existence check runs on the same RPTY_CONN connection and decides
                    // between UPDATE and INSERT, so the result reflects the table at call time.
                    if (conn.IsExistRecord(RPTY_CONN, strSQL))
                    {
                        // langNameColumn goes in unquoted as a column name, so it must be a real
                        // MTX_META_DICTIONARY column.
                        sb.AppendFormat(@"  UPDATE MTX_META_DICTIONARY
                                     SET {0} = '{1}'
                                   WHERE DICTIONARY_OBJECT_CODE = '{2}'
                                     AND OBJECT_CODE = 'R0'", langNameColumn, EscapeLiteral(reportName), EscapeLiteral(reportCode));
                    }
                    else
                    {
                        sb.AppendFormat(@" INSERT INTO MTX_META_DICTIONARY
                                            (DICTIONARY_OBJECT_CODE, OBJECT_CODE, OBJECT_NAME, OBJECT_DESCRIPTION, {0}, CREATE_DATE)", langNameColumn);
                        // Placeholder {1} is reused, so reportName fills OBJECT_NAME,
                        // OBJECT_DESCRIPTION and the language column alike.
                        sb.AppendFormat(@" VALUES('{0}','R0','{1}','{1}','{1}', {2})", EscapeLiteral(reportCode), EscapeLiteral(reportName), GetDateFunction(conn.RepositoryDBType, ""));
                    }
                }
            }
            catch(Exception x)
            {
                // The error is logged and swallowed; because appends come last in the try, the
                // caller normally gets an empty string.
                Util.MTXTrace.WriteLog("i-MATRIX", Util.MTXTrace.enDebugType.ERR, x.ToString());
            }
            return sb.ToString();
        }

        /// <summary>
        /// 取得系統時間於指定DB的語法
        /// </summary>
        /// <param name="dbType"></param>
        /// <returns></returns>
        public static string GetDateFunction(enDBType dbType, string dateValue = "")
        {
            string fn = "";

            // Maps the database type to its current-time expression: DBMaria gives "NOW()",
            // DBTeradata "CURRENT_TIMESTAMP", and any unlisted type falls to "getdate()".
            switch (dbType)
            {
                case enDBType.DBOracle:
                case enDBType.DBTibero:
                    fn = "SYSDATE";
                    break;
                case enDBType.DBUniSQL:
                    fn = "SYSDATETIME";
                    break;
                case enDBType.DBSQLServer:
                case enDBType.DBSQLServer2005:
                case enDBType.DBSQLServer2008:
                case enDBType.DBSQLServer2008N:
                    fn = "getdate()";
                    break;
                case enDBType.DBDB2:
                    fn = "SYSDATE";
                    break;
                case enDBType.DBMySQL:
                case enDBType.DBMaria:
                    fn = "NOW()";
                    break;
                case enDBType.DBSybaseIQ:
                case enDBType.DBPostgreSQL:
                    fn = "NOW()";
                    break;
                case enDBType.DBSybaseASE:
                    fn = "getdate()";
                    break;
                case enDBType.DBTeradata:
                    fn = "CURRENT_TIMESTAMP";
                    break;
                default:
                    fn = "getdate()";
                    break;
            }
            return fn;
        }

        /// <summary>
        /// 取得報表資料的語法
        /// </summary>
        /// <param name="reportCode"></param>
        /// <returns></returns>
        public static string GetReportInfoSQL(string reportCode)
        {
            return string.Format("SELECT * FROM MTX_REPORT WHERE REPORT_CODE = '{0}'", EscapeLiteral(reportCode));
        }

        public static string GetReportSaveSQL(enDBType dbType, FileUploadTag tag)
        {
            var result = new StringBuilder();
            // This assignment changes the caller's tag; with no folder name, REPORT_PATH becomes
            // FolderCode/SaveReportName.
            if (string.IsNullOrEmpty(tag.FolderName))
                tag.FolderName = tag.FolderCode;

            if (tag.IsUpdate == false)
            {/*INSERT INTO MTX_REPORT*/
                // These deletes remove any report with the same name in the same folder and
                // module, and any with the same code, so the following insert does not leave a
                // duplicate.
                result.AppendFormat(@"DELETE FROM MTX_REPORT WHERE FOLDER_CODE = '{0}' AND REPORT_NAME = '{1}' AND MODULE_CODE = {2} ", EscapeLiteral(tag.FolderCode), tag.ReportName.Replace("'", "''"), tag.ModuleCode);

                result.AppendFormat("<@r@>DELETE FROM MTX_REPORT WHERE REPORT_CODE = '{0}' ", EscapeLiteral(tag.ReportCode));


                result.AppendLine("<@r@>INSERT INTO MTX_REPORT (REPORT_CODE,   REPORT_NAME,  REPORT_DESC,  FOLDER_CODE, ");
                result.AppendLine("                         REPORT_SEQ,    REPORT_PATH,   REPORT_SIZE, ");
                result.AppendLine("                         MODULE_CODE,   OWNER_CODE,    MODIFY_CODE, ");
                result.AppendLine("                         CREATE_DATE,   MODIFY_DATE) ");
                result.AppendFormat(" SELECT '{0}', '{1}', '{2}', '{3}' ", EscapeLiteral(tag.ReportCode), tag.ReportName.Replace("'", "''"), tag.ReportDesc.Replace("'", "''"), EscapeLiteral(tag.FolderCode));
                // REPORT_SEQ is the folder's row count plus one. With 4 reports the new one gets
                // 5; an empty folder still yields one row with COUNT 0, giving 1.
                result.AppendLine("          , COUNT(REPORT_SEQ) + 1       ");
                result.AppendFormat("        , '{0}/{1}' ", EscapeLiteral(tag.FolderName), EscapeLiteral(tag.SaveReportName));
                // FileSize and ModuleCode are written unquoted as numeric values.
                result.AppendFormat("\t      , {0}  ", tag.FileSize);
                result.AppendFormat("\t      , {0}  ", tag.ModuleCode);
                // UserCode fills both OWNER_CODE and, on the next line, MODIFY_CODE.
                result.AppendFormat(" \t      ,'{0}' ", EscapeLiteral(tag.UserCode));
                result.AppendFormat(" \t      ,'{0}' ", EscapeLiteral(tag.UserCode));
                result.AppendFormat(" \t      , {0} ", GetDateFunction(dbType));
                result.AppendFormat(" \t      , {0} ", GetDateFunction(dbType));
                result.AppendFormat(" FROM MTX_REPORT WHERE FOLDER_CODE ='{0}' ", EscapeLiteral(tag.FolderCode));

                /*INSERT INTO MTX_AUTHORITY 先刪除原本的 to prevent duplicate key error*/
                result.AppendFormat("<@r@>DELETE FROM MTX_AUTHORITY WHERE AUTH_OBJECT_CODE ='{0}' AND AUTH_SUBJECT_CODE = '{1}' ", EscapeLiteral(tag.ReportCode), EscapeLiteral(tag.UserCode));

                // The authority row for this user and report is re-created with the fixed values
                // 'U0', 'R0' and 3; CREATE_DATE and MODIFY_DATE share one date expression.
                result.AppendLine("<@r@> INSERT INTO MTX_AUTHORITY(AUTH_SUBJECT_CODE, AUTH_OBJECT_CODE, ");
                result.AppendLine("                          SUBJECT_CODE,       OBJECT_CODE,      ");
                result.AppendLine("                          AUTHORITY_NO, CREATE_DATE, MODIFY_DATE) ");
                result.AppendFormat(" VALUES('{0}', '{1}', 'U0', 'R0', 3, {2}, {2}) ", EscapeLiteral(tag.UserCode), EscapeLiteral(tag.ReportCode), GetDateFunction(dbType));
            }
            else
            {/*UPDATE MTX_REPORT SET*/
                // The update path leaves REPORT_SEQ, MODULE_CODE, OWNER_CODE, CREATE_DATE and
                // MTX_AUTHORITY untouched.
                result.AppendLine("UPDATE MTX_REPORT");
                result.AppendFormat(" SET REPORT_NAME = '{0}'", tag.ReportName.Replace("'", "''"));
                result.AppendFormat("    ,REPORT_DESC = '{0}'", tag.ReportDesc.Replace("'", "''"));
                result.AppendFormat("    ,FOLDER_CODE = '{0}'", EscapeLiteral(tag.FolderCode));
                result.AppendFormat("    ,REPORT_PATH = '{0}/{1}' ", EscapeLiteral(tag.FolderName), EscapeLiteral(tag.SaveReportName));
                result.AppendFormat("    ,REPORT_SIZE = {0}", tag.FileSize);
                result.AppendFormat("    ,MODIFY_CODE = '{0}'", EscapeLiteral(tag.UserCode));
                result.AppendFormat("    ,MODIFY_DATE = {0}", GetDateFunction(dbType));
                result.AppendFormat(" WHERE REPORT_CODE ='{0}' ", EscapeLiteral(tag.ReportCode));
            }

            /*LOG操作紀錄*/
            if (tag.IncludeLog)
            {
                // The action value is "100" for a new save and "90" for an update, written
                // unquoted into LOGTYPE_CODE.
                var action = "100";
                if (tag.IsUpdate)
                    action = "90";

                result.AppendLine("<@r@>  INSERT INTO MTX_LOG (MODULE_NAME, LOGTYPE_CODE, USER_CODE, USER_IPADDR, LOG_TIME, LOG_ATTRIBUTE1, LOG_ATTRIBUTE2)");                
                result.AppendFormat(" VALUES({0}, {1}, '{2}', '{3}', {4}, '{5}', '{6}')", 
                                        tag.ModuleCode, action, EscapeLiteral(tag.UserCode), EscapeLiteral(tag.IpAddress), GetDateFunction(dbType),
                                                       EscapeLiteral(tag.ReportCode), tag.ReportName.Replace("'", "''"));
            }


            // SourceCode is a semicolon-separated list: existing links for the report are deleted,
            // then one row is inserted per entry. Split keeps empty entries, so "A;;B" yields
            // three inserts, one with an empty META_REPORT_CODE.
            if (string.IsNullOrEmpty(tag.SourceCode) == false)
            {
                result.AppendLine("<@r@>");
                result.AppendLine("DELETE FROM MTX_META_USE_REPORT ");
                result.AppendFormat(" WHERE REPORT_CODE = '{0}'", EscapeLiteral(tag.ReportCode));
                var codes = tag.SourceCode.Split(new char[] { ';' });
                foreach (var code in codes)
                {
                    result.AppendLine("<@r@>");
                    result.AppendLine("INSERT INTO MTX_META_USE_REPORT (META_REPORT_CODE, REPORT_CODE, MODULE_CODE, SHEET_NAME, CONTROL_NAME) ");
                    result.AppendFormat("VALUES ('{0}', '{1}', {2}, NULL, NULL)", EscapeLiteral(code), EscapeLiteral(tag.ReportCode), tag.ModuleCode);
                }
            }


            return result.ToString();
        }
    }
}
