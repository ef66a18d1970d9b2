namespace IXRIRIA.ZENRELIO.Core.Data
{
    /// <summary>
    /// The repository's stored ("common") SQL definitions, as the condition controls read them. The SQL runs on the
    /// repository connection; values travel as parameters after &lt;@t@&gt;, as in ReservedSQLHelper.MakeSQL.
    /// </summary>
    public static class DataBaseFactory
    {
        public static CommonSQLQuery Create(enDBType dbType)
        {
            return new CommonSQLQuery();
        }
    }

    public class CommonSQLQuery
    {
        /// <summary>One row per result column of the stored query, with the query's own columns repeated.</summary>
        public string getSQLModelQuery(string sqlId)
        {
            return "SELECT S.SQL_ID, S.SQL_NAME, S.SQL_DESC, S.SQL_TEXT, S.DBMS_CODE, S.MODULE_TYPE, C.COLUMN_NAME, C.COLUMN_DESC, C.DATA_TYPE, C.ATTRIBUTE1, C.ATTRIBUTE3"
                 + " FROM MTX_SQL S LEFT JOIN MTX_SQL_COLUMN C ON C.SQL_ID = S.SQL_ID WHERE S.SQL_ID = ? ORDER BY C.COLUMN_SEQ<@t@>" + sqlId;
        }

        public string getCommonDataSourceItemSQL(string sqlId)
        {
            return "SELECT DBMS_CODE, SQL_TEXT FROM MTX_SQL WHERE SQL_ID = ?<@t@>" + sqlId;
        }

        public string getCommonDataSourceListSQL(string searchText)
        {
            string like = "%" + (searchText ?? "") + "%";
            return "SELECT SQL_ID, SQL_NAME FROM MTX_SQL WHERE SQL_ID LIKE ? OR SQL_NAME LIKE ? ORDER BY SQL_ID<@t@>" + like + "<@t@>" + like;
        }
    }
}
