using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Runtime.InteropServices;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;

namespace MatrixReportEditor
{
    /// <summary>
    /// Reads the connection list and the repository's metadata (schemas, tables, columns) through the
    /// server at ConnectionOption.ServiceURL. Each request runs asynchronously; its result comes back
    /// through OnExecuteComplete with the tag the caller passed.
    /// </summary>
    [ComVisible(false)]
    public class DataLoader : Component
    {
        private DataSourceBase mConnection;
        /// <summary>The MTX_DBMS row of each connection code the user may use.</summary>
        private readonly Dictionary<string, DataRow> mConnections = new Dictionary<string, DataRow>();

        public ConnectionOptionInfo ConnectionOption { get; set; }

        /// <summary>Whether the connection list has come back from the server.</summary>
        public bool LoadedConnectionList { get; private set; }

        public event EventHandler<OnExecuteCompleteEventArgs> OnExecuteComplete;

        private DataSourceBase Connection
        {
            get
            {
                if (mConnection == null)
                {
                    mConnection = DataSourceFactory.getConnection(ConnectionOption.ServiceURL);
                    mConnection.UserCode = ConnectionOption.UserCode;
                    mConnection.ExecuteCompleted += mConnection_ExecuteCompleted;
                    mConnection.Open(ConnectionOption.ServiceURL);
                }
                return mConnection;
            }
        }

        private string UserCode { get { return ConnectionOption.UserCode ?? ""; } }
        private string UserDepts { get { return ConnectionOption.UserDeptPathInfo ?? ""; } }
        private QueryBase Query { get { return QueryFactory.Create(ConnectionOption.RepositoryDbType); } }

        private void Execute(string sql, enExecuteType type, object tag)
        {
            Connection.Execute(QueryFactory.REPOSITORY_NAME, sql, new OnExecuteCompleteEventArgs(type, tag), 0, enCacheOption.caNone, ConnectionOption.RepositoryDbType);
        }

        private void mConnection_ExecuteCompleted(object sender, RequestArgs e)
        {
            OnExecuteCompleteEventArgs args = e.Tag as OnExecuteCompleteEventArgs;
            if (args == null) return;
            args.Success = e.Status == null || e.Status.Code == enErrorCode.errNone;
            if (args.Success) args.DataTable = e.DataTable;
            else args.ErrorMessage = e.Status.ErrorMessage;

            if (args.ExecuteType == enExecuteType.ConnectionList && args.Success)
            {
                lock (mConnections)
                {
                    foreach (DataRow row in args.DataTable.Rows) mConnections[Convert.ToString(row["DBMS_CODE"])] = row;
                }
                LoadedConnectionList = true;
            }
            if (OnExecuteComplete != null) OnExecuteComplete(this, args);
        }

        /// <summary>Asks the server for the connections the user may use; the collection is the document's list.</summary>
        public void getConnectionList(KeyValueCollection collection)
        {
            Execute(Query.getConnectionList(UserCode, UserDepts), enExecuteType.ConnectionList, collection);
        }

        public void getSchemaList(string connectionCode, object tag)
        {
            Execute(Query.getSchemaList(getSID(connectionCode), UserCode, UserDepts), enExecuteType.Schema, tag);
        }

        public void getEntityList(string connectionCode, string schema, string parentEntity, object tag)
        {
            Execute(Query.getEntityList(getSID(connectionCode), schema, parentEntity, UserCode, UserDepts), enExecuteType.Entity, tag);
        }

        public void getEntitySearchList(string connectionCode, string keyword, object tag)
        {
            Execute(Query.getEntitySearchList(getSID(connectionCode), keyword, UserCode, UserDepts), enExecuteType.EntitySearch, tag);
        }

        public void getAttributeList(string entityCode, object tag)
        {
            Execute(Query.getAttributeList(entityCode, UserCode, UserDepts), enExecuteType.Attribute, tag);
        }

        private object getConnectionValue(string connectionCode, string column)
        {
            DataRow row;
            lock (mConnections)
            {
                if (connectionCode == null || !mConnections.TryGetValue(connectionCode, out row)) return null;
            }
            return row[column];
        }

        /// <summary>The connection's database name (DBMS_SID); the code itself while the list is not loaded.</summary>
        public string getSID(string connectionCode)
        {
            object value = getConnectionValue(connectionCode, "DBMS_SID");
            return value == null || value == DBNull.Value ? connectionCode ?? "" : value.ToString();
        }

        /// <summary>The connection's display name (DBMS_ALIAS_NAME, else its code).</summary>
        public string getDBMSName(string connectionCode)
        {
            object value = getConnectionValue(connectionCode, "DBMS_ALIAS_NAME");
            return value == null || value == DBNull.Value || value.ToString().Length == 0 ? connectionCode : value.ToString();
        }

        /// <summary>The connection's database type (its PRODUCT_NO).</summary>
        public enDBType getDbType(string connectionCode)
        {
            object value = getConnectionValue(connectionCode, "PRODUCT_NO");
            return value == null || value == DBNull.Value ? enDBType.DBNONE : (enDBType)Convert.ToInt32(value);
        }

        /// <summary>Number for numeric column types, DateTime for date and time types, else String.</summary>
        public static enDataType getDataType(string columnType)
        {
            string type = (columnType ?? "").ToUpper();
            if (type.Contains("INT") || type.Contains("FLOAT") || type.Contains("NUMBER") || type.Contains("DOUBLE")
                || type.Contains("DECIMAL") || type.Contains("NUMERIC") || type.Contains("REAL"))
                return enDataType.Number;
            if (type.Contains("DATE") || type.Contains("TIME")) return enDataType.DateTime;
            return enDataType.String;
        }
    }
}
