/*
 * Shows a database's schemas, tables, views, synonyms and columns as a lazily loaded tree, and
 * copies SELECT, INSERT, UPDATE and DELETE templates for a selected table to the clipboard.
 * Requests go out through DataLoader with a DataLoaderTag that names the node to fill and the
 * connection code. The single OnExecuteComplete handler then rebuilds that node's children on the
 * UI thread, according to the result's execute type. An unloaded node holds a child marked
 * IsLoading, and expanding a node with such a child sends the next request, so loading runs from
 * the schema list to folder entity lists to table columns. A keyword filter swaps the visible root
 * from the database tree to a separate search root, and the context menu handlers read the current
 * table's column tags to shape the SQL.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;


namespace iCanvasDesigner.Component.Views
{
    using iCanvasDesigner.Component.Tree;
    using iCanvasDesigner.Models.DataLoader;
    using iCANVAS.Common;
    using iCANVAS.Dialog;
    using iCanvasDesigner.Properties;
    using iCANVAS.Localization;
    using System.Text;

    public partial class DBSchemaView : UserControl
    {
        /// <summary>
        /// ROOT_DATABASE and ROOT_SEARCH are the two top-level nodes LoadSchema creates, and the
        /// keyword filter keeps one of them visible. Both stay null until a connection code with
        /// DBMS info has been loaded, and the filter handler checks that before doing anything.
        /// </summary>
        Node ROOT_DATABASE;
        Node ROOT_SEARCH;

        /// <summary>
        /// Backing field for the DataLoader property. Handlers issue requests through it directly,
        /// so it must be the loader whose OnExecuteComplete this view is subscribed to.
        /// </summary>
        private DataLoader mDataLoader = null;

        public DBSchemaView()
        {
            InitializeComponent();

            // OnExpanded drives lazy loading, OnRefreshClick reloads a node by type, and the
            // filter's keyword change switches between the database tree and search mode.
            this.FTree.Model.UseRefresh = true;
            this.FTree.Model.ExpandImage = "FO.png";
            this.FTree.Model.CollapsedImage = "FC.png";
            this.FTree.Model.ShowExpander = true;
            this.FTree.Model.OnExpanded += new EventHandler<NodeEventArgs>(Model_OnExpanded);
            this.FTree.Model.OnRefreshClick += Model_OnRefreshClick;
            this.FTree.Model.OnNodeChanged += Model_OnNodeChanged;
            this.FFilter.OnKeyWordChanged += FFilter_OnKeyWordChanged;

            // Assigning through the property rather than the field is what subscribes
            // mDataLoader_OnExecuteComplete, so results of requests made later reach this view.
            this.DataLoader = new DataLoader();
            this.DataLoader.Connect();
        }

        /// <summary>
        /// The connection currently shown. LoadSchema sets it, every DataLoaderTag is stamped with
        /// it, and completions carrying a different code are ignored.
        /// </summary>
        public string ConnectionCode { get; set; }

        public DataLoader DataLoader
        {
            get
            {
                return this.mDataLoader;
            }

            set
            {
                // Unhooks the old loader before replacing it, so results it still produces no
                // longer rebuild this tree, then hooks the new one. A null value leaves the view
                // with no subscribed loader.
                if (this.mDataLoader != null)
                    this.mDataLoader.OnExecuteComplete -= new EventHandler<OnExecuteCompleteEventArgs>(mDataLoader_OnExecuteComplete);

                this.mDataLoader = value;

                if (this.mDataLoader != null)
                    this.mDataLoader.OnExecuteComplete += new EventHandler<OnExecuteCompleteEventArgs>(mDataLoader_OnExecuteComplete);
            }
        }

        /// <summary>
        /// DataLoader (Async) 작업완료
        /// </summary>
        private void mDataLoader_OnExecuteComplete(object sender, OnExecuteCompleteEventArgs e)
        {
            // Completion can come from the async loader, so all tree work is queued to the
            // control's Dispatcher. BeginInvoke returns at once, and the lambda runs later on the
            // dispatcher thread.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Only results tagged by this view are handled. A tag from an earlier
                    // connection is dropped, so a slow reply cannot overwrite a tree reloaded for
                    // another connection. The early returns still run the finally block, which
                    // clears IsLoading.
                    if (!(e.Tag is DataLoaderTag)) return;

                    DataLoaderTag tag = e.Tag as DataLoaderTag;
                    if (tag == null) return;
                    if (tag.ConnectionCode != this.ConnectionCode) return;

                    // Scratch variables shared by every case. Depending on the case, TABLE_NAME
                    // also holds a schema name or a column name.
                    Node PARENT_NODE, node, CHILD_NODE;
                    string TABLE_TEXT = "";
                    string TABLE_NAME = "";
                    string DESC = "";
                    string TABLE_TYPE_NAME = "";
                    string OWNER = "";
                    string TYPE = "";
                    string ENTITY_CODE;
                    SchemaNodeTag pSchemaTag;
                    bool chkPrimaryKey = false;
                    // On failure nothing is rebuilt: the loading child stays under the node, and
                    // only the busy flag is reset in finally.
                    if (e.Success)
                    {
                        // PARENT_NODE is the node the request was issued for, carried in the tag,
                        // and each case replaces or updates its children.
                        PARENT_NODE = tag.Node;
                        if (PARENT_NODE == null) return;

                        switch (e.ExecuteType)
                        {
                            case enExecuteType.Schema:
                                // Each schema row becomes a schema node with Tables, Views and
                                // Synonyms folders. The folders share the schema node's
                                // SchemaNodeTag object, which is how Model_OnExpanded later learns
                                // the SCHEMA_NAME to query. Each folder gets a loading child, so
                                // its first expansion fetches its entities.
                                PARENT_NODE.Clear();
                                foreach (DataRowView dr in e.DataTable.DefaultView)
                                {
                                    node = PARENT_NODE.Add(dr["SCHEMA_NAME"].ToString(), dr["SCHEMA_NAME"].ToString());
                                    node.setNodeImageName("Schema.png");
                                    node.NodeType = enNodeType.Schema;
                                    node.UseRefresh = false;
                                    node.Tag = new SchemaNodeTag(dr["SCHEMA_NAME"].ToString());

                                    CHILD_NODE = node.Add("#Tables#", "Tables");
                                    CHILD_NODE.NodeType = enNodeType.SystemTableFolder;
                                    CHILD_NODE.Tag = node.Tag;
                                    makeLoadingNode(CHILD_NODE);

                                    CHILD_NODE = node.Add("#Views#", "Views");
                                    CHILD_NODE.NodeType = enNodeType.SystemViewFolder;
                                    CHILD_NODE.Tag = node.Tag;
                                    makeLoadingNode(CHILD_NODE);

                                    CHILD_NODE = node.Add("#Synonyms#", "Synonyms");
                                    CHILD_NODE.NodeType = enNodeType.SystemSynonymFolder;
                                    CHILD_NODE.Tag = node.Tag;
                                    makeLoadingNode(CHILD_NODE);
                                }
                                // Expands the parent so the new children show, then updates the
                                // model; the same closing pair ends each case that replaces
                                // children.
                                PARENT_NODE.Expand();
                                this.FTree.Model.Update();
                                break;
                            case enExecuteType.Entity:
                                // Entity list for a folder: each row becomes a table-like node
                                // with a loading child, so expanding it loads its columns.
                                PARENT_NODE.Clear();
                                // tableType is declared outside the loop. In the
                                // information-schema branch, a TABLE_TYPE text that matches no
                                // case keeps the previous row's value, or Table on the first row.
                                enMetaType tableType = enMetaType.Table;
                                foreach (DataRowView dr in e.DataTable.DefaultView)
                                {
                                    ENTITY_CODE = "";

                                    // With QueryInformationSchema, TABLE_TYPE is text and OWNER
                                    // decides the synonym kind: TYPE "SYNONYM" with OWNER " public
                                    // " is trimmed and uppercased to "PUBLIC" and yields
                                    // PublicSynonym, while any other owner yields Synonym.
                                    // ENTITY_CODE stays empty in this branch.
                                    if (DataLoader.SchemaType == IXRIRIA.ZENRELIO.Core.enSchemaMethod.QueryInformationSchema)
                                    {
                                        TYPE = Convert.ToString(dr["TABLE_TYPE"]).ToUpper();
                                        OWNER = Convert.ToString(dr["OWNER"]).ToUpper().Trim();

                                        switch (TYPE)
                                        {
                                            case "TABLE":
                                                tableType = enMetaType.Table;
                                                break;
                                            case "VIEW":
                                                tableType = enMetaType.View;
                                                break;
                                            case "SYNONYM":
                                                if ("PUBLIC".Equals(OWNER))
                                                {
                                                    tableType = enMetaType.PublicSynonym;
                                                    break;
                                                }

                                                tableType = enMetaType.Synonym;
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        // Other schema methods return TABLE_TYPE as an integer
                                        // that is cast straight to enMetaType. They also return an
                                        // ENTITY_CODE, which Model_OnExpanded later passes to
                                        // getAttributeList instead of schema and table names.
                                        tableType = (enMetaType)Convert.ToInt32(dr["TABLE_TYPE"]);
                                        ENTITY_CODE = Utility.ToString(dr["ENTITY_CODE"], "");
                                    }


                                    // The node text adds the description in parentheses when there
                                    // is one: TABLE_NAME "EMP" with TABLE_DESC "Employees" gives
                                    // "EMP (Employees)", and an empty description gives "EMP". The
                                    // node key is always the bare name.
                                    TABLE_NAME = Convert.ToString(dr["TABLE_NAME"]).Trim();
                                    DESC = Convert.ToString(dr["TABLE_DESC"]).Trim();
                                    if (!string.IsNullOrEmpty(DESC))
                                        TABLE_TEXT = string.Format("{0} ({1})", TABLE_NAME, DESC);
                                    else
                                        TABLE_TEXT = TABLE_NAME;

                                    // The branches differ only in image. Views and materialized
                                    // views share one image, plain and public synonyms share
                                    // another, and every other type, including unmatched ones,
                                    // falls to the table image. All get NodeType Table, so they
                                    // expand into columns the same way.
                                    switch (tableType)
                                    {
                                        case enMetaType.View:
                                        case enMetaType.MaterializedView:
                                            node = PARENT_NODE.Add(TABLE_NAME, TABLE_TEXT);
                                            node.setNodeImageName("View.png");
                                            node.NodeType = enNodeType.Table;
                                            node.Tag = new SchemaNodeTag(dr["SCHEMA_NAME"].ToString(), TABLE_NAME, ENTITY_CODE);
                                            makeLoadingNode(node);
                                            break;
                                        case enMetaType.Synonym:
                                        case enMetaType.PublicSynonym:
                                            node = PARENT_NODE.Add(TABLE_NAME, TABLE_TEXT);
                                            node.setNodeImageName("Synoms.png");
                                            node.NodeType = enNodeType.Table;
                                            node.Tag = new SchemaNodeTag(dr["SCHEMA_NAME"].ToString(), TABLE_NAME, ENTITY_CODE);
                                            makeLoadingNode(node);
                                            break;
                                        case enMetaType.Table:
                                        case enMetaType.ExtendTable:
                                        default:
                                            node = PARENT_NODE.Add(TABLE_NAME, TABLE_TEXT);
                                            node.setNodeImageName("Table.png");
                                            node.NodeType = enNodeType.Table;
                                            node.Tag = new SchemaNodeTag(dr["SCHEMA_NAME"].ToString(), TABLE_NAME, ENTITY_CODE);
                                            makeLoadingNode(node);
                                            break;
                                    }
                                }
                                PARENT_NODE.Expand();
                                this.FTree.Model.Update();
                                break;
                            case enExecuteType.Attribute:
                                // Column list for a table node: each row becomes a measure or a
                                // dimension leaf, depending on its data type.
                                PARENT_NODE.Clear();

                                // The table node's own tag. Outside QueryMetaData mode, its
                                // PrimaryKeyColumns, filled by an AttributePK result, decides
                                // which columns are keys.
                                pSchemaTag = PARENT_NODE.Tag as SchemaNodeTag;
                                foreach (DataRowView dr in e.DataTable.DefaultView)
                                {
                                    // TYPE is uppercased, so the substring tests below match
                                    // regardless of the source value's case.
                                    TYPE = Convert.ToString(dr["DATA_TYPE"]).ToUpper();

                                    TABLE_NAME = Convert.ToString(dr["COLUMN_NAME"]).Trim();
                                    DESC = Convert.ToString(dr["COLUMN_DESC"]).Trim();
                                    if (!string.IsNullOrEmpty(DESC))
                                        TABLE_TEXT = string.Format("{0} ({1})", TABLE_NAME, DESC);
                                    else
                                        TABLE_TEXT = TABLE_NAME;

                                    // QueryMetaData rows carry the key flag directly: "Y" means
                                    // key, and a null ATTR_KEY_YESNO defaults to "N". Other modes
                                    // look the column name up in PrimaryKeyColumns, and a table
                                    // with no key result yet gets false.
                                    if (DataLoader.SchemaType == IXRIRIA.ZENRELIO.Core.enSchemaMethod.QueryMetaData)
                                    {
                                        chkPrimaryKey = Utility.ToString(dr["ATTR_KEY_YESNO"], "N") == "Y";
                                    }
                                    else
                                    {
                                        chkPrimaryKey = false;
                                        if (pSchemaTag != null && pSchemaTag.PrimaryKeyColumns != null)
                                        {
                                            chkPrimaryKey = pSchemaTag.PrimaryKeyColumns.ContainsKey(TABLE_NAME);
                                        }
                                    }

                                    // Numeric detection works by substring: "BIGINT" matches "INT"
                                    // and "NUMBER(10,2)" matches "NUMBER", so both become
                                    // measures. "VARCHAR2" or "DATE" match none and become
                                    // dimensions. The numeric flag later adds "(Number)" to the
                                    // UPDATE and DELETE bind comments.
                                    if (TYPE.Contains("INT")  ||  TYPE.Contains("FLOAT") ||
                                        TYPE.Contains("NUMBER") || TYPE.Contains("DOUBLE") ||
                                        TYPE.Contains("DECIMAL") ||TYPE.Contains("INTEGER") ||
                                        TYPE.Contains("NUMERIC")
                                        )
                                    {
                                        node = PARENT_NODE.Add(TABLE_NAME, TABLE_TEXT);
                                        node.setNodeImageName("measure.png");
                                        node.NodeType = enNodeType.Measure;
                                        // The true argument here and false in the dimension branch
                                        // record the numeric flag; the third argument carries the
                                        // key decision made above.
                                        node.Tag = new ColumnNodeTag(TABLE_NAME, true, chkPrimaryKey); //숫자
                                    }
                                    else
                                    {
                                        node = PARENT_NODE.Add(TABLE_NAME, TABLE_TEXT);
                                        node.setNodeImageName("dimension.png");
                                        node.NodeType = enNodeType.Dimension;
                                        node.Tag = new ColumnNodeTag(TABLE_NAME, false, chkPrimaryKey); //문자        
                                    }
                                    // Column leaves get no refresh button, since they hold no
                                    // children to reload.
                                    node.UseRefresh = false;
                                }
                                PARENT_NODE.Expand();
                                this.FTree.Model.Update();
                                break;
                            case enExecuteType.AttributePK:
                                // A key result is merged into the table's tag without clearing the
                                // node's children. pSchemaTag must be non-null; a node without a
                                // SchemaNodeTag makes the next line throw, and the catch below
                                // logs it.
                                pSchemaTag = PARENT_NODE.Tag as SchemaNodeTag;
                                if (pSchemaTag.PrimaryKeyColumns == null)
                                {
                                    pSchemaTag.PrimaryKeyColumns = new System.Collections.Generic.Dictionary<string, string>();
                                }

                                // Dictionary.Add throws on a column name already present, for
                                // example when a key result for the same table arrives twice, and
                                // that ends this case in the catch below.
                                foreach (DataRowView dr in e.DataTable.DefaultView)
                                {
                                    TABLE_NAME = Convert.ToString(dr["COLUMN_NAME"]).Trim();
                                    pSchemaTag.PrimaryKeyColumns.Add(TABLE_NAME, TABLE_NAME);
                                }

                                // 컬럼목록 검사하여 있다면 PK설정
                                if (PARENT_NODE.HasChildrens)
                                {
                                    // If columns were already built, their IsPrimaryKey flags are
                                    // recomputed from the merged set, so the key marks come out
                                    // the same whichever of the column and key results arrives
                                    // first.
                                    ColumnNodeTag cTag = null;
                                    foreach (Node cNode in PARENT_NODE.Nodes)
                                    {
                                        cTag = cNode.Tag as ColumnNodeTag;
                                        if (cTag != null)
                                        {
                                            cTag.IsPrimaryKey = pSchemaTag.PrimaryKeyColumns.ContainsKey(cTag.ColumnName);
                                        }
                                    }
                                }
                                break;
                            case enExecuteType.EntitySearch:
                                // Search results from many schemas are grouped under one schema
                                // node per distinct SCHEMA_NAME. SCHENA_NODES creates that node
                                // the first time a schema appears and reuses it after, so "HR.EMP"
                                // and "HR.DEPT" both land under a single HR node.
                                PARENT_NODE.Clear();

                                System.Collections.Generic.Dictionary<string, Node> SCHENA_NODES = new System.Collections.Generic.Dictionary<string, Node>();
                                foreach (DataRowView dr in e.DataTable.DefaultView)
                                {
                                    TABLE_NAME = Utility.ToString(dr["SCHEMA_NAME"], "").Trim();
                                    // tableType is reset for each row here, so an unmatched
                                    // TABLE_TYPE text falls back to Table rather than to the
                                    // previous row's type.
                                    tableType = enMetaType.Table;

                                    Node schemaNode;
                                    if (SCHENA_NODES.ContainsKey(TABLE_NAME))
                                    {
                                        schemaNode = SCHENA_NODES[TABLE_NAME];
                                    }
                                    else
                                    {
                                        schemaNode = PARENT_NODE.Add(TABLE_NAME, TABLE_NAME);
                                        schemaNode.setNodeImageName("Schema.png");
                                        schemaNode.NodeType = enNodeType.Schema;
                                        schemaNode.Tag = new SchemaNodeTag(TABLE_NAME);
                                        SCHENA_NODES.Add(TABLE_NAME, schemaNode);
                                    }

                                    if (DataLoader.SchemaType == IXRIRIA.ZENRELIO.Core.enSchemaMethod.QueryInformationSchema)
                                    {
                                        ENTITY_CODE = "";
                                        TYPE = Utility.ToString(dr["TABLE_TYPE"], "").ToUpper();
                                        OWNER = Utility.ToString(dr["OWNER"], "").ToUpper().Trim();
                                        switch (TYPE)
                                        {
                                            case "TABLE":
                                                tableType = enMetaType.Table;
                                                break;
                                            case "VIEW":
                                                tableType = enMetaType.View;
                                                break;
                                            case "SYNONYM":
                                                if ("PUBLIC".Equals(OWNER))
                                                {
                                                    tableType = enMetaType.PublicSynonym;
                                                    break;
                                                }

                                                tableType = enMetaType.Synonym;
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        tableType = (enMetaType)Convert.ToInt32(dr["TABLE_TYPE"]);
                                        ENTITY_CODE = Utility.ToString(dr["ENTITY_CODE"], "");
                                    }

                                    TABLE_NAME = Utility.ToString(dr["TABLE_NAME"], "").Trim();
                                    DESC = Utility.ToString(dr["TABLE_DESC"], "").Trim();

                                    if (!string.IsNullOrEmpty(DESC))
                                        TABLE_TEXT = string.Format("{0} ({1})", TABLE_NAME, DESC);
                                    else
                                        TABLE_TEXT = TABLE_NAME;

                                    // Unlike the folder listing, this switch has no default. Rows
                                    // of type MaterializedView, ExtendTable or any other value add
                                    // no node, although their schema node was already created
                                    // above.
                                    switch (tableType)
                                    {
                                        case enMetaType.Table:
                                            node = schemaNode.Add(TABLE_NAME, TABLE_TEXT);
                                            node.setNodeImageName("Table.png");
                                            node.NodeType = enNodeType.Table;
                                            node.Tag = new SchemaNodeTag(dr["SCHEMA_NAME"].ToString(), TABLE_NAME, ENTITY_CODE);
                                            makeLoadingNode(node);
                                            break;

                                        case enMetaType.View:
                                            node = schemaNode.Add(TABLE_NAME, TABLE_TEXT);
                                            node.setNodeImageName("View.png");
                                            node.NodeType = enNodeType.Table;
                                            node.Tag = new SchemaNodeTag(dr["SCHEMA_NAME"].ToString(), TABLE_NAME, ENTITY_CODE);
                                            makeLoadingNode(node);
                                            break;

                                        case enMetaType.Synonym:
                                        case enMetaType.PublicSynonym:
                                            node = schemaNode.Add(TABLE_NAME, TABLE_TEXT);
                                            node.setNodeImageName("Synoms.png");
                                            node.NodeType = enNodeType.Table;
                                            node.Tag = new SchemaNodeTag(dr["SCHEMA_NAME"].ToString(), TABLE_NAME, ENTITY_CODE);
                                            makeLoadingNode(node);
                                            break;
                                    }
                                }

                                // Expands the search root and every schema group, so all matches
                                // are visible at once.
                                PARENT_NODE.Expand();
                                foreach (Node cNode in SCHENA_NODES.Values)
                                {
                                    cNode.Expand();
                                }

                                this.FTree.Model.Update();
                                break;
                        }
                    }
                }
                catch (Exception ee)
                {
                    // Any exception while reading rows, such as a missing column, a bad cast or a
                    // duplicate key, is logged, and the partly rebuilt node is left as it is.
                    LogManager.WriteLog("DBSchemaView.OnExecuteComplete", ee);
                }
                finally
                {
                    // Runs on every completion, including ignored tags and failures, so the busy
                    // state set by LoadSchema, a search or a refresh is cleared.
                    this.FTree.IsLoading = false;
                }
            }));
        }

        /// <summary>
        /// 노드 확장시 조회중 Node 생성
        /// </summary>
        private void makeLoadingNode(Node pNode)
        {
            // 이미 기본정보가 로드 되어있다면.
            if (pNode.ChildLoaded) return;
            
            // Replaces the children with a single "..." node marked IsLoading. Model_OnExpanded
            // requests data only when the first child is loading, and getNodeTablesInfo and the
            // context menu treat a lone loading child as not loaded. A node already reporting
            // ChildLoaded is left untouched.
            pNode.Clear();//기본 노드 제거
            var loadNode = pNode.Add("", "...");
            loadNode.setNodeImageName("REFRESH.png");
            loadNode.IsExpanded = true;
            loadNode.IsLoading = true;
        }

        /// <summary>
        /// LoadSchema
        /// </summary>
        /// <param name="connectionCode">Connection Code</param>
        public void LoadSchema(string connectionCode)
        {
            // The code is stored even when it is empty or has no DBMS info. In that case the tree
            // is left unchanged, but later completions are compared against the new code.
            this.ConnectionCode = connectionCode;

            if (!string.IsNullOrEmpty(this.ConnectionCode))
            {
                DBMSInfo dms = this.DataLoader.getDbmsInfo(connectionCode);

                if (dms == null) return;

                // Clears the whole tree and shows the busy state until the schema list completes.
                this.FTree.Model.Clear();
                this.FTree.IsLoading = true;

                // The database root, keyed "#DATA_BASE#", is the target of the schema-list
                // request. The search root uses the same name and image but starts hidden and
                // stays empty until a keyword search.
                this.ROOT_DATABASE = this.FTree.Model.Add("#DATA_BASE#", dms.Name, null);
                this.ROOT_DATABASE.NodeType = enNodeType.DataBase;
                this.ROOT_DATABASE.setNodeImageName("DataBase.png");
                this.mDataLoader.getSchemaList(connectionCode, new DataLoaderTag(ROOT_DATABASE, this.ConnectionCode));

                this.ROOT_SEARCH = this.FTree.Model.Add("#SEARCH_DATA_BASE#", dms.Name, null);
                this.ROOT_SEARCH.NodeType = enNodeType.DataBase;
                this.ROOT_SEARCH.setNodeImageName("DataBase.png");
                this.ROOT_SEARCH.Visible = false;
            }
        }

        #region 검색기능

        /// <summary>
        /// 검색어 변경시
        /// </summary>
        private void FFilter_OnKeyWordChanged(object sender, KeyWordChangeEventArgs e)
        {
            // Keyword changes are ignored until LoadSchema has created both roots.
            if (this.ROOT_DATABASE == null || this.ROOT_SEARCH == null) return;

            // Clearing the keyword swaps back to the database tree as it was left, without
            // reloading it, and turns the refresh buttons back on.
            if (string.IsNullOrEmpty(e.KeyWord))
            {
                this.ROOT_DATABASE.Visible = true;
                this.ROOT_SEARCH.Visible = false;

                this.FTree.Model.UseRefresh = true;
                this.FTree.Model.Update();
            }
            else
            {
                // A keyword hides the database root, disables refresh buttons and asks for
                // entities matching the keyword into ROOT_SEARCH. Each change sends a new request,
                // and each completion clears and refills ROOT_SEARCH, so the last reply to arrive
                // is the one shown.
                this.ROOT_DATABASE.Visible = false;
                this.ROOT_SEARCH.Visible = true;

                this.FTree.Model.UseRefresh = false;
                this.FTree.IsLoading = true;

                this.makeLoadingNode(this.ROOT_SEARCH);
                mDataLoader.getEntitySearchList(this.ConnectionCode, e.KeyWord, new DataLoaderTag(ROOT_SEARCH, this.ConnectionCode));
            }
        }
        #endregion 검색기능

        #region [ 트리 이벤트 ]
        
        /// <summary>
        /// 트리 리프레쉬 클릭
        /// </summary>
        private void Model_OnRefreshClick(object sender, NodeEventArgs e)
        {
            // Refresh reloads according to node type; measure and dimension leaves do nothing.
            if (e.Node == null) return;

            switch (e.Node.NodeType)
            {
                case enNodeType.DataBase:
                    // A database-type node reloads the schema list into ROOT_DATABASE, whichever
                    // database node was clicked.
                    this.makeLoadingNode(ROOT_DATABASE);
                    mDataLoader.getSchemaList(this.ConnectionCode, new DataLoaderTag(ROOT_DATABASE, this.ConnectionCode));
                    break;
                case enNodeType.Schema:
                    // Schemas are not fetched again; the node is only expanded and the model
                    // updated, and its folders keep their contents.
                    e.Node.Expand();
                    this.FTree.Model.Update();
                    break;
                case enNodeType.Folder:
                case enNodeType.Table:
                case enNodeType.SystemTableFolder:
                case enNodeType.SystemViewFolder:
                case enNodeType.SystemSynonymFolder:
                    // Puts the loading child back and replays the expansion handler, which sees it
                    // and requests the node's entities or columns again. If the node reports
                    // ChildLoaded, makeLoadingNode leaves it alone, Model_OnExpanded finds no
                    // loading child, and nothing is requested.
                    this.makeLoadingNode(e.Node);
                    Model_OnExpanded(sender, e);
                    break;

                case enNodeType.Measure:
                    break;
                case enNodeType.Dimension:
                    break;
            }
        }

        /// <summary>
        /// 트리 확장
        /// </summary>
        private void Model_OnExpanded(object sender, NodeEventArgs e)
        {
            try
            {
                // Data is requested only on the first expansion after a loading child was set; a
                // node with no children, or whose first child is not loading, is taken as filled.
                // Any exception in this handler is swallowed.
                if (e.Node == null ||  e.Node.Tag == null) return;

                // 조회 중 Node
                if (!(e.Node.Nodes.Count > 0)) return;
                Node childNode = e.Node.Nodes[0];
                if (!childNode.IsLoading) return;

                // Every node that can request data carries a SchemaNodeTag. Schema folders share
                // their schema's tag, and tables get their own with schema, table name and entity
                // code.
                SchemaNodeTag pTag = e.Node.Tag as SchemaNodeTag;
                if (pTag == null) return;
                switch (e.Node.NodeType)
                {
                    case enNodeType.Table:
                        // Information-schema mode identifies the table by schema and name with an
                        // empty entity code. Other modes pass empty names and only the ENTITY_CODE
                        // taken from the entity listing.
                        if (mDataLoader.SchemaType == IXRIRIA.ZENRELIO.Core.enSchemaMethod.QueryInformationSchema)
                        {
                            mDataLoader.getAttributeList(this.ConnectionCode, pTag.SCHEMA_NAME, pTag.TABLE_NAME, "", new DataLoaderTag(e.Node, this.ConnectionCode));
                        }
                        else
                        {
                            mDataLoader.getAttributeList(this.ConnectionCode, "", "", pTag.ENTITY_CODE, new DataLoaderTag(e.Node, this.ConnectionCode));
                        }
                        break;
                    case enNodeType.SystemTableFolder:
                        // Each folder type passes its own entity filter text, and a generic Folder
                        // node is handled like the Tables folder.
                        mDataLoader.getEntityList(this.ConnectionCode, pTag.SCHEMA_NAME, "TABLE", new DataLoaderTag(e.Node, this.ConnectionCode));
                        break;
                    case enNodeType.SystemViewFolder:
                        mDataLoader.getEntityList(this.ConnectionCode, pTag.SCHEMA_NAME, "VIEW", new DataLoaderTag(e.Node, this.ConnectionCode));
                        break;
                    case enNodeType.SystemSynonymFolder:
                        mDataLoader.getEntityList(this.ConnectionCode, pTag.SCHEMA_NAME, "SYNONYM", new DataLoaderTag(e.Node, this.ConnectionCode));
                        break;
                    case enNodeType.Folder:
                        mDataLoader.getEntityList(this.ConnectionCode, pTag.SCHEMA_NAME, "TABLE", new DataLoaderTag(e.Node, this.ConnectionCode));
                        break;
                    case enNodeType.Measure:
                        break;
                    case enNodeType.Dimension:
                        break;
                }
            }
            catch
            {}
        }

        /// <summary>
        /// Converts a raw TABLE_TYPE value to enMetaType. A value Convert.ToInt32 cannot convert,
        /// such as DBNull or non-numeric text, yields enMetaType.None instead of throwing. An
        /// integer with no matching member is cast as it is.
        /// </summary>
        private enMetaType getMetaType(object type)
        {
            try
            {
                int ttype = Convert.ToInt32(type);
                return (enMetaType)ttype;
            }
            catch (Exception)
            {
                return enMetaType.None;
            }
        }
        #endregion [ 트리 이벤트 ]

        #region [ 컨텍스트 메뉴 ]
        /// <summary>
        /// Collects the current table node's column tags, in tree order, for the SQL builders, and
        /// returns the qualified name through tableName, for example "HR.EMP". It returns null when
        /// no node is selected, the node is not a Table or has no children, its only child is
        /// loading, its tag is not a SchemaNodeTag, or anything throws. Children without a
        /// ColumnNodeTag are skipped.
        /// </summary>
        System.Collections.Generic.List<ColumnNodeTag> getNodeTablesInfo(ref string tableName)
        {
            try
            {
                if (this.FTree.CurrentNode == null) return null;

                Node cNode = this.FTree.CurrentNode;
                if (cNode.NodeType != enNodeType.Table || !cNode.HasChildrens)
                {
                    return null;
                }

                if (cNode.Nodes.Count == 1 && cNode.Nodes[0].IsLoading)
                {
                    return null;
                }

                SchemaNodeTag nodeTag = cNode.Tag as SchemaNodeTag;
                if (nodeTag == null) return null;

                // tableName is assigned only on this success path; on any null return, the caller
                // keeps its initial empty string.
                tableName = string.Format("{0}.{1}", nodeTag.SCHEMA_NAME, nodeTag.TABLE_NAME);

                ColumnNodeTag colTag;
                System.Collections.Generic.List<ColumnNodeTag> rtn = new System.Collections.Generic.List<ColumnNodeTag>();
                foreach (Node aNode in cNode.Nodes)
                {
                    colTag = aNode.Tag as ColumnNodeTag;
                    if (colTag != null)
                    {
                        rtn.Add(colTag);
                    }
                }
                return rtn;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a SELECT of every column, each aliased to its own name in double quotes. Columns
        /// ID and NAME of HR.EMP give " SELECT  T1.ID AS "ID"", then ", T1.NAME AS "NAME"" on the
        /// next line, then " FROM HR.EMP T1 ", with tabs before each AS. A null list does nothing,
        /// and exceptions are swallowed.
        /// </summary>
        private void mnuSELECT_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string tableName = "";
                var lstTag = getNodeTablesInfo(ref tableName);
                if (lstTag != null)
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.Append(" SELECT ");

                    ColumnNodeTag colTag;
                    // i == 0 decides whether a leading comma is written, so only the columns after
                    // the first get one.
                    for (int i = 0; i < lstTag.Count; i++)
                    {
                        colTag = lstTag[i];
                        if (i == 0) sb.AppendFormat(" T1.{0} \t\tAS \"{0}\" ", colTag.ColumnName);
                        else sb.AppendFormat(" \t\t, T1.{0} \t\tAS \"{0}\" ", colTag.ColumnName);
                        sb.AppendLine();
                    }
                    sb.AppendFormat(" FROM {0} T1 ", tableName);

                    // The finished text replaces the clipboard contents, and a message is then
                    // shown; the other three builders end the same way.
                    System.Windows.Forms.Clipboard.SetText(sb.ToString());
                    MessageBoxEx.Show("MSG_SQL_CLIPBOARD_COPY");
                }
            }
            catch 
            { }
        }


        /// <summary>
        /// Builds an INSERT over all columns, key or not, with one "?" bind per column. Each bind
        /// is commented with its number and column name, so binds can be matched by position.
        /// </summary>
        private void mnuINSERT_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string tableName = "";
                var lstTag = getNodeTablesInfo(ref tableName);
                ColumnNodeTag colTag;
                int iBindCnt = 0;
                if (lstTag != null)
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    System.Text.StringBuilder sbBind = new System.Text.StringBuilder();
                    System.Text.StringBuilder sbValue = new System.Text.StringBuilder();

                    // row counts the columns on the current line of the column list, and a line
                    // break is added after every third column except the last. Five columns give
                    // ID, NAME, AGE on one line and CITY, ZIP on the next; with exactly three, no
                    // trailing break is written.
                    int row = 0;
                    for (int i = 0; i < lstTag.Count; i++)
                    {
                        colTag = lstTag[i];

                        row++;

                        if (i == 0)
                        {
                            sbBind.AppendFormat("\r\n\t\t  ? /* {0} : {1} */", ++iBindCnt, colTag.ColumnName);
                            sbValue.AppendFormat("\t{0} ", colTag.ColumnName);
                        }
                        else
                        {
                            sbBind.AppendFormat("\r\n\t\t, ? /* {0} : {1} */", ++iBindCnt, colTag.ColumnName);
                            sbValue.AppendFormat("\t\t,{0} ", colTag.ColumnName);
                        }

                        if (row == 3 && i < lstTag.Count - 1)
                        {
                            row = 0;
                            sbValue.AppendLine();
                        }
                    }

                    sb.AppendFormat(" INSERT INTO {0} (", tableName);
                    sb.AppendLine();

                    sb.AppendFormat("{0} \n\t) VALUES ({1}\r\n) ", sbValue.ToString(), sbBind.ToString());
                        
                    System.Windows.Forms.Clipboard.SetText(sb.ToString());
                    MessageBoxEx.Show("MSG_SQL_CLIPBOARD_COPY");
                }
            }
            catch 
            { }
        }

        /// <summary>
        /// Builds a DELETE whose WHERE clause lists only primary-key columns as "col = ?" with a
        /// numbered comment, adding "(Number)" for numeric columns. The first key opens WHERE and
        /// later ones join with AND. With no key column marked, sbWhere stays empty and only "
        /// DELETE FROM table " is copied.
        /// </summary>
        private void mnuDELETE_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string tableName = "";
                var lstTag = getNodeTablesInfo(ref tableName);
                ColumnNodeTag colTag;
                int iBindCnt = 0;
                if (lstTag != null)
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.AppendFormat(" DELETE FROM {0} ", tableName);
                    

                    System.Text.StringBuilder sbWhere = new StringBuilder();
                    for (int i = 0; i < lstTag.Count; i++)
                    {
                        colTag = lstTag[i];
                        
                        if (!colTag.IsPrimaryKey) continue;

                        if (sbWhere.Length == 0) sbWhere.Append("\n WHERE ");
                        else sbWhere.Append("\n AND ");

                        if (colTag.IsNumeric) sbWhere.AppendFormat(" {0} = ? \t  /* {1} (Number) */ ", colTag.ColumnName, ++iBindCnt);
                        else sbWhere.AppendFormat(" {0} = ? \t  /* {1} */", colTag.ColumnName, ++iBindCnt);
                    }
                    sb.Append(sbWhere.ToString());
                    
                    System.Windows.Forms.Clipboard.SetText(sb.ToString());
                    MessageBoxEx.Show("MSG_SQL_CLIPBOARD_COPY");
                }
            }
            catch 
            { }
        }

        private void mnuUPDATE_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string tableName = "";
                var lstTag = getNodeTablesInfo(ref tableName);
                ColumnNodeTag colTag;
                int iBindCnt = 0;
                if (lstTag != null)
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    System.Text.StringBuilder sbWhere = new StringBuilder();
                    sb.AppendFormat(" UPDATE {0} ", tableName);
                    sb.AppendLine();
                    sb.Append(" SET ");

                    // valueIndex counts the SET entries written so far, so the line break and
                    // comma go only between entries, never before the first.
                    int valueIndex = 0;
                    for (int i = 0; i < lstTag.Count; i++)
                    {
                        colTag = lstTag[i];

                        if (colTag.IsPrimaryKey) continue;

                        if (valueIndex > 0)
                        {
                            sb.AppendLine();
                            sb.Append("\t, ");
                        }

                        if (colTag.IsNumeric) sb.AppendFormat(" {0} = ? \t/* {1} (Number) */", colTag.ColumnName, ++iBindCnt);
                        else sb.AppendFormat(" {0} = ? \t/* {1} */", colTag.ColumnName, ++iBindCnt);
                        valueIndex++;
                    }

                    //PK
                    for (int i = 0; i < lstTag.Count; i++ )
                    {
                        // A second pass over the same list builds the WHERE clause. iBindCnt
                        // continues from the SET pass, so the bind numbers follow the order of the
                        // "?" marks in the final text. If every column is a key, the SET part is
                        // empty; if none is, no WHERE is written.
                        colTag = lstTag[i];
                        if (!colTag.IsPrimaryKey) continue;

                        if (sbWhere.Length == 0) sbWhere.Append(" WHERE ");
                        else sbWhere.Append(" \tAND ");

                        if (colTag.IsNumeric) sbWhere.AppendFormat(" {0} = ? \t/* {1} (Number) */", colTag.ColumnName, ++iBindCnt);
                        else sbWhere.AppendFormat(" {0} = ? \t/* {1} */", colTag.ColumnName, ++iBindCnt);

                        sbWhere.AppendLine();
                    }
                    sb.AppendLine();
                    sb.Append(sbWhere.ToString());

                    System.Windows.Forms.Clipboard.SetText(sb.ToString());
                    MessageBoxEx.Show("MSG_SQL_CLIPBOARD_COPY");
                }
            }
            catch 
            { }
        }

        #endregion [ 컨텍스트 메뉴 ]

        private void Model_OnNodeChanged(object sender, NodeEventArgs e)
        {

        }

        /// <summary>
        /// 컨텍스트 메뉴 열릴때 메뉴 표시
        /// </summary>
        private void FTree_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Marking the event handled keeps the menu closed unless the current node is a Table
            // whose children are loaded columns. These are the node checks getNodeTablesInfo
            // makes, so the SQL items open only for a node with loaded children.
            if (this.FTree.CurrentNode == null)
            {
                e.Handled = true;
                return;
            }

            Node cNode = this.FTree.CurrentNode;
            if (cNode.NodeType != enNodeType.Table || !cNode.HasChildrens)
            {
                e.Handled = true;
            }

            if (cNode.Nodes.Count == 1 && cNode.Nodes[0].IsLoading)
            {
                e.Handled = true;
            }
        }
    }

    /// <summary>
    /// Passed as the request tag, so a completion knows which node to fill and which connection it
    /// was issued for. The node and the code are captured when the request is made.
    /// </summary>
    public class DataLoaderTag
    {
        public DataLoaderTag(Node node, string connectionCode)
        {
            this.ConnectionCode = connectionCode;
            this.Node = node;
        }
        public string ConnectionCode { get; set; }

        public Node Node { get; set; }
    }
}
