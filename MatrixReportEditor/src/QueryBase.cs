/*
 * Builds SQL text, as plain strings, for listing the schemas, entities, attributes and connections
 * that a user may see, along with two helpers that encode and decode values. Most list methods
 * wrap a query over the MTX_ metadata tables in an inner join with an authority subquery from
 * getMetaAuthoritySQL or getAuthoritySQL. That join keeps only objects whose highest grant number
 * is above zero. The authority subqueries merge grants made to the user directly, to the user's
 * groups and to the user's departments. Their inputs are quoted first by getStringParamValue and
 * getDeptParam. QueryFactory hands out QueryBase instances and wraps MTXEncoder calls.
 */
using System;
using System.Text;

using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;


namespace MatrixReportEditor
{ 
    /// <summary>
    /// Holds no state, so each method only turns its arguments into a SQL string. The virtual
    /// methods let a subclass replace individual queries.
    /// </summary>
    internal class QueryBase
    { 
        /// <summary>
        /// Turns a comma-separated department list into a quoted SQL IN list. For example, "'A01',
        /// B'02 ,, 'X''Y'" becomes 'A01','B''02','X''Y'. Null or empty input is returned unchanged.
        /// Input made only of blank entries gives "", which makes the authority queries skip the
        /// department branch.
        /// </summary>
        protected string getDeptParam(string userDepts)
        {
            if (string.IsNullOrEmpty(userDepts))
                return userDepts;

            StringBuilder depts = new StringBuilder();
            foreach (string item in userDepts.Split(','))
            {
                string dept = item.Trim();
                // An entry that is already wrapped in quotes is unwrapped and its doubled quotes
                // collapsed. This keeps pre-quoted input from being quoted twice when it is
                // escaped again below. A lone "'" has length 1, so it skips this step and ends up
                // as ''''.
                if (dept.Length >= 2 && dept.StartsWith("'") && dept.EndsWith("'"))
                    dept = dept.Substring(1, dept.Length - 2).Replace("''", "'");
                // Skips entries that are empty after trimming or unwrapping, so ",," or "''" add
                // nothing to the list.
                if (dept.Length == 0)
                    continue;
                // The comma is added before every entry except the first, so the list never has a
                // leading or trailing comma.
                if (depts.Length > 0)
                    depts.Append(",");
                depts.Append("'").Append(getStringParamValue(dept)).Append("'");
            }
            return depts.ToString();
        }

        /// <summary>
        /// Escapes a value for a single-quoted SQL literal by doubling each quote, so O'Neil
        /// becomes O''Neil. Null and empty values come back as they are.
        /// </summary>
        protected string getStringParamValue(string paramValue)
        {
            return !string.IsNullOrEmpty(paramValue) ? paramValue.Replace("'", "''") : paramValue;
        }

        #region [ MultiEntity ]

        #region [ Authority ]

        /// <summary>
        /// Returns one row per AUTH_OBJECT_CODE from MTX_META_AUTHORITY, with the largest
        /// AUTHORITY_NO across all matching grants. For example, a group grant of 1 and a user
        /// grant of 0 give 1, which passes the "&gt; 0" filter in the callers. A null userCode is
        /// formatted as an empty string inside the quotes.
        /// </summary>
        protected virtual string getMetaAuthoritySQL(string userCode, string userDepts)
        {

            userCode = getStringParamValue(userCode);
            string deptCodeS = getDeptParam(userDepts);
             
            //========================[ Query ]======================== 
            StringBuilder Query = new StringBuilder(250);
            Query.Append(" 		SELECT    AUTH.AUTH_OBJECT_CODE  	 ");
            Query.Append(" 				, MAX(AUTH.AUTHORITY_NO) AUTHORITY_NO  ");
            Query.Append(" 		FROM ( 	 ");
            Query.Append(" 				SELECT * FROM MTX_META_AUTHORITY ");
            // G0 rows match through group membership: any group that MTX_GROUP_LINK links to this
            // user code.
            Query.Append(" 				WHERE SUBJECT_CODE ='G0'   ");
            Query.Append(" 				AND AUTH_SUBJECT_CODE IN (   ");
            Query.Append(" 											SELECT A.GROUP_CODE   ");
            Query.Append(" 											FROM MTX_GROUP A   ");
            Query.Append(" 											INNER JOIN MTX_GROUP_LINK B   ");
            Query.Append(" 											ON A.GROUP_CODE = B.GROUP_CODE  ");
            Query.AppendFormat(" 									    AND B.USER_CODE = '{0}' )  ", userCode);
            // UNION ALL keeps duplicate rows. That is harmless here because the outer GROUP BY
            // with MAX collapses them.
            Query.Append(" 				UNION ALL   ");
            Query.Append(" 				SELECT * FROM MTX_META_AUTHORITY   ");
            Query.Append(" 				WHERE SUBJECT_CODE ='U0'  ");
            Query.AppendFormat("            AND AUTH_SUBJECT_CODE  = '{0}'   ", userCode);
            
            // The O0 branch is added only when getDeptParam produced a non-empty list, since "IN (
            // )" would be invalid SQL.
            if (!string.IsNullOrEmpty(deptCodeS))
            {
                Query.Append(" 				UNION ALL ");
                Query.Append(" 				SELECT * FROM MTX_META_AUTHORITY ");
                Query.Append(" 				WHERE SUBJECT_CODE = 'O0'  ");
                Query.AppendFormat(" 	          AND AUTH_SUBJECT_CODE IN( {0} )   ", deptCodeS);
            }
            
            Query.Append(" 				) AUTH  ");
            Query.Append(" 		GROUP BY AUTH.AUTH_OBJECT_CODE  ");

            return Query.ToString();

        }

        /// <summary>
        /// Same structure as getMetaAuthoritySQL, but it reads MTX_AUTHORITY instead of
        /// MTX_META_AUTHORITY. getConnectionList uses it to filter connections.
        /// </summary>
        protected virtual string getAuthoritySQL(string userCode, string userDepts)
        {

            userCode = getStringParamValue(userCode);
            string deptCodeS = getDeptParam(userDepts);
             
            //========================[ Query ]======================== 
            StringBuilder Query = new StringBuilder(250);
            Query.Append(" 		SELECT    AUTH.AUTH_OBJECT_CODE  	 ");
            Query.Append(" 				, MAX(AUTH.AUTHORITY_NO) AUTHORITY_NO  ");
            Query.Append(" 		FROM ( 	 ");
            Query.Append(" 				SELECT * FROM MTX_AUTHORITY ");
            Query.Append(" 				WHERE SUBJECT_CODE ='G0'   ");
            Query.Append(" 				AND AUTH_SUBJECT_CODE IN (   ");
            Query.Append(" 											SELECT A.GROUP_CODE   ");
            Query.Append(" 											FROM MTX_GROUP A   ");
            Query.Append(" 											INNER JOIN MTX_GROUP_LINK B   ");
            Query.Append(" 											ON A.GROUP_CODE = B.GROUP_CODE  ");
            Query.AppendFormat(" 									    AND B.USER_CODE = '{0}' )  ", userCode);
            Query.Append(" 				UNION ALL   ");
            Query.Append(" 				SELECT * FROM MTX_AUTHORITY   ");
            Query.Append(" 				WHERE SUBJECT_CODE ='U0'  ");
            Query.AppendFormat("            AND AUTH_SUBJECT_CODE  = '{0}'   ", userCode);
            
            if (!string.IsNullOrEmpty(deptCodeS))
            {
                Query.Append(" 				UNION ALL ");
                Query.Append(" 				SELECT * FROM MTX_AUTHORITY ");
                Query.Append(" 				WHERE SUBJECT_CODE = 'O0'  ");
                Query.AppendFormat(" 	          AND AUTH_SUBJECT_CODE IN( {0} )   ", deptCodeS);
            }
            
            Query.Append(" 				) AUTH  ");
            Query.Append(" 		GROUP BY AUTH.AUTH_OBJECT_CODE  ");

            return Query.ToString();

        }

        #endregion

        /// <summary>
        /// Lists objects with TYPE_NO 8 for one DBMS_SID that the user may access. SID must not be
        /// null, because Replace is called on it directly.
        /// </summary>
        public virtual string getSchemaList(string SID, string userCode, string userDepts)
        {
            //========================[ Query ]======================== 

            StringBuilder Query = new StringBuilder(250);
            Query.Append(" SELECT  AUTH_OBJECTS.ENTITY_CODE  , AUTH_OBJECTS.TYPE_NO   ");
            Query.Append("       , AUTH_OBJECTS.SCHEMA_NAME  , AUTH_OBJECTS.DBMS_SID ");
            Query.Append("       , AUTH_OBJECTS.DBMS_CODE    , AUTH_OBJECTS.ENTITY_SOURCE ");
            Query.Append("       , AUTH_OBJECTS.P_ENTITY_CODE ");
            Query.Append("       , AUTH_OBJECTS.ENTITY_LOGICALNAME , AUTH_OBJECTS.ENTITY_COMMENTS ");
            Query.Append(" FROM ( ");
            Query.Append("  	SELECT A.ENTITY_CODE  , A.TYPE_NO   , A.SCHEMA_NAME ");
            Query.Append("          , A.DBMS_SID    , A.DBMS_CODE , A.ENTITY_SOURCE ");
            Query.Append("          , B.P_ENTITY_CODE    ");
            Query.Append("          , A.ENTITY_LOGICALNAME , A.ENTITY_COMMENTS  ");
            Query.Append("      FROM MTX_META_OBJECT A ");
            Query.Append("      INNER JOIN MTX_META_RELATION B ON B.ENTITY_CODE = A.ENTITY_CODE ");
            
            // These filters sit in the INNER JOIN's ON clause rather than a WHERE. For an inner
            // join, rows that fail them are dropped just the same.
            Query.AppendFormat("       AND A.DBMS_SID       = '{0}' ", SID.Replace("'", "''"));

            Query.Append("             AND A.TYPE_NO        = 8 ");
            Query.Append("   ) AUTH_OBJECTS  ");

            Query.Append("   INNER JOIN(  ");
            // The authority query is embedded as a derived table named AUTH_SUBJECTS. Its
            // AUTH_OBJECT_CODE is matched against ENTITY_CODE.
            Query.Append(getMetaAuthoritySQL(userCode, userDepts));
            Query.Append("  ) AUTH_SUBJECTS  ");
            Query.Append("  ON AUTH_OBJECTS.ENTITY_CODE = AUTH_SUBJECTS.AUTH_OBJECT_CODE ");

            // Objects whose best grant across user, groups and departments is zero or less are
            // removed here.
            Query.Append("    AND AUTH_SUBJECTS.AUTHORITY_NO > 0 ");

            return Query.ToString();
        }

        /// <summary>
        /// Lists the child entities of parentEntity within one SID and schema that the user may
        /// access. SID, schema and parentEntity must all be non-null.
        /// </summary>
        public virtual string getEntityList(string SID, string schema, string parentEntity, string userCode, string userDepts)
        {
            //========================[ Query ]======================== 

            StringBuilder Query = new StringBuilder(250);
            Query.Append(" SELECT  AUTH_OBJECTS.ENTITY_CODE  , AUTH_OBJECTS.TYPE_NO   ");
            Query.Append("       , AUTH_OBJECTS.SCHEMA_NAME  , AUTH_OBJECTS.DBMS_SID ");
            Query.Append("       , AUTH_OBJECTS.DBMS_CODE    , AUTH_OBJECTS.ENTITY_SOURCE ");
            Query.Append("       , AUTH_OBJECTS.P_ENTITY_CODE ");
            Query.Append("       , AUTH_OBJECTS.ENTITY_LOGICALNAME , AUTH_OBJECTS.ENTITY_COMMENTS ");
            Query.Append(" FROM ( ");
            Query.Append("  	SELECT A.ENTITY_CODE  , A.TYPE_NO   , A.SCHEMA_NAME ");
            Query.Append("          , A.DBMS_SID    , A.DBMS_CODE , A.ENTITY_SOURCE ");
            Query.Append("          , B.P_ENTITY_CODE    ");
            Query.Append("          , A.ENTITY_LOGICALNAME , A.ENTITY_COMMENTS  ");
            Query.Append("      FROM MTX_META_OBJECT A ");
            Query.Append("      INNER JOIN MTX_META_RELATION B ON B.ENTITY_CODE = A.ENTITY_CODE ");
             
             
            // Each string filter doubles single quotes before the value is placed inside the
            // literal.
            Query.AppendFormat("       AND A.DBMS_SID       = '{0}' ", SID.Replace("'", "''"));
            Query.AppendFormat("       AND A.SCHEMA_NAME    = '{0}' ", schema.Replace("'", "''"));
            Query.AppendFormat("       AND B.P_ENTITY_CODE  = '{0}' ", parentEntity.Replace("'", "''"));


            // TYPE_NO 6 rows are excluded after the join conditions have matched the SID, schema
            // and parent.
            Query.Append("    WHERE A.TYPE_NO  <>  6 ");
            Query.Append("   ) AUTH_OBJECTS  ");

            Query.Append("   INNER JOIN(  ");
            Query.Append(getMetaAuthoritySQL(userCode, userDepts));
            Query.Append("  ) AUTH_SUBJECTS  ");
            Query.Append("  ON AUTH_OBJECTS.ENTITY_CODE = AUTH_SUBJECTS.AUTH_OBJECT_CODE ");

            Query.Append("    AND AUTH_SUBJECTS.AUTHORITY_NO > 0 ");

            return Query.ToString();
        }

        /// <summary>
        /// Searches entities of TYPE_NO 1, 2, 3 or 33 in one SID whose source, logical name or
        /// comments contain the keyword, restricted to those the user may access.
        /// </summary>
        public virtual string getEntitySearchList(string SID, string keyword, string userCode, string userDepts)
        {
            //========================[ Query ]======================== 

            StringBuilder Query = new StringBuilder(250);
            Query.Append(" SELECT  AUTH_OBJECTS.ENTITY_CODE  , AUTH_OBJECTS.TYPE_NO   ");
            Query.Append("       , AUTH_OBJECTS.SCHEMA_NAME  , AUTH_OBJECTS.DBMS_SID ");
            Query.Append("       , AUTH_OBJECTS.DBMS_CODE    , AUTH_OBJECTS.ENTITY_SOURCE ");
            Query.Append("       , AUTH_OBJECTS.P_ENTITY_CODE ");
            Query.Append("       , AUTH_OBJECTS.ENTITY_LOGICALNAME , AUTH_OBJECTS.ENTITY_COMMENTS ");
            Query.Append(" FROM ( ");
            Query.Append("  	SELECT A.ENTITY_CODE  , A.TYPE_NO   , A.SCHEMA_NAME ");
            Query.Append("          , A.DBMS_SID    , A.DBMS_CODE , A.ENTITY_SOURCE ");
            Query.Append("          , B.P_ENTITY_CODE    ");
            Query.Append("          , A.ENTITY_LOGICALNAME , A.ENTITY_COMMENTS  ");
            Query.Append("      FROM MTX_META_OBJECT A ");
            Query.Append("      INNER JOIN MTX_META_RELATION B ON B.ENTITY_CODE = A.ENTITY_CODE ");
             
             
            Query.AppendFormat("       AND A.DBMS_SID       = '{0}' ", SID.Replace("'", "''"));

            Query.Append("             AND A.TYPE_NO       IN (1, 2, 3, 33) ");
            // Only quotes are escaped, so % or _ inside the keyword keep their LIKE meaning. An
            // empty keyword yields '%%', which matches every non-null value in the three columns.
            Query.AppendFormat("       AND ( A.ENTITY_SOURCE  LIKE '%{0}%' OR  A.ENTITY_LOGICALNAME  LIKE '%{0}%'  OR  A.ENTITY_COMMENTS  LIKE '%{0}%' )  ", keyword.Replace("'", "''"));
             
          
            Query.Append("   ) AUTH_OBJECTS  ");

            Query.Append("   INNER JOIN(  ");
            Query.Append(getMetaAuthoritySQL(userCode, userDepts));
            Query.Append("  ) AUTH_SUBJECTS  ");
            Query.Append("  ON AUTH_OBJECTS.ENTITY_CODE = AUTH_SUBJECTS.AUTH_OBJECT_CODE ");

            Query.Append("    AND AUTH_SUBJECTS.AUTHORITY_NO > 0 ");

            return Query.ToString();
        }

        /// <summary>
        /// Lists rows from MTX_DBMS whose DBMS_CODE has a positive grant for the user, so
        /// connections are filtered by the same user/group/department grant merge.
        /// </summary>
        public virtual string getConnectionList( string userCode, string userDepts)
        {
            //========================[ Query ]======================== 

            StringBuilder Query = new StringBuilder(250);
            Query.Append(" SELECT  AUTH_OBJECTS.DBMS_CODE  , AUTH_OBJECTS.DBMS_ALIAS_NAME   ");
            Query.Append("       , AUTH_OBJECTS.DBMS_SID   , AUTH_OBJECTS.PRODUCT_NO        ");
            Query.Append("       , AUTH_OBJECTS.DBMS_OID   , AUTH_OBJECTS.DBMS_DESC         ");
            Query.Append(" FROM ( ");
            Query.Append("  	  SELECT DBMS_CODE , DBMS_ALIAS_NAME , DBMS_SID,    PRODUCT_NO , DBMS_OID, DBMS_DESC   FROM MTX_DBMS ");
            Query.Append("   ) AUTH_OBJECTS  ");

            Query.Append("   INNER JOIN(  ");
            // Uses getAuthoritySQL, which reads MTX_AUTHORITY, rather than the metadata authority
            // table used by the entity queries.
            Query.Append(getAuthoritySQL(userCode, userDepts));
            Query.Append("  ) AUTH_SUBJECTS  ");
            Query.Append("  ON AUTH_OBJECTS.DBMS_CODE = AUTH_SUBJECTS.AUTH_OBJECT_CODE ");

            Query.Append("    AND AUTH_SUBJECTS.AUTHORITY_NO > 0 ");

            return Query.ToString();
        }

        /// <summary>
        /// Returns every attribute of one entity, ordered by ATTR_SEQ. There is no authority join,
        /// so the result depends only on the entity. entity must not be null.
        /// </summary>
        public virtual string getAttributeList(string entity, string userCode, string userDepts)
        {
            //========================[ Query ]======================== 
            StringBuilder Query = new StringBuilder(250);
            Query.Append(" SELECT  ATTR_CODE       , ENTITY_CODE     , ATTR_SOURCE   ");
            Query.Append("       , TYPE_NO         , ATTR_NAME       , ATTR_SEQ   ");
            Query.Append("       , ATTR_KEY_SEQ    , ATTR_KEY_YESNO   ");
            Query.Append("       , ATTR_TYPE       , ATTR_LENGTH     ");
            Query.Append("       , ATTR_PRECISION  , ATTR_SCALE   ");
            Query.Append("       , ATTR_COMMENTS   , ATTR_ISNULL");
            Query.Append(" FROM MTX_META_ATTR    ");
            
            // An exact match on ENTITY_CODE after the quotes in entity are doubled.
            Query.AppendFormat(" WHERE ENTITY_CODE =  '{0}'   ", entity.Replace("'", "''"));

            


            Query.Append(" ORDER BY  ATTR_SEQ ASC ");

            return Query.ToString();

        }


        /// <summary>
        /// Same columns and ordering as getAttributeList, but ENTITY_CODE is compared with LIKE.
        /// </summary>
        public virtual string getAttributeSearchList(string entity, string userCode, string userDepts)
        {
            //========================[ Query ]======================== 
            StringBuilder Query = new StringBuilder(250);
            Query.Append(" SELECT  ATTR_CODE       , ENTITY_CODE     , ATTR_SOURCE   ");
            Query.Append("       , TYPE_NO         , ATTR_NAME       , ATTR_SEQ   ");
            Query.Append("       , ATTR_KEY_SEQ    , ATTR_KEY_YESNO   ");
            Query.Append("       , ATTR_TYPE       , ATTR_LENGTH     ");
            Query.Append("       , ATTR_PRECISION  , ATTR_SCALE   ");
            Query.Append("       , ATTR_COMMENTS   , ATTR_ISNULL");
            Query.Append(" FROM MTX_META_ATTR    ");
            
            // No wildcards are added here, so the caller supplies any % or _. Without them the
            // LIKE behaves like an equality test.
            Query.AppendFormat(" WHERE ENTITY_CODE LIKE  '{0}'   ", entity.Replace("'", "''"));

            


            Query.Append(" ORDER BY  ATTR_SEQ ASC ");

            return Query.ToString();

        }

        #endregion
    }
    
    /// <summary>
    /// Static entry point that creates query builders and wraps MTXEncoder calls with
    /// enEncodeType.Base64.
    /// </summary>
    internal static class QueryFactory
    {
        public const string REPOSITORY_NAME = "MTXRPTY";

        /// <summary>
        /// Each call returns a new QueryBase, whatever the dbType value.
        /// </summary>
        public static QueryBase Create(enDBType dbType)
        {
            return new QueryBase();
        }

        /// <summary>
        /// Passes value to MTXEncoder.Decrypt with the Base64 encode type and trims surrounding
        /// whitespace from the result.
        /// </summary>
        public static string getDecrypt(string value)
        {
            return MTXEncoder.Decrypt(enEncodeType.Base64, value).Trim();
        }

        /// <summary>
        /// Counterpart of getDecrypt. It passes value to MTXEncoder.Encrypt with the Base64 encode
        /// type and trims the result.
        /// </summary>
        public static string getEncrypt(string value)
        {
            return MTXEncoder.Encrypt(enEncodeType.Base64, value).Trim();
        }
    }


  
   
    
}
