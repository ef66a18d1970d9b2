using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using QB.Diagramming.Core;

using QueryBuilder.Diagram.Info;

using MatrixCoreLib;
using ADODB;

namespace IxriRia.Diagram.DataLoader
{
    /// <summary>
    /// Each instance keeps its own collections and waiting lists, while completions are matched to
    /// it through SchemaArgs.sender, so several loaders can listen on one connection.
    /// </summary>
    public class DataLoader
    {
        //当DataLoader运行完毕后发生事件
        public event EventHandler<SchemaArgs> OnGetSchemaError;
        /// <summary>
        /// Raised once per queued caller tag when the schema list has been parsed, or at once from
        /// GetSchemaInfo when schemas are already present and no load is running; args.paramTag
        /// then holds the schema collection.
        /// </summary>
        public event EventHandler<SchemaArgs> OnGetSchemaInfoEnd;
        /// <summary>
        /// Raised once per tag waiting on a schema after SetTableInfo fills it, or at once from
        /// GetTableInfo when that schema's TablesState is no longer Initial; args.paramTag is the
        /// SchemaInfo.
        /// </summary>
        public event EventHandler<SchemaArgs> OnGetTableInfoEnd;
        /// <summary>
        /// Raised once per search result, after SearchTableInfos has been cleared and refilled;
        /// args.tag is the tag the caller passed to GetSearchTableInfo.
        /// </summary>
        public event EventHandler<SchemaArgs> OnGetSearchTableInfoEnd;
        /// <summary>
        /// Raised once per waiting tag after a table's columns (and, in the service modes, its key
        /// columns) have arrived, or at once when the table already has fields; args.paramTag is
        /// the TableInfo.
        /// </summary>
        public event EventHandler<SchemaArgs> OnGetTableFieldInfoEnd;
        /// <summary>
        /// Raised when a GetDataInfo query completes; args.paramTag has been replaced by the ADODB
        /// Recordset, which this class does not close.
        /// </summary>
        public event EventHandler<SchemaArgs> OnGetDataInfoEnd;
        /// <summary>
        /// Raised by SetTableFieldInfoRefresh after every row has been added to the dictionary
        /// carried in args.tag.
        /// </summary>
        public event EventHandler<SchemaArgs> OnGetTableFieldInfoRefreshEnd;

        #region 成员变量
        /// <summary>
        /// SchemaArgs sent by GetDataInfo, GetSchemaInfo, GetTableInfo and GetTableFieldInfo are
        /// added here; Conn_OnExecuteComplete removes an entry only after a completion with a zero
        /// code has been handled.
        /// </summary>
        private CollectionBase<SchemaArgs> mTags;
        /// <summary>
        /// Flat list of every TableInfo read by SetTableInfo across all schemas, plus tables added
        /// through AddTable; ClearData replaces it with a new instance.
        /// </summary>
        private InfoCollectionBase<TableInfo> mTables;
        /// <summary>
        /// Schema list filled by SetSchemaInfo; while it is empty and no load is running,
        /// GetSchemaInfo sends a new query instead of answering at once.
        /// </summary>
        private InfoCollectionBase<SchemaInfo> mSchemas;
        /// <summary>
        /// Results of the latest search; SetTableInfo clears it in place before adding rows, so
        /// each search replaces the previous one.
        /// </summary>
        private InfoCollectionBase<TableInfo> mSearchTableInfos;
        /// <summary>
        /// Quote-doubled by SqlText and formatted into the authority subqueries as USER_CODE and as
        /// a subject code of its own; while null it formats as an empty literal ''.
        /// </summary>
        private string userID;
        /// <summary>
        /// Starting organization for the authority subqueries; each dialect expands it into a set
        /// of organization codes in its own way.
        /// </summary>
        private string orgCode;
        /// <summary>
        /// Matched against DBMS_SID in the schema and table listing queries.
        /// </summary>
        private string dbmsSID;
        /// <summary>
        /// ESCHEMEMETHOD_WEBSERVICE calls numbered services; ESCHEMEMETHOD_DIRECTIONCONNECTION runs
        /// repository SQL; ESCHEMEMETHOD_DIRECTDBCONNECTION runs SQL for schemas, tables and
        /// searches but services for table fields. The Set* methods read result columns according
        /// to the same value, read again at parse time.
        /// </summary>
        private enSchemaMethod connectionType;
        /// <summary>
        /// When true, the DB2Z/DB2AS branches, and the PostgreSQL-family branch of the table
        /// listing, use queries without the MTX_META_AUTHORITY join that report a fixed
        /// AUTHORITY_NO.
        /// </summary>
        private bool isNoAuthority = false;
        /// <summary>
        /// Column name spliced unquoted into the column queries as the source of field
        /// descriptions; set together with entityComment through CommnetColumn.
        /// </summary>
        private string attrComment = "ATTR_COMMENTS";
        /// <summary>
        /// Column name spliced into the schema, table and search queries as the source of
        /// descriptions; several dialects fall back to ENTITY_COMMENTS when its value is null.
        /// </summary>
        private string entityComment = "ENTITY_COMMENTS";
        /// <summary>
        /// True from the moment GetSchemaInfo sends the schema query until SetSchemaInfo finishes
        /// or the request fails; while it is true, new schema callers only queue their tags.
        /// </summary>
        private bool isSchemaRunning = false;
        /// <summary>
        /// Assigned through ActiveConnection so that the completion handler subscription follows
        /// the reference.
        /// </summary>
        private MatrixCoreLib.Connection mConn = null;
        /// <summary>
        /// Passed as the first argument of Execute for every repository metadata query, whereas
        /// GetDataInfo passes dbmsCode.
        /// </summary>
        private string MTXRPTY = "MTXRPTY";
        /// <summary>
        /// Target database code: given to GetDataInfo's Execute and to every service call, stored
        /// as each schema's ParentCode, matched against DBMS_CODE in searches and used to build
        /// search parents' lookup keys.
        /// </summary>
        private string dbmsCode = string.Empty;
        /// <summary>
        /// Caller tags waiting for the schema list; a tag already present makes GetSchemaInfo
        /// return without sending, raising or queuing anything.
        /// </summary>
        private ArrayList arrSchemaInfoTag = null;
        /// <summary>
        /// Keyed by SchemaInfo.Code: the tags waiting for that schema's table list. The key is
        /// present only while its query is out.
        /// </summary>
        private Dictionary<string, ArrayList> dicExecutingTableInfo = null;
        /// <summary>
        /// Keyed by TableInfo.Code: the tags waiting for that table's fields, where repeated copies
        /// of one tag count the responses still expected (see dicExecutingTableFieldInfoRaise).
        /// </summary>
        private Dictionary<string, ArrayList> dicExecutingTableFieldInfo = null;
        private Dictionary<string, ArrayList> dicExecutingTableFieldInfoRefresh = null;
        #endregion

        #region 清除DataLoader产生的数据
        /// <summary>
        /// Releases the connection (its completions no longer reach this loader) and the loaded data.
        /// </summary>
        public void Close()
        {
            ActiveConnection = null;
            // Runs after the detach, so no completion can arrive and write into the new empty
            // collections.
            ClearData();
        }

        /// <summary>
        /// 清除DataLoader产生的数据
        /// </summary>
        public void ClearData()
        {
            // isSchemaRunning and mTags are not reset here. A schema query still out therefore
            // finishes into the collection it captured before the reset and answers tags queued
            // after the reset, while the new Schemas collection stays empty.
            try
            {
                //清除标记（等待执行的Schema列表）
                this.arrSchemaInfoTag = new ArrayList();
                //清除正在加载的Tag临时Schema对象集的事件处理
                this.dicExecutingTableInfo = new Dictionary<string, ArrayList>();
                this.dicExecutingTableFieldInfoRefresh = new Dictionary<string, ArrayList>();
                this.dicExecutingTableFieldInfo = new Dictionary<string, ArrayList>();

                // The search list is emptied in place, so references taken earlier from
                // SearchTableInfos see it empty; schemas and tables get new instances instead, so
                // references taken earlier from Schemas or Tables keep their old contents.
                this.SearchTableInfos.Clear();
                this.mSchemas = new InfoCollectionBase<SchemaInfo>();
                this.mTables = new InfoCollectionBase<TableInfo>();
            }
            catch
            {
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// Defaults to the web service method with an empty database code; both can be changed
        /// later through ConnectionType and DBMSCode.
        /// </summary>
        public DataLoader() : this(enSchemaMethod.ESCHEMEMETHOD_WEBSERVICE, string.Empty)
        {
        }
        public DataLoader(string dbmsCode) : this(enSchemaMethod.ESCHEMEMETHOD_WEBSERVICE, dbmsCode)
        {
        }
        /// <summary>
        /// Creates every collection up front so the Get* methods and ClearData can run before any
        /// load. userID, orgCode and dbmsSID stay null until set; SqlText passes null through and
        /// string.Format writes it as nothing, so a literal such as '{0}' becomes ''.
        /// </summary>
        public DataLoader(enSchemaMethod connectionType, string dbmsCode)
        {
            this.mTags = new CollectionBase<SchemaArgs>();
            this.mTables = new InfoCollectionBase<TableInfo>();
            this.mSchemas = new InfoCollectionBase<SchemaInfo>();
            this.mSearchTableInfos = new InfoCollectionBase<TableInfo>();
            this.arrSchemaInfoTag = new ArrayList();
            this.dicExecutingTableInfo = new Dictionary<string, ArrayList>();
            this.dicExecutingTableFieldInfo = new Dictionary<string, ArrayList>();
            this.dicExecutingTableFieldInfoRefresh = new Dictionary<string, ArrayList>();
            this.dbmsCode = dbmsCode;
            this.connectionType = connectionType;
        }
        #endregion
        #region Dispose
        /// <summary>
        /// Empties and drops each collection and the connection reference; the OnExecuteComplete
        /// subscription itself is removed only by assigning ActiveConnection, which Close does.
        /// </summary>
        ~DataLoader()
        {
            if (mTags != null) this.mTags.Clear();
            this.mTags = null;
            if (mTables != null) this.mTables.Clear();
            this.mTables = null;
            if (mSchemas != null) this.mSchemas.Clear();
            this.mSchemas = null;
            if (mSearchTableInfos != null) this.mSearchTableInfos.Clear();
            this.mSearchTableInfos = null;

            if (mConn != null) this.mConn = null;
            if (arrSchemaInfoTag != null) this.arrSchemaInfoTag.Clear();
            this.arrSchemaInfoTag = null;
            if (dicExecutingTableInfo != null) this.dicExecutingTableInfo.Clear();
            this.dicExecutingTableInfo = null;
            if (dicExecutingTableFieldInfo != null) this.dicExecutingTableFieldInfo.Clear();
            this.dicExecutingTableFieldInfo = null;
            if (dicExecutingTableFieldInfoRefresh != null) this.dicExecutingTableFieldInfoRefresh.Clear();
            this.dicExecutingTableFieldInfoRefresh = null;
        }
        #endregion
        #region Public Property

        #region schemas
        /// <summary>
        /// Returns the live collection; ClearData swaps in a new instance, so a reference taken
        /// before a clear keeps the old schemas.
        /// </summary>
        public InfoCollectionBase<SchemaInfo> Schemas
        {
            get { return this.mSchemas; }
        }
        #endregion
        #region tableInfos
        /// <summary>
        /// Live collection, replaced by ClearData; SetTableInfo adds every loaded table to it and
        /// RemoveTable deletes from it.
        /// </summary>
        public InfoCollectionBase<TableInfo> Tables
        {
            get { return this.mTables; }
        }
        #endregion
        #region searchTableInfos
        /// <summary>
        /// Live collection, cleared in place by ClearData and by each search result.
        /// </summary>
        public InfoCollectionBase<TableInfo> SearchTableInfos
        {
            get { return this.mSearchTableInfos; }
        }
        #endregion
        #region mConn
        public string UserID
        {
            get { return this.userID; }
            set { this.userID = value; }
        }

        public string OrgCode
        {
            get { return this.orgCode; }
            set { this.orgCode = value; }
        }

        /// <summary>
        /// Must be set before any call that sends a query. The setter unsubscribes the handler from
        /// the old connection before subscribing to the new one, so assigning the same connection
        /// twice still leaves one subscription and assigning null leaves none.
        /// </summary>
        public MatrixCoreLib.Connection ActiveConnection
        {
            get { return this.mConn; }
            set
            {
                if (this.mConn != null) this.mConn.OnExecuteComplete -= Conn_OnExecuteComplete;
                this.mConn = value;
                if (this.mConn != null) this.mConn.OnExecuteComplete += Conn_OnExecuteComplete;
            }
        }
        #endregion

        #region 运行结果集字段还是获取Schema的方式
        /// <summary>
        /// Read when each request is built and again when its rows are parsed, so a change while a
        /// request is out makes the parser read the columns of the other method.
        /// </summary>
        public enSchemaMethod ConnectionType
        {
            get { return this.connectionType; }
            set { this.connectionType = value; }
        }
        #endregion
        #region DBMSCode
        public string DBMSSID
        {
            get { return this.dbmsSID; }
            set { this.dbmsSID = value; }
        }
        #endregion

        #region 权限
        public bool IsNoAuthority
        {
            get { return this.isNoAuthority; }
            set { this.isNoAuthority = value; }
        }
        #endregion


        #region 数据库代码
        public string DBMSCode
        {
            get { return this.dbmsCode; }
            set { this.dbmsCode = value; }
        }
        #endregion

        #region commnets栏
        /// <summary>
        /// An empty value is ignored and a null value throws on Length. Otherwise the name goes
        /// into both attrComment and entityComment, e.g. MY_COMMENTS then feeds table and column
        /// descriptions alike; the getter returns attrComment.
        /// </summary>
        public string CommnetColumn
        {
            get { return this.attrComment; }
            set
            {
                if (value.Length > 0)
                {
                    this.attrComment = value;
                    this.entityComment = value;
                }
            }
        }
        #endregion
        #endregion 

        #region 各事件处理程序
        /// <summary>
        /// 获取数据加载完成后发生事件处理方法
        /// </summary>
        /// <param name="e"></param>
        private void RaiseGetDataInfoEnd(SchemaArgs e)
        {
            // Each Raise helper checks for subscribers first, because invoking an event with no
            // handlers throws NullReferenceException; handlers run synchronously inside the
            // caller.
            if (this.OnGetDataInfoEnd != null)
                this.OnGetDataInfoEnd(this, e);
        }

        /// <summary>
        /// 获取schema加载完成后发生事件处理方法
        /// </summary>
        /// <param name="e"></param>
        private void RaiseGetSchemaInfoEnd(SchemaArgs e)
        {
            if (this.OnGetSchemaInfoEnd != null)
                this.OnGetSchemaInfoEnd(this, e);

        }
        /// <summary>
        /// 加载表信息，表加载完成后发生的事件处理方法
        /// </summary>
        /// <param name="e"></param>
        private void RaiseGetTableInfoEnd(SchemaArgs e)
        {
            if (this.OnGetTableInfoEnd != null)
                this.OnGetTableInfoEnd(this, e);
        }

        /// <summary>
        /// 搜索加载表信息，表加载完成后发生的事件处理方法
        /// </summary>
        /// <param name="e"></param>
        private void RaiseGetSearchTableInfoEnd(SchemaArgs e)
        {
            if (this.OnGetSearchTableInfoEnd != null)
                this.OnGetSearchTableInfoEnd(this, e);
        }

        /// <summary>
        /// 表字段加载完成后发生的事件处理方法
        /// </summary>
        /// <param name="e"></param>
        private void RaiseGetTableFieldInfoEnd(SchemaArgs e)
        {
            if (this.OnGetTableFieldInfoEnd != null)
                this.OnGetTableFieldInfoEnd(this, e);

        }

        /// <summary>
        /// Serves three kinds of failure: a negative return from Execute or ExecuteService
        /// (ErrorCode and ErrorMessage from GetLastError), a nonzero completion code, and an
        /// exception while reading rows (ErrorMessage holds the exception text, ErrorCode is left
        /// unchanged).
        /// </summary>
        private void RaiseGetSchemaError(SchemaArgs e)
        {
            if (this.OnGetSchemaError != null)
                this.OnGetSchemaError(this, e);
        }

        /// <summary>
        /// 表字段刷新加载完成后发生的事件处理方法
        /// </summary>
        /// <param name="e"></param>
        private void RaiseGetTableFieldInfoRefreshEnd(SchemaArgs e)
        {
            if (this.OnGetTableFieldInfoRefreshEnd != null)
                this.OnGetTableFieldInfoRefreshEnd(this, e);
        }
        #endregion
        #region 特定Schema加载功能
        /// <summary>
        /// 获取具体的表数据信息
        /// </summary>
        /// <param name="tableInfo"></param>
        /// <param name="tag"></param>
        /// <param name="maxRecord"></param>
        /// <returns></returns>
        public int GetDataInfo(TableInfo tableInfo, object tag, int maxRecord)
        {
            // Every call sends its own query; unlike the metadata loaders, nothing merges repeated
            // requests for the same table.
            SchemaArgs schemaArgs = new SchemaArgs();
            schemaArgs.SchemaType = enSchemaType.SCHEMATYPE_DATA;
            schemaArgs.tag = tag;
            // paramTag starts as the schema collection, but Conn_OnExecuteComplete overwrites it
            // with the Recordset before OnGetDataInfoEnd fires.
            schemaArgs.paramTag = this.mSchemas;
            schemaArgs.sender = this;
            this.mTags.Add(schemaArgs);


            string strText = "";
            int nRet;

            // A remote table's PhysicalCode holds a query, so it is wrapped as a derived table:
            // SELECT A FROM T becomes SELECT RS.* FROM (SELECT A FROM T) RS. Other tables use
            // PhysicalCode as the object name.
            if (tableInfo.Type == enMetaType.INFO_TYPE_TABLE_REMOTE)
                strText = string.Format("SELECT RS.* FROM ({0}) RS", tableInfo.PhysicalCode);
            else
                strText = string.Format("SELECT * FROM {0}", tableInfo.PhysicalCode);

            // Runs against dbmsCode, the target database, not the repository, and passes maxRecord
            // through as the row limit.
            nRet = this.mConn.Execute(this.dbmsCode, strText, schemaArgs, maxRecord);

            // A negative result is treated as failure: the error is copied from GetLastError,
            // OnGetSchemaError fires before returning, and the caller also gets the negative
            // value.
            if (nRet < 0)
            {
                schemaArgs.ErrorCode = (int)this.mConn.GetLastError().ErrorCode;
                schemaArgs.ErrorMessage = this.mConn.GetLastError().ErrorMessage;
                this.RaiseGetSchemaError(schemaArgs);
            }

            return nRet;
        }
        /// <summary>
        /// 获取具体的表数据信息
        /// </summary>
        /// <param name="tableInfo"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public int GetDataInfo(TableInfo tableInfo, object tag, int maxRecord, enDBType dbType)
        {
            // Same flow as the overload above, but the form of the statement depends on dbType.
            SchemaArgs schemaArgs = new SchemaArgs();
            schemaArgs.SchemaType = enSchemaType.SCHEMATYPE_DATA;
            schemaArgs.tag = tag;
            schemaArgs.paramTag = this.mSchemas;
            schemaArgs.sender = this;
            this.mTags.Add(schemaArgs);


            string strText = "";
            int nRet;

            switch (dbType)
            {
                case enDBType.DBTYPE_WEBS:
                    if (tableInfo.Type == enMetaType.INFO_TYPE_TABLE_REMOTE)
                        strText = string.Format("SELECT RS.* FROM ({0}) RS", tableInfo.PhysicalCode);
                    else
                    {
                        // Splits the dotted name, drops empty parts and double-quotes each part:
                        // sales.orders becomes "sales"."orders", and a..b becomes "a"."b".
                        String[] str = tableInfo.PhysicalCode.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                        String sTableName = "";
                        for (Int32 i = 0; i < str.Length; i++)
                        {
                            if (!String.IsNullOrEmpty(sTableName))
                                sTableName = sTableName + ".";
                            sTableName = sTableName + "\"" + str[i] + "\"";
                        }
                        strText = string.Format("SELECT * FROM {0}", sTableName);
                    }
                    break;
                // For these types a non-remote table is selected by its Name alone, with no schema
                // prefix taken from PhysicalCode.
                case enDBType.DBTYPE_CACHE:
                case enDBType.DBTYPE_GREENPLUM:
                case enDBType.DBTYPE_CLICKHOUSE:
                case enDBType.DBTYPE_HIVE:
                case enDBType.DBTYPE_TERADATA:
                case enDBType.DBTYPE_KYLIN:
                    if (tableInfo.Type == enMetaType.INFO_TYPE_TABLE_REMOTE)
                    {
                        strText = "SELECT RS.*  FROM (" + tableInfo.PhysicalCode + ") RS   ";
                    }
                    else
                    {
                        String sTableName = tableInfo.Name;
                        strText = "SELECT *  FROM   " + sTableName + " ";
                    }
                    
                    break;
                // Any other type builds the same text as the overload without dbType.
                default:
                    if (tableInfo.Type == enMetaType.INFO_TYPE_TABLE_REMOTE)
                        strText = string.Format("SELECT RS.* FROM ({0}) RS", tableInfo.PhysicalCode);
                    else
                        strText = string.Format("SELECT * FROM {0}", tableInfo.PhysicalCode);
                    break;
            }

            nRet = this.mConn.Execute(this.dbmsCode, strText, schemaArgs, maxRecord);

            if (nRet < 0)
            {
                schemaArgs.ErrorCode = (int)this.mConn.GetLastError().ErrorCode;
                schemaArgs.ErrorMessage = this.mConn.GetLastError().ErrorMessage;
                this.RaiseGetSchemaError(schemaArgs);
            }
            return nRet;
        }

        /// <summary>
        /// 获取Schema对象
        /// </summary>
        /// <returns></returns>
        public int GetSchemaInfo(object tag)
        {
            // Stays 0 when nothing is sent: the tag was already queued, a load is running, or the
            // answer was raised at once.
            int nRet = 0;

            // A tag already queued is ignored entirely, so a caller gets one answer however often
            // it asks while waiting.
            if (!this.arrSchemaInfoTag.Contains(tag))
            {
                SchemaArgs schemaArgs = new SchemaArgs();

                schemaArgs.SchemaType = enSchemaType.SCHEMATYPE_SCHEMA;
                schemaArgs.tag = tag;
                schemaArgs.paramTag = this.mSchemas;
                schemaArgs.sender = this;
                // The tag is queued before the decision below; the branches that answer at once or
                // fail at once remove it again.
                this.arrSchemaInfoTag.Add(tag);

                // Only a caller that finds no schemas and no load running sends the query. Trace:
                // tag A sends and sets the flag; tag B arrives meanwhile, is queued and waits;
                // SetSchemaInfo raises for A, then for B. Tag C, arriving after the load, finds
                // schemas present and is answered at once.
                if ((isSchemaRunning == false) && this.mSchemas.Count == 0)
                {
                    this.mTags.Add(schemaArgs);
                    isSchemaRunning = true;
                    // The service is given only dbmsCode; the other string arguments are empty.
                    if (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_WEBSERVICE)
                        nRet = this.mConn.ExecuteService("S001", schemaArgs, this.dbmsCode, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                    else if (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTIONCONNECTION || this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTDBCONNECTION)
                    {
                        string strText = "";
                        // Values are quote-doubled before being placed in literals, so ab'c is
                        // written as 'ab''c'.
                        string sqlUserID = SqlText(this.userID);
                        string sqlOrgCode = SqlText(this.orgCode);
                        string sqlDbmsSID = SqlText(this.dbmsSID);

                        // The dialect follows the repository's DBType, because these queries read
                        // the MTX_* metadata tables through MTXRPTY rather than the target
                        // database.
                        switch (this.mConn.RepositoryProperty.DBType)
                        {
                            case enDBType.DBTYPE_ORACLE:
                                // Reads the rows with TYPE_NO 8 for this DBMS_SID, sorted by
                                // schema name, with AUTHORITY_NO fixed at 3 and no authority
                                // check.
                                strText = "SELECT SCHEMA_NAME    as \"SCHEMA_NAME\" ,   ENTITY_CODE   as \"CODE\",   " + this.entityComment + "   as \"DESCRIPTION\" ,   ENTITY_SOURCE   as \"ENTITY_SOURCE\" ,   3               as \"AUTHORITY_NO\" FROM MTX_META_OBJECT WHERE TYPE_NO = 8   AND DBMS_SID = '{0}'  ORDER BY SCHEMA_NAME ASC";
                                strText = string.Format(strText, sqlDbmsSID);
                                break;
                            case enDBType.DBTYPE_DB2:
                                // Left-joins the highest AUTHORITY_NO granted to any subject in
                                // the user's set: organizations from
                                // get_rchilds4mtx_org2(OrgCode), the user's groups in
                                // MTX_GROUP_LINK and the user code itself. A schema with no grant
                                // keeps a null AUTHORITY_NO, which SetSchemaInfo stores as 0.
                                // Placeholders: {0} user, {1} DBMS_SID, {2} organization.
                                strText = "SELECT SCHEMA_NAME, ENTITY_CODE CODE, A." + this.entityComment + " DESCRIPTION, ENTITY_SOURCE, AUTHORITY_NO FROM MTX_META_OBJECT A LEFT JOIN " +
                                    " ( " +
                                       "SELECT AUTH_OBJECT_CODE, OBJECT_CODE, MAX(AUTHORITY_NO) AUTHORITY_NO " +
                                       "FROM MTX_META_AUTHORITY A " +
                                       "WHERE AUTH_SUBJECT_CODE IN " +
                                                               "( " +
                                                                   "SELECT ID FROM " +
                                                                   "TABLE(get_rchilds4mtx_org2('{2}')) " +
                                                                   "UNION " +
                                                                   "SELECT GROUP_CODE FROM MTX_GROUP_LINK WHERE USER_CODE = '{0}' " +
                                                                   "UNION " +
                                                                     "SELECT '{0}' FROM sysibm.sysdummy1 " +
                                                              ") " +
                                       "AND AUTHORITY_NO > 0 " +
                                       "GROUP BY AUTH_OBJECT_CODE ,OBJECT_CODE " +
                                   ") B " +
                                   "ON A.ENTITY_CODE = B.AUTH_OBJECT_CODE " +
                                   "WHERE TYPE_NO = 8 " +
                                   "AND DBMS_SID = '{1}' ";
                                strText = string.Format(strText, sqlUserID, sqlDbmsSID, sqlOrgCode);
                                break;
                            case enDBType.DBTYPE_MSSQLSERVER:
                            case enDBType.DBTYPE_MySQL:
                                // No authority join and no ORDER BY; every row reports
                                // AUTHORITY_NO 3.
                                strText = "SELECT A.* FROM ( SELECT SCHEMA_NAME, ENTITY_CODE CODE, " + this.entityComment + " DESCRIPTION, ENTITY_SOURCE, 3 AUTHORITY_NO FROM MTX_META_OBJECT " +
                                         " WHERE TYPE_NO = 8 " +
                                         " AND DBMS_SID = '{0}' ) A ";
                                strText = string.Format(strText, sqlDbmsSID);
                                break;
                            case enDBType.DBTYPE_DB2Z: 
                            case enDBType.DBTYPE_DB2AS:
                                // IsNoAuthority picks the unchecked query; otherwise grant rows
                                // are matched with a plain WHERE equality, so a schema with no
                                // grant is left out entirely rather than returned with 0.
                                if (this.isNoAuthority)
                                {
                                    strText = "SELECT SCHEMA_NAME," +
                                      "  ENTITY_CODE CODE," +
                                      "  " + this.entityComment + " DESCRIPTION," +
                                      "  ENTITY_SOURCE," +
                                      "  3 AUTHORITY_NO FROM MTX_META_OBJECT WHERE TYPE_NO = 8" +
                                      "  AND DBMS_SID = '{0}' " +
                                      " ORDER BY SCHEMA_NAME ASC";
                                    strText = string.Format(strText, sqlDbmsSID);
                                }
                                else
                                {
                                    // The organization set walks upward from OrgCode: START WITH
                                    // that organization, CONNECT BY PRIOR PARENT_ORG_CODE =
                                    // ORG_CODE follows each parent link. Grants are also limited
                                    // to object codes starting with DBMS_SID. Placeholders: {0}
                                    // user, {1} DBMS_SID, {2} organization.
                                    strText = "SELECT SCHEMA_NAME," +
                                       "  ENTITY_CODE CODE," +
                                       "  A." + this.entityComment + " DESCRIPTION," +
                                       "  ENTITY_SOURCE," +
                                       "  B.AUTHORITY_NO FROM MTX_META_OBJECT A ," +
                                       "  ( " +
                                       "    SELECT AUTH_OBJECT_CODE," +
                                       "      OBJECT_CODE," +
                                       "      MAX(AUTHORITY_NO) AUTHORITY_NO" +
                                       "    FROM MTX_META_AUTHORITY A" +
                                       "    WHERE AUTH_OBJECT_CODE LIKE '{1}%' " +
                                       "      AND AUTH_SUBJECT_CODE IN ( " +
                                       "        SELECT ORG_CODE " +
                                       "        FROM MTX_ORG B " +
                                       "        START WITH ORG_CODE = '{2}'" +
                                       "        CONNECT BY PRIOR B.PARENT_ORG_CODE = B.ORG_CODE " +
                                       "        UNION " +
                                       "        SELECT GROUP_CODE " +
                                       "        FROM MTX_GROUP_LINK " +
                                       "        WHERE USER_CODE = '{0}' " +
                                       "        UNION " +
                                       "        SELECT '{0}' " +
                                       "        FROM DUAL " +
                                       "      ) " +
                                       "      AND AUTHORITY_NO > 0 " +
                                       "    GROUP BY AUTH_OBJECT_CODE, OBJECT_CODE " +
                                       "  ) B" +
                                       " WHERE TYPE_NO = 8" +
                                       "  AND DBMS_SID = '{1}' " +
                                       "  AND A.ENTITY_CODE = B.AUTH_OBJECT_CODE " +
                                       " ORDER BY SCHEMA_NAME ASC";
                                    strText = string.Format(strText, sqlUserID, sqlDbmsSID, sqlOrgCode);
                                }
                                break;
                            case enDBType.DBTYPE_DM:
                            case enDBType.DBTYPE_SYBASE:
                            case enDBType.DBTYPE_IDS:
                                // Unchecked query in plain syntax, sorted by schema name.
                                strText = "SELECT SCHEMA_NAME," +
                                         "  ENTITY_CODE CODE," +
                                         "  " + this.entityComment + " DESCRIPTION," +
                                         "  ENTITY_SOURCE," +
                                         "  3 AUTHORITY_NO FROM MTX_META_OBJECT WHERE TYPE_NO = 8" +
                                         "  AND DBMS_SID = '{0}' " +
                                         " ORDER BY SCHEMA_NAME ASC";
                                strText = string.Format(strText, sqlDbmsSID);
                                break;
                            case enDBType.DBTYPE_POSTGRESQL:
                            case enDBType.DBTYPE_GBase:
                            case enDBType.DBTYPE_OCEANBASE:

                                // Same shape as the DB2 query, but the organization set comes from
                                // GET_ORG_REVERSE(OrgCode) plus OrgCode itself, and the constant
                                // selects need no dummy table.
                                strText = "SELECT SCHEMA_NAME, ENTITY_CODE CODE, A." + this.entityComment + " DESCRIPTION, ENTITY_SOURCE, AUTHORITY_NO FROM MTX_META_OBJECT A LEFT JOIN " +
                                    " ( " +
                                       "SELECT AUTH_OBJECT_CODE, OBJECT_CODE, MAX(AUTHORITY_NO) AUTHORITY_NO " +
                                       "FROM MTX_META_AUTHORITY A " +
                                       "WHERE AUTH_SUBJECT_CODE IN " +
                                                               "( " +
                                                               "SELECT ORG_CODE FROM GET_ORG_REVERSE('{2}') " +
                                                               "UNION " +
                                                               "SELECT GROUP_CODE FROM MTX_GROUP_LINK WHERE USER_CODE = '{0}' " +
                                                               "UNION " +
                                                                 "SELECT '{0}' " +
                                                               "UNION " +
                                                                 "SELECT '{2}' " +
                                                          ") " +
                                       "AND AUTHORITY_NO > 0 " +
                                       "GROUP BY AUTH_OBJECT_CODE ,OBJECT_CODE " +
                                   ") B " +
                                   "ON A.ENTITY_CODE = B.AUTH_OBJECT_CODE " +
                                   "WHERE TYPE_NO = 8 " +
                                   "AND DBMS_SID = '{1}' ";
                                strText = string.Format(strText, sqlUserID, sqlDbmsSID, sqlOrgCode);
                                break;
                            default:
                                // Any other repository type uses the same unchecked text as the
                                // ORACLE case.
                                strText = "SELECT SCHEMA_NAME    as \"SCHEMA_NAME\" ,   ENTITY_CODE   as \"CODE\",   " + this.entityComment + "   as \"DESCRIPTION\" ,   ENTITY_SOURCE   as \"ENTITY_SOURCE\" ,   3               as \"AUTHORITY_NO\" FROM MTX_META_OBJECT WHERE TYPE_NO = 8   AND DBMS_SID = '{0}'  ORDER BY SCHEMA_NAME ASC";
                                strText = string.Format(strText, sqlDbmsSID);
                                break;
                        }

                        // Repository queries pass no row limit.
                        nRet = this.mConn.Execute(this.MTXRPTY, strText, schemaArgs);
                    }

       
                    // On an immediate failure the flag is cleared and this tag is dropped, so the
                    // next call starts over; the error event fires for this caller only.
                    if (nRet < 0)
                    {
                        schemaArgs.ErrorCode = (int)this.mConn.GetLastError().ErrorCode;
                        schemaArgs.ErrorMessage = this.mConn.GetLastError().ErrorMessage;
                        this.isSchemaRunning = false;
                        this.arrSchemaInfoTag.Remove(tag);
                        this.RaiseGetSchemaError(schemaArgs);
                    }
                }
                else
                {
                    // While a load is running, SetSchemaInfo will answer this tag later. Otherwise
                    // the schemas are already present, so the tag is answered now with
                    // args.paramTag holding them and leaves the queue.
                    if (!isSchemaRunning)
                    {
                        this.RaiseGetSchemaInfoEnd(schemaArgs);
                        this.arrSchemaInfoTag.Remove(tag);
                    }
                }
            }
            return nRet;
        }

        /// <summary>
        /// 获取每个Schmea下的表信息
        /// </summary>
        /// <param name="tag">tag对象</param>
        /// <param name="scheInfo">Schema对象</param>
        /// <returns></returns>
        public int GetTableInfo(SchemaInfo scheInfo, enTableType tableType, object tag)
        {
            int nRet = 0;

            // While this schema's query is out, a second caller only joins the waiting list at the
            // bottom of the method, without a second query.
            if (!this.dicExecutingTableInfo.ContainsKey(scheInfo.Code))
            {
                SchemaArgs schemaArgs = new SchemaArgs();
                schemaArgs.SchemaType = enSchemaType.SCHEMATYPE_TABLE;
                schemaArgs.TableType = tableType;
                schemaArgs.tag = tag;
                schemaArgs.paramTag = scheInfo;
                schemaArgs.sender = this;

                // Initial means never loaded, or reset after a failure. SetTableInfo leaves the
                // state at Executing after filling the lists, so any later call made when no query
                // is out is answered at once from the lists already on the SchemaInfo.
                if (scheInfo.TablesState == enExecuteState.Initial)
                {
                    scheInfo.TablesState = enExecuteState.Executing;
                    // All six lists are replaced before the query, so rows from a reload never mix
                    // with earlier ones.
                    scheInfo.Views = new InfoCollectionBase<TableInfo>();
                    scheInfo.Tables = new InfoCollectionBase<TableInfo>();
                    scheInfo.Folders = new InfoCollectionBase<TableInfo>();
                    scheInfo.Synonyms = new InfoCollectionBase<TableInfo>();
                    scheInfo.TableInfos = new InfoCollectionBase<TableInfo>();
                    scheInfo.MaterializedView = new InfoCollectionBase<TableInfo>();

                    this.mTags.Add(schemaArgs);
                    if (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_WEBSERVICE)
                        nRet = this.mConn.ExecuteService("S010"/*schemaType*/,
                                         schemaArgs,
                                         this.dbmsCode/*dbmsCode*/,
                                         scheInfo.Name/*scheamName*/,
                                         scheInfo.Name/*owner*/,
                                         "%",
                                         string.Empty,/*tablename*/
                                         string.Empty,
                                         string.Empty,
                                         string.Empty,
                                         string.Empty);
                    else if (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTIONCONNECTION || this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTDBCONNECTION)
                    {
                        string strText = "";
                        // The owner text comes from the schema's PhysicalCode (its ENTITY_SOURCE),
                        // and the hierarchy queries start from its Code.
                        string sqlName = SqlText(scheInfo.Name);
                        string sqlOwner = SqlText(scheInfo.PhysicalCode);
                        string sqlCode = SqlText(scheInfo.Code);
                        string sqlUserID = SqlText(this.userID);
                        string sqlOrgCode = SqlText(this.orgCode);
                        string sqlDbmsSID = SqlText(this.dbmsSID);

                        switch (this.mConn.RepositoryProperty.DBType)
                        {
                            case enDBType.DBTYPE_ORACLE:
                                // Joins MTX_META_RELATION for each object's parent code; OWNER is
                                // a literal copy of the schema's PhysicalCode. Placeholders: {0}
                                // schema name, {1} owner, {2} DBMS_SID.
                                strText = "    SELECT  T1.SCHEMA_NAME         AS \"SCHEMA_NAME\",       '{1}'                  AS \"OWNER\",       T1.ENTITY_LOGICALNAME  AS \"TABLE_NAME\",       T1." + this.entityComment + " AS \"TABLE_DESC\",       T1.ENTITY_CODE         AS  \"ENTITY_CODE\",       T1.ENTITY_SOURCE       AS \"ENTITY_SOURCE\",       T1.TYPE_NO             AS \"TABLE_TYPE\",       T2.P_ENTITY_CODE       AS \"PARENT_ENTITY_CODE\",                 3           AS \"AUTHORITY_NO\"     FROM MTX_META_OBJECT T1       INNER JOIN MTX_META_RELATION T2 ON    T1.ENTITY_CODE = T2.ENTITY_CODE       WHERE T1.SCHEMA_NAME    = '{0}'       AND T1.DBMS_SID = '{2}'  ORDER BY T1.ENTITY_LOGICALNAME ASC ";
                                strText = string.Format(strText,
                                                         sqlName/*scheamName*/,
                                                         sqlOwner/*owner*/,
                                                         sqlDbmsSID);
                                break;
                            case enDBType.DBTYPE_DB2:
                                // Walks the object hierarchy below the schema code with
                                // get_rchilds4mtx_meta_relation, leaving out the schema row
                                // itself, and left-joins the user's highest grant as in the schema
                                // query; there is no DBMS_SID filter. Placeholders: {0} name, {1}
                                // owner, {2} schema code, {3} user, {4} organization.
                                strText = "SELECT SCHEMA_NAME, OWNER, TABLE_NAME, TABLE_DESC, ENTITY_CODE, ENTITY_SOURCE, TABLE_TYPE, PARENT_ENTITY_CODE, AUTHORITY_NO FROM " +
                                    "    ( " +
                                    "        SELECT '{0}' SCHEMA_NAME, '{1}' OWNER, ENTITY_LOGICALNAME TABLE_NAME, NVL(M." + this.entityComment + ", M.ENTITY_COMMENTS) TABLE_DESC, ENTITY_CODE, ENTITY_SOURCE, TYPE_NO TABLE_TYPE, PARENT_ENTITY_CODE " +
                                    "        FROM TABLE(get_rchilds4mtx_meta_relation('{2}')) AS T, MTX_META_OBJECT AS M " +
                                    "         WHERE T.id = M.ENTITY_CODE And M.ENTITY_CODE <> '{2}'   " +
                                    "    ) A LEFT JOIN " +
                                    "    ( " +
                                    "        SELECT AUTH_OBJECT_CODE, OBJECT_CODE, MAX(AUTHORITY_NO) AUTHORITY_NO " +
                                    "        FROM MTX_META_AUTHORITY A " +
                                    "        WHERE AUTH_SUBJECT_CODE IN " +
                                    "                              ( " +
                                    "                                SELECT ID FROM " +
                                    "                                TABLE(get_rchilds4mtx_org2('{4}')) " +
                                    "                                UNION " +
                                    "                                 SELECT GROUP_CODE FROM MTX_GROUP_LINK WHERE USER_CODE = '{3}' " +
                                    "                                UNION " +
                                    "                                SELECT '{3}' FROM sysibm.sysdummy1 " +
                                    "                             ) " +
                                    "         AND AUTHORITY_NO > 0 " +
                                    "         GROUP BY AUTH_OBJECT_CODE ,OBJECT_CODE " +
                                    "     ) B ON A.ENTITY_CODE = B.AUTH_OBJECT_CODE ";
                                strText = string.Format(strText,
                                                        sqlName/*scheamName*/,
                                                        sqlOwner/*owner*/,
                                                        sqlCode,
                                                        sqlUserID, sqlOrgCode);
                                break;
                            case enDBType.DBTYPE_MSSQLSERVER:
                            case enDBType.DBTYPE_MySQL:
                                // Unchecked query joined with MTX_META_RELATION for parent codes;
                                // every row reports AUTHORITY_NO 3.
                                strText = " SELECT  A.SCHEMA_NAME,       '{1}' as OWNER,       A.ENTITY_LOGICALNAME as TABLE_NAME,       A." + this.entityComment + " as TABLE_DESC,       A.ENTITY_CODE as ENTITY_CODE,       A.ENTITY_SOURCE,       A.TYPE_NO AS TABLE_TYPE,       B.P_ENTITY_CODE AS PARENT_ENTITY_CODE,       3 AS AUTHORITY_NO     FROM MTX_META_OBJECT A,       MTX_META_RELATION B       WHERE A.ENTITY_CODE = B.ENTITY_CODE       AND A.SCHEMA_NAME = '{0}'       AND A.DBMS_SID = '{2}'  ORDER BY TABLE_NAME ASC ";
                                strText = string.Format(strText,
                                                         sqlName/*scheamName*/,
                                                         sqlOwner/*owner*/,
                                                         sqlDbmsSID);

                                break;
                            case enDBType.DBTYPE_DB2Z:
                            case enDBType.DBTYPE_DB2AS:
                                if (this.isNoAuthority)
                                {
                                    // The unchecked variant also returns objects stored under the
                                    // PUBLIC schema, with the description falling back to
                                    // ENTITY_COMMENTS.
                                    strText = "    SELECT  A.SCHEMA_NAME,       '{1}' OWNER,       ENTITY_LOGICALNAME TABLE_NAME,       NVL(A." + this.entityComment + ", A.ENTITY_COMMENTS) TABLE_DESC,       A.ENTITY_CODE ENTITY_CODE,       ENTITY_SOURCE,       TYPE_NO TABLE_TYPE,       B.P_ENTITY_CODE PARENT_ENTITY_CODE,      3 AUTHORITY_NO     FROM MTX_META_OBJECT A        INNER JOIN MTX_META_RELATION B ON A.ENTITY_CODE = B.ENTITY_CODE       WHERE (A.SCHEMA_NAME = '{0}' OR A.SCHEMA_NAME = 'PUBLIC')       AND A.DBMS_SID = '{2}'  ORDER BY  TABLE_NAME ASC ";
                                    strText = string.Format(strText,
                                                            sqlName/*scheamName*/,
                                                            sqlOwner/*owner*/,
                                                            sqlDbmsSID);

                                }
                                else
                                {
                                    // Objects are found by parent codes that begin with the schema
                                    // code and a dot, e.g. DB1.HR matches DB1.HR.X and DB1.HR.X.Y.
                                    // Grants are limited to object codes starting with DBMS_SID
                                    // ({5}), and objects without a grant are dropped by the WHERE
                                    // match.
                                    strText = " SELECT SCHEMA_NAME,   OWNER,   TABLE_NAME,   TABLE_DESC,   ENTITY_CODE,   ENTITY_SOURCE,   TABLE_TYPE,   PARENT_ENTITY_CODE,   AUTHORITY_NO  FROM (     SELECT '{0}' SCHEMA_NAME,       '{1}' OWNER,       ENTITY_LOGICALNAME TABLE_NAME,       NVL(A." + this.entityComment + ", A.ENTITY_COMMENTS) TABLE_DESC,       A.ENTITY_CODE,       ENTITY_SOURCE,       TYPE_NO TABLE_TYPE,       B.P_ENTITY_CODE PARENT_ENTITY_CODE     FROM MTX_META_OBJECT A,       MTX_META_RELATION B     WHERE B.P_ENTITY_CODE LIKE '{2}.%'       AND A.ENTITY_CODE = B.ENTITY_CODE ) A ,   (     SELECT AUTH_OBJECT_CODE,       OBJECT_CODE,       MAX(AUTHORITY_NO) AUTHORITY_NO     FROM MTX_META_AUTHORITY A     WHERE auth_object_code like '{5}%'       and AUTH_SUBJECT_CODE IN (         SELECT ORG_CODE         FROM MTX_ORG B START WITH ORG_CODE = '{4}' CONNECT BY PRIOR B.PARENT_ORG_CODE = B.ORG_CODE         UNION         SELECT GROUP_CODE         FROM MTX_GROUP_LINK         WHERE USER_CODE = '{3}'         UNION         SELECT '{3}'         FROM DUAL )       AND AUTHORITY_NO > 0     GROUP BY AUTH_OBJECT_CODE, OBJECT_CODE ) B  WHERE A.ENTITY_CODE = B.AUTH_OBJECT_CODE  ORDER BY TABLE_NAME ASC ";
                                    strText = string.Format(strText,
                                                            sqlName/*scheamName*/,
                                                            sqlOwner/*owner*/,
                                                            sqlCode,
                                                            sqlUserID, sqlOrgCode, sqlDbmsSID);

                                }
                                break;
                            case enDBType.DBTYPE_SYBASE:
                            case enDBType.DBTYPE_IDS:
                                // ISNULL stands in for NVL in these dialects; the description
                                // falls back to ENTITY_COMMENTS.
                                strText = "    SELECT  A.SCHEMA_NAME,       '{1}' OWNER,       ENTITY_LOGICALNAME TABLE_NAME,       ISNULL(A." + this.entityComment + ", A.ENTITY_COMMENTS) TABLE_DESC,       A.ENTITY_CODE ENTITY_CODE,       ENTITY_SOURCE,       TYPE_NO TABLE_TYPE,       B.P_ENTITY_CODE PARENT_ENTITY_CODE,      3 AUTHORITY_NO     FROM MTX_META_OBJECT A,       MTX_META_RELATION B     WHERE A.ENTITY_CODE = B.ENTITY_CODE       AND A.SCHEMA_NAME = '{0}'       AND A.DBMS_SID = '{2}'  ORDER BY TABLE_NAME ASC ";
                                strText = string.Format(strText,
                                                        sqlName/*scheamName*/,
                                                        sqlOwner/*owner*/,
                                                        sqlDbmsSID);
                                break;
                            case enDBType.DBTYPE_DM:
                                // Identifiers are double-quoted, including the configured comment
                                // column, so that name is used exactly as written.
                                strText = "    SELECT  \"T1\".\"SCHEMA_NAME\"         AS \"SCHEMA_NAME\",                       '{1}'          AS \"OWNER\",       \"T1\".\"ENTITY_LOGICALNAME\"  AS \"TABLE_NAME\",       NVL(\"T1\".\"" + this.entityComment + "\", \"T1\".\"ENTITY_COMMENTS\") AS \"TABLE_DESC\",       \"T1\".\"ENTITY_CODE\"         AS  \"ENTITY_CODE\",       \"T1\".\"ENTITY_SOURCE\"       AS \"ENTITY_SOURCE\",       \"T1\".\"TYPE_NO\"             AS \"TABLE_TYPE\",       \"T2\".\"P_ENTITY_CODE\"       AS \"PARENT_ENTITY_CODE\",                             3        AS \"AUTHORITY_NO\"     FROM MTX_META_OBJECT \"T1\"       INNER JOIN MTX_META_RELATION \"T2\" ON    \"T1\".ENTITY_CODE = \"T2\".ENTITY_CODE       WHERE \"T1\".SCHEMA_NAME = '{0}'       AND \"T1\".DBMS_SID = '{2}'  ORDER BY TABLE_NAME ASC ";
                                strText = string.Format(strText,
                                                                         sqlName/*scheamName*/,
                                                                         sqlOwner/*owner*/,
                                                                         sqlDbmsSID);
                                break;
                            case enDBType.DBTYPE_POSTGRESQL:
                            case enDBType.DBTYPE_GBase:
                            case enDBType.DBTYPE_OCEANBASE:
                                // The unchecked variant filters by schema name only, not DBMS_SID,
                                // and needs just the name and owner arguments.
                                if (this.isNoAuthority)
                                {
                                    strText = "    SELECT  '{0}' SCHEMA_NAME,       '{1}' OWNER,       ENTITY_LOGICALNAME TABLE_NAME,       CASE WHEN A." + this.entityComment + " IS NULL THEN A.ENTITY_COMMENTS ELSE A." + this.entityComment + " END TABLE_DESC,       A.ENTITY_CODE ENTITY_CODE,       ENTITY_SOURCE,       TYPE_NO TABLE_TYPE,       B.P_ENTITY_CODE PARENT_ENTITY_CODE,      3 AUTHORITY_NO     FROM MTX_META_OBJECT A,       MTX_META_RELATION B       where A.ENTITY_CODE = B.ENTITY_CODE       AND A.SCHEMA_NAME = '{0}'  ORDER BY TABLE_NAME ASC ";
                                    strText = string.Format(strText,
                                                            sqlName/*scheamName*/,
                                                            sqlOwner/*owner*/);
                                }
                                else
                                {
                                    // The hierarchy comes from GETMETARELATION(schema code)
                                    // without the schema row itself, left-joined with grants to
                                    // GET_ORG_REVERSE(OrgCode), the user's groups, the user and
                                    // the organization.
                                    strText = "SELECT SCHEMA_NAME, OWNER, TABLE_NAME, TABLE_DESC, ENTITY_CODE, ENTITY_SOURCE, TABLE_TYPE, PARENT_ENTITY_CODE, AUTHORITY_NO FROM " +
                                        "    ( " +
                                        "        SELECT '{0}' SCHEMA_NAME, '{1}' OWNER, ENTITY_LOGICALNAME TABLE_NAME, " +
                                        "        CASE WHEN M." + this.entityComment + " IS NULL THEN M.ENTITY_COMMENTS ELSE M." + this.entityComment + " END " +
                                        "        TABLE_DESC, M.ENTITY_CODE, ENTITY_SOURCE, TYPE_NO TABLE_TYPE, T.P_ENTITY_CODE PARENT_ENTITY_CODE " +
                                        "        FROM GETMETARELATION('{2}') AS T, MTX_META_OBJECT AS M " +
                                        "         WHERE T.ENTITY_CODE = M.ENTITY_CODE And M.ENTITY_CODE <> '{2}'   " +
                                        "    ) A LEFT JOIN " +
                                        "    ( " +
                                        "        SELECT AUTH_OBJECT_CODE, OBJECT_CODE, MAX(AUTHORITY_NO) AUTHORITY_NO " +
                                        "        FROM MTX_META_AUTHORITY A " +
                                        "        WHERE AUTH_SUBJECT_CODE IN " +
                                        "                               ( " +
                                        "                                 SELECT ORG_CODE FROM GET_ORG_REVERSE('{4}') " +
                                        "                                 UNION " +
                                        "                                 SELECT GROUP_CODE FROM MTX_GROUP_LINK WHERE USER_CODE = '{3}' " +
                                        "                                 UNION " +
                                        "                                   SELECT '{3}' " +
                                        "                                 UNION " +
                                        "                                   SELECT '{4}' " +
                                        "                              ) " +
                                        "         AND AUTHORITY_NO > 0 " +
                                        "         GROUP BY AUTH_OBJECT_CODE ,OBJECT_CODE " +
                                        "     ) B ON A.ENTITY_CODE = B.AUTH_OBJECT_CODE ";
                                    strText = string.Format(strText,
                                                            sqlName/*scheamName*/,
                                                            sqlOwner/*owner*/,
                                                            sqlCode,
                                                            sqlUserID, sqlOrgCode);
                                }
                                break;
                            default:
                                // Any other repository type uses the same text as the ORACLE case.
                                strText = "    SELECT  T1.SCHEMA_NAME         AS \"SCHEMA_NAME\",       '{1}'                  AS \"OWNER\",       T1.ENTITY_LOGICALNAME  AS \"TABLE_NAME\",       T1." + this.entityComment + " AS \"TABLE_DESC\",       T1.ENTITY_CODE         AS  \"ENTITY_CODE\",       T1.ENTITY_SOURCE       AS \"ENTITY_SOURCE\",       T1.TYPE_NO             AS \"TABLE_TYPE\",       T2.P_ENTITY_CODE       AS \"PARENT_ENTITY_CODE\",                 3           AS \"AUTHORITY_NO\"     FROM MTX_META_OBJECT T1       INNER JOIN MTX_META_RELATION T2 ON    T1.ENTITY_CODE = T2.ENTITY_CODE       WHERE T1.SCHEMA_NAME    = '{0}'       AND T1.DBMS_SID = '{2}'  ORDER BY T1.ENTITY_LOGICALNAME ASC ";
                                strText = string.Format(strText,
                                                         sqlName/*scheamName*/,
                                                         sqlOwner/*owner*/,
                                                         sqlDbmsSID);
                                break;
                        }
                        nRet = this.mConn.Execute(this.MTXRPTY, strText, schemaArgs);
                    }
                    // The caller's tag is registered under the schema code after sending;
                    // SetTableInfo raises the event for every tag in this list and then removes
                    // the key.
                    ArrayList arrList = new ArrayList();

                    arrList.Add(tag);
                    this.dicExecutingTableInfo.Add(scheInfo.Code, arrList);

                    // On an immediate failure the state goes back to Initial and the key is
                    // removed, so the next call sends a fresh query.
                    if (nRet < 0)
                    {
                        schemaArgs.ErrorCode = (int)this.mConn.GetLastError().ErrorCode;
                        schemaArgs.ErrorMessage = this.mConn.GetLastError().ErrorMessage;
                        scheInfo.TablesState = enExecuteState.Initial;
                        this.dicExecutingTableInfo.Remove(scheInfo.Code);
                        this.RaiseGetSchemaError(schemaArgs);
                    }
                }
                else
                {
                    // Tables already loaded: answered at once, with args.paramTag being this
                    // SchemaInfo.
                    this.RaiseGetTableInfoEnd(schemaArgs);
                }
            }
            else
            {
                // The same tag is never queued twice under one schema, so each caller gets one
                // event.
                if (!this.dicExecutingTableInfo[scheInfo.Code].Contains(tag))
                    this.dicExecutingTableInfo[scheInfo.Code].Add(tag);
            }


            return nRet;
        }

        /// <summary>
        /// Searches objects whose name or description contains tableName. schemaName and
        /// searchOption reach only the service; the SQL path filters by the DBMS code instead.
        /// </summary>
        public int GetSearchTableInfo(string tableName, string schemaName, object tag, Int32 searchOption)
        {
            int nRet = 0;

            // The args are not added to mTags and carry no paramTag, which is how SetTableInfo
            // tells a search apart from a table listing.
            SchemaArgs schemaArgs = new SchemaArgs();
            schemaArgs.SchemaType = enSchemaType.SCHEMATYPE_SEARCHTABLE;
            schemaArgs.tag = tag;
            schemaArgs.sender = this;

            if (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_WEBSERVICE)
                nRet = this.mConn.ExecuteService("S030"/*schemaType*/,
                                 schemaArgs,
                                 this.dbmsCode/*dbmsCode*/,
                                 schemaName/*scheamName*/,
                                 "%"/*owner*/,
                                 "%",
                                 string.Format("%{0}%", tableName.ToUpperInvariant())/*tablename*/,
                                 System.Convert.ToString(searchOption),
                                 string.Empty,
                                 string.Empty,
                                 string.Empty);
            else if (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTIONCONNECTION || this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTDBCONNECTION)
            {
                string strText = "";
                // Placeholders in every dialect below: {0} search text, {1} DBMS code, {2} user,
                // {3} organization; texts that leave some unused still format, since string.Format
                // ignores extra arguments.
                string sqlTableName = SqlText(tableName);
                string sqlDbmsCode = SqlText(this.dbmsCode);
                string sqlUserID = SqlText(this.userID);
                string sqlOrgCode = SqlText(this.orgCode);

                switch (this.mConn.RepositoryProperty.DBType)
                {
                    case enDBType.DBTYPE_ORACLE:
                        // Matches the text in the logical name and both comment columns as typed,
                        // without UPPER. DBMS_SID must be one listed for the code in MTX_DBMS or
                        // carried by any object with that DBMS_CODE, and rows whose TYPE_NO is in
                        // the NOT IN list are left out.
                        strText = "SELECT SCHEMA_NAME AS \"SCHEMA_NAME\" , SCHEMA_NAME  AS \"OWNER\", ENTITY_LOGICALNAME AS \"TABLE_NAME\"," + this.entityComment + " AS \"TABLE_DESC\" , ENTITY_CODE  AS \"ENTITY_CODE\",  ENTITY_SOURCE  AS \"ENTITY_SOURCE\", TYPE_NO AS \"TABLE_TYPE\", 3  AS \"AUTHORITY_NO\" FROM MTX_META_OBJECT WHERE (ENTITY_LOGICALNAME LIKE '%{0}%' OR " + this.entityComment + " LIKE '%{0}%'  OR ENTITY_COMMENTS LIKE '%{0}%' )   AND DBMS_SID IN (                     SELECT DBMS_SID FROM MTX_DBMS WHERE DBMS_CODE = '{1}'                    UNION ALL                    SELECT DISTINCT DBMS_SID FROM MTX_META_OBJECT WHERE DBMS_CODE = '{1}'                    ) AND  TYPE_NO NOT IN( 11,12,13, 9) ";
                        strText = string.Format(strText,
                            sqlTableName, sqlDbmsCode, sqlUserID, sqlOrgCode);
                        break;
                    case enDBType.DBTYPE_DB2:
                        // Same search with the pattern upper-cased and the user's highest grant
                        // left-joined; rows with no grant keep a null AUTHORITY_NO, which
                        // SetTableInfo stores as 0.
                        strText = "SELECT SCHEMA_NAME, SCHEMA_NAME OWNER, ENTITY_LOGICALNAME TABLE_NAME, NVL(A." + this.entityComment + ", A.ENTITY_COMMENTS) TABLE_DESC, ENTITY_CODE, ENTITY_SOURCE, TYPE_NO TABLE_TYPE, AUTHORITY_NO  FROM MTX_META_OBJECT A LEFT JOIN  " +
                            " (" +
                                "SELECT AUTH_OBJECT_CODE, OBJECT_CODE, MAX(AUTHORITY_NO) AUTHORITY_NO " +
                                "FROM MTX_META_AUTHORITY A " +
                                "WHERE AUTH_SUBJECT_CODE IN " +
                                                        "( " +
                                                          "SELECT ID FROM " +
                                                         "TABLE(get_rchilds4mtx_org2('{3}')) "+
                                                         "UNION " +
                                                          "SELECT GROUP_CODE FROM MTX_GROUP_LINK WHERE USER_CODE = '{2}' " +
                                                          "UNION " +
                                                             "SELECT '{2}' FROM sysibm.sysdummy1 " +
                                                       ") " +
                                "AND AUTHORITY_NO > 0 " +
                                 "GROUP BY AUTH_OBJECT_CODE, OBJECT_CODE " +
                            " ) B " +
                            " ON A.ENTITY_CODE = B.AUTH_OBJECT_CODE AND TYPE_NO NOT IN( 11,12,13, 9) " +
                            " WHERE (ENTITY_LOGICALNAME LIKE UPPER('%{0}%') OR A." + this.entityComment + " LIKE UPPER('%{0}%') OR A.ENTITY_COMMENTS LIKE UPPER('%{0}%') )" +
                            " AND DBMS_SID IN (" +
                                "SELECT DBMS_SID FROM MTX_DBMS  WHERE DBMS_CODE = '{1}' " +
                                "UNION ALL " +
                                "SELECT DBMS_SID FROM MTX_META_OBJECT WHERE DBMS_CODE = '{1}' " +
                                ")";
                        strText = string.Format(strText,
                            sqlTableName, sqlDbmsCode, sqlUserID, sqlOrgCode);
                        break;
                    case enDBType.DBTYPE_MSSQLSERVER:
                    case enDBType.DBTYPE_MySQL:
                        // Builds the organization set with session variables (@start_with, @id,
                        // @level) and GETORG(), starting from the user's ORG_CODE in MTX_USER, so
                        // OrgCode ({3}) is not used in this text.
                        strText = "SELECT SCHEMA_NAME, SCHEMA_NAME OWNER, ENTITY_LOGICALNAME TABLE_NAME, NVL(A." + this.entityComment + ", A.ENTITY_COMMENTS) " +
                            " TABLE_DESC, ENTITY_CODE, " +
                            " ENTITY_SOURCE, TYPE_NO TABLE_TYPE, AUTHORITY_NO  FROM MTX_META_OBJECT A LEFT JOIN  " +
                            " (" +
                            "SELECT AUTH_OBJECT_CODE, OBJECT_CODE, MAX(AUTHORITY_NO) AUTHORITY_NO " +
                            "FROM MTX_META_AUTHORITY A WHERE AUTH_SUBJECT_CODE IN " +
                            "( " +
                              "SELECT CONCAT(REPEAT('  ', level  - 1), d.ORG_NAME) AS org_code FROM " +
                                    "(" +
                                   "SELECT GETORG() AS id, @level as level " +
                                        "FROM    (" +
                                                "SELECT  @start_with := (SELECT ORG_CODE FROM MTX_USER WHERE USER_CODE = '{2}'), " +
                                                "             @id := @start_with, " +
                                                "            @level := 0" +
                                               ") vars,MTX_ORG" +
                                                "   WHERE   @id IS NOT NULL" +
                                   ") func" +
                                   " Join MTX_ORG d" +
                                   " ON func.id = d.ORG_CODE " +
                                 "UNION " +
                              "SELECT GROUP_CODE FROM MTX_GROUP_LINK WHERE USER_CODE = '{2}' " +
                              "UNION " +
                                "SELECT '{2}'" +
                           ") " +
                            "AND AUTHORITY_NO > 0 " +
                             "GROUP BY AUTH_OBJECT_CODE, OBJECT_CODE " +
                            " ) B " +
                            " ON A.ENTITY_CODE = B.AUTH_OBJECT_CODE AND A.TYPE_NO NOT IN( 11,12,13, 9) " +
                            " WHERE (ENTITY_LOGICALNAME LIKE UPPER('%{0}%') OR A." + this.entityComment + " LIKE UPPER('%{0}%') OR A.ENTITY_COMMENTS LIKE UPPER('%{0}%') ) " +
                            " AND DBMS_SID IN (" +
                            "SELECT DBMS_SID FROM MTX_DBMS WHERE DBMS_CODE = '{1}' " +
                            "UNION ALL " +
                            "SELECT DISTINCT DBMS_SID FROM MTX_META_OBJECT WHERE DBMS_CODE = '{1}' " +
                            ")";
                        strText = string.Format(strText,
                            sqlTableName, sqlDbmsCode, sqlUserID, sqlOrgCode);
                        break;
                    case enDBType.DBTYPE_DB2Z:
                        // Only DB2Z is listed in this method; DB2AS falls to the default query.
                        if (this.isNoAuthority)
                        {
                            strText = "SELECT SCHEMA_NAME, SCHEMA_NAME OWNER, ENTITY_LOGICALNAME TABLE_NAME, NVL(" + this.entityComment + ", ENTITY_COMMENTS) TABLE_DESC, ENTITY_CODE, ENTITY_SOURCE, TYPE_NO TABLE_TYPE, 3 AUTHORITY_NO" +
                            " FROM MTX_META_OBJECT WHERE (ENTITY_LOGICALNAME LIKE UPPER('%{0}%') OR " + this.entityComment + " LIKE UPPER('%{0}%') OR ENTITY_COMMENTS LIKE UPPER('%{0}%') ) " +
                             " AND DBMS_SID IN (" +
                             "SELECT DBMS_SID FROM MTX_DBMS WHERE DBMS_CODE = '{1}' " +
                             "UNION ALL " +
                             "SELECT DISTINCT DBMS_SID FROM MTX_META_OBJECT WHERE DBMS_CODE = '{1}' " +
                             ") AND TYPE_NO NOT IN( 11,12,13, 9) ";

                            strText = string.Format(strText,
                               sqlTableName, sqlDbmsCode, sqlUserID, sqlOrgCode);
                        }
                        else
                        {
                            // Grants come from the upward CONNECT BY walk from OrgCode, the user's
                            // groups and the user itself.
                            strText = "SELECT SCHEMA_NAME, SCHEMA_NAME OWNER, ENTITY_LOGICALNAME TABLE_NAME, NVL(A." + this.entityComment + ", A.ENTITY_COMMENTS)" +
                              " TABLE_DESC, ENTITY_CODE," +
                              " ENTITY_SOURCE, TYPE_NO TABLE_TYPE, AUTHORITY_NO  FROM MTX_META_OBJECT A LEFT JOIN " +
                              " (" +
                              "  SELECT AUTH_OBJECT_CODE, OBJECT_CODE, MAX(AUTHORITY_NO) AUTHORITY_NO " +
                              "  FROM MTX_META_AUTHORITY A WHERE AUTH_SUBJECT_CODE IN " +
                              "                         ( " +
                              "                           SELECT ORG_CODE FROM MTX_ORG B " +
                              "                           START WITH ORG_CODE = '{3}' " +
                              "                           CONNECT BY PRIOR B.PARENT_ORG_CODE = B.ORG_CODE " +
                              "                          UNION " +
                               "                           SELECT GROUP_CODE FROM MTX_GROUP_LINK WHERE USER_CODE = '{2}' " +
                              "                          UNION " +
                              "                             SELECT '{2}' FROM DUAL " +
                              "                      ) " +
                              " AND AUTHORITY_NO > 0 " +
                              "  GROUP BY AUTH_OBJECT_CODE, OBJECT_CODE" +
                              " ) B" +
                              " ON A.ENTITY_CODE = B.AUTH_OBJECT_CODE  AND A.TYPE_NO NOT IN( 11,12,13, 9) " +
                              " WHERE (ENTITY_LOGICALNAME LIKE UPPER('%{0}%') OR A." + this.entityComment + " LIKE UPPER('%{0}%')  OR A.ENTITY_COMMENTS LIKE UPPER('%{0}%')  ) " +
                              " AND DBMS_SID IN (" +
                              "SELECT DBMS_SID FROM MTX_DBMS WHERE DBMS_CODE = '{1}' " +
                              "UNION ALL " +
                              "SELECT DISTINCT DBMS_SID FROM MTX_META_OBJECT WHERE DBMS_CODE = '{1}' " +
                              ")";
                            strText = string.Format(strText,
                                       sqlTableName, sqlDbmsCode, sqlUserID, sqlOrgCode);
                        }
                        break;
                    case enDBType.DBTYPE_POSTGRESQL:
                    case enDBType.DBTYPE_GBase:
                    case enDBType.DBTYPE_OCEANBASE:
                        // CASE WHEN stands in for NVL, and the organization set comes from
                        // GET_ORG_REVERSE(OrgCode) plus the user, groups and organization.
                        strText = "SELECT SCHEMA_NAME, SCHEMA_NAME OWNER, ENTITY_LOGICALNAME TABLE_NAME, CASE WHEN A." + this.entityComment + " " +
                            " IS NULL THEN A.ENTITY_COMMENTS ELSE A." + this.entityComment + " END TABLE_DESC, ENTITY_CODE, " +
                            " ENTITY_SOURCE, TYPE_NO TABLE_TYPE, AUTHORITY_NO  FROM MTX_META_OBJECT A LEFT JOIN  " +
                            " (" +
                            "SELECT AUTH_OBJECT_CODE, OBJECT_CODE, MAX(AUTHORITY_NO) AUTHORITY_NO " +
                            "FROM MTX_META_AUTHORITY A WHERE AUTH_SUBJECT_CODE IN " +
                            "( " +
                             "SELECT ORG_CODE FROM GET_ORG_REVERSE('{3}') " +
                            "UNION " +
                            "SELECT GROUP_CODE FROM MTX_GROUP_LINK WHERE USER_CODE = '{2}' " +
                            "UNION " +
                              "SELECT '{2}' " +
                            "UNION " +
                              "SELECT '{3}' " +
                           ") " +
                            "AND AUTHORITY_NO > 0 " +
                             "GROUP BY AUTH_OBJECT_CODE, OBJECT_CODE" +
                            " ) B" +
                            " ON A.ENTITY_CODE = B.AUTH_OBJECT_CODE AND A.TYPE_NO NOT IN( 11,12,13, 9) " +
                            " WHERE (ENTITY_LOGICALNAME LIKE UPPER('%{0}%') OR A." + this.entityComment + " LIKE UPPER('%{0}%') OR A.ENTITY_COMMENTS LIKE UPPER('%{0}%') ) " +
                            " AND DBMS_SID IN (" +
                            "SELECT DBMS_SID FROM MTX_DBMS WHERE DBMS_CODE = '{1}' " +
                            "UNION ALL " +
                            "SELECT DISTINCT DBMS_SID FROM MTX_META_OBJECT WHERE DBMS_CODE = '{1}' " +
                            ")";
                        strText = string.Format(strText,
                            sqlTableName, sqlDbmsCode, sqlUserID, sqlOrgCode);
                        break;
                    default:
                        // Matches the logical name and the configured comment column only, with no
                        // authority check.
                        strText = "SELECT SCHEMA_NAME AS \"SCHEMA_NAME\" , SCHEMA_NAME  AS \"OWNER\", ENTITY_LOGICALNAME AS \"TABLE_NAME\"," + this.entityComment + " AS \"TABLE_DESC\" , ENTITY_CODE  AS \"ENTITY_CODE\",  ENTITY_SOURCE  AS \"ENTITY_SOURCE\", TYPE_NO AS \"TABLE_TYPE\", 3  AS \"AUTHORITY_NO\" FROM MTX_META_OBJECT WHERE (ENTITY_LOGICALNAME LIKE '%{0}%' OR " + this.entityComment + " LIKE '%{0}%')  AND DBMS_SID IN (                     SELECT DBMS_SID FROM MTX_DBMS WHERE DBMS_CODE = '{1}'                    UNION ALL                    SELECT DISTINCT DBMS_SID FROM MTX_META_OBJECT WHERE DBMS_CODE = '{1}'                    ) AND  TYPE_NO NOT IN(11,12,13, 9) ";
                        strText = string.Format(strText,
                            sqlTableName, sqlDbmsCode, sqlUserID, sqlOrgCode);
                        break;
                }
                nRet = this.mConn.Execute(this.MTXRPTY, strText, schemaArgs);
            }

            // A negative result copies the connection's last error into the args and raises
            // OnGetSchemaError before returning.
            if (nRet < 0)
            {
                schemaArgs.ErrorCode = (int)this.mConn.GetLastError().ErrorCode;
                schemaArgs.ErrorMessage = this.mConn.GetLastError().ErrorMessage;
                this.RaiseGetSchemaError(schemaArgs);
            }
            return nRet;
        }
        

        /// <summary>
        /// Searches without a schema. The service path passes an empty schema name with the same
        /// service code as the table listing, and the SQL path searches across all schemas.
        /// </summary>
        public int GetSearchTableInfo(string tableName, object tag)
        {
            int nRet = 0;

            SchemaArgs schemaArgs = new SchemaArgs();
            schemaArgs.SchemaType = enSchemaType.SCHEMATYPE_SEARCHTABLE;
            schemaArgs.tag = tag;
            schemaArgs.sender = this;

            if (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_WEBSERVICE)
                nRet = this.mConn.ExecuteService("S010"/*schemaType*/,
                                 schemaArgs,
                                 this.dbmsCode/*dbmsCode*/,
                                 ""/*scheamName*/,
                                 "%"/*owner*/,
                                 "%",
                                 string.Format("%{0}%", tableName.ToUpperInvariant())/*tablename*/,
                                 string.Empty,
                                 string.Empty,
                                 string.Empty,
                                 string.Empty);
            else if (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTIONCONNECTION || this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTDBCONNECTION)
            {
                string strText = "";
                string sqlTableName = SqlText(tableName);
                string sqlDbmsCode = SqlText(this.dbmsCode);
                string sqlUserID = SqlText(this.userID);
                string sqlOrgCode = SqlText(this.orgCode);
                switch (this.mConn.RepositoryProperty.DBType)
                {
                    case enDBType.DBTYPE_ORACLE:
                        // Matches the logical name only, with no DBMS filter; OWNER is filled with
                        // the DBMS code literal ({1}) rather than a column.
                        strText = "    SELECT  T1.SCHEMA_NAME        AS \"SCHEMA_NAME\" ,                       '{1}'   AS \"OWNER\",       T1.ENTITY_LOGICALNAME   AS \"TABLE_NAME\",       T1." + this.entityComment + " AS \"TABLE_DESC\",       T1.ENTITY_CODE          AS  \"ENTITY_CODE\" ,       T1.ENTITY_SOURCE        AS \"ENTITY_SOURCE\" ,       T1.TYPE_NO              AS \"TABLE_TYPE\" ,       T2.P_ENTITY_CODE        AS \"PARENT_ENTITY_CODE\" ,                     3         AS \"AUTHORITY_NO\"     FROM MTX_META_OBJECT T1       INNER JOIN MTX_META_RELATION T2 ON    T1.ENTITY_CODE = T2.ENTITY_CODE   WHERE T1.ENTITY_LOGICALNAME LIKE '%{0}%'  ORDER BY T1.ENTITY_LOGICALNAME ASC ";
                        strText = string.Format(strText,
                                                        sqlTableName, sqlDbmsCode, sqlUserID, sqlOrgCode);
                        break;
                    case enDBType.DBTYPE_DB2:
                        // Searches the logical name and the configured comment column,
                        // upper-cased, within the DBMS's SIDs, with grants from
                        // get_rchilds4mtx_org2, the user's groups and the user.
                        strText = "SELECT SCHEMA_NAME, SCHEMA_NAME OWNER, ENTITY_LOGICALNAME TABLE_NAME, NVL(A." + this.entityComment + ", A.ENTITY_COMMENTS) TABLE_DESC, ENTITY_CODE, ENTITY_SOURCE, TYPE_NO TABLE_TYPE, AUTHORITY_NO  FROM MTX_META_OBJECT A LEFT JOIN  " +
                            " (" +
                            "  SELECT AUTH_OBJECT_CODE, OBJECT_CODE, MAX(AUTHORITY_NO) AUTHORITY_NO " +
                            "  FROM MTX_META_AUTHORITY A " +
                            "  WHERE AUTH_SUBJECT_CODE IN " +
                            "                         ( " +
                            "                           SELECT ID FROM " +
                            "                           TABLE(get_rchilds4mtx_org2('{3}')) " +
                            "                           UNION " +
                            "                           SELECT GROUP_CODE FROM MTX_GROUP_LINK WHERE USER_CODE = '{2}' " +
                            "                           UNION " +
                            "                              SELECT '{2}' FROM sysibm.sysdummy1 " +
                            "                         ) " +
                            "  AND AUTHORITY_NO > 0 " +
                            "  GROUP BY AUTH_OBJECT_CODE, OBJECT_CODE " +
                            " ) B " +
                            " ON A.ENTITY_CODE = B.AUTH_OBJECT_CODE " +
                            " WHERE (ENTITY_LOGICALNAME LIKE UPPER('%{0}%') OR A." + this.entityComment + " LIKE UPPER('%{0}%')) " +
                            " AND DBMS_SID IN (" +
                            "SELECT DBMS_SID FROM MTX_DBMS WHERE DBMS_CODE = '{1}' " +
                            "UNION ALL " +
                            "SELECT DISTINCT DBMS_SID FROM MTX_META_OBJECT WHERE DBMS_CODE = '{1}' " +
                            ")";
                        strText = string.Format(strText,
                                                        sqlTableName, sqlDbmsCode, sqlUserID, sqlOrgCode);
                        break;
                    case enDBType.DBTYPE_DB2Z:
                        // Only DB2Z is listed here; DB2AS, MSSQLSERVER and MySQL fall to the
                        // default query.
                        if (this.isNoAuthority)
                        {
                            strText = "SELECT SCHEMA_NAME, SCHEMA_NAME OWNER, ENTITY_LOGICALNAME TABLE_NAME, NVL(" + this.entityComment + ", ENTITY_COMMENTS) TABLE_DESC, ENTITY_CODE, ENTITY_SOURCE, TYPE_NO TABLE_TYPE, 3 AUTHORITY_NO" +
                                " FROM MTX_META_OBJECT WHERE (ENTITY_LOGICALNAME LIKE UPPER('%{0}%') OR " + this.entityComment + " LIKE UPPER('%{0}%') OR ENTITY_COMMENTS LIKE UPPER('%{0}%') ) " +
                                " AND DBMS_SID IN (" +
                                "SELECT DBMS_SID FROM MTX_DBMS WHERE DBMS_CODE = '{1}' " +
                                "UNION ALL " +
                                "SELECT DISTINCT DBMS_SID FROM MTX_META_OBJECT WHERE DBMS_CODE = '{1}' " +
                                ")";
                            strText = string.Format(strText,
                                                        sqlTableName, sqlDbmsCode, sqlUserID, sqlOrgCode);
                        }
                        else
                        {
                            strText = "SELECT SCHEMA_NAME, SCHEMA_NAME OWNER, ENTITY_LOGICALNAME TABLE_NAME, NVL(A." + this.entityComment + ", A.ENTITY_COMMENTS) TABLE_DESC, ENTITY_CODE, ENTITY_SOURCE, TYPE_NO TABLE_TYPE, AUTHORITY_NO  FROM MTX_META_OBJECT A LEFT JOIN " +
                                " (" +
                                "  SELECT AUTH_OBJECT_CODE, OBJECT_CODE, MAX(AUTHORITY_NO) AUTHORITY_NO " +
                                "  FROM MTX_META_AUTHORITY A " +
                                "  WHERE AUTH_SUBJECT_CODE IN " +
                                "                         ( " +
                                "                           SELECT ORG_CODE FROM MTX_ORG B " +
                                "                           START WITH ORG_CODE = '{3}' " +
                                "                           CONNECT BY PRIOR B.PARENT_ORG_CODE = B.ORG_CODE " +
                                "                           UNION " +
                                "                           SELECT GROUP_CODE FROM MTX_GROUP_LINK WHERE USER_CODE = '{2}' " +
                                "                           UNION " +
                                "                              SELECT '{2}' FROM DUAL " +
                                "                         ) " +
                                "  AND AUTHORITY_NO > 0 " +
                                "  GROUP BY AUTH_OBJECT_CODE, OBJECT_CODE " +
                                " ) B " +
                                " ON A.ENTITY_CODE = B.AUTH_OBJECT_CODE " +
                                " WHERE (ENTITY_LOGICALNAME LIKE UPPER('%{0}%') OR A." + this.entityComment + " LIKE UPPER('%{0}%')) " +
                                " AND DBMS_SID IN (" +
                                "SELECT DBMS_SID FROM MTX_DBMS WHERE DBMS_CODE = '{1}' " +
                                "UNION ALL " +
                                "SELECT DISTINCT DBMS_SID FROM MTX_META_OBJECT WHERE DBMS_CODE = '{1}' " +
                                ")";
                            strText = string.Format(strText,
                                                        sqlTableName, sqlDbmsCode, sqlUserID, sqlOrgCode);
                        }
                        break;
                    case enDBType.DBTYPE_POSTGRESQL:
                    case enDBType.DBTYPE_GBase:
                    case enDBType.DBTYPE_OCEANBASE:
                        // CASE WHEN stands in for NVL, and the organization set comes from
                        // GET_ORG_REVERSE(OrgCode) plus the user, groups and organization.
                        strText = "SELECT SCHEMA_NAME, SCHEMA_NAME OWNER, ENTITY_LOGICALNAME TABLE_NAME, CASE WHEN A." + this.entityComment + " " +
                            " IS NULL THEN A.ENTITY_COMMENTS ELSE A." + this.entityComment + " END TABLE_DESC, ENTITY_CODE, " +
                            " ENTITY_SOURCE, TYPE_NO TABLE_TYPE, AUTHORITY_NO  FROM MTX_META_OBJECT A LEFT JOIN  " +
                            " (" +
                            "SELECT AUTH_OBJECT_CODE, OBJECT_CODE, MAX(AUTHORITY_NO) AUTHORITY_NO " +
                            "FROM MTX_META_AUTHORITY A WHERE AUTH_SUBJECT_CODE IN " +
                            "( " +
                            "SELECT ORG_CODE FROM GET_ORG_REVERSE('{3}') " +
                            "UNION " +
                            "SELECT GROUP_CODE FROM MTX_GROUP_LINK WHERE USER_CODE = '{2}' " +
                            "UNION " +
                              "SELECT '{2}' " +
                            "UNION " +
                              "SELECT '{3}' " +
                            ") " +
                            "AND AUTHORITY_NO > 0 " +
                            "GROUP BY AUTH_OBJECT_CODE, OBJECT_CODE" +
                            " ) B" +
                            " ON A.ENTITY_CODE = B.AUTH_OBJECT_CODE " +
                            " WHERE (ENTITY_LOGICALNAME LIKE UPPER('%{0}%') OR A." + this.entityComment + " LIKE UPPER('%{0}%')) " +
                            " AND DBMS_SID IN (" +
                            "SELECT DBMS_SID FROM MTX_DBMS WHERE DBMS_CODE = '{1}' " +
                            "UNION ALL " +
                            "SELECT DISTINCT DBMS_SID FROM MTX_META_OBJECT WHERE DBMS_CODE = '{1}' " +
                            ")";
                        strText = string.Format(strText,
                                                        sqlTableName, sqlDbmsCode, sqlUserID, sqlOrgCode);
                        break;
                    case enDBType.DBTYPE_DM:
                        // Quoted identifiers; matches the logical name only and writes the DBMS
                        // code as OWNER.
                        strText = "    SELECT  \"T1\".\"SCHEMA_NAME\"         AS \"SCHEMA_NAME\",                       '{1}'          AS \"OWNER\",       \"T1\".\"ENTITY_LOGICALNAME\"  AS \"TABLE_NAME\",       NVL(\"T1\".\"" + this.entityComment + "\", \"T1\".\"ENTITY_COMMENTS\") AS \"TABLE_DESC\",       \"T1\".\"ENTITY_CODE\"         AS  \"ENTITY_CODE\",       \"T1\".\"ENTITY_SOURCE\"       AS \"ENTITY_SOURCE\",       \"T1\".\"TYPE_NO\"             AS \"TABLE_TYPE\",       \"T2\".\"P_ENTITY_CODE\"       AS \"PARENT_ENTITY_CODE\",                             3        AS \"AUTHORITY_NO\"     FROM MTX_META_OBJECT \"T1\"       INNER JOIN MTX_META_RELATION \"T2\" ON    \"T1\".ENTITY_CODE = \"T2\".ENTITY_CODE   WHERE \"T1\".\"ENTITY_LOGICALNAME\" LIKE '%{0}%'  ORDER BY TABLE_NAME ASC ";
                        strText = string.Format(strText,
                                                        sqlTableName, sqlDbmsCode, sqlUserID, sqlOrgCode);
                        break;
                    default:
                        // Same search as the ORACLE case, with unquoted aliases.
                        strText = "    SELECT  T1.SCHEMA_NAME        AS SCHEMA_NAME ,                       '{1}'          AS OWNER,       T1.ENTITY_LOGICALNAME  AS TABLE_NAME,       T1." + this.entityComment + " AS TABLE_DESC,       T1.ENTITY_CODE         AS  ENTITY_CODE ,       T1.ENTITY_SOURCE       AS ENTITY_SOURCE ,       T1.TYPE_NO             AS TABLE_TYPE ,       T2.P_ENTITY_CODE       AS PARENT_ENTITY_CODE ,                     3        AS AUTHORITY_NO     FROM MTX_META_OBJECT T1       INNER JOIN MTX_META_RELATION T2 ON    T1.ENTITY_CODE = T2.ENTITY_CODE   WHERE T1.ENTITY_LOGICALNAME LIKE '%{0}%'  ORDER BY TABLE_NAME ASC ";
                        strText = string.Format(strText,
                                                        sqlTableName, sqlDbmsCode, sqlUserID, sqlOrgCode);
                        break;
                }
                nRet = this.mConn.Execute(this.MTXRPTY, strText, schemaArgs);
            }

            if (nRet < 0)
            {
                schemaArgs.ErrorCode = (int)this.mConn.GetLastError().ErrorCode;
                schemaArgs.ErrorMessage = this.mConn.GetLastError().ErrorMessage;
                this.RaiseGetSchemaError(schemaArgs);
            }
            return nRet;
        }

        /// <summary>
        /// Loads a table's columns, merging concurrent callers per table code; a table already
        /// holding fields is answered at once unless a refresh is asked for.
        /// </summary>
        public int GetTableFieldInfo(TableInfo tabInfo, object tag)
        {
            int nRet = 0;

            // Goes ahead unless a fetch for this table is already listed and no refresh is asked
            // for. Example: state Executing with the code listed leads to the else branch at the
            // end; state NeedRefresh goes ahead even if a fetch is listed.
            if (!(this.dicExecutingTableFieldInfo.ContainsKey(tabInfo.Code) && tabInfo.TableFieldState != enExecuteState.NeedRefresh))
            {
                if (tabInfo.TableFieldState == enExecuteState.NeedRefresh)
                {
                    // The old waiting list is dropped, so the refresh registers a new one below.
                    this.dicExecutingTableFieldInfo.Remove(tabInfo.Code);
                }

                SchemaArgs schemaArgs = new SchemaArgs();
                schemaArgs.SchemaType = enSchemaType.SCHEMATYPE_TABLEFIELD;
                schemaArgs.tag = tag;
                schemaArgs.paramTag = tabInfo; //传递具体的TableInfo

                schemaArgs.sender = this;


                // Fetches when the table has no fields and no key fields yet, or when a refresh is
                // asked for. Example: 0 keys + 0 fields is below 1 and fetches, while 0 keys + 5
                // fields is answered at once.
                if ((tabInfo.KeyFields.Count + tabInfo.Fields.Count < 1) || (tabInfo.TableFieldState == enExecuteState.NeedRefresh))
                {
                    string schemaType = "";
                    // Object kind text for the services; any other table type leaves it empty.
                    switch (tabInfo.Type)
                    {
                        case enMetaType.INFO_TYPE_TABLE:
                            schemaType = "TABLE";
                            break;
                        case enMetaType.INFO_TYPE_VIEW:
                            schemaType = "VIEW";
                            break;
                        case enMetaType.INFO_TYPE_SYNONYM:
                        case enMetaType.INFO_TYPE_SYNONYM_PUBLIC:
                            schemaType = "SYNONYM";
                            break;
                    }
                    string owner = tabInfo.Owner;
                    // Public synonyms are requested with PUBLIC as owner instead of their stored
                    // Owner.
                    if (tabInfo.Type == enMetaType.INFO_TYPE_SYNONYM_PUBLIC)
                    {
                        owner = "PUBLIC";
                    }

                    // NeedRefresh becomes Refreshing, which makes SetTableFieldInfo remove
                    // non-string fields before reloading; states other than Initial and
                    // NeedRefresh stay as they are.
                    if (tabInfo.TableFieldState == enExecuteState.Initial)
                        tabInfo.TableFieldState = enExecuteState.Executing;
                    else if (tabInfo.TableFieldState == enExecuteState.NeedRefresh)
                        tabInfo.TableFieldState = enExecuteState.Refreshing;

                    this.mTags.Add(schemaArgs);
                    if (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_WEBSERVICE)
                        nRet = this.mConn.ExecuteService("S020"/*schemaType*/,
                                         schemaArgs,
                                         this.dbmsCode/*dbmsCode*/,
                                         tabInfo.ParentCode/*scheamName*/,
                                         owner/*owner*/,
                                         tabInfo.Name/*name*/,
                                         string.Empty,
                                         schemaType,
                                         string.Empty,
                                         string.Empty,
                                         string.Empty);
                    else if (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTDBCONNECTION)
                        nRet = this.mConn.ExecuteService("S020"/*schemaType*/,
                                         schemaArgs,
                                         this.dbmsCode/*dbmsCode*/,
                                         tabInfo.Owner/*scheamName*/,
                                         owner/*owner*/,
                                         tabInfo.Name/*name*/,
                                         string.Empty,
                                         schemaType,
                                         string.Empty,
                                         string.Empty,
                                         string.Empty);
                    else if (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTIONCONNECTION)
                    {
                        string strText = "";
                        // A copy made by SetTableInfo is queried by its ParentCode instead of its
                        // own Code.
                        string tabLogicName = tabInfo.Code;
                        if (tabInfo.IsCopy) tabLogicName = tabInfo.ParentCode;
                        tabLogicName = SqlText(tabLogicName);
                        string sqlUserID = SqlText(this.userID);
                        string sqlOrgCode = SqlText(this.orgCode);
                        switch (this.mConn.RepositoryProperty.DBType)
                        {
                            case enDBType.DBTYPE_DB2:
                                // Column rows for the entity code, ordered by ATTR_SEQ, each
                                // left-joined with the highest grant whose object code starts with
                                // the table code and equals the column's ATTR_CODE. Placeholders:
                                // {0} table code, {1} user, {2} organization.
                                strText = "SELECT TYPE_NO, ATTR_SOURCE, OWNER, TABLE_NAME,TABLE_DESC,  POSITION, COLUMN_NAME, COLUMN_DESC, DATA_TYPE_DESC, DATA_TYPE, DATA_LENGTH, DATA_PRECISION, DATA_SCALE, NULLABLE, ATTR_KEY_YESNO, ATTR_KEY_SEQ, AUTHORITY_NO, ENTITY_SOURCE FROM " +
                                   "    ( " +
                                   "        SELECT A.TYPE_NO TYPE_NO, A.ATTR_SOURCE ATTR_SOURCE, ATTR_CODE OWNER " +
                                   "        , ENTITY_LOGICALNAME TABLE_NAME " +
                                   "        , B.ENTITY_COMMENTS TABLE_DESC " +
                                   "        , ATTR_SEQ POSITION, ATTR_NAME COLUMN_NAME, A." + this.attrComment + " COLUMN_DESC, ATTR_TYPE DATA_TYPE_DESC, ATTR_TYPE DATA_TYPE, ATTR_LENGTH DATA_LENGTH, ATTR_PRECISION DATA_PRECISION, ATTR_SCALE DATA_SCALE, ATTR_ISNULL NULLABLE, ATTR_KEY_YESNO, ATTR_KEY_SEQ, B.ENTITY_SOURCE  " +
                                   "        FROM MTX_META_ATTR A, MTX_META_OBJECT B " +
                                   "         WHERE A.ENTITY_CODE = B.ENTITY_CODE  AND B.ENTITY_CODE = '{0}'" +
                                   "        ORDER BY ATTR_SEQ, OWNER, TABLE_NAME" +
                                   "    ) A LEFT JOIN " +
                                   "    ( " +
                                   "        SELECT AUTH_OBJECT_CODE, OBJECT_CODE, MAX(AUTHORITY_NO) AUTHORITY_NO " +
                                   "        FROM MTX_META_AUTHORITY A " +
                                   "        WHERE AUTH_SUBJECT_CODE IN " +
                                   "                                ( " +
                                   "                                  SELECT ID FROM " +
                                   "                                  TABLE(get_rchilds4mtx_org2('{2}')) " +
                                   "                                  UNION " +
                                   "                                   SELECT GROUP_CODE FROM MTX_GROUP_LINK WHERE USER_CODE = '{1}' " +
                                   "                                  UNION " +
                                   "                                     SELECT '{1}' FROM sysibm.sysdummy1 " +
                                   "                                ) " +
                                   "           AND AUTH_OBJECT_CODE LIKE '{0}%' AND AUTHORITY_NO > 0           GROUP BY AUTH_OBJECT_CODE, OBJECT_CODE     " +
                                   "     ) B  ON A.OWNER = B.AUTH_OBJECT_CODE ORDER BY POSITION ASC";
                                strText = string.Format(strText,
                                                        tabLogicName,
                                                        sqlUserID, sqlOrgCode);
                                break;
                            case enDBType.DBTYPE_MSSQLSERVER:
                            case enDBType.DBTYPE_MySQL:
                                // Unchecked column query; every row reports AUTHORITY_NO 3.
                                strText = "SELECT TYPE_NO, ATTR_SOURCE, OWNER, TABLE_NAME,TABLE_DESC,  POSITION, COLUMN_NAME, COLUMN_DESC, DATA_TYPE_DESC, DATA_TYPE, DATA_LENGTH, DATA_PRECISION, DATA_SCALE, NULLABLE, ATTR_KEY_YESNO, ATTR_KEY_SEQ, AUTHORITY_NO, ENTITY_SOURCE FROM " +
                                   "    ( " +
                                   "        SELECT A.TYPE_NO TYPE_NO, A.ATTR_SOURCE ATTR_SOURCE, ATTR_CODE OWNER " +
                                   "        , ENTITY_LOGICALNAME TABLE_NAME " +
                                   "        , B.ENTITY_COMMENTS  TABLE_DESC " +
                                   "        , ATTR_SEQ POSITION, ATTR_NAME COLUMN_NAME, A." + this.attrComment + " COLUMN_DESC, ATTR_TYPE DATA_TYPE_DESC, ATTR_TYPE DATA_TYPE, ATTR_LENGTH DATA_LENGTH, ATTR_PRECISION DATA_PRECISION, ATTR_SCALE DATA_SCALE, ATTR_ISNULL NULLABLE, ATTR_KEY_YESNO, ATTR_KEY_SEQ, B.ENTITY_SOURCE, 3 AUTHORITY_NO " +
                                   "        FROM MTX_META_ATTR A, MTX_META_OBJECT B " +
                                   "         WHERE A.ENTITY_CODE = B.ENTITY_CODE  AND B.ENTITY_CODE = '{0}'" +
                                   "        ORDER BY ATTR_SEQ, OWNER, TABLE_NAME" +
                                   "    ) A  ORDER BY POSITION ASC";
                                strText = string.Format(strText,
                                                        tabLogicName,
                                                        sqlUserID, sqlOrgCode);
                                break;
                            case enDBType.DBTYPE_DB2Z:
                            case enDBType.DBTYPE_DB2AS:
                                if (this.isNoAuthority)
                                {
                                    strText = " SELECT /*+ RULE */ TYPE_NO,   ATTR_SOURCE,   OWNER,   TABLE_NAME,   TABLE_DESC,   POSITION,   COLUMN_NAME,   COLUMN_DESC,   DATA_TYPE_DESC,   DATA_TYPE,   DATA_LENGTH,   DATA_PRECISION,   DATA_SCALE,   NULLABLE,   ATTR_KEY_YESNO,   ATTR_KEY_SEQ,     3 AUTHORITY_NO,   ENTITY_SOURCE  FROM (     SELECT /*+ RULE */ A.TYPE_NO TYPE_NO,       A.ATTR_SOURCE ATTR_SOURCE,       ATTR_CODE OWNER,       ENTITY_LOGICALNAME TABLE_NAME,       B.ENTITY_COMMENTS TABLE_DESC,       ATTR_SEQ POSITION,       ATTR_NAME COLUMN_NAME,       A." + this.attrComment + " COLUMN_DESC,       ATTR_TYPE DATA_TYPE_DESC,       ATTR_TYPE DATA_TYPE,       ATTR_LENGTH DATA_LENGTH,       ATTR_PRECISION DATA_PRECISION,       ATTR_SCALE DATA_SCALE,       ATTR_ISNULL NULLABLE,       ATTR_KEY_YESNO,       ATTR_KEY_SEQ,       B.ENTITY_SOURCE     FROM MTX_META_ATTR A,       MTX_META_OBJECT B     WHERE A.ENTITY_CODE = '{0}'       AND A.ENTITY_CODE = B.ENTITY_CODE       )     ORDER BY POSITION ASC, ATTR_KEY_SEQ ASC";
                                    strText = string.Format(strText,
                                                           tabLogicName);
                                }
                                else
                                {
                                    strText = " SELECT /*+ RULE */ TYPE_NO,   ATTR_SOURCE,   OWNER,   TABLE_NAME,   TABLE_DESC,   POSITION,   COLUMN_NAME,   COLUMN_DESC,   DATA_TYPE_DESC,   DATA_TYPE,   DATA_LENGTH,   DATA_PRECISION,   DATA_SCALE,   NULLABLE,   ATTR_KEY_YESNO,   ATTR_KEY_SEQ,     1 AUTHORITY_NO,   ENTITY_SOURCE  FROM (     SELECT /*+ RULE */ A.TYPE_NO TYPE_NO,       A.ATTR_SOURCE ATTR_SOURCE,       ATTR_CODE OWNER,       ENTITY_LOGICALNAME TABLE_NAME,       B.ENTITY_COMMENTS TABLE_DESC,       ATTR_SEQ POSITION,       ATTR_NAME COLUMN_NAME,       A." + this.attrComment + " COLUMN_DESC,       ATTR_TYPE DATA_TYPE_DESC,       ATTR_TYPE DATA_TYPE,       ATTR_LENGTH DATA_LENGTH,       ATTR_PRECISION DATA_PRECISION,       ATTR_SCALE DATA_SCALE,       ATTR_ISNULL NULLABLE,       ATTR_KEY_YESNO,       ATTR_KEY_SEQ,       B.ENTITY_SOURCE     FROM MTX_META_ATTR A,       MTX_META_OBJECT B     WHERE A.ENTITY_CODE = '{0}'       AND A.ENTITY_CODE = B.ENTITY_CODE       )     ORDER BY POSITION ASC, ATTR_KEY_SEQ ASC ";
                                    strText = string.Format(strText,
                                                          tabLogicName);
                                }
                                break;
                            case enDBType.DBTYPE_SYBASE:
                            case enDBType.DBTYPE_IDS:
                                // Unchecked column query; every row reports AUTHORITY_NO 3.
                                strText = "SELECT TYPE_NO, ATTR_SOURCE, OWNER, TABLE_NAME, TABLE_DESC, POSITION, COLUMN_NAME, COLUMN_DESC, DATA_TYPE_DESC, DATA_TYPE, DATA_LENGTH, DATA_PRECISION, DATA_SCALE, NULLABLE, ATTR_KEY_YESNO, ATTR_KEY_SEQ, AUTHORITY_NO, ENTITY_SOURCE FROM " +
                                  "    ( " +
                                  "        SELECT A.TYPE_NO TYPE_NO, A.ATTR_SOURCE ATTR_SOURCE, ATTR_CODE OWNER " +
                                  "        , ENTITY_LOGICALNAME TABLE_NAME " +
                                  "        , B.ENTITY_COMMENTS  TABLE_DESC " +
                                  "        , ATTR_SEQ POSITION, ATTR_NAME COLUMN_NAME, A." + this.attrComment + " COLUMN_DESC, ATTR_TYPE DATA_TYPE_DESC, ATTR_TYPE DATA_TYPE, ATTR_LENGTH DATA_LENGTH, ATTR_PRECISION DATA_PRECISION, ATTR_SCALE DATA_SCALE, ATTR_ISNULL NULLABLE, ATTR_KEY_YESNO, ATTR_KEY_SEQ, B.ENTITY_SOURCE, 3 AUTHORITY_NO " +
                                  "        FROM MTX_META_ATTR A, MTX_META_OBJECT B " +
                                  "         WHERE A.ENTITY_CODE = B.ENTITY_CODE  AND B.ENTITY_CODE = '{0}'" +
                                  "    ) A  ORDER BY POSITION ASC";
                                strText = string.Format(strText, tabLogicName, sqlUserID, sqlOrgCode);
                                break;
                            case enDBType.DBTYPE_DM:
                                // DM and the default case read ATTR_COMMENTS directly, ignoring
                                // CommnetColumn, and order by ATTR_SEQ, then ATTR_KEY_SEQ.
                                strText = " SELECT\t       \"T1\".\"TYPE_NO\"\t\tAS \"TYPE_NO\", \t       \"T1\".\"ATTR_SOURCE\"\t\tAS \"ATTR_SOURCE\", \t       \"T1\".\"ATTR_CODE\"\t\tAS \"OWNER\", \t       \"T2\".\"ENTITY_LOGICALNAME\"\tAS \"TABLE_NAME\", \t       \"T2\".\"ENTITY_COMMENTS\"\tAS \"TABLE_DESC\", \t       \"T1\".\"ATTR_SEQ\"\t\tAS \"POSITION\", \t       \"T1\".\"ATTR_NAME\"\t\tAS \"COLUMN_NAME\", \t       \"T1\".\"ATTR_COMMENTS\"\t\tAS \"COLUMN_DESC\", \t       \"T1\".\"ATTR_TYPE\"\t\tAS \"DATA_TYPE_DESC\", \t       \"T1\".\"ATTR_TYPE\"\t\tAS \"DATA_TYPE\", \t       \"T1\".\"ATTR_LENGTH\"\t\tAS \"DATA_LENGTH\", \t       \"T1\".\"ATTR_PRECISION\"\tAS \"DATA_PRECISION\", \t       \"T1\".\"ATTR_SCALE\"\t\tAS \"DATA_SCALE\", \t       \"T1\".\"ATTR_ISNULL\"\t\tAS \"NULLABLE\", \t       \"T1\".\"ATTR_KEY_YESNO\" \tAS \"ATTR_KEY_YESNO\" , \t       \"T1\".\"ATTR_KEY_SEQ\" \t\tAS \"ATTR_KEY_SEQ\" , \t       \"T2\".\"ENTITY_SOURCE\"  \tAS \"ENTITY_SOURCE\" , \t                     3               as \"AUTHORITY_NO\"  FROM MTX_META_ATTR \"T1\"\t INNER JOIN  MTX_META_OBJECT  \"T2\"  ON \"T1\".\"ENTITY_CODE\" = '{0}' AND  \"T1\".\"ENTITY_CODE\" = \"T2\".\"ENTITY_CODE\" \t ORDER BY \"T1\".\"ATTR_SEQ\" ASC, \"T1\".\"ATTR_KEY_SEQ\" ASC ";
                                strText = string.Format(strText, tabLogicName);
                                break;
                            case enDBType.DBTYPE_POSTGRESQL:
                            case enDBType.DBTYPE_GBase:
                            case enDBType.DBTYPE_OCEANBASE:
                                // Grants come from GET_ORG_REVERSE(OrgCode) plus the user, groups
                                // and organization, matched per column as in the DB2 case.
                                strText = "SELECT TYPE_NO, ATTR_SOURCE, OWNER, TABLE_NAME, TABLE_DESC, POSITION, COLUMN_NAME, COLUMN_DESC, DATA_TYPE_DESC, DATA_TYPE, DATA_LENGTH, DATA_PRECISION, DATA_SCALE, NULLABLE, ATTR_KEY_YESNO, ATTR_KEY_SEQ, AUTHORITY_NO, ENTITY_SOURCE FROM " +
                                  "    ( " +
                                  "        SELECT ATTR.TYPE_NO TYPE_NO, ATTR.ATTR_SOURCE ATTR_SOURCE, ATTR_CODE OWNER " +
                                  "        , ENTITY_LOGICALNAME TABLE_NAME " +
                                  "        , OBJECT.ENTITY_COMMENTS TABLE_DESC " +
                                  "        , ATTR_SEQ POSITION, ATTR_NAME COLUMN_NAME, ATTR." + this.attrComment + " COLUMN_DESC, ATTR_TYPE DATA_TYPE_DESC, ATTR_TYPE DATA_TYPE, ATTR_LENGTH DATA_LENGTH, ATTR_PRECISION DATA_PRECISION, ATTR_SCALE DATA_SCALE, ATTR_ISNULL NULLABLE, ATTR_KEY_YESNO, ATTR_KEY_SEQ, OBJECT.ENTITY_SOURCE  " +
                                  "        FROM MTX_META_ATTR ATTR, MTX_META_OBJECT OBJECT " +
                                  "         WHERE ATTR.ENTITY_CODE = OBJECT.ENTITY_CODE  AND OBJECT.ENTITY_CODE = '{0}'" +
                                  "    ) AS A LEFT JOIN " +
                                  "    ( " +
                                  "        SELECT AUTH_OBJECT_CODE, OBJECT_CODE, MAX(AUTHORITY_NO) AUTHORITY_NO " +
                                  "        FROM MTX_META_AUTHORITY A " +
                                  "        WHERE AUTH_SUBJECT_CODE IN " +
                                  "                                ( " +
                                  "                                 SELECT ORG_CODE FROM GET_ORG_REVERSE('{2}') " +
                                  "                                 UNION " +
                                  "                                 SELECT GROUP_CODE FROM MTX_GROUP_LINK WHERE USER_CODE = '{1}' " +
                                  "                                 UNION " +
                                  "                                   SELECT '{1}' " +
                                  "                                 UNION " +
                                  "                                   SELECT '{2}' " +
                                  "                              ) " +
                                  "         AND AUTH_OBJECT_CODE LIKE '{0}%' AND AUTHORITY_NO > 0          GROUP BY AUTH_OBJECT_CODE, OBJECT_CODE     " +
                                  "     ) AS B  ON A.OWNER = B.AUTH_OBJECT_CODE ORDER BY POSITION ASC";
                                strText = string.Format(strText,
                                                        tabLogicName,
                                                        sqlUserID, sqlOrgCode);
                                break;
                            default:
                                strText = " SELECT\t       T1.TYPE_NO\t\t     AS \"TYPE_NO\", \t       T1.ATTR_SOURCE\t\t AS \"ATTR_SOURCE\", \t       T1.ATTR_CODE\t\t     AS \"OWNER\", \t       T2.ENTITY_LOGICALNAME  AS \"TABLE_NAME\", \t       T2.ENTITY_COMMENTS     AS \"TABLE_DESC\", \t       T1.ATTR_SEQ           AS \"POSITION\", \t       T1.ATTR_NAME          AS \"COLUMN_NAME\", \t       T1.ATTR_COMMENTS   \tAS \"COLUMN_DESC\", \t       T1.ATTR_TYPE      \tAS \"DATA_TYPE_DESC\", \t       T1.ATTR_TYPE  \t\tAS \"DATA_TYPE\", \t       T1.ATTR_LENGTH  \t\tAS \"DATA_LENGTH\", \t       T1.ATTR_PRECISION \tAS \"DATA_PRECISION\", \t       T1.ATTR_SCALE  \t\tAS \"DATA_SCALE\", \t       T1.ATTR_ISNULL \t\tAS \"NULLABLE\", \t       T1.ATTR_KEY_YESNO  \tAS \"ATTR_KEY_YESNO\" , \t       T1.ATTR_KEY_SEQ \t\tAS \"ATTR_KEY_SEQ\" , \t       T2.ENTITY_SOURCE  \tAS \"ENTITY_SOURCE\" , \t             3               AS \"AUTHORITY_NO\"  FROM MTX_META_ATTR T1\t INNER JOIN  MTX_META_OBJECT  T2  ON T1.ENTITY_CODE = '{0}' AND  T1.ENTITY_CODE = T2.ENTITY_CODE \t ORDER BY T1.ATTR_SEQ ASC, T1.ATTR_KEY_SEQ ASC ";
                                strText = string.Format(strText,
                                                        tabLogicName);
                                break;

                        }
                        nRet = this.mConn.Execute(this.MTXRPTY, strText, schemaArgs);
                    }

                    // A second request for the table's key columns shares the tag and TableInfo.
                    // Only the service modes send it (S022 with "P"), so nRet then holds that
                    // call's result; in direct-connection mode the key columns come from
                    // ATTR_KEY_YESNO in the rows above.
                    schemaArgs = new SchemaArgs();

                    schemaArgs.SchemaType = enSchemaType.SCHEMATYPE_CONSTRAINTFIELD;
                    schemaArgs.tag = tag;
                    schemaArgs.paramTag = tabInfo; //传递具体的TableInfo

                    schemaArgs.sender = this;

                    this.mTags.Add(schemaArgs);

                    // The waiting list gets the tag once per expected response: twice in the
                    // service modes (field list and key list) and once in direct-connection mode.
                    // dicExecutingTableFieldInfoRaise removes one copy per response and raises
                    // only when none is left.
                    ArrayList arrList = new ArrayList();
                    if (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_WEBSERVICE)
                    {
                        nRet = this.mConn.ExecuteService("S022"/*schemaType*/,
                                         schemaArgs,
                                         this.dbmsCode/*dbmsCode*/,
                                         tabInfo.ParentCode/*scheamName*/,
                                         owner/*owner*/,
                                         tabInfo.Name/*name*/,
                                         "P",
                                         schemaType,
                                         string.Empty,
                                         string.Empty,
                                         string.Empty);
                        arrList.Add(tag);
                    }
                    else if (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTDBCONNECTION)
                    {
                        nRet = this.mConn.ExecuteService("S022"/*schemaType*/,
                                         schemaArgs,
                                         this.dbmsCode/*dbmsCode*/,
                                         tabInfo.Owner/*scheamName*/,
                                         owner/*owner*/,
                                         tabInfo.Name/*name*/,
                                         "P",
                                         schemaType,
                                         string.Empty,
                                         string.Empty,
                                         string.Empty);
                        arrList.Add(tag);

                    }
                    arrList.Add(tag);
                    // Registered only when no list exists; after a refresh has removed the old
                    // list, this adds the new one.
                    if (!this.dicExecutingTableFieldInfo.ContainsKey(tabInfo.Code))
                        this.dicExecutingTableFieldInfo.Add(tabInfo.Code, arrList);
                }
                else
                {
                    // Fields already present: answered at once, with paramTag set to the
                    // TableInfo.
                    this.RaiseGetTableFieldInfoEnd(schemaArgs);
                }
            }
            else
            {
                // A fetch is in flight. A tag whose runtime type name is
                // QueryBuilder.Diagram.Core.DataLoaderParamInfo is answered at once with
                // SCHEMATYPE_CONSTRAINTFIELD args, even though the fields may still be loading;
                // any other tag joins the waiting list once.
                if ((tag != null) && tag.GetType().ToString().Equals("QueryBuilder.Diagram.Core.DataLoaderParamInfo"))
                {
                    SchemaArgs schemaArgs = new SchemaArgs();
                    schemaArgs.SchemaType = enSchemaType.SCHEMATYPE_CONSTRAINTFIELD;
                    schemaArgs.tag = tag;
                    schemaArgs.paramTag = tabInfo; //传递具体的TableInfo
                    schemaArgs.sender = this;
                    this.RaiseGetTableFieldInfoEnd(schemaArgs);
                }
                else if (!this.dicExecutingTableFieldInfo[tabInfo.Code].Contains(tag))
                {
                    this.dicExecutingTableFieldInfo[tabInfo.Code].Add(tag);
                }
            }
            return nRet;
        }
        #endregion

        #region MatrixCoreLib.Connection事件处理程序
        /// <summary>
        /// Handles every completion raised by the subscribed connection; code is not read. wParam
        /// is zero on success, with lParam holding the result Recordset; otherwise wParam is the
        /// error code and lParam the message.
        /// </summary>
        public void Conn_OnExecuteComplete(enRequestType code, object tag, int wParam, object lParam)
        {
            if (tag as SchemaArgs == null) return;
            SchemaArgs schemaArgs = tag as SchemaArgs;

            // A connection shared by several loaders delivers each completion to all of them; this
            // check keeps only requests this loader sent.
            if (schemaArgs.sender != this)
                return;

            Recordset rs = null;

            if (wParam != 0)
            {
                schemaArgs.ErrorCode = wParam;
                schemaArgs.ErrorMessage = lParam as string;
                // A failed schema load clears the running flag and every queued tag, so the next
                // GetSchemaInfo starts over; queued callers see only this one error event.
                if (schemaArgs.SchemaType == enSchemaType.SCHEMATYPE_SCHEMA)
                {
                    this.isSchemaRunning = false;
                    this.arrSchemaInfoTag.Clear();
                }
                else if (schemaArgs.SchemaType == enSchemaType.SCHEMATYPE_TABLE && schemaArgs.paramTag is SchemaInfo)
                {
                    // A failed table load puts the schema back to Initial and drops its waiting
                    // list, so GetTableInfo can send a fresh query.
                    SchemaInfo failedSchema = (SchemaInfo)schemaArgs.paramTag;
                    failedSchema.TablesState = enExecuteState.Initial;
                    this.dicExecutingTableInfo.Remove(failedSchema.Code);
                }
                this.RaiseGetSchemaError(schemaArgs);
            }
            else
            {
                // rs is null when lParam is not a Recordset.
                rs = lParam as Recordset;

                switch (schemaArgs.SchemaType)
                {
                    case enSchemaType.SCHEMATYPE_DATA:
                        schemaArgs.paramTag = rs;
                        this.RaiseGetDataInfoEnd(schemaArgs);
                        break;
                    case enSchemaType.SCHEMATYPE_SCHEMA:
                        this.SetSchemaInfo(schemaArgs, rs);
                        break;
                    case enSchemaType.SCHEMATYPE_TABLE:
                    case enSchemaType.SCHEMATYPE_SEARCHTABLE:
                        this.SetTableInfo(schemaArgs, rs);
                        break;
                    case enSchemaType.SCHEMATYPE_TABLEFIELD:
                        this.SetTableFieldInfo(schemaArgs, rs);
                        break;
                    case enSchemaType.SCHEMATYPE_CONSTRAINTFIELD:
                        this.SetConstraintTableFieldInfo(schemaArgs, rs);
                        break;
                    case enSchemaType.SCHEMATYPE_TABLEFIELD_REFRESH:
                        this.SetTableFieldInfoRefresh(schemaArgs, rs);
                        break;
                    case enSchemaType.SCHEMATYPE_CONSTRAINTFIELD_REFRESH:
                        this.SetConstraintTableFieldInfoRefresh(schemaArgs, rs);
                        break;
                }

                // The args leave the pending list only after the handler and the events it raises
                // have run.
                this.mTags.Remove(tag as SchemaArgs);
            }

        }
        #endregion

        #region SetSchemaInfo

        /// <summary>
        /// Turns the schema rows into SchemaInfo objects keyed by SCHEMA_NAME, then answers every
        /// queued caller and ends the running state.
        /// </summary>
        private void SetSchemaInfo(SchemaArgs args, Recordset rs)
        {
            string strText = string.Empty;
            try
            {

                // Results go into the collection captured when the query was sent. If ClearData
                // replaced mSchemas meanwhile, the rows fill the old instance, while the lookup
                // below searches the current one.
                InfoCollectionBase<SchemaInfo> schemaInfos = args.paramTag as InfoCollectionBase<SchemaInfo>;

                // An empty recordset has both BOF and EOF set, so no rows are read. The queued
                // tags are still answered with an empty list, and the next GetSchemaInfo queries
                // again because mSchemas stays empty.
                while (!rs.EOF && !rs.BOF)
                {

                    strText = rs.Fields["SCHEMA_NAME"].Value.ToString();
                    // An existing schema of this name is reused and its properties overwritten.
                    SchemaInfo sInfo = mSchemas[strText];

                    if (sInfo == null) sInfo = new SchemaInfo();
                    sInfo.Name = strText;
                    sInfo.Type = enMetaType.INFO_TYPE_SCHEMA;
                    sInfo.ParentCode = dbmsCode;
                    // Service rows give only a name, so it serves as code, description and
                    // physical code, with AuthNo fixed at 2.
                    if (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_WEBSERVICE)
                    {
                        sInfo.Code = strText;
                        sInfo.Description = strText;
                        sInfo.PhysicalCode = strText;
                        sInfo.AuthNo = 2;
                    }
                    else if (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTIONCONNECTION || this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTDBCONNECTION)
                    {
                        sInfo.Code = System.Convert.ToString(rs.Fields["CODE"].Value);
                        sInfo.Description = System.Convert.ToString(rs.Fields["DESCRIPTION"].Value);
                        sInfo.PhysicalCode = System.Convert.ToString(rs.Fields["ENTITY_SOURCE"].Value);
                        // A null AUTHORITY_NO converts to an empty string and is stored as 0.
                        if (System.Convert.ToString(rs.Fields["AUTHORITY_NO"].Value) == "")
                            sInfo.AuthNo = 0;
                        else
                            sInfo.AuthNo = System.Convert.ToInt32(rs.Fields["AUTHORITY_NO"].Value);
                    }
                    schemaInfos.Add(sInfo);
                    rs.MoveNext();
                }

                rs.Close();
                // The same args object is reused with its tag swapped for each waiting caller, so
                // a handler should read args.tag during the call rather than keep args for later.
                foreach (object tag in this.arrSchemaInfoTag)
                {
                    args.tag = tag;
                    this.RaiseGetSchemaInfoEnd(args);
                }

                // The queue and flag are reset only after every event has run.
                this.arrSchemaInfoTag.Clear();

                this.isSchemaRunning = false;
            }
            catch (Exception err)
            {
                // Reports the full exception text; the queue and running flag keep the state they
                // had.
                args.ErrorMessage = err.ToString();
                this.RaiseGetSchemaError(args);
            }
        }
        #endregion

        #region SetTableInfo
        /// <summary>
        /// Parses both table listings and search results; args.SchemaType decides whether rows go
        /// into a schema's lists and the flat Tables list or into SearchTableInfos.
        /// </summary>
        private void SetTableInfo(SchemaArgs args, Recordset rs)
        {
            string strText = string.Empty;
            try
            {
                // Null for searches, which set no paramTag; every use below is guarded by a
                // SCHEMATYPE_TABLE check.
                SchemaInfo schemaInfo = args.paramTag as SchemaInfo;

                // Each search result replaces the previous list before its rows are added.
                if (args.SchemaType == enSchemaType.SCHEMATYPE_SEARCHTABLE)
                    this.mSearchTableInfos.Clear();

                while (!rs.EOF && !rs.BOF)
                {
                    TableInfo tInfo = new TableInfo();
                    // Parent code: a search row's SCHEMA_NAME; a table row's PARENT_ENTITY_CODE in
                    // the SQL modes; the schema's Code for the service.
                    if (args.SchemaType == enSchemaType.SCHEMATYPE_SEARCHTABLE)
                        tInfo.ParentCode = System.Convert.ToString(rs.Fields["SCHEMA_NAME"].Value);
                    else
                    {
                        if (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTIONCONNECTION || this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTDBCONNECTION)
                            tInfo.ParentCode = System.Convert.ToString(rs.Fields["PARENT_ENTITY_CODE"].Value);
                        else
                            tInfo.ParentCode = schemaInfo.Code;
                    }

                    tInfo.Owner = System.Convert.ToString(rs.Fields["OWNER"].Value);
                    tInfo.Name = System.Convert.ToString(rs.Fields["TABLE_NAME"].Value);
                    tInfo.Description = System.Convert.ToString(rs.Fields["TABLE_DESC"].Value);

                    if (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_WEBSERVICE)
                    {
                        // For service rows, Code is owner and name joined by a dot, e.g. HR and
                        // EMP give HR.EMP, and the kind comes from the TABLE_TYPE text; text other
                        // than TABLE, VIEW or SYNONYM leaves Type unchanged.
                        strText = System.Convert.ToString(rs.Fields["TABLE_TYPE"].Value).ToUpperInvariant();
                        tInfo.Code = string.Format("{0}.{1}", tInfo.Owner, rs.Fields["TABLE_NAME"].Value.ToString());
                        tInfo.PhysicalCode = tInfo.Code;
                        tInfo.AuthNo = 2;
                        string owner = System.Convert.ToString(rs.Fields["OWNER"].Value).ToUpperInvariant();
                        switch (strText)
                        {
                            case "TABLE":
                                tInfo.Type = enMetaType.INFO_TYPE_TABLE;
                                break;
                            case "VIEW":
                                tInfo.Type = enMetaType.INFO_TYPE_VIEW;
                                break;
                            case "SYNONYM":
                                // A synonym owned by PUBLIC, in any case and with spaces trimmed,
                                // becomes a public synonym.
                                if (owner.ToUpper().Trim().Equals("PUBLIC"))
                                    tInfo.Type = enMetaType.INFO_TYPE_SYNONYM_PUBLIC;
                                else
                                    tInfo.Type = enMetaType.INFO_TYPE_SYNONYM;
                                break;
                        }
                    }
                    else if (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTIONCONNECTION || this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTDBCONNECTION)
                    {
                        tInfo.Code = System.Convert.ToString(rs.Fields["ENTITY_CODE"].Value);
                        tInfo.PhysicalCode = System.Convert.ToString(rs.Fields["ENTITY_SOURCE"].Value);
                        // SQL rows carry TYPE_NO, which is cast straight to enMetaType.
                        tInfo.Type = (enMetaType)System.Convert.ToInt32(rs.Fields["TABLE_TYPE"].Value);

                        if (System.Convert.ToString(rs.Fields["AUTHORITY_NO"].Value) == "")
                            tInfo.AuthNo = 0;
                        else
                            tInfo.AuthNo = System.Convert.ToInt32(rs.Fields["AUTHORITY_NO"].Value);
                    }

                    // Sorts table rows into the schema's per-kind lists, while search rows only
                    // get their TableType. Procedures, functions, events and folders go into
                    // Folders without a TableType; the kinds with empty cases enter no per-kind
                    // list but still join TableInfos below.
                    switch (tInfo.Type)
                    {
                        case enMetaType.INFO_TYPE_VIEW:
                            tInfo.TableType = enTableType.VIEW;

                            if (args.SchemaType == enSchemaType.SCHEMATYPE_TABLE)
                                schemaInfo.Views.Add(tInfo);
                            break;

                        case enMetaType.INFO_TYPE_TABLE:
                        case enMetaType.INFO_TYPE_TABLE_REMOTE:
                            tInfo.TableType = enTableType.TABLE;
                            if (args.SchemaType == enSchemaType.SCHEMATYPE_TABLE)
                                schemaInfo.Tables.Add(tInfo);
                            break;

                        case enMetaType.INFO_TYPE_SYNONYM:
                        case enMetaType.INFO_TYPE_SYNONYM_PUBLIC:
                            tInfo.TableType = enTableType.SYNONYM;
                            if (args.SchemaType == enSchemaType.SCHEMATYPE_TABLE)
                                schemaInfo.Synonyms.Add(tInfo);
                            break;
                        case enMetaType.INFO_TYPE_MATERIALIZEDVIEW:
                            tInfo.TableType = enTableType.MATERIALIZED_VIEW;
                            if (args.SchemaType == enSchemaType.SCHEMATYPE_TABLE)
                                schemaInfo.MaterializedView.Add(tInfo);
                            break;
                        case enMetaType.INFO_TYPE_PROC:
                        case enMetaType.INFO_TYPE_FUN:
                        case enMetaType.INFO_TYPE_EVENT:
                        case enMetaType.INFO_TYPE_FOLDER:
                            {
                                if (args.SchemaType == enSchemaType.SCHEMATYPE_TABLE)
                                    schemaInfo.Folders.Add(tInfo);
                                break;
                            }
                        case enMetaType.INFO_TYPE_DOMAIN_LINK:
                            {

                                break;
                            }
                        case enMetaType.INFO_TYPE_GROUP:
                            {
                                break;
                            }
                        case enMetaType.INFO_TYPE_SCHEMA:
                            {

                                break;
                            }
                        case enMetaType.INFO_TYPE_USER:
                            {

                                break;
                            }
                    }
                    if (args.SchemaType == enSchemaType.SCHEMATYPE_TABLE)
                    {
                        tInfo.Parent = schemaInfo;
                        // The same entity code met twice under one schema becomes a copy: Alias
                        // keeps the original code and Code is prefixed with the parent code, e.g.
                        // E1 under parent P2 becomes P2.E1. The per-kind list above has already
                        // received it under its original type.
                        if (schemaInfo.TableInfos.Contains(tInfo.Code))
                        {
                            tInfo.Type = enMetaType.INFO_TYPE_COPY;
                            tInfo.Alias = tInfo.Code;
                            tInfo.Code = string.Format("{0}.{1}", tInfo.ParentCode, tInfo.Code);
                        }

                        schemaInfo.TableInfos.Add(tInfo);
                        this.mTables.Add(tInfo);
                    }
                    else if (args.SchemaType == enSchemaType.SCHEMATYPE_SEARCHTABLE)
                    {
                        // The parent schema is looked up by dbmsCode and SCHEMA_NAME joined by a
                        // dot; when no schema has that code, Parent is null.
                        tInfo.Parent = this.mSchemas[string.Format("{0}.{1}", this.dbmsCode, rs.Fields["SCHEMA_NAME"].Value)];
                        this.mSearchTableInfos.Add(tInfo);
                    }

                    rs.MoveNext();
                }
                rs.Close();

                if (args.SchemaType == enSchemaType.SCHEMATYPE_TABLE)
                {
                    // The state is left at Executing; with the waiting list removed below,
                    // GetTableInfo treats that as loaded.
                    schemaInfo.TablesState = enExecuteState.Executing;

                    // One event per waiting tag, reusing args with the tag swapped; then the list
                    // and key are removed so the next request is answered from the filled lists.
                    foreach (object tag in this.dicExecutingTableInfo[schemaInfo.Code])
                    {
                        args.tag = tag;
                        this.RaiseGetTableInfoEnd(args);
                    }
                    this.dicExecutingTableInfo[schemaInfo.Code].Clear();
                    this.dicExecutingTableInfo.Remove(schemaInfo.Code);
                }
                else if (args.SchemaType == enSchemaType.SCHEMATYPE_SEARCHTABLE)
                {
                    // A search raises one event with the tag the caller passed.
                    this.RaiseGetSearchTableInfoEnd(args);
                }
            }
            catch (Exception err)
            {
                args.ErrorMessage = err.ToString();
                this.RaiseGetSchemaError(args);
            }
        }
        #endregion

        #region SetTableFieldInfoRefresh
        private void SetTableFieldInfoRefresh(SchemaArgs args, Recordset rs)
        {
            // Expects paramTag to be a TableShape and tag to be the Dictionary that receives the
            // fields by Code. Fields are looked up in the shape's TableInfo but not added to it,
            // except key fields in direct-connection mode.
            TableShape ts = args.paramTag as TableShape;
            TableInfo ti = ts.Info;
            TableFieldInfo fieldInfo = null;

            Dictionary<string, TableFieldInfo> fieldInfoList = args.tag as Dictionary<string, TableFieldInfo>;

            try
            {
                string stringField = string.Empty;
                string rawField = string.Empty;
                enMetaType metaType = enMetaType.INFO_TYPE_COLUMN;
                while (!rs.BOF && !rs.EOF)
                {
                    // In the service modes the code is owner.table.column, e.g. HR.EMP.ID; in
                    // direct-connection mode it is the stored OWNER column (ATTR_CODE), with
                    // ATTR_SOURCE as physical code and TYPE_NO as kind.
                    if ((this.connectionType == enSchemaMethod.ESCHEMEMETHOD_WEBSERVICE) || (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTDBCONNECTION))
                    {
                        rawField = string.Format("{0}.{1}.{2}", rs.Fields["OWNER"].Value, rs.Fields["TABLE_NAME"].Value, rs.Fields["COLUMN_NAME"].Value);
                        stringField = rawField;
                    }
                    else if (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTIONCONNECTION)
                    {
                        rawField = System.Convert.ToString(rs.Fields["OWNER"].Value);
                        stringField = System.Convert.ToString(rs.Fields["ATTR_SOURCE"].Value);
                        metaType = (enMetaType)System.Convert.ToInt32(rs.Fields["TYPE_NO"].Value);
                    }

                    fieldInfo = ti.Fields[rawField];
                    if (fieldInfo == null)
                        fieldInfo = new TableFieldInfo(rawField);

                    fieldInfo.Code = rawField;
                    fieldInfo.Type = metaType;
                    fieldInfo.PhysicalCode = stringField;
                    fieldInfo.Name = rs.Fields["COLUMN_NAME"].Value.ToString();
                    fieldInfo.Description = System.Convert.ToString(rs.Fields["COLUMN_DESC"].Value);
                    fieldInfo.DataTypeDesc = System.Convert.ToString(rs.Fields["DATA_TYPE_DESC"].Value);

                    string dataType = System.Convert.ToString(rs.Fields["DATA_TYPE"].Value);
                    fieldInfo.DataType = TableFieldInfo.getDataType(dataType);
                    fieldInfo.Position = System.Convert.ToInt32(rs.Fields["POSITION"].Value);

                    // Length, scale and precision are taken only when the value arrives as a
                    // double; any other type leaves the field's previous value.
                    if (rs.Fields["DATA_LENGTH"].Value is double)
                    {
                        fieldInfo.Length = System.Convert.ToInt64(rs.Fields["DATA_LENGTH"].Value);
                    }
                    if (rs.Fields["DATA_SCALE"].Value is double)
                    {
                        fieldInfo.Scale = System.Convert.ToInt64(rs.Fields["DATA_SCALE"].Value);
                    }
                    if (rs.Fields["DATA_PRECISION"].Value is double)
                    {
                        fieldInfo.Precision = System.Convert.ToInt64(rs.Fields["DATA_PRECISION"].Value);
                    }
                    if ((this.connectionType == enSchemaMethod.ESCHEMEMETHOD_WEBSERVICE) || (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTDBCONNECTION))
                    {
                        fieldInfo.AuthNo = 2;
                        // Nullable from a number is true above 0, from a string unless it is
                        // exactly "0"; any other type leaves it unchanged.
                        if (rs.Fields["NULLABLE"].Value is double)
                            fieldInfo.Nullable = 0 < (double)rs.Fields["NULLABLE"].Value;
                        else if (rs.Fields["NULLABLE"].Value is int)
                            fieldInfo.Nullable = 0 < (int)rs.Fields["NULLABLE"].Value;
                        else if (rs.Fields["NULLABLE"].Value is string)
                            fieldInfo.Nullable = "0" != System.Convert.ToString(rs.Fields["NULLABLE"].Value);
                    }
                    else if (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTIONCONNECTION)
                    {
                        if (System.Convert.ToString(rs.Fields["AUTHORITY_NO"].Value) == "")
                            fieldInfo.AuthNo = 0;
                        else
                            fieldInfo.AuthNo = System.Convert.ToInt32(rs.Fields["AUTHORITY_NO"].Value);

                        // Direct-connection rows mark nullable columns with Y, in any case.
                        fieldInfo.Nullable = System.Convert.ToString(rs.Fields["NULLABLE"].Value).ToUpperInvariant() == "Y";

                        if (System.Convert.ToString(rs.Fields["ATTR_KEY_YESNO"].Value).ToUpperInvariant() == "Y")
                        {
                            // The key position is taken from ATTR_KEY_SEQ here, whereas
                            // SetTableFieldInfo numbers keys in row order.
                            fieldInfo.KeyPosition = System.Convert.ToInt32(rs.Fields["ATTR_KEY_SEQ"].Value);
                            ti.KeyFields.Add(fieldInfo);
                        }
                    }
                    // Dictionary.Add throws on a repeated code, which ends the loop through the
                    // catch and raises OnGetSchemaError.
                    fieldInfoList.Add(fieldInfo.Code, fieldInfo);
                    rs.MoveNext();
                }

                rs.Close();
                this.RaiseGetTableFieldInfoRefreshEnd(args);
            }
            catch (Exception err)
            {
                args.ErrorMessage = err.ToString();
                this.RaiseGetSchemaError(args);
            }
        }
        #endregion

        #region SetConstraintTableFieldRefreshInfo
        private void SetConstraintTableFieldInfoRefresh(SchemaArgs args, Recordset rs)
        {
            try
            {

            }
            catch (Exception err)
            {
                args.ErrorMessage = err.ToString();
                this.RaiseGetSchemaError(args);
            }
        }
        #endregion

        #region SetTableFieldInfo
        /// <summary>
        /// Fills a TableInfo's columns from a field recordset; in the service modes this is one of
        /// two responses, the other handled by SetConstraintTableFieldInfo.
        /// </summary>
        private void SetTableFieldInfo(SchemaArgs args, Recordset rs)
        {
            TableInfo ti = args.paramTag as TableInfo;
            TableFieldInfo fieldInfo = null;

            try
            {
                string stringField, rawField, strText;
                enMetaType metaType;

                // A remote table's PhysicalCode is replaced by ENTITY_SOURCE from the first row.
                if (((ti.Type) == enMetaType.INFO_TYPE_TABLE_REMOTE))
                {
                    ti.PhysicalCode = rs.Fields["ENTITY_SOURCE"].Value.ToString();
                }
                // Read in its own try, so a missing TABLE_DESC column or no current row leaves the
                // description as it was; an empty value also keeps the old one.
                try
                {
                    strText = System.Convert.ToString(rs.Fields["TABLE_DESC"].Value);
                    if (!string.IsNullOrEmpty(strText)) ti.Description = strText;
                }
                catch (Exception)
                {
                }

                stringField = string.Empty;
                rawField = string.Empty;
                metaType = enMetaType.INFO_TYPE_COLUMN;
                // During a refresh, fields whose DataType is not String are removed before rows
                // are read, walking from the end so removals do not shift fields not yet visited;
                // string fields stay and are reused when a row matches their code.
                if (ti.TableFieldState == enExecuteState.Refreshing)
                {
                    for (int i = ti.Fields.Count - 1; i >= 0; i--)
                    {
                        if (ti.Fields[i].DataType != enDataType.String)
                            ti.RemoveFields(ti.Fields[i]);
                    }
                }
                // Key positions are numbered 1, 2, 3 in row order, which the queries sort by
                // column position.
                long KeyPosition = 0;
                while (rs.BOF != true && rs.EOF != true)
                {
                    if ((this.connectionType == enSchemaMethod.ESCHEMEMETHOD_WEBSERVICE) || (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTDBCONNECTION))
                    {
                        rawField = string.Format("{0}.{1}.{2}", rs.Fields["OWNER"].Value, rs.Fields["TABLE_NAME"].Value, rs.Fields["COLUMN_NAME"].Value);
                        stringField = rawField;
                    }
                    else if (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTIONCONNECTION)
                    {
                        rawField = System.Convert.ToString(rs.Fields["OWNER"].Value);
                        stringField = System.Convert.ToString(rs.Fields["ATTR_SOURCE"].Value);
                        metaType = (enMetaType)System.Convert.ToInt32(rs.Fields["TYPE_NO"].Value);
                    }

                    // Looked up by the raw code, before a copy renames it below.
                    fieldInfo = ti.Fields[rawField];
                    if (fieldInfo == null)
                        fieldInfo = new TableFieldInfo(rawField);

                    // A copy's fields get codes under the copy's own code, e.g. copy P2.E1 and
                    // column ID give P2.E1.ID.
                    if (ti.IsCopy)
                        rawField = string.Format("{0}.{1}", ti.Code, rs.Fields["COLUMN_NAME"].Value);

                    fieldInfo.Code = rawField;
                    fieldInfo.Type = metaType;
                    // A remote table's PhysicalCode is query text, so its columns are qualified by
                    // the table Code instead, e.g. R1.ID; otherwise HR.EMP and ID give HR.EMP.ID.
                    if (ti.Type == enMetaType.INFO_TYPE_TABLE_REMOTE)
                    {
                        fieldInfo.PhysicalCode = string.Concat(ti.Code, ".", rs.Fields["COLUMN_NAME"].Value);
                    }
                    else
                    {
                        fieldInfo.PhysicalCode = string.Concat(ti.PhysicalCode, ".", rs.Fields["COLUMN_NAME"].Value);
                    }
                    fieldInfo.Name = rs.Fields["COLUMN_NAME"].Value.ToString();
                    fieldInfo.Description = System.Convert.ToString(rs.Fields["COLUMN_DESC"].Value);
                    fieldInfo.DataTypeDesc = System.Convert.ToString(rs.Fields["DATA_TYPE_DESC"].Value);

                    string dataType = System.Convert.ToString(rs.Fields["DATA_TYPE"].Value);
                    fieldInfo.DataType = TableFieldInfo.getDataType(dataType);

                    // Position is kept only when it arrives as an int; any other type, e.g.
                    // double, gives 0.
                    if (rs.Fields["POSITION"].Value is int)
                        fieldInfo.Position = System.Convert.ToInt32(rs.Fields["POSITION"].Value);
                    else
                        fieldInfo.Position = 0;

                    if (rs.Fields["DATA_LENGTH"].Value is double)
                    {
                        fieldInfo.Length = System.Convert.ToInt64(rs.Fields["DATA_LENGTH"].Value);
                    }
                    if (rs.Fields["DATA_SCALE"].Value is double)
                    {
                        fieldInfo.Scale = System.Convert.ToInt64(rs.Fields["DATA_SCALE"].Value);
                    }
                    if (rs.Fields["DATA_PRECISION"].Value is double)
                    {
                        fieldInfo.Precision = System.Convert.ToInt64(rs.Fields["DATA_PRECISION"].Value);
                    }

                    if ((this.connectionType == enSchemaMethod.ESCHEMEMETHOD_WEBSERVICE) || (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTDBCONNECTION))
                    {
                        // Service rows carry no authority, so AuthNo is fixed at 2.
                        fieldInfo.AuthNo = 2;
                        if (rs.Fields["NULLABLE"].Value is double)
                            fieldInfo.Nullable = 0 < (double)rs.Fields["NULLABLE"].Value;
                        else if (rs.Fields["NULLABLE"].Value is int)
                            fieldInfo.Nullable = 0 < (int)rs.Fields["NULLABLE"].Value;
                        else if (rs.Fields["NULLABLE"].Value is string)
                            fieldInfo.Nullable = "0" != System.Convert.ToString(rs.Fields["NULLABLE"].Value);
                    }
                    else if (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTIONCONNECTION)
                    {
                        if (System.Convert.ToString(rs.Fields["AUTHORITY_NO"].Value) == "")
                            fieldInfo.AuthNo = 0;
                        else
                            fieldInfo.AuthNo = System.Convert.ToInt32(rs.Fields["AUTHORITY_NO"].Value);

                        fieldInfo.Nullable = System.Convert.ToString(rs.Fields["NULLABLE"].Value).ToUpperInvariant() == "Y";

                        if (System.Convert.ToString(rs.Fields["ATTR_KEY_YESNO"].Value).ToUpperInvariant() == "Y")
                        {
                            // Key columns get the next number in row order and are also listed in
                            // KeyFields.
                            fieldInfo.KeyPosition = ++KeyPosition;
                            ti.KeyFields.Add(fieldInfo);
                        }
                    }
                    ti.AddField(fieldInfo);
                    rs.MoveNext();
                }

                rs.Close();

                // In the service modes the response ORs its SchemaType value into
                // RefreshedSchemaType, as SetConstraintTableFieldInfo does for the key response;
                // both modes then report through dicExecutingTableFieldInfoRaise.
                if ((this.connectionType == enSchemaMethod.ESCHEMEMETHOD_WEBSERVICE) || (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTDBCONNECTION))
                {
                    ti.RefreshedSchemaType = ti.RefreshedSchemaType | (int)args.SchemaType;
                    this.dicExecutingTableFieldInfoRaise(args, ti);
                }
                else if (this.connectionType == enSchemaMethod.ESCHEMEMETHOD_DIRECTIONCONNECTION)
                    this.dicExecutingTableFieldInfoRaise(args, ti);
            }
            catch (Exception err)
            {
                args.ErrorMessage = err.ToString();
                this.RaiseGetSchemaError(args);
            }
        }
        #endregion

        #region SetConstraintTableFieldInfo
        private void SetConstraintTableFieldInfo(SchemaArgs args, Recordset rs)
        {
            // Handles the key-column response of the service modes: each row names one key column
            // as owner.table.column, e.g. HR.EMP.ID, which is found or created, numbered 1, 2, 3
            // in row order and added to both Fields and KeyFields.
            TableInfo ti = args.paramTag as TableInfo;
            TableFieldInfo fieldInfo = null;
            try
            {
                long KeyPosition = 0;
                while (rs.BOF != true && rs.EOF != true)
                {
                    string rawField = string.Format("{0}.{1}.{2}", rs.Fields["OWNER"].Value, rs.Fields["TABLE_NAME"].Value, rs.Fields["COLUMN_NAME"].Value);

                    fieldInfo = ti.Fields[rawField];
                    if (fieldInfo == null)
                        fieldInfo = new TableFieldInfo(rawField);

                    fieldInfo.KeyPosition = ++KeyPosition;
                    ti.Fields.Add(fieldInfo);
                    ti.KeyFields.Add(fieldInfo);

                    rs.MoveNext();
                }

                rs.Close();
                ti.RefreshedSchemaType = ti.RefreshedSchemaType | (int)args.SchemaType;
                // Reports through the same helper as the field response, where it counts as the
                // second of the two expected responses.
                this.dicExecutingTableFieldInfoRaise(args, ti);

            }
            catch (Exception err)
            {
                args.ErrorMessage = err.ToString();
                this.RaiseGetSchemaError(args);
            }
        }
        #endregion

        #region dicExecutingTableFieldInfoRaise
        /// <summary>
        /// 加载表字段完成后执行事件
        /// </summary>
        /// <param name="args"></param>
        /// <param name="tabInfo"></param>
        private void dicExecutingTableFieldInfoRaise(SchemaArgs args, TableInfo tabInfo)
        {
            // Each response removes one copy of its own tag from the table's waiting list and
            // raises only when no copy is left. Service trace: [A, A]; the field response leaves
            // [A] and raises nothing; the key response leaves [] and raises for A. With B joined
            // meanwhile, [A, A, B] becomes [A, B], then [B], raising for A and then B.
            try
            {
                //发送事件处理
                string strKey = tabInfo.Code;
                // replyTag is the tag the finished response carried; args.tag is set back to it
                // before the first event.
                object replyTag = args.tag;
                if (this.dicExecutingTableFieldInfo.ContainsKey(strKey))
                {
                    foreach (object tag in this.dicExecutingTableFieldInfo[strKey])
                    {
                        args.tag = tag;
                        break;
                    }
                    //移除正在进行的加载操作集合
                    if (this.dicExecutingTableFieldInfo[strKey].Count > 0)
                    {
                        this.dicExecutingTableFieldInfo[strKey].Remove(replyTag);
                    }
                    //如果没有待返回的应答，引发表字段加载完成操作。
                    if (!this.dicExecutingTableFieldInfo[strKey].Contains(replyTag))
                    {
                        //事件处理
                        args.tag = replyTag;
                        // The replying caller is answered first, then every other tag still
                        // listed, iterating over a copy so a handler may change the list without
                        // breaking the loop.
                        this.RaiseGetTableFieldInfoEnd(args);
                        foreach (object tag in new ArrayList(this.dicExecutingTableFieldInfo[strKey]))
                        {
                            args.tag = tag;
                            this.RaiseGetTableFieldInfoEnd(args);
                        }
                        //操作完成，RemoveList
                        this.dicExecutingTableFieldInfo[tabInfo.Code].Clear();
                        // The key is removed and, for a first load, the state becomes Complete; a
                        // refresh leaves Refreshing as it is.
                        this.dicExecutingTableFieldInfo.Remove(strKey);

                        if (tabInfo.TableFieldState == enExecuteState.Executing)
                            tabInfo.TableFieldState = enExecuteState.Complete;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region SQL文本
        /// <summary>
        /// Doubles single quotes so the value stays inside one SQL string literal, e.g. ab'c
        /// becomes ab''c; null is returned as null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

        #region

        /// <summary>
        /// Parent must be set. The table always goes into its schema's TableInfos, but into the
        /// flat Tables list only when no table with that Code is there yet.
        /// </summary>
        public void AddTable(TableInfo tableInfo)
        {
            SchemaInfo schemaInfo = tableInfo.Parent;
            schemaInfo.TableInfos.Add(tableInfo);
            if (!this.mTables.Contains(tableInfo.Code))
                this.mTables.Add(tableInfo);
        }

        /// <summary>
        /// Removes from the flat Tables list only; the parent schema's lists keep the table.
        /// </summary>
        public void RemoveTable(TableInfo tableInfo)
        {
            if (this.mTables.Contains(tableInfo))
                this.mTables.Remove(tableInfo);
        }

        #endregion
    }
}
