/*
 * Shows a database schema as a tree that loads on demand, and turns its nodes into SQL text for an
 * editor. LoadSchema builds a root node with a "loading..." placeholder and asks the DataLoader
 * for schemas. Each first expand of a tagged node asks for its entities or columns, passing a
 * CoreTag that holds this view and the placeholder node. The loader's OnExecuteComplete handler
 * runs on the UI thread, rebuilds the placeholder's parent from the returned rows and marks that
 * parent loaded. Pressing Enter with a keyword swaps in a separate search root, and pressing it
 * with an empty box restores the main root. Context menu commands read the selected node's tag and
 * raise SchemaNodeDoubleClick with a name or a generated SELECT, INSERT, DELETE or UPDATE
 * statement.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using ActiproSoftware.SyntaxEditor;
using MatrixReportEditor.Common;
namespace MatrixReportEditor
{
    /// <summary>
    /// DB 스키마 정보를 보여주는 화면
    /// </summary>
    public partial class DBSchemaView : UserControl
    {
        #region 외부 변수
        /// <summary>
        /// Loader used for every schema, entity, attribute and search request. Assign it through
        /// the DataLoader property so the completion handler gets attached.
        /// </summary>
        DataLoader mDataLoader = null;
        /// <summary>
        /// Main root created by LoadSchema. While a search is shown it is detached from FTree but
        /// keeps its loaded children, so restoring it brings back the tree as it was.
        /// </summary>
        TreeNode mRootNode = null;
        /// <summary>
        /// Root for search results. It is built in LoadSchema but stays outside FTree until Enter
        /// is pressed with a keyword.
        /// </summary>
        TreeNode mRootSearchNode = null;
        /// <summary>
        /// Wires the tree and keyword box events. LoadSchema must run and DataLoader must be set
        /// before Enter is pressed in the keyword box, because that handler uses both roots and the
        /// loader.
        /// </summary>
        public DBSchemaView()
        {
            InitializeComponent();
            // Expanding a node is what starts its on-demand load.
            FTree.AfterExpand += new TreeViewEventHandler(FTree_AfterExpand);
            FTree.NodeMouseClick += new TreeNodeMouseClickEventHandler(FTree_NodeMouseClick);
            
            // Right mouse presses select the node under the cursor and set up the context menu for
            // it.
            FTree.MouseDown += new MouseEventHandler(FTree_MouseDown);
            FKeyWord.KeyDown+=delegate(object sender,KeyEventArgs e) {
                // Only Enter starts a search or a restore; other keys just edit the text.
                if (e.KeyCode == Keys.Return)
                {
                    // An empty box brings back the main tree, including everything already
                    // expanded in it.
                    if (string.IsNullOrEmpty(FKeyWord.Text))
                    {
                        FTree.Nodes.Clear();
                        FTree.Nodes.Add(mRootNode);
                    }
                    else
                    {
                        FTree.Nodes.Clear();
                        FTree.Nodes.Add(mRootSearchNode);
                        // Earlier results are dropped and replaced with one placeholder. The
                        // EntitySearch result later clears the placeholder's parent, the search
                        // root, and fills it with matches.
                        mRootSearchNode.Nodes.Clear();
                        TreeNode loadingNode = mRootSearchNode.Nodes.Add("loading...");
                        mDataLoader.getEntitySearchList(mConnectionCode, FKeyWord.Text , new CoreTag(this,loadingNode));    
                    }
                }
            };

        }
        /// <summary>
        /// Only drops the three references held by this view.
        /// </summary>
        ~DBSchemaView()
        {
            mDataLoader = null;
            mRootNode = null;
            mRootSearchNode = null;
        }
        public DataLoader DataLoader
        {
            get { return mDataLoader; }
            // Detaches the handler from the previous loader before attaching it to the new one. A
            // replaced loader then no longer updates this tree, and assigning the same loader
            // again leaves exactly one subscription.
            set
            {
                if (mDataLoader != null)
                    mDataLoader.OnExecuteComplete -= new EventHandler<OnExecuteCompleteEventArgs>(mDataLoader_OnExecuteComplete);
                mDataLoader = value;
                if (mDataLoader != null)
                    mDataLoader.OnExecuteComplete += new EventHandler<OnExecuteCompleteEventArgs>(mDataLoader_OnExecuteComplete);
            }
        }
        #endregion

        /// <summary>
        /// On a right-click, selects the node under the cursor so the context menu commands act on
        /// it, then decides whether the create script submenu is offered.
        /// </summary>
        void FTree_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    Point pt = new Point(e.X, e.Y);
                    TreeNode node = FTree.GetNodeAt(pt);
                    // Clicking empty space keeps the previous selection, so the menu then acts on
                    // that node.
                    if (node != null)
                    {
                        FTree.SelectedNode = node;
                    }
                    // For the untagged DataBase roots this block is skipped, and the submenu keeps
                    // whatever visibility the previous right-click gave it.
                    if (FTree.SelectedNode != null && FTree.SelectedNode.Tag is SchemaTeeeNodeTag )
                    {
                        SchemaTeeeNodeTag tag = FTree.SelectedNode.Tag as SchemaTeeeNodeTag;

                        // Hidden by default; only the entity case below can show it again.
                        mnuCreateScript.Visible = false;
                        switch (tag.MetaType)
                        {
                            case enMetaType.Table:
                            case enMetaType.View:
                            case enMetaType.Synonym:
                            case enMetaType.PublicSynonym:
                                // The submenu needs loaded columns. Before the first expand, the
                                // only child is the untagged loading placeholder, so no tagged
                                // child is found and the script commands stay hidden.
                                if (FTree.SelectedNode.Nodes.Count > 0)
                                {
                                    foreach (TreeNode childnode in FTree.SelectedNode.Nodes)
                                    {
                                        if (childnode.Tag != null && childnode.Tag is SchemaTeeeNodeTag)
                                        {
                                            mnuCreateScript.Visible = true;
                                            break;
                                        }
                                    }
                                }
                                break;
                            default:
                                mnuCreateScript.Visible = false;
                                break;
                        }
                        
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Sends the bare name of the selected table, view, synonym or column to the editor through
        /// SchemaNodeDoubleClick. Nothing is raised when no handler is attached, when the node is
        /// of another type, or when the name is empty.
        /// </summary>
        private void mnuInsertScript_Click(object sender, EventArgs e)
        {
            try
            {
                string insertText = "";
                if (FTree.SelectedNode == null) return;
                if (SchemaNodeDoubleClick != null)
                {
                    if (FTree.SelectedNode.Tag is SchemaTeeeNodeTag)
                    {
                        SchemaTeeeNodeTag tag = FTree.SelectedNode.Tag as SchemaTeeeNodeTag;
                        switch (tag.MetaType)
                        {
                            case enMetaType.Table:
                            case enMetaType.View:
                            case enMetaType.Synonym:
                            case enMetaType.PublicSynonym:
                                insertText = tag.getRowData("ENTITY_LOGICALNAME");
                                break;
                            case enMetaType.Column:
                                insertText = tag.getRowData("ATTR_NAME");
                                break;
                        }
                        if (!string.IsNullOrEmpty(insertText))
                        {
                            SchemaNodeDoubleClick(this, new TableScriptClickEventArgs(insertText));
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Collects the selected entity's loaded columns as (ATTR_NAME, ATTR_KEY_YESNO) pairs, each
        /// carrying its column tag. It also writes the qualified name into tableName: SCHEMA_NAME
        /// HR with ENTITY_LOGICALNAME EMP gives HR.EMP. Returns null when nothing is selected, when
        /// the node is not an entity, or on any exception. Returns an empty list when no column
        /// nodes are loaded.
        /// </summary>
        KeyValueCollection getNodeTablesInfo(ref string tableName)
        {
            try
            {
                if (FTree.SelectedNode == null) return null;
                if (FTree.SelectedNode.Tag is SchemaTeeeNodeTag)
                {
                    SchemaTeeeNodeTag tag = FTree.SelectedNode.Tag as SchemaTeeeNodeTag;
                    switch (tag.MetaType)
                    {
                        case enMetaType.Table:
                        case enMetaType.View:
                        case enMetaType.Synonym:
                        case enMetaType.PublicSynonym:
                            KeyValueCollection list = new KeyValueCollection();
                            if (FTree.SelectedNode.Nodes.Count > 0)
                            {
                                foreach (TreeNode childnode in FTree.SelectedNode.Nodes)
                                {
                                    // The loading placeholder has no tag, so it is never taken as
                                    // a column.
                                    if (childnode.Tag != null && childnode.Tag is SchemaTeeeNodeTag)
                                    {
                                        SchemaTeeeNodeTag childtag = childnode.Tag as SchemaTeeeNodeTag;
                                        KeyValueItem pk = new KeyValueItem(childtag.getRowData("ATTR_NAME"), childtag.getRowData("ATTR_KEY_YESNO"));
                                        pk.Tag = childtag;
                                        list.Add(pk);
                                    }
                                }
                            }
                            // tableName is assigned only on this path, and callers read it only
                            // when the list is not null.
                            tableName = string.Format("{0}.{1}", tag.getRowData("SCHEMA_NAME"), tag.getRowData("ENTITY_LOGICALNAME"));
                            return list;
                        default:
                            return null;
                    }
                }
                return null;
            }
            catch {
                return null;
            }

        }
        /// <summary>
        /// Builds a SELECT of every loaded column under alias T1, each aliased to its own name and
        /// placed on its own line. For ID and NAME of HR.EMP it reads SELECT T1.ID AS "ID", T1.NAME
        /// AS "NAME" FROM HR.EMP T1, with tab padding and line breaks between columns.
        /// </summary>
        private void mnuSELECT_Click(object sender, EventArgs e)
        {
            try
            {
                string tableName = "";
                KeyValueCollection list = getNodeTablesInfo(ref tableName);
                if (list != null)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(" SELECT ");
                    for (int i = 0; i < list.Count; i++)
                    {
                        KeyValueItem item = list[i];
                        bool isKey = !string.IsNullOrEmpty(item.Value) && item.Value.Trim().ToLower().Equals("y");
                        string attName = item.Key;
                        
                        // The first column has no leading comma; every later one starts with a
                        // tabbed comma.
                        if (i == 0) sb.AppendFormat(" T1.{0} \t\tAS \"{0}\" ", attName);
                        else sb.AppendFormat(" \t\t, T1.{0} \t\tAS \"{0}\" ", attName);

                        sb.AppendLine();
                    }
                    sb.AppendFormat(" FROM {0} T1 ", tableName);
                    SchemaNodeDoubleClick(this, new TableScriptClickEventArgs(sb.ToString()));
                }
            }
            catch { }
        }

        /// <summary>
        /// Builds a parameterised INSERT with one ? per loaded column and lists the column names
        /// three to a line.
        /// </summary>
        private void mnuINSERT_Click(object sender, EventArgs e)
        {
            try
            {
                string tableName = "";
                KeyValueCollection list = getNodeTablesInfo(ref tableName);
                if (list != null)
                {
                    StringBuilder sb = new StringBuilder();
                    StringBuilder sqb = new StringBuilder();
                    StringBuilder nmb = new StringBuilder();
                    // cnt counts the names on the current line of the column list.
                    int cnt = 0;
                    for (int i = 0; i < list.Count; i++)
                    {
                        KeyValueItem item = list[i];
                        SchemaTeeeNodeTag tag = item.Tag as SchemaTeeeNodeTag;
                        bool isKey = !string.IsNullOrEmpty(item.Value) && item.Value.Trim().ToLower().Equals("y");
                        enDataType type = DataLoader.getDataType(tag.getRowData("ATTR_TYPE"));
                        string attName = item.Key;
                        cnt++;
                        if (i == 0)
                        {
                            sqb.Append("?");
                            nmb.AppendFormat("\t{0} ", attName);
                        }
                        else
                        {
                            sqb.Append(",?");
                            nmb.AppendFormat("\t\t,{0} ", attName);
                        }
                        // Breaks the name list after every third column, but not after the last
                        // column, so the list never ends with an empty line. With A, B, C, D the
                        // list is A, B, C on one line and D on the next. With exactly three
                        // columns it stays on one line.
                        if (cnt == 3 && i < list.Count - 1)
                        {
                            cnt = 0;
                            nmb.AppendLine();
                        }
                    }
                    sb.AppendFormat(" INSERT INTO {0} (", tableName);
                    sb.AppendLine();
                    // All placeholders go on one line: four columns give VALUES (?,?,?,?), and an
                    // empty column list gives VALUES ().
                    sb.AppendFormat("{0} \n\t) VALUES ({1}) ", nmb.ToString(), sqb.ToString());

                    SchemaNodeDoubleClick(this, new TableScriptClickEventArgs(sb.ToString()));
                }
            }
            catch { }
        }

        /// <summary>
        /// Builds a DELETE whose WHERE clause compares each key column with a ? parameter. A column
        /// counts as a key when its ATTR_KEY_YESNO, trimmed and lowercased, equals y.
        /// </summary>
        private void mnuDELETE_Click(object sender, EventArgs e)
        {
            try
            {
                string tableName = "";
                KeyValueCollection list = getNodeTablesInfo(ref tableName);
                if (list != null)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat(" DELETE FROM {0} ", tableName);
                    StringBuilder pkcoll = new StringBuilder();
                    for (int i = 0; i < list.Count; i++)
                    {
                        KeyValueItem item = list[i];
                        SchemaTeeeNodeTag tag = item.Tag as SchemaTeeeNodeTag;
                        bool isKey = !string.IsNullOrEmpty(item.Value) && item.Value.Trim().ToLower().Equals("y");
                        enDataType type = DataLoader.getDataType(tag.getRowData("ATTR_TYPE"));
                        if (!isKey)
                        {
                            continue;
                        }
                        else
                        {
                            string attName = item.Key;
                            // The first key column opens WHERE and each later one adds AND, each
                            // on a new line. With no key columns pkcoll stays empty and the
                            // statement has no WHERE clause.
                            if (pkcoll.Length == 0) pkcoll.Append("\n WHERE ");
                            else pkcoll.Append("\n AND ");
                            pkcoll.AppendFormat(" {0} = ? \t", attName);
                        }
                    }
                    sb.Append(pkcoll.ToString());
                    SchemaNodeDoubleClick(this, new TableScriptClickEventArgs(sb.ToString()));
                }
            }
            catch { }
        }

        /// <summary>
        /// Builds an UPDATE that sets every non-key column to ? and filters on every key column =
        /// ?. For ID as the key plus NAME and AGE it reads UPDATE T, SET NAME = ?, a line with a
        /// tabbed comma and AGE = ?, then WHERE ID = ?.
        /// </summary>
        private void mnuUPDATE_Click(object sender, EventArgs e)
        {
            try
            {
                string tableName = "";
                KeyValueCollection list = getNodeTablesInfo(ref tableName);
                if (list != null)
                {
                    StringBuilder sb = new StringBuilder();
                    StringBuilder pkcoll = new StringBuilder();
                    sb.AppendFormat(" UPDATE {0} ", tableName);
                    sb.AppendLine();
                    sb.Append(" SET ");
                    // ucnt counts SET assignments, so only the second and later ones get a leading
                    // line break and comma. If every column is a key, nothing follows SET.
                    int ucnt = 0;
                    for (int i = 0; i < list.Count; i++)
                    {
                        KeyValueItem item = list[i];
                        SchemaTeeeNodeTag tag = item.Tag as SchemaTeeeNodeTag;
                        bool isKey = !string.IsNullOrEmpty(item.Value) && item.Value.Trim().ToLower().Equals("y");
                        enDataType type = DataLoader.getDataType(tag.getRowData("ATTR_TYPE"));
                        string attName = item.Key;
                        if (isKey)
                        {
                            if (pkcoll.Length == 0) pkcoll.Append(" WHERE ");
                            else pkcoll.Append(" \tAND ");
                            pkcoll.AppendFormat(" {0} = ? ", attName);
                            pkcoll.AppendLine();
                        }
                        else
                        {
                            if (ucnt > 0)
                            {
                                sb.AppendLine();
                                sb.Append("\t, ");
                            }
                            sb.AppendFormat(" {0} = ? \t", attName);
                            ucnt++;
                        }
                    }
                    sb.AppendLine();
                    sb.Append(pkcoll.ToString());
                    SchemaNodeDoubleClick(this, new TableScriptClickEventArgs(sb.ToString()));
                }
            }
            catch { }
        }
        #region SchemaNodeDoubleClick
        /// <summary>
        /// Raised with a name or generated SQL text for the host to insert into its editor. Within
        /// this class it is fired only by the context menu commands.
        /// </summary>
        public event EventHandler<TableScriptClickEventArgs> SchemaNodeDoubleClick;
        #endregion

        /// <summary>
        /// Sets the selected-state icon to match the node's type. Nodes added with an image index
        /// only get ImageIndex, so without this they would show the tree's default selected image
        /// 0, the folder.
        /// </summary>
        void FTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            SchemaTeeeNodeTag tag = e.Node.Tag as SchemaTeeeNodeTag;
            if (tag == null) return;
            switch (tag.MetaType)
            {
                case enMetaType.Schema:
                    e.Node.SelectedImageIndex = IMG_SCHEMA;
                    break;
                case enMetaType.MetaSchemaTableFolder:
                case enMetaType.MetaSchemaViewFolder:
                case enMetaType.MetaSchemaSynomFolder:
                case enMetaType.Folder:
                    // A folder shows the open icon if it is already expanded when clicked, and the
                    // closed icon otherwise.
                    if (e.Node.IsExpanded) e.Node.SelectedImageIndex = IMG_FOLDER_OPEN;
                    else e.Node.SelectedImageIndex = IMG_FOLDER;
                    break;
                case enMetaType.Table:
                    e.Node.SelectedImageIndex = IMG_TABLE;
                    break;
                case enMetaType.View:
                    e.Node.SelectedImageIndex = IMG_VIEW;
                    break;
                case enMetaType.Synonym:
                case enMetaType.PublicSynonym:
                    e.Node.SelectedImageIndex = IMG_SYNOMS;
                    break;
                case enMetaType.Sequence:
                    break;
                case enMetaType.MaterializedView:
                    break;
                case enMetaType.ExtendTable:
                    break;
                case enMetaType.ExtendColumn:
                    break;
                // Column nodes get their selected icon when they are created, so they need nothing
                // here.
                case enMetaType.Column:
                    break;
            }
        }
        /// <summary>
        /// Loads a node's children the first time it is expanded. The first child is taken as the
        /// loading placeholder and handed to the loader inside a CoreTag. The completion handler
        /// then replaces all children of that placeholder's parent, which is the expanded node.
        /// </summary>
        private void FTree_AfterExpand(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (e.Node == null || e.Node.Tag == null) return;
                if (!(e.Node.Tag is SchemaTeeeNodeTag)) return;
                // A node with no children cannot be expanded. The DataBase roots have already
                // returned at the tag check above, because they carry no tag.
                if (!(e.Node.Nodes.Count > 0)) return;
                TreeNode loadingTreeNode = e.Node.Nodes[0];
                SchemaTeeeNodeTag tag = e.Node.Tag as SchemaTeeeNodeTag;
                if (tag.Expanded) return; //보기 열린 상태라면 다시 검색 하지 않는다 
                // Expanded is set to true by the completion handler when the results arrive.
                switch (tag.MetaType)
                {
                    case enMetaType.Column:
                        break;
                    case enMetaType.Table:
                    case enMetaType.View:
                    case enMetaType.Synonym:
                    case enMetaType.PublicSynonym:
                        // Tables, views and synonyms load their columns by ENTITY_CODE, and the
                        // reply comes back as an Attribute result.
                        mDataLoader.getAttributeList(tag.getRowData("ENTITY_CODE"), new CoreTag(this, loadingTreeNode));
                        break;
                    case enMetaType.Schema:
                        // Schemas and folders load their child entities with the same call, keyed
                        // by the connection, their SCHEMA_NAME and their ENTITY_CODE.
                        mDataLoader.getEntityList(mConnectionCode, tag.getRowData("SCHEMA_NAME"), tag.getRowData("ENTITY_CODE"), new CoreTag(this, loadingTreeNode));
                        break;
                    case enMetaType.MetaSchemaTableFolder:
                    case enMetaType.MetaSchemaViewFolder:
                    case enMetaType.MetaSchemaSynomFolder:
                    case enMetaType.Folder:
                        mDataLoader.getEntityList(mConnectionCode, tag.getRowData("SCHEMA_NAME"), tag.getRowData("ENTITY_CODE"), new CoreTag(this, loadingTreeNode));
                        break;
                    case enMetaType.Sequence:
                        break;
                    case enMetaType.MaterializedView:
                        break;
                    case enMetaType.ExtendTable:
                        break;
                    case enMetaType.ExtendColumn:
                        break;
                }
            }
            catch { }
        }
        #region LoadSchema(string connectionCode);
        string mConnectionCode;
        /// <summary>
        /// Setting this only stores the code; the tree is rebuilt only by LoadSchema.
        /// </summary>
        public string ConnectionCode
        {
            get { return mConnectionCode; }
            set { mConnectionCode = value; }
        }
        /// <summary>
        /// Resets the tree for a connection. It creates a new main root and a new detached search
        /// root, and, when a code is given, sends a schema request whose results replace the root's
        /// placeholder. An empty or null code leaves the root with no children and sends no
        /// request.
        /// </summary>
        public void LoadSchema(string connectionCode)
        {
            mConnectionCode = connectionCode;
            FTree.Nodes.Clear();
            mRootNode = FTree.Nodes.Add("DataBase");
            mRootNode.ImageIndex = IMG_DATABASE;
            mRootNode.SelectedImageIndex = IMG_DATABASE;

            // The search root is added and then removed, which leaves a configured node outside
            // FTree until a keyword search shows it.
            mRootSearchNode = FTree.Nodes.Add("DataBase");
            mRootSearchNode.ImageIndex = IMG_DATABASE;
            mRootSearchNode.SelectedImageIndex = IMG_DATABASE;
            FTree.Nodes.Remove(mRootSearchNode);

            if (!string.IsNullOrEmpty(mConnectionCode))
            {
                TreeNode loadingNode = mRootNode.Nodes.Add("loading...");
                // Needs DataLoader to be set beforehand. The Schema result renames the root to the
                // DBMS name and fills it with schema nodes.
                mDataLoader.getSchemaList(connectionCode, new CoreTag(this, loadingNode));
            }
        }
        #endregion

        #region TreeView Image Constants
        /// <summary>
        /// Indices into imageList1. They must follow the order in which the designer keys its
        /// images, from folder.png at 0 to dbcon01.png at 8.
        /// </summary>
        const int IMG_FOLDER = 0;
        const int IMG_FOLDER_OPEN = 1;
        const int IMG_SCHEMA = 2;
        const int IMG_SYNOMS = 3;
        const int IMG_TABLE = 4;
        const int IMG_VIEW = 5;
        const int IMG_FLD_DIMENSION = 6;
        const int IMG_FLD_MEASURE = 7;
        const int IMG_DATABASE = 8;
        #endregion
        #region Event Handlers
        /// <summary>
        /// Turns a finished loader request into tree nodes. The work is posted to the control's UI
        /// thread with BeginInvoke. The node to fill is the parent of the tag's placeholder: its
        /// old children, the placeholder among them, are cleared and rebuilt from e.DataTable
        /// according to e.ExecuteType.
        /// </summary>
        void mDataLoader_OnExecuteComplete(object sender, OnExecuteCompleteEventArgs e)
        {
            BeginInvoke(new Action(delegate
            {
                CoreTag tag = e.Tag as CoreTag;
                if (tag == null) return;
                // Only results of requests made by this view are handled, so one loader can serve
                // several views.
                if (tag.Sender != this) return;

                //################### TreeView에 계층 정보를 출력한다 
                if (tag.Node == null) return;
                try
                {
                    FTree.BeginUpdate();
                    TreeNode currentNode = tag.Node;
                    TreeNode parologNode = tag.Node.Parent;

                    //기존 정보 삭제 펼치기
                    if (parologNode != null)
                    {
                        SchemaTeeeNodeTag tagx = parologNode.Tag as SchemaTeeeNodeTag;
                        if (tagx != null)
                        {
                            // This happens before the success check, so a failed request also
                            // counts as loaded for FTree_AfterExpand.
                            tagx.Expanded = true;
                        }
                    }


                    if (!e.Success)
                    {
                        MessageBoxEx.Show(this, e.ErrorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // This return still runs the finally block, so EndUpdate always pairs with
                        // BeginUpdate.
                        return;
                    }
                    string dbmsName = "";
                    switch (e.ExecuteType)
                    {
                        case enExecuteType.Schema:
                            dbmsName = mDataLoader.getDBMSName(mConnectionCode);
                            // The root node takes the DBMS name of the current connection.
                            mRootNode.Text = dbmsName;
                            parologNode.Nodes.Clear();
                            foreach (DataRowView row in e.DataTable.DefaultView)
                            {
                                TreeNode schemaNode = parologNode.Nodes.Add(row["SCHEMA_NAME"].ToString(), row["SCHEMA_NAME"].ToString(), IMG_SCHEMA);
                                schemaNode.Tag = new SchemaTeeeNodeTag(enMetaType.Schema, row.Row);
                                // Each schema gets a placeholder, so it shows an expand button and
                                // loads its entities on the first expand.
                                TreeNode loadingNode = schemaNode.Nodes.Add("loading...");
                            }
                            parologNode.Expand();
                            break;
                        case enExecuteType.Entity:
                            parologNode.Nodes.Clear();

                            foreach (DataRowView row in e.DataTable.DefaultView)
                            {
                                // TYPE_NO decides the node's kind and icon; rows whose type has no
                                // case below are skipped.
                                enMetaType type = getMetaType(row["TYPE_NO"]);
                                TreeNode entityNode = null;
                                switch (type)
                                {
                                    case enMetaType.Table:
                                        entityNode = parologNode.Nodes.Add(row["ENTITY_CODE"].ToString(),
                                                                          string.Format("{0}", row["ENTITY_LOGICALNAME"]),
                                                                          IMG_TABLE);
                                        break;
                                    case enMetaType.View:
                                        entityNode = parologNode.Nodes.Add(row["ENTITY_CODE"].ToString(),
                                                                          string.Format("{0}", row["ENTITY_LOGICALNAME"]),
                                                                          IMG_VIEW);
                                        break;
                                    case enMetaType.Synonym:
                                    case enMetaType.PublicSynonym:
                                        entityNode = parologNode.Nodes.Add(row["ENTITY_CODE"].ToString(),
                                                                          string.Format("{0}", row["ENTITY_LOGICALNAME"]),
                                                                          IMG_SYNOMS);
                                        break;
                                    case enMetaType.MetaSchemaTableFolder:
                                    case enMetaType.MetaSchemaViewFolder:
                                    case enMetaType.MetaSchemaSynomFolder:                                    
                                    case enMetaType.Folder:
                                        entityNode = parologNode.Nodes.Add(row["ENTITY_CODE"].ToString(),
                                                                          string.Format("{0}", row["ENTITY_LOGICALNAME"]),
                                                                          IMG_FOLDER);
                                        break;
                                    default:
                                        continue;
                                }
                                // Always true here, because the default case skips the row. Every
                                // entity and folder gets a placeholder so that it can be expanded.
                                if (entityNode != null)
                                {
                                    entityNode.Tag = new SchemaTeeeNodeTag(type, row.Row);
                                    TreeNode loadingNode = entityNode.Nodes.Add("loading...");
                                }
                            }
                            parologNode.Expand();

                            break;
                        case enExecuteType.Attribute:
                            parologNode.Nodes.Clear();
                            foreach (DataRowView row in e.DataTable.DefaultView)
                            {
                                // Numeric column types get the measure icon and all other types
                                // the dimension icon, by a case-sensitive substring match:
                                // NUMBER(10) matches and VARCHAR2 does not. Column nodes get no
                                // placeholder, so they are leaves.
                                string type = Convert.ToString( row["ATTR_TYPE"]);
                                if (type.Contains("INT") || type.Contains("FLOAT") || type.Contains("NUMBER")
                                    || type.Contains("DOUBLE") || type.Contains("DECIMAL") || type.Contains("INTEGER")
                                    || type.Contains("NUMERIC"))
                                {
                                    // The node text is ATTR_NAME in brackets followed by
                                    // ATTR_COMMENTS, for example [EMP_ID]Employee id.
                                    TreeNode attrNode = parologNode.Nodes.Add(row["ATTR_CODE"].ToString(),
                                                                     string.Format("[{0}]{1}", row["ATTR_NAME"], row["ATTR_COMMENTS"]),
                                                                     IMG_FLD_MEASURE);
                                    attrNode.SelectedImageIndex = IMG_FLD_MEASURE;
                                    attrNode.Tag = new SchemaTeeeNodeTag(enMetaType.Column, row.Row);
                                }
                                else
                                {
                                    TreeNode attrNode = parologNode.Nodes.Add(row["ATTR_CODE"].ToString(),
                                                                     string.Format("[{0}]{1}", row["ATTR_NAME"], row["ATTR_COMMENTS"]),
                                                                     IMG_FLD_DIMENSION);
                                    attrNode.SelectedImageIndex = IMG_FLD_DIMENSION;
                                    attrNode.Tag = new SchemaTeeeNodeTag(enMetaType.Column, row.Row);
                                }
                            }
                            parologNode.Expand();
                            break;
                        case enExecuteType.DataList:
                            break;
                        case enExecuteType.ConnectionList:
                            break;
                        // Search results fill the search root the same way entity lists fill a
                        // schema or a folder.
                        case enExecuteType.EntitySearch:
                            parologNode.Nodes.Clear();
                            foreach (DataRowView row in e.DataTable.DefaultView)
                            {
                                enMetaType type = getMetaType(row["TYPE_NO"]);
                                TreeNode entityNode = null;
                                switch (type)
                                {
                                    case enMetaType.Table:
                                        entityNode = parologNode.Nodes.Add(row["ENTITY_CODE"].ToString(),
                                                                          string.Format("{0}", row["ENTITY_LOGICALNAME"]),
                                                                          IMG_TABLE);
                                        break;
                                    case enMetaType.View:
                                        entityNode = parologNode.Nodes.Add(row["ENTITY_CODE"].ToString(),
                                                                          string.Format("{0}", row["ENTITY_LOGICALNAME"]),
                                                                          IMG_VIEW);
                                        break;
                                    case enMetaType.Synonym:
                                    case enMetaType.PublicSynonym:
                                        entityNode = parologNode.Nodes.Add(row["ENTITY_CODE"].ToString(),
                                                                          string.Format("{0}", row["ENTITY_LOGICALNAME"]),
                                                                          IMG_SYNOMS);
                                        break;
                                    case enMetaType.MetaSchemaTableFolder:
                                    case enMetaType.MetaSchemaViewFolder:
                                    case enMetaType.MetaSchemaSynomFolder:                                    
                                    case enMetaType.Folder:
                                        entityNode = parologNode.Nodes.Add(row["ENTITY_CODE"].ToString(),
                                                                          string.Format("{0}", row["ENTITY_LOGICALNAME"]),
                                                                          IMG_FOLDER);
                                        break;
                                    default:
                                        continue;
                                }
                                if (entityNode != null)
                                {
                                    entityNode.Tag = new SchemaTeeeNodeTag(type, row.Row);
                                    TreeNode loadingNode = entityNode.Nodes.Add("loading...");
                                }
                            }
                            parologNode.Expand();
                            break;
                    }
                }
                catch (Exception Err)
                {
                    // Any exception while building nodes is reported, and the nodes added before
                    // it stay in the tree.
                    MessageBoxEx.Show(string.Format("Execute Error\n\n{0}", Err.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // Runs on every path, including the early return after a failed request.
                    FTree.EndUpdate();
                }
                //################### TreeView에 계층 정보를 출력한다 
            }));
        }

        #region Convert Metatype
        /// <summary>
        /// Converts a TYPE_NO value to enMetaType. Values that Convert.ToInt32 cannot handle, such
        /// as DBNull, give None. Integers are cast without a range check, so a number with no enum
        /// member passes through and the entity switches skip that row.
        /// </summary>
        enMetaType getMetaType(Object type)
        {
            try
            {
                int num = Convert.ToInt32(type);
                return (enMetaType)num;
            }
            catch (Exception) { }
            return enMetaType.None;
        }
        
        #endregion

        #endregion
        #region class : CoreTag
        /// <summary>
        /// Carries the requesting view and the placeholder node through the loader. The completion
        /// handler uses them to tell whether a result is its own and which node's parent to fill.
        /// </summary>
        internal class CoreTag
        {
            object mSender = null;
            public CoreTag(object This, TreeNode node)
            {
                Sender = This;
                Node = node;
            }
            public object Sender
            {
                get { return mSender; }
                set { mSender = value; }
            }
            TreeNode mNode = null;
            public TreeNode Node
            {
                get { return mNode; }
                set { mNode = value; }
            }
        }
        #endregion
    }
}
