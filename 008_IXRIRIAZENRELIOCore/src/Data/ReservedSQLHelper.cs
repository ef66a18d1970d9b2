/*
 * Holds SQL-building helpers for one part of a partial class. It routes site codes starting with
 * "R" to the repository connection named by RPTY_CONN, and builds a WHERE fragment that filters
 * table types by database product. It also turns a search word into an uppercase, quote-escaped
 * LIKE pattern.
 */
using System;
using System.Collections.Generic;

namespace IXRIRIA.ZENRELIO.Core.Data
{
    public partial class ReservedSQLHelper
    {
        #region CONSTANT VAR

        // 웹 등록메타 DB 접속정보
        public const string RPTY_CONN = "MTXRPTY";

        // 관리자 기능 테이블 조회시 비교 구분자
        private const string ENTITY_COMMENT = "ENTITY_COMMENTS";
        private const string ATTRIBUTE_COMMENT = "ATTR_COMMENTS";

        #endregion

        #region PUBLIC VAR

        public System.Collections.Generic.List<string> Arguments { get; set; }

        #endregion

        #region CONSTRUCTOR

        public ReservedSQLHelper()
        {
            // Created here so callers can add arguments right away without a null check.
            this.Arguments = new System.Collections.Generic.List<string>();
        }

        #endregion

        #region PUBLIC METHOD

        /// <summary>
        /// 사이드이름이 R 로 시작할경우 등록메타 DB Connection 처리
        /// </summary>
        public bool IsRepositorySQL(string sidCode)
        {
            bool isRpty = false;

            // Only the first character is compared, case-sensitively: "R01" gives true, "r01"
            // gives false. sidCode must be non-null and at least one character long, or Substring
            // throws.
            if (sidCode.Substring(0, 1) == "R")
            {
                isRpty = true;
            }

            return isRpty;
        }

        /// <summary>
        /// DBType 에 따른 테이블 조건 반환
        /// </summary>
        private string GetTableTypeConditionSQL(enDBType dbType, string tableType)
        {
            string typeCondition = string.Empty;
            string tableTypeColumn = string.Empty;

            // Chooses the type column for each product: MySQL and Maria use the alias A, Sybase
            // uses no alias, and unlisted types fall back to T1.
            switch (dbType)
            {
                case enDBType.DBOracle:
                case enDBType.DBSQLServer:
                case enDBType.DBDB2:
                case enDBType.DBTibero:
                case enDBType.DBSQLServer2005:
                case enDBType.DBSQLServer2008:
                    tableTypeColumn = "TABLE_TYPE";
                    break;
                case enDBType.DBMySQL:
                case enDBType.DBMaria:
                    tableTypeColumn = "A.TYPE_NO";
                    break;
                case enDBType.DBSybaseIQ:
                case enDBType.DBSybaseASE:
                    tableTypeColumn = "TYPE_NO";
                    break;
                default:
                    tableTypeColumn = "T1.TYPE_NO";
                    break;
            }

            // On MySQL, "VIEW" gives " A.TYPE_NO IN ( 2, 5 ) ", and "%" gives an always-true
            // fragment. Any other value, including lowercase "table", returns an empty string.
            switch (tableType)
            {
                case "TABLE":
                    typeCondition = string.Format(" {0} = {1} ", tableTypeColumn, 1);
                    break;
                case "VIEW":
                    typeCondition = string.Format(" {0} IN ( {1}, {2} ) ", tableTypeColumn, 2, 5);
                    break;
                case "SYNONYM":
                    typeCondition = string.Format(" {0} IN ( {1}, {2} ) ", tableTypeColumn, 3, 33);
                    break;
                case "%":
                    typeCondition = " 1=1 ";
                    break;
            }

            return typeCondition;
        }

        /// <summary>
        /// 검색어 조건 생성
        /// </summary>
        private string GetSQLSearchWord(string searchWord, enDBType dbType)
        {
            // For example, "o'neil" becomes "%O'NEIL%" and then "%O''NEIL%". The doubled quote
            // lets the pattern sit inside a single-quoted SQL literal.
            string txtSearch = string.Format("%{0}%", searchWord.ToUpper());
            txtSearch = txtSearch.Replace("'", "''");

            return txtSearch;
        }

        #endregion
    }
}
