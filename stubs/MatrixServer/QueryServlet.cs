// Stand-in for the MATRIX server (not in the repository): the query servlet (Webquery.maf, DataSet.maf,
// Agentquery.maf, ...). It runs the posted SQL, cancels a running request, and answers the agent's
// schema, table (by a search word too), column and key lists from MariaDB's information_schema, and runs the SQL loader files (#024/#025).
using System;
using System.Data;
using System.IO;
using System.Linq;

namespace MatrixServer
{
    public class QueryServlet
    {
        readonly MafServer server;

        public QueryServlet(MafServer server)
        {
            this.server = server;
        }

        Repository Repository { get { return server.Repository; } }

        /// <summary>
        /// A post whose SID names a service goes to it; otherwise sqlText (a statement, with the values
        /// of its ? markers each after "&lt;@t@&gt;") runs on the connection code,
        /// as DML (ExecuteDML=1, reply "&lt;@s@&gt;count") or as a query (reply: schema and rows), paged by
        /// paging=page|size or cut at MaxRecord. A failure is answered with the error marker.
        /// </summary>
        public void Run(MafRequest request)
        {
            string[] sids = request.Form.GetValues("SID") ?? new string[0];
            string sid = sids.FirstOrDefault(s => server.Services.ContainsKey(s));
            if (sid != null)
            {
                server.Services[sid](request);
                return;
            }

            string sql = request.Decrypt("sqlText");
            string connection = request["Connection"];
            server.Logs.WriteSql(connection, sql);
            if (request["ExecuteDML"] == "1")
            {
                request.Blocks.WriteBlock("<@s@>" + Repository.ExecuteText(connection, sql));
                return;
            }

            long skip = 0, max = 0;
            long.TryParse(request["MaxRecord"], out max);
            string paging = request["paging"];
            if (!string.IsNullOrEmpty(paging))
            {
                string[] pageSize = paging.Split('|');
                max = long.Parse(pageSize[1]);
                skip = Math.Max(0, long.Parse(pageSize[0]) - 1) * max;
            }
            object[] values;
            sql = Repository.Statement(sql ?? "", out values);
            request.Blocks.WriteTable(Repository.Query(connection, sql, request["hashcode"], skip, max, values));
        }

        /// <summary>SID=#009 comes with the post of the request to stop.</summary>
        public void Cancel(MafRequest request)
        {
            Repository.Cancel(request["hashcode"]);
            request.Write("<@s@>0");
        }

        /// <summary>#M02 (S001): the databases of the connection's server.</summary>
        public void SchemaList(MafRequest request)
        {
            Reply(request, @"SELECT SCHEMA_NAME FROM information_schema.SCHEMATA
                             WHERE SCHEMA_NAME NOT IN ('information_schema', 'mysql', 'performance_schema', 'sys') ORDER BY SCHEMA_NAME");
        }

        /// <summary>
        /// #M03 (S010, S030): tables of the schema in ojcode (all when empty or %), filtered by sqlparam TABLE_TYPE:TABLE|VIEW
        /// and by its search word TABLE_NAME: (S030's; names holding it in any case, e.g. "ord" or "%ORD%"; all when empty).
        /// </summary>
        public void TableList(MafRequest request)
        {
            string type = Param(request, "TABLE_TYPE");
            Reply(request, @"SELECT TABLE_SCHEMA AS SCHEMA_NAME, TABLE_SCHEMA AS OWNER, TABLE_NAME, TABLE_COMMENT AS TABLE_DESC,
                                    CASE TABLE_TYPE WHEN 'VIEW' THEN 'VIEW' ELSE 'TABLE' END AS TABLE_TYPE
                             FROM information_schema.TABLES
                             WHERE TABLE_SCHEMA LIKE ? AND (CASE TABLE_TYPE WHEN 'VIEW' THEN 'VIEW' ELSE 'TABLE' END) LIKE ?
                                   AND UPPER(TABLE_NAME) LIKE UPPER(?)
                             ORDER BY TABLE_SCHEMA, TABLE_NAME",
                  Pattern(request["ojcode"]), Pattern(type), "%" + Param(request, "TABLE_NAME") + "%");
        }

        /// <summary>#M09 (S020): the columns of table ojcode in schema sqlparam OWNER:.</summary>
        public void ColumnList(MafRequest request)
        {
            Reply(request, @"SELECT TABLE_SCHEMA AS OWNER, TABLE_NAME, COLUMN_NAME, COLUMN_COMMENT AS COLUMN_DESC, ORDINAL_POSITION AS POSITION,
                                    UPPER(DATA_TYPE) AS DATA_TYPE, COLUMN_TYPE AS DATA_TYPE_DESC, CHARACTER_MAXIMUM_LENGTH AS DATA_LENGTH,
                                    NUMERIC_PRECISION AS DATA_PRECISION, NUMERIC_SCALE AS DATA_SCALE,
                                    CASE IS_NULLABLE WHEN 'YES' THEN 'Y' ELSE 'N' END AS NULLABLE,
                                    CASE COLUMN_KEY WHEN 'PRI' THEN 'Y' ELSE 'N' END AS ATTR_KEY_YESNO
                             FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = ? AND TABLE_NAME = ? ORDER BY ORDINAL_POSITION",
                  Param(request, "OWNER"), request["ojcode"]);
        }

        /// <summary>#M05 (S022): the primary key columns of table ojcode in schema sqlparam OWNER:, with their key position (PK_POSITION, which the clients read as POSITION).</summary>
        public void KeyList(MafRequest request)
        {
            Reply(request, @"SELECT TABLE_SCHEMA AS OWNER, TABLE_NAME, COLUMN_NAME, ORDINAL_POSITION AS PK_POSITION, ORDINAL_POSITION AS POSITION
                             FROM information_schema.KEY_COLUMN_USAGE
                             WHERE CONSTRAINT_NAME = 'PRIMARY' AND TABLE_SCHEMA = ? AND TABLE_NAME = ? ORDER BY ORDINAL_POSITION",
                  Param(request, "OWNER"), request["ojcode"]);
        }

        /// <summary>#024: appends the statements in sqlText to the SQL loader file attr3 (under the file folder).</summary>
        public void SqlLoaderAppend(MafRequest request)
        {
            string path = Path.Combine(server.FilePath, request["attr3"]);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.AppendAllText(path, request.Decrypt("sqlText") ?? "");
            request.Blocks.WriteBlock("<@s@>0");
        }

        /// <summary>#025: runs the statements of the SQL loader file attr3 on the connection in one transaction, then drops the file.</summary>
        public void SqlLoaderRun(MafRequest request)
        {
            string path = Path.Combine(server.FilePath, request["attr3"]);
            int count = File.Exists(path) ? Repository.ExecuteText(request["Connection"], File.ReadAllText(path)) : 0;
            File.Delete(path);
            request.Blocks.WriteBlock("<@s@>" + count);
        }

        void Reply(MafRequest request, string sql, params object[] values)
        {
            request.Blocks.WriteTable(Repository.Query(request["Connection"], sql, values));
        }

        /// <summary>The value of KEY in sqlparam=KEY:value[;KEY:value...].</summary>
        static string Param(MafRequest request, string key)
        {
            string param = (request["sqlparam"] ?? "").Split(';').FirstOrDefault(p => p.StartsWith(key + ":"));
            return param != null ? param.Substring(key.Length + 1) : "";
        }

        static string Pattern(string value)
        {
            return string.IsNullOrEmpty(value) ? "%" : value;
        }
    }
}
