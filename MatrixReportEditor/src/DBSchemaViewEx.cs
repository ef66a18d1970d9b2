/*
 * Shows a database's schemas, tables, views, synonyms and columns in a tree that fills itself on
 * demand, and turns the selected table into SQL or server-script text. Once a DataLoader reports
 * its connection list, LoadSchema copies connection details into ConnectionSetting, and Connect
 * opens one DataSourceBase and requests the schema list. Every request carries a
 * CoreExecuteTagInfo, and mConnection_ExecuteCompleted uses its tag type to pick the Bind method
 * that fills the tree on the UI thread. Each expandable node starts with a "Loading..." child, and
 * expanding or clicking it sends the next request once, guarded by the node's Refreshed flag. A
 * keyword swaps in a second tree filled from a search request, and the context-menu handlers build
 * script text from the selected node's TableInfo and pass it out through SchemaNodeDoubleClick.
 * The static SchemaServiceType, set in Connect, decides which service codes and DB type every
 * request uses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Data.Common;

using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Security;
using QueryBuilder.Diagram.Info;
using IXRIRIA.ZENRELIO.Core.Data;
using QueryBuilderControl;
using IXRIRIA.ZENRELIO.Core.Meta.EntityInfo;

namespace MatrixReportEditor
{
    public partial class DBSchemaViewEx : System.Windows.Forms.UserControl
    {
        #region paramter
            /// <summary>
            /// Image indexes into imageList1 for a closed and an open folder; the expand and
            /// collapse handlers swap between them.
            /// </summary>
            private const int IMG_FOLDER_CLOSE = 9;
            private const int IMG_FOLDER_OPEN = 10;

            /// <summary>
            /// Backing field for ConnectionSetting. The constructor fills it with a new instance,
            /// and LoadSchema(string, ConnectionSetting) copies values into this object rather than
            /// replacing it.
            /// </summary>
            private QueryBuilderControl.ConnectionSetting mConnectionSetting;

            /// <summary>
            /// Loader that supplies the connection list and the SID, name and DB type for a
            /// connection code. Always set it through the DataLoader property so the completion
            /// handler is attached and detached correctly.
            /// </summary>
            private DataLoader mDataLoader = null;

            /// <summary>
            /// Replacing the whole object through this setter drops any values that LoadSchema or
            /// LoadSchema(string, ConnectionSetting) copied in earlier.
            /// </summary>
            public QueryBuilderControl.ConnectionSetting ConnectionSetting
            {
                get { return mConnectionSetting; }
                set { mConnectionSetting = value; }
            }

            /// <summary>
            /// Set on the first Load event so the Load handler's body runs only once per control.
            /// </summary>
            private bool mLoaded = false;
            /// <summary>
            /// Created lazily by Connect and never replaced once set. Until Connect creates it, it
            /// stays null, yet every tree-expansion, mouse-down and filter request is sent through
            /// it.
            /// </summary>
            private DataSourceBase mConnection = null;
            /// <summary>
            /// Set to true once a LoadSchema overload has called Connect. The parameterless
            /// overload checks it, so a later connection-list completion does not repeat the
            /// lookups.
            /// </summary>
            private bool mLoadedSchema = false;

        #endregion

        #region Constructor

        /// <summary>
        /// Both trees are given the same expand, collapse and mouse handlers. Each handler
        /// therefore works from sender or e.Node and never from a fixed tree field.
        /// </summary>
        public DBSchemaViewEx()
        {
            InitializeComponent();
            ConnectionSetting = new QueryBuilderControl.ConnectionSetting();
            this.Load += new System.EventHandler(this.DBSchemaViewEx_Load);

            // BeforeExpand sends the lazy-load requests, while AfterExpand and AfterCollapse only
            // swap the folder icons.
            treeSchemaView.BeforeExpand += new TreeViewCancelEventHandler(treeSchemaView_BeforeExpand);
            treeSchemaView.AfterExpand += new TreeViewEventHandler(treeSchemaView_AfterExpand);
            treeSchemaView.AfterCollapse += new TreeViewEventHandler(treeSchemaView_AfterCollapse);

            // The search tree is wired the same way, so table nodes found by a search can still
            // load their columns when expanded.
            treeSchemaSearchView.AfterExpand += new TreeViewEventHandler(treeSchemaView_AfterExpand);
            treeSchemaSearchView.AfterCollapse += new TreeViewEventHandler(treeSchemaView_AfterCollapse);
            treeSchemaSearchView.BeforeExpand += new TreeViewCancelEventHandler(treeSchemaView_BeforeExpand);


            // MouseDown selects the node under the pointer before the context menu opens, because
            // the menu handlers read tree.SelectedNode. It also starts the column load for
            // table-like nodes.
            treeSchemaView.MouseDown += new MouseEventHandler(treeSchemaView_MouseDown);
            treeSchemaSearchView.MouseDown += new MouseEventHandler(treeSchemaView_MouseDown);

            
            // With the keyword empty, Filter takes its else branch: it hides the search tree,
            // shows the main tree and sends no request, so the not-yet-created connection is never
            // touched here.
            txtKeyword.Text = "";
            Filter();
            // Searches run only when Enter is pressed, not on each keystroke.
            txtKeyword.KeyDown += delegate(Object sender, System.Windows.Forms.KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Enter)
                {
                    Filter();
                }
            };
        }

        #endregion

        #region Treeview 세부 이벤트
        /// <summary>
        /// Selects the node under a mouse press and, for a table, view or synonym node that is not
        /// yet Refreshed, sends the same column requests as BeforeExpand. Both paths set Refreshed
        /// once the requests are sent, so whichever runs first does the load and the other returns
        /// early.
        /// </summary>
        void treeSchemaView_MouseDown(object sender, MouseEventArgs e)
        {   CoreExecuteTagInfo info = null;
            try
            {

                TreeView tree = sender as TreeView;
                if (tree == null) return;

                // HitTest takes the event's client coordinates, and it returns a null Node when
                // the press lands on empty space.
                TreeViewHitTestInfo hitInfo = tree.HitTest(e.X, e.Y);

                if (hitInfo.Node == null) return;
                // Selection is changed even for nodes that are not SchemaNode instances, so the
                // context menu always acts on the node that was clicked.
                tree.SelectedNode = hitInfo.Node;
                SchemaNode node = hitInfo.Node as SchemaNode;
                if (node == null) return;
                // Refreshed is set once the request is sent, not when the reply arrives, so a
                // second click while the reply is pending sends nothing more.
                if (node.Refreshed) return;
                switch (node.Category)
                {
                    case enNodeType.TableNode:
                    case enNodeType.ViewNode:
                    case enNodeType.SynonymNode:
                        // This reads the static SchemaServiceType that Connect sets. CurrentServer
                        // is grouped with CurrentDBMS here for column loading, even though Connect
                        // and BeforeExpand group it with Repository for the schema and table
                        // lists.
                        switch (QueryBuilderControl.ConnectionSetting.SchemaServiceType)
                        {
                            case enSchemaMethod.CurrentDBMS:
                            case enSchemaMethod.CurrentServer:
                                ShowProgressBar();
                                // In these modes two requests go out for the same node, with
                                // different tag types. Both replies reach BindAttributeListEx,
                                // which rebuilds the node's children only when SetColumnList
                                // reports true.
                                info = new CoreExecuteTagInfo(enExecuteTagType.NodeAttributeExpand, node);
                                mConnection.ExecuteService("S020", info, ConnectionSetting.DBType, ConnectionSetting.DBMSCODE
                                    , node.SchemaName
                                    , node.SchemaName
                                    , node.TableName
                                    , ""
                                    , ""
                                    , ""
                                    , ""
                                    , "");

                                info = new CoreExecuteTagInfo(enExecuteTagType.NodeColumnAttributeExpand, node);
                                // Same arguments as the request above with "P" added as the fourth
                                // argument. The NodeColumnAttributeExpand tag sends this reply to
                                // SetColumnList with true rather than false.
                                mConnection.ExecuteService("S022", info, ConnectionSetting.DBType, ConnectionSetting.DBMSCODE
                                    , node.SchemaName
                                    , node.SchemaName
                                    , node.TableName
                                    , "P"
                                    , ""
                                    , ""
                                    , ""
                                    , "");
                                node.Refreshed = true;
                                break;
                            // Repository mode needs one request. Its NodeAttributeExpandEx reply
                            // goes to BindAttributeList, which reads key flags straight from each
                            // returned row instead of from a separate key list.
                            case enSchemaMethod.Repository:
                                ShowProgressBar();
                                info = new CoreExecuteTagInfo(enExecuteTagType.NodeAttributeExpandEx, node);
                                mConnection.ExecuteService("S043", info, ConnectionSetting.RepositoryProperty.DBType, ConnectionSetting.DBMSCODE
                                    , node.getMetaEntityCode(ConnectionSetting) // entity code
                                    , ConnectionSetting.OrgCode  // AUTH org code
                                    , ""
                                    , ""
                                    , ""
                                    , ""
                                    , ""
                                    , "");
                                node.Refreshed = true;
                                break;
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// The setter detaches the completion handler from the old loader before attaching it to
        /// the new one, so a replaced loader no longer calls into this control. Assigning the same
        /// loader twice still leaves one subscription, because the removal matches on target and
        /// method.
        /// </summary>
        public DataLoader DataLoader
        {
            get
            {
                return mDataLoader;
            }
            set
            {
                if (mDataLoader != null) mDataLoader.OnExecuteComplete -= new EventHandler<OnExecuteCompleteEventArgs>(mDataLoader_OnExecuteComplete);

                mDataLoader = value;

                if (mDataLoader != null) mDataLoader.OnExecuteComplete += new EventHandler<OnExecuteCompleteEventArgs>(mDataLoader_OnExecuteComplete);
            }
        }

        /// <summary>
        /// Posts the work to the UI thread with BeginInvoke because the loader may raise this from
        /// another thread. Only ConnectionList completions matter; they finish a LoadSchema that
        /// found the list not yet loaded.
        /// </summary>
        void mDataLoader_OnExecuteComplete(object sender, OnExecuteCompleteEventArgs e)
        {
            this.BeginInvoke(new Action(() =>
            {
                if (e.ExecuteType == enExecuteType.ConnectionList)
                {
                    LoadSchema();
                }
            }));
        }

        #endregion
        #region Load Schema List


        /// <summary>
        /// Copies the language and repository fields from conn into the existing settings and
        /// stores the connection code. If the loader already has its list, it resolves the SID,
        /// name and DB type and connects now; if not, mLoadedSchema stays false and the loader's
        /// ConnectionList completion later finishes through the parameterless overload. Because
        /// Connect returns at once when a connection exists, a second call with another code
        /// updates the settings but sends no new schema request.
        /// </summary>
        public void LoadSchema(string connectionCode , QueryBuilderControl.ConnectionSetting conn)
        {
            this.ConnectionSetting.LanguageCode = conn.LanguageCode;
            this.ConnectionSetting.RepositoryProperty.UserID = conn.RepositoryProperty.UserID;
            this.ConnectionSetting.RepositoryProperty.OrgCode = conn.RepositoryProperty.OrgCode;
            this.ConnectionSetting.RepositoryProperty.ServerURL = conn.RepositoryProperty.ServerURL;
            this.ConnectionSetting.RepositoryProperty.DBType = conn.RepositoryProperty.DBType;
            

            this.ConnectionSetting.DBMSCODE = connectionCode;
            // DataLoader must be assigned before this is called, since it is dereferenced without
            // a check.
            if (this.DataLoader.LoadedConnectionList)
            {
                // Each lookup is keyed by the connection code, and all three must be filled before
                // Connect sends requests that use DBType and DBMSSID.
                this.ConnectionSetting.DBMSSID = this.DataLoader.getSID(connectionCode);
                this.ConnectionSetting.DBMSNAME = this.DataLoader.getDBMSName(connectionCode);
                this.ConnectionSetting.DBType = this.DataLoader.getDbType(connectionCode);
                this.Connect();
                mLoadedSchema = true;
            }
            
        }
        /// <summary>
        /// Called from the loader's completion event. It uses the DBMSCODE that the two-argument
        /// overload stored earlier, and returns at once when the schema has already been loaded.
        /// </summary>
        public void LoadSchema()
        {
            if (mLoadedSchema) return;
            
            if (this.DataLoader.LoadedConnectionList)
            {
                this.ConnectionSetting.DBMSSID = this.DataLoader.getSID(ConnectionSetting.DBMSCODE);
                this.ConnectionSetting.DBMSNAME = this.DataLoader.getDBMSName(ConnectionSetting.DBMSCODE);
                this.ConnectionSetting.DBType = this.DataLoader.getDbType(ConnectionSetting.DBMSCODE);
                this.Connect();
                mLoadedSchema = true;
            }
        }
        #endregion

        #region scrip 생성기 이벤트

        /// <summary>
        /// Raised by every script menu handler with the generated text. The four server-script
        /// handlers pass true as a second constructor argument, and the four plain SQL handlers use
        /// the one-argument form.
        /// </summary>
        public event EventHandler<TableScriptClickEventArgs> SchemaNodeDoubleClick;

        private void mnuInsertScript_Click(object sender, EventArgs e)
        {
            try

            {
                string script = "";
                TreeView tree = null;
                if (treeSchemaView.Visible) tree = treeSchemaView;
                else if (treeSchemaSearchView.Visible) tree= treeSchemaSearchView;
                if (tree == null) return;
                if (this.SchemaNodeDoubleClick != null)
                {
                    SchemaNode node = tree.SelectedNode as SchemaNode;
                    if (node != null)
                    {
                        switch (node.Category)
                        {
                            case enNodeType.TableNode:
                            case enNodeType.ViewNode:
                            case enNodeType.SynonymNode:
                                if (node.TableInfo != null)
                                {
                                    script = node.TableInfo.Name;
                                    foreach (TableFieldInfo f in node.TableInfo.Fields)
                                    {
                                        script = script + "\r\n" + f.Name;
                                    }
                                }
                                break;
                            case enNodeType.DimensionNode:
                            case enNodeType.MeasureNode:
                            case enNodeType.PeriodNode:
                            case enNodeType.FiledNode:
                            case enNodeType.MeasureColumnAttributeNode:
                            case enNodeType.ColumnAttributeNode:
                            case enNodeType.PeriodColumnAttributeNode:
                                if (node.Field != null)
                                {
                                    script = node.Field.Name;
                                }
                                break;

                        }
                        if (string.IsNullOrEmpty(script) == false)
                        {
                            this.SchemaNodeDoubleClick(this, new TableScriptClickEventArgs(script));
                        }
                    }

                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns the TableInfo behind the selected node of whichever tree is visible. Filter
        /// keeps exactly one tree visible, but Visible reads false for both trees while the control
        /// itself is not shown, and then this returns null. Table, view and synonym nodes return
        /// their own TableInfo; column nodes return their parent table's, so right-clicking a
        /// column produces script for the whole table. Database, schema, folder and placeholder
        /// nodes, as well as any exception, give null.
        /// </summary>
        private TableInfo getNodeTablesInfo()
        {
            try
            {
                TreeView tree = null;
                if (treeSchemaView.Visible) tree = treeSchemaView;
                else if (treeSchemaSearchView.Visible) tree = treeSchemaSearchView;
                if (tree == null) return null;
                if (tree.SelectedNode == null) return null;
                SchemaNode node = tree.SelectedNode as SchemaNode;
                if (node != null)
                {
                    TableInfo tInfo = null;
                    switch (node.Category)
                    {
                        case enNodeType.TableNode:
                        case enNodeType.ViewNode:
                        case enNodeType.SynonymNode:
                            tInfo = node.TableInfo;
                            break;
                        case enNodeType.DimensionNode:
                        case enNodeType.MeasureNode:
                        case enNodeType.PeriodNode:
                        case enNodeType.FiledNode:
                        case enNodeType.MeasureColumnAttributeNode:
                        case enNodeType.ColumnAttributeNode:
                        case enNodeType.PeriodColumnAttributeNode:
                            // Column nodes are only ever added under a table, view or synonym node
                            // by the attribute Bind methods, so the parent can be cast to
                            // SchemaNode.
                            tInfo = ((SchemaNode)node.Parent).TableInfo;
                            break;

                    }
                    return tInfo;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Builds a SELECT that lists every field as T1.&lt;name&gt; AS "&lt;description&gt;", one
        /// per line, from &lt;table&gt; T1. For example, fields ID ("Key") and NAME ("Name") on EMP
        /// give " SELECT  T1.ID AS "Key"", then "\t\t, T1.NAME AS "Name"", then " FROM EMP T1 "
        /// (tabs shortened here). With no fields the text is only the FROM clause.
        /// </summary>
        private void mnuSELECT_Click(object sender, EventArgs e)
        {
            try
            {
                TableInfo tInfo = getNodeTablesInfo();
                if (tInfo != null)
                {
                    StringBuilder script = new StringBuilder();
                    foreach (TableFieldInfo f in tInfo.Fields)
                    {
                        // Nothing is appended before the loop, so an empty builder marks the first
                        // field, which receives the SELECT keyword instead of a leading comma.
                        if (script.Length == 0) {
                            script.Append(" SELECT ");
                            script.AppendFormat(" T1.{0} \t\tAS \"{1}\" ", f.Name, f.Description);
                        }
                        else script.AppendFormat(" \t\t, T1.{0} \t\tAS \"{1}\" ", f.Name, f.Description);
                        script.AppendLine();
                    }
                    script.AppendFormat(" FROM {0} T1 ", tInfo.Name);
                    this.SchemaNodeDoubleClick(this, new TableScriptClickEventArgs(script.ToString()));
                }


            }
            catch
            {

            }
        }
        /// <summary>
        /// Builds the column list and the VALUES list in step, using 0 for numerical fields and ''
        /// for all others as placeholders. i counts the fields handled so far, and a line break
        /// follows every third column. For example, A (numerical), B, C and D give columns "\tA",
        /// "\t\t,B", "\t\t,C" + newline, "\t\t,D" and values "0, '', '', ''".
        /// </summary>
        private void mnuINSERT_Click(object sender, EventArgs e)
        {
            try
            {
                TableInfo tInfo = getNodeTablesInfo();
                if (tInfo != null)
                {
                    StringBuilder script = new StringBuilder();
                    StringBuilder columns = new StringBuilder();
                    StringBuilder values = new StringBuilder();

                    int i = 0;
                    foreach (TableFieldInfo f in tInfo.Fields)
                    {
                        if (i == 0)
                        {
                            if (f.DataType == enDataType.Numerical)
                            {
                                values.Append("0");
                            }
                            else
                            {
                                values.Append("''");
                            }
                            columns.AppendFormat("\t{0} ", f.Name);
                        }
                        else
                        {
                            if (f.DataType == enDataType.Numerical)
                            {
                                values.Append(", 0");
                            }
                            else
                            {
                                values.Append(", ''");
                            }
                            columns.AppendFormat("\t\t,{0} ", f.Name);
                        }
                        i++;
                        // The check comes after i++, so the break falls after the 3rd, 6th, 9th
                        // and later columns, not before the first.
                        if (i % 3 == 0)
                        {
                            columns.AppendLine();
                        }
                        
                    }
                    script.AppendFormat(" INSERT INTO {0} (", tInfo.Name);
                    script.AppendLine();
                    
                    script.AppendFormat("{0} \n\t) VALUES ({1}) ", columns.ToString(), values.ToString());
                    this.SchemaNodeDoubleClick(this, new TableScriptClickEventArgs(script.ToString()));
                }


            }
            catch
            {

            }
        }
        /// <summary>
        /// Builds DELETE FROM &lt;table&gt; with a WHERE condition on every field whose KeyPosition
        /// is above zero. Key fields are taken in Fields order, not KeyPosition order, and each is
        /// compared to 0 or ''. With no key field the text is only the DELETE FROM part.
        /// </summary>
        private void mnuDELETE_Click(object sender, EventArgs e)
        {
            try
            {
                TableInfo tInfo = getNodeTablesInfo();
                if (tInfo != null)
                {
                    StringBuilder script = new StringBuilder();

                    script.AppendFormat(" DELETE FROM {0} ", tInfo.Name);
                    StringBuilder FIELDS = new StringBuilder();
                    foreach (TableFieldInfo f in tInfo.Fields)
                    {
                        if (f.KeyPosition > 0)
                        {

                            // An empty FIELDS builder marks the first key, which opens the WHERE;
                            // every later key is joined with AND.
                            if (FIELDS.Length == 0) FIELDS.Append("\n WHERE ");
                            else FIELDS.Append("\n AND ");

                            if (f.DataType == enDataType.Numerical)
                                FIELDS.AppendFormat(" {0} = 0 \t", f.Name);
                            else
                                FIELDS.AppendFormat(" {0} = '' \t", f.Name);

                        }
                    }
                    script.Append(FIELDS.ToString());
                    this.SchemaNodeDoubleClick(this, new TableScriptClickEventArgs(script.ToString()));
                }


            }
            catch
            {

            }
        }

        /// <summary>
        /// Sorts fields in one pass: key fields (KeyPosition &gt; 0) go to the WHERE builder and
        /// all other fields to SET. i counts SET entries only, so commas are placed without regard
        /// to key fields placed between them. For example, ID (key, numerical), NAME and AGE
        /// (numerical) give SET NAME = '' , AGE = 0 and WHERE ID = 0.
        /// </summary>
        private void mnuUPDATE_Click(object sender, EventArgs e)
        {

            try
            {
                TableInfo tInfo = getNodeTablesInfo();
                if (tInfo != null)
                {
                    StringBuilder script = new StringBuilder();

                    script.AppendFormat(" UPDATE {0} ", tInfo.Name);
                    script.AppendLine();

                    script.Append(" SET ");

                    StringBuilder WHERE = new StringBuilder();

                    int i = 0;
                    foreach (TableFieldInfo f in tInfo.Fields)
                    {
                        if (f.KeyPosition > 0)
                        {
                            if (WHERE.Length == 0) WHERE.Append(" WHERE ");
                            else WHERE.Append(" \tAND ");
                            if (f.DataType == enDataType.Numerical)
                                WHERE.AppendFormat(" {0} = 0 ", f.Name);
                            else
                                WHERE.AppendFormat(" {0} = '' ", f.Name);
                            WHERE.AppendLine();
                        }
                        else
                        {
                            if (i > 0)
                            {
                                script.AppendLine();
                                script.Append("\t, ");
                            }
                            if (f.DataType == enDataType.Numerical)
                                script.AppendFormat(" {0} = 0  \t", f.Name);
                            else
                                script.AppendFormat(" {0} = ''  \t", f.Name);
                            i++;
                        }
                    }

                    // The WHERE text is added last, after the SET list, whatever order the key
                    // fields had in Fields.
                    script.AppendLine();
                    script.Append(WHERE.ToString());
                    this.SchemaNodeDoubleClick(this, new TableScriptClickEventArgs(script.ToString()));
                }


            }
            catch
            {

            }
        }
        /// <summary>
        /// Returns the current-time expression inserted as literal text for DateTime columns in the
        /// generated INSERT and UPDATE server scripts. Types not listed fall to GETDATE().
        /// </summary>
        private static string getDateTimeNowString(enDBType dbtype)
        {
            switch (dbtype)
            {
                case enDBType.ORACLE:
                case enDBType.TIBERO:
                    return "SYSDATE";
                case enDBType.CUBRID:
                    return "SYSDATETIME";
                case enDBType.MSSQL:
                case enDBType.SQLSERVER2000:
                case enDBType.SQLSERVER2008:
                    return "GETDATE()";
                case enDBType.MySQL:
                    return "SYSDATE";
                case enDBType.MSSQL_2008:
                case enDBType.MARIADB:
                    return "SYSDATE()";
                case enDBType.INFORMIX:
                case enDBType.DB2_400:
                    return "GETDATE()";
                case enDBType.POSTGRESQL:
                    return "CURRENT_TIMESTAMP";
                case enDBType.DB2:
                    return "CURRENT TIMESTAMP";
                case enDBType.CASSANDRA:
                    return "NOW()";
                default:
                    return "GETDATE()";
            }
        }
        /// <summary>
        /// Writes a server-side script that connects with ConnectionSetting.DBMSCODE, opens a
        /// transaction and builds a DELETE with a ? placeholder for each key field. It then binds
        /// each placeholder, commits and disconnects, and in its catch block closes the statement,
        /// rolls back and rethrows the message. Key fields are bound with 0.0 when numerical and ""
        /// otherwise, ready for the user to edit.
        /// </summary>
        private void mnuDELETEScript_Click(object sender, EventArgs e)
        {
            try
            {
                TableInfo tInfo = getNodeTablesInfo();
                if (tInfo != null)
                {
                    
                    StringBuilder script = new StringBuilder();

                    script.AppendLine("/********************************************");
                    script.AppendLine(" * SAMPLE ");
                    script.AppendLine(" ********************************************/");
                    script.AppendLine(" var req = Matrix.getRequest(); //request ");
                    script.AppendLine(" var res = Matrix.getResponse(); //response ");
                    script.AppendLine(" var con = Matrix.getConnection(); //db connection ");
                    script.AppendLine(" var gen = Matrix.getQueryGenerator(); // query generator ");
                    script.AppendLine(" var util = Matrix.getUtility(); // utility ");
                    script.AppendLine("  ");
                    script.AppendLine(" var sql = \"\"; ");
                    script.AppendLine(" var stmt; ");
                    script.AppendLine(" try{\t ");
                    // The connection code is embedded as a quoted string literal, so the generated
                    // script connects to the same connection that this tree is showing.
                    script.AppendLine(" \tcon.Connect(\"" + ConnectionSetting.DBMSCODE + "\"); // connect database");
                    script.AppendLine(" \tcon.BeginTransaction();\t// begin transaction");
                    script.AppendLine(" \t ");

                    // i first only tells the first key (WHERE) from later ones (AND). It is reset
                    // to 1 below to number the parameters, and both loops must use the same
                    // KeyPosition test so that placeholder n is bound to the nth key field.
                    int i = 0;
                    script.AppendLine(" \tsql = \" DELETE FROM " + tInfo.Name + " \" ");

                    foreach (TableFieldInfo f in tInfo.Fields)
                    {
                        if (f.KeyPosition > 0)
                        {
                            if (i == 0)
                                script.AppendFormat(" \t     + \"\t WHERE {0}\t=\t? \"\n", f.Name);
                            else
                                script.AppendFormat(" \t     + \"\t   AND {0}\t=\t? \"\n", f.Name);

                            i++;
                        }
                    }
                    // Ends the chain of concatenated string pieces with a final piece and a
                    // semicolon, so each earlier line can start with "+".
                    script.AppendLine(" \t     + \"\t   \";");
                    script.AppendLine(" \tstmt = con.PreparedStatement(sql);  ");

                    // Parameter indexes start at 1. With key fields ID and SEQ, this emits
                    // setDouble(1, ...) or setString(1, ...) for ID and index 2 for SEQ.
                    i = 1;
                    foreach (TableFieldInfo f in tInfo.Fields)
                    {
                        if (f.KeyPosition > 0)
                        {
                            if (f.DataType == enDataType.Numerical)
                                script.AppendLine(" \tstmt.setDouble(" + i.ToString() + ", 0.0); ");
                            else
                                script.AppendLine(" \tstmt.setString(" + i.ToString() + ", \"\"); ");
                            i++;
                        }
                    }
                    script.AppendLine(" \tstmt.executeUpdate(); \t ");
                    script.AppendLine(" \tstmt.Close(); ");
                    script.AppendLine(" \tstmt = null; ");
                    script.AppendLine("     ");
                    script.AppendLine(" \tcon.CommitTransaction(); // commit");
                    script.AppendLine(" \tcon.DisConnect(); // disconnect database");
                    script.AppendLine(" \tcon = null;\t ");
                    script.AppendLine(" }catch(e){ ");
                    script.AppendLine(" \tMatrix.WriteLog(e.message);   ");
                    script.AppendLine(" \tif(stmt != null){ ");
                    script.AppendLine(" \t\ttry{ ");
                    script.AppendLine(" \t\t\tstmt.Close(); ");
                    script.AppendLine(" \t\t\tstmt = null; ");
                    script.AppendLine(" \t\t}catch(e){} ");
                    script.AppendLine(" \t} \t\t\t ");
                    script.AppendLine(" \tif(con != null){ ");
                    script.AppendLine(" \t\ttry{ ");
                    script.AppendLine(" \t\t\tcon.RollBackTransaction(); //roll back ");
                    script.AppendLine(" \t\t\tcon.DisConnect(); ");
                    script.AppendLine(" \t\t\tcon = null; ");
                    script.AppendLine(" \t\t}catch(e){} ");
                    script.AppendLine(" \t}  ");
                    script.AppendLine(" \tMatrix.ThrowException(e.message); ");
                    script.AppendLine(" } ");
                    this.SchemaNodeDoubleClick(this, new TableScriptClickEventArgs(script.ToString(), true));
                }


            }
            catch
            {

            }
        }
        /// <summary>
        /// Writes a server-side UPDATE script: non-key fields go in SET and key fields in WHERE. A
        /// DateTime non-key field is set inline to getDateTimeNowString for the current DB type and
        /// gets no placeholder. Parameters are bound first for the non-key, non-DateTime fields and
        /// then for the keys, with one counter running through both. For example, ID (key,
        /// numerical), NAME, UPD_DT (DateTime) and QTY (numerical) on an ORACLE target give SET
        /// NAME = ?, UPD_DT = SYSDATE, QTY = ? WHERE ID = ?, followed by setString(1) for NAME,
        /// setDouble(2) for QTY and setDouble(3) for ID.
        /// </summary>
        private void mnuUPDATEScript_Click(object sender, EventArgs e)
        {

            try
            {
                TableInfo tInfo = getNodeTablesInfo();
                if (tInfo != null)
                {
                    StringBuilder script = new StringBuilder();

                    script.AppendLine("/********************************************");
                    script.AppendLine(" * SAMPLE ");
                    script.AppendLine(" ********************************************/");
                    script.AppendLine(" var req = Matrix.getRequest(); //request ");
                    script.AppendLine(" var res = Matrix.getResponse(); //response ");
                    script.AppendLine(" var con = Matrix.getConnection(); //db connection ");
                    script.AppendLine(" var gen = Matrix.getQueryGenerator(); // query generator ");
                    script.AppendLine(" var util = Matrix.getUtility(); // utility ");
                    script.AppendLine("  ");
                    script.AppendLine(" var sql = \"\"; ");
                    script.AppendLine(" var stmt; ");
                    script.AppendLine(" try{\t ");
                    script.AppendLine(" \tcon.Connect(\"" + ConnectionSetting.DBMSCODE + "\"); // connect database");
                    script.AppendLine(" \tcon.BeginTransaction();\t// begin transaction");
                    script.AppendLine(" \t ");

                    int i = 0;
                    script.AppendLine(" \tsql = \" UPDATE " + tInfo.Name + " \" ");


                    
                    foreach (TableFieldInfo f in tInfo.Fields)
                    {
                        // A KeyPosition of zero or below marks a non-key field, the exact opposite
                        // of the WHERE loop's test, so every field ends up in exactly one of the
                        // two clauses.
                        if (f.KeyPosition <= 0)
                        {
                            if (f.DataType == enDataType.DateTime)
                            {
                                if (i == 0)
                                    script.AppendFormat(" \t     + \"\t SET {0}\t=\t{1} \"\n", f.Name , getDateTimeNowString(ConnectionSetting.DBType) );
                                else
                                    script.AppendFormat(" \t     + \"\t   , {0}\t=\t{1} \"\n", f.Name, getDateTimeNowString(ConnectionSetting.DBType) );
                            }
                            else{
                                
                                if (i == 0)
                                    script.AppendFormat(" \t     + \"\t SET {0}\t=\t? \"\n", f.Name );
                                else
                                    script.AppendFormat(" \t     + \"\t   , {0}\t=\t? \"\n", f.Name );
                            }
                            i++;
                        }
                    }
                    // The counter is reset because it only chooses WHERE for the first key and AND
                    // for the rest.
                    i = 0;
                    foreach (TableFieldInfo f in tInfo.Fields)
                    {
                        if (f.KeyPosition > 0)
                        {
                            if (i == 0)
                                script.AppendFormat(" \t     + \"\t WHERE {0}\t=\t? \"\n", f.Name);
                            else
                                script.AppendFormat(" \t     + \"\t   AND {0}\t=\t? \"\n", f.Name);

                            i++;
                        }
                    }
                    script.AppendLine(" \t     + \"\t   \";");
                    script.AppendLine(" \tstmt = con.PreparedStatement(sql);  ");

                    // Parameter numbering starts at 1 and is not reset between the non-key loop
                    // and the key loop, because the key placeholders come after all SET
                    // placeholders in the SQL.
                    i = 1;
                    foreach (TableFieldInfo f in tInfo.Fields)
                    {
                        if (f.KeyPosition <= 0)
                        {
                            if (f.DataType == enDataType.DateTime)
                            {
                                // continue skips i++, so DateTime fields, which have no ? in SET,
                                // use no parameter number and the remaining indexes stay in line
                                // with the placeholders.
                                continue;
                            }
                            else if (f.DataType == enDataType.Numerical)
                                script.AppendLine(" \tstmt.setDouble(" + i.ToString() + ", 0.0); // " + f.Name);
                            else
                                script.AppendLine(" \tstmt.setString(" + i.ToString() + ", \"\"); // " + f.Name);
                            i++;
                        }
                    }
                    foreach (TableFieldInfo f in tInfo.Fields)
                    {
                        if (f.KeyPosition > 0)
                        {
                            if (f.DataType == enDataType.Numerical)
                                script.AppendLine(" \tstmt.setDouble(" + i.ToString() + ", 0.0); // " + f.Name);
                            else
                                script.AppendLine(" \tstmt.setString(" + i.ToString() + ", \"\"); // " + f.Name);
                            i++;
                        }
                    }
                    
                    script.AppendLine(" \tstmt.executeUpdate(); \t ");
                    script.AppendLine(" \tstmt.Close(); ");
                    script.AppendLine(" \tstmt = null; ");
                    script.AppendLine("     ");
                    script.AppendLine(" \tcon.CommitTransaction(); // commit");
                    script.AppendLine(" \tcon.DisConnect(); // disconnect database");
                    script.AppendLine(" \tcon = null;\t ");
                    script.AppendLine(" }catch(e){ ");
                    script.AppendLine(" \tMatrix.WriteLog(e.message);   ");
                    script.AppendLine(" \tif(stmt != null){ ");
                    script.AppendLine(" \t\ttry{ ");
                    script.AppendLine(" \t\t\tstmt.Close(); ");
                    script.AppendLine(" \t\t\tstmt = null; ");
                    script.AppendLine(" \t\t}catch(e){} ");
                    script.AppendLine(" \t} \t\t\t ");
                    script.AppendLine(" \tif(con != null){ ");
                    script.AppendLine(" \t\ttry{ ");
                    script.AppendLine(" \t\t\tcon.RollBackTransaction(); //roll back ");
                    script.AppendLine(" \t\t\tcon.DisConnect(); ");
                    script.AppendLine(" \t\t\tcon = null; ");
                    script.AppendLine(" \t\t}catch(e){} ");
                    script.AppendLine(" \t}  ");
                    script.AppendLine(" \tMatrix.ThrowException(e.message); ");
                    script.AppendLine(" } ");

                    
                    
                    this.SchemaNodeDoubleClick(this, new TableScriptClickEventArgs(script.ToString(), true));
                }


            }
            catch
            {
            }
        }
        /// <summary>
        /// Writes a server-side INSERT script listing every field as a column. In VALUES a DateTime
        /// field gets the current-time expression for ConnectionSetting.DBType, and every other
        /// field gets a ?, with the field name written after it as a line comment in the generated
        /// text. Setters are then emitted for the non-DateTime fields only. For example, ID
        /// (numerical), NAME and REG_DT (DateTime) on an MSSQL target give VALUES ( ?, ?, GETDATE()
        /// ), followed by setDouble(1) for ID and setString(2) for NAME.
        /// </summary>
        private void mnuINSERTScript_Click_1(object sender, EventArgs e)
        {
            try
            {
                TableInfo tInfo = getNodeTablesInfo();
                if (tInfo != null)
                {
                    StringBuilder script = new StringBuilder();
                    script.AppendLine("/********************************************");
                    script.AppendLine(" * SAMPLE ");
                    script.AppendLine(" ********************************************/");
                    script.AppendLine(" var req = Matrix.getRequest(); //request ");
                    script.AppendLine(" var res = Matrix.getResponse(); //response ");
                    script.AppendLine(" var con = Matrix.getConnection(); //db connection ");
                    script.AppendLine(" var gen = Matrix.getQueryGenerator(); // query generator ");
                    script.AppendLine(" var util = Matrix.getUtility(); // utility ");
                    script.AppendLine("  ");
                    script.AppendLine(" var sql = \"\"; ");
                    script.AppendLine(" var stmt; ");
                    script.AppendLine(" try{\t ");
                    script.AppendLine(" \tcon.Connect(\"" + ConnectionSetting.DBMSCODE + "\"); // connect database");
                    script.AppendLine(" \tcon.BeginTransaction();\t// begin transaction");
                    script.AppendLine(" \t ");

                    int i = 0;
                    script.AppendLine(" \tsql = \" INSERT INTO " + tInfo.Name+ " (\" ");

                    // The first column is indented with spaces and every later one is prefixed
                    // with a comma, inside the string pieces of the generated script.
                    foreach (TableFieldInfo f in tInfo.Fields)
                    {
                        if (i == 0)
                            script.AppendFormat(" \t     + \"\t  {0} \" " ,f.Name );
                        else
                            script.AppendFormat(" \t     + \"\t, {0} \" " ,f.Name );
                        script.AppendLine();
                        i++;
                    }
                    script.AppendLine(" \t     + \") VALUES ( \" ");

                    // Same field order as the column list, so each value lines up with its column.
                    i = 0;
                    foreach (TableFieldInfo f in tInfo.Fields)
                    {
                        if (f.DataType == enDataType.DateTime)
                        {
                            if (i == 0) script.AppendFormat(" \t     + \"\t  {0} \" //{1}", getDateTimeNowString(ConnectionSetting.DBType),f.Name);
                            else script.AppendFormat(" \t     + \"\t, {0} \"  //{1}", getDateTimeNowString(ConnectionSetting.DBType), f.Name);
                        }
                        else
                        {
                            if (i == 0) script.AppendFormat(" \t     + \"\t  {0} \" //{1}","?", f.Name);
                            else script.AppendFormat(" \t     + \"\t, {0} \"  //{1}", "?", f.Name);
                        }
                        script.AppendLine();
                        i++;
                    }
                    script.AppendLine(" \t     + \")  \"; ");
                    script.AppendLine(" \tstmt = con.PreparedStatement(sql);  ");

                    // 1-based parameter numbers that count only ? entries, because the DateTime
                    // branch continues without incrementing i.
                    i = 1;
                    foreach (TableFieldInfo f in tInfo.Fields)
                    {
                        if (f.DataType == enDataType.DateTime)
                        {
                            continue;
                        }
                        else if (f.DataType == enDataType.Numerical)
                            script.AppendLine(" \tstmt.setDouble(" + i.ToString() + ", 0.0); // " + f.Name);
                        else
                            script.AppendLine(" \tstmt.setString(" + i.ToString() + ", \"\"); // " + f.Name);
                        i++;
                    }
                    
                    script.AppendLine(" \tstmt.executeUpdate(); \t ");
                    script.AppendLine(" \tstmt.Close(); ");
                    script.AppendLine(" \tstmt = null; ");
                    script.AppendLine("     ");
                    script.AppendLine(" \tcon.CommitTransaction(); // commit");
                    script.AppendLine(" \tcon.DisConnect(); // disconnect database");
                    script.AppendLine(" \tcon = null;\t ");
                    script.AppendLine(" }catch(e){ ");
                    script.AppendLine(" \tMatrix.WriteLog(e.message);   ");
                    script.AppendLine(" \tif(stmt != null){ ");
                    script.AppendLine(" \t\ttry{ ");
                    script.AppendLine(" \t\t\tstmt.Close(); ");
                    script.AppendLine(" \t\t\tstmt = null; ");
                    script.AppendLine(" \t\t}catch(e){} ");
                    script.AppendLine(" \t} \t\t\t ");
                    script.AppendLine(" \tif(con != null){ ");
                    script.AppendLine(" \t\ttry{ ");
                    script.AppendLine(" \t\t\tcon.RollBackTransaction(); //roll back ");
                    script.AppendLine(" \t\t\tcon.DisConnect(); ");
                    script.AppendLine(" \t\t\tcon = null; ");
                    script.AppendLine(" \t\t}catch(e){} ");
                    script.AppendLine(" \t}  ");
                    script.AppendLine(" \tMatrix.ThrowException(e.message); ");
                    script.AppendLine(" } ");
                   
                    this.SchemaNodeDoubleClick(this, new TableScriptClickEventArgs(script.ToString(), true));
                }


            }
            catch
            {

            }
        }
        /// <summary>
        /// Writes a server-side SELECT script that connects with DBMSCODE, selects every field from
        /// the table, runs executeQuery and adds the result to the response data set. There is no
        /// transaction, so the catch block only closes the statement and disconnects. Sample
        /// parameter-binding lines are emitted commented out for the user to fill in.
        /// </summary>
        private void mnuSELECTScript_Click(object sender, EventArgs e)
        {
            try
            {
                TableInfo tInfo = getNodeTablesInfo();
                if (tInfo != null)
                {
                    StringBuilder script = new StringBuilder();
                    script.AppendLine("/********************************************");
                    script.AppendLine(" * SAMPLE ");
                    script.AppendLine(" ********************************************/");
                    script.AppendLine(" var req = Matrix.getRequest(); //request ");
                    script.AppendLine(" var res = Matrix.getResponse(); //response ");
                    script.AppendLine(" var con = Matrix.getConnection(); //db connection ");
                    script.AppendLine(" var gen = Matrix.getQueryGenerator(); // query generator ");
                    script.AppendLine(" var util = Matrix.getUtility(); // utility ");
                    script.AppendLine("  ");
                    script.AppendLine(" var sql = \"\"; ");
                    script.AppendLine(" var stmt; ");
                    script.AppendLine(" var table; ");
                    script.AppendLine(" var resultSet = res.getDataSet(); //result data set ");
                    script.AppendLine(" try{\t ");
                    script.AppendLine(" \tcon.Connect(\"" + ConnectionSetting.DBMSCODE + "\"); // connect database ");
                    script.AppendLine(" \t ");
                    int i = 0;
                    foreach (TableFieldInfo f in tInfo.Fields)
                    {
                        // The first field starts the sql assignment with SELECT, and each later
                        // field is appended as a ", name" piece on its own line.
                        if (i == 0)
                            script.AppendLine(" \tsql = \"SELECT " + f.Name + " \" ");
                        else
                            script.AppendFormat(" \t     + \"\t, {0} \"\n", f.Name);
                        i++;
                    }
                    script.AppendLine(" \t     + \" FROM " + tInfo.Name + " \"; ");
                    script.AppendLine(" \tstmt = con.PreparedStatement(sql);  ");
                    script.AppendLine(" \t //stmt.setString(1, \"value\");   ");
                    script.AppendLine(" \t //stmt.setInt(2, 100);   ");
                    script.AppendLine(" \ttable = stmt.executeQuery(); \t ");
                    script.AppendLine(" \tstmt.Close(); ");
                    script.AppendLine(" \tstmt = null; ");

                    // The result table is added to the response data set under the literal name
                    // "TableName", which the user is expected to rename.
                    script.AppendLine(" \tresultSet.AddTable(table , \"TableName\"); //append to reponse dataset");
                    script.AppendLine("     ");
                    script.AppendLine(" \t// disconnect database  ");
                    script.AppendLine(" \tcon.DisConnect(); ");
                    script.AppendLine(" \tcon = null;\t ");
                    script.AppendLine(" }catch(e){ ");
                    script.AppendLine(" \tMatrix.WriteLog(e.message);   ");
                    script.AppendLine(" \tif(stmt != null){ ");
                    script.AppendLine(" \t\ttry{ ");
                    script.AppendLine(" \t\t\tstmt.Close(); ");
                    script.AppendLine(" \t\t\tstmt = null; ");
                    script.AppendLine(" \t\t}catch(e){} ");
                    script.AppendLine(" \t} \t\t\t ");
                    script.AppendLine(" \tif(con != null){ ");
                    script.AppendLine(" \t\ttry{ ");
                    script.AppendLine(" \t\t\tcon.DisConnect(); ");
                    script.AppendLine(" \t\t\tcon = null; ");
                    script.AppendLine(" \t\t}catch(e){} ");
                    script.AppendLine(" \t}  ");
                    script.AppendLine(" \tMatrix.ThrowException(e.message); ");
                    script.AppendLine(" } ");
                    
                    this.SchemaNodeDoubleClick(this, new TableScriptClickEventArgs(script.ToString(), true));
                }


            }
            catch
            {

            }
        }
        #endregion

        #region Load, implement method
        /// <summary>
        /// Runs its body only on the first Load event. All connection work happens in LoadSchema,
        /// not here.
        /// </summary>
        private void DBSchemaViewEx_Load(object sender, EventArgs e)
        {
            if (mLoaded) return;
            mLoaded = true;
        }

        /// <summary>
        /// Opens the service connection once and asks for the schema list. It returns at once if a
        /// connection already exists. With an empty ServiceURL it does nothing, so mConnection
        /// stays null.
        /// </summary>
        private void Connect()
        {
            if (this.mConnection != null) return;
            if (string.IsNullOrEmpty(ConnectionSetting.ServiceURL))
            {
            }
            else
            {
                // The handlers are attached before Open and before the first ExecuteService call,
                // so no reply arrives before anything listens for it.
                mConnection = DataSourceFactory.getConnection(ConnectionSetting.ServiceURL);
                mConnection.IsCanceled = false;
                mConnection.IsDebugMode = true;
                mConnection.UserCode = ConnectionSetting.UserCode;
                mConnection.ModuleName = "i-CANVAS";
                mConnection.ExecuteCompleted += new EventHandler<RequestArgs>(mConnection_ExecuteCompleted);
                mConnection.StatusChanged += new EventHandler<StatusEventArgs>(mConnection_StatusChanged);
                mConnection.Open(ConnectionSetting.ServiceURL);

                    // One tag is shared by both request branches below. GetServerSchemaList sends
                    // the reply to BindSchemaList.
                    CoreExecuteTagInfo info = new CoreExecuteTagInfo(enExecuteTagType.GetServerSchemaList);
                    
                    // Chooses the schema mode from the global property: "0" gives CurrentDBMS, "1"
                    // Repository and "2" CurrentServer. Any other value, including a missing one,
                    // gives CurrentDBMS. The static property this sets is read by every later
                    // request path.
                    string scType = ReportEditorHost.getGlobalProperties("SCHEMATYPE");
                    if("0".Equals(scType)) 
                        QueryBuilderControl.ConnectionSetting.SchemaServiceType = enSchemaMethod.CurrentDBMS;
                    else if("1".Equals(scType)) 
                        QueryBuilderControl.ConnectionSetting.SchemaServiceType = enSchemaMethod.Repository;
                    else if("2".Equals(scType)) 
                        QueryBuilderControl.ConnectionSetting.SchemaServiceType = enSchemaMethod.CurrentServer;
                    else
                        QueryBuilderControl.ConnectionSetting.SchemaServiceType = enSchemaMethod.CurrentDBMS;

                    LogManager.WriteLog("DBSchemaViewEx.ConnectionSetting.SchemaServiceType = " + QueryBuilderControl.ConnectionSetting.SchemaServiceType.ToString());
                    switch (QueryBuilderControl.ConnectionSetting.SchemaServiceType)
                    {
                        // CurrentDBMS queries the target database with its own DBType. Repository
                        // and CurrentServer share a second service that uses the repository's
                        // DBType, the DBMSSID resolved in LoadSchema and the org code.
                        case enSchemaMethod.CurrentDBMS:
                            ShowProgressBar();
                            mConnection.ExecuteService("S001", info, ConnectionSetting.DBType, ConnectionSetting.DBMSCODE
                                , ""
                                , ""
                                , ""
                                , ""
                                , ""
                                , ""
                                , ""
                                , "");
                            break;
                        case enSchemaMethod.Repository:
                        case enSchemaMethod.CurrentServer:
                            ShowProgressBar();
                            mConnection.ExecuteService("S040", info, ConnectionSetting.RepositoryProperty.DBType , ConnectionSetting.DBMSCODE
                                , ConnectionSetting.DBMSSID 
                                , ConnectionSetting.OrgCode 
                                , ""
                                , ""
                                , ""
                                , ""
                                , ""
                                , "");

                            break;
                    }
            }
        }

        void mConnection_StatusChanged(object sender, StatusEventArgs e)
        {
            this.BeginInvoke(new Action(() =>
            {
            }));
        }

        /// <summary>
        /// Replies may arrive off the UI thread, so the work is posted with BeginInvoke before any
        /// control is touched. Replies whose Tag is not a CoreExecuteTagInfo are ignored. A failed
        /// status is logged, but dispatch still goes ahead; apart from the schema list, each Bind
        /// method checks the status itself, and any exception they throw is shown in a message box.
        /// </summary>
        void mConnection_ExecuteCompleted(object sender, RequestArgs e)
        {
            this.BeginInvoke(new Action(() =>
            {
                if (e.Tag is CoreExecuteTagInfo)
                {
                    try
                    {
                        CoreExecuteTagInfo info = e.Tag as CoreExecuteTagInfo;
                        if (e.Status.Code != enErrorCode.Success)
                        { 
                            LogManager.WriteLog(enDebugType.Error, "Connection_ExecuteError", e.Status.ErrorMessage);
                        }
                        switch (info.ExecuteTagType)
                        {
                            case enExecuteTagType.GetServerSchemaList:
                                // A failed schema-list reply leaves the existing tree unchanged,
                                // because it returns before BindSchemaList clears anything.
                                if (e.Status.Code != enErrorCode.Success)
                                    return;
                                BindSchemaList(e.DataTable);
                                break;
                            case enExecuteTagType.GetTableList:
                                this.BindTableList(e, info);
                                break;
                            case enExecuteTagType.FilterAttributeList:
                                this.BindFilterList(e);
                                break;
                            case enExecuteTagType.NodeAttributeExpandEx:
                                this.BindAttributeList(e, info);
                                break;
                            case enExecuteTagType.NodeAttributeExpand:
                            case enExecuteTagType.NodeColumnAttributeExpand:
                                this.BindAttributeListEx(e, info);
                                break;


                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBoxEx.ShowError(this, "i-CANVAS", ex.Message);
                    }
                }
            }));
        }

        /// <summary>
        /// Rebuilds the main tree from the schema list: a root node named after DBMSNAME, one node
        /// per SCHEMA_NAME row, and under each schema three folders (Tables, Views, Synonyms). Each
        /// folder holds a "Loading..." placeholder so the tree draws an expand glyph and
        /// BeforeExpand fires on first expansion. Each folder keeps the schema row so BeforeExpand
        /// can read SCHEMA_NAME from it. The tree is cleared before the null check, so a null table
        /// leaves it empty.
        /// </summary>
        private void BindSchemaList(DataTable table)
        {
            try
            {
                treeSchemaView.BeginUpdate();
                treeSchemaView.Nodes.Clear();
                if (table == null) return;

                SchemaNode spNode = new SchemaNode(enNodeType.DBNode, ConnectionSetting.DBMSNAME, null);
                treeSchemaView.Nodes.Add(spNode);
                    SchemaNode schemaNode;
                    SchemaNode folderNode ;
                    foreach (DataRowView drv in table.DefaultView)
                    {
                        schemaNode = new SchemaNode(enNodeType.SchemaNode, Convert.ToString(drv["SCHEMA_NAME"]), drv.Row);
                        spNode.Nodes.Add(schemaNode);

                        folderNode = new SchemaNode(enNodeType.FolderNode, "Tables", drv.Row , enFolderNodeType.TableFolder);
                        schemaNode.Nodes.Add(folderNode);
                        folderNode.Nodes.Add(new SchemaNode(enNodeType.RefleshNode, "Loading..."));

                        folderNode = new SchemaNode(enNodeType.FolderNode, "Views", drv.Row,  enFolderNodeType.ViewFolder);
                        schemaNode.Nodes.Add(folderNode);
                        folderNode.Nodes.Add(new SchemaNode(enNodeType.RefleshNode, "Loading..."));

                        folderNode = new SchemaNode(enNodeType.FolderNode,  "Synonyms", drv.Row, enFolderNodeType.SynonymFolder);
                        schemaNode.Nodes.Add(folderNode);
                        folderNode.Nodes.Add(new SchemaNode(enNodeType.RefleshNode, "Loading..."));
                        
                    }
                // Only the root is expanded. Schema nodes have no request of their own, and their
                // folders load when expanded.
                spNode.Expand();
            }
            catch (Exception ex)
            {
                MessageBoxEx.ShowError(this, ex.Message);
            }
            finally
            {
                // EndUpdate sits in finally so it is paired with BeginUpdate even after the early
                // return on a null table or an exception.
                treeSchemaView.EndUpdate();
            }
        }


        /// <summary>
        /// Fills a main-tree folder with its table, view or synonym nodes. Folders in the search
        /// tree are created already Refreshed, so BeforeExpand never asks for their table lists,
        /// and replies handled here only come from main-tree folders. On a failed status the
        /// placeholder is removed, and the folder's Refreshed flag set in BeforeExpand stays true.
        /// </summary>
        private void BindTableList(RequestArgs reqeust, CoreExecuteTagInfo info)
        {
            try
            {
                if (reqeust.Status.Code != enErrorCode.Success)
                {
                    MessageBoxEx.ShowError(this, "i-CAVNAS", reqeust.Status.ErrorMessage);
                    info.Node.Nodes.Clear();
                    return;
                }
                DataTable table = reqeust.DataTable;
                this.treeSchemaView.BeginUpdate();

                enMetaType tableType = enMetaType.Table;

                SchemaNode sNode = info.Node as SchemaNode;
                SchemaNode tableNode = null;

                // The placeholder is removed before the null check, so an empty reply leaves the
                // folder with no children.
                sNode.Nodes.Clear();// 검색을 위한 로딩 메시지 clear

                if (table == null) return;
                String tableName="";
                String tableDesc="";
                String tableOwner ="";
                String tableVariant = "";
                foreach (DataRowView drKey in table.DefaultView)
                {

                    // In CurrentDBMS mode TABLE_TYPE comes back as text, and a synonym counts as
                    // public only when its OWNER, upper-cased and trimmed, is PUBLIC. In the other
                    // modes TABLE_TYPE is a number that is cast straight to enMetaType.
                    if (QueryBuilderControl.ConnectionSetting.SchemaServiceType == enSchemaMethod.CurrentDBMS )
                    {
                        tableVariant= Convert.ToString(drKey["TABLE_TYPE"]).ToUpper();
                        tableOwner = Convert.ToString(drKey["OWNER"]).ToUpper().Trim();
                        switch (tableVariant)
                        {
                            case "TABLE":
                                tableType = enMetaType.Table;
                                break;
                            case "VIEW":
                                tableType = enMetaType.View;
                                break;
                            case "SYNONYM":
                                if ("PUBLIC".Equals(tableOwner))
                                {
                                    tableType = enMetaType.PublicSynonym;
                                }
                                else
                                {
                                    tableType = enMetaType.PrivateSynonym;
                                }
                                break;
                        }
                    }
                    else
                    {
                            tableType = (enMetaType)Convert.ToInt32(drKey["TABLE_TYPE"]); // string와 integer enum 불가피함.
                    }

                    // The node text is the trimmed name with a non-empty description in
                    // parentheses. For example, TABLE_NAME "EMP " with TABLE_DESC "Employee" gives
                    // "EMP (Employee)".
                    tableName = Convert.ToString(drKey["TABLE_NAME"]).Trim(); ;
                    tableDesc = Convert.ToString(drKey["TABLE_DESC"]).Trim(); ;
                    if (string.IsNullOrEmpty(tableDesc) == false)
                    {
                        tableName += string.Format(" ({0})", tableDesc);
                    }

                    // View and SubView become view nodes, both synonym kinds become synonym nodes,
                    // and every other type, Table included, becomes a table node. Each node gets
                    // UpdateTableInfo and a placeholder child so its columns can load later.
                    switch (tableType)
                    {
                        case enMetaType.View:
                        case enMetaType.SubView:
                            tableNode = new SchemaNode(enNodeType.ViewNode, tableName, drKey.Row);
                            tableNode.UpdateTableInfo();
                            sNode.Nodes.Add(tableNode);
                            tableNode.Nodes.Add(new SchemaNode(enNodeType.RefleshNode, "Loading..."));
                            break;
                        case enMetaType.PrivateSynonym:
                        case enMetaType.PublicSynonym:
                            tableNode = new SchemaNode(enNodeType.SynonymNode, tableName, drKey.Row);
                            tableNode.UpdateTableInfo();
                            sNode.Nodes.Add(tableNode);
                            tableNode.Nodes.Add(new SchemaNode(enNodeType.RefleshNode, "Loading..."));
                            break;
                        default:
                            tableNode = new SchemaNode(enNodeType.TableNode, tableName, drKey.Row);
                            tableNode.UpdateTableInfo();
                            sNode.Nodes.Add(tableNode);
                            tableNode.Nodes.Add(new SchemaNode(enNodeType.RefleshNode, "Loading..."));
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx.ShowError(this, ex.Message);
            }
            finally
            {
                treeSchemaView.EndUpdate();
            }
        }

        /// <summary>
        /// Sends the lazy-load request the first time a node is expanded. A folder asks for its
        /// schema's tables, views or synonyms, and a table, view or synonym node asks for its
        /// columns in the same way as the mouse-down handler. Refreshed is set once the request is
        /// sent, so later expansions send nothing. The expansion itself is never cancelled, so the
        /// placeholder shows until the reply replaces it.
        /// </summary>
        void treeSchemaView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                CoreExecuteTagInfo info = null;
                SchemaNode node = e.Node as SchemaNode;
                if (node == null) return;
                if(node.Refreshed) return;
                switch (node.Category)
                {
                    case enNodeType.FolderNode:

                        string schemaName =  node.getString("SCHEMA_NAME");
                        string tableType = "TABLE";
                        // The folder kind becomes the type string sent to the service. An
                        // unmatched kind keeps the default "TABLE".
                        switch (node.FoldeType)
                        {
                            case enFolderNodeType.TableFolder:
                                tableType = "TABLE";
                                break;
                            case enFolderNodeType.ViewFolder:
                                tableType = "VIEW";
                                break;
                            case enFolderNodeType.SynonymFolder:
                                tableType = "SYNONYM";
                                break;
                        }
                        info = new CoreExecuteTagInfo(enExecuteTagType.GetTableList, node);
                        switch (QueryBuilderControl.ConnectionSetting.SchemaServiceType)
                        {
                            case enSchemaMethod.CurrentDBMS:
                                ShowProgressBar();
                                mConnection.ExecuteService("S010", info, ConnectionSetting.DBType, ConnectionSetting.DBMSCODE
                                    , schemaName
                                    , schemaName
                                    , tableType
                                    , ""
                                    , ""
                                    , ""
                                    , ""
                                    , "");
                                node.Refreshed = true;
                                break;
                            case enSchemaMethod.Repository:
                            case enSchemaMethod.CurrentServer:
                                ShowProgressBar();
                                mConnection.ExecuteService("S041", info, ConnectionSetting.RepositoryProperty.DBType, ConnectionSetting.DBMSCODE
                                    , schemaName  // SCHEMA name
                                    , node.getString("ENTITY_SOURCE") //PDM ID
                                    , tableType // ENTITY TYPE
                                    , node.getString("CODE")//  기준정보 - PROPERTY2 
                                    , ConnectionSetting.DBMSSID // PDM ID
                                    , ConnectionSetting.OrgCode  // AUTH org code
                                    , "" 
                                    , "");
                                node.Refreshed = true;
                                break;
                        }
                        break;
                    // Same column requests as in treeSchemaView_MouseDown. The two must stay in
                    // step, because either one may be the first to mark the node Refreshed.
                    case enNodeType.TableNode:
                    case enNodeType.ViewNode:
                    case enNodeType.SynonymNode:
                        switch (QueryBuilderControl.ConnectionSetting.SchemaServiceType)
                        {
                            case enSchemaMethod.CurrentDBMS:
                            case enSchemaMethod.CurrentServer:
                                ShowProgressBar();
                                info = new CoreExecuteTagInfo(enExecuteTagType.NodeAttributeExpand, node);
                                mConnection.ExecuteService("S020", info, ConnectionSetting.DBType, ConnectionSetting.DBMSCODE
                                    , node.SchemaName
                                    , node.SchemaName
                                    , node.TableName
                                    , ""
                                    , ""
                                    , ""
                                    , ""
                                    , "");

                                info = new CoreExecuteTagInfo(enExecuteTagType.NodeColumnAttributeExpand, node);
                                mConnection.ExecuteService("S022", info, ConnectionSetting.DBType, ConnectionSetting.DBMSCODE
                                    , node.SchemaName
                                    , node.SchemaName
                                    , node.TableName
                                    , "P"
                                    , ""
                                    , ""
                                    , ""
                                    , "");
                                node.Refreshed = true;
                                break;
                            case enSchemaMethod.Repository:
                                ShowProgressBar();
                                info = new CoreExecuteTagInfo(enExecuteTagType.NodeAttributeExpandEx, node);
                                mConnection.ExecuteService("S043", info, ConnectionSetting.RepositoryProperty.DBType, ConnectionSetting.DBMSCODE
                                    , node.getMetaEntityCode(ConnectionSetting) // entity code
                                    , ConnectionSetting.OrgCode  // AUTH org code
                                    , ""
                                    , ""
                                    , ""
                                    , ""
                                    , ""
                                    , "");
                                node.Refreshed = true;
                                break;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx.ShowError(this, ex.Message);
            }
        }

        /// <summary>
        /// Both the plain and the selected image indexes are set, so a collapsed folder shows the
        /// closed icon whether or not it is selected.
        /// </summary>
        void treeSchemaView_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            try
            {
                SchemaNode node = e.Node as SchemaNode;
                if (node == null) return;
                
                if (node.Category == enNodeType.FolderNode)
                {
                    node.SelectedImageIndex = node.ImageIndex = IMG_FOLDER_CLOSE;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("treeSchemaView_AfterCollapse", ex);
            }
        }

        /// <summary>
        /// Runs for nodes that BindFilterList expands by code as well as for ones the user expands,
        /// so found folders also show the open icon.
        /// </summary>
        void treeSchemaView_AfterExpand(object sender, TreeViewEventArgs e)
        {
            try
            {
                SchemaNode node = e.Node as SchemaNode;
                if (node == null) return;
                if (node.Category == enNodeType.FolderNode)
                {
                    node.SelectedImageIndex = node.ImageIndex = IMG_FOLDER_OPEN;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("treeSchemaView_AfterExpand", ex);
            }
        }

        #endregion

        #region Filter
        /// <summary>
        /// With a non-empty trimmed keyword, this swaps in the search tree, puts a placeholder in
        /// it and sends a search request whose FilterAttributeList reply goes to BindFilterList.
        /// With an empty keyword it only shows the main tree again, leaving the last search results
        /// in the hidden tree. Which tree is visible decides which one the script menu handlers
        /// read.
        /// </summary>
        private void Filter()
        {
            try
            {

                if (String.IsNullOrEmpty(txtKeyword.Text.Trim()) == false)
                {
                    treeSchemaSearchView.Visible= true;
                    treeSchemaView.Visible = false;
                    treeSchemaSearchView.Nodes.Clear();
                    treeSchemaSearchView.Nodes.Add(new SchemaNode(enNodeType.RefleshNode, "Loading..."));

                    CoreExecuteTagInfo info = new CoreExecuteTagInfo(enExecuteTagType.FilterAttributeList);

                    switch (QueryBuilderControl.ConnectionSetting.SchemaServiceType)
                    {
                        case enSchemaMethod.CurrentDBMS:
                            mConnection.ExecuteService("S030", info, ConnectionSetting.DBType, ConnectionSetting.DBMSCODE
                                , "%"
                                , "%"
                                , "%"
                                , txtKeyword.Text.Trim()
                                , ""
                                , ""
                                , ""
                                , "");
                            break;
                        case enSchemaMethod.Repository:
                        case enSchemaMethod.CurrentServer:
                            mConnection.ExecuteService("S042", info, ConnectionSetting.RepositoryProperty.DBType, ConnectionSetting.DBMSCODE
                                , ""
                                , ""
                                , ""
                                , txtKeyword.Text.Trim()
                                , ConnectionSetting.OrgCode  // AUTH org code
                                , ""
                                , ""
                                , "");
                            break;
                    }
                }
                else
                {
                    
                    treeSchemaSearchView.Visible = false;
                    treeSchemaView.Visible = true;
                }
            }
            catch(Exception ex)
            {
                LogManager.WriteLog("Filter", ex);
            }
        }

        /// <summary>
        /// Rebuilds the search tree: one root, then schema nodes found by name, then a Tables,
        /// Views or Synonyms folder made the first time a schema needs it, then a table-like node
        /// with a placeholder for each row. Folders are created already Refreshed so expanding them
        /// never replaces the found items with the full list, while table nodes stay un-Refreshed
        /// so their columns still load. For example, rows (HR, EMP, TABLE), (HR, V_EMP, VIEW) and
        /// (SALES, ORD, TABLE) give HR with Tables: EMP and Views: V_EMP, and SALES with Tables:
        /// ORD. On a failed status it returns before clearing, so the "Loading..." placeholder
        /// remains.
        /// </summary>
        private void BindFilterList(RequestArgs reqeust)
        {
            try
            {
                if (reqeust.Status.Code != enErrorCode.Success)
                {
                    MessageBoxEx.ShowError(this, "i-CANVAS", reqeust.Status.ErrorMessage);
                    return;
                }
                List<SchemaNode> expandNodes = new List<SchemaNode>();
                DataTable table = reqeust.DataTable;
                this.treeSchemaSearchView.BeginUpdate();
                this.treeSchemaSearchView.Nodes.Clear();
                SchemaNode spNode = new SchemaNode(enNodeType.DBNode, ConnectionSetting.DBMSNAME, null);
                this.treeSchemaSearchView.Nodes.Add(spNode);
                expandNodes.Add(spNode);
                Dictionary<string, SchemaNode> SchemaNodes = new Dictionary<string, SchemaNode>();
                if (table == null) return;

                enMetaType tableType = enMetaType.Table;
                string schemaName = "";
                string tableName = "";
                string tableDesc = "";
                string tableOwner = "";
                string tableVariant = "";
                
                SchemaNode schemaNode;
                SchemaNode tableNode = null;
                SchemaNode folderNode = null;
                SchemaNode categoryNode = null;


                foreach (DataRowView drv in table.DefaultView)
                {
                    schemaName = Convert.ToString(drv["SCHEMA_NAME"]).Trim();
                    // The dictionary is keyed by the exact trimmed schema name, so rows for one
                    // schema share one node while names differing only in case get separate nodes.
                    if (SchemaNodes.ContainsKey(schemaName))
                    {
                        schemaNode = SchemaNodes[schemaName];
                    }
                    else
                    {
                        schemaNode = new SchemaNode(enNodeType.SchemaNode, schemaName, drv.Row);
                        spNode.Nodes.Add(schemaNode);
                        SchemaNodes.Add(schemaName, schemaNode);
                        expandNodes.Add(schemaNode);
                    }

                    if (QueryBuilderControl.ConnectionSetting.SchemaServiceType == enSchemaMethod.CurrentDBMS)
                    {
                        tableVariant = Convert.ToString(drv["TABLE_TYPE"]).ToUpper();
                        tableOwner = Convert.ToString(drv["OWNER"]).ToUpper().Trim();
                        switch (tableVariant)
                        {
                            case "TABLE":
                                tableType = enMetaType.Table;
                                break;
                            case "VIEW":
                                tableType = enMetaType.View;
                                break;
                            case "SYNONYM":
                                if("PUBLIC".Equals(tableOwner))
                                {
                                    tableType = enMetaType.PublicSynonym;
                                }
                                else
                                {
                                    tableType = enMetaType.PrivateSynonym;
                                }
                                break;
                        }
                    }
                    else
                    {
                        tableType = (enMetaType)Convert.ToInt32(drv["TABLE_TYPE"]); // string와 integer enum 불가피함.
                    }

                    tableName = Convert.ToString(drv["TABLE_NAME"]).Trim(); ;
                    tableDesc = Convert.ToString(drv["TABLE_DESC"]).Trim();
                    if (string.IsNullOrEmpty(tableDesc) == false)
                    {
                        tableName += string.Format(" ({0})", tableDesc);
                    }
                    
                    
                    switch (tableType)
                    {
                        case enMetaType.View:
                        case enMetaType.SubView:
                            categoryNode = null;
                            // Every child of a schema node in this tree is a folder created below,
                            // so the cast always succeeds. The scan finds an existing folder of
                            // the needed kind, and folders appear in the order their kind is first
                            // met.
                            foreach (object tparent in schemaNode.Nodes)
                            {
                                folderNode = tparent as SchemaNode;
                                if (folderNode.Category == enNodeType.FolderNode && folderNode.FoldeType == enFolderNodeType.ViewFolder)
                                {
                                    categoryNode = folderNode;
                                    break;
                                }
                            }
                            if (categoryNode == null)
                            {
                                categoryNode = new SchemaNode(enNodeType.FolderNode, "Views", drv.Row, enFolderNodeType.ViewFolder);
                                // Marked Refreshed so that BeforeExpand does not send a table-list
                                // request that would replace the filtered list with the full one.
                                categoryNode.Refreshed = true;
                                schemaNode.Nodes.Add(categoryNode);
                                expandNodes.Add(categoryNode);
                            }
                            tableNode = new SchemaNode(enNodeType.ViewNode, tableName, drv.Row);
                            tableNode.UpdateTableInfo();
                            categoryNode.Nodes.Add(tableNode);
                            tableNode.Nodes.Add(new SchemaNode(enNodeType.RefleshNode, "Loading..."));
                            break;
                        case enMetaType.PrivateSynonym:
                        case enMetaType.PublicSynonym:
                            categoryNode = null;
                            foreach (object tparent in schemaNode.Nodes)
                            {
                                folderNode = tparent as SchemaNode;
                                if (folderNode.Category == enNodeType.FolderNode && folderNode.FoldeType == enFolderNodeType.SynonymFolder)
                                {
                                    categoryNode = folderNode;
                                    break;
                                }
                            }
                            if (categoryNode == null)
                            {
                                categoryNode = new SchemaNode(enNodeType.FolderNode, "Synonyms", drv.Row, enFolderNodeType.SynonymFolder);
                                categoryNode.Refreshed = true;
                                schemaNode.Nodes.Add(categoryNode);
                                expandNodes.Add(categoryNode);
                            }
                            tableNode = new SchemaNode(enNodeType.SynonymNode, tableName, drv.Row);
                            tableNode.UpdateTableInfo();
                            categoryNode.Nodes.Add(tableNode);
                            tableNode.Nodes.Add(new SchemaNode(enNodeType.RefleshNode, "Loading..."));
                            break;
                        default:
                            categoryNode = null;
                            foreach (object tparent in schemaNode.Nodes)
                            {
                                folderNode = tparent as SchemaNode;
                                if (folderNode.Category == enNodeType.FolderNode && folderNode.FoldeType == enFolderNodeType.TableFolder)
                                {
                                    categoryNode = folderNode;
                                    break;
                                }
                            }
                            
                            if (categoryNode == null)
                            {
                                categoryNode = new SchemaNode(enNodeType.FolderNode, "Tables", drv.Row, enFolderNodeType.TableFolder);
                                categoryNode.Refreshed = true;
                                schemaNode.Nodes.Add(categoryNode);
                                expandNodes.Add(categoryNode);
                            }
                            tableNode = new SchemaNode(enNodeType.TableNode, tableName, drv.Row);
                            tableNode.UpdateTableInfo();
                            categoryNode.Nodes.Add(tableNode);
                            tableNode.Nodes.Add(new SchemaNode(enNodeType.RefleshNode, "Loading..."));
                            break;
                    }
                    
                }
                // Expanding a node fires BeforeExpand, so each collected node is marked Refreshed
                // first to make that handler return without a request. Expanding also fires
                // AfterExpand, which gives the folders their open icons.
                foreach (SchemaNode tnode in expandNodes)
                {
                    
                    tnode.Refreshed = true;
                    tnode.Expand();
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx.ShowError(this, ex.Message);
            }
            finally
            {
                treeSchemaSearchView.EndUpdate();
            }
        }


        /// <summary>
        /// Builds the column nodes for a table in Repository mode. Each row's DATA_TYPE is mapped
        /// by TableFieldInfo.getDataType: numerical columns become measure nodes, date-time columns
        /// period nodes and all others dimension nodes. The key index comes straight from the row's
        /// flag and sequence columns. After the loop, UpdateTableInfo refreshes the node's
        /// TableInfo, which the script handlers read, and DragDropFieldBinded is set on it. Because
        /// it goes through tNode.TreeView, this works for nodes in either tree.
        /// </summary>
        private void BindAttributeList(RequestArgs reqeust, CoreExecuteTagInfo info)
        {
            try
            {
                if (reqeust.Status.Code != enErrorCode.Success)
                {
                    MessageBoxEx.ShowError(this, "Error", reqeust.Status.ErrorMessage);
                    info.Node.Nodes.Clear();
                    return;
                }

                SchemaNode tNode = info.Node;
                // The placeholder is removed before the null check, so a null table leaves the
                // node with no children.
                tNode.Nodes.Clear();// 검색을 위한 로딩 메시지 clear
                DataTable table = reqeust.DataTable;
                tNode.TreeView.BeginUpdate();

                enNodeType fieldType = enNodeType.DimensionNode;
                String attributeName = "";
                String attributeType = "";
                String tableDesc = "";
                int keyindex = 0;

                if (table == null) return;
                foreach (DataRowView drKey in table.DefaultView)
                {
                    
                    attributeType = Convert.ToString(drKey["DATA_TYPE"]).ToUpper();
                    attributeName = Convert.ToString(drKey["COLUMN_NAME"]).Trim();
                    
                    switch (QueryBuilder.Diagram.Info.TableFieldInfo.getDataType(attributeType))
                    {
                        case enDataType.Numerical:
                            fieldType = enNodeType.MeasureNode;
                            break;
                        case enDataType.DateTime:
                            fieldType = enNodeType.PeriodNode;
                            break;
                        default:
                            fieldType = enNodeType.DimensionNode;
                            break;
                    }

                    // -1 marks a non-key column. A database null in ATTR_KEY_YESNO comes back as
                    // DBNull, whose string form is empty, so it also stays -1.
                    keyindex = -1;
                    if (drKey["ATTR_KEY_YESNO"] != null)
                    {
                        // The flag is trimmed and upper-cased first, so " y " also counts as a
                        // key. ATTR_KEY_SEQ then gives its position, for example 2.
                        if ("Y".Equals(drKey["ATTR_KEY_YESNO"].ToString().Trim().ToUpper()))
                        {
                            keyindex = Convert.ToInt32(drKey["ATTR_KEY_SEQ"]);
                        }
                    }
                    // The description is appended after the key test, so only the node text gets "
                    // (desc)" and the flag and sequence values come from the row alone.
                    tableDesc = Convert.ToString(drKey["COLUMN_DESC"]).Trim(); ;
                    if (string.IsNullOrEmpty(tableDesc)==false)
                    {
                        attributeName += string.Format(" ({0})", tableDesc);
                    }
                    tNode.Nodes.Add(new SchemaNode(fieldType, attributeName, drKey.Row, keyindex));
                }
                tNode.UpdateTableInfo();
                tNode.TableInfo.DragDropFieldBinded = true;
            }
            catch (Exception ex)
            {
                MessageBoxEx.ShowError(this, ex.Message);
            }
            finally
            {
                info.Node.TreeView.EndUpdate();
            }
        }

        /// <summary>
        /// Handles both column replies of CurrentDBMS and CurrentServer mode. Each reply table is
        /// passed to SetColumnList, with true for the column-attribute reply and false for the
        /// attribute reply. Children are rebuilt from tNode.ColumnList, not from the reply table,
        /// and only when that call returns true. A column's key index is its POSITION in
        /// PKColumnList, matched by the trimmed column name before any description is added. For
        /// example, key rows (ID, 1) and (SEQ, 2) give SEQ a key index of 2 and NAME -1.
        /// </summary>
        private void BindAttributeListEx(RequestArgs reqeust, CoreExecuteTagInfo info)
        {
            try
            {

                if (reqeust.Status.Code != enErrorCode.Success)
                {
                    MessageBoxEx.ShowError(this, "i-CANVAS", reqeust.Status.ErrorMessage);
                    info.Node.Nodes.Clear();
                    return;
                }
                DataTable table = reqeust.DataTable;

                if (table == null) return;
                info.Node.TreeView.BeginUpdate();

                SchemaNode tNode = info.Node;

                bool colRead = false;
                if (info.ExecuteTagType == enExecuteTagType.NodeColumnAttributeExpand)
                {
                    colRead = tNode.SetColumnList(table, true);
                }
                else if (info.ExecuteTagType == enExecuteTagType.NodeAttributeExpand)
                {
                    colRead = tNode.SetColumnList(table, false);
                }

                // When SetColumnList returns false the placeholder stays and nothing else changes,
                // leaving the work to the other reply.
                if (colRead)
                {
                    tNode.Nodes.Clear();// 검색을 위한 로딩 메시지 clear
                    table = tNode.ColumnList;
                    enNodeType fieldType = enNodeType.DimensionNode;
                    String attributeName = "";
                    String attributeType = "";
                    String tableDesc = "";
                    int keyindex = 0;

                    foreach (DataRowView drKey in table.DefaultView)
                    {

                        attributeType = Convert.ToString(drKey["DATA_TYPE"]).ToUpper();
                        attributeName = Convert.ToString(drKey["COLUMN_NAME"]).Trim();

                        switch (QueryBuilder.Diagram.Info.TableFieldInfo.getDataType(attributeType))
                        {
                            case enDataType.Numerical:
                                fieldType = enNodeType.MeasureNode;
                                break;
                            case enDataType.DateTime:
                                fieldType = enNodeType.PeriodNode;
                                break;
                            default:
                                fieldType = enNodeType.DimensionNode;
                                break;
                        }

                        keyindex = -1;
                        // A linear scan of the key list for each column; a failure while reading
                        // it leaves that column at -1 and does not stop the rebuild.
                        if (tNode.PKColumnList != null)
                        {
                            try
                            {
                                foreach (DataRowView dr2 in tNode.PKColumnList.DefaultView)
                                {
                                    if (attributeName.Equals(Convert.ToString(dr2["COLUMN_NAME"]).Trim()))
                                    {
                                        keyindex = Convert.ToInt32(dr2["POSITION"]);
                                        break;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        tableDesc = Convert.ToString(drKey["COLUMN_DESC"]).Trim(); ;
                        if (string.IsNullOrEmpty(tableDesc) == false)
                        {
                            attributeName += string.Format(" ({0})", tableDesc);
                        }

                        tNode.Nodes.Add(new SchemaNode(fieldType, attributeName, drKey.Row, keyindex));
                    }
                    // Both lists are cleared once the children are built, then UpdateTableInfo
                    // refreshes the TableInfo used by the script handlers from the new child
                    // nodes.
                    tNode.ColumnList = null;
                    tNode.PKColumnList = null;
                    tNode.UpdateTableInfo();
                    tNode.TableInfo.DragDropFieldBinded = true;
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx.ShowError(this, ex.Message);
            }
            finally
            {
                info.Node.TreeView.EndUpdate();
            }
        }
        #endregion

        #region Infomation Guide
        private void ShowProgressBar()
        {
        }
        private void HideProgressBar()
        {
        }
        #endregion



    }
}
