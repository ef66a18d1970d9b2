/*
 * Builds the SQL text that the loader runs against the metadata repository. Each list method
 * builds an inner query over the metadata tables. Its literal values are escaped by doubling
 * single quotes. It is inner-joined with an authority subquery, so a row appears only when the
 * user's highest AUTHORITY_NO for that object is above zero. The authority subquery unions three
 * sources: grants to groups linked to the user, grants to the user code, and, when departments are
 * given, grants to those departments. QueryFactory returns a QueryBase for every database type and
 * also wraps encrypt and decrypt calls.
 */
using System;
using System.Linq;
using System.Text;

using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using System.Data.Common;

namespace iCanvasDesigner.Models.DataLoader
{
    /// <summary>
    /// Every query method is virtual, so a subclass can replace single statements while inheriting
    /// the rest.
    /// </summary>
    internal class QueryBase
    {
        /// <summary>
        /// Turns a comma-separated department list into a quoted SQL IN list. Example: "'A', B
        /// ,'O''K', ''" splits into four items. 'A' becomes A, B is trimmed to B, 'O''K' becomes
        /// O'K and is re-escaped to O''K, and '' unwraps to empty and is skipped. The result is
        /// 'A', 'B', 'O''K'. Null or empty input is returned unchanged.
        /// </summary>
        protected string getDeptParam(string userDepts)
        {
            if (string.IsNullOrEmpty(userDepts))
                return userDepts;

            StringBuilder depts = new StringBuilder();
            foreach (string item in userDepts.Split(','))
            {
                string dept = item.Trim();
                // Items that already arrive quoted are unwrapped and their doubled quotes undone
                // first, so the escaping below doubles each quote only once.
                if (dept.Length >= 2 && dept[0] == '\'' && dept[dept.Length - 1] == '\'')
                    dept = dept.Substring(1, dept.Length - 2).Replace("''", "'");
                // Blank items are dropped, so a non-empty input can still yield an empty string.
                // The authority builders then omit the department branch.
                if (dept.Length == 0)
                    continue;

                // The separator goes before every item except the first, which avoids a trailing
                // comma.
                if (depts.Length > 0)
                    depts.Append(", ");
                depts.Append('\'').Append(getStringParamValue(dept)).Append('\'');
            }
            return depts.ToString();
        }

        /// <summary>
        /// Null or empty values are returned unchanged; otherwise each ' becomes '', so O'K becomes
        /// O''K.
        /// </summary>
        protected string getStringParamValue(string paramValue)
        {
            return string.IsNullOrEmpty(paramValue) ? paramValue :paramValue.Replace("'", "''");
        }

        /// <summary>
        /// Unions MTX_META_AUTHORITY rows from three sources. G0 rows match groups joined to the
        /// user through MTX_GROUP_LINK, U0 rows match the user code itself, and O0 rows match the
        /// department list. The GROUP BY keeps one row per object with the highest AUTHORITY_NO.
        /// For example, a grant of 0 through a group and 2 through the user gives 2, so the object
        /// passes the later "&gt; 0" filter.
        /// </summary>
        protected virtual string getMetaAuthoritySQL(string userCode, string userDepts)
        {
            userCode = getStringParamValue(userCode);

            string depts = getDeptParam (userDepts);

            StringBuilder sql = new StringBuilder(250);

            sql.Append(" \t\tSELECT    AUTH.AUTH_OBJECT_CODE  \t " );
            sql.Append(" \t\t\t\t, MAX(AUTH.AUTHORITY_NO) AUTHORITY_NO  ");
            sql.Append(" \t\tFROM ( \t " );
            sql.Append(" \t\t\t\tSELECT * FROM MTX_META_AUTHORITY " );
            sql.Append(" \t\t\t\tWHERE SUBJECT_CODE ='G0'   " );
            sql.Append(" \t\t\t\tAND AUTH_SUBJECT_CODE IN (   " );
            sql.Append(" \t\t\t\t\t\t\t\t\t\t\tSELECT A.GROUP_CODE   " );
            sql.Append(" \t\t\t\t\t\t\t\t\t\t\tFROM MTX_GROUP A   " );
            sql.Append(" \t\t\t\t\t\t\t\t\t\t\tINNER JOIN MTX_GROUP_LINK B   " );
            sql.Append(" \t\t\t\t\t\t\t\t\t\t\tON A.GROUP_CODE = B.GROUP_CODE  " );
            // userCode is escaped above. A null userCode formats as an empty literal ''.
            sql.AppendFormat(" \t\t\t\t\t\t\t\t\t    AND B.USER_CODE = '{0}' )  ", userCode);
            sql.Append(" \t\t\t\tUNION ALL   " );
            sql.Append(" \t\t\t\tSELECT * FROM MTX_META_AUTHORITY   " );
            sql.Append(" \t\t\t\tWHERE SUBJECT_CODE ='U0'  " );
            sql.AppendFormat("            AND AUTH_SUBJECT_CODE  = '{0}'   ", userCode);

            // With no usable departments the O0 branch is left out entirely, so the IN list is
            // never empty.
            if (!string.IsNullOrEmpty(depts))
            {
                sql.Append(" \t\t\t\tUNION ALL " );
                sql.Append(" \t\t\t\tSELECT * FROM MTX_META_AUTHORITY " );
                sql.Append(" \t\t\t\tWHERE SUBJECT_CODE = 'O0'  " );
                sql.AppendFormat(" \t          AND AUTH_SUBJECT_CODE IN( {0} )   ", depts );
            }
            sql.Append(" \t\t\t\t) AUTH  " );
            sql.Append(" \t\tGROUP BY AUTH.AUTH_OBJECT_CODE  " );

            return sql.ToString();
        }
        /// <summary>
        /// Same shape as getMetaAuthoritySQL but reads MTX_AUTHORITY. getConnectionList uses this
        /// variant, while the schema and entity lists use the meta one.
        /// </summary>
        protected virtual string getAuthoritySQL(string userCode, string userDepts)
        {
            userCode = getStringParamValue(userCode);

            string depts = getDeptParam (userDepts);

            StringBuilder sql = new StringBuilder(250);

            sql.Append(" \t\tSELECT    AUTH.AUTH_OBJECT_CODE  \t " );
            sql.Append(" \t\t\t\t, MAX(AUTH.AUTHORITY_NO) AUTHORITY_NO  ");
            sql.Append(" \t\tFROM ( \t " );
            sql.Append(" \t\t\t\tSELECT * FROM MTX_AUTHORITY " );
            sql.Append(" \t\t\t\tWHERE SUBJECT_CODE ='G0'   " );
            sql.Append(" \t\t\t\tAND AUTH_SUBJECT_CODE IN (   " );
            sql.Append(" \t\t\t\t\t\t\t\t\t\t\tSELECT A.GROUP_CODE   " );
            sql.Append(" \t\t\t\t\t\t\t\t\t\t\tFROM MTX_GROUP A   " );
            sql.Append(" \t\t\t\t\t\t\t\t\t\t\tINNER JOIN MTX_GROUP_LINK B   " );
            sql.Append(" \t\t\t\t\t\t\t\t\t\t\tON A.GROUP_CODE = B.GROUP_CODE  " );
            sql.AppendFormat(" \t\t\t\t\t\t\t\t\t    AND B.USER_CODE = '{0}' )  ", userCode);
            sql.Append(" \t\t\t\tUNION ALL   " );
            sql.Append(" \t\t\t\tSELECT * FROM MTX_AUTHORITY   " );
            sql.Append(" \t\t\t\tWHERE SUBJECT_CODE ='U0'  " );
            sql.AppendFormat("            AND AUTH_SUBJECT_CODE  = '{0}'   ", userCode);

            if (!string.IsNullOrEmpty(depts))
            {
                sql.Append(" \t\t\t\tUNION ALL " );
                sql.Append(" \t\t\t\tSELECT * FROM MTX_AUTHORITY " );
                sql.Append(" \t\t\t\tWHERE SUBJECT_CODE = 'O0'  " );
                sql.AppendFormat(" \t          AND AUTH_SUBJECT_CODE IN( {0} )   ", depts );
            }
            sql.Append(" \t\t\t\t) AUTH  " );
            sql.Append(" \t\tGROUP BY AUTH.AUTH_OBJECT_CODE  " );

            return sql.ToString();
        }

        /// <summary>
        /// Returns objects with TYPE_NO 8 in the given DBMS_SID that have a row in
        /// MTX_META_RELATION, together with that relation's P_ENTITY_CODE. SID must be non-null,
        /// because Replace is called on it directly.
        /// </summary>
        public virtual string getSchemaList(string SID, string userCode, string userDepts)
        {
            StringBuilder sql = new StringBuilder(250);

            sql.Append(" SELECT  AUTH_OBJECTS.ENTITY_CODE  , AUTH_OBJECTS.TYPE_NO   " );
            sql.Append("       , AUTH_OBJECTS.SCHEMA_NAME  , AUTH_OBJECTS.DBMS_SID " );
            sql.Append("       , AUTH_OBJECTS.DBMS_CODE    , AUTH_OBJECTS.ENTITY_SOURCE " );
            sql.Append("       , AUTH_OBJECTS.P_ENTITY_CODE " );
            sql.Append("       , AUTH_OBJECTS.ENTITY_LOGICALNAME , AUTH_OBJECTS.ENTITY_COMMENTS " );
            sql.Append(" FROM ( " );
            sql.Append("  \tSELECT A.ENTITY_CODE  , A.TYPE_NO   , A.SCHEMA_NAME " );
            sql.Append("          , A.DBMS_SID    , A.DBMS_CODE , A.ENTITY_SOURCE " );
            sql.Append("          , B.P_ENTITY_CODE    " );
            sql.Append("          , A.ENTITY_LOGICALNAME , A.ENTITY_COMMENTS  " );
            sql.Append("      FROM MTX_META_OBJECT A " );
            sql.Append("      INNER JOIN MTX_META_RELATION B ON B.ENTITY_CODE = A.ENTITY_CODE " );
            sql.AppendFormat("       AND A.DBMS_SID       = '{0}' ", SID.Replace("'","''"));
            sql.Append("             AND A.TYPE_NO        = 8 " );
            sql.Append("   ) AUTH_OBJECTS  " );
            sql.Append("   INNER JOIN(  " );
            // The authority query becomes a derived table, and its AUTH_OBJECT_CODE is matched
            // against ENTITY_CODE.
            sql.Append( getMetaAuthoritySQL(userCode, userDepts) );
            sql.Append("  ) AUTH_SUBJECTS  " );
            sql.Append("  ON AUTH_OBJECTS.ENTITY_CODE = AUTH_SUBJECTS.AUTH_OBJECT_CODE " );
            // Objects whose best grant is 0 are excluded here, even though the authority query
            // returns them.
            sql.Append("    AND AUTH_SUBJECTS.AUTHORITY_NO > 0 " );

            return sql.ToString();
        }

        /// <summary>
        /// Lists objects in one schema of the given SID. Type numbers, object name and comment are
        /// exposed as TABLE_TYPE, TABLE_NAME and TABLE_DESC. SID and schema must both be non-null.
        /// </summary>
        public virtual string getEntityList(string SID, string schema, string tableType, string userCode, string userDepts)
        {
            StringBuilder sql = new StringBuilder(250);

            sql.Append(" SELECT  AUTH_OBJECTS.ENTITY_CODE  , AUTH_OBJECTS.TYPE_NO AS TABLE_TYPE   " );
            sql.Append("       , AUTH_OBJECTS.SCHEMA_NAME  , AUTH_OBJECTS.DBMS_SID " );
            sql.Append("       , AUTH_OBJECTS.DBMS_CODE    , AUTH_OBJECTS.ENTITY_SOURCE " );
            sql.Append("       , AUTH_OBJECTS.ENTITY_LOGICALNAME AS TABLE_NAME, AUTH_OBJECTS.ENTITY_COMMENTS AS TABLE_DESC " );
            sql.Append(" FROM ( " );
            sql.Append("  \tSELECT A.ENTITY_CODE  , A.TYPE_NO   , A.SCHEMA_NAME " );
            sql.Append("          , A.DBMS_SID    , A.DBMS_CODE , A.ENTITY_SOURCE " );
            sql.Append("          , A.ENTITY_LOGICALNAME , A.ENTITY_COMMENTS  " );
            sql.Append("     FROM MTX_META_OBJECT A "); 
            sql.AppendFormat("  WHERE A.DBMS_SID       = '{0}' ", SID.Replace("'", "''"));
            sql.AppendFormat("    AND A.SCHEMA_NAME    = '{0}' ", schema.Replace("'", "''"));
            // TABLE maps to type 1, VIEW to 2 or 5, and SYNONYM to 3 or 33. Any other value,
            // including null, adds no type condition, so every type in the schema is returned.
            switch(tableType)
            {
                case "TABLE":
                    sql.Append("          AND A.TYPE_NO  = 1 " );
                    break;
                case "VIEW":
                    sql.Append("          AND A.TYPE_NO  in (2,5) " );
                    break;
                case "SYNONYM":
                    sql.Append("          AND A.TYPE_NO  in(3, 33) ");
                    break;
            }
            sql.Append("   ) AUTH_OBJECTS  " );
            sql.Append("   INNER JOIN(  " );
            sql.Append( getMetaAuthoritySQL(userCode, userDepts) );
            sql.Append("  ) AUTH_SUBJECTS  " );
            sql.Append("  ON AUTH_OBJECTS.ENTITY_CODE = AUTH_SUBJECTS.AUTH_OBJECT_CODE " );
            sql.Append("    AND AUTH_SUBJECTS.AUTHORITY_NO > 0 " );

            return sql.ToString();
        }

        /// <summary>
        /// Searches by substring within one SID. Only quotes in keyword are escaped, so % and _
        /// inside it keep their LIKE meaning. Example: keyword ORD matches any object whose
        /// ENTITY_SOURCE, ENTITY_LOGICALNAME or ENTITY_COMMENTS contains ORD. SCHEMA_NAME is also
        /// returned as OWNER.
        /// </summary>
        public virtual string getEntitySearchList(string SID, string keyword, string userCode, string userDepts)
        {
            StringBuilder sql = new StringBuilder(250);

            sql.Append(" SELECT  AUTH_OBJECTS.ENTITY_CODE  , AUTH_OBJECTS.TYPE_NO AS   TABLE_TYPE " );
            sql.Append("       , AUTH_OBJECTS.SCHEMA_NAME  , AUTH_OBJECTS.DBMS_SID " );
            sql.Append("       , AUTH_OBJECTS.SCHEMA_NAME  AS OWNER  " );
            sql.Append("       , AUTH_OBJECTS.DBMS_CODE    , AUTH_OBJECTS.ENTITY_SOURCE " );
            sql.Append("       , AUTH_OBJECTS.ENTITY_LOGICALNAME AS TABLE_NAME, AUTH_OBJECTS.ENTITY_COMMENTS AS TABLE_DESC");
            sql.Append(" FROM ( " );
            sql.Append("  \tSELECT A.ENTITY_CODE  , A.TYPE_NO   , A.SCHEMA_NAME " );
            sql.Append("          , A.DBMS_SID    , A.DBMS_CODE , A.ENTITY_SOURCE " );
            sql.Append("          , A.ENTITY_LOGICALNAME , A.ENTITY_COMMENTS  " );
            sql.Append("      FROM MTX_META_OBJECT A " );
            sql.AppendFormat("      WHERE A.DBMS_SID       = '{0}' ", SID.Replace("'", "''"));
            // Combines the type numbers that getEntityList uses for TABLE, VIEW and SYNONYM.
            sql.Append("             AND A.TYPE_NO       IN (1, 2, 3, 5, 33) ");
            sql.AppendFormat("       AND ( A.ENTITY_SOURCE  LIKE '%{0}%' OR  A.ENTITY_LOGICALNAME  LIKE '%{0}%'  OR  A.ENTITY_COMMENTS  LIKE '%{0}%' )  ",
                keyword.Replace("'","''") );
            sql.Append("   ) AUTH_OBJECTS  " );
            sql.Append("   INNER JOIN(  " );
            sql.Append( getMetaAuthoritySQL(userCode, userDepts) );
            sql.Append("  ) AUTH_SUBJECTS  " );
            sql.Append("  ON AUTH_OBJECTS.ENTITY_CODE = AUTH_SUBJECTS.AUTH_OBJECT_CODE " );
            sql.Append("    AND AUTH_SUBJECTS.AUTHORITY_NO > 0 " );

            return sql.ToString();
        }

        /// <summary>
        /// Lists MTX_DBMS entries joined on DBMS_CODE to the MTX_AUTHORITY-based subquery, keeping
        /// those with a best grant above zero.
        /// </summary>
        public virtual string getConnectionList(string userCode, string userDepts)
        {
            StringBuilder sql = new StringBuilder(250);

            sql.Append(" SELECT  AUTH_OBJECTS.DBMS_CODE  , AUTH_OBJECTS.DBMS_ALIAS_NAME   " );
            sql.Append("       , AUTH_OBJECTS.DBMS_SID   , AUTH_OBJECTS.PRODUCT_NO        " );
            sql.Append("       , AUTH_OBJECTS.DBMS_OID   , AUTH_OBJECTS.DBMS_DESC         " );
            sql.Append(" FROM ( " );
            sql.Append("  \t  SELECT DBMS_CODE , DBMS_ALIAS_NAME , DBMS_SID,    PRODUCT_NO , DBMS_OID, DBMS_DESC   FROM MTX_DBMS " );
            sql.Append("   ) AUTH_OBJECTS  " );
            sql.Append("   INNER JOIN(  " );
            sql.Append( getAuthoritySQL(userCode, userDepts) );      
            sql.Append("  ) AUTH_SUBJECTS  " );
            sql.Append("  ON AUTH_OBJECTS.DBMS_CODE = AUTH_SUBJECTS.AUTH_OBJECT_CODE " );
            sql.Append("    AND AUTH_SUBJECTS.AUTHORITY_NO > 0 " );

            return sql.ToString();
        }

        /// <summary>
        /// Returns the attributes of one entity in ATTR_SEQ order, with ATTR_NAME, ATTR_TYPE and
        /// ATTR_COMMENTS renamed COLUMN_NAME, DATA_TYPE and COLUMN_DESC. The statement has no
        /// authority join. entity must be non-null.
        /// </summary>
        public virtual string getAttributeList(string entity, string userCode, string userDepts)
        {
            StringBuilder sql = new StringBuilder(250);

            sql.Append(" SELECT  ATTR_CODE       , ENTITY_CODE     , ATTR_SOURCE   " );
            sql.Append("       , TYPE_NO         , ATTR_NAME   AS COLUMN_NAME    , ATTR_SEQ   " );
            sql.Append("       , ATTR_KEY_SEQ    , ATTR_KEY_YESNO   " );
            sql.Append("       , ATTR_TYPE  AS DATA_TYPE     , ATTR_LENGTH     " );
            sql.Append("       , ATTR_PRECISION  , ATTR_SCALE   " );
            sql.Append("       , ATTR_COMMENTS  AS COLUMN_DESC , ATTR_ISNULL" );
            sql.Append(" FROM MTX_META_ATTR    " );
            sql.AppendFormat(" WHERE ENTITY_CODE =  '{0}'   ", entity.Replace("'","''"));
            sql.Append(" ORDER BY  ATTR_SEQ ASC " );

            return sql.ToString();
        }

        /// <summary>
        /// Uses LIKE but adds no wildcards, so entity without % or _ behaves as an exact match, and
        /// E% matches every code starting with E. Columns keep their stored names, unlike
        /// getAttributeList.
        /// </summary>
        public virtual string getAttributeSearchList(string entity, string userCode, string userDepts)
        {
            StringBuilder sql = new StringBuilder(250);
            
            sql.Append(" SELECT  ATTR_CODE       , ENTITY_CODE     , ATTR_SOURCE   " );
            sql.Append("       , TYPE_NO         , ATTR_NAME       , ATTR_SEQ   " );
            sql.Append("       , ATTR_KEY_SEQ    , ATTR_KEY_YESNO   " );
            sql.Append("       , ATTR_TYPE       , ATTR_LENGTH     " );
            sql.Append("       , ATTR_PRECISION  , ATTR_SCALE   " );
            sql.Append("       , ATTR_COMMENTS   , ATTR_ISNULL" );
            sql.Append(" FROM MTX_META_ATTR    " );
            sql.AppendFormat(" WHERE ENTITY_CODE LIKE  '{0}'   ", entity.Replace("'","''"));
            sql.Append(" ORDER BY  ATTR_SEQ ASC " );

            return sql.ToString();
        }
    }

    internal static class QueryFactory
    {
        /// <summary>
        /// Same value as the repository name literal passed to Execute in DataLoader.
        /// </summary>
        public const string REPOSITORY_NAME = "MTXRPTY";

        /// <summary>
        /// Every branch, including the fallthrough after the switch, returns a plain QueryBase.
        /// </summary>
        public static QueryBase Create(enDBType dbType)
        {
            switch (dbType)
            {
                case enDBType.Oracle:
                case enDBType.OleDB:
                case enDBType.SimpleDB:
                    return new QueryBase();
               case enDBType.MartSchema:
                    return new QueryBase();
            }
            return new QueryBase();
        }

        /// <summary>
        /// Delegates to MTXEncoder with the AES encode type and trims surrounding whitespace from
        /// the result; getEncrypt below works the same way.
        /// </summary>
        public static string getDecrypt(string value)
        {
            return MTXEncoder.Decrypt(enEncodeType.AES, value).Trim();
        }

        public static string getEncrypt(string value)
        {
            return MTXEncoder.Encrypt(enEncodeType.AES, value).Trim();
        }
    }
}
