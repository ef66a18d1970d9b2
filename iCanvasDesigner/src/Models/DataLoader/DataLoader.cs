/*
 * Sends metadata requests for schemas, entities, entity searches and attributes over one shared
 * connection, and reports every answer through the OnExecuteComplete event. Connect must run
 * before any get* method, because those methods call mConnection directly. Each request creates an
 * OnExecuteCompleteEventArgs and passes it as the request tag. mConnection_ExecuteCompleted reads
 * that object back, fills in the outcome and raises the event. DialogSetting.SchemaType chooses
 * the path: System calls a numbered service on the connection, while Metadata and All run SQL
 * built by QueryBase against the MTXRPTY repository.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Windows;
using System.Windows.Controls;

using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;

using iCANVAS.Dialog;

namespace iCanvasDesigner.Models.DataLoader
{
    /// <summary>
    /// Holds at most one connection per instance in mConnection. Connect creates it, and every
    /// query method and CancelAsync reuse it.
    /// </summary>
    public class DataLoader : UserControl
    {
        /// <summary>
        /// 고객 저장소 DB
        /// </summary>
        private DataSourceBase mConnection = null;

        /// <summary>
        /// DataLoader 생성자 
        /// </summary>
        public DataLoader()
        {
        }

        /// <summary>
        /// Clears the reference at finalization without calling Close on the connection.
        /// </summary>
        ~DataLoader()
        {
            mConnection = null;
        }

        /// <summary>
        /// Read from DialogSetting on each access, so a changed setting takes effect on the next
        /// request without creating a new loader.
        /// </summary>
        public enSchemaMethod SchemaType
        {
            get
            {
                return iCANVAS.Dialog.DialogSetting.SchemaType;
            }
        }

        public void Connect()
        {
            // The connection is created only when none exists and a service URL is set. If neither
            // holds and no connection exists, the call does nothing.
            if (mConnection == null && !string.IsNullOrEmpty(iCANVAS.Dialog.DialogSetting.ServiceURL))
            {
                mConnection = DataSourceFactory.getConnection(iCANVAS.Dialog.DialogSetting.ServiceURL);
                mConnection.IsCanceled = false;
                mConnection.UserCode = iCANVAS.Dialog.DialogSetting.UserCode;
                mConnection.ModuleName = "i-CANVAS"; // 모듈명 지정

                // The handler is attached in this branch only, which runs only while mConnection
                // is null, so repeated Connect calls never add a second subscription.
                mConnection.ExecuteCompleted += new EventHandler<RequestArgs>(mConnection_ExecuteCompleted);

                mConnection.Open(iCANVAS.Dialog.DialogSetting.ServiceURL);
            }
            else
            {
                // 취소에 따른 초기화
                if (mConnection != null)
                {
                    // A second Connect call on a live connection closes it and clears IsCanceled
                    // rather than opening a new one. This resets state after a CancelAsync.
                    mConnection.Close();
                    mConnection.IsCanceled = false;
                }
            }
        }

        /// <summary>
        /// Completions whose Tag is not an OnExecuteCompleteEventArgs are dropped and raise no
        /// event. Otherwise the args object created by the get* method is filled in and passed on
        /// as is, so subscribers match a result to its request by ExecuteType and Tag.
        /// </summary>
        private void mConnection_ExecuteCompleted(object sender, RequestArgs e)
        {
            OnExecuteCompleteEventArgs args = e.Tag as OnExecuteCompleteEventArgs;
            if (args == null)
                return;

            if (e.Status.Code != enErrorCode.Success)
            {
                args.Success = false;
                args.ErrorMessage = e.Status.ErrorMessage;
            }
            else
            {
                args.Success = true;
                args.ErrorMessage = null;
                // DataTable is set only on success; on failure it stays null and ErrorMessage
                // carries the status text.
                args.DataTable = e.DataTable;
            }

            if (this.OnExecuteComplete != null)
                this.OnExecuteComplete(this, args);
        }

        /// <summary>
        /// Returns the entry from DialogSetting.DBMSList when present. Otherwise it returns a new
        /// DBMSInfo whose Code and Name are connCode, whose DBMS_SID is empty and whose DbType is
        /// left at its default, so callers always receive an object.
        /// </summary>
        public DBMSInfo getDbmsInfo(string connCode)
        {
            if (DialogSetting.DBMSList != null && DialogSetting.DBMSList.ContainsKey(connCode))
                return DialogSetting.DBMSList[connCode];
            else
            {
                DBMSInfo info = new DBMSInfo();
                info.Code = connCode;
                info.Name = connCode;
                info.DBMS_SID = "";

                return info;
            }
        }

        /// <summary>
        /// System sends service S001 with the DB type and connection code and eight empty
        /// arguments. Metadata and All run the repository query with cache option None. Any other
        /// SchemaType sends nothing, so OnExecuteComplete never fires for that call.
        /// </summary>
        public void getSchemaList(string connCode, object tag)
        {
            DBMSInfo info = getDbmsInfo(connCode);

            OnExecuteCompleteEventArgs args = new OnExecuteCompleteEventArgs(enExecuteType.Schema, tag);

            switch (this.SchemaType)
            {
                case enSchemaMethod.System:
                    mConnection.ExecuteService("S001", args, info.DbType, connCode, "", "", "", "", "", "", "", "");
                    break;
                case enSchemaMethod.Metadata:
                case enSchemaMethod.All:
                    // Create returns a QueryBase for every enDBType value, so the repository type
                    // changes nothing in the generated SQL.
                    QueryBase query = QueryFactory.Create(DialogSetting.RepositoryDbType);

                    string sql = query.getSchemaList(info.DBMS_SID, DialogSetting.UserCode, DialogSetting.DeptPath);

                    mConnection.Execute("MTXRPTY", sql, args, 0, enCacheOption.None, enDBType.MartSchema);
                    break;
                default:
                    break;
            }
        }

        public void getEntityList(string connCode, string schemaName, string tableType, object tag)
        {
            
            OnExecuteCompleteEventArgs args = new OnExecuteCompleteEventArgs(enExecuteType.Entity, tag);
            DBMSInfo info = getDbmsInfo(connCode);

            switch (this.SchemaType)
            {
                case enSchemaMethod.System:
                    // schemaName fills two consecutive service arguments, followed by tableType.
                    mConnection.ExecuteService("S010", args, info.DbType, connCode, schemaName, schemaName, tableType, "", "", "", "", "");
                    break;
                case enSchemaMethod.Metadata:
                case enSchemaMethod.All:
                    QueryBase query = QueryFactory.Create(DialogSetting.RepositoryDbType);

                    string sql = query.getEntityList(info.DBMS_SID, schemaName, tableType, DialogSetting.UserCode, DialogSetting.DeptPath);

                    mConnection.Execute("MTXRPTY", sql, args, 0, enCacheOption.None, enDBType.MartSchema);
                    
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// On the System path keyword is trimmed and the three preceding arguments are "%". The
        /// Metadata path passes keyword untrimmed. keyword must be non-null on either path.
        /// </summary>
        public void getEntitySearchList(string connCode, string keyword, object tag)
        {
            OnExecuteCompleteEventArgs args = new OnExecuteCompleteEventArgs(enExecuteType.EntitySearch, tag);
            DBMSInfo info = getDbmsInfo(connCode);
            
            switch (this.SchemaType)
            {
                case enSchemaMethod.System:
                    mConnection.ExecuteService("S030", args, info.DbType, connCode, "%", "%", "%", keyword.Trim(), "", "", "", "");
                    break;
                case enSchemaMethod.Metadata:
                case enSchemaMethod.All:
                    QueryBase query = QueryFactory.Create(DialogSetting.RepositoryDbType);

                    string sql = query.getEntitySearchList(info.DBMS_SID, keyword, DialogSetting.UserCode, DialogSetting.DeptPath);

                    mConnection.Execute("MTXRPTY", sql, args, 0, enCacheOption.None, enDBType.MartSchema);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// On the System path this method sends two requests and raises two events: S020 tagged
        /// Attribute, and S022 tagged AttributePK with "P". Both use info.Code rather than
        /// connCode. The Metadata path runs one query keyed by entityCode alone.
        /// </summary>
        public void getAttributeList(string connCode, string schemaName, string tableName, string entityCode, object tag)
        {
            OnExecuteCompleteEventArgs args = new OnExecuteCompleteEventArgs(enExecuteType.Attribute, tag);
            DBMSInfo info = getDbmsInfo(connCode);

            switch (this.SchemaType)
            {
                case enSchemaMethod.System:
                    mConnection.ExecuteService("S020", args, info.DbType, info.Code, schemaName, schemaName, tableName, "", "", "", "", "");

                    // A separate args object is needed because each completion writes into its own
                    // tag. Reusing the first one would let the second result overwrite the first.
                    args = new OnExecuteCompleteEventArgs(enExecuteType.AttributePK, tag);

                    mConnection.ExecuteService("S022", args, info.DbType, info.Code, schemaName, schemaName, tableName, "P", "", "", "", "");

                    break;
                case enSchemaMethod.Metadata:
                case enSchemaMethod.All:
                    QueryBase query = QueryFactory.Create(DialogSetting.RepositoryDbType);

                    string sql = query.getAttributeList(entityCode, DialogSetting.UserCode, DialogSetting.DeptPath);

                    mConnection.Execute("MTXRPTY", sql, args, 0, enCacheOption.None, enDBType.MartSchema);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 조회 Callback 이벤트
        /// </summary>
        public event EventHandler<OnExecuteCompleteEventArgs> OnExecuteComplete;

        /// <summary>
        /// 조회 취소 
        /// </summary>
        public void CancelAsync()
        {
            // Requires a connection created by Connect. A following Connect call closes it and
            // clears IsCanceled.
            mConnection.Cancel();
        }

    }

    /// <summary>
    /// Select Query 로 호출 되는 DataTable 을 사용 
    /// </summary>
    public class DataTableItem : iCANVAS.Module.Data.KeyValueItem
    {
        /// <summary>
        /// The constructors only forward the key and value to KeyValueItem. DataTable is assigned
        /// separately.
        /// </summary>
        public DataTableItem()
        { }

        public DataTableItem(string k)
            : base(k)
        {

        }
        public DataTableItem(string k, string v)
            : base(k, v)
        {
        }

        /// <summary>
        /// Data Table
        /// </summary>
        public DataTable DataTable { get; set; }

    }

    /// <summary>
    /// Groups a request's connection code, schema, parent key, caller tag and execute type.
    /// </summary>
    internal class ExecuteReserveInfo
    {
        public string ConnectionCode { get; set;}
        public string Schema { get; set;}
        public string ParentKey { get; set; }
        public object Tag { get; set; }
        public enExecuteType ExecuteType { get; set; }
    }

    /// <summary>
    /// 로딩된 정보를 전달하는 참조자 
    /// </summary>
    public class OnExecuteCompleteEventArgs : EventArgs
    {
        public OnExecuteCompleteEventArgs()
        { }

        /// <summary>
        /// Tag is carried unchanged from the get* call to the completion event. Success,
        /// ErrorMessage and DataTable are written later by mConnection_ExecuteCompleted.
        /// </summary>
        public OnExecuteCompleteEventArgs(enExecuteType t, object tag)
        { 
            this.ExecuteType = t;
            this.Tag = tag;  
        }

        public DataTable DataTable { get; set; }
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        public enExecuteType ExecuteType { get; set; }

        /// <summary>
        /// 호출하는 인수를 그대로 사용하도록 변경
        /// </summary>
        public object Tag { get; set; }
        /// <summary>
        /// ItemsSource 대신에 다른 용도로 사용해 보자 
        /// </summary>
        public object UserData { get; set; }
    }
}
