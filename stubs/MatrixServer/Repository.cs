// Stand-in for the MATRIX server (not in the repository): runs the clients' SQL on MariaDB. The
// connection code MTXRPTY is the repository database; any other code is a row of MTX_DBMS whose
// DBMS_SID names a database on the same MariaDB server.
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Linq;
using MySqlConnector;

namespace MatrixServer
{
    public class Repository
    {
        public const string RPTY_CONN = "MTXRPTY";

        readonly string connectionString;

        /// <summary>Commands running, by the hashcode of the request that started them, so a cancel can stop them.</summary>
        readonly ConcurrentDictionary<string, MySqlCommand> running = new ConcurrentDictionary<string, MySqlCommand>();

        public Repository(string connectionString)
        {
            var builder = new MySqlConnectionStringBuilder(connectionString);
            builder.TreatTinyAsBoolean = false;
            builder.AllowUserVariables = true;
            this.connectionString = builder.ConnectionString;
        }

        public MySqlConnection Open(string connectionCode)
        {
            var builder = new MySqlConnectionStringBuilder(connectionString);
            if (!string.IsNullOrEmpty(connectionCode) && connectionCode != RPTY_CONN)
            {
                DataTable dbms = Query(RPTY_CONN, "SELECT DBMS_SID FROM MTX_DBMS WHERE DBMS_CODE = ?", connectionCode);
                if (dbms.Rows.Count == 0) throw new Exception("Unknown connection code " + connectionCode);
                builder.Database = dbms.Rows[0][0].ToString();
            }
            var connection = new MySqlConnection(builder.ConnectionString);
            connection.Open();
            return connection;
        }

        public DataTable Query(string connectionCode, string sql, params object[] values)
        {
            return Query(connectionCode, sql, null, 0, 0, values);
        }

        /// <summary>
        /// Reads at most max rows (0: all) after skipping skip rows. Each column's Caption keeps the
        /// database type name, so a DATE column can be told from a DATETIME one; its "name" property
        /// keeps the name the database gave, repeats included, and "size" the column size.
        /// </summary>
        public DataTable Query(string connectionCode, string sql, string hashcode, long skip, long max, params object[] values)
        {
            using (MySqlConnection connection = Open(connectionCode))
            using (MySqlCommand command = Command(connection, sql, values))
            {
                if (!string.IsNullOrEmpty(hashcode)) running[hashcode] = command;
                try
                {
                    using (MySqlDataReader reader = command.ExecuteReader())
                    {
                        var table = new DataTable("MATRIX_TABLE");
                        DataTable schema = reader.GetSchemaTable();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            DataColumn col = table.Columns.Add(Unique(table, reader.GetName(i)), reader.GetFieldType(i));
                            col.Caption = reader.GetDataTypeName(i);
                            col.ExtendedProperties["name"] = reader.GetName(i);
                            col.ExtendedProperties["size"] = schema.Rows[i]["ColumnSize"] is DBNull ? 0 : schema.Rows[i]["ColumnSize"];
                        }
                        for (long n = 0; reader.Read() && (max <= 0 || n < skip + max); n++)
                        {
                            if (n < skip) continue;
                            var row = new object[reader.FieldCount];
                            reader.GetValues(row);
                            table.Rows.Add(row);
                        }
                        return table;
                    }
                }
                finally
                {
                    MySqlCommand ignored;
                    if (!string.IsNullOrEmpty(hashcode)) running.TryRemove(hashcode, out ignored);
                }
            }
        }

        /// <summary>
        /// The client's DML text: statements separated by "&lt;@r@&gt;", each of which may carry values for its
        /// ? markers after "&lt;@t@&gt;" separators. All run in one transaction; the result is the number of
        /// rows changed.
        /// </summary>
        public int ExecuteText(string connectionCode, string sqlText)
        {
            int count = 0;
            using (MySqlConnection connection = Open(connectionCode))
            using (MySqlTransaction transaction = connection.BeginTransaction())
            {
                foreach (string statement in sqlText.Split(new[] { "<@r@>" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    object[] values;
                    string sql = Statement(statement, out values);
                    if (string.IsNullOrWhiteSpace(sql)) continue;
                    using (MySqlCommand command = Command(connection, sql, values))
                    {
                        command.Transaction = transaction;
                        count += command.ExecuteNonQuery();
                    }
                }
                transaction.Commit();
            }
            return count;
        }

        /// <summary>A statement as the client sends it: its text, then the values of its ? markers, each after "&lt;@t@&gt;".</summary>
        public static string Statement(string statement, out object[] values)
        {
            string[] parts = statement.Split(new[] { "<@t@>" }, StringSplitOptions.None);
            values = parts.Skip(1).ToArray();
            return parts[0];
        }

        public int Execute(string connectionCode, string sql, params object[] values)
        {
            using (MySqlConnection connection = Open(connectionCode))
            using (MySqlCommand command = Command(connection, sql, values))
                return command.ExecuteNonQuery();
        }

        public bool Cancel(string hashcode)
        {
            MySqlCommand command;
            if (string.IsNullOrEmpty(hashcode) || !running.TryGetValue(hashcode, out command)) return false;
            command.Cancel();
            return true;
        }

        static MySqlCommand Command(MySqlConnection connection, string sql, object[] values)
        {
            var command = new MySqlCommand(sql, connection);
            foreach (object value in values) command.Parameters.Add(new MySqlParameter { Value = value ?? DBNull.Value });
            return command;
        }

        static string Unique(DataTable table, string name)
        {
            string result = name;
            for (int i = 1; table.Columns.Contains(result); i++) result = name + "_" + i;
            return result;
        }
    }
}
