/*
 * Hosts a query-builder screen. A schema tree on the left feeds tables into a diagram control, and
 * tab pages edit selection, sorting, grouping and options, while the bottom tabs show the
 * generated SQL and a data preview. All database work goes through one DataSourceBase, and each
 * ExecuteCompleted answer carries a CoreExecuteTagInfo that is dispatched by tag type on the UI
 * thread. On load the control creates the diagram, opens the connection and asks for user options,
 * DBMS info and meta links; the meta-link answer then requests the schema list, so the tree is
 * always built with links already known. Tree nodes load lazily: mPendingNodes keeps one request
 * per node and replays a double-click or drag once the columns arrive, and every diagram or
 * settings change regenerates the SQL text through getQuery.
 */
#region using ...
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using QueryBuilder.Diagram.Info;
using QueryBuilder.Diagram.Core;
using System.Windows.Forms;
using System.IO;
using IXRIRIA.ZENRELIO.Core.Data;
using System.Text;
using IXRIRIA.ZENRELIO.Core;
#endregion

namespace QueryBuilderControl
{
	/// <summary>
	/// Construction only builds controls and wires events; connecting is deferred to the first
	/// Load, so the host can fill ConnectionSetting in between.
	/// </summary>
	public class UIMain : UserControl
	{
		/// <summary>
		/// Indices into imageList1, where 9 is folder.png and 10 is folder_open.png; the collapse
		/// and expand handlers swap folder nodes between them.
		/// </summary>
		private const int IMG_FOLDER_CLOSE = 9;
		private const int IMG_FOLDER_OPEN = 10;

		/// <summary>
		/// XML handed to setDiagramXML before the diagram control exists; UIMain_Load opens it once
		/// the control is created and then clears it.
		/// </summary>
		private string mDiagramXML = null;
		/// <summary>
		/// Created once by initDiagramControl, on Load or on NewFile, and null until then.
		/// </summary>
		private DiagramControl mDiagramControl = null;
		/// <summary>
		/// Path of the last file opened or saved; null or empty makes Save fall back to SaveAs.
		/// </summary>
		private string mLocalSaveFileName = null;
		/// <summary>
		/// Guards UIMain_Load so its setup runs only once even if Load fires again.
		/// </summary>
		private bool mLoaded = false;
		/// <summary>
		/// Single connection used for every request; Connect sets it only when ServiceURL is
		/// present, otherwise it stays null.
		/// </summary>
		private DataSourceBase mConnection = null;
        /// <summary>
        /// Highest SelectOutOrder among checked fields; OnFieldStateChange gives the next checked
        /// field this value plus one, and opening a file or editing the selection recomputes it.
        /// </summary>
        private int mFieldSelectCount = 0;

        private ConnectionSetting mConnectionSetting = null;
        /// <summary>
        /// Read by Connect, the query builders and the option tab; replace it before Load, because
        /// Connect reads ServiceURL only once and the option tab keeps the object it was given in
        /// initDiagramControl.
        /// </summary>
        public ConnectionSetting ConnectionSetting
        { 
            get
            { 
                return mConnectionSetting;
            }

            set
            { 
                mConnectionSetting = value;
            }
        }

        /// <summary>
        /// Current option set, taken from FOptionSetting on option or grouping changes and written
        /// to the repository by writeUserOption.
        /// </summary>
        private UserQueryOption mUserOption;
        /// <summary>
        /// Set when the option string differs from mBeforeOptions; showing top tab 0, 1 or 2 then
        /// writes the options and clears the flag.
        /// </summary>
        private bool mNeedUserOptionSave = false;
        /// <summary>
        /// Option string as last written by writeUserOption; change handlers compare against it to
        /// decide whether a save is due. It starts empty.
        /// </summary>
        private string mBeforeOptions = "";

        /// <summary>
        /// Meta-link rows read by readMetaLinks; used to relabel schemas, to map schema names for
        /// column requests and the SID for filtering, and handed to the query helper outside
        /// MATRIXJDBC mode.
        /// </summary>
        private DataTable mMetaLinks = null;

        /// <summary>
        /// Nodes whose sub-node request has been sent but not yet answered, with the click that
        /// the answer replays.
        /// </summary>
        private Dictionary<SchemaNode, enClickType> mPendingNodes = new Dictionary<SchemaNode, enClickType>();

        /// <summary>
        /// Ends the node's pending request and returns the click its answer replays: a double-click
        /// or drag made while the request ran, else the click that sent it.
        /// </summary>
        private enClickType endRequest(CoreExecuteTagInfo info)
        {
            enClickType type;
            // An entry can be missing, for example after a bottom-tab switch cleared
            // mPendingNodes; the tag's own click type is used then.
            if (!mPendingNodes.TryGetValue(info.Node, out type)) type = info.ClickType;
            mPendingNodes.Remove(info.Node);
            return type;
        }

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.SplitContainer FsplitMain;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelSchema;
		private System.Windows.Forms.TextBox txtKeyword;
		private System.Windows.Forms.Button btnFilter;
		private QueryBuilderControl.UI.SchemaTreeView treeSchemaView;
		private System.Windows.Forms.SplitContainer FSplitDiagram;
		private System.Windows.Forms.TabControl tabTopBuilder;
		private System.Windows.Forms.TabPage tabPageQueryBuilder;
		private System.Windows.Forms.TabPage tabPageSort;
		private System.Windows.Forms.TabPage tabPageGroupOF;
		private System.Windows.Forms.TabControl tabBottomOutput;
		private System.Windows.Forms.TabPage tabPageDataView;
		private System.Windows.Forms.TabPage tabPageQueryView;
		private UIQueryView FQueryView;
		private QueryBuilderControl.UI.SchemaTreeView treeSchemaSearchView;
		private System.Windows.Forms.Panel panel1;
		private UIQueryView FQueryPreview;
		private System.Windows.Forms.Panel pnlDiagram;
		private UISortSetting FSortSetting;
		private System.Windows.Forms.ImageList imageList1;
		private UIGroupBySetting FGroupBySetting;
		private System.Windows.Forms.TabPage tabPageOption;
		private DataGridViewEx FDataView;
		private UIOptionSetting FOptionSetting;
		private System.Windows.Forms.TabPage tabPageOutPut;
		private UIOutFields FOutFields;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.PropertyGrid propertyGrid1;

		/// <summary>
		/// Both schema trees get the same handlers, so the search tree behaves like the main tree;
		/// no connection is made here.
		/// </summary>
		public UIMain()
		{
			// Designer setup must run first because every handler below attaches to controls it
			// creates.
			InitializeComponent();

			// ----------------------------------------------------------------------
			// 1.1 创建连接设置
            mConnectionSetting = new ConnectionSetting();

			// ----------------------------------------------------------------------
			// 2.2 注册代表函数
			Load += new EventHandler( UIMain_Load );
			
			// ----------------------------------------------------------------------
			// 3.3 初始化树控件的事件
			//	   3.3.1 初始化树节点鼠标单击事件
			this.treeSchemaView.NodeMouseClick += 
                new TreeNodeMouseClickEventHandler( treeSchemaView_NodeMouseClick );

            //	   3.3.2 初始化树节点展开事件
            this.treeSchemaView.AfterExpand += 
                new TreeViewEventHandler( treeSchemaView_AfterExpand );
			
			//	   3.3.3 初始化树节点合并事件
			this.treeSchemaView.AfterCollapse += 
                new TreeViewEventHandler( treeSchemaView_AfterCollapse );

			// 	   3.3.4 鼠标双击追加增加图像节点
			this.treeSchemaView.MouseDoubleClick += 
                new MouseEventHandler( treeSchemaView_MouseDoubleClick );

			//	   3.3.5 鼠标的拖拽事件筛选
			this.treeSchemaView.ItemDrag += 
                new ItemDragEventHandler( treeSchemaView_ItemDrag );

			//	搜索栏目

            this.treeSchemaSearchView.NodeMouseClick += 
                new TreeNodeMouseClickEventHandler( treeSchemaView_NodeMouseClick );
            this.treeSchemaSearchView.AfterExpand += 
                new TreeViewEventHandler( treeSchemaView_AfterExpand );
            this.treeSchemaSearchView.AfterCollapse += 
                new TreeViewEventHandler( treeSchemaView_AfterCollapse );
            this.treeSchemaSearchView.MouseDoubleClick +=
                new MouseEventHandler(treeSchemaView_MouseDoubleClick);
            this.treeSchemaSearchView.ItemDrag += 
                new ItemDragEventHandler( treeSchemaView_ItemDrag );

			// ----------------------------------------------------------------------
			// 9.9 Filter history tables
			this.txtKeyword.Text = "";
			// The keyword is empty at this point, so Filter only shows treeSchemaView and hides
			// the search tree; no request is sent, which matters because mConnection is still
			// null.
			this.Filter();
			// Pressing Enter in the keyword box runs the same search as the Filter button.
			this.txtKeyword.KeyDown += ( sender, e ) =>
			{
				if( e.KeyCode == Keys.Return )
				{
					this.Filter();
				}
			};
			this.btnFilter.Click += ( sender, e ) =>
			{
				this.Filter();
			};

            //----------------------------------------------------------------------
            // 10.10 描写速度设置
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // Together with the line above, paints through a back buffer, which cuts flicker while
            // the trees and diagram redraw.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
        }

		#region ---　鼠标动作开始

		/// <summary>
		/// Puts a table, view or synonym node onto the diagram; does nothing until the node is
		/// refreshed, meaning its columns are bound. Called directly on double-click, or replayed
		/// from the answer handler once loading ends.
		/// </summary>
		private void AddTable( TreeView tree, SchemaNode node )
		{
			if( !node.Refreshed ) return;

			switch( node.Category )
			{
			case enNodeType.Table:
			case enNodeType.View:
			case enNodeType.Synonym:

                // 매개 변수 치수。
				Point uAddPoint = mDiagramControl.GetStartingPoint();
				// Forcing 100 percent makes getAddPoint's factor Magnification/100 equal 1, so
				// positions are compared unscaled; the caller's zoom is restored after the add.
				SizeF uSzBefore = mDiagramControl.Magnification;
				mDiagramControl.Magnification = new SizeF( 100, 100 );

                // Moves the start point by 10,10 until no existing table sits there, so tables
                // added one after another do not stack exactly.
                getAddPoint(ref uAddPoint); // 递归获取唯一的位置。
                mDiagramControl.AddTable(node.TableInfo, uAddPoint);

                //乘以设置回大小。
                mDiagramControl.Magnification = uSzBefore;

				// Brings the Diagram tab forward so the added table is visible.
				if( tabTopBuilder.SelectedIndex != 0 )
				{
					tabTopBuilder.SelectedIndex = 0;
				}
				
				break;
			}
		}

		/// <summary>
		/// Starts a drag whose data is the node's TableInfo; like AddTable, it acts only on loaded
		/// table, view and synonym nodes.
		/// </summary>
		private void DropEnter( TreeView tree, SchemaNode node )
		{
			if( !node.Refreshed ) return;

			switch( node.Category )
			{
			case enNodeType.Table:
			case enNodeType.View:
			case enNodeType.Synonym:

				// 执行拖放操作
				tree.DoDragDrop( node.TableInfo, DragDropEffects.All );

				break;
			}
		}

		#endregion---　鼠标动作的结束

		#region ---　鼠标动作开始

		/// <summary>
		/// A drag on an unloaded node first requests its columns with ItemDrag, and the answer
		/// handler starts the drag itself once the columns are bound.
		/// </summary>
		private void treeSchemaView_ItemDrag( object sender, ItemDragEventArgs e )
		{
			TreeView tree = sender as TreeView;
			SchemaNode node = e.Item as SchemaNode;
			if( !node.Refreshed )
			{
				// 执行点击操作
				executeSubNodes( tree, node, enClickType.ItemDrag );
			}
			else
			{
				DropEnter( tree, node );
			}
		}
		#endregion---　鼠标动作的结束
		
		#region ---　'图像构建开始
		
		/// <summary>
		/// 窗体载入事件。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void UIMain_Load( object sender, EventArgs e )
		{
			// Runs once. The diagram comes first because the option tab and query builders need
			// it, then the connection, whose answers may arrive at any time afterwards, then
			// localisation, and last any XML passed in before Load.
			if ( mLoaded ) return;
			mLoaded = true;

			// ----------------------------------------------------------------------
			// 初始化加载控件。
			initDiagramControl();

			// ----------------------------------------------------------------------
			Connect();

			// ----------------------------------------------------------------------
			// 设置本地化。
			initLocalization();

			// XML stored by an early setDiagramXML call; it can only be opened now because the
			// diagram control did not exist before.
			if ( !string.IsNullOrEmpty( mDiagramXML ) )
			{
				mDiagramControl.OpenDocumentByXML( mDiagramXML );
				mDiagramXML = null;
			}
		}

		/// <summary>
		/// Sets captions from resources, falling back to the English texts given; the tab indices
		/// follow the designer order Diagram, Selection, Sorting, Grouping, Option on top and SQL,
		/// Data below.
		/// </summary>
		private void initLocalization()
		{
			this.btnFilter.Text                      = ResourceHelper.getString( "LANG_031"     , "Filter"     );

			this.tabTopBuilder.TabPages[ 0 ].Text    = ResourceHelper.getString( "TabDiagram"   , "Diagram"    );
			this.tabTopBuilder.TabPages[ 1 ].Text    = ResourceHelper.getString( "TabSelection" , "Selection"  );
			this.tabTopBuilder.TabPages[ 2 ].Text    = ResourceHelper.getString( "TabSorting"   , "Sorting"    );
			this.tabTopBuilder.TabPages[ 3 ].Text    = ResourceHelper.getString( "TabGrouping"  , "Grouping"   );
			this.tabTopBuilder.TabPages[ 4 ].Text    = ResourceHelper.getString( "TabOption"    , "Option"     );
			
			this.tabBottomOutput.TabPages[ 0 ].Text  = ResourceHelper.getString( "TabSQL"       ,  "SQL"        );
			this.tabBottomOutput.TabPages[ 1 ].Text  = ResourceHelper.getString( "TabData"      ,  "Data"       );

            // With PRIVACY_OPTION on, the Data tab is removed unless DBMSCODE is MTXRPTY, so no
            // preview query can be started from the bottom tabs.
            if (ConnectionSetting.PRIVACY_OPTION && ConnectionSetting.DBMSCODE != "MTXRPTY")
            {
                this.tabBottomOutput.TabPages.Remove(tabPageDataView);
            }
		}
	 
		// ----------------------------------------------------------------------
		private void Connect()
		{
			// Connects only once and only with a ServiceURL; without one the control stays offline
			// and the schema tree stays empty.
			if ( mConnection != null ) return;
            if (string.IsNullOrEmpty(mConnectionSetting.ServiceURL))
            {
                return;
            }

			// Both handlers are attached before Open and before any request below is sent.
			mConnection = DataSourceFactory.getConnection( mConnectionSetting.ServiceURL );
			mConnection.IsCanceled = false;
            mConnection.UserCode = mConnectionSetting.UserCode;
            mConnection.ModuleName = "i-MATRIX";
			mConnection.ExecuteCompleted += new EventHandler<RequestArgs>( mConnection_ExecuteCompleted );
			mConnection.StatusChanged += new EventHandler<StatusEventArgs>( mConnection_StatusChanged );

            // The three requests below run asynchronously and are answered through
            // mConnection_ExecuteCompleted; the meta-link answer is the one that goes on to
            // request the schema list.
            mConnection.Open(mConnectionSetting.ServiceURL);
            
            // 创建使用者选项。
            readUserOption();

            // 创建DBMS内容。
            readDbmsInfo();

            // 创建MetaLink
            readMetaLinks();
		}

		private void mConnection_StatusChanged( object sender, StatusEventArgs e )
		{
			this.BeginInvoke( new Action( () =>
			{
			} ) );
		}


        /// <summary>
        /// Dispatches every answer by its tag type. BeginInvoke runs the body on the thread that
        /// owns the control, whichever thread raised the event, so tree and grid work stays on the
        /// UI thread. Answers without a CoreExecuteTagInfo tag are ignored.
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

                        // Any non-zero status is logged here; each case below still runs and
                        // decides for itself how to react to the failure.
                        switch ((int)e.Status.Code)
                        {
                            case 0:
                                break;
                            default:
                                // 记录信息。
                                LogManager.WriteError("Connection_ExecuteError!!" + e.Status.ErrorMessage);
                                break;
                        }

                        // Tag types that have no case, such as WriteUserOption, end after the
                        // logging above.
                        switch (info.ExecuteTagType)
                        {
                            case enExecuteTagType.SchemaRead:
                                // A failed schema read shows an error and leaves the current tree
                                // untouched.
                                if (e.Status.Code != enErrorCode.errNone)
                                {
                                    MessageBoxEx.ShowError(this
                                                     , ResourceHelper.getString("MSG_SERVICE_CALL_FAIL", "")
                                                     , e.Status.ErrorMessage
                                    );
                                    return;
                                }

                                BindSchemaList(e.DataTable);
                                break;

                            case enExecuteTagType.TablesRead:
                                // The folder's pending entry ends first. The folder is then marked
                                // refreshed even after a failure, so later clicks on it send
                                // nothing.
                                mPendingNodes.Remove(info.Node);
                                BindTableList(e, info);

                                //更改节点的状态。
                                info.Node.Refreshed = true;
                                break;

                            case enExecuteTagType.FilterTables:
                                BindFilterList(e);
                                break;

                            case enExecuteTagType.AttributesRead:
                                // Writes the click to replay back into the tag, because a
                                // double-click or drag made while loading may have replaced the
                                // original click; the checks below read it.
                                info.ClickType = endRequest(info);
                                BindAttributeList(e, info);

                                //更改节点的状态。
                                info.Node.Refreshed = true;

                                // A plain click only loads the columns; a drag starts now and a
                                // double-click adds the table now that its TableInfo is bound.
                                if (info.ClickType == enClickType.ItemDrag)
                                {
                                    // 兼容拖放事件。
                                    DropEnter(info.Tree, info.Node);
                                }
                                else if (info.ClickType == enClickType.DoubleClick)
                                {
                                    // 兼容双击事件
                                    AddTable(info.Tree, info.Node);
                                }
                                break;

                            // Columns (S020) and key columns (S022) come back as two separate
                            // answers for the same node, and both are handled by
                            // BindAttributeListEx.
                            case enExecuteTagType.AttributesReadPhysical:
                            case enExecuteTagType.AttributesReadPhysicalPK:
                                // A failed column or key request ends the pending entry at once,
                                // so a later click can send again; BindAttributeListEx then
                                // removes the node's children.
                                if (e.Status.Code != enErrorCode.errNone) mPendingNodes.Remove(info.Node);
                                BindAttributeListEx(e, info);

                                // BindAttributeListEx sets DragDropFieldBinded only after it has
                                // built the children, so the pending entry stays open until then
                                // and the click is replayed only once columns exist.
                                if (info.Node.TableInfo.DragDropFieldBinded)
                                {
                                    info.ClickType = endRequest(info);
                                    //更改节点的状态。
                                    info.Node.Refreshed = true;

                                    if (info.ClickType == enClickType.ItemDrag)
                                    {
                                        // 兼容拖放事件。
                                        DropEnter(info.Tree, info.Node);
                                    }
                                    else if (info.ClickType == enClickType.DoubleClick)
                                    {
                                        // 兼容双击事件
                                        AddTable(info.Tree, info.Node);
                                    }
                                }

                                break;


                            case enExecuteTagType.DataPreView:

                                // On failure, if the grid still shows the one-row Loading table
                                // set up by tabBottomOutput_SelectedIndexChanged, the error text
                                // replaces Loading and the row fills the grid; otherwise a message
                                // box reports it.
                                if (e.Status.Code != enErrorCode.errNone)
                                {
                                    try
                                    {
                                        if (FDataView.DataSource is DataView)
                                        {
                                            DataTable retTable = (FDataView.DataSource as DataView).Table;
                                            if (retTable != null & retTable.Rows.Count == 1)
                                            {
                                                retTable.Rows[0][0] = e.Status.ErrorMessage;
                                                FDataView.Rows[0].Height = FDataView.Height;
                                                return;
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LogManager.WriteError("DataView Binding Error!!", ex);
                                    }

                                    MessageBoxEx.ShowError(this
                                                     , ResourceHelper.getString("MSG_SERVICE_CALL_FAIL", "")
                                                     , e.Status.ErrorMessage
                                    );
                                    return;
                                }

                                // 删除行。
                                FDataView.Columns.Clear();
                                // Clearing the columns and the source before binding lets the grid
                                // build columns that match the new result's shape.
                                FDataView.DataSource = null;

                                if (e.DataTable != null)
                                {
                                    FDataView.DataSource = e.DataTable.DefaultView;
                                }

                                // A successful but empty result keeps the empty grid and also
                                // shows an information message.
                                if (e.DataTable != null && e.DataTable.DefaultView.Table.Rows.Count == 0)
                                {
                                    string Msg_ReponseCompled = ResourceHelper.getString("InfoDataZero", "There is no data for the query result.");
                                    MessageBoxEx.Show(Msg_ReponseCompled, "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }

                                break;

                            case enExecuteTagType.ReadUserOption:
                                BindReadUserOption(e);
                                break;

                            case enExecuteTagType.ConnectionInfo:
                                BindDbmnsInfo(e);
                                break;

                            // Stores the links and then requests the schema list.
                            case enExecuteTagType.ReadMetaLinks:
                                BindMetaLinks(e);
                                break;

                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBoxEx.ShowError(this
                                         , ResourceHelper.getString("MSG_SERVICE_CALL_FAIL", "")
                                         , ex.Message
                        );
                    }
                }
            }));
        }


		/// <summary>
		/// Double-click acts only on tables, views and synonyms. The hit test maps the mouse
		/// position to a node; an unloaded node first requests its columns with DoubleClick, and
		/// the answer then adds it.
		/// </summary>
		private void treeSchemaView_MouseDoubleClick( object sender, MouseEventArgs e )
		{
			try
			{
				if( e.Button != MouseButtons.Left ) return;

				TreeView tree = sender as TreeView;
				TreeViewHitTestInfo info = tree.HitTest( e.X, e.Y );
				if( info.Node == null ) return;

				SchemaNode node = info.Node as SchemaNode;
				if( node == null ) return;

				if( node.Category != enNodeType.Table &&
					node.Category != enNodeType.View &&
					node.Category != enNodeType.Synonym )
				{
					// 只处理表、视图、同义词。 
					return;
				}

				if( !node.Refreshed )
				{
					// 执行双击事件。
					executeSubNodes( tree, node, enClickType.DoubleClick );
				}
				else
				{
					AddTable( tree, node );
				}
			}
			catch( Exception ex )
			{
				LogManager.WriteError( "UIMain.treeSchemaView_MouseDoubleClick", ex );
			}
		}

		/// <summary>
		/// Returns through addPoint a spot that matches no table's on-screen top-left plus 16. Each
		/// rectangle is shifted by AutoScrollPosition (zero or negative when scrolled), offset by
		/// 16 and scaled by Magnification. On a match the point moves 10 right and 10 down, and
		/// every table is checked again. Example at 100 percent with no scroll: tables at (0,0) and
		/// (10,10) give (16,16) and (26,26), so a start of (16,16) becomes (26,26) and then
		/// (36,36).
		/// </summary>
		private bool getAddPoint( ref Point addPoint )
		{
            Point iP;

            foreach (TableInfo info in mDiagramControl.Document.Tables)
            {
                iP = Point.Round(new PointF(
                       (info.Shape.Rectangle.Left + mDiagramControl.AutoScrollPosition.X + 16) * mDiagramControl.Magnification.Width / 100f
                     , (info.Shape.Rectangle.Top + mDiagramControl.AutoScrollPosition.Y + 16) * mDiagramControl.Magnification.Height / 100f
                    )
                );

                if (addPoint == iP)
                {
                    addPoint = Point.Round(new PointF(iP.X + 10, iP.Y + 10));
                    if (getAddPoint(ref addPoint))
                    {
                        return true;
                    }
                }
            }

			return true;
		}

        /// <summary>
        /// Rebuilds the main tree from the schema list: one database root, then for each row a
        /// schema node holding Tables, Views and Synonyms folders. Each folder holds a Loading
        /// placeholder, so an expand button shows before anything is read. A null table leaves the
        /// tree empty.
        /// </summary>
        private void BindSchemaList(DataTable table)
        {
            try
            {
                // This BeginUpdate pairs with the EndUpdate in finally, which also runs on the
                // early return for a null table.
                this.treeSchemaView.BeginUpdate();
                this.treeSchemaView.Nodes.Clear();

                if (table == null) return;

                // 针对源数据库的控制
                SchemaNode root = new SchemaNode(enNodeType.DataBase, ConnectionSetting.DBMSNAME, null);
                this.treeSchemaView.Nodes.Add(root);


                SchemaNode schema;
                SchemaNode folder;

                //针对数据库回圈内容
                foreach (DataRowView view in table.DefaultView)
                {
                    // --------------------------------------------------
                    // 填充'模式'节点。
                    string schemaName = view["SCHEMA_NAME"].ToString();
                    
                    //元链接（显示连接的模式名称）。
                    if (ConnectionSetting.SchemaServiceType != enSchemaMethod.MATRIXJDBC && mMetaLinks != null)
                    {
                        // Outside MATRIXJDBC, a meta link with the same DBMS_SID and SCHEMA_NAME
                        // prefixes the linked name: SID A, schema S and TO_SCHEMA_NAME T show as
                        // "T (S)". Every matching link is applied in turn.
                        string tableKey = string.Format("{0}.{1}", view["DBMS_SID"], view["SCHEMA_NAME"]);

                        foreach (DataRowView item in mMetaLinks.DefaultView)
                        {
                            string linkKey = string.Format("{0}.{1}", item["DBMS_SID"], item["SCHEMA_NAME"]);
                            if (tableKey == linkKey)
                            {
                                schemaName = string.Format("{0} ({1})", item["TO_SCHEMA_NAME"], schemaName);
                            }
                        }
                    }

                    schema = new SchemaNode(enNodeType.Schema, schemaName, view.Row);
                    root.Nodes.Add(schema);

                    // --------------------------------------------------
                    // 填充'表格文件夹'节点。
                    folder = new SchemaNode(enNodeType.Folder, "Tables", view.Row, enFolderNodeType.Tables);
                    // Each folder gets the schema's row as well, and executeSubNodes asks the
                    // folder for SCHEMA_NAME and DBMS_SID through getString rather than using the
                    // displayed text, which may carry a linked name.
                    schema.Nodes.Add(folder);

                    // 填充'加载'节点。
                    folder.Nodes.Add(new SchemaNode(enNodeType.Loading, ResourceHelper.getString("LOADING_TITLE", "Loading...")));


                    // --------------------------------------------------
                    // 填充'视图表格'。
                    folder = new SchemaNode(enNodeType.Folder, "Views", view.Row, enFolderNodeType.Views);
                    schema.Nodes.Add(folder);

                    // 填充'加载'节点。
                    folder.Nodes.Add(new SchemaNode(enNodeType.Loading, ResourceHelper.getString("LOADING_TITLE", "Loading...")));


                    // --------------------------------------------------
                    // 填充'同义词表格'。
                    folder = new SchemaNode(enNodeType.Folder, "Synonyms", view.Row, enFolderNodeType.Synonyms);
                    schema.Nodes.Add(folder);

                    // 填充'加载'节点
                    folder.Nodes.Add(new SchemaNode(enNodeType.Loading, ResourceHelper.getString("LOADING_TITLE", "Loading...")));
                }
                //打开根节点。
                root.Expand();


            }
            catch (Exception e)
            {
                MessageBoxEx.ShowError(this, e.Message, null);
            }
            finally
            {
                this.treeSchemaView.EndUpdate();
            }
        }

		/// <summary>
		/// Replaces a folder's Loading placeholder with one node per table, view or synonym. A
		/// failed answer only removes the placeholder; a null table leaves it in place.
		/// </summary>
		private void BindTableList( RequestArgs reqeust, CoreExecuteTagInfo info )
		{
			try
			{
				if( reqeust.Status.Code != enErrorCode.errNone )
				{
					info.Node.Nodes.Clear();
					return;
				}

				DataTable table = reqeust.DataTable;
				if( table == null ) return;


				treeSchemaView.BeginUpdate();
				enMetaType type = enMetaType.Table;
				SchemaNode folder = info.Node;
				SchemaNode current = null;

				//取消长出列表。
				folder.Nodes.Clear();

				string tableName = "";
				string tableDesc = "";
				string owner = "";
				string _type = "";

				// How a row is decoded depends on the schema source: MATRIXJDBC returns TABLE_TYPE
				// as text together with OWNER, while the repository returns it as an enMetaType
				// number.
				foreach( DataRowView view in table.DefaultView )
				{
					//**********依种类而有所不同*************
					//
					if( QueryBuilderControl.ConnectionSetting.SchemaServiceType == enSchemaMethod.MATRIXJDBC )
					{
						_type = Convert.ToString( view["TABLE_TYPE"] ).ToUpper();
						owner = Convert.ToString( view["OWNER"] ).ToUpper().Trim();
						switch( _type )
						{
						case "TABLE": type = enMetaType.Table; break;
						case "VIEW": type = enMetaType.View; break;
						case "SYNONYM":
							// A synonym owned by PUBLIC becomes PublicSynonym; both synonym kinds
							// end up as Synonym nodes below.
							type = "PUBLIC".Equals( owner ) ? enMetaType.PublicSynonym : enMetaType.Synonym;
							break;
						// An unrecognised text type leaves type as it was for the previous row,
						// which is Table for the first row.
						default: break;
						}
						tableName = Convert.ToString( view["TABLE_NAME"] ).Trim();
						tableDesc = Convert.ToString( view["TABLE_DESC"] ).Trim();
					}
					else
					{
						type = (enMetaType)Convert.ToInt32( view["TABLE_TYPE"] );
						tableName = Convert.ToString( view["TABLE_NAME"] ).Trim();
						tableDesc = Convert.ToString( view["TABLE_DESC"] ).Trim();
					}

					//促成表（表与物理描述相连接）。
					if( !string.IsNullOrEmpty( tableDesc ) )
					{
						// The description is appended in brackets, so a table EMP described as
						// Employee shows as "EMP (Employee)".
						tableName += string.Format( " ({0})", tableDesc );
					}

					//**********依种类而有所不同*************
					//
					switch( type )
					{
					// Each child gets UpdateTableInfo and a Loading placeholder, so a later click
					// on it loads its columns through executeSubNodes.
					case enMetaType.View:
					case enMetaType.MaterializedView:
						current = new SchemaNode( enNodeType.View, tableName, view.Row );
						//不耽误节点初期化，后化。
						current.UpdateTableInfo();

						// 제출原件。
						folder.Nodes.Add( current );
						//加载节点。
						current.Nodes.Add( new SchemaNode( enNodeType.Loading, ResourceHelper.getString( "LOADING_TITLE", "Loading..." ) ) );
						break;
					case enMetaType.Synonym:
					case enMetaType.PublicSynonym:
						current = new SchemaNode( enNodeType.Synonym, tableName, view.Row );
						//不耽误节点初期化，后化。
						current.UpdateTableInfo();

						// 제출原件。
						folder.Nodes.Add( current );
						//加载节点和的加载节点能够耽误了。
						current.Nodes.Add( new SchemaNode( enNodeType.Loading, ResourceHelper.getString( "LOADING_TITLE", "Loading..." ) ) );
						break;

					// Anything that is not a view or a synonym, plain tables included, becomes a
					// Table node.
					default: //enMetaType.Table
						current = new SchemaNode( enNodeType.Table, tableName, view.Row );
						//不耽误节点初期化，后化。
						current.UpdateTableInfo();

						// 제출原件。  
						folder.Nodes.Add( current );
						//不耽误加载节点，后化

						current.Nodes.Add( new SchemaNode( enNodeType.Loading, ResourceHelper.getString( "LOADING_TITLE", "Loading..." ) ) );
						break;
					}
				}
			}
			catch( Exception e )
			{
				MessageBoxEx.ShowError( this, e.Message, null );
			}
			finally
			{
				treeSchemaView.EndUpdate();
			}
		}

        /// <summary>
        /// 树视图节点事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeSchemaView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Single clicks on folders and table-like nodes start the lazy load; any other node,
            // such as a column, does nothing.
            TreeView tree = sender as TreeView;
            SchemaNode node = e.Node as SchemaNode;
            if (node != null)
            {
                switch (node.Category)
                {
                    case enNodeType.Folder:
                    case enNodeType.Table:
                    case enNodeType.View:
                    case enNodeType.Synonym:

                        // 执行点击操作
                        executeSubNodes(tree, node, enClickType.Click);

                        break;

                    default:
                        break;
                }
            }
        }

		/// <summary>
		/// Nodes already loaded or still loading send no request, so each node reaches the service
		/// once. Folders load their table list; table, view and synonym nodes load their
		/// columns.
		/// </summary>
		private void executeSubNodes( TreeView tree, SchemaNode node, enClickType type )
		{
			try
			{
                CoreExecuteTagInfo info = null;

				if ( node == null ) return;
				// Nodes that are already loaded never query again.
				if ( node.Refreshed ) return; // 已经结束了。
				if ( mPendingNodes.ContainsKey( node ) )
				{
					// A double-click or drag on a node still loading is replayed once, by the answer.
					if ( type != enClickType.Click ) mPendingNodes[node] = type;
					return;
				}
				// The node is registered before sending, so clicks that arrive while the request
				// runs are caught by the check above; the catch below removes the entry again if
				// sending throws.
				mPendingNodes[node] = type;

				switch( node.Category )
				{
				// --------------------------------------------------
				// 依据文件夹的类型执行添加。
				case enNodeType.Folder:
					// SCHEMA_NAME comes from the row the folder was built with, not from the
					// displayed text.
					string schemaName = node.getString( "SCHEMA_NAME" );
					string tableType = "TABLE";
					enNodeType nodeType = enNodeType.Table;

					// The folder type chooses the text filter for the MATRIXJDBC service and the
					// node type for the repository query; an unknown folder type keeps TABLE.
					switch( node.FoldeType )
					{
					case enFolderNodeType.Tables:
						tableType = "TABLE"; nodeType = enNodeType.Table; break;
					case enFolderNodeType.Views:
						tableType = "VIEW"; nodeType = enNodeType.View; break;
					case enFolderNodeType.Synonyms:
						tableType = "SYNONYM"; nodeType = enNodeType.Synonym; break;
					}

					//显示 POP-UP
					info = new CoreExecuteTagInfo(tree, enExecuteTagType.TablesRead, node, type);

					// The folder node and click type travel in the tag, so the answer knows which
					// node to fill.
					switch( QueryBuilderControl.ConnectionSetting.SchemaServiceType )
					{
					case enSchemaMethod.MATRIXJDBC:
						// MatrixJDBC
						ShowProgressBar();
						mConnection.ExecuteService( 
							"S010"
							, info
							, ConnectionSetting.DBType
							, ConnectionSetting.DBMSCODE
							, schemaName
							, schemaName
							, tableType
							, ""
							, ""
							, ""
							, ""
							, "" );
						break;
					case enSchemaMethod.MATRIXExtension:
					case enSchemaMethod.IXRIRIA:
						// 表示“显示”POP-UP
						ShowProgressBar();

						// MetaExtension
						string sql = RepositoryQuery.getTableList( 
							ConnectionSetting.RepositoryProperty.DBType
							, node.getString( "DBMS_SID" )
							, node.getString( "SCHEMA_NAME" )
							, ConnectionSetting.UserCode
							, ConnectionSetting.UserDeptPath
							, nodeType );

						mConnection.Execute(
							"MTXRPTY"
							, sql
							, info
							, 0
							, enCacheOption.NoCache
							, enDBType.MSSQL
						);
						break;
					}

					break;
					
				// --------------------------------------------------
				// 添加表格字段。
				case enNodeType.Table:
				case enNodeType.View:
				case enNodeType.Synonym:

                    string name, tSid;
                    switch (QueryBuilderControl.ConnectionSetting.SchemaServiceType)
					{
					case enSchemaMethod.MATRIXJDBC:
					case enSchemaMethod.MATRIXExtension:
						// 显示“加载”POP-UP
						ShowProgressBar();

                        // The schema name can be swapped for a linked one: the first meta link
                        // whose TO_DBMS_SID is the current DBMS SID and whose SCHEMA_NAME equals
                        // the node's schema supplies TO_SCHEMA_NAME for both schema arguments.
                        name = node.SchemaName;
                        tSid = ConnectionSetting.DBMSSID;

                        //工作元链接处理。
                        if (mMetaLinks != null) {
                            foreach(DataRowView link in mMetaLinks.DefaultView){
                                if (tSid.Equals(link["TO_DBMS_SID"]) && name.Equals(link["SCHEMA_NAME"]) ) {
                                    name = link["TO_SCHEMA_NAME"].ToString();
                                    //解决问题。
                                    break;
                                }
                            }
                        }
                        
                        //促成列（整个列）。
					    info = new CoreExecuteTagInfo(tree, enExecuteTagType.AttributesReadPhysical, node, type);
						// Both requests for the node carry the same click type; the answer handler
						// waits until the node's children are built before replaying it.
						mConnection.ExecuteService( 
							"S020"
							, info
                            , ConnectionSetting.DBType
                            , ConnectionSetting.DBMSCODE
                            , name
                            , name
                            , node.TableName
							, ""
							, ""
							, ""
							, ""
							, "" 
						);

						//PK列（PK种类）。
						info = new CoreExecuteTagInfo(tree, enExecuteTagType.AttributesReadPhysicalPK, node, type);
                        mConnection.ExecuteService( 
							"S022"
							, info
							, ConnectionSetting.DBType
							, ConnectionSetting.DBMSCODE
                            , name
                            , name
							, node.TableName
							, "P"
							, ""
							, ""
							, ""
							, "" 
						);
						break;

					// The IXRIRIA path reads columns from the repository in a single query, which
					// BindAttributeList handles.
					case enSchemaMethod.IXRIRIA:
						// 显示“加载”POP-UP
						ShowProgressBar();

						//显示 POP-UP
						info = new CoreExecuteTagInfo(tree, enExecuteTagType.AttributesRead, node, type);

						// MetaExtension
						string sql = RepositoryQuery.getAttributeList( node.getMetaEntityCode( ConnectionSetting ) );
						mConnection.Execute(
							"MTXRPTY"
							, sql
							, info
							, 0
							, enCacheOption.NoCache
							, enDBType.MSSQL
						);
						break;
					}
					break;
				}
			}
			catch( Exception e )
			{
				// A request that throws while sending is no longer pending, so the user can click
				// the node again.
				if ( node != null ) mPendingNodes.Remove( node );
				MessageBoxEx.ShowError( this, e.Message, null );
			}
		}

		/// <summary>
		/// Switches folder icons to match the collapsed state; other nodes keep their icons.
		/// </summary>
		private void treeSchemaView_AfterCollapse( object sender, TreeViewEventArgs e )
		{
            try
            {
                SchemaNode node = e.Node as SchemaNode;
                if (node == null) return;

                if (node.Category == enNodeType.Folder)
                {
                    node.SelectedImageIndex = node.ImageIndex = IMG_FOLDER_CLOSE;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteError("UIMain.treeSchemaView_AfterCollapse", ex);
            }
		}

		private void treeSchemaView_AfterExpand( object sender, TreeViewEventArgs e )
		{
            try
            {
                SchemaNode node = e.Node as SchemaNode;
                if (node == null) return;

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

		#endregion---　处理图像构建的结束
		
		#region ---　搜索处理开始
		
		/// <summary>
		/// A non-empty keyword shows the search tree, seeded with a single Loading node, and asks
		/// for matching tables; an empty keyword hides it and shows the full tree again.
		/// BindFilterList replaces the seed when the answer arrives.
		/// </summary>
		private void Filter()
		{
            try
            {
			    if( !string.IsNullOrEmpty( txtKeyword.Text.Trim() ) )
			    {
				    treeSchemaSearchView.Visible = true;
				    treeSchemaView.Visible = false;

				    treeSchemaSearchView.Nodes.Clear();
				    treeSchemaSearchView.Nodes.Add( new SchemaNode( enNodeType.Loading, ResourceHelper.getString( "LOADING_TITLE", "Loading...") ) );

				    // FilterTables tags carry no node, because the answer rebuilds the whole
				    // search tree.
				    CoreExecuteTagInfo info = new CoreExecuteTagInfo(enExecuteTagType.FilterTables);
					switch( QueryBuilderControl.ConnectionSetting.SchemaServiceType )
			        {
					    case enSchemaMethod.MATRIXJDBC:
						    // MatrixJDBC
						    mConnection.ExecuteService( 
							    "S030"
							    , info
							    , ConnectionSetting.DBType
							    , ConnectionSetting.DBMSCODE
							    , "%"
							    , "%"
							    , "%"
							    , txtKeyword.Text.Trim()
							    , ""
							    , ""
							    , ""
							    , "" );
						    break;
					    case enSchemaMethod.MATRIXExtension:
					    case enSchemaMethod.IXRIRIA:
						    // MetaExtension
                            string dbmssid = ConnectionSetting.DBMSSID;

                            //工作元链接处理。
                            if (mMetaLinks != null)
                            {
                                // The reverse of the mapping in executeSubNodes: when the current
                                // SID is a link target, the search uses that link's source
                                // DBMS_SID, taken from the first matching row.
                                foreach (DataRowView link in mMetaLinks.DefaultView)
                                {
                                    if (dbmssid.Equals(link["TO_DBMS_SID"]))
                                    {
                                        dbmssid = link["DBMS_SID"].ToString();
                                        //解决问题。
                                        break;
                                    }
                                }
                            }


                            // The keyword is trimmed, so surrounding spaces do not change the
                            // search.
                            string sql = RepositoryQuery.getTableFilterList(
                                ConnectionSetting.RepositoryProperty.DBType
                                , dbmssid
                                , ConnectionSetting.UserCode
                                , ConnectionSetting.UserDeptPath
                                , txtKeyword.Text.Trim()
                            );

						    mConnection.Execute(
							    "MTXRPTY"
							    , sql
							    , info
							    , 0
							    , enCacheOption.NoCache
							    , enDBType.MSSQL
						    );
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
                LogManager.WriteError("UIMain.Filter", ex);
            }
		}

		/// <summary>
		/// Builds the search tree: a root, schemas grouped by name, folders created on demand for
		/// each kind, and one child per result row. Root, schema and folder nodes are all marked
		/// refreshed and expanded, so clicking them sends nothing; only table leaves load columns.
		/// </summary>
		private void BindFilterList( RequestArgs reqeust )
		{
			try
			{
				if( reqeust.Status.Code != enErrorCode.errNone )
				{
					MessageBoxEx.ShowError(this
									 , ResourceHelper.getString( "MSG_SERVICE_CALL_FAIL", "")
									 , reqeust.Status.ErrorMessage
					);
					return;
				}

				// Collects every non-leaf node for the expand-and-refresh pass at the end.
				List<SchemaNode> foldes = new List<SchemaNode>();

				DataTable table = reqeust.DataTable;
                treeSchemaSearchView.BeginUpdate();
				treeSchemaSearchView.Nodes.Clear();

				// A failed call returns earlier and leaves the Loading node in place; a null table
				// leaves the search tree empty.
				if( table == null ) return;

				// 针对源数据库的控制
				SchemaNode root = new SchemaNode( enNodeType.DataBase, ConnectionSetting.DBMSNAME, null );
				treeSchemaSearchView.Nodes.Add( root );
				foldes.Add( root );

				// Maps schema name to node, so rows of the same schema share one node whatever
				// their order.
				Dictionary<string, SchemaNode> schemas = new Dictionary<string, SchemaNode>();

                enMetaType type = enMetaType.Table;
				string tableName = "";
				string tableDesc = "";
				string schemaName = "";
				string owner = "";
				string _type = "";

				//数据库表格的初始化。
				SchemaNode schema;
				SchemaNode folder;
				SchemaNode child = null;
				foreach( DataRowView view in table.DefaultView )
				{
					schemaName = Convert.ToString( view["SCHEMA_NAME"] ).Trim();

					if( schemas.ContainsKey( schemaName ) )
					{
						// 填充'模式'节点
						schema = schemas[ schemaName ];
					}
					else
					{

						// 填充'模式'节点
						schema = new SchemaNode( enNodeType.Schema, schemaName, view.Row );
						root.Nodes.Add( schema );
						schemas.Add( schemaName, schema );
						foldes.Add( schema );
					}


					//**********依种类而有所不同*************
					//
					if( QueryBuilderControl.ConnectionSetting.SchemaServiceType == enSchemaMethod.MATRIXJDBC )
					{
						_type = Convert.ToString( view["TABLE_TYPE"] ).ToUpper();
						owner = Convert.ToString( view["OWNER"] ).ToUpper().Trim();
						switch( _type )
						{
						case "TABLE": type = enMetaType.Table; break;
						case "VIEW": type = enMetaType.View; break;
						case "SYNONYM":
							type = "PUBLIC".Equals( owner ) ? enMetaType.PublicSynonym : enMetaType.Synonym;
							break;
						default: break;
						}
					}
					else
					{
						type = (enMetaType)Convert.ToInt32( view["TABLE_TYPE"] );
					}

					tableName = Convert.ToString( view["TABLE_NAME"] ).Trim();
					tableDesc = Convert.ToString( view["TABLE_DESC"] ).Trim();

					//促成表（表与物理描述相连接）。
					if( !string.IsNullOrEmpty( tableDesc ) )
					{
						tableName += string.Format( " ({0})", tableDesc );
					}

					// The right folder is found by scanning the schema's children for the matching
					// folder type; a missing one is created already refreshed.
					folder = null;
					switch( type )
					{
					case enMetaType.View:
					case enMetaType.MaterializedView:
						foreach( SchemaNode item in schema.Nodes )
						{
							if( item.Category == enNodeType.Folder && item.FoldeType == enFolderNodeType.Views )
							{
								folder = item;
								break;
							}
						}
						if( folder == null )
						{
							// 为预防万一填充集中'视图'节点
							folder = new SchemaNode( enNodeType.Folder, "Views", view.Row, enFolderNodeType.Views );
							folder.Refreshed = true;
							schema.Nodes.Add( folder );
							foldes.Add( folder );
						}

						// 제출原件。
						child = new SchemaNode( enNodeType.View, tableName, view.Row );
						child.UpdateTableInfo();

						// 제출原件。
						folder.Nodes.Add( child );
						//加载节点。
						child.Nodes.Add( new SchemaNode( enNodeType.Loading, ResourceHelper.getString( "LOADING_TITLE", "Loading..." ) ) );

						break;
					case enMetaType.Synonym:
					case enMetaType.PublicSynonym:
						foreach( SchemaNode item in schema.Nodes )
						{
							if( item.Category == enNodeType.Folder && item.FoldeType == enFolderNodeType.Synonyms )
							{
								folder = item;
								break;
							}
						}
						if( folder == null )
						{
							// 为了预防填充集中

							//“同义词”节点
							folder = new SchemaNode( enNodeType.Folder, "Synonyms", view.Row, enFolderNodeType.Synonyms );
							folder.Refreshed = true;
							schema.Nodes.Add( folder );
							foldes.Add( folder );
						}

						// 제출原件。
						child = new SchemaNode( enNodeType.Synonym, tableName, view.Row );
						child.UpdateTableInfo();

						// 제출原件。
						folder.Nodes.Add( child );
						// 不耽误加载节点，后化。
						child.Nodes.Add( new SchemaNode( enNodeType.Loading, ResourceHelper.getString( "LOADING_TITLE", "Loading..." ) ) );
						break;

					default: //enMetaType.Table
						foreach( SchemaNode item in schema.Nodes )
						{
							if( item.Category == enNodeType.Folder && item.FoldeType == enFolderNodeType.Tables )
							{
								folder = item;
								break;
							}
						}
						if( folder == null )
						{
							// 为预防万一填充集中'表格'节点
							folder = new SchemaNode( enNodeType.Folder, "Tables", view.Row, enFolderNodeType.Tables );
							folder.Refreshed = true;
							schema.Nodes.Add( folder );
							foldes.Add( folder );
						}

						// 제출原件。
						child = new SchemaNode( enNodeType.Table, tableName, view.Row );
						child.UpdateTableInfo();

						// 제출原件。
						folder.Nodes.Add( child );
						// 不耽误加载节点，后化
						child.Nodes.Add( new SchemaNode( enNodeType.Loading, ResourceHelper.getString( "LOADING_TITLE", "Loading..." ) ) );

						break;
					}
				}


				// 打开节点。
				foreach( SchemaNode item in foldes )
				{
					item.Refreshed = true;
					item.Expand();
				}
			}
			catch( Exception e )
			{
				MessageBoxEx.ShowError( this, e.Message, null );
			}
			finally
			{
				this.treeSchemaSearchView.EndUpdate();
			}
		}

		/// <summary>
		/// Fills a table node with column nodes from the single repository attribute query used in
		/// IXRIRIA mode. A data type of Number maps to Measure, DateTime to Period and anything
		/// else to Dimension; the key position is ATTR_KEY_SEQ when ATTR_KEY_YESNO is Y, else -1.
		/// </summary>
		private void BindAttributeList( RequestArgs reqeust, CoreExecuteTagInfo info )
		{
			try
			{
				if( reqeust.Status.Code != enErrorCode.errNone )
				{
					MessageBoxEx.ShowError(this
									 , ResourceHelper.getString( "MSG_SERVICE_CALL_FAIL", "")
									 , reqeust.Status.ErrorMessage
					);

					// On failure only the Loading placeholder is removed; the answer handler still
					// marks the node refreshed afterwards.
					info.Node.Nodes.Clear();
					return;
				}

				//删除表内容的控制。
				SchemaNode node = info.Node;
				node.Nodes.Clear();

				DataTable table = reqeust.DataTable;
				if( table == null ) return;

				node.TreeView.BeginUpdate();

				//类（属性型式）
				enNodeType type = enNodeType.Dimension;
				string dataType = "";
				string attributeName = "";
				string columnDesc = "";
				int pKeyIndex = 0;
				enDataType columntype;
				foreach( DataRowView view in table.DefaultView )
				{
					dataType = Convert.ToString( view["DATA_TYPE"] ).ToUpper();
					attributeName = Convert.ToString( view["COLUMN_NAME"] ).Trim();


					columntype = TableFieldInfo.getDataType( dataType );
					if( columntype == enDataType.Number ) type = enNodeType.Measure;
					else if( columntype == enDataType.DateTime ) type = enNodeType.Period;
					else type = enNodeType.Dimension;

					// PKEY指标的设置。
					pKeyIndex = -1;
					if( view["ATTR_KEY_YESNO"] != null )
					{
						if( "Y".Equals( view["ATTR_KEY_YESNO"].ToString().Trim().ToUpper() ) )
						{
							pKeyIndex = Convert.ToInt32( view["ATTR_KEY_SEQ"] );
						}
					}

					//促成栏（栏+物理说明栏）。
					columnDesc = Convert.ToString( view["COLUMN_DESC"] ).Trim();
					if( !string.IsNullOrEmpty( columnDesc ) )
					{
						attributeName += string.Format( " ({0})", columnDesc );
					}

					//属性（属性+类型）。
					node.Nodes.Add( new SchemaNode( type, attributeName, view.Row, pKeyIndex ) );
				}

				// UpdateTableInfo runs only after the children exist; DragDropFieldBinded is the
				// flag the answer handler checks on the physical path.
				node.UpdateTableInfo();
				node.TableInfo.DragDropFieldBinded = true;
			}
			catch( Exception e )
			{
				MessageBoxEx.ShowError( this, e.Message, null );
			}
			finally
			{
				info.Node.TreeView.EndUpdate();
			}
		}

		/// <summary>
		/// Handles the two physical answers for one node, columns and key columns. SetColumnList is
		/// given the table with a flag saying which kind it is and reports whether binding can go
		/// ahead; only then are the children rebuilt from node.ColumnList, with key positions
		/// looked up in node.PKColumnList.
		/// </summary>
		private void BindAttributeListEx( RequestArgs reqeust, CoreExecuteTagInfo info )
		{
			try
			{
				if( reqeust.Status.Code != enErrorCode.errNone )
				{
					MessageBoxEx.ShowError(this
									 , ResourceHelper.getString( "MSG_SERVICE_CALL_FAIL", "" )
									 , reqeust.Status.ErrorMessage
					);

					info.Node.Nodes.Clear();
					return;
				}

				DataTable table = reqeust.DataTable;
				if( table == null ) return;

				info.Node.TreeView.BeginUpdate();


				SchemaNode node = info.Node;
				bool canBind = false;

				if( info.ExecuteTagType == enExecuteTagType.AttributesReadPhysicalPK )
				{
					canBind = node.SetColumnList( table, true );
				}
				else if( info.ExecuteTagType == enExecuteTagType.AttributesReadPhysical )
				{
					canBind = node.SetColumnList( table, false );
				}


				if( canBind )
				{
					node.Nodes.Clear();

					// Rows come from the list stored on the node, not from this answer, because
					// this answer may be the key-column one.
					table = node.ColumnList;

					//类（属性型式）
					enNodeType type = enNodeType.Dimension;
					string dataType = "";
					string attributeName = "";
					string columnDesc = "";
					int pKeyIndex = 0;
					enDataType columntype;

					foreach( DataRowView view in table.DefaultView )
					{
						dataType = Convert.ToString( view["DATA_TYPE"] ).ToUpper();
						attributeName = Convert.ToString( view["COLUMN_NAME"] ).Trim();


						columntype = TableFieldInfo.getDataType( dataType );
						if( columntype == enDataType.Number ) type = enNodeType.Measure;
						else if( columntype == enDataType.DateTime ) type = enNodeType.Period;
						else type = enNodeType.Dimension;

						// 设置PKEY指标。
						pKeyIndex = -1;
						// The key lookup compares the bare column name, before the description is
						// appended below; POSITION gives the key order and -1 means not a key. A
						// conversion error leaves the column as a non-key.
						if( node.PKColumnList != null )
						{
							try
							{
								foreach( DataRowView item in node.PKColumnList.DefaultView )
								{
									if( attributeName.Equals( Convert.ToString( item["COLUMN_NAME"] ).Trim() ) )
									{
										pKeyIndex = Convert.ToInt32( item["POSITION"] );
										break;
									}
								}
							}
							catch( Exception )
							{
							}
						}

						//促成栏（栏+物理说明栏）。
						columnDesc = Convert.ToString( view["COLUMN_DESC"] ).Trim();
						if( !string.IsNullOrEmpty( columnDesc ) )
						{
							attributeName += string.Format( " ({0})", columnDesc );
						}

						//属性（属性+类型）。   
						node.Nodes.Add( new SchemaNode( type, attributeName, view.Row, pKeyIndex ) );
					}

					// Both stored lists are dropped once they have been used.
					node.ColumnList = null;
					node.PKColumnList = null;

					node.UpdateTableInfo();
					node.TableInfo.DragDropFieldBinded = true;
				}
			}
			catch( Exception e )
			{
				MessageBoxEx.ShowError( this, e.Message, null );
			}
			finally
			{
				info.Node.TreeView.EndUpdate();
			}
		}

		#endregion---　处理搜索的结束

		#region ﾍ---Diagrambuilders."图表控件初始化。 ","Diagram control initialization.
		/// <summary>
		/// 图表控件初始化。
        /// </summary>
		private void initDiagramControl()
		{
			// Creates the diagram only once; NewFile calls this too, so it also works before Load.
			if( mDiagramControl != null ) return;

			// ----------------------------------------------------------------------
			// 针对控件的创作与属性指定。
			mDiagramControl					= new DiagramControl();
			mDiagramControl.AllowDrop		= true;
			mDiagramControl.AutoScroll		= true;
			mDiagramControl.BackColor		= System.Drawing.Color.White;
			mDiagramControl.BackgroundType	= QB.Diagramming.Core.CanvasBackgroundTypes.Default;
			mDiagramControl.Dock			= System.Windows.Forms.DockStyle.Fill;
			mDiagramControl.Document		= new DiagramDocument();
			mDiagramControl.EnableAddConnection				= false;
			mDiagramControl.Location						= new System.Drawing.Point( 0, 0 );
			mDiagramControl.Magnification					= new System.Drawing.SizeF( 100F, 100F );
			mDiagramControl.Name							= "mDiagramControl";
			mDiagramControl.Origin							= new System.Drawing.Point( 0, 0 );
			mDiagramControl.ShowPage						= false;
			mDiagramControl.ShowRulers						= false;
			mDiagramControl.Size							= new System.Drawing.Size( 10000, 10000 );
			mDiagramControl.TabIndex						= 0;
			mDiagramControl.VisibleWhereTab					= true;
			mDiagramControl.LanguageID						= ResourceHelper.getDiagramLanguageId();
			mDiagramControl.Version							= "3.1";
			mDiagramControl.VisibleCalc						= true;


			// ----------------------------------------------------------------------
			// 赋予评论控制。
			FSortSetting.DiagramControl     = mDiagramControl;
			// The setting tabs share this diagram control. The option tab also gets the settings
			// object held now, so a ConnectionSetting replaced later does not reach it.
			FGroupBySetting.DiagramControl  = mDiagramControl;
			FOptionSetting.DiagramControl   = mDiagramControl;
			FOptionSetting.Setting          = mConnectionSetting;
			FOutFields.DiagramControl       = mDiagramControl;


			// 注册代表函数。
            mDiagramControl.OnJoinProperty += new DiagramControl.EventJoinProperty(mDiagramControl_OnJoinProperty);

            // Field checks, dialog edits, added or removed entries and join changes all regenerate
            // the SQL through fnShowResult; object selection goes to propertyGrid1.
            mDiagramControl.OnFieldStateChange += new EventHandler<TableFieldInfoStatusChangeEventArgs>(mDiagramControl_OnFieldStateChange);

            mDiagramControl.OnDialogEventChange += new EventHandler<OnDialogEventChangeArgs>(mDiagramControl_OnDialogEventChange);

            mDiagramControl.OnDiagramEntryChanged += new EventHandler<DiagramEntryChangeEventArgs>(mDiagramControl_OnDiagramEntryChanged);

            mDiagramControl.OnPropertieObjectChange += new DiagramControl.EventPropertieObjectChange(mDiagramControl_OnPropertieObjectChange);

			// ----------------------------------------------------------------------
			// 注购造成图边（图边）。
			this.pnlDiagram.Controls.Add( mDiagramControl );
			mDiagramControl.Dock = DockStyle.Fill;

			// ----------------------------------------------------------------------
			// 给择股（择股）。
			this.FSortSetting.OnChangeSetting  += new EventHandler<EventArgs>( FSortSetting_OnChangeSetting  );
			// Each settings tab reports its changes back through these handlers.
			this.FGroupBySetting.OnChangeSetting += new EventHandler<EventArgs>( FGroupBySetting_OnChangeSetting  );
			this.FOptionSetting.OnChangeSetting  += new EventHandler<EventArgs>( FOptionSetting_OnChangeSetting  );
			this.FOutFields.OnChangeSetting      += new EventHandler<EventArgs>( FOutFields_OnChangeSetting      );
		}

		/// <summary>
		/// 框架对象载入后的代表函数。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mDiagramControl_OnDiagramEntryChanged( object sender, DiagramEntryChangeEventArgs e )
		{
			try
			{
				// When entries are removed, unchecked fields of removed table shapes leave the
				// group and sort column lists so the query no longer refers to them; the SQL is
				// regenerated either way and errors are swallowed.
				if( e.IsRemoved == true )
				{
					if( e.Entries != null )
					{
						for( int i = 0; i < e.Entries.Length; i++ )
						{
							if( e.Entries[ i ] is TableShape )
							{
								TableShape shape = e.Entries[ i ] as TableShape;
								if( shape != null )
								{
									if( shape.Info != null )
									{
										foreach( TableFieldInfo field in shape.Info.Fields )
										{
											if( field.Checked == false )
											{
												if( mDiagramControl.Document.GroupColumns.Contains( field ) )
												{
													mDiagramControl.Document.GroupColumns.Remove( field );
												}
												if( mDiagramControl.Document.SortColumns.Contains( field ) )
												{
													mDiagramControl.Document.SortColumns.Remove( field );
												}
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
			catch ( Exception ) { }
		}

		/// <summary>
		/// 属性窗体改变后的代表函数。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="selectedObject"></param>
		private void mDiagramControl_OnPropertieObjectChange( object sender, object selectedObject )
		{
			// Whatever the diagram selects is shown for editing in the property grid.
			propertyGrid1.SelectedObject = selectedObject;
		}

		/// <summary>
		/// UI选择更改后对象窗口的文件上传事件。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FOutFields_OnChangeSetting( object sender, EventArgs e )
		{
			fnShowResult();

			// queryoption情报初始化
            mFieldSelectCount = 0;

            // Recomputes the running maximum, since the selection tab may have reordered outputs:
            // checked fields with orders 2 and 5 give 5, so the next checked field gets 6.
            foreach (TableInfo info in mDiagramControl.Document.Tables)
            {
                foreach (TableFieldInfo field in info.Fields)
                {
                    if (field.Checked)
                    {
                        mFieldSelectCount = Math.Max(field.SelectOutOrder, mFieldSelectCount);
                    }
                }
            }
		}

		private void mDiagramControl_OnDialogEventChange( object sender, OnDialogEventChangeArgs e )
		{
			fnShowResult();
		}

		/// <summary>
		/// 用户查询选项完成一项的损失事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FOptionSetting_OnChangeSetting( object sender, EventArgs e )
		{
			// An option string that differs from the last saved one flags a save, which happens
			// when Diagram, Selection or Sorting is shown next.
			mUserOption = FOptionSetting.GetUserQueryOption();
            if (mUserOption.getValueString() != mBeforeOptions)
            {
                mNeedUserOptionSave = true;
            }
			fnShowResult();
		}

        /// <summary>
		/// 组成事件完成事件。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FGroupBySetting_OnChangeSetting( object sender, EventArgs e )
		{
			// Grouping changes run the same option comparison as the option tab.
			mUserOption = FOptionSetting.GetUserQueryOption();
            if (mUserOption.getValueString() != mBeforeOptions)
            {
                mNeedUserOptionSave = true;
            }
			fnShowResult();
		}

		/// <summary>
		/// FSortSetting更改后的依赖事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void     FSortSetting_OnChangeSetting( object sender, EventArgs e )
		{
			fnShowResult();
		}

		/// <summary>
		/// 处理字段状态的改变
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mDiagramControl_OnFieldStateChange( object sender, TableFieldInfoStatusChangeEventArgs e )
		{
			try
			{
                // Newly checked fields get the next output order, and unchecked ones leave the
                // group and sort lists. Example: with a count of 3, checking two fields gives them
                // 4 and 5.
                foreach (TableFieldInfo info in e.TableFields)
                {
                    if (info.Checked)
                    {
                        info.SelectOutOrder = ++mFieldSelectCount;
                    }
                    else
                    {
                        if (mDiagramControl.Document.GroupColumns.Contains(info))
                        {
                            mDiagramControl.Document.GroupColumns.Remove(info);
                        }
                        if (mDiagramControl.Document.SortColumns.Contains(info))
                        {
                            mDiagramControl.Document.SortColumns.Remove(info);
                        }
                    }
                }
				
				fnShowResult();
			}
			catch ( Exception ) { }
		}

		/// <summary>
        /// 连接属性变更的处理。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="selectedObject"></param>
		private void mDiagramControl_OnJoinProperty( object sender, object selectedObject )
		{
			fnShowResult();
		}

		private void ShowProgressBar()
		{
		}

		private void HideProgressBar()
		{
		}

		#endregion------- --扩大控制，维护目录--dias-

		#region -- to控件的对象和控件上传事件
		/// <summary>
		/// 顶部按钮的Selectet Changed代表事件。 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tabTopBuilder_SelectedIndexChanged( object sender, EventArgs e )
		{
			// Entering a tab reloads that tab from the document; pending option changes are
			// written only when tab 0, 1 or 2 is entered.
			switch( tabTopBuilder.SelectedIndex )
			{
			case 0:
                if (mNeedUserOptionSave) writeUserOption();
				break;
			case 1:
				FOutFields.ReadDocument();
                if (mNeedUserOptionSave) writeUserOption();
				break;
			case 2:
				FSortSetting.ReadDocument();
                if (mNeedUserOptionSave) writeUserOption();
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
		/// 底层按钮器材的“所选代表”事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tabBottomOutput_SelectedIndexChanged( object sender, EventArgs e )
		{
			try
			{
				// Index 1 is the Data tab: the running request is cancelled, pending node loads
				// are forgotten, a one-row Loading table is shown and the SQL runs for at most
				// MAX_RECORD rows. Leaving the tab also cancels.
				if( tabBottomOutput.SelectedIndex == 1 )
				{
					if( mConnection != null )
					{
						string sql = getQuery();
						if( !string.IsNullOrEmpty( sql ) )
						{
							// 删除行。
							FDataView.Columns.Clear();
							FDataView.DataSource = null;

							// 数据显示。
							DataTable table = new DataTable();
							// This single-row table is what the DataPreView error path looks for
							// when it shows the error in place.
							table.Columns.Add("DATA", typeof(string));
							table.Rows.Add( new object[] { ResourceHelper.getString( "LOADING_TITLE", "Loading..." ) } );
							FDataView.DataSource = table.DefaultView;
							FDataView.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
							FDataView.Columns[0].HeaderText = "";

							// After Cancel, pending tree loads are cleared so those nodes can be
							// requested again.
							mConnection.Cancel();
							mPendingNodes.Clear();
							mConnection.Execute(
								ConnectionSetting.DBMSCODE
								, sql
								, new CoreExecuteTagInfo(enExecuteTagType.DataPreView)
								, ConnectionSetting.MAX_RECORD
								, enCacheOption.NoCache
								, enDBType.MSSQL
							);
						}
					}
				}
				else
				{
					// 如果其他都申请告诉我取消请求 
					if( mConnection != null )
					{
						mConnection.Cancel();
						mPendingNodes.Clear();
					}
				}
			}
			catch ( Exception ) { }
		}

		/// <summary>
		/// 显示查询结果
		/// </summary>
		private void fnShowResult()
		{
			try
			{
				// Switching to the SQL tab fires tabBottomOutput_SelectedIndexChanged when the
				// Data tab was showing, which cancels the preview and the pending loads.
				tabBottomOutput.SelectedIndex = 0;
				FQueryPreview.SQL         = this.getQuery();
			}
			catch ( Exception ) { }
		}

		#endregion---处理控件的事件

		#region ---　生成器引擎
		
		public string getQuery()
		{
            try
            {
                // Builds SQL for the DBMS type and SID, passing meta links only outside
                // MATRIXJDBC; any failure yields an empty string, which the Data tab treats as
                // nothing to run.
                QueryHelper qHelper = QueryHelperFactory.getQueryHelper(ConnectionSetting.DBType, ConnectionSetting.DBMSSID);

                qHelper.Document = mDiagramControl.Document;
                if (QueryBuilderControl.ConnectionSetting.SchemaServiceType != enSchemaMethod.MATRIXJDBC)
                {
                    qHelper.MetaLinks = mMetaLinks;
                }

                string sql = qHelper.BuildQuery();

                return sql;
            }
            catch ( Exception ) { return string.Empty; }
		}

		public string getDiagramXML()
		{
			return mDiagramControl.Document.GetXmlString();
		}

        public void setDiagramXML(string xml)
        {
            // Before the diagram exists the XML is kept and opened later in UIMain_Load.
            if (mDiagramControl == null)
            {
                mDiagramXML = xml;
            }
            else mDiagramControl.OpenDocumentByXML(xml);
        }

        public void Save()
        {
            // With no known file name, Save asks for one through SaveAs.
            if (!string.IsNullOrEmpty(mLocalSaveFileName))
            {
                mDiagramControl.SaveAs(mLocalSaveFileName);
            }
            else
            {
                SaveAs();
            }
        }

		/// <summary>
		/// Saveas。
		/// </summary>
		public void SaveAs()
		{
			try
			{
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.RestoreDirectory = true;
				dlg.Filter = "Query Builder File (*.mqb)|*.mqb";
				if ( dlg.ShowDialog() == DialogResult.OK )
				{
					mDiagramControl.SaveAs( dlg.FileName );
					// The file name is stored only after a successful save, and then listeners are
					// told.
					mLocalSaveFileName = dlg.FileName;
					NotifyOnFileNameChanged();
				}
			}
			catch ( Exception ex )
			{
				MessageBoxEx.ShowError( this, ex.Message, null );
			}
		}

		public string getChangeFileName()
		{
			// Returns the file name without its directory, or empty when nothing has been opened
			// or saved.
			if( string.IsNullOrEmpty( mLocalSaveFileName ) ) return "";
			else
			{
				FileInfo fileInfo = new FileInfo( mLocalSaveFileName );
				return fileInfo.Name;
			}
		}

		private void NotifyOnFileNameChanged()
		{
			if ( OnFileNameChanged != null )
			{
				OnFileNameChanged( this, new EventArgs() );
			}
		}

		/// <summary>
		/// Raised after SaveAs, OpenFile and NewFile change the current file name.
		/// </summary>
		public event EventHandler<EventArgs> OnFileNameChanged;

		/// <summary>
		/// 打开图表文件。
		/// </summary>
		public void OpenFile()
		{
			try
			{
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.RestoreDirectory = true;
				// Accepts .mqb and .mtd files.
				dlg.Filter = "Query Builder File|*.mqb;*.mtd";
				if ( dlg.ShowDialog() == DialogResult.OK )
				{
					mDiagramControl.Open( dlg.FileName );
					// After opening, meta links are read again, which also reloads the schema tree
					// through BindMetaLinks, and both tab controls return to their first page.
					mLocalSaveFileName = dlg.FileName;

					NotifyOnFileNameChanged();

					//首先查看MetaLink

					this.readMetaLinks();

					//查看所有POP-UP窗口。
					tabTopBuilder.SelectedIndex = 0;
					tabBottomOutput.SelectedIndex = 0;

					// Restores the output-order counter from the loaded fields, so new checks
					// continue after the highest order.
					mFieldSelectCount = 0;
					foreach ( TableInfo tableinfo in mDiagramControl.Document.Tables )
					{
						foreach ( TableFieldInfo field in tableinfo.Fields )
						{
							if ( field.Checked )
							{
                                mFieldSelectCount = Math.Max(field.SelectOutOrder, mFieldSelectCount);
							}
						}
					}

					// Reapplies the user's stored options to the option tab.
					if( mUserOption != null )
					{
						FOptionSetting.SetUserQueryOption( mUserOption );
					}

					fnShowResult();
				}
			}
			catch ( Exception ) { }
		}

        /// <summary>
        /// NewFile()。
        /// </summary>
		public void NewFile()
		{
			// Resets like OpenFile, but with an empty document and file name; it works before Load
			// because initDiagramControl creates the control on demand.
			mFieldSelectCount = 0;

			initDiagramControl();
			mDiagramControl.NewDocument();
			mLocalSaveFileName = "";
			NotifyOnFileNameChanged();

			// 首先查看MetaLink
			this.readMetaLinks();

			//查看所有POP-UP窗口。
			tabTopBuilder.SelectedIndex = 0;
			tabBottomOutput.SelectedIndex = 0;

			if( mUserOption != null )
			{
				FOptionSetting.SetUserQueryOption( mUserOption );
			}

			fnShowResult();
		}
		
		#endregion

		/// <summary>
		/// 创建用户选项情报。
		/// </summary>
		private void readUserOption()
		{
            try
            {
                CoreExecuteTagInfo info = new CoreExecuteTagInfo(enExecuteTagType.ReadUserOption);
                // Reads the OP_VALUE stored for this user under QB_USER_OPTION; quotes in the user
                // code are doubled for the SQL literal.
                string sql = string.Format(" SELECT OP_VALUE "
                                      + " FROM MTX_PORTAL_OPTION"
                                      + " WHERE OP_CODE='QB_USER_OPTION'"
                                      + " AND CREATE_CODE = '{0}' ", mConnectionSetting.UserCode.Replace("'", "''")
                );

                mConnection.Execute(
                    "MTXRPTY"
                    , sql
                    , info
                    , 0
                    , enCacheOption.NoCache
                    , enDBType.MSSQL
                );
            }
            catch
            {
            }
		}

		/// <summary>
		/// 创建用户选项情报。
		/// </summary>
		private void BindReadUserOption( RequestArgs args )
		{
			try
			{
				if( args.Status.Code != enErrorCode.errNone )
				{
					return;
				}

				string value = "";

				// Only the first row's first column is used; no rows or an empty value keeps the
				// current options.
				foreach ( DataRowView view in args.DataTable.DefaultView )
				{
					value = view[ 0 ] == null ? "" : view[ 0 ].ToString();
					break;
				}

				if ( !string.IsNullOrEmpty( value ) )
				{
					mUserOption = new UserQueryOption( value );
					FOptionSetting.SetUserQueryOption( mUserOption );
				}
			}
			catch ( Exception ) { }
		}

		/// <summary>
		/// 使用者选项存储修改事件。
		/// </summary>
		private void writeUserOption()
		{
            try
            {
                // Records the saved string and clears the flag before sending, so later edits are
                // compared against this value.
                mBeforeOptions = mUserOption.getValueString();
                mNeedUserOptionSave = false;

                CoreExecuteTagInfo info = new CoreExecuteTagInfo(enExecuteTagType.WriteUserOption);
                StringBuilder sb = new StringBuilder(4000);

                // Deletes and reinserts the user's option row in one DML batch; the answer is
                // tagged WriteUserOption, which the answer handler only logs on failure.
                sb.Append(" DELETE FROM MTX_PORTAL_OPTION  ");
                sb.Append(" WHERE OP_CODE='QB_USER_OPTION'  ");
                sb.AppendFormat("   AND CREATE_CODE = '{0}'<@r@> ", mConnectionSetting.UserCode.Replace("'", "''"));
                sb.Append(" INSERT INTO MTX_PORTAL_OPTION (OP_CODE,OP_DEFAULT_VALUE,OP_VALUE,CREATE_CODE) ");
                sb.AppendFormat(" VALUES ('QB_USER_OPTION','QueryBuilder User Option', '{0}' ,'{1}') ", (mUserOption.getValueString() ?? "").Replace("'", "''"), mConnectionSetting.UserCode.Replace("'", "''"));

                mConnection.ExecuteDML(
                    "MTXRPTY"
                    , sb.ToString()
                    , info
                );
            }
            catch
            {
            }
		}

        /// <summary>
		/// 获取和DBMS相关的情报。
		/// </summary>
		private void readDbmsInfo()
		{
            try
            {
                CoreExecuteTagInfo info = new CoreExecuteTagInfo(enExecuteTagType.ConnectionInfo);
                // Looks up the product name for DBMSCODE by joining MTX_DBMS to MTX_PRODUCT.
                string sql = string.Format(" SELECT T2.PRODUCT_NAME"
                                      + " FROM MTX_DBMS T1"
                                
                                      + " INNER JOIN MTX_PRODUCT T2"
                                      + " ON T1.PRODUCT_NO = T2.PRODUCT_NO "

                                      + " WHERE T1.DBMS_CODE ='{0}' "
                                      , mConnectionSetting.DBMSCODE.Replace("'","''")
                );

                mConnection.Execute(
                    "MTXRPTY"
                    , sql
                    , info
                    , 0
                    , enCacheOption.NoCache
                    , enDBType.MSSQL
                );
            }
            catch
            {
            }
		}

		/// <summary>
		/// 获取与DBMS相关的情报、结果处理程序。
		/// </summary>
		private void BindDbmnsInfo( RequestArgs e )
		{
			try
			{
				if( e.Status.Code != enErrorCode.errNone )
				{
					return;
				}

				string value = "";

				foreach( DataRowView view in e.DataTable.DefaultView )
				{
					value = view[ 0 ] == null ? "" : view[ 0 ].ToString();
					break;
				}

				// Hosts receive the product name, or an empty string when no row came back.
				if ( OnServerInfoReadEnd != null )
				{
					OnServerInfoReadEnd( this, new ServerInfoEventArgs( value ) );
				}
			}
			catch ( Exception ) { }
		}

		/// <summary>
		/// Carries the product name read by readDbmsInfo to OnServerInfoReadEnd handlers.
		/// </summary>
		public class ServerInfoEventArgs : EventArgs
		{
			public ServerInfoEventArgs( string name )
			{
				DBMS_NAME = name;
			}
			public string DBMS_NAME { get; set; }
		}

		public event EventHandler<ServerInfoEventArgs> OnServerInfoReadEnd;
        
        /// <summary>
        /// Asks for the meta-link rows; the answer goes to BindMetaLinks, which then asks for the
        /// schema list. Exceptions, including those from a missing connection, are swallowed.
        /// </summary>
        private void readMetaLinks() {
            try
            {
                CoreExecuteTagInfo info = new CoreExecuteTagInfo(enExecuteTagType.ReadMetaLinks);
                string sql = RepositoryQuery.getMetaLinkSQL();

                mConnection.Execute(
                    "MTXRPTY"
                    , sql
                    , info
                    , 0
                    , enCacheOption.NoCache
                    , enDBType.MSSQL
                );
            }
            catch
            {
            }
        }

        private void BindMetaLinks(RequestArgs e)
        {
            // A null table leaves no links, and every lookup in this control checks for null
            // first.
            mMetaLinks = e.DataTable;

            //连接的方式
            CoreExecuteTagInfo info = new CoreExecuteTagInfo(enExecuteTagType.SchemaRead);
            // The schema list comes from service S001 under MATRIXJDBC or from a repository query
            // otherwise, and both answers go to BindSchemaList.
            switch (QueryBuilderControl.ConnectionSetting.SchemaServiceType)
            {
                case enSchemaMethod.MATRIXJDBC:
                    // MatrixJDBC
                    ShowProgressBar();
                    mConnection.ExecuteService(
                        "S001"
                        , info
                        , ConnectionSetting.DBType
                        , ConnectionSetting.DBMSCODE
                        , ""
                        , ""
                        , ""
                        , ""
                        , ""
                        , ""
                        , ""
                        , ""
                    );
                    break;

                case enSchemaMethod.MATRIXExtension:
                case enSchemaMethod.IXRIRIA:
                    // “MetaExtension”采用的型式
                    ShowProgressBar();
                    string sql = RepositoryQuery.getSchemaList(
                        ConnectionSetting.RepositoryProperty.DBType
                        , ConnectionSetting.DBMSSID
                        , ConnectionSetting.UserCode
                        , ConnectionSetting.UserDeptPath
                    );

                    mConnection.Execute(
                        "MTXRPTY"
                        , sql
                        , info
                        , 0
                        , enCacheOption.NoCache
                        , enDBType.MSSQL
                    );

                    break;
            }
            
        }

		/// <summary>
		/// Disposes the designer components; child controls are disposed by the base class.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Designer layout: the left panel holds the keyword box, the Filter button and both schema
		/// trees stacked in panel1, with Filter keeping only one tree visible. The right side
		/// splits into the top builder tabs and the bottom SQL and Data tabs.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( UIMain ) );
			this.FsplitMain = new System.Windows.Forms.SplitContainer();
			this.tableLayoutPanelSchema = new System.Windows.Forms.TableLayoutPanel();
			this.txtKeyword = new System.Windows.Forms.TextBox();
			this.btnFilter = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.treeSchemaSearchView = new QueryBuilderControl.UI.SchemaTreeView();
			this.imageList1 = new System.Windows.Forms.ImageList( this.components );
			this.treeSchemaView = new QueryBuilderControl.UI.SchemaTreeView();
			this.FSplitDiagram = new System.Windows.Forms.SplitContainer();
			this.tabTopBuilder = new System.Windows.Forms.TabControl();
			this.tabPageQueryBuilder = new System.Windows.Forms.TabPage();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.pnlDiagram = new System.Windows.Forms.Panel();
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.tabPageOutPut = new System.Windows.Forms.TabPage();
			this.FOutFields = new UIOutFields();
			this.tabPageSort = new System.Windows.Forms.TabPage();
			this.FSortSetting = new UISortSetting();
			this.tabPageGroupOF = new System.Windows.Forms.TabPage();
			this.FGroupBySetting = new UIGroupBySetting();
			this.tabPageOption = new System.Windows.Forms.TabPage();
			this.FOptionSetting = new UIOptionSetting();
			this.tabBottomOutput = new System.Windows.Forms.TabControl();
			this.tabPageQueryView = new System.Windows.Forms.TabPage();
			this.FQueryPreview = new UIQueryView();
			this.tabPageDataView = new System.Windows.Forms.TabPage();
			this.FDataView = new DataGridViewEx();
			( (System.ComponentModel.ISupportInitialize)( this.FsplitMain ) ).BeginInit();
			this.FsplitMain.Panel1.SuspendLayout();
			this.FsplitMain.Panel2.SuspendLayout();
			this.FsplitMain.SuspendLayout();
			this.tableLayoutPanelSchema.SuspendLayout();
			this.panel1.SuspendLayout();
			( (System.ComponentModel.ISupportInitialize)( this.FSplitDiagram ) ).BeginInit();
			this.FSplitDiagram.Panel1.SuspendLayout();
			this.FSplitDiagram.Panel2.SuspendLayout();
			this.FSplitDiagram.SuspendLayout();
			this.tabTopBuilder.SuspendLayout();
			this.tabPageQueryBuilder.SuspendLayout();
			( (System.ComponentModel.ISupportInitialize)( this.splitContainer1 ) ).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.tabPageOutPut.SuspendLayout();
			this.tabPageSort.SuspendLayout();
			this.tabPageGroupOF.SuspendLayout();
			this.tabPageOption.SuspendLayout();
			this.tabBottomOutput.SuspendLayout();
			this.tabPageQueryView.SuspendLayout();
			this.tabPageDataView.SuspendLayout();
			( (System.ComponentModel.ISupportInitialize)( this.FDataView ) ).BeginInit();
			this.SuspendLayout();
			// 
			// FsplitMain
			// 
			this.FsplitMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FsplitMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.FsplitMain.Location = new System.Drawing.Point( 0, 0 );
			this.FsplitMain.Name = "FsplitMain";
			this.FsplitMain.Panel1.Controls.Add( this.tableLayoutPanelSchema );
			this.FsplitMain.Panel2.Controls.Add( this.FSplitDiagram );
			this.FsplitMain.Size = new System.Drawing.Size( 932, 729 );
			this.FsplitMain.SplitterDistance = 278;
			this.FsplitMain.TabIndex = 0;
			// 
			// tableLayoutPanelSchema
			// 
			this.tableLayoutPanelSchema.ColumnCount = 2;
			this.tableLayoutPanelSchema.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
			this.tableLayoutPanelSchema.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Absolute, 80F ) );
			this.tableLayoutPanelSchema.Controls.Add( this.txtKeyword, 0, 0 );
			this.tableLayoutPanelSchema.Controls.Add( this.btnFilter, 1, 0 );
			this.tableLayoutPanelSchema.Controls.Add( this.panel1, 0, 1 );
			this.tableLayoutPanelSchema.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelSchema.Location = new System.Drawing.Point( 0, 0 );
			this.tableLayoutPanelSchema.Name = "tableLayoutPanelSchema";
			this.tableLayoutPanelSchema.RowCount = 2;
			this.tableLayoutPanelSchema.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Absolute, 25F ) );
			this.tableLayoutPanelSchema.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
			this.tableLayoutPanelSchema.Size = new System.Drawing.Size( 278, 729 );
			this.tableLayoutPanelSchema.TabIndex = 0;
			// 
			// txtKeyword
			// 
			this.txtKeyword.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtKeyword.Location = new System.Drawing.Point( 1, 1 );
			this.txtKeyword.Margin = new System.Windows.Forms.Padding( 1 );
			this.txtKeyword.Name = "txtKeyword";
			this.txtKeyword.Size = new System.Drawing.Size( 196, 21 );
			this.txtKeyword.TabIndex = 1;
			// 
			// btnFilter
			// 
			this.btnFilter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.btnFilter.Location = new System.Drawing.Point( 199, 1 );
			this.btnFilter.Margin = new System.Windows.Forms.Padding( 1 );
			this.btnFilter.Name = "btnFilter";
			this.btnFilter.Size = new System.Drawing.Size( 78, 23 );
			this.btnFilter.TabIndex = 2;
			this.btnFilter.Text = "Filter";
			this.btnFilter.UseVisualStyleBackColor = true;
			// 
			// panel1
			// 
			this.tableLayoutPanelSchema.SetColumnSpan( this.panel1, 2 );
			this.panel1.Controls.Add( this.treeSchemaSearchView );
			this.panel1.Controls.Add( this.treeSchemaView );
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point( 3, 28 );
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size( 272, 698 );
			this.panel1.TabIndex = 5;
			// 
			// treeSchemaSearchView
			// 
			this.treeSchemaSearchView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeSchemaSearchView.ImageIndex = 0;
			this.treeSchemaSearchView.ImageList = this.imageList1;
			this.treeSchemaSearchView.Location = new System.Drawing.Point( 0, 0 );
			this.treeSchemaSearchView.Name = "treeSchemaSearchView";
			this.treeSchemaSearchView.SelectedImageIndex = 0;
			this.treeSchemaSearchView.Size = new System.Drawing.Size( 272, 698 );
			this.treeSchemaSearchView.TabIndex = 4;
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "imageList1.ImageStream" ) ) );
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName( 0, "DataBase.png" );
			this.imageList1.Images.SetKeyName( 1, "Schema.png" );
			this.imageList1.Images.SetKeyName( 2, "table.png" );
			this.imageList1.Images.SetKeyName( 3, "views.png" );
			this.imageList1.Images.SetKeyName( 4, "synoms.png" );
			this.imageList1.Images.SetKeyName( 5, "Dimension.png" );
			this.imageList1.Images.SetKeyName( 6, "Measure.png" );
			this.imageList1.Images.SetKeyName( 7, "Period.png" );
			this.imageList1.Images.SetKeyName( 8, "Attribute.png" );
			this.imageList1.Images.SetKeyName( 9, "folder.png" );
			this.imageList1.Images.SetKeyName( 10, "folder_open.png" );
			this.imageList1.Images.SetKeyName( 11, "DimensionC.png" );
			this.imageList1.Images.SetKeyName( 12, "MeasureC.png" );
			this.imageList1.Images.SetKeyName( 13, "AttributeC.png" );
			this.imageList1.Images.SetKeyName( 14, "PeriodC.png" );
			this.imageList1.Images.SetKeyName( 15, "reflesh.png" );
			this.imageList1.Images.SetKeyName( 16, "keyfield.png" );
			// 
			// treeSchemaView
			// 
			this.treeSchemaView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeSchemaView.ImageIndex = 0;
			this.treeSchemaView.ImageList = this.imageList1;
			this.treeSchemaView.Location = new System.Drawing.Point( 0, 0 );
			this.treeSchemaView.Name = "treeSchemaView";
			this.treeSchemaView.SelectedImageIndex = 0;
			this.treeSchemaView.Size = new System.Drawing.Size( 272, 698 );
			this.treeSchemaView.TabIndex = 3;
			// 
			// FSplitDiagram
			// 
			this.FSplitDiagram.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FSplitDiagram.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.FSplitDiagram.Location = new System.Drawing.Point( 0, 0 );
			this.FSplitDiagram.Name = "FSplitDiagram";
			this.FSplitDiagram.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.FSplitDiagram.Panel1.Controls.Add( this.tabTopBuilder );
			this.FSplitDiagram.Panel2.Controls.Add( this.tabBottomOutput );
			this.FSplitDiagram.Size = new System.Drawing.Size( 650, 729 );
			this.FSplitDiagram.SplitterDistance = 479;
			this.FSplitDiagram.TabIndex = 0;
			// 
			// tabTopBuilder
			// 
			this.tabTopBuilder.Controls.Add( this.tabPageQueryBuilder );
			this.tabTopBuilder.Controls.Add( this.tabPageOutPut );
			this.tabTopBuilder.Controls.Add( this.tabPageSort );
			this.tabTopBuilder.Controls.Add( this.tabPageGroupOF );
			this.tabTopBuilder.Controls.Add( this.tabPageOption );
			this.tabTopBuilder.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabTopBuilder.Location = new System.Drawing.Point( 0, 0 );
			this.tabTopBuilder.Multiline = true;
			this.tabTopBuilder.Name = "tabTopBuilder";
			this.tabTopBuilder.SelectedIndex = 0;
			this.tabTopBuilder.Size = new System.Drawing.Size( 650, 479 );
			this.tabTopBuilder.TabIndex = 0;
			this.tabTopBuilder.SelectedIndexChanged += new System.EventHandler( this.tabTopBuilder_SelectedIndexChanged );
			// 
			// tabPageQueryBuilder
			// 
			this.tabPageQueryBuilder.Controls.Add( this.splitContainer1 );
			this.tabPageQueryBuilder.Location = new System.Drawing.Point( 4, 22 );
			this.tabPageQueryBuilder.Name = "tabPageQueryBuilder";
			this.tabPageQueryBuilder.Padding = new System.Windows.Forms.Padding( 3 );
			this.tabPageQueryBuilder.Size = new System.Drawing.Size( 642, 453 );
			this.tabPageQueryBuilder.TabIndex = 0;
			this.tabPageQueryBuilder.Text = "Diagram";
			this.tabPageQueryBuilder.UseVisualStyleBackColor = true;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer1.Location = new System.Drawing.Point( 3, 3 );
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add( this.pnlDiagram );
			this.splitContainer1.Panel2.Controls.Add( this.propertyGrid1 );
			this.splitContainer1.Size = new System.Drawing.Size( 636, 447 );
			this.splitContainer1.SplitterDistance = 475;
			this.splitContainer1.TabIndex = 1;
			// 
			// pnlDiagram
			// 
			this.pnlDiagram.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlDiagram.Location = new System.Drawing.Point( 0, 0 );
			this.pnlDiagram.Name = "pnlDiagram";
			this.pnlDiagram.Size = new System.Drawing.Size( 475, 447 );
			this.pnlDiagram.TabIndex = 0;
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid1.LineColor = System.Drawing.SystemColors.ControlDark;
			this.propertyGrid1.Location = new System.Drawing.Point( 0, 0 );
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.Size = new System.Drawing.Size( 157, 447 );
			this.propertyGrid1.TabIndex = 0;
			// 
			// tabPageOutPut
			// 
			this.tabPageOutPut.Controls.Add( this.FOutFields );
			this.tabPageOutPut.Location = new System.Drawing.Point( 4, 22 );
			this.tabPageOutPut.Name = "tabPageOutPut";
			this.tabPageOutPut.Padding = new System.Windows.Forms.Padding( 3 );
			this.tabPageOutPut.Size = new System.Drawing.Size( 642, 453 );
			this.tabPageOutPut.TabIndex = 4;
			this.tabPageOutPut.Text = "Selection";
			this.tabPageOutPut.UseVisualStyleBackColor = true;
			// 
			// FOutFields
			// 
			this.FOutFields.DiagramControl = null;
			this.FOutFields.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FOutFields.Location = new System.Drawing.Point( 3, 3 );
			this.FOutFields.Name = "FOutFields";
			this.FOutFields.Size = new System.Drawing.Size( 636, 447 );
			this.FOutFields.TabIndex = 0;
			// 
			// tabPageSort
			// 
			this.tabPageSort.Controls.Add( this.FSortSetting );
			this.tabPageSort.Location = new System.Drawing.Point( 4, 22 );
			this.tabPageSort.Name = "tabPageSort";
			this.tabPageSort.Padding = new System.Windows.Forms.Padding( 3 );
			this.tabPageSort.Size = new System.Drawing.Size( 642, 453 );
			this.tabPageSort.TabIndex = 1;
			this.tabPageSort.Text = "Sorting";
			this.tabPageSort.UseVisualStyleBackColor = true;
			// 
			// FSortSetting
			// 
			this.FSortSetting.AllowDrop = true;
			this.FSortSetting.DiagramControl = null;
			this.FSortSetting.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FSortSetting.ForeColor = System.Drawing.SystemColors.ControlText;
			this.FSortSetting.Location = new System.Drawing.Point( 3, 3 );
			this.FSortSetting.Name = "FSortSetting";
			this.FSortSetting.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.FSortSetting.Size = new System.Drawing.Size( 636, 447 );
			this.FSortSetting.TabIndex = 0;
			// 
			// tabPageGroupOF
			// 
			this.tabPageGroupOF.Controls.Add( this.FGroupBySetting );
			this.tabPageGroupOF.Location = new System.Drawing.Point( 4, 22 );
			this.tabPageGroupOF.Name = "tabPageGroupOF";
			this.tabPageGroupOF.Padding = new System.Windows.Forms.Padding( 3 );
			this.tabPageGroupOF.Size = new System.Drawing.Size( 642, 453 );
			this.tabPageGroupOF.TabIndex = 2;
			this.tabPageGroupOF.Text = "Grouping";
			this.tabPageGroupOF.UseVisualStyleBackColor = true;
			// 
			// FGroupBySetting
			// 
			this.FGroupBySetting.DiagramControl = null;
			this.FGroupBySetting.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FGroupBySetting.Location = new System.Drawing.Point( 3, 3 );
			this.FGroupBySetting.Name = "FGroupBySetting";
			this.FGroupBySetting.Size = new System.Drawing.Size( 636, 447 );
			this.FGroupBySetting.TabIndex = 0;
			// 
			// tabPageOption
			// 
			this.tabPageOption.Controls.Add( this.FOptionSetting );
			this.tabPageOption.Location = new System.Drawing.Point( 4, 22 );
			this.tabPageOption.Name = "tabPageOption";
			this.tabPageOption.Padding = new System.Windows.Forms.Padding( 3 );
			this.tabPageOption.Size = new System.Drawing.Size( 642, 453 );
			this.tabPageOption.TabIndex = 3;
			this.tabPageOption.Text = "Option";
			this.tabPageOption.UseVisualStyleBackColor = true;
			// 
			// FOptionSetting
			// 
			this.FOptionSetting.DiagramControl = null;
			this.FOptionSetting.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FOptionSetting.Location = new System.Drawing.Point( 3, 3 );
			this.FOptionSetting.Name = "FOptionSetting";
			this.FOptionSetting.Setting = null;
			this.FOptionSetting.Size = new System.Drawing.Size( 636, 447 );
			this.FOptionSetting.TabIndex = 0;
			// 
			// tabBottomOutput
			// 
			this.tabBottomOutput.Controls.Add( this.tabPageQueryView );
			this.tabBottomOutput.Controls.Add( this.tabPageDataView );
			this.tabBottomOutput.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabBottomOutput.Location = new System.Drawing.Point( 0, 0 );
			this.tabBottomOutput.Name = "tabBottomOutput";
			this.tabBottomOutput.SelectedIndex = 0;
			this.tabBottomOutput.Size = new System.Drawing.Size( 650, 246 );
			this.tabBottomOutput.TabIndex = 0;
			this.tabBottomOutput.SelectedIndexChanged += new System.EventHandler( this.tabBottomOutput_SelectedIndexChanged );
			// 
			// tabPageQueryView
			// 
			this.tabPageQueryView.Controls.Add( this.FQueryPreview );
			this.tabPageQueryView.Location = new System.Drawing.Point( 4, 22 );
			this.tabPageQueryView.Name = "tabPageQueryView";
			this.tabPageQueryView.Padding = new System.Windows.Forms.Padding( 3 );
			this.tabPageQueryView.Size = new System.Drawing.Size( 642, 220 );
			this.tabPageQueryView.TabIndex = 0;
			this.tabPageQueryView.Text = "SQL";
			this.tabPageQueryView.UseVisualStyleBackColor = true;
			// 
			// FQueryPreview
			// 
			this.FQueryPreview.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FQueryPreview.Location = new System.Drawing.Point( 3, 3 );
			this.FQueryPreview.Name = "FQueryPreview";
			this.FQueryPreview.Size = new System.Drawing.Size( 636, 214 );
			this.FQueryPreview.SQL = "";
			this.FQueryPreview.TabIndex = 0;
			// 
			// tabPageDataView
			// 
			this.tabPageDataView.Controls.Add( this.FDataView );
			this.tabPageDataView.Location = new System.Drawing.Point( 4, 22 );
			this.tabPageDataView.Name = "tabPageDataView";
			this.tabPageDataView.Padding = new System.Windows.Forms.Padding( 3 );
			this.tabPageDataView.Size = new System.Drawing.Size( 642, 220 );
			this.tabPageDataView.TabIndex = 1;
			this.tabPageDataView.Text = "Data";
			this.tabPageDataView.UseVisualStyleBackColor = true;
			// 
			// FDataView
			// 
			this.FDataView.AllowUserToAddRows = false;
			this.FDataView.AllowUserToDeleteRows = false;
			this.FDataView.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
			this.FDataView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.FDataView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FDataView.GridColor = System.Drawing.SystemColors.Control;
			this.FDataView.Location = new System.Drawing.Point( 3, 3 );
			this.FDataView.Name = "FDataView";
			this.FDataView.RowHeadersVisible = false;
			this.FDataView.RowTemplate.Height = 23;
			this.FDataView.Size = new System.Drawing.Size( 636, 214 );
			this.FDataView.TabIndex = 0;
			// 
			// UIMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 7F, 12F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.FsplitMain );
			this.Name = "UIMain";
			this.Size = new System.Drawing.Size( 932, 729 );
			this.FsplitMain.Panel1.ResumeLayout( false );
			this.FsplitMain.Panel2.ResumeLayout( false );
			( (System.ComponentModel.ISupportInitialize)( this.FsplitMain ) ).EndInit();
			this.FsplitMain.ResumeLayout( false );
			this.tableLayoutPanelSchema.ResumeLayout( false );
			this.tableLayoutPanelSchema.PerformLayout();
			this.panel1.ResumeLayout( false );
			this.FSplitDiagram.Panel1.ResumeLayout( false );
			this.FSplitDiagram.Panel2.ResumeLayout( false );
			( (System.ComponentModel.ISupportInitialize)( this.FSplitDiagram ) ).EndInit();
			this.FSplitDiagram.ResumeLayout( false );
			this.tabTopBuilder.ResumeLayout( false );
			this.tabPageQueryBuilder.ResumeLayout( false );
			this.splitContainer1.Panel1.ResumeLayout( false );
			this.splitContainer1.Panel2.ResumeLayout( false );
			( (System.ComponentModel.ISupportInitialize)( this.splitContainer1 ) ).EndInit();
			this.splitContainer1.ResumeLayout( false );
			this.tabPageOutPut.ResumeLayout( false );
			this.tabPageSort.ResumeLayout( false );
			this.tabPageGroupOF.ResumeLayout( false );
			this.tabPageOption.ResumeLayout( false );
			this.tabBottomOutput.ResumeLayout( false );
			this.tabPageQueryView.ResumeLayout( false );
			this.tabPageDataView.ResumeLayout( false );
			( (System.ComponentModel.ISupportInitialize)( this.FDataView ) ).EndInit();
			this.ResumeLayout( false );
		}

		#endregion
	}
}
