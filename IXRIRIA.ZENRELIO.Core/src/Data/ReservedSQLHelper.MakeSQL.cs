using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IXRIRIA.ZENRELIO.Core.Data
{
    public partial class ReservedSQLHelper
    {
        /// <summary>
        /// SQL of a repository service code (run on MTXRPTY), built from Arguments (arg1..arg9 of
        /// ExecuteService). Values travel as parameters, as SendRepositoryLog sends them: each '?'
        /// of a statement takes the next value appended after "&lt;@t@&gt;"; statements are joined
        /// by "&lt;@r@&gt;". Codes with no SQL here return an empty string and go to the server's
        /// service instead.
        /// </summary>
        public string MakeSQL(string serviceCode, enDBType dbType, string userCode)
        {
            string now = GetDateFunction(dbType);
            switch (serviceCode)
            {
                case "R025": // connections the user (arg1) may use
                    return SQLHelper.getConnectionList(Arg(1), "");
                case "R050": // the user's (arg1) authority rows on a report (arg2)
                    return Statement("SELECT AUTHORITY_NO FROM MTX_AUTHORITY WHERE AUTH_OBJECT_CODE = ? " +
                        " AND ((SUBJECT_CODE = 'U0' AND AUTH_SUBJECT_CODE = ?) " +
                        "   OR (SUBJECT_CODE = 'G0' AND AUTH_SUBJECT_CODE IN (SELECT GROUP_CODE FROM MTX_GROUP_LINK WHERE USER_CODE = ?)) " +
                        "   OR (SUBJECT_CODE = 'O0' AND AUTH_SUBJECT_CODE IN (SELECT ORG_CODE FROM MTX_USER WHERE USER_CODE = ?)))",
                        Arg(2), Arg(1), Arg(1), Arg(1));
                case "R060": // favourite connections of the user (arg1) under the tag (arg2); OP_CODE holds the DBMS code
                    return Statement("SELECT T1.OP_CODE, T2.DBMS_CODE, T2.DBMS_ALIAS_NAME, T2.DBMS_SID, T2.PRODUCT_NO, T2.DBMS_OID, T2.DBMS_DESC " +
                        " FROM MTX_USER_OPTION T1 INNER JOIN MTX_DBMS T2 ON T1.OP_CODE = T2.DBMS_CODE " +
                        " WHERE T1.USER_CODE = ? AND T1.USER_OP_VALUE = ?", Arg(1), Arg(2));
                case "R061": // register a favourite: user (arg1), DBMS code (arg2), tag (arg3)
                    return Statement("DELETE FROM MTX_USER_OPTION WHERE USER_CODE = ? AND OP_CODE = ? AND USER_OP_VALUE = ?", Arg(1), Arg(2), Arg(3))
                        + "<@r@>" + Statement("INSERT INTO MTX_USER_OPTION (USER_CODE, OP_CODE, USER_OP_VALUE) VALUES (?, ?, ?)", Arg(1), Arg(2), Arg(3));
                case "R062": // delete a favourite
                    return Statement("DELETE FROM MTX_USER_OPTION WHERE USER_CODE = ? AND OP_CODE = ? AND USER_OP_VALUE = ?", Arg(1), Arg(2), Arg(3));
                case "R110": // languages of the dictionary
                    return "SELECT LANG_CODE, LANG_NAME_COLUMN FROM MTX_LANG";
                case "R200": // organisation tree; USER_CODE is set on the user's (arg1) own department
                    return Statement("SELECT T1.ORG_CODE AS CODE, T1.ORG_NAME AS ITEM_NAME, T1.PARENT_ORG_CODE AS P_CODE, T2.USER_CODE " +
                        " FROM MTX_ORG T1 LEFT OUTER JOIN MTX_USER T2 ON T1.ORG_CODE = T2.ORG_CODE AND T2.USER_CODE = ?", Arg(1));
                case "R204": // sub-folders of a folder (arg3) that the user (arg1, departments arg2) may see
                    return ShellItems("F.PARENT_FOLDER_CODE = ?", null, Arg(3));
                case "R205": // one folder or file (arg3)
                    return ShellItems("F.FOLDER_CODE = ?", "R.REPORT_CODE = ?", Arg(3));
                case "R206": // the top folders
                    return ShellItems("COALESCE(F.PARENT_FOLDER_CODE, '') = ''", null, null);
                case "R207": // folders and files in a folder (arg3; empty for the top)
                    return ShellItems("COALESCE(F.PARENT_FOLDER_CODE, '') = ?", "COALESCE(R.FOLDER_CODE, '') = ?", Arg(3));
                case "R209": // storage used by the user's files
                    return Statement("SELECT COALESCE(SUM(REPORT_SIZE), 0) AS USED_SIZE FROM MTX_REPORT WHERE OWNER_CODE = ?", userCode);
                case "R210": // lock holder of a file (arg1)
                    return Statement("SELECT T1.USER_CODE, T2.USER_NAME, T1.USER_IP, T1.LOCK_START_TM " +
                        " FROM MTX_LOCK T1 LEFT OUTER JOIN MTX_USER T2 ON T1.USER_CODE = T2.USER_CODE WHERE T1.OBJECT_CODE = ?", Arg(1));
                case "R211": // lock a file (arg1) for the user (arg2) at the address (arg3)
                    return Statement("DELETE FROM MTX_LOCK WHERE OBJECT_CODE = ?", Arg(1))
                        + "<@r@>" + Statement("INSERT INTO MTX_LOCK (OBJECT_CODE, USER_CODE, USER_IP, LOCK_START_TM) VALUES (?, ?, ?, " + now + ")", Arg(1), Arg(2), Arg(3));
                case "R212": // unlock a file (arg1) held by the user (arg2)
                    return Statement("DELETE FROM MTX_LOCK WHERE OBJECT_CODE = ? AND USER_CODE = ?", Arg(1), Arg(2));
                case "R214": // create a folder: code, name, parent, user, address, module
                    return Statement("INSERT INTO MTX_FOLDER (FOLDER_CODE, FOLDER_NAME, PARENT_FOLDER_CODE, OWNER_CODE, CREATE_DATE, MODIFY_DATE) VALUES (?, ?, ?, ?, " + now + ", " + now + ")",
                            Arg(1), Arg(2), Arg(3), Arg(4))
                        + "<@r@>" + Statement("INSERT INTO MTX_AUTHORITY (AUTH_SUBJECT_CODE, AUTH_OBJECT_CODE, SUBJECT_CODE, OBJECT_CODE, AUTHORITY_NO, CREATE_DATE, MODIFY_DATE) VALUES (?, ?, 'U0', 'F0', 7, " + now + ", " + now + ")",
                            Arg(4), Arg(1))
                        + "<@r@>" + Log(now, enLogType.logCreate, Arg(6), Arg(4), Arg(5), Arg(1), Arg(2));
                case "R215": // rename a folder or file: code, item type, old name, new name, user, address, module
                    string update = Arg(2) == "resFolder"
                        ? Statement("UPDATE MTX_FOLDER SET FOLDER_NAME = ?, MODIFY_DATE = " + now + " WHERE FOLDER_CODE = ?", Arg(4), Arg(1))
                        : Statement("UPDATE MTX_REPORT SET REPORT_NAME = ?, MODIFY_CODE = ?, MODIFY_DATE = " + now + " WHERE REPORT_CODE = ?", Arg(4), Arg(5), Arg(1));
                    return update + "<@r@>" + Log(now, enLogType.logModify, Arg(7), Arg(5), Arg(6), Arg(1), Arg(4));
                case "R300": // product (enDBType) of a connection code (arg1)
                    return Statement("SELECT PRODUCT_NO FROM MTX_DBMS WHERE DBMS_CODE = ?", Arg(1));
                case "R600": // variables of a report (arg1)
                    return Statement("SELECT PARAM_NAME FROM MTX_REPORT_PARAM WHERE REPORT_CODE = ? ORDER BY PARAM_SEQ", Arg(1));
                case "R700": // script of a module (arg1)
                    return Statement("SELECT SCRIPT_TEXT FROM MTX_SCRIPT WHERE MODULE_CODE = ?", Arg(1));
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Folders and files as ShellModel reads them, one row per right the user holds on the
        /// item: given to the user (arg1), to one of the user's groups, or to one of the departments
        /// in arg2 (ShellModel's quoted list such as '','O1','O2', each code sent as a parameter).
        /// </summary>
        private string ShellItems(string folderWhere, string fileWhere, string whereValue)
        {
            var sql = new StringBuilder();
            var values = new List<string>();
            if (folderWhere != null)
            {
                sql.Append("SELECT F.FOLDER_CODE AS OBJECT_CODE, F.FOLDER_NAME AS OBJECT_NAME, F.FOLDER_DESC AS DESCRIPTION, F.OWNER_CODE, U.USER_NAME AS OWNER_NAME, ")
                   .Append(" F.PARENT_FOLDER_CODE AS PARENT_CODE, A.AUTHORITY_NO AS AUTH_NO, F.CREATE_DATE, F.MODIFY_DATE, 0 AS OBJECT_SIZE, F.FOLDER_NAME AS OBJECT_PATH, 'FOLDER' AS OBJECT_TYPE ")
                   .Append(" FROM MTX_FOLDER F LEFT OUTER JOIN MTX_USER U ON F.OWNER_CODE = U.USER_CODE ")
                   .Append(" INNER JOIN MTX_AUTHORITY A ON A.AUTH_OBJECT_CODE = F.FOLDER_CODE AND ").Append(AuthoritySubjects(values))
                   .Append(" WHERE ").Append(folderWhere);
                if (folderWhere.Contains("?")) values.Add(whereValue);
            }
            if (fileWhere != null)
            {
                sql.Append(" UNION ALL ")
                   .Append("SELECT R.REPORT_CODE AS OBJECT_CODE, R.REPORT_NAME AS OBJECT_NAME, R.REPORT_DESC AS DESCRIPTION, R.OWNER_CODE, U.USER_NAME AS OWNER_NAME, ")
                   .Append(" R.FOLDER_CODE AS PARENT_CODE, A.AUTHORITY_NO AS AUTH_NO, R.CREATE_DATE, R.MODIFY_DATE, R.REPORT_SIZE AS OBJECT_SIZE, R.REPORT_PATH AS OBJECT_PATH, R.MODULE_CODE AS OBJECT_TYPE ")
                   .Append(" FROM MTX_REPORT R LEFT OUTER JOIN MTX_USER U ON R.OWNER_CODE = U.USER_CODE ")
                   .Append(" INNER JOIN MTX_AUTHORITY A ON A.AUTH_OBJECT_CODE = R.REPORT_CODE AND ").Append(AuthoritySubjects(values))
                   .Append(" WHERE ").Append(fileWhere);
                values.Add(whereValue);
            }
            return Statement(sql.ToString(), values.ToArray());
        }

        private string AuthoritySubjects(List<string> values)
        {
            string[] departments = Arg(2).Split(',').Select(code => code.Trim().Trim('\'')).ToArray();
            values.Add(Arg(1));
            values.Add(Arg(1));
            values.AddRange(departments);
            return "((A.SUBJECT_CODE = 'U0' AND A.AUTH_SUBJECT_CODE = ?) " +
                " OR (A.SUBJECT_CODE = 'G0' AND A.AUTH_SUBJECT_CODE IN (SELECT GROUP_CODE FROM MTX_GROUP_LINK WHERE USER_CODE = ?)) " +
                " OR (A.SUBJECT_CODE = 'O0' AND A.AUTH_SUBJECT_CODE IN (" + string.Join(", ", departments.Select(code => "?").ToArray()) + ")))";
        }

        private string Arg(int number)
        {
            return number <= Arguments.Count ? Arguments[number - 1] ?? "" : "";
        }

        internal static string Statement(string sql, params string[] values)
        {
            var sb = new StringBuilder(sql);
            foreach (string value in values) sb.Append("<@t@>").Append(value);
            return sb.ToString();
        }

        private static string Log(string now, enLogType logType, string module, string user, string ipAddress, string attribute1, string attribute2)
        {
            return Statement("INSERT INTO MTX_LOG (MODULE_NAME, LOGTYPE_CODE, USER_CODE, USER_IPADDR, LOG_TIME, LOG_ATTRIBUTE1, LOG_ATTRIBUTE2) VALUES (?, ?, ?, ?, " + now + ", ?, ?)",
                module, ((int)logType).ToString(), user, ipAddress, attribute1, attribute2);
        }
    }
}
