/*
 * Hosts the query builder: a schema tree on the left fills itself lazily from asynchronous service
 * calls, and a diagram with Selection, Sorting, Grouping and Option tabs produces the SQL shown
 * below it, next to a data preview tab. Every request goes through the one DataSourceBase
 * connection with a CoreExecuteTagInfo tag, and replies arrive in mConnection_ExecuteCompleted,
 * which moves to the UI thread and picks a Bind method from the tag type. Diagram events and
 * settings-tab events all end in fnShowResult, which rebuilds the SQL preview through getQuery.
 * Load must run before the public methods that use the diagram; the exceptions are NewFile, which
 * creates the diagram itself, and setDiagramXML, which holds its XML until Load. Per-user query
 * options are read when the connection opens and written back when certain tabs are entered after
 * a change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using QB.Diagramming.Core;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.ETC;
using IXRIRIA.ZENRELIO.Core.Control;
using ActiproSoftware.SyntaxEditor.Net20;
using System.Drawing;
using System.IO;
using QueryBuilder.Diagram.Core;
using QueryBuilder.Diagram.Info;

namespace QueryBuilderControl
{
    public partial class UIMain : UserControl
    {
        /// <summary>
        /// Indices into imageList1 for the closed and open folder icons (keys folder.png and
        /// folder_open.png). The expand and collapse handlers swap a folder node's icon between
        /// them, and getAddPoint also uses IMG_FOLDER_OPEN as a 10-pixel step.
        /// </summary>
        private const int IMG_FOLDER_CLOSE = 9;
        private const int IMG_FOLDER_OPEN = 10;

        /// <summary>
        /// Diagram XML handed to setDiagramXML before the diagram control exists. UIMain_Load opens
        /// it once the control has been created and then sets it to null, so it is applied only
        /// once.
        /// </summary>
        private string mDiagramXML;
        
        /// <summary>
        /// The single diagram canvas, created lazily by initDiagramControl and shared with the
        /// Selection, Sorting, Grouping and Option tabs. Its Document holds the tables, sort
        /// columns and group columns that getQuery turns into SQL.
        /// </summary>
        private DiagramControl mDiagramControl;

        /// <summary>
        /// Last per-user query option, either read from the server or taken from the Option tab.
        /// When it is non-null it is reapplied to FOptionSetting after OpenFile and NewFile, and
        /// its serialized string is what writeUserOption stores.
        /// </summary>
        private UserQueryOption mUserOption;
        
        /// <summary>
        /// Guards UIMain_Load so that its setup runs only on the first Load event of this instance.
        /// </summary>
        private bool mLoaded = false;
        
        /// <summary>
        /// Connection parameters read by Connect and by every service call. Connect runs only from
        /// Load, so a host must fill these in before the control loads; while ServiceURL is empty,
        /// no connection is made.
        /// </summary>
        public ConnectionSetting ConnectionSetting { get; set; }

        /// <summary>
        /// Service connection created by Connect on the first Load. It stays null when no
        /// ServiceURL is set, and in that case the Data tab sends no query.
        /// </summary>
        private DataSourceBase mConnection = null;

        /// <summary>
        /// Builds the designer layout, gives ConnectionSetting an empty default and wires both
        /// schema trees to the same handlers. As a result, the full tree and the search-result tree
        /// expand, drag and double-click in the same way.
        /// </summary>
        public UIMain()
        {
            InitializeComponent();

            // Starts with an empty settings object; Connect stays inactive until the host fills in
            // its ServiceURL.
            this.ConnectionSetting = new ConnectionSetting();

            // The connection and diagram setup waits for Load, so that values a host assigns after
            // construction (ConnectionSetting, setDiagramXML) are already in place when it runs.
            this.Load += new EventHandler(UIMain_Load);

            // Every node that is not yet loaded carries a "Loading..." child, which gives it an
            // expand button; BeforeExpand then sends the request whose reply replaces that child.
            treeSchemaView.BeforeExpand += new TreeViewCancelEventHandler(treeSchemaView_BeforeExpand);            
            treeSchemaView.AfterExpand += new TreeViewEventHandler(treeSchemaView_AfterExpand);
            treeSchemaView.AfterCollapse += new TreeViewEventHandler(treeSchemaView_AfterCollapse);
            treeSchemaView.MouseMove += new MouseEventHandler(treeSchemaView_MouseMove);
            treeSchemaView.MouseDoubleClick += new MouseEventHandler(treeSchemaView_MouseDoubleClick);

            treeSchemaSearchView.AfterExpand += new TreeViewEventHandler(treeSchemaView_AfterExpand);
            treeSchemaSearchView.AfterCollapse += new TreeViewEventHandler(treeSchemaView_AfterCollapse);
            treeSchemaSearchView.BeforeExpand += new TreeViewCancelEventHandler(treeSchemaView_BeforeExpand);
            treeSchemaSearchView.MouseMove += new MouseEventHandler(treeSchemaView_MouseMove);
            treeSchemaSearchView.MouseDoubleClick += new MouseEventHandler(treeSchemaView_MouseDoubleClick);

            // With the keyword cleared, Filter only hides the search tree and shows the full tree,
            // so the still-null connection is not touched here.
            txtKeyword.Text = "";
            Filter();

            // Pressing Enter in the keyword box runs the same search as the Filter button below.
            txtKeyword.KeyDown += new KeyEventHandler((object sender, KeyEventArgs e) =>
            {
                if (e.KeyCode == Keys.Return)
                {
                    Filter();
                }
            });

            btnFilter.Click += new EventHandler((object sender, EventArgs e) =>
            {
                Filter();
            });
        }

        /// <summary>
        /// First-load setup: creates the diagram, opens the service connection, applies localized
        /// captions and then opens any XML buffered by setDiagramXML.
        /// </summary>
        void UIMain_Load(object sender, EventArgs e)
        {
            if (mLoaded)
                return;

            mLoaded = true;

            // The diagram must exist before the buffered XML below is opened and before the
            // settings tabs are given their DiagramControl.
            initDiagramControl();

            // Connect only sends requests; the schema list and the user options are bound later,
            // when their replies arrive.
            Connect();

            initLocalization();

            if (!string.IsNullOrEmpty(mDiagramXML))
            {
                mDiagramControl.OpenDocumentByXML(mDiagramXML);
                mDiagramXML = null;
            }
        }

        /// <summary>
        /// Replaces the designer captions with resource strings, using the English text given as
        /// the second argument as a fallback. The tab indexes assume the order set in
        /// InitializeComponent: Diagram, Selection, Sorting, Grouping, Option at the top, and SQL,
        /// Data at the bottom.
        /// </summary>
        void initLocalization()
        {
            btnFilter.Text = ResourceHelper.getString("LANG_031", "Filter");
            tabTopBuilder.TabPages[0].Text = ResourceHelper.getString("TabDiagram", "Diagram");
            tabTopBuilder.TabPages[1].Text = ResourceHelper.getString("TabSelection", "Selection");
            tabTopBuilder.TabPages[2].Text = ResourceHelper.getString("TabSorting", "Sorting");
            tabTopBuilder.TabPages[3].Text = ResourceHelper.getString("TabGrouping", "Grouping");
            tabTopBuilder.TabPages[4].Text = ResourceHelper.getString("TabOption", "Option");

            tabBottomOutput.TabPages[0].Text = ResourceHelper.getString("TabSQL", "SQL");
            tabBottomOutput.TabPages[1].Text = ResourceHelper.getString("TabData", "Data");
        }

        /// <summary>
        /// Opens the service connection, subscribes to its events and sends the first schema
        /// request followed by the user-option read. It makes at most one connection per control.
        /// </summary>
        void Connect() {
            if (mConnection != null)
                return;

            // With no service URL there is nothing to connect to; mConnection stays null.
            if (string.IsNullOrEmpty(ConnectionSetting.ServiceURL)) {
                return;
            }

            // The connection object comes from DataSourceFactory for the service URL and is then
            // given the user code and module name before it is opened.
            mConnection = DataSourceFactory.getConnection(ConnectionSetting.ServiceURL);
            mConnection.IsCanceled = false;
            mConnection.UserCode = ConnectionSetting.UserCode;
            mConnection.ModuleName = "i-MATRIX";

            // Both handlers are attached before Open and before any request is sent, so the
            // replies to the requests below are delivered to them.
            mConnection.ExecuteCompleted += new EventHandler<RequestArgs>(mConnection_ExecuteCompleted);
            mConnection.StatusChanged += new EventHandler<StatusEventArgs>(mConnection_StatusChanged);

            mConnection.Open(ConnectionSetting.ServiceURL);
            
            // The SchemaRead tag routes the reply to BindSchemaList.
            CoreExecuteTagInfo tagInfo = new CoreExecuteTagInfo(enExecuteTagType.SchemaRead);

            // Inside this class the bare name ConnectionSetting means the instance property, so
            // the static SchemaServiceType is reached through the namespace-qualified type name.
            // The non-repository method and the two repository methods send different service
            // codes and parameters; any other method sends no schema request, and the tree stays
            // empty.
            switch (QueryBuilderControl.ConnectionSetting.SchemaServiceType) {
                case enSchemaMethod.CUBRID:
                    ShowProgressBar();
                    mConnection.ExecuteService("S001", tagInfo, ConnectionSetting.DBType,
                     ConnectionSetting.DBMSCODE, "", "", "", "", "", "", "", "");
                    break;
                case enSchemaMethod.Repository:
                case enSchemaMethod.RepositoryPhysical:
                    ShowProgressBar();
                    mConnection.ExecuteService("S040", tagInfo, ConnectionSetting.RepositoryProperty.DBType,
                     ConnectionSetting.DBMSCODE, ConnectionSetting.DBMSSID, ConnectionSetting.OrgCode, "", "", "", "", "", "");
                    break;
            }

            // The option read is sent right after the schema request, without waiting for it; its
            // reply goes to BindReadUserOption.
            readUserOption();
        }

        void mConnection_StatusChanged(object sender, IXRIRIA.ZENRELIO.Core.StatusEventArgs e)
        {
            this.BeginInvoke(new System.Action(() => {
            }));
        }

        /// <summary>
        /// Single entry point for service replies. The reply's CoreExecuteTagInfo selects the
        /// binder, and for tree loads the tag also carries the SchemaNode the result belongs under.
        /// </summary>
        void mConnection_ExecuteCompleted(object sender, RequestArgs e) {

            // BeginInvoke queues the work on the control's UI thread, because the trees, the grid
            // and the message boxes must be touched there. The event handler itself returns at
            // once.
            this.BeginInvoke(new System.Action(() => {
                // Replies without a CoreExecuteTagInfo tag are ignored.
                if (e.Tag is CoreExecuteTagInfo) {
                    CoreExecuteTagInfo t = e.Tag as CoreExecuteTagInfo;
                    try {
                        // Every failure is logged here; each case then decides for itself whether
                        // to show it to the user.
                        if (e.Status.Code != enErrorCode.OK) {
                            LogManager.WriteError("Connection_ExecuteError!!" + e.Status.ErrorMessage);
                        }

                        switch (t.ExecuteTagType)
                        {
                            // A failed schema read shows the error and binds nothing, so the tree
                            // stays as BindSchemaList last left it.
                            case enExecuteTagType.SchemaRead:
                                if (e.Status.Code != enErrorCode.OK)
                                {
                                    MessageBoxEx.ShowError(this, ResourceHelper.getString("MSG_SERVICE_CALL_FAIL", ""), e.Status.ErrorMessage);
                                    return;
                                }
                                else
                                {
                                    BindSchemaList(e.DataTable);
                                }
                                break;

                            // The table, filter and attribute binders check the status themselves,
                            // so that they can clear their Loading placeholders on failure.
                            case enExecuteTagType.TablesRead:
                                BindTableList(e, t);
                                break;

                            case enExecuteTagType.FilterTables:
                                BindFilterList(e);
                                break;

                            case enExecuteTagType.AttributesRead:
                                BindAttributeList(e, t);
                                break;

                            // The column-list reply and the primary-key reply for the same table
                            // both go to BindAttributeListEx, which combines them on the node.
                            case enExecuteTagType.AttributesReadPhysicalPK:
                            case enExecuteTagType.AttributesReadPhysical :
                                BindAttributeListEx(e, t);
                                break;

                            // The WriteUserOption tag has no case here, so its reply is dropped
                            // without further action.
                            case enExecuteTagType.DataPreView:
                                if (e.Status.Code != enErrorCode.OK)
                                {
                                    #region Error
                                    try
                                    {
                                        // If the grid still shows the one-row "Loading..." table
                                        // that tabBottomOutput_SelectedIndexChanged created, the
                                        // error text replaces that cell and the row is stretched
                                        // to the grid height. The error then appears inside the
                                        // Data tab instead of in a message box.
                                        if(FDataView.DataSource is DataView)
                                        {
                                            DataTable tb = (FDataView.DataSource as DataView).Table;
                                            if (tb != null && tb.Rows.Count == 1)
                                            {
                                                tb.Rows[0][0] = e.Status.ErrorMessage;
                                                FDataView.Rows[0].Height = FDataView.Height;
                                                return;
                                            }
                                        }   

                                    }
                                    catch (Exception ex)
                                    {
                                        LogManager.WriteError("DataView Binding Error!!" , ex);
                                    }

                                    // Reached when the grid held something other than that
                                    // placeholder; the error is shown in a dialog instead.
                                    MessageBoxEx.ShowError(this, ResourceHelper.getString("MSG_SERVICE_CALL_FAIL", ""), e.Status.ErrorMessage);
                                    return;
                                    #endregion
                                }
                                else
                                {
                                    #region Dataview
                                    // Columns are cleared before rebinding, so that columns from
                                    // an earlier preview do not remain. A null DataTable leaves
                                    // the grid empty.
                                    FDataView.Columns.Clear();
                                    FDataView.DataSource = null;
                                    if (e.DataTable != null)
                                    {
                                        FDataView.DataSource = e.DataTable.DefaultView;
                                    }
                                    #endregion
                                }
                                break;

                            case enExecuteTagType.ReadUserOption:
                                BindReadUserOption(e);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception raised while binding is reported as a service-call failure
                        // together with the exception message.
                        MessageBoxEx.ShowError(this, ResourceHelper.getString("MSG_SERVICE_CALL_FAIL", ""), ex.Message);
                    }
                }
            }));
        }
 
        /// <summary>
        /// On a left double-click over a table, view or synonym node, adds that table to the
        /// diagram at a free point and switches to the Diagram tab.
        /// </summary>
        private void treeSchemaView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button != MouseButtons.Left)
                    return;

                TreeView tv = sender as TreeView;
                TreeViewHitTestInfo ht = tv.HitTest(e.X, e.Y);

                if (ht.Node == null)
                    return;

                SchemaNode node = ht.Node as SchemaNode;
                if (node != null)
                {
                    switch (node.Category)
                    {
                        case enNodeType.Table:
                        case enNodeType.View:
                        case enNodeType.Synonym:
                            {
                                TableInfo t = node.TableInfo;

                                if (t!=null)
                                {
                                    // Only a node whose columns have already been bound
                                    // (Refreshed, with at least one field) is added; a table that
                                    // has not been loaded is ignored.
                                    if (node.Refreshed && t.Fields.Count > 0)
                                    {
                                        // The magnification is forced to 100 while the table is
                                        // placed, so that getAddPoint compares positions at 1:1
                                        // scale and AddTable receives an unscaled point. The
                                        // user's zoom is restored afterwards.
                                        Point pt = mDiagramControl.GetStartingPoint();
                                        SizeF magnification = mDiagramControl.Magnification;
                                        
                                        mDiagramControl.Magnification = new SizeF(100, 100);
                                        getAddPoint(ref pt);

                                        mDiagramControl.AddTable(t, pt);
                                        
                                        mDiagramControl.Magnification = magnification;

                                        // Brings the Diagram tab forward so that the newly added
                                        // table is visible.
                                        if (tabTopBuilder.SelectedIndex != 0)
                                        {
                                            tabTopBuilder.SelectedIndex = 0;
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteError("UIMain.treeSchemaView_MouseDoubleClick" , ex);
            }
        }

        /// <summary>
        /// Moves addPoint diagonally in 10-pixel steps (the value of IMG_FOLDER_OPEN) until it
        /// matches no table already in the document. For each table, the compared point is the
        /// top-left of its rectangle plus the scroll position plus 16, scaled by the magnification
        /// percentage. With Left 24, Top 40, no scrolling and 100%, that point is (40,56); a
        /// requested (40,56) becomes (50,66), and the recursive call checks every table again. The
        /// method returns true on every path; callers only use the ref value.
        /// </summary>
        bool getAddPoint(ref Point addPoint)
        {
            foreach (var v in mDiagramControl.Document.Tables)
            {
                // AutoScrollPosition is negative once the canvas has been scrolled, so adding it
                // converts the shape's position into visible coordinates.
                Point pt = Point.Round(new PointF
                    (((v.Shape.Rectangle.Left + mDiagramControl.AutoScrollPosition.X + 16) * mDiagramControl.Magnification.Width / 100),
                    ((v.Shape.Rectangle.Top + mDiagramControl.AutoScrollPosition.Y + 16) * mDiagramControl.Magnification.Height / 100)));

                if (addPoint == pt)
                {
                    addPoint = Point.Round(new PointF(pt.X + IMG_FOLDER_OPEN, pt.Y + IMG_FOLDER_OPEN));
                    if (getAddPoint(ref addPoint))
                        return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Starts a drag when the mouse moves with the left button held over the label of a table,
        /// view or synonym node. The dragged data is the node's TableInfo.
        /// </summary>
        private void treeSchemaView_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            TreeView tv = sender as TreeView;
            TreeViewHitTestInfo ht = tv.HitTest(e.X, e.Y);

            if (ht.Node == null)
                return;

            SchemaNode node = ht.Node as SchemaNode;
            if (node != null)
            {
                switch (node.Category)
                {
                    case enNodeType.Table:
                    case enNodeType.View:
                    case enNodeType.Synonym:
                        {
                            TableInfo t = node.TableInfo;

                            if (t!=null)
                            {
                                switch (ht.Location)
                                {
                                    case TreeViewHitTestLocations.Label:
                                    case TreeViewHitTestLocations.RightOfLabel:
                                        // Expanding and collapsing at once raises BeforeExpand,
                                        // which sends the column request for a table that has not
                                        // been loaded. The reply arrives asynchronously, so the
                                        // TableInfo being dragged may not have its fields yet.
                                        if (!node.Refreshed)
                                        {
                                            node.Expand();
                                            node.Collapse();
                                        }
                                        // DoDragDrop does not return until the drag finishes, and
                                        // it offers every drop effect to the target.
                                        tv.DoDragDrop(t, DragDropEffects.All);
                                        break;
                                }
                            }
                        }
                        break;
                }
            }
        }
               
        /// <summary>
        /// Rebuilds the full schema tree: one database root named by DBMSNAME, then for each schema
        /// row a schema node holding Tables, Views and Synonyms folders, each with a Loading
        /// placeholder.
        /// </summary>
        void BindSchemaList(DataTable table)
        {
            try
            {
                treeSchemaView.BeginUpdate();
                // The tree is cleared before the null check, so a null table leaves an empty tree.
                treeSchemaView.Nodes.Clear();

                if (table == null)
                    return;

                SchemaNode dbNode = new SchemaNode(enNodeType.DataBase, ConnectionSetting.DBMSNAME , null);
                treeSchemaView.Nodes.Add(dbNode);

                SchemaNode n1, n2;

                foreach (DataRowView r in table.DefaultView)
                {
                    n1 = new SchemaNode(enNodeType.Schema, Convert.ToString(r["SCHEMA_NAME"]), r.Row);
                    dbNode.Nodes.Add(n1);

                    // Each folder keeps the schema row, because treeSchemaView_BeforeExpand reads
                    // SCHEMA_NAME (and ENTITY_SOURCE and CODE) from the folder node when it
                    // requests that folder's tables.
                    n2 = new SchemaNode(enNodeType.Folder, "Tables" , r.Row , enFolderNodeType.Tables);
                    n1.Nodes.Add(n2);
                    n2.Nodes.Add(new SchemaNode(enNodeType.Loading, ResourceHelper.getString("LOADING_TITLE", "Loading...")));

                    n2 = new SchemaNode(enNodeType.Folder, "Views" , r.Row , enFolderNodeType.Views);
                    n1.Nodes.Add(n2);
                    n2.Nodes.Add(new SchemaNode(enNodeType.Loading, ResourceHelper.getString("LOADING_TITLE", "Loading...")));

                    n2 = new SchemaNode(enNodeType.Folder, "Synonyms" , r.Row , enFolderNodeType.Synonyms);
                    n1.Nodes.Add(n2);
                    n2.Nodes.Add(new SchemaNode(enNodeType.Loading, ResourceHelper.getString("LOADING_TITLE", "Loading...")));
                }

                // Only the root is expanded; schemas and folders load their contents when the user
                // opens them.
                dbNode.Expand();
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
        /// Replaces a folder's Loading placeholder with one node per table, view or synonym in the
        /// reply. Each new node gets its own placeholder, so that its columns load on expand.
        /// </summary>
        void BindTableList(RequestArgs reqeust, CoreExecuteTagInfo info)
        {
            try
            {
                // On failure the placeholder is removed and the folder stays empty. Because
                // Refreshed was set when the request was sent, expanding the folder again sends no
                // new request.
                if (reqeust.Status.Code != enErrorCode.OK)
                {
                    MessageBoxEx.ShowError(this, ResourceHelper.getString("MSG_SERVICE_CALL_FAIL", ""), reqeust.Status.ErrorMessage);
                    info.Node.Nodes.Clear();
                    return;
                }

                DataTable tb = reqeust.DataTable;

                if (tb == null)
                    return;

                treeSchemaView.BeginUpdate();

                enMetaType tableType = enMetaType.Table;
                SchemaNode parentNode = info.Node;
                SchemaNode n1 = null;

                parentNode.Nodes.Clear();

                string ownerName = "", tableName = "", tableDesc = "", TableTypeText = "";

                foreach (DataRowView r in tb.DefaultView)
                {
                    // For the non-repository method, TABLE_TYPE is text: TABLE, VIEW or SYNONYM,
                    // where a synonym owned by PUBLIC becomes Synonym_Public. Any other text keeps
                    // the type of the previous row, or Table on the first row.
                    if (QueryBuilderControl.ConnectionSetting.SchemaServiceType == enSchemaMethod.CUBRID)
                    {
                        TableTypeText = Convert.ToString(r["TABLE_TYPE"]).ToUpper();
                        ownerName = Convert.ToString(r["OWNER"]).ToUpper().Trim();

                        switch (TableTypeText)
                        {
                            case "TABLE": tableType = enMetaType.Table; break;
                            case "VIEW": tableType = enMetaType.View; break;
                            case "SYNONYM":
                                tableType = "PUBLIC".Equals(ownerName)? enMetaType.Synonym_Public :enMetaType.Synonym;
                                break;
                        }
                    }
                    else
                    {
                        // For repository methods, TABLE_TYPE is the numeric value of enMetaType.
                        tableType = (enMetaType)Convert.ToInt32(r["TABLE_TYPE"]);
                    }

                    tableName = Convert.ToString(r["TABLE_NAME"]).Trim();
                    tableDesc = Convert.ToString(r["TABLE_DESC"]).Trim();

                    // A description is appended to the display name, e.g. TABLE_NAME "EMP" with
                    // TABLE_DESC "Employees" shows as "EMP (Employees)".
                    if (!string.IsNullOrEmpty(tableDesc))
                    {
                        tableName += string.Format(" ({0})" , tableDesc);
                    }

                    // View_Ex and Table_Ex share the node kinds of View and Table, and any unknown
                    // type falls to the Table branch. UpdateTableInfo is called on each new node
                    // now and again once its columns have been bound.
                    switch (tableType)
                    {
                        case enMetaType.View:
                        case enMetaType.View_Ex:
                            n1 = new SchemaNode(enNodeType.View, tableName, r.Row);
                            n1.UpdateTableInfo();
                            parentNode.Nodes.Add(n1);
                            n1.Nodes.Add(new SchemaNode(enNodeType.Loading, ResourceHelper.getString("LOADING_TITLE", "Loading...")));
                            break;
                            
                        case enMetaType.Synonym:
                        case enMetaType.Synonym_Public:
                            n1 = new SchemaNode(enNodeType.Synonym, tableName, r.Row);
                            n1.UpdateTableInfo();
                            parentNode.Nodes.Add(n1);
                            n1.Nodes.Add(new SchemaNode(enNodeType.Loading, ResourceHelper.getString("LOADING_TITLE", "Loading...")));
                            break;

                        case enMetaType.Table:
                        case enMetaType.Table_Ex:
                        default:

                            n1 = new SchemaNode(enNodeType.Table, tableName, r.Row);
                            n1.UpdateTableInfo();
                            parentNode.Nodes.Add(n1);
                            n1.Nodes.Add(new SchemaNode(enNodeType.Loading, ResourceHelper.getString("LOADING_TITLE", "Loading...")));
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
        /// Sends the lazy-load request for a folder's tables or a table's columns the first time
        /// the node is expanded. The reply is bound under the same node, which the tag carries.
        /// </summary>
        void treeSchemaView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                CoreExecuteTagInfo tagInfo = null;
                SchemaNode node = e.Node as SchemaNode;

                if (node == null)
                    return;

                // Refreshed marks nodes whose request has already been sent (or that need none),
                // so each node is requested only once.
                if (node.Refreshed)
                    return;

                switch (node.Category)
                {
                    case enNodeType.Folder:
                        string schemaName = node.getString("SCHEMA_NAME");
                        string tableType = "TABLE";

                        // The folder kind becomes the type text sent to the service; it defaults
                        // to TABLE.
                        switch (node.FoldeType)
                        {
                            case enFolderNodeType.Tables   : tableType = "TABLE"; break;
                            case enFolderNodeType.Views    : tableType = "VIEW"; break;
                            case enFolderNodeType.Synonyms: tableType = "SYNONYM"; break;
                        }

                        tagInfo = new CoreExecuteTagInfo(enExecuteTagType.TablesRead, node);
                        switch (QueryBuilderControl.ConnectionSetting.SchemaServiceType)
                        {
                            case enSchemaMethod.CUBRID:
                                ShowProgressBar();
                                mConnection.ExecuteService("S010", tagInfo,
                                    ConnectionSetting.DBType, ConnectionSetting.DBMSCODE, schemaName, schemaName, tableType, "", "", "", "", "");
                                // Refreshed is set as soon as the request is sent, so expanding
                                // again before the reply arrives sends nothing.
                                node.Refreshed = true;
                                break;
                            case enSchemaMethod.Repository :
                            case enSchemaMethod.RepositoryPhysical :
                                ShowProgressBar();
                                mConnection.ExecuteService("S041", tagInfo,
                                    ConnectionSetting.RepositoryProperty.DBType, ConnectionSetting.DBMSCODE, schemaName
                                    , node.getString("ENTITY_SOURCE")
                                    , tableType
                                    , node.getString("CODE"),
                                    ConnectionSetting.DBMSSID , ConnectionSetting.OrgCode, "", "");
                                node.Refreshed = true;
                                break;
                        }
                        break;

                    case enNodeType.Table:
                    case enNodeType.View:
                    case enNodeType.Synonym:
                        switch (QueryBuilderControl.ConnectionSetting.SchemaServiceType)
                        {
                            case enSchemaMethod.CUBRID:
                            // The non-repository and physical-repository methods read columns and
                            // primary keys with two separate requests, which are tagged
                            // differently; both replies are merged by BindAttributeListEx.
                            case enSchemaMethod.RepositoryPhysical :
                                {
                                    ShowProgressBar();
                                    tagInfo = new CoreExecuteTagInfo(enExecuteTagType.AttributesReadPhysical, node);
                                    mConnection.ExecuteService("S020", tagInfo,
                                        ConnectionSetting.DBType, ConnectionSetting.DBMSCODE, 
                                        node.SchemaName, node.SchemaName, node.TableName, "", "", "", "", "");

                                    // The "P" argument goes with the primary-key request; its tag,
                                    // AttributesReadPhysicalPK, tells BindAttributeListEx which
                                    // list it received.
                                    tagInfo = new CoreExecuteTagInfo(enExecuteTagType.AttributesReadPhysicalPK, node);
                                    mConnection.ExecuteService("S022", tagInfo,
                                        ConnectionSetting.DBType, ConnectionSetting.DBMSCODE,
                                        node.SchemaName, node.SchemaName, node.TableName, "P", "", "", "", "");

                                    node.Refreshed = true;
                                }
                                break;

                            case enSchemaMethod.Repository:
                                {
                                    ShowProgressBar();
                                    tagInfo = new CoreExecuteTagInfo(enExecuteTagType.AttributesRead, node);
                                    // The plain repository method gets columns with their key
                                    // flags in a single reply, which BindAttributeList reads
                                    // through ATTR_KEY_YESNO and ATTR_KEY_SEQ.
                                    mConnection.ExecuteService("S043", tagInfo,
                                        ConnectionSetting.RepositoryProperty.DBType, ConnectionSetting.DBMSCODE, node.getMetaEntityCode(ConnectionSetting),
                                        ConnectionSetting.OrgCode, "", "", "", "", "", "");
                                    node.Refreshed = true;
                                }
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
        /// Both trees share this handler; only folder nodes change icon, and the other node kinds
        /// keep theirs.
        /// </summary>
        void treeSchemaView_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            try
            {
                SchemaNode node = e.Node as SchemaNode;

                if (node == null)
                    return;

                if (node.Category == enNodeType.Folder)
                {
                    // The selected image is set too, so that the icon does not change when the
                    // folder is selected.
                    node.SelectedImageIndex = node.ImageIndex = IMG_FOLDER_CLOSE;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteError("UIMain.treeSchemaView_AfterCollapse" , ex);
            }
        }

        void treeSchemaView_AfterExpand(object sender, TreeViewEventArgs e)
        {
            try
            {
                SchemaNode node = e.Node as SchemaNode;

                if (node == null)
                    return;

                if (node.Category == enNodeType.Folder)
                {
                    node.SelectedImageIndex = node.ImageIndex = IMG_FOLDER_OPEN;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteError("UIMain.treeSchemaView_AfterExpand", ex);
            }
        }

        /// <summary>
        /// With a non-empty trimmed keyword, shows the search tree with a Loading node and requests
        /// the matching tables; with an empty keyword, just switches back to the full tree.
        /// </summary>
        void Filter()
        {
            try
            {
                if (!string.IsNullOrEmpty(txtKeyword.Text.Trim()))
                {
                    // Both trees fill the same panel, so the search results are shown by toggling
                    // which tree is visible.
                    treeSchemaSearchView.Visible = true;
                    treeSchemaView.Visible = false;

                    treeSchemaSearchView.Nodes.Clear();
                    treeSchemaSearchView.Nodes.Add(new SchemaNode(enNodeType.Loading, ResourceHelper.getString("LOADING_TITLE", "Loading...")));

                    CoreExecuteTagInfo tagInfo = new CoreExecuteTagInfo(enExecuteTagType.FilterTables);
                    
                    switch (QueryBuilderControl.ConnectionSetting.SchemaServiceType)
                    {
                        case enSchemaMethod.CUBRID:
                            // The "%" arguments match any schema, owner and table; only the
                            // keyword narrows the result.
                            mConnection.ExecuteService("S030", tagInfo,
                                ConnectionSetting.DBType, ConnectionSetting.DBMSCODE, "%", "%", "%", txtKeyword.Text.Trim(),"","","","");
                            break;
                        case enSchemaMethod.Repository :
                        case enSchemaMethod.RepositoryPhysical :
                            mConnection.ExecuteService("S042", tagInfo,
                                ConnectionSetting.RepositoryProperty.DBType, ConnectionSetting.DBMSCODE, "", "", "", txtKeyword.Text.Trim(), ConnectionSetting.OrgCode , "",
                                "","");
                            break;
                    }
                }
                else
                {
                    // The earlier search results are kept in the hidden tree; they are not
                    // cleared.
                    treeSchemaSearchView.Visible = false;
                    treeSchemaView.Visible = true;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteError("UIMain.Filter", ex);
            }
        }

        /// <summary>
        /// Rebuilds the search tree from the filter reply, grouping the rows into schema and folder
        /// nodes that are created on demand. The whole result is then shown expanded.
        /// </summary>
        void BindFilterList(RequestArgs reqeust)
        {
            try
            {
                if (reqeust.Status.Code != enErrorCode.OK)
                {
                    MessageBoxEx.ShowError(this, ResourceHelper.getString("MSG_SERVICE_CALL_FAIL", ""), reqeust.Status.ErrorMessage);
                    return;
                }

                List<SchemaNode> lst = new List<SchemaNode>();
                DataTable tb = reqeust.DataTable;

                treeSchemaSearchView.BeginUpdate();
                treeSchemaSearchView.Nodes.Clear();

                if (tb == null)
                    return;

                SchemaNode dbNode = new SchemaNode(enNodeType.DataBase, ConnectionSetting.DBMSNAME, null);
                treeSchemaSearchView.Nodes.Add(dbNode);
                lst.Add(dbNode);

                // Maps schema names to the schema node made for them, so that rows for A.T1, B.T2
                // and A.V1 give two schema nodes, with A holding a Tables folder and a Views
                // folder.
                Dictionary<string, SchemaNode> dics = new Dictionary<string, SchemaNode>();
                enMetaType tableType = enMetaType.Table;

                string schemaName = "";
                string tableCategory = "";
                string tableName = "";
                string tableDesc = "";
                string tableType2 = "";
                string ownerName = "";
                SchemaNode schemaNode, folderNode, n1;

                foreach (DataRowView r in tb.DefaultView)
                {
                    schemaName = Convert.ToString(r["SCHEMA_NAME"]).Trim();

                    if (dics.ContainsKey(schemaName))
                    {
                        schemaNode = dics[schemaName];
                    }
                    else
                    {
                        schemaNode = new SchemaNode(enNodeType.Schema, schemaName, r.Row);
                        dbNode.Nodes.Add(schemaNode);
                        dics.Add(schemaName, schemaNode);
                        lst.Add(schemaNode);
                    }

                    // The same type mapping as BindTableList: text for the non-repository method,
                    // numeric enMetaType otherwise, with an unknown text keeping the previous
                    // row's type.
                    if (QueryBuilderControl.ConnectionSetting.SchemaServiceType == enSchemaMethod.CUBRID)
                    {

                        tableType2 = Convert.ToString(r["TABLE_TYPE"]).ToUpper();
                        ownerName = Convert.ToString(r["OWNER"]).ToUpper().Trim();

                        switch (tableType2)
                        {
                            case "TABLE": tableType = enMetaType.Table; break;
                            case "VIEW": tableType = enMetaType.View; break;
                            case "SYNONYM":
                                tableType = "PUBLIC".Equals(ownerName)?enMetaType.Synonym_Public : enMetaType.Synonym;
                                break;
                        }
                    }
                    else
                    {
                        tableType = (enMetaType)Convert.ToInt32(r["TABLE_TYPE"]);
                    }

                    tableName = Convert.ToString(r["TABLE_NAME"]).Trim();
                    tableDesc = Convert.ToString(r["TABLE_DESC"]).Trim();

                    if (!string.IsNullOrEmpty(tableDesc))
                    {
                        tableName += string.Format(" ({0})", tableDesc);
                    }

                    folderNode = null;

                    switch (tableType)
                    {
                        case enMetaType.View :
                        case enMetaType.View_Ex :

                            // The folder for this kind is reused if the schema already has one. A
                            // new folder is marked Refreshed, so that expanding it shows only the
                            // matched tables and does not request the full folder.
                            foreach (var item in schemaNode.Nodes)
                            {
                                n1 = item as SchemaNode;

                                if (n1.Category == enNodeType.Folder && n1.FoldeType == enFolderNodeType.Views)
                                {
                                    folderNode = n1;
                                    break;
                                }
                            }

                            if (folderNode == null)
                            {
                                folderNode = new SchemaNode(enNodeType.Folder, "Views", r.Row, enFolderNodeType.Views);
                                folderNode.Refreshed = true;
                                schemaNode.Nodes.Add(folderNode);
                                lst.Add(folderNode);
                            }

                            // Table, view and synonym nodes are not marked Refreshed, so expanding
                            // one loads its columns through the normal BeforeExpand path.
                            n1 = new SchemaNode(enNodeType.View, tableName, r.Row);
                            n1.UpdateTableInfo();                            
                            folderNode.Nodes.Add(n1);
                            n1.Nodes.Add(new SchemaNode(enNodeType.Loading, ResourceHelper.getString("LOADING_TITLE", "Loading...")));

                            break;
                            
                        case enMetaType.Synonym :
                        case enMetaType.Synonym_Public :

                            foreach (var item in schemaNode.Nodes)
                            {
                                n1 = item as SchemaNode;

                                if (n1.Category == enNodeType.Folder && n1.FoldeType == enFolderNodeType.Synonyms)
                                {
                                    folderNode = n1;
                                    break;
                                }
                            }

                            if (folderNode == null)
                            {
                                folderNode = new SchemaNode(enNodeType.Folder, "Synonyms", r.Row, enFolderNodeType.Synonyms);
                                folderNode.Refreshed = true;
                                schemaNode.Nodes.Add(folderNode);
                                lst.Add(folderNode);
                            }

                            n1 = new SchemaNode(enNodeType.Synonym, tableName, r.Row);
                            n1.UpdateTableInfo();
                            folderNode.Nodes.Add(n1);
                            n1.Nodes.Add(new SchemaNode(enNodeType.Loading, ResourceHelper.getString("LOADING_TITLE", "Loading...")));

                            break;

                        case enMetaType.Table:
                        case enMetaType.Table_Ex:
                        default:

                            foreach (var item in schemaNode.Nodes)
                            {
                                n1 = item as SchemaNode;

                                if (n1.Category == enNodeType.Folder && n1.FoldeType == enFolderNodeType.Tables)
                                {
                                    folderNode = n1;
                                    break;
                                }
                            }

                            if (folderNode == null)
                            {
                                folderNode = new SchemaNode(enNodeType.Folder, "Tables", r.Row, enFolderNodeType.Tables);
                                folderNode.Refreshed = true;
                                schemaNode.Nodes.Add(folderNode);
                                lst.Add(folderNode);
                            }

                            n1 = new SchemaNode(enNodeType.Table, tableName, r.Row);
                            n1.UpdateTableInfo();
                            folderNode.Nodes.Add(n1);
                            n1.Nodes.Add(new SchemaNode(enNodeType.Loading, ResourceHelper.getString("LOADING_TITLE", "Loading...")));
                            
                            break;
                    }
                }

                // The list holds the root, schema and folder nodes only; marking them Refreshed
                // and expanding them opens the whole result. Expanding also raises AfterExpand,
                // which sets the open-folder icon.
                foreach (var item in lst)
                {
                    SchemaNode sc = item as SchemaNode;
                    sc.Refreshed = true;
                    sc.Expand();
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
        /// Binds the column reply for the plain repository method as child nodes of the table node,
        /// and then rebuilds the node's TableInfo.
        /// </summary>
        void BindAttributeList(RequestArgs reqeust, CoreExecuteTagInfo info)
        {
            try
            {
                if (reqeust.Status.Code != enErrorCode.OK)
                {
                    MessageBoxEx.ShowError(this, ResourceHelper.getString("MSG_SERVICE_CALL_FAIL", ""), reqeust.Status.ErrorMessage);
                    info.Node.Nodes.Clear();
                    return;
                }

                SchemaNode node = info.Node;
                // Removes the Loading placeholder before adding the columns; a null table leaves
                // the node with no children.
                node.Nodes.Clear();

                DataTable tb = reqeust.DataTable;

                if (tb == null)
                    return;

                node.TreeView.BeginUpdate();

                enNodeType noteType = enNodeType.Dimension;
                string dataType = "";
                string columnName = "";
                string columnDesc = "";
                int pk = 0;

                enDataType t;

                foreach (DataRowView r in tb.DefaultView)
                {
                    dataType = Convert.ToString(r["DATA_TYPE"]).ToUpper();
                    columnName = Convert.ToString(r["COLUMN_NAME"]).Trim();
                    t = TableFieldInfo.getDataType(dataType);

                    // The category depends on the data type: Numeric becomes Measure, DateTiem
                    // becomes Period and everything else becomes Dimension, which selects the
                    // node's icon type.
                    if (t == enDataType.Numeric)
                        noteType = enNodeType.Measure;
                    else if (t == enDataType.DateTiem)
                        noteType = enNodeType.Period;
                    else
                        noteType = enNodeType.Dimension;

                    // -1 means the column is not a key. A key column carries its ATTR_KEY_SEQ
                    // position instead.
                    pk = -1;

                    // A DBNull flag passes the null check, but its ToString is empty, so the
                    // column stays -1.
                    if (r["ATTR_KEY_YESNO"] != null)
                    {
                        if ("Y".Equals(r["ATTR_KEY_YESNO"].ToString().Trim().ToUpper()))
                        {
                            pk = Convert.ToInt32(r["ATTR_KEY_SEQ"]);
                        }
                    }

                    columnDesc = Convert.ToString(r["COLUMN_DESC"]).Trim();

                    if (!string.IsNullOrEmpty(columnDesc))
                    {
                        // The description is appended only after the key lookup; the display name
                        // becomes "NAME (desc)".
                        columnName += string.Format(" ({0})", columnDesc);
                    }

                    node.Nodes.Add(new SchemaNode(noteType, columnName, r.Row, pk));
                }

                node.UpdateTableInfo();
                // Marks the table's fields as bound, after UpdateTableInfo has rebuilt the
                // TableInfo with the new children.
                node.TableInfo.DragDropFieldBinded = true;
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
        /// Merges the two physical replies, the column list and the primary-key list, on the table
        /// node. The children are rebuilt only when SetColumnList reports that the node should
        /// refresh.
        /// </summary>
        void BindAttributeListEx(RequestArgs reqeust, CoreExecuteTagInfo info)
        {
            try
            {
                if (reqeust.Status.Code != enErrorCode.OK)
                {
                    MessageBoxEx.ShowError(this, ResourceHelper.getString("MSG_SERVICE_CALL_FAIL", ""), reqeust.Status.ErrorMessage);
                    info.Node.Nodes.Clear();
                    return;
                }

                DataTable tb = reqeust.DataTable;

                if (tb == null)
                    return;
                
                info.Node.TreeView.BeginUpdate();

                SchemaNode node = info.Node;

                bool isRefresh = false;

                // The tag type tells which list this reply holds; true as the second argument
                // stores it as the primary-key list.
                if (info.ExecuteTagType == enExecuteTagType.AttributesReadPhysicalPK)
                {
                    isRefresh = node.SetColumnList(tb , true);
                }
                else if (info.ExecuteTagType == enExecuteTagType.AttributesReadPhysical)
                {
                    isRefresh = node.SetColumnList(tb , false);
                }

                if (isRefresh)
                {
                    node.Nodes.Clear();
                    // The rows come from the node's stored column list, not from the reply that
                    // arrived last, so the rebuild is the same whichever reply completes it.
                    tb = node.ColumnList;

                    enNodeType noteType = enNodeType.Dimension;
                    string dataType = "";
                    string columnName = "";
                    string columnDesc = "";
                    int pk = 0;

                    enDataType t;
                    foreach (DataRowView r in tb.DefaultView)
                    {
                        dataType = Convert.ToString(r["DATA_TYPE"]).ToUpper();
                        columnName = Convert.ToString(r["COLUMN_NAME"]).Trim();
                        t = TableFieldInfo.getDataType(dataType);

                        if (t == enDataType.Numeric)
                            noteType = enNodeType.Measure;
                        else if (t == enDataType.DateTiem)
                            noteType = enNodeType.Period;
                        else
                            noteType = enNodeType.Dimension;

                        pk = -1;

                        // Key positions are matched on the trimmed column name before any
                        // description is appended: a column ID with a key row ID at POSITION 1
                        // gets pk 1, and a column without a match stays -1.
                        if (node.PKColumnList != null)
                        {
                            try
                            {
                                foreach (DataRowView pkR in node.PKColumnList.DefaultView)
                                {
                                    if (columnName.Equals(Convert.ToString(pkR["COLUMN_NAME"]).Trim()))
                                    {
                                        pk = Convert.ToInt32(pkR["POSITION"]);
                                        break;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }

                        columnDesc = Convert.ToString(r["COLUMN_DESC"]).Trim();

                        if (!string.IsNullOrEmpty(columnDesc))
                        {
                            columnName += string.Format(" ({0})", columnDesc);
                        }

                        node.Nodes.Add(new SchemaNode(noteType, columnName, r.Row, pk));
                    }

                    // Both stored lists are released once the children have been built from them.
                    node.ColumnList = null;
                    node.PKColumnList = null;

                    node.UpdateTableInfo();
                    node.TableInfo.DragDropFieldBinded = true;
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

        

        /// <summary>
        /// Creates the diagram control once, configures the canvas, hands it to the four settings
        /// tabs and subscribes to the events that keep the SQL preview current. Called from Load
        /// and NewFile.
        /// </summary>
        void initDiagramControl()
        {
            if (mDiagramControl != null)
                return;

            mDiagramControl = new DiagramControl();

            this.mDiagramControl.AllowDrop = true;
            this.mDiagramControl.AutoScroll = true;
            this.mDiagramControl.BackColor = System.Drawing.Color.White;
            this.mDiagramControl.BackgroundType = CanvasBackgroundTypes.Color;
            this.mDiagramControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mDiagramControl.Document = new DiagramDocument();
            this.mDiagramControl.EnableAddConnection = false;
            this.mDiagramControl.Location = new System.Drawing.Point(0, 0);
            this.mDiagramControl.Magnification = new System.Drawing.SizeF(100F, 100F);
            this.mDiagramControl.Name = "mDiagramControl";
            this.mDiagramControl.Origin = new System.Drawing.Point(0, 0);
            this.mDiagramControl.ShowPage = false;
            this.mDiagramControl.ShowRulers = false;
            this.mDiagramControl.Size = new System.Drawing.Size(10000, 10000);
            this.mDiagramControl.TabIndex = 0;

            this.mDiagramControl.VisibleWhereTab = true;
            this.mDiagramControl.LanguageID = ResourceHelper.getDiagramLanguageId();
            this.mDiagramControl.Version = "3.1";
            this.mDiagramControl.VisibleCalc = true;

            // All settings tabs work on this one control's Document; FOptionSetting also reads the
            // connection settings.
            FSortSetting.DiagramControl = mDiagramControl;
            FGroupBySetting.DiagramControl = mDiagramControl;
            FOptionSetting.DiagramControl = mDiagramControl;
            FOptionSetting.Setting = ConnectionSetting;
            FOutFields.DiagramControl = mDiagramControl;

            // The join, field, dialog and entry events all lead to fnShowResult; the
            // property-object event feeds the property grid.
            mDiagramControl.OnJoinProperty += new DiagramControl.EventJoinProperty(mDiagramControl_OnJoinProperty);
            mDiagramControl.OnFieldStateChange += new EventHandler<TableFieldInfoStatusChangeEventArgs>(mDiagramControl_OnFieldStateChange);
            mDiagramControl.OnDialogEventChange += new EventHandler<OnDialogEventChangeArgs>(mDiagramControl_OnDialogEventChange);
            mDiagramControl.OnDiagramEntryChanged += new EventHandler<DiagramEntryChangeEventArgs>(mDiagramControl_OnDiagramEntryChanged);
            mDiagramControl.OnPropertieObjectChange += new DiagramControl.EventPropertieObjectChange(mDiagramControl_OnPropertieObjectChange);
            // The canvas is placed in the panel on the Diagram tab; the property grid beside it
            // shows the object chosen in the diagram.
            pnlDiagram.Controls.Add(this.mDiagramControl);
            mDiagramControl.Dock = DockStyle.Fill;
            FSortSetting.OnChangeSetting += new EventHandler<EventArgs>(FSortSetting_OnChangeSetting);
            FGroupBySetting.OnChangeSetting += new EventHandler<EventArgs>(FGroupBySetting_OnChangeSetting);
            FOptionSetting.OnChangeSetting += new EventHandler<EventArgs>(FOptionSetting_OnChangeSetting);
            FOutFields.OnChangeSetting += new EventHandler<EventArgs>(FOutFields_OnChangeSetting);
        }

        /// <summary>
        /// When table shapes are removed, takes their unchecked fields out of the group and sort
        /// lists, then refreshes the SQL. Additions only refresh. Errors are ignored.
        /// </summary>
        void mDiagramControl_OnDiagramEntryChanged(object sender, DiagramEntryChangeEventArgs e)
        {
            try
            {
                if (e.IsRemoved)
                {
                    if (e.Entries != null)
                    {
                        TableShape tb;

                        for (int i = 0; i < e.Entries.Length; i++)
                        {                            
                            if ((e.Entries[i] as TableShape) != null)
                            {
                                tb = (e.Entries[i] as TableShape);

                                if (tb != null && tb.Info != null)
                                {   
                                    foreach (TableFieldInfo f in tb.Info.Fields)
                                    {
                                        if (!f.Checked)
                                        {
                                            if (mDiagramControl.Document.GroupColumns.Contains(f))
                                            {
                                                mDiagramControl.Document.GroupColumns.Remove(f);
                                            }
                                            
                                            if (mDiagramControl.Document.SortColumns.Contains(f))
                                            {
                                                mDiagramControl.Document.SortColumns.Remove(f);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                fnShowResult();
            }
            catch (Exception)
            {
              
            }
        }

        void mDiagramControl_OnPropertieObjectChange(object sender, object selectedObject)
        {
            propertyGrid1.SelectedObject = selectedObject;
        }

        /// <summary>
        /// After a Selection-tab change, refreshes the SQL and resets mFieldSelectCount to the
        /// highest SelectOutOrder among checked fields. With checked fields at orders 1 and 3 it
        /// becomes 3, so the next field checked gets 4.
        /// </summary>
        void FOutFields_OnChangeSetting(object sender, System.EventArgs e)
        {
            fnShowResult();
            mFieldSelectCount = 0;
            foreach (TableInfo t in mDiagramControl.Document.Tables)
            {
                foreach (TableFieldInfo v in t.Fields)
                {
                    if (v.Checked)
                    {
                        mFieldSelectCount = Math.Max(v.SelectOutOrder, mFieldSelectCount);
                    }
                }
            }
        }
        
        void mDiagramControl_OnDialogEventChange(object sender, OnDialogEventChangeArgs e)
        {
            fnShowResult();
        }

        /// <summary>
        /// Takes the current options from the Option tab and flags a save when their serialized
        /// form differs from the last one written. tabTopBuilder_SelectedIndexChanged performs the
        /// save.
        /// </summary>
        void FOptionSetting_OnChangeSetting(object sender, System.EventArgs e)
        {
            mUserOption = FOptionSetting.GetUserQueryOption();
            if (mUserOption.getValueString() != mBeforeOptions)
            {
                mNeedUserOptionSave = true;
            }

            fnShowResult();
        }

        void FGroupBySetting_OnChangeSetting(object sender, System.EventArgs e)
        {
            // Grouping changes also read the options from FOptionSetting, because the save flag
            // compares that tab's serialized options.
            mUserOption = FOptionSetting.GetUserQueryOption();
            if (mUserOption.getValueString() != mBeforeOptions)
            {
                mNeedUserOptionSave = true;
            }

            fnShowResult();
        }

        void FSortSetting_OnChangeSetting(object sender, System.EventArgs e)
        {
            fnShowResult();
        }

        /// <summary>
        /// A newly checked field gets the next output order, e.g. 5 when the counter is 4. An
        /// unchecked field is removed from the group and sort lists so that the SQL no longer
        /// refers to it.
        /// </summary>
        void mDiagramControl_OnFieldStateChange(object sender, TableFieldInfoStatusChangeEventArgs e)
        {
            try
            {
                foreach (TableFieldInfo f in e.TableFields)
                {
                    if (f.Checked)
                    {
                        f.SelectOutOrder = ++mFieldSelectCount;
                    }
                    else
                    {
                        if (mDiagramControl.Document.GroupColumns.Contains(f))
                        {
                            mDiagramControl.Document.GroupColumns.Remove(f);
                        }

                        if (mDiagramControl.Document.SortColumns.Contains(f))
                        {
                            mDiagramControl.Document.SortColumns.Remove(f);
                        }
                    }
                }
                fnShowResult();
            }
            catch (Exception)
            {
            }
        }

        void mDiagramControl_OnJoinProperty(object sender, object selectedObject)
        {
            fnShowResult();
        }

        void ShowProgressBar()
        {
        }

        void HideProgressBar()
        {
        }

        /// <summary>
        /// Refreshes the entered tab from the shared document. Entering Diagram, Selection or
        /// Sorting also writes pending user options; Grouping and Option do not.
        /// </summary>
        void tabTopBuilder_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (tabTopBuilder.SelectedIndex)
            {
                case 0:
                    if (mNeedUserOptionSave)
                        writeUserOption();
                    break;
                case 1:
                    FOutFields.ReadDocument();
                    if (mNeedUserOptionSave)
                        writeUserOption();
                    break;

                case 2:
                    FSortSetting.ReadDocument();
                    if (mNeedUserOptionSave)
                        writeUserOption();
                    break;

                case 3:
                    FGroupBySetting.ReadDocument();
                    break;

                case 4:
                    FOptionSetting.ReadDocument();
                    break;
            }
        }

        /// <summary>
        /// On the Data tab, runs the current SQL and shows its rows. Leaving the Data tab cancels
        /// any query still running.
        /// </summary>
        private void tabBottomOutput_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (tabBottomOutput.SelectedIndex == 1)
                {
                    if (mConnection != null)
                    {
                        // An empty string from getQuery (nothing to build, or a build error) runs
                        // nothing and leaves the grid as it was.
                        string sql = getQuery();
                        if (!string.IsNullOrEmpty(sql))
                        {
                            FDataView.Columns.Clear();
                            FDataView.DataSource = null;
                            // The one-row, one-column placeholder is what the DataPreView error
                            // path looks for, so that it can write the error in its place.
                            DataTable tb = new DataTable();

                            tb.Columns.Add("DATA", typeof(string));
                            tb.Rows.Add(ResourceHelper.getString("LOADING_TITLE" , "Loading..."));
                            FDataView.DataSource = tb.DefaultView;
                            FDataView.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                            FDataView.Columns[0].HeaderText = "";

                            // Any earlier request is cancelled before the new one is sent. The
                            // query is limited to ConnectionSetting.MAX_RECORD rows.
                            mConnection.Cancel();
                            mConnection.Execute(ConnectionSetting.DBMSCODE, sql, new CoreExecuteTagInfo(enExecuteTagType.DataPreView),
                                 ConnectionSetting.MAX_RECORD, enCacheOption.None, enDBType.Oracle);
                        }
                    }
                }
                else
                {
                    if (mConnection != null)
                    {
                        mConnection.Cancel();
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Regenerates the SQL preview and brings the SQL tab forward. If the Data tab was
        /// selected, switching away raises tabBottomOutput_SelectedIndexChanged, which cancels a
        /// running preview.
        /// </summary>
        void fnShowResult()
        {
            try
            {
                tabBottomOutput.SelectedIndex = 0;
                FQueryPreview.SQL = getQuery();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds SQL from the diagram document using the helper chosen for
        /// ConnectionSetting.DBType; any exception yields an empty string.
        /// </summary>
        public string getQuery()
        {
            try
            {
                QueryHelper help = QueryHelperFactory.getQueryHelper(ConnectionSetting.DBType);
                help.Document = mDiagramControl.Document;
                return help.BuildQuery();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Needs the diagram control, so it must be called after Load or NewFile.
        /// </summary>
        public string getDiagramXML()
        {
            return mDiagramControl.Document.GetXmlString();
        }

        /// <summary>
        /// Before Load, the XML is stored and opened by UIMain_Load; afterwards it is opened at
        /// once.
        /// </summary>
        public void setDiagramXML(string xml)
        {
            if (mDiagramControl == null)
            {
                mDiagramXML = xml;
                return;
            }

            mDiagramControl.OpenDocumentByXML(xml);
        }

        /// <summary>
        /// Saves the diagram as a .mqb file chosen by the user; errors are logged and shown.
        /// </summary>
        public void SaveAs()
        {
            try
            {
                System.Windows.Forms.SaveFileDialog sd = new SaveFileDialog();
                sd.RestoreDirectory = true;
                sd.Filter = "Query Builder File (*.mqb)|*.mqb";
                if (sd.ShowDialog() == DialogResult.OK)
                {
                    mDiagramControl.SaveAs(sd.FileName);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteError("UIMain.SaveAs", ex);
                MessageBoxEx.ShowError(this, ex.Message);

            }
        }

        /// <summary>
        /// Opens a .mqb or .mtd diagram and resets the view. The output-order counter is recomputed
        /// from the loaded fields, so newly checked fields continue after the highest stored order;
        /// errors are ignored.
        /// </summary>
        public void OpenFile()
        {
            try
            {
                System.Windows.Forms.OpenFileDialog od = new OpenFileDialog();
                od.RestoreDirectory = true;
                od.Filter = "Query Builder File|*.mqb;*.mtd";
                if (od.ShowDialog() == DialogResult.OK)
                {
                    mDiagramControl.Open(od.FileName);
                    
                    tabTopBuilder.SelectedIndex = 0;
                    tabBottomOutput.SelectedIndex = 0;

                    mFieldSelectCount = 0;
                    foreach (TableInfo t in mDiagramControl.Document.Tables)
                    {
                        foreach (TableFieldInfo v in t.Fields)
                        {
                            if (v.Checked)
                            {
                                mFieldSelectCount = Math.Max(v.SelectOutOrder, mFieldSelectCount);
                            }
                        }
                    }

                    // The loaded document may carry its own settings, so the user's saved options
                    // are applied to the Option tab again.
                    if (mUserOption != null)
                    {
                        FOptionSetting.SetUserQueryOption(mUserOption);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Starts an empty diagram (creating the control if needed), resets the output-order
        /// counter and tabs, and reapplies the user options.
        /// </summary>
        public void NewFile()
        {
            mFieldSelectCount = 0;

            initDiagramControl();
            mDiagramControl.NewDocument();

            tabTopBuilder.SelectedIndex = 0;
            tabBottomOutput.SelectedIndex = 0;

            if (mUserOption != null)
            {
                FOptionSetting.SetUserQueryOption(mUserOption);
            }
        }
        
        /// <summary>
        /// Queries the portal option table for this user's query-builder option row; the reply is
        /// handled by BindReadUserOption.
        /// </summary>
        private void readUserOption()
        {
            try
            {
                CoreExecuteTagInfo tagInfo = new CoreExecuteTagInfo(enExecuteTagType.ReadUserOption);
                // Single quotes in the user code are doubled so that the value stays inside the
                // SQL string literal: a'b is sent as 'a''b'.
                string sql =
                    " SELECT OP_VALUE "+
                    " FROM MTX_PORTAL_OPTION" +
                    " WHERE OP_CODE='QB_USER_OPTION'" +
                    string.Format(" AND CREATE_CODE = '{0}' ", ConnectionSetting.UserCode.Replace("'", "''"));

                mConnection.Execute("MTXRPTY", sql, tagInfo, 0, enCacheOption.None, enDBType.Oracle);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Takes the first column of the first row as the serialized options and applies it to the
        /// Option tab. A failed read, no rows or an empty value leave the current options
        /// unchanged.
        /// </summary>
        void BindReadUserOption(RequestArgs e)
        {
            try
            {
                if (e.Status.Code != enErrorCode.OK)                
                {
                    return;
                }

                string val = "";
                foreach(DataRowView r in e.DataTable.DefaultView)
                {
                    // A DBNull value gives an empty string through ToString, so it is treated like
                    // no value.
                    val = r[0] == null ? "" : r[0].ToString();
                    break;
                }

                if (!string.IsNullOrEmpty(val))
                {
                    mUserOption = new UserQueryOption(val);
                    FOptionSetting.SetUserQueryOption(mUserOption);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// mBeforeOptions is the serialized option string last written, used to detect changes;
        /// mNeedUserOptionSave marks a pending write; mFieldSelectCount is the highest output order
        /// handed out so far.
        /// </summary>
        private string mBeforeOptions = "";
        private bool mNeedUserOptionSave = false;
        private int mFieldSelectCount = 0;

        /// <summary>
        /// Replaces this user's stored option row with the current serialized options by sending a
        /// delete followed by an insert in one DML call.
        /// </summary>
        private void writeUserOption()
        {
            try
            {
                // The baseline and flag are updated before sending, so a write that fails is not
                // retried until the options change again.
                mBeforeOptions = mUserOption.getValueString();
                mNeedUserOptionSave = false;

                CoreExecuteTagInfo tagInfo = new CoreExecuteTagInfo(enExecuteTagType.WriteUserOption);

                StringBuilder sb = new StringBuilder(4000);

                sb.Append(" DELETE FROM MTX_PORTAL_OPTION  ");
                sb.Append(" WHERE OP_CODE='QB_USER_OPTION'  ");
                sb.AppendFormat("   AND CREATE_CODE = '{0}'<@r@> ", ConnectionSetting.UserCode.Replace("'", "''"));

                sb.Append(" INSERT INTO MTX_PORTAL_OPTION (OP_CODE,OP_DEFAULT_VALUE,OP_VALUE,CREATE_CODE) ");
                // Quotes are doubled in both values, and a null option string is stored as empty.
                sb.AppendFormat(" VALUES ('QB_USER_OPTION','QueryBuilder User Option', '{0}' ,'{1}') "
                    ,(mUserOption.getValueString() ?? "").Replace("'", "''")
                    ,ConnectionSetting.UserCode.Replace("'", "''"));

                mConnection.ExecuteDML("MTXRPTY" , sb.ToString(), tagInfo);
            }
            catch
            {

            }
        }
    }
}
