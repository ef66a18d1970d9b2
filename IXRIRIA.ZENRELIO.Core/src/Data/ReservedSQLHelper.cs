using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace IXRIRIA.ZENRELIO.Core.Data
{
    /// <summary>
    /// ZENRELIO 예약된 SQL Helper class
    /// import 시 엔티티, 속성 단위의 Comment 관리
    /// </summary>
    public partial class ReservedSQLHelper
    {
        /// <summary>
        /// ZENRELIO Repository has a ODBC Connection Name
        /// </summary>
        public const string RPTY_CONN = "MTXRPTY";

        private const string ENTITY_COMMENT = "ENTITY_COMMENTS";
        private const string ATTRIBUTE_COMMENT = "ATTR_COMMENTS";

        /// <summary>
        /// SQL Parameter
        /// </summary>
        public List<string> Arguments { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ReservedSQLHelper()
        {
            this.Arguments = new List<string>();
        }

        /// <summary>
        /// 예약된 SQL인지 검증
        /// 첫번째 문자가 "R" : ZENRELIO Repository SQL
        /// </summary>
        /// <param name="sidCode">Physical SID</param>
        /// <returns>true/false</returns>
        public bool IsRepositorySQL(string sidCode)
        {
            bool isRptySQL = false;

            // Only the first character is checked and the check is case-sensitive. A null sidCode
            // throws, and so does an empty one, from Substring.
            if (sidCode.Substring(0, 1) == "R")
                isRptySQL = true;

            return isRptySQL;
        }

        /// <summary>
        /// 메타의 테이블 타입 조건 SQL
        /// TABLE, VIEW, SYNONYM, %
        /// DBMS 종류 별로 다른 열 이름을 사용하는 점에 유의
        /// </summary>
        /// <param name="tableType">TABLE/VIEW/SYNONYM</param>
        /// <returns>테이블 타입 조건</returns>
        private string GetTableTypeConditionSQL(enDBType dbType, string tableType)
        {
            string returnTableTypeCondition = string.Empty;

            string typeColumn = string.Empty;
            switch (dbType)
            {
                case enDBType.DBOracle:
                case enDBType.DBSQLServer:
                case enDBType.DBDB2:
                case enDBType.DBTibero:
                case enDBType.DBSQLServer2005:
                case enDBType.DBSQLServer2008:
                case enDBType.DBSQLServer2008N:
                    typeColumn = "TABLE_TYPE";
                    break;
                case enDBType.DBMySQL:
                case enDBType.DBMaria:
                    typeColumn = "A.TYPE_NO";
                    break;
                case enDBType.DBSybaseIQ:
                case enDBType.DBSybaseASE:
                    typeColumn = "TYPE_NO";
                    break;
                // Any database not listed, PostgreSQL included, filters on the column qualified
                // with the T1 alias, so its query must alias the table that way.
                default:
                    typeColumn = "T1.TYPE_NO";
                    break;
            }

            // An unrecognised tableType, including null, matches no case and returns an empty
            // string, so a caller that pastes the result after WHERE or AND gets broken SQL.
            switch (tableType)
            {
                case "TABLE":
                    returnTableTypeCondition = string.Format(" {0} = {1} ", typeColumn, 1);
                    break;
                case "VIEW":
                    // View and synonym each match two type codes, while TABLE matches one. The
                    // output pads the condition with spaces, e.g. " TABLE_TYPE IN ( 2, 5 ) ", so
                    // it can be concatenated directly.
                    returnTableTypeCondition = string.Format(" {0} IN ( {1}, {2} ) ", typeColumn, 2, 5);
                    break;
                case "SYNONYM":
                    returnTableTypeCondition = string.Format(" {0} IN ( {1}, {2} ) ", typeColumn, 3, 33);
                    break;
                case "%":
                    returnTableTypeCondition = " 1=1 ";
                    break;
            }

            return returnTableTypeCondition;
        }

        /// <summary>
        /// 메타의 검색 SQL
        /// </summary>
        /// <param name="searchWord">검색 문자열</param>
        /// <param name="dbType">DBMS 종류</param>
        /// <returns>검색 문자열</returns>
        private string GetSQLSearchWord(string searchWord, enDBType dbType)
        {
            string returnSearchWord = string.Empty;

            // PostgreSQL keeps the search word's case; every other database gets it upper-cased,
            // so "abc" becomes "%ABC%". A null searchWord throws on ToUpper or on Replace.
            if (dbType == enDBType.DBPostgreSQL)
            {
                returnSearchWord = string.Format("%{0}%", searchWord);
            }
            else
            {
                returnSearchWord = string.Format("%{0}%", searchWord.ToUpper());
            }

            // Doubling single quotes keeps the pattern usable inside a quoted SQL literal; it runs
            // after the % wrapping, so "O'Neil" becomes "%O''NEIL%". The % and _ wildcards in the
            // search word are left as typed.
            returnSearchWord = returnSearchWord.Replace("'", "''");

            return returnSearchWord;
        }
    }
}
