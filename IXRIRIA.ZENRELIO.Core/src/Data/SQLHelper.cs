/*
 * Builds the SQL text that lists the MTX_DBMS entries a user may reach. getConnectionList wraps an
 * authority subquery from getAuthoritySQL and inner-joins it on object code. getAuthoritySQL also
 * fills a shared list of department codes while it writes one "?" placeholder per code. That list
 * and the finished text are then handed together to ReservedSQLHelper.Statement.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IXRIRIA.ZENRELIO.Core.Data
{
    public static class SQLHelper
    {
        /// <summary>
        /// userDepts is a comma-separated list of department codes, bare or quoted (e.g. 'O1','O2');
        /// each code is sent as a parameter, appended after "&lt;@t@&gt;" by ReservedSQLHelper.Statement.
        /// </summary>
        public static string getConnectionList(string userCode, string userDepts)
        {
            var sb = new StringBuilder(250);
            // Starts empty and is filled only inside getAuthoritySQL; its order matches the "?"
            // placeholders in the subquery.
            var depts = new List<string>();
            sb.Append(" SELECT  AUTH_OBJECTS.DBMS_CODE  , AUTH_OBJECTS.DBMS_ALIAS_NAME   ");
            sb.Append("       , AUTH_OBJECTS.DBMS_SID   , AUTH_OBJECTS.PRODUCT_NO        ");
            sb.Append("       , AUTH_OBJECTS.DBMS_OID   , AUTH_OBJECTS.DBMS_DESC         ");

            sb.Append(" FROM ( ");
            sb.Append("  \t  SELECT DBMS_CODE , DBMS_ALIAS_NAME , DBMS_SID,    PRODUCT_NO , DBMS_OID, DBMS_DESC   FROM MTX_DBMS ");
            sb.Append("   ) AUTH_OBJECTS  ");

            sb.Append("   INNER JOIN(  ");

            // This call must run before depts.ToArray() below, because it is what populates depts.
            sb.Append(getAuthoritySQL(userCode, userDepts, depts));

            sb.Append("  ) AUTH_SUBJECTS  ");
            sb.Append("  ON AUTH_OBJECTS.DBMS_CODE = AUTH_SUBJECTS.AUTH_OBJECT_CODE ");
            // Objects whose highest authority number is zero or less are left out of the result.
            sb.Append("    AND AUTH_SUBJECTS.AUTHORITY_NO > 0 ");
            return ReservedSQLHelper.Statement(sb.ToString(), depts.ToArray());
        }

        /// <summary>
        /// Unions group grants ('G0'), direct user grants ('U0') and, only when departments are
        /// given, department grants ('O0').
        /// </summary>
        private static string getAuthoritySQL(string userCode, string userDepts, List<string> depts)
        {
            var sb = new StringBuilder(250);

            sb.Append(" \t\tSELECT    AUTH.AUTH_OBJECT_CODE  \t ");
            sb.Append(" \t\t\t\t, MAX(AUTH.AUTHORITY_NO) AUTHORITY_NO  ");
            sb.Append(" \t\tFROM ( \t ");
            sb.Append(" \t\t\t\tSELECT * FROM MTX_AUTHORITY ");
            sb.Append(" \t\t\t\tWHERE SUBJECT_CODE ='G0'   ");
            sb.Append(" \t\t\t\tAND AUTH_SUBJECT_CODE IN (   ");
            sb.Append(" \t\t\t\t\t\t\t\t\t\t\tSELECT A.GROUP_CODE   ");
            sb.Append(" \t\t\t\t\t\t\t\t\t\t\tFROM MTX_GROUP A   ");
            sb.Append(" \t\t\t\t\t\t\t\t\t\t\tINNER JOIN MTX_GROUP_LINK B   ");
            sb.Append(" \t\t\t\t\t\t\t\t\t\t\tON A.GROUP_CODE = B.GROUP_CODE  ");
            // The user code is written into the text as an escaped literal rather than as a
            // parameter.
            sb.AppendFormat(" \t\t\t\t\t\t\t\t\t    AND B.USER_CODE = '{0}' )  ", ReservedSQLHelper.EscapeLiteral(userCode));
            sb.Append(" \t\t\t\tUNION ALL   ");
            sb.Append(" \t\t\t\tSELECT * FROM MTX_AUTHORITY   ");
            sb.Append(" \t\t\t\tWHERE SUBJECT_CODE ='U0'  ");
            sb.AppendFormat("            AND AUTH_SUBJECT_CODE  = '{0}'   ", ReservedSQLHelper.EscapeLiteral(userCode));

            if (string.IsNullOrEmpty(userDepts) == false)
            {
                // For example, "'O1', O2" splits into "'O1'" and " O2", which trim to O1 and O2;
                // an empty piece from a trailing comma still becomes a code.
                depts.AddRange(userDepts.Split(',').Select(code => code.Trim().Trim('\'')));
                sb.Append(" \t\t\t\tUNION ALL ");
                sb.Append(" \t\t\t\tSELECT * FROM MTX_AUTHORITY ");
                sb.Append(" \t\t\t\tWHERE SUBJECT_CODE = 'O0'  ");
                // Emits one "?" per code, so two departments give "?, ?".
                sb.AppendFormat(" \t          AND AUTH_SUBJECT_CODE IN( {0} )   ", string.Join(", ", depts.Select(code => "?").ToArray()));
            }

            sb.Append(" \t\t\t\t) AUTH  ");
            // Together with MAX, this collapses grants from several sources into one row per
            // object, keeping the highest number.
            sb.Append(" \t\tGROUP BY AUTH.AUTH_OBJECT_CODE  ");

            return sb.ToString();
        }
    }
}
