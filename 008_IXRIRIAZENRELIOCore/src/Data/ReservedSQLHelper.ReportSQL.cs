/*
 * Builds SQL text for report metadata: property and info lookups, the report's name in one
 * language, and the script that saves an uploaded report. String values go through EscapeQuote,
 * which doubles single quotes so they stay inside their literals. GetReportSaveSQL joins several
 * statements with the "<@r@>" marker. Both it and GetReportLanguageSetSQL get the current-date
 * expression from GetDateFunction, which picks it by database type. GetReportLanguageSetSQL is the
 * only method that queries the repository, through the given connection; the others only assemble
 * text.
 */
using System;
using System.Text;

using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.ZENRELIO.Core.Data
{
    /// <summary>
    ///  예약어를 SQL 문장으로 변환해 준다
    /// </summary>
    public partial class ReservedSQLHelper
    {
        /// <summary>
        /// Report 의 속성 정보를 보여주는 SQL.
        /// </summary>
        /// <param name="reportCode"></param>
        /// <returns></returns>
        public static string GetReportPropertySQL(string reportCode)
        {
            // A code such as A'1 is embedded as 'A''1', so the quote cannot end the literal early.
            return string.Format("SELECT * FROM MTX_PROPERTY WHERE REPORT_CODE = '{0}'", EscapeQuote(reportCode));
        }

        /// <summary>
        /// 리포트 언어별 명칭을 저장한다.
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="reportCode"></param>
        /// <param name="reportName"></param>
        /// <param name="languageCode"></param>
        /// <returns></returns>
        public static string GetReportLanguageSetSQL(DataSourceBase conn, string reportCode, string reportName, string languageCode)
        {
            // Statements are appended only at the end of the successful path, so a null lookup
            // result or a caught exception leaves the caller with an empty string.
            StringBuilder sbQuery = new StringBuilder();

            try
            {
                string langNameColumn = "";
                // The language code is upper-cased first, so "ko" and "KO" look up the same
                // MTX_LANG row.
                string sql1 = string.Format(@"SELECT LANG_NAME_COLUMN FROM MTX_LANG
                                            WHERE LANG_CODE = '{0}'", EscapeQuote(languageCode.ToUpper()));


                System.Data.DataTable dt1 = conn.GetDataTable(RPTY_CONN, sql1, 5000);
                if (dt1 != null)
                {
                    // The first row's LANG_NAME_COLUMN names the dictionary column that holds this
                    // language's name; it is used as a column name below, so it is placed without
                    // quotes.
                    langNameColumn = DataSourceBase.GetFieldValue(dt1.Rows[0], "LANG_NAME_COLUMN");

                    // MTX_META_DICTIONARY 존재여부를 테스트
                    sql1 = string.Format(@" SELECT * FROM MTX_META_DICTIONARY 
                                            WHERE DICTIONARY_OBJECT_CODE = '{0}' 
                                              AND OBJECT_CODE = 'R0'"
                                              , EscapeQuote(reportCode));
                    // When an 'R0' dictionary row already exists for the report, only its language
                    // column is changed; otherwise a full row is inserted.
                    if (conn.IsExistRecord(RPTY_CONN, sql1))
                    {
                        // Update MTX_META_DICTIONARY
                        sbQuery.AppendFormat(@"  UPDATE MTX_META_DICTIONARY
                                     SET {0} = '{1}'
                                   WHERE DICTIONARY_OBJECT_CODE = '{2}'
                                     AND OBJECT_CODE = 'R0'"
                                            , langNameColumn
                                            , EscapeQuote(reportName)
                                            , EscapeQuote(reportCode));
                    }
                    else
                    {
                        sbQuery.AppendFormat(@" INSERT INTO MTX_META_DICTIONARY
                                            (DICTIONARY_OBJECT_CODE, OBJECT_CODE, OBJECT_NAME, OBJECT_DESCRIPTION, {0}, CREATE_DATE)"
                                            , langNameColumn
                                            , reportName
                                            , reportCode);
                        // The new row gets the report name in OBJECT_NAME, OBJECT_DESCRIPTION and
                        // the language column alike, and CREATE_DATE is the database's own
                        // current-date expression, not a client-side value.
                        sbQuery.AppendFormat(@" VALUES('{0}','R0','{1}','{1}','{1}', {2})"
                                            , EscapeQuote(reportCode)
                                            , EscapeQuote(reportName)
                                            , ReservedSQLHelper.GetDateFunction(conn.RepositoryDBType));
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so callers see failure only as an
                // empty result.
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
            }
            return sbQuery.ToString();
        }

        /// <summary>
        /// SYSDATE, CURRENT_DATE와 같은 표준 SQL표현을 DBMS에 맞게 값을 변환한다.
        /// </summary>
        /// <param name="dbType">DBMS Type</param>
        /// <returns></returns>
        public static string GetDateFunction(enDBType dbType, string dateValue = "")
        {
            // Returns an expression that is embedded unquoted in SQL, not a formatted date; for
            // example DBMySQL gives NOW(), which the database evaluates when the statement runs.
            string sql = "";
            switch (dbType)
            {
                case enDBType.DBOracle:
                case enDBType.DBTibero:
                    sql = "SYSDATE";
                    break;
                case enDBType.DBUniSQL:
                    sql = "SYSDATETIME";
                    break;
                case enDBType.DBSQLServer:
                case enDBType.DBSQLServer2005:
                case enDBType.DBSQLServer2008:
                    sql = "getdate()";
                    break;
                case enDBType.DBDB2:
                    sql = "SYSDATE";
                    break;
                case enDBType.DBMySQL:
                case enDBType.DBMaria:
                    sql = "NOW()";
                    break;
                case enDBType.DBSybaseIQ:
                case enDBType.DBPostgreSQL:
                    sql = "NOW()";
                    break;
                case enDBType.DBSybaseASE:
                    sql = "getdate()";
                    break;
                case enDBType.DBTeradata:
                    sql = "CURRENT_TIMESTAMP";
                    break;
                // Any database type not listed above falls back to getdate().
                default:
                    sql = "getdate()";
                    break;
            }

            return sql;
        }

        /// <summary>
        /// Report 의 속성 정보를 보여주는 SQL.
        /// </summary>
        /// <param name="reportCode"></param>
        public static string GetReportInfoSQL(string reportCode)
        {
            // Like GetReportPropertySQL, but it reads the report's own row from MTX_REPORT instead
            // of its properties.
            string sql = string.Format("SELECT * FROM MTX_REPORT WHERE REPORT_CODE = '{0}'", EscapeQuote(reportCode));

            return sql;
        }

        /// <summary>
        /// 작성한 Report를 디렉토리 위치에 관계없이 저장하기 위한 SQL.
        /// </summary>
        /// <param name="dbType"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public static string GetReportSaveSQL(enDBType dbType, FileUploadTag tag)
        {
            // Computed once, so every date column in the script uses the same expression.
            string sysDate = GetDateFunction(dbType);

            StringBuilder sbSql = new StringBuilder();

            // This changes the caller's tag. With no folder name, FolderCode F01 and
            // SaveReportName a.xls give the path F01/a.xls.
            if (string.IsNullOrEmpty(tag.FolderName)) tag.FolderName = tag.FolderCode;

            // A new upload produces a delete, insert and grant sequence; an update produces a
            // single UPDATE.
            if (!tag.IsUpdate)
            {
                // 신규 업로드 시
                // 1. 중복업로드방지
                sbSql.AppendFormat("DELETE FROM MTX_REPORT WHERE FOLDER_CODE = '{0}' AND REPORT_NAME = '{1}' AND MODULE_CODE = {2} "
                    , EscapeQuote(tag.FolderCode), tag.ReportName.Replace("'", "''"), tag.ModuleCode);
                // Deleting both by folder, name and module and by report code removes an earlier
                // copy whichever key it shares with this upload.
                sbSql.AppendFormat("<@r@>DELETE FROM MTX_REPORT WHERE REPORT_CODE = '{0}' ", EscapeQuote(tag.ReportCode));

                // 2. 리포트 정보 저장
                sbSql.AppendLine("<@r@>INSERT INTO MTX_REPORT (REPORT_CODE,   REPORT_NAME,  REPORT_DESC,  FOLDER_CODE, ");
                sbSql.AppendLine("                         REPORT_SEQ,    REPORT_PATH,   REPORT_SIZE, ");
                sbSql.AppendLine("                         MODULE_CODE,   ATTRIBUTE1, OWNER_CODE,    MODIFY_CODE, ");
                sbSql.AppendLine("                         CREATE_DATE,   MODIFY_DATE) ");
                sbSql.AppendFormat(" SELECT '{0}', '{1}', '{2}', '{3}' ", EscapeQuote(tag.ReportCode), tag.ReportName.Replace("'", "''"), tag.ReportDesc.Replace("'", "''"), EscapeQuote(tag.FolderCode));
                // The INSERT ... SELECT sets REPORT_SEQ to the folder's count of non-null
                // REPORT_SEQ values plus one. An aggregate SELECT without GROUP BY returns one row
                // even when nothing matches, so an empty folder still inserts, with sequence 1.
                sbSql.AppendLine("          , COUNT(REPORT_SEQ) + 1       ");
                sbSql.AppendFormat("        , '{0}/{1}' ", EscapeQuote(tag.FolderName), EscapeQuote(tag.SaveReportName));
                // FileSize and ModuleCode are written without quotes, as numbers.
                sbSql.AppendFormat("\t      , {0}  ", tag.FileSize);
                sbSql.AppendFormat("\t      , {0}  ", tag.ModuleCode);
                sbSql.AppendFormat("\t      , '{0}'  ", EscapeQuote(Convert.ToString(tag.Attributes)));
                // The uploading user is recorded both as owner and as last modifier.
                sbSql.AppendFormat(" \t      ,'{0}' ", EscapeQuote(tag.UserCode));
                sbSql.AppendFormat(" \t      ,'{0}' ", EscapeQuote(tag.UserCode));
                sbSql.AppendFormat(" \t      , {0} ", sysDate);
                sbSql.AppendFormat(" \t      , {0} ", sysDate);
                sbSql.AppendFormat(" FROM MTX_REPORT WHERE FOLDER_CODE ='{0}' ", EscapeQuote(tag.FolderCode));

                // 3. 권한 정보 부여
                sbSql.AppendFormat("<@r@>DELETE FROM MTX_AUTHORITY WHERE AUTH_OBJECT_CODE ='{0}' AND AUTH_SUBJECT_CODE = '{1}' "
                    , EscapeQuote(tag.ReportCode), EscapeQuote(tag.UserCode));
                sbSql.AppendLine("<@r@> INSERT INTO MTX_AUTHORITY(AUTH_SUBJECT_CODE, AUTH_OBJECT_CODE, ");
                sbSql.AppendLine("                          SUBJECT_CODE,       OBJECT_CODE,      ");
                sbSql.AppendLine("                          AUTHORITY_NO, CREATE_DATE, MODIFY_DATE) ");
                // The uploader is granted authority number 3 on the report, with subject type U0
                // and object type R0. The DELETE just before it keeps this from adding a second
                // grant row.
                sbSql.AppendFormat(" VALUES('{0}', '{1}', 'U0', 'R0', 3, {2}, {2}) ", EscapeQuote(tag.UserCode), EscapeQuote(tag.ReportCode), sysDate);
            }
            else
            {
                // An update leaves REPORT_SEQ, MODULE_CODE, ATTRIBUTE1, OWNER_CODE and CREATE_DATE
                // unchanged.
                sbSql.AppendLine("UPDATE MTX_REPORT");
                sbSql.AppendFormat(" SET REPORT_NAME = '{0}'", tag.ReportName.Replace("'", "''"));
                sbSql.AppendFormat("    ,REPORT_DESC = '{0}'", tag.ReportDesc.Replace("'", "''"));
                sbSql.AppendFormat("    ,FOLDER_CODE = '{0}'", EscapeQuote(tag.FolderCode));
                sbSql.AppendFormat("    ,REPORT_PATH = '{0}/{1}' ", EscapeQuote(tag.FolderName), EscapeQuote(tag.SaveReportName));
                sbSql.AppendFormat("    ,REPORT_SIZE = {0}", tag.FileSize);
                sbSql.AppendFormat("    ,MODIFY_CODE = '{0}'", EscapeQuote(tag.UserCode));
                sbSql.AppendFormat("    ,MODIFY_DATE = {0}", sysDate);
                sbSql.AppendFormat(" WHERE REPORT_CODE ='{0}' ", EscapeQuote(tag.ReportCode));
            }

            // 4. 로그 남기기
            if(tag.IncludeLog)
            {
                string logCode = "100";
                // The log type is 100 for a new upload and 90 for an update.
                if (tag.IsUpdate) logCode = "90";
                sbSql.AppendLine("<@r@>  INSERT INTO MTX_LOG (MODULE_NAME, LOGTYPE_CODE, USER_CODE, USER_IPADDR, LOG_TIME, LOG_ATTRIBUTE1, LOG_ATTRIBUTE2)");
                sbSql.AppendFormat(" VALUES({0}, {1}, '{2}', '{3}', {4}, '{5}', '{6}')",
                    tag.ModuleCode, logCode, EscapeQuote(tag.UserCode), EscapeQuote(Convert.ToString(tag.IpAddress)), sysDate, EscapeQuote(tag.ReportCode), tag.ReportName.Replace("'", "''"));
            }

            // 5. 리포트에서 사용된 정보를 업데이트 해준다.
            if (!string.IsNullOrEmpty(tag.SourceCode))
            {
                sbSql.AppendLine("<@r@>");
                // Existing usage rows are removed first, so the source list replaces the old one
                // rather than merging with it.
                sbSql.AppendLine("DELETE FROM MTX_META_USE_REPORT ");
                sbSql.AppendFormat(" WHERE REPORT_CODE = '{0}'", EscapeQuote(tag.ReportCode));
                // "S1;S2" gives two INSERTs. A trailing ';' gives an extra empty entry, and that
                // entry is inserted with an empty META_REPORT_CODE.
                string[] list = tag.SourceCode.Split(';');
                foreach (string sourceCode in list)
                {  
                    sbSql.AppendLine("<@r@>");
                    sbSql.AppendLine("INSERT INTO MTX_META_USE_REPORT (META_REPORT_CODE, REPORT_CODE, MODULE_CODE, SHEET_NAME, CONTROL_NAME) ");
                    sbSql.AppendFormat("VALUES ('{0}', '{1}', {2}, NULL, NULL)", EscapeQuote(sourceCode), EscapeQuote(tag.ReportCode), tag.ModuleCode);
                }
            }
            return sbSql.ToString();
        }

        private static string EscapeQuote(string value)
        {
            // Null passes through unchanged, and string.Format renders a null argument as empty
            // text, so '{0}' becomes ''.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
