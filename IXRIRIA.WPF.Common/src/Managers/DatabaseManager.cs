/*
 * Sends service requests, editor queries and file exports to a server through a lazily created
 * singleton, taking URLs, codes and user data from QueryManagerStore.Instance.QueryManager. Most
 * lookups share the connection field ds: an OpenConnection overload creates it on first use, sets
 * the user code, subscribes the caller's completion handler and opens it, and then ExecuteService
 * runs with a service code chosen by the repository's SchemaType. Nothing is returned from these
 * methods; results reach the caller only through that handler. Editor queries and exports instead
 * run on a connection the caller holds and gets back, with CompletedQueryExecute or
 * CompletedQueryExport as handler; these log the outcome and pass it to the tag's view model. PK
 * lookups expect ds to have been opened by an earlier call, and failures in the request methods
 * are logged to MTXTrace rather than thrown.
 */
using System;
using System.Data;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.WPF.Common.Views;
using IXRIRIA.WPF.Common.Views.SubForms;
using IXRIRIA.WPF.Common.Others;
using IXRIRIA.WPF.Common.Models;
using System.Text;

namespace IXRIRIA.WPF.Common.Managers
{
    public class DatabaseManager : ISingletonManager<DatabaseManager>
    {
        private DatabaseManager()
        {
        }

        /// <summary>
        /// Created on the first read of Instance and kept from then on; nothing in this class
        /// resets it.
        /// </summary>
        private static DatabaseManager instance = null;

        public static DatabaseManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new DatabaseManager();

                return instance;
            }
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the static property, so code reaching
        /// the manager through ISingletonManager&lt;DatabaseManager&gt; gets the same object as
        /// DatabaseManager.Instance.
        /// </summary>
        DatabaseManager ISingletonManager<DatabaseManager>.Instance
        {
            get { return DatabaseManager.Instance; }
        }

        /// <summary>
        /// Public column-name sets and single names exposed as constants for other code; inside
        /// this class only FAVORITE_OPTION_TAG_DATA is read.
        /// </summary>
        public static readonly string[] DB_SOURCE_AND_TAG_NAMES = { "DB_SOURCE", "TAG" };
        public static readonly string[] DB_SOURCE_AND_TAG_NAMES2 = { "DB_SOURCE", "EDITOR", "TAG" };
        public static readonly string[] DB_CONNECTION_COLUMN_NAMES = { "DBMS_ALIAS_NAME", "DBMS_DESC" };
        public static readonly string[] TABLE_COLUMN_NAMES = { "TABLE_NAME", "TABLE_DESC", "TABLE_TYPE", "ENTITY_CODE" };
        public static readonly string[] ATTRIBUTE_COLUMN_NAMES = { "COLUMN_NAME", "COLUMN_DESC", "ATTR_KEY_YESNO" };
        public static readonly string[] ATTRIBUTE_DETAIL_COLUMN_NAMES = { "POSITION", "PK_POSITION", "COLUMN_NAME", "COLUMN_DESC", "DATA_TYPE_DESC", "NULLABLE" };
        public static readonly string[] FAVORITE_COLUMN_NAMES = { "USER_CODE", "OP_CODE", "USER_OP_VALUE", "USER_OP_ATTR01" };
        public static readonly string[] SCHEMA_COLUMN_NAMES = { "SCHEMA_NAME", "ENTITY_SOURCE", "CODE" };

        public static readonly string DB_TYPE_COLUMN_NAME = "PRODUCT_NO";
        public static readonly string INIT_SELECTED_SCHEMA_COLUMN_NAME = "DBMS_OID";
        public static readonly string SID_COLUMN_NAME = "DBMS_SID";
        public static readonly string DBMS_CODE_COLUMN_NAME = "DBMS_CODE";
        public static readonly string REPOSITORY_DB_NAME = "MTXRPTY";
        public static readonly string RECORD_NUM_NAME = "No";
        /// <summary>
        /// Passed as a string argument to the favorite services R060, R061 and R062.
        /// </summary>
        public static readonly string FAVORITE_OPTION_TAG_DATA = "[FAVORITE_OPTION_TAG_DATA]";

        /// <summary>
        /// Shared connection for the OpenConnection overloads that take no ref and for the PK
        /// lookups. It is null until the first open, after CloseConnection, and after a failed
        /// open.
        /// </summary>
        private DataSourceBase ds = null;

        public DataSourceBase DataSourceConnection
        {
            get { return this.ds; }
        }

        /// <summary>
        /// Same steps as the handler overload below, but ExecuteCompleted is left as it is.
        /// </summary>
        private void OpenConnection(string serverURL)
        {
            try
            {
                // An existing ds is reused, so DataSourceFactory is asked for a new one only on
                // the first call or after ds has been cleared.
                if(this.ds == null)
                    this.ds = DataSourceFactory.getConnection(serverURL);

                this.ds.UserCode = QueryManagerStore.Instance.QueryManager.UserCode;
                // Open runs on every call, even when ds is reused, so the user code set just above
                // is current for each request.
                this.ds.Open(serverURL);
            }
            catch (Exception ex)
            {
                // Clearing ds makes the next call start over with a fresh connection instead of
                // reusing one that failed to open.
                this.ds = null;
                MTXTrace.WriteLog(@"DatabaseManager_OpenConnection", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Used by the list, favorite, schema, folder, attribute and search requests that go
        /// through ds.
        /// </summary>
        private void OpenConnection(string serverURL, EventHandler<RequestArgs> e)
        {
            try
            {
                if (this.ds == null)
                    this.ds = DataSourceFactory.getConnection(serverURL);

                this.ds.UserCode = QueryManagerStore.Instance.QueryManager.UserCode;
                // This adds e once. Removing it is left to callers, as the PK lookups do with
                // their attribute handler.
                this.ds.ExecuteCompleted -= e;
                this.ds.ExecuteCompleted += e;
                this.ds.Open(serverURL);
            }
            catch (Exception ex)
            {
                // After this, the caller's next ds.ExecuteService throws on the null field, and
                // the caller's own catch logs it under its own tag.
                this.ds = null;
                MTXTrace.WriteLog(@"DatabaseManager_OpenConnection2", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Works on a connection the caller owns. When the passed variable is null, a new source is
        /// created and written back through ref, so ExecuteEditorQuery and ExportFile can return it
        /// for the caller to pass in again.
        /// </summary>
        private void OpenConnection(ref DataSourceBase connection, string serverURL, EventHandler<RequestArgs> e)
        {
            try
            {
                if (connection == null)
                    connection = DataSourceFactory.getConnection(serverURL);

                connection.UserCode = QueryManagerStore.Instance.QueryManager.UserCode;
                // IsDebugMode is set only in this overload, so editor queries, exports and the
                // handler-only SelectDBList run with it on, while the ds-based requests do not set
                // it.
                connection.IsDebugMode = true;
                // A tab's connection runs both its queries and its exports, so it keeps only the
                // completion handler of this call.
                connection.ExecuteCompleted -= CompletedQueryExecute;
                connection.ExecuteCompleted -= CompletedQueryExport;
                connection.ExecuteCompleted += e;
                connection.Open(serverURL);
            }
            catch (Exception ex)
            {
                this.ds = null;
                MTXTrace.WriteLog(@"DatabaseManager_OpenConnection3", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Requests the DB list on the shared ds, with e receiving the result.
        /// </summary>
        public void SelectDBList(DBConnManagerWindow window, EventHandler<RequestArgs> e)
        {
            try
            {
                this.OpenConnection(QueryManagerStore.Instance.QueryManager.ServerURL, e);
                // R025 gets the repository DB type and user code; the remaining eight string slots
                // are empty.
                this.ds.ExecuteService("R025", window, QueryManagerStore.Instance.QueryManager.RepositoryDBType, QueryManagerStore.Instance.QueryManager.UserCode, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(@"DatabaseManager_SelectDBList", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Requests the favorite list on ds; fe is the handler that receives the result.
        /// </summary>
        public void SelectFavoriteList(DBConnManagerWindow window, EventHandler<RequestArgs> fe)
        {
            try
            {
                this.OpenConnection(QueryManagerStore.Instance.QueryManager.ServerURL, fe);
                // The tag constant is sent in the third string slot, after the repository DB type
                // and the user code.
                this.ds.ExecuteService("R060", window, QueryManagerStore.Instance.QueryManager.RepositoryDBType, QueryManagerStore.Instance.QueryManager.UserCode, FAVORITE_OPTION_TAG_DATA, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(@"DatabaseManager_SelectFavoriteList", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Registers one favorite entry. The row travels as the object argument, and dbmsCode and
        /// the tag constant follow the user code.
        /// </summary>
        public void RegistFavoriteDB(DataRow row, string dbmsCode, EventHandler<RequestArgs> e)
        {
            try
            {
                this.OpenConnection(QueryManagerStore.Instance.QueryManager.ServerURL, e);
                this.ds.ExecuteService("R061", row, QueryManagerStore.Instance.QueryManager.RepositoryDBType, QueryManagerStore.Instance.QueryManager.UserCode, dbmsCode, FAVORITE_OPTION_TAG_DATA, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(@"DatabaseManager_RegistFavoriteDB", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Mirror of RegistFavoriteDB with service R062 and the same argument layout.
        /// </summary>
        public void DeleteFavoriteDB(DataRow row, string dbmsCode, EventHandler<RequestArgs> e)
        {
            try
            {
                this.OpenConnection(QueryManagerStore.Instance.QueryManager.ServerURL, e);
                this.ds.ExecuteService("R062", row, QueryManagerStore.Instance.QueryManager.RepositoryDBType, QueryManagerStore.Instance.QueryManager.UserCode, dbmsCode, FAVORITE_OPTION_TAG_DATA, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(@"DatabaseManager_DeleteFavoriteDB", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Sends the same R025 request as the window overload, but on a new local connection from
        /// the ref overload, so the shared ds is left alone. The connection is held only in the
        /// local variable, and the result arrives through e. If creating it throws, connection
        /// stays null and ExecuteService fails into the catch below.
        /// </summary>
        public void SelectDBList(EventHandler<RequestArgs> e)
        {
            try
            {
                DataSourceBase connection = null;
                this.OpenConnection(ref connection, QueryManagerStore.Instance.QueryManager.ServerURL, e);
                connection.ExecuteService("R025", null, QueryManagerStore.Instance.QueryManager.RepositoryDBType, QueryManagerStore.Instance.QueryManager.UserCode, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(@"DatabaseManager_SelectDBList2", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Builds the text written to the execute and export logs. For example, the url and code
        /// fill the first two lines, the query goes through MTXEncoder with the Base64 type, is
        /// trimmed and is wrapped in DATA tags, and others is appended on the last line.
        /// </summary>
        private string GetLogData(string url, string dbmsCode, string query, string others)
        {
            return string.Format("URL : {0}\nDBMS Code : {1}\nQuery : <DATA>{2}</DATA>\n{3}"
                    , url, dbmsCode, MTXEncoder.Encrypt(enEncodeType.Base64, query).Trim(), others);
        }

        private string RemoveQueryComment(string query)
        {
            try
            {
                /* --주석 시작을 만나면 in_comment flag를 true로 
                 * --주석이 시작된 후(in_comment flag가 true)에 개행문자를 만나면 주석 종료를 가정, in_comment flag를 false로
                 * '로 둘러싸인 부분은 주석으로 간주하지 않고 in_string flag를 이용해 처리
                 * 주의 : '(escape quote)는 현재로선 지원하지 않음. 예)'Ms. Chan''s Works' */
                StringBuilder sb = new StringBuilder(query.Length);
                // Trimming comes before the scan, so outer blanks never reach the builder; its
                // capacity still uses the untrimmed length.
                query = query.Trim();
                char[] qca = query.ToCharArray();
                int i = 0;
                bool in_comment = false;
                bool in_string = false;
                bool is_double_hyphen_comment = false;
                while (i < qca.Length)
                {
                    // A lookahead past the end reads as a space, which never matches '-', '*', '/'
                    // or '+', so a trailing '-' or '/' is copied as a plain character.
                    char next = i < qca.Length - 1 ? qca[i + 1] : ' ';
                    char next2nd = i < qca.Length - 2 ? qca[i + 2] : ' ';
                    switch (qca[i])
                    {
                        // A quote inside a comment is dropped and does not toggle in_string;
                        // outside a comment it toggles and is kept. For example, 'a--b' survives
                        // whole because both hyphens arrive while in_string is true.
                        case '\'':
                            if (!in_comment)
                            {
                                in_string = !in_string;
                                sb.Append(qca[i]);
                            }
                            break;
                        case '-':
                            if (!in_comment)
                            {
                                if (in_string)
                                {
                                    sb.Append(qca[i]);
                                    break;
                                }

                                if (next == '-')
                                {
                                    in_comment = true;
                                    is_double_hyphen_comment = true;
                                    // This step and the loop's own i++ together skip the second
                                    // hyphen, so it is never read as the start of another comment.
                                    i++;
                                }
                                else
                                {
                                    sb.Append(qca[i]);
                                }
                            }
                            break;

                        case '\n':
                        case '\r':
                            if (in_comment && is_double_hyphen_comment)
                            {
                                in_comment = false;
                            }
                            sb.Append(qca[i]);
                            break;
                        case '/':
                            if (!in_comment)
                            {
                                if (in_string)
                                {
                                    sb.Append(qca[i]);
                                    break;
                                }

                                if (next == '*')
                                {
                                    if (next2nd == '+')
                                    {
                                        sb.Append(qca[i]);
                                    }
                                    else
                                    {
                                        in_comment = true;
                                        is_double_hyphen_comment = false;
                                        i++;
                                    }
                                }
                                else
                                {
                                    sb.Append(qca[i]);
                                }
                            }
                            break;
                        case '*':
                            if (!in_comment) sb.Append(qca[i]);
                            if (in_comment && !is_double_hyphen_comment)
                            {
                                if (next == '/')
                                {
                                    in_comment = false;
                                    i++;
                                }
                            }
                            break;
                        default:
                            if(in_comment == false) sb.Append(qca[i]);
                            break;
                    }
                    i++;
                }
                // Trimmed again because a removed comment can leave blanks or line breaks at
                // either end.
                return sb.ToString().Trim();
            }
            catch
            {
                // On any exception the query comes back as it stood; a null query fails at
                // query.Length before the reassignment and is returned as null.
                return query;
            }
        }

        /// <summary>
        /// Runs editor SQL on the caller's connection, which is created when null and returned
        /// either way, so one tab can keep reusing it. The result arrives later through
        /// CompletedQueryExecute.
        /// </summary>
        public DataSourceBase ExecuteEditorQuery(DataSourceBase connection, string query, QuerySelectTagData tag, long dataCount)
        {
            try
            {
                // The log records the comment-stripped text, while both Execute calls below
                // receive query as passed.
                MTXTrace.WriteLog("Execute Logging...", MTXTrace.enDebugType.Info,
                    GetLogData(QueryManagerStore.Instance.QueryManager.ServerURL,
                    QueryManagerStore.Instance.QueryManager.DBMSCODE, RemoveQueryComment(query), string.Empty));

                this.OpenConnection(ref connection, QueryManagerStore.Instance.QueryManager.ServerURL, CompletedQueryExecute);

                // A count of 0 or less is replaced by DefaultDataCount. For example, 0 or -1
                // becomes the default, while 500 is passed on unchanged.
                if (dataCount <= 0)
                    dataCount = QueryManagerStore.Instance.QueryManager.DefaultDataCount;

                // tag.IsiBigQuery picks the route. The plain route sends DBMSCODE, the query as
                // given and ModuleType with enLogType.Execute. The iBIG route goes to
                // iBIGServiceURL with the trimmed query, NoCache and DBType. A null tag throws
                // here, after the connection is already open, and the error is only logged.
                if (tag.IsiBigQuery == false)
                    connection.Execute(QueryManagerStore.Instance.QueryManager.DBMSCODE, query, tag, dataCount,
                        QueryManagerStore.Instance.QueryManager.ModuleType, enLogType.Execute, string.Empty, string.Empty, string.Empty);
                else
                    connection.Execute(QueryManagerStore.Instance.QueryManager.iBIGServiceURL, QueryManagerStore.Instance.QueryManager.DBMSCODE, query.Trim(), tag, dataCount, enCacheOption.NoCache, QueryManagerStore.Instance.QueryManager.DBType, 0, 0);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(@"DatabaseManager_ExecuteEditorQuery", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }

            // The connection is returned even after a failure, so the caller keeps the one it
            // passed or the one created above.
            return connection;
        }

        /// <summary>
        /// Exports a query result to fileName on the caller's connection, opened at ExportURL
        /// instead of ServerURL, with CompletedQueryExport receiving the outcome.
        /// </summary>
        public DataSourceBase ExportFile(DataSourceBase connection, string fileName, string query, object tag)
        {
            try
            {
                // Here the log gets the raw query, and the comment-stripped text is what gets
                // exported; ExecuteEditorQuery does the reverse.
                MTXTrace.WriteLog("Export Logging...", MTXTrace.enDebugType.Info,
                   GetLogData(QueryManagerStore.Instance.QueryManager.ExportURL,
                   QueryManagerStore.Instance.QueryManager.DBMSCODE, query, string.Empty));

                this.OpenConnection(ref connection, QueryManagerStore.Instance.QueryManager.ExportURL, CompletedQueryExport);

                // Exports pass CacheOnly, whereas the iBIG execute route passes NoCache.
                connection.ExportFile(QueryManagerStore.Instance.QueryManager.DBMSCODE, RemoveQueryComment(query), tag, fileName, enCacheOption.CacheOnly, string.Empty);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(@"DatabaseManager_ExportFile", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }

            return connection;
        }

        /// <summary>
        /// Requests the schema list on ds. USE_LIB sends S001 with DBType, while SQL_MONGO and
        /// USE_ANOTHER_DBMS send S040 with the repository DB type, DBMSSID and OrgCode.
        /// </summary>
        public void SelectSchemaList(EventHandler<RequestArgs> e)
        {
            try
            {
                this.OpenConnection(QueryManagerStore.Instance.QueryManager.ServerURL, e);

                // Any other SchemaType value sends no request, so e stays subscribed but no result
                // is produced for this call.
                switch (QueryManagerStore.Instance.QueryManager.RepoProperty.SchemaType)
                {
                    case enSchemaMethod.USE_LIB:
                        this.ds.ExecuteService("S001", null, QueryManagerStore.Instance.QueryManager.DBType,
                            QueryManagerStore.Instance.QueryManager.DBMSCODE, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                        break;
                    case enSchemaMethod.SQL_MONGO:
                    case enSchemaMethod.USE_ANOTHER_DBMS:
                        this.ds.ExecuteService("S040", null, QueryManagerStore.Instance.QueryManager.RepositoryDBType,
                            QueryManagerStore.Instance.QueryManager.DBMSCODE, QueryManagerStore.Instance.QueryManager.DBMSSID, QueryManagerStore.Instance.QueryManager.OrgCode, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                        break;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(@"DatabaseManager_SelectSchemaList", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Requests the children of one schema for a table type on ds. sender travels as the object
        /// argument, and a null schemaInfo throws inside the try and is logged.
        /// </summary>
        public void SelectFolderChildList(object sender, SchemaInfo schemaInfo, string tableType, EventHandler<RequestArgs> e)
        {
            try
            {
                this.OpenConnection(QueryManagerStore.Instance.QueryManager.ServerURL, e);

                switch (QueryManagerStore.Instance.QueryManager.RepoProperty.SchemaType)
                {
                    case enSchemaMethod.USE_LIB:
                        this.ds.ExecuteService("S010", sender, QueryManagerStore.Instance.QueryManager.DBType,
                            QueryManagerStore.Instance.QueryManager.DBMSCODE, schemaInfo.Name, schemaInfo.Name, tableType, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                        break;
                    case enSchemaMethod.SQL_MONGO:
                    case enSchemaMethod.USE_ANOTHER_DBMS:
                        // S041 gets the schema's Name, PhysicalCode and Code plus DBMSSID and
                        // OrgCode, while S010 above gets Name in both schema slots.
                        this.ds.ExecuteService("S041", sender, QueryManagerStore.Instance.QueryManager.RepositoryDBType,
                            QueryManagerStore.Instance.QueryManager.DBMSCODE, schemaInfo.Name, schemaInfo.PhysicalCode, tableType, schemaInfo.Code,
                            QueryManagerStore.Instance.QueryManager.DBMSSID, QueryManagerStore.Instance.QueryManager.OrgCode, string.Empty, string.Empty);
                        break;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(@"DatabaseManager_SelectFolderChildList", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Same request as the overload above, run on a source the caller already holds instead of
        /// ds.
        /// </summary>
        public void SelectFolderChildList(DataSourceBase connectedDataSource, object sender, SchemaInfo schemaInfo, string tableType, EventHandler<RequestArgs> e)
        {
            try
            {
                connectedDataSource.UserCode = QueryManagerStore.Instance.QueryManager.UserCode;
                // e is added with += alone, unlike in OpenConnection, so calling this twice with
                // the same source and handler subscribes the handler twice.
                connectedDataSource.ExecuteCompleted += e;
                // Open runs every time on the passed source; ds is neither read nor changed.
                connectedDataSource.Open(QueryManagerStore.Instance.QueryManager.ServerURL);

                switch (QueryManagerStore.Instance.QueryManager.RepoProperty.SchemaType)
                {
                    case enSchemaMethod.USE_LIB:
                        connectedDataSource.ExecuteService("S010", sender, QueryManagerStore.Instance.QueryManager.DBType,
                            QueryManagerStore.Instance.QueryManager.DBMSCODE, schemaInfo.Name, schemaInfo.Name, tableType, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                        break;
                    case enSchemaMethod.SQL_MONGO:
                    case enSchemaMethod.USE_ANOTHER_DBMS:
                        connectedDataSource.ExecuteService("S041", sender, QueryManagerStore.Instance.QueryManager.RepositoryDBType,
                            QueryManagerStore.Instance.QueryManager.DBMSCODE, schemaInfo.Name, schemaInfo.PhysicalCode, tableType, schemaInfo.Code,
                            QueryManagerStore.Instance.QueryManager.DBMSSID, QueryManagerStore.Instance.QueryManager.OrgCode, string.Empty, string.Empty);
                        break;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(@"DatabaseManager_SelectFolderChildList2", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Requests a table's attributes on ds. The grouping differs from the schema and folder
        /// calls: USE_ANOTHER_DBMS goes with USE_LIB to S020 using DBType, and only SQL_MONGO uses
        /// S043 with tableCode and OrgCode.
        /// </summary>
        public void SelectAttributeListBind(object sender, string schemaName, string tableName, string tableCode, EventHandler<RequestArgs> e)
        {
            try
            {
                this.OpenConnection(QueryManagerStore.Instance.QueryManager.ServerURL, e);

                switch (QueryManagerStore.Instance.QueryManager.RepoProperty.SchemaType)
                {
                    case enSchemaMethod.USE_LIB:
                    case enSchemaMethod.USE_ANOTHER_DBMS:
                        this.ds.ExecuteService("S020", sender, QueryManagerStore.Instance.QueryManager.DBType, QueryManagerStore.Instance.QueryManager.DBMSCODE,
                            schemaName, schemaName, tableName, String.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                        break;
                    case enSchemaMethod.SQL_MONGO:
                        this.ds.ExecuteService("S043", sender, QueryManagerStore.Instance.QueryManager.RepositoryDBType, QueryManagerStore.Instance.QueryManager.DBMSCODE,
                            tableCode, QueryManagerStore.Instance.QueryManager.OrgCode, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                        break;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(@"DatabaseManager_SelectAttributeListBind", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Same as SelectAttributeListBind, with schema, table and table code read from the tag,
        /// which is also the object argument.
        /// </summary>
        public void SelectAttributeListBindForTableInfo(TableInfoRequestTag tag, EventHandler<RequestArgs> e)
        {
            try
            {
                this.OpenConnection(QueryManagerStore.Instance.QueryManager.ServerURL, e);

                switch (QueryManagerStore.Instance.QueryManager.RepoProperty.SchemaType)
                {
                    case enSchemaMethod.USE_LIB:
                    case enSchemaMethod.USE_ANOTHER_DBMS:
                        this.ds.ExecuteService("S020", tag, QueryManagerStore.Instance.QueryManager.DBType, QueryManagerStore.Instance.QueryManager.DBMSCODE,
                            tag.SchemaName, tag.SchemaName, tag.TableName, String.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                        break;
                    case enSchemaMethod.SQL_MONGO:
                        this.ds.ExecuteService("S043", tag, QueryManagerStore.Instance.QueryManager.RepositoryDBType, QueryManagerStore.Instance.QueryManager.DBMSCODE,
                            tag.TableCode, QueryManagerStore.Instance.QueryManager.OrgCode, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                        break;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(@"DatabaseManager_SelectAttributeListBindForTableInfo", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Attribute request on a caller-held source, with the same service split as
        /// SelectAttributeListBind. Each call adds e with += and reopens the source at ServerURL.
        /// </summary>
        public void SelectAttributeListBind(DataSourceBase connectedDataSource, object sender, string schemaName, string oidName, string tableName, string tableCode, EventHandler<RequestArgs> e)
        {
            try
            {
                connectedDataSource.UserCode = QueryManagerStore.Instance.QueryManager.UserCode;
                connectedDataSource.ExecuteCompleted += e;
                connectedDataSource.Open(QueryManagerStore.Instance.QueryManager.ServerURL);

                switch (QueryManagerStore.Instance.QueryManager.RepoProperty.SchemaType)
                {
                    case enSchemaMethod.USE_LIB:
                    case enSchemaMethod.USE_ANOTHER_DBMS:
                        connectedDataSource.ExecuteService("S020", sender, QueryManagerStore.Instance.QueryManager.DBType, QueryManagerStore.Instance.QueryManager.DBMSCODE,
                            schemaName, schemaName, tableName, String.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                        break;
                    case enSchemaMethod.SQL_MONGO:
                        connectedDataSource.ExecuteService("S043", sender, QueryManagerStore.Instance.QueryManager.RepositoryDBType, QueryManagerStore.Instance.QueryManager.DBMSCODE,
                            tableCode, QueryManagerStore.Instance.QueryManager.OrgCode, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                        break;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(@"DatabaseManager_SelectAttributeListBind2", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Runs on ds without opening it first, so an earlier call such as SelectAttributeListBind
        /// must already have opened ds; if ds is null, the call fails into the catch and is logged.
        /// </summary>
        public void SelectPKAttributeListBind(object sender, string schemaName, string oidName, string tableName, EventHandler<RequestArgs> ae, EventHandler<RequestArgs> pke)
        {
            try
            {
                this.ds.ExecuteCompleted -= ae;
                this.ds.ExecuteCompleted += pke;
                // S022 is always sent with DBType and the "P" argument, whatever the SchemaType.
                this.ds.ExecuteService("S022", sender, QueryManagerStore.Instance.QueryManager.DBType, QueryManagerStore.Instance.QueryManager.DBMSCODE,
                            schemaName, schemaName, tableName, "P", string.Empty, string.Empty, string.Empty, string.Empty);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(@"DatabaseManager_SelectPKAttributeListBind", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Tag-based form of the PK lookup, with the same handler swap on the already opened ds.
        /// </summary>
        public void SelectPKAttributeListBindForTableInfo(TableInfoRequestTag tag, EventHandler<RequestArgs> ae, EventHandler<RequestArgs> pke)
        {
            try
            {
                this.ds.ExecuteCompleted -= ae;
                this.ds.ExecuteCompleted += pke;
                this.ds.ExecuteService("S022", tag, QueryManagerStore.Instance.QueryManager.DBType, QueryManagerStore.Instance.QueryManager.DBMSCODE,
                            tag.SchemaName, tag.SchemaName, tag.TableName, "P", string.Empty, string.Empty, string.Empty, string.Empty);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(@"DatabaseManager_SelectPKAttributeListBindForTableInfo", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// PK lookup on a caller-held source. Unlike the attribute overload for such a source, it
        /// does not open that source, so the source must already be open.
        /// </summary>
        public void SelectPKAttributeListBind(DataSourceBase connectedDataSource, object sender, string schemaName, string oidName, string tableName, EventHandler<RequestArgs> ae, EventHandler<RequestArgs> pke)
        {
            try
            {
                connectedDataSource.ExecuteCompleted -= ae;
                connectedDataSource.ExecuteCompleted += pke;
                connectedDataSource.ExecuteService("S022", sender, QueryManagerStore.Instance.QueryManager.DBType, QueryManagerStore.Instance.QueryManager.DBMSCODE,
                            schemaName, schemaName, tableName, "P", string.Empty, string.Empty, string.Empty, string.Empty);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(@"DatabaseManager_SelectPKAttributeListBind2", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Searches one schema for searchWord on ds. USE_LIB sends S030 with the schema Name and
        /// OIDName, while the other two types send S042 with PhysicalCode and OrgCode.
        /// </summary>
        public void SearchListBind(object sender, SchemaInfo schemaInfo, string tableType, string searchWord, EventHandler<RequestArgs> e)
        {
            try
            {
                this.OpenConnection(QueryManagerStore.Instance.QueryManager.ServerURL, e);

                switch (QueryManagerStore.Instance.QueryManager.RepoProperty.SchemaType)
                {
                    case enSchemaMethod.USE_LIB:
                        this.ds.ExecuteService("S030", sender, QueryManagerStore.Instance.QueryManager.DBType, QueryManagerStore.Instance.QueryManager.DBMSCODE,
                            schemaInfo.Name, schemaInfo.OIDName, tableType, searchWord, string.Empty, string.Empty, string.Empty, string.Empty);
                        break;
                    case enSchemaMethod.SQL_MONGO:
                    case enSchemaMethod.USE_ANOTHER_DBMS:
                        this.ds.ExecuteService("S042", sender, QueryManagerStore.Instance.QueryManager.RepositoryDBType, QueryManagerStore.Instance.QueryManager.DBMSCODE,
                            schemaInfo.Name, schemaInfo.PhysicalCode, tableType, searchWord, QueryManagerStore.Instance.QueryManager.OrgCode, string.Empty, string.Empty, string.Empty);
                        break;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(@"DatabaseManager_SearchListBind", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Closes the shared ds and clears it, so the next ds-based request gets a new connection
        /// from the factory with no handlers carried over.
        /// </summary>
        public void CloseConnection()
        {
            if (this.ds != null)
            {
                this.ds.Close();
                this.ds = null;
            }
        }

        /// <summary>
        /// Closes a source the caller holds, such as one returned by ExecuteEditorQuery or
        /// ExportFile; the shared ds is not touched, and a null source is ignored.
        /// </summary>
        public void CloseConnection(DataSourceBase ds)
        {
            if (ds != null)
            {
                ds.Close();
                ds = null;
            }
        }

        /// <summary>
        /// Writes the result of a completed execute or export to MTXTrace as Success or Error.
        /// </summary>
        private void RegistQueryResultLog(RequestArgs e)
        {
            string result = null;
            MTXTrace.enDebugType type = MTXTrace.enDebugType.Success;
            // Any status other than OK logs the error message. On success, a result with a table
            // logs its row count; for example, 25 rows gives "Result : Success" followed by "Row
            // Count : 25" on the next line.
            if (e.Status.Code != enErrorCode.OK)
            {
                result = string.Format("Result : Error\n{0}", e.Status.ErrorMessage);
                type = MTXTrace.enDebugType.Error;
            }
            else
            {
                if (e.DataTable == null)
                    result = "Result : Success";
                else
                    result = string.Format("Result : Success\nRow Count : {0}", e.DataTable.Rows.Count.ToString());
            }
            MTXTrace.WriteLog("Response OK...", type, result);
        }

        /// <summary>
        /// Completion handler attached by ExecuteEditorQuery. args.Tag must be a QuerySelectTagData
        /// with a ViewModel; otherwise the as cast yields null and the call throws, with no catch
        /// here.
        /// </summary>
        public void CompletedQueryExecute(object sender, RequestArgs args)
        {
            RegistQueryResultLog(args);

            (args.Tag as QuerySelectTagData).ViewModel.CompletedSelectQuery(sender, args);
        }

        /// <summary>
        /// Completion handler attached by ExportFile. After logging, it sends the outcome to the
        /// same CompletedSelectQuery method as executes, under the same Tag requirement.
        /// </summary>
        public void CompletedQueryExport(object sender, RequestArgs args)
        {
            RegistQueryResultLog(args);

            (args.Tag as QuerySelectTagData).ViewModel.CompletedSelectQuery(sender, args);
        }
    }
}
