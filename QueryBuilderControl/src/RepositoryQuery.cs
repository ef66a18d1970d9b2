/*
 * Builds the SQL text for reading repository metadata: lists of schemas, lists of objects by type
 * or keyword, attribute lists and link rows. The schema and object list builders each wrap the
 * permission subquery from getMetaAuthoritySQL in an inner join. They keep only objects whose
 * highest AUTHORITY_NO for the user is above zero. That subquery combines grants to the user's
 * groups, to the user directly and, when departments are given, to those departments, which
 * toQuotedList turns into an IN list. Each interpolated value has its single quotes doubled before
 * it is placed inside quotes, and the methods return strings without running them.
 */
using IXRIRIA.ZENRELIO.Core;
using System.Text;
using System;

namespace QueryBuilderControl
{
    public class RepositoryQuery
    {

        /// <summary>
        /// Produces a derived table of AUTH_OBJECT_CODE with MAX(AUTHORITY_NO) over a UNION ALL of
        /// the subject-code branches. Grouping makes an object granted by several routes appear
        /// once with its highest number: a group grant of 1 and a user grant of 3 give 3. The text
        /// has no enclosing parentheses, so callers wrap it in INNER JOIN( ... ). userCode must not
        /// be null because Replace is called on it.
        /// </summary>
        private static String getMetaAuthoritySQL(enDBType dbType, string userCode, string userDepts)
        {
            StringBuilder sql = new StringBuilder(250)
                        .Append(" 		SELECT    AUTH.AUTH_OBJECT_CODE  	 ")
                        .Append(" 				, MAX(AUTH.AUTHORITY_NO) AUTHORITY_NO  ")
                        .Append(" 		FROM ( 	 ")
                        .Append(" 				SELECT * FROM MTX_META_AUTHORITY ")
                        .Append(" 				WHERE SUBJECT_CODE ='G0'   ")
                        .Append(" 				AND AUTH_SUBJECT_CODE IN (   ")
                        .Append(" 										SELECT A.GROUP_CODE   ")
                        .Append(" 										FROM MTX_GROUP A   ")
                        .Append(" 										INNER JOIN MTX_GROUP_LINK B   ")
                        .Append(" 										ON A.GROUP_CODE = B.GROUP_CODE  ")
                        .AppendFormat(" 									    AND B.USER_CODE = '{0}' )  ", userCode.Replace("'", "''"))
                        .Append(" 				UNION ALL   ")
                        .Append(" 				SELECT * FROM MTX_META_AUTHORITY   ")
                        .Append(" 				WHERE SUBJECT_CODE ='U0'  ")
                        .AppendFormat("            AND AUTH_SUBJECT_CODE  = '{0}'   ", userCode.Replace("'", "''"));
            // The department branch is added only for a non-empty userDepts; otherwise the union
            // has two branches. If the list yields no items, toQuotedList returns NULL, so IN(
            // NULL ) matches no rows.
            if (!string.IsNullOrEmpty(userDepts))
            {
                sql.Append(" 				UNION ALL ")
                    .Append(" 				SELECT * FROM MTX_META_AUTHORITY ")
                    .Append(" 				WHERE SUBJECT_CODE = 'O0'  ")
                    .AppendFormat(" 	          AND AUTH_SUBJECT_CODE IN( {0} )   ", toQuotedList(userDepts));
            }
            // Closes the FROM ( opened before the union and groups the combined rows.
            sql.Append(" 				) AUTH  ")
              .Append(" 		GROUP BY AUTH.AUTH_OBJECT_CODE  ");

            return sql.ToString();
        }

        /// <summary>
        /// Splits a comma-separated list into SQL string literals joined by ", ". Items may be bare
        /// or single-quoted, and inside a quoted item a doubled quote stands for one quote.
        /// Example: "A, 'B''C' ,, D" gives 'A', 'B''C', 'D'. A is trimmed, B''C is read as B'C and
        /// re-escaped, and the empty item between the commas is dropped.
        /// </summary>
        private static string toQuotedList(string list)
        {
            StringBuilder result = new StringBuilder();
            int i = 0;
            while (i < list.Length)
            {
                StringBuilder item = new StringBuilder();
                bool quoted = false;
                while (i < list.Length && char.IsWhiteSpace(list[i])) i++;
                // Leading whitespace was skipped just before this check, so a quote after spaces
                // still opens a quoted item.
                if (i < list.Length && list[i] == '\'')
                {
                    quoted = true;
                    i++;
                    while (i < list.Length)
                    {
                        if (list[i] == '\'')
                        {
                            // A doubled quote adds one quote to the item and does not end it.
                            if (i + 1 < list.Length && list[i + 1] == '\'') { item.Append('\''); i += 2; continue; }
                            // A single quote closes the item, and any text after it up to the next
                            // comma is skipped. An unterminated quote takes the rest of the input
                            // as the item.
                            i++;
                            break;
                        }
                        item.Append(list[i++]);
                    }
                    while (i < list.Length && list[i] != ',') i++;
                }
                else
                {
                    while (i < list.Length && list[i] != ',') item.Append(list[i++]);
                }
                // Steps past the comma, or past the end, so the next pass starts on the following
                // item.
                i++;
                // Quoted items keep their inner spaces exactly, while bare items are trimmed.
                string value = quoted ? item.ToString() : item.ToString().Trim();
                // Empty bare items from ",," or a trailing comma are dropped, but a quoted empty
                // item such as '' is kept as an empty literal.
                if (!quoted && value.Length == 0) continue;
                if (result.Length > 0) result.Append(", ");
                // value holds unescaped text, so its quotes are doubled again here.
                result.Append('\'').Append(value.Replace("'", "''")).Append('\'');
            }
            // Returning NULL keeps IN( ) syntactically valid when no item survives.
            return result.Length > 0 ? result.ToString() : "NULL";
        }

        /// <summary>
        /// 스키마 목록
        /// </summary>
        public static String getSchemaList(enDBType dbType, string SID, string userCode, string userDepts)
        {
            // Selects TYPE_NO 8 rows whose DBMS_SID is SID or is listed in MTX_META_LINK as
            // linking to SID. These are joined to the user's authority rows on ENTITY_CODE and
            // kept only where AUTHORITY_NO > 0, then sorted by schema name. There is no DISTINCT,
            // so a schema name appears once for each matching object row.
            StringBuilder sql = new StringBuilder(250)
                       .Append(" SELECT  AUTH_OBJECTS.SCHEMA_NAME ")
                       .Append("       , AUTH_OBJECTS.DBMS_SID ")
                       .Append(" FROM ( ")
                       .Append("  	SELECT  A.SCHEMA_NAME ")
                       .Append("          , A.DBMS_SID ")
                       .Append("          , A.ENTITY_CODE ")
                       .Append("    FROM MTX_META_OBJECT A ")
                       .Append("    WHERE A.TYPE_NO  = 8 ")
                       .AppendFormat("       AND ( A.DBMS_SID   = '{0}' OR A.DBMS_SID IN( SELECT  DBMS_SID FROM MTX_META_LINK WHERE TO_DBMS_SID = '{0}'   )  )"
                           , SID.Replace("'", "''"))
                       .Append("   ) AUTH_OBJECTS  ")
                       .Append("   INNER JOIN(  ")
                       .Append(getMetaAuthoritySQL(dbType, userCode, userDepts))
                       .Append("  ) AUTH_SUBJECTS  ")
                       .Append("  ON AUTH_OBJECTS.ENTITY_CODE = AUTH_SUBJECTS.AUTH_OBJECT_CODE ")
                       .Append("    AND AUTH_SUBJECTS.AUTHORITY_NO > 0 ")
                       .Append("  ORDER BY AUTH_OBJECTS.SCHEMA_NAME ASC ");

            return sql.ToString();
        }

        /// <summary>
        /// Unlike getSchemaList, this matches only the exact SID, with no linked SIDs. It takes
        /// objects in the given schema or in 'PUBLIC' and also returns each object's AUTHORITY_NO.
        /// </summary>
        public static String getTableList(enDBType dbType, string SID, string schema, string userCode, string userDepts, enNodeType type)
        {
            StringBuilder sql = new StringBuilder(250)
                       .Append(" SELECT  AUTH_OBJECTS.ENTITY_CODE  ")
                       .Append("       , AUTH_OBJECTS.TYPE_NO AS TABLE_TYPE")
                       .Append("       , AUTH_OBJECTS.SCHEMA_NAME")
                       .Append("       , AUTH_OBJECTS.DBMS_SID ")
                       .Append("       , AUTH_OBJECTS.DBMS_CODE ")
                       .Append("       , AUTH_OBJECTS.ENTITY_SOURCE ")
                       .Append("       , AUTH_OBJECTS.ENTITY_LOGICALNAME AS TABLE_NAME")
                       .Append("       , AUTH_OBJECTS.ENTITY_COMMENTS AS TABLE_DESC")
                       .Append("       , AUTH_SUBJECTS.AUTHORITY_NO ")
                       .Append(" FROM ( ")
                       .Append("  	SELECT A.ENTITY_CODE  , A.TYPE_NO   , A.SCHEMA_NAME ")
                       .Append("          , A.DBMS_SID    , A.DBMS_CODE , A.ENTITY_SOURCE ")
                       .Append("          , A.ENTITY_LOGICALNAME , A.ENTITY_COMMENTS  ")
                       .Append("      FROM MTX_META_OBJECT A ")
                       .AppendFormat("       WHERE A.DBMS_SID       = '{0}' ", SID.Replace("'", "''"))
                       .AppendFormat("         AND A.SCHEMA_NAME  IN ('PUBLIC','{0}') ", schema.Replace("'", "''"));

            // An enNodeType outside these three cases adds no TYPE_NO condition, so every object
            // type in the matched schemas is returned.
            switch (type)
            {
                case enNodeType.Table: sql.Append("    AND A.TYPE_NO IN (1,6)"); break;
                case enNodeType.View: sql.Append("    AND A.TYPE_NO IN (2,5)"); break;
                case enNodeType.Synonym: sql.Append("    AND A.TYPE_NO IN (3,33)"); break;
            }
            // Closes the object subquery and applies the same authority join and AUTHORITY_NO > 0
            // filter as the other list queries.
            sql.Append("   ) AUTH_OBJECTS  ")
               .Append("   INNER JOIN(  ")
               .Append(getMetaAuthoritySQL(dbType, userCode, userDepts))
               .Append("  ) AUTH_SUBJECTS  ")
               .Append("  ON AUTH_OBJECTS.ENTITY_CODE = AUTH_SUBJECTS.AUTH_OBJECT_CODE ")
               .Append("    AND AUTH_SUBJECTS.AUTHORITY_NO > 0 ")
               .Append(" ORDER BY AUTH_OBJECTS.ENTITY_LOGICALNAME ASC ");

            return sql.ToString();
        }

        /// <summary>
        /// Searches every schema of SID and of SIDs linked to it for kw in the logical name or the
        /// comments. Only quotes in kw are escaped, so % and _ still act as LIKE wildcards. An
        /// empty kw gives '%%', which matches every non-null name or comment.
        /// </summary>
        public static String getTableFilterList(enDBType dbType, string SID, string userCode, string userDepts, string kw)
        {
            StringBuilder sql = new StringBuilder(250)
                        .Append(" SELECT AUTH_OBJECTS.SCHEMA_NAME ")
                        .Append("       , AUTH_OBJECTS.SCHEMA_NAME  AS OWNER")
                        .Append("       , AUTH_OBJECTS.ENTITY_LOGICALNAME AS TABLE_NAME")
                        .Append("       , AUTH_OBJECTS.ENTITY_COMMENTS AS TABLE_DESC")
                        .Append("       , AUTH_OBJECTS.ENTITY_CODE  ")
                        .Append("       , AUTH_OBJECTS.ENTITY_SOURCE ")
                        .Append("       , AUTH_OBJECTS.TYPE_NO AS TABLE_TYPE")
                        .Append("       , AUTH_OBJECTS.DBMS_SID ")
                        .Append("       , AUTH_OBJECTS.DBMS_CODE ")
                        .Append("       , AUTH_SUBJECTS.AUTHORITY_NO ")
                        .Append(" FROM ( ")
                        .Append("  	SELECT A.ENTITY_CODE  , A.TYPE_NO   , A.SCHEMA_NAME ")
                        .Append("          , A.DBMS_SID    , A.DBMS_CODE , A.ENTITY_SOURCE ")
                        .Append("          , A.ENTITY_LOGICALNAME , A.ENTITY_COMMENTS  ")
                        .Append("      FROM MTX_META_OBJECT A ")
                        .AppendFormat("       WHERE ( A.DBMS_SID   = '{0}' OR A.DBMS_SID IN( SELECT  DBMS_SID FROM MTX_META_LINK WHERE TO_DBMS_SID = '{0}'   )  )", SID.Replace("'", "''"))
                        .AppendFormat("         AND ( A.ENTITY_LOGICALNAME  LIKE '%{0}%' OR A.ENTITY_COMMENTS  LIKE '%{0}%' ) ", kw.Replace("'", "''"))
                        .Append("   ) AUTH_OBJECTS  ")
                        .Append("   INNER JOIN(  ")
                        .Append(getMetaAuthoritySQL(dbType, userCode, userDepts))
                        .Append("  ) AUTH_SUBJECTS  ")
                        .Append("  ON AUTH_OBJECTS.ENTITY_CODE = AUTH_SUBJECTS.AUTH_OBJECT_CODE ")
                        .Append("    AND AUTH_SUBJECTS.AUTHORITY_NO > 0 ")
                        .Append(" ORDER BY AUTH_OBJECTS.ENTITY_LOGICALNAME ASC ");

            return sql.ToString();
        }

        /// <summary>
        /// 엔터옵젝트에 속한 속성 목록
        /// </summary>
        public static String getAttributeList(string entityCode)
        {
            // Returns every attribute of one entity from MTX_META_ATTR, renamed to column-style
            // aliases and ordered by ATTR_SEQ. No authority join is applied here.
            StringBuilder sql = new StringBuilder(250)
                        .Append(" SELECT  T1.ATTR_CODE ")
                        .Append("  		, T1.ENTITY_CODE ")
                        .Append("  		, T1.ATTR_SOURCE   ")
                        .Append("  		, T1.TYPE_NO   ")
                        .Append("  		, T1.ATTR_NAME  AS COLUMN_NAME ")
                        .Append("  		, T1.ATTR_SEQ   AS POSITION ")
                        .Append("  		, T1.ATTR_KEY_YESNO   ")
                        .Append("  		, T1.ATTR_KEY_SEQ   ")
                        .Append("  		, T1.ATTR_TYPE   AS DATA_TYPE ")
                        .Append("  		, T1.ATTR_LENGTH  AS DATA_LENGTH  ")
                        .Append("  		, T1.ATTR_PRECISION  AS DATA_PRECISION ")
                        .Append("  		, T1.ATTR_SCALE  AS DATA_SCALE ")
                        .Append("  		, T1.ATTR_ISNULL   ")
                        .Append("  		, T1.ATTR_COMMENTS  AS COLUMN_DESC 		  ")
                        .Append("  FROM  MTX_META_ATTR T1  ")
                        .AppendFormat("  WHERE T1.ENTITY_CODE =   '{0}'   ", entityCode.Replace("'", "''"))
                        .Append(" ORDER BY  T1.ATTR_SEQ ASC ");

            return sql.ToString();
        }

        /// <summary>
        /// 관계도 목록
        /// </summary>
        public static String getMetaLinkSQL()
        {
            // Takes no parameters and returns all link rows whose source DBMS_SID and SCHEMA_NAME
            // match a TYPE_NO 8 row in MTX_META_OBJECT. Because this is an inner join, a link row
            // is repeated once for each matching object row.
            StringBuilder sql = new StringBuilder(250)
                        .Append(" SELECT   T1.DBMS_SID    ")
                        .Append("  		, T1.SCHEMA_NAME    ")
                        .Append("  		, T1.OWNER_NAME   ")
                        .Append("  		, T1.TO_DBMS_SID    ")
                        .Append("  		, T1.TO_SCHEMA_NAME  ")
                        .Append("  		, T1.TO_OWNER_NAME   ")
                        .Append("  FROM MTX_META_LINK T1   ")
                        .Append("  INNER JOIN MTX_META_OBJECT T2   ")
                        .Append("            ON T1.DBMS_SID = T2.DBMS_SID   ")
                        .Append(" 		   	AND  T1.SCHEMA_NAME = T2.SCHEMA_NAME   ")
                        .Append(" 			AND T2.TYPE_NO = 8  ");

            return sql.ToString();
        }

    }
}
