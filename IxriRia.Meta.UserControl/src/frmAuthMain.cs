/*
 * Lets the user pick users, departments and groups from a tree and a checkable grid, and returns
 * the checked rows as SelectedItemList. The tree starts with a department root and a group root,
 * each with a placeholder child. Focusing or expanding a node calls fnGetSubNodes, which sends a
 * request through a Biz object and keeps the returned packet in mCorePacket. The reply arrives
 * later through the shared connection's OnExecuteComplete event, is routed by its command name,
 * fills the grid and, for department and group-list replies, adds child nodes once per node. The
 * OK button turns the checked grid rows into AuthSelectedItem objects, and closing the form
 * detaches the connection handler.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using IxriRia.Meta.Base;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using IxriRia.Meta.Util;
namespace IxriRia.Meta.UserControl
{
    /// <summary>
    /// 권한 선택 메인 화면
    /// </summary>
    public partial class frmAuthMain : BasePopWin
    {
        #region [ Define Private Constants ]

        //가상 필드명
        private const string FLD_TYPE = "TYPE";
        /// <summary>
        /// These names are the grid's column names and also the column names read from every result
        /// DataTable by fnBindData and fnBindChildNodes; FLD_CHECK exists only in the grid.
        /// </summary>
        private const string FLD_CHECK = "CHK";
        private const string FLD_CODE = "CODE";
        private const string FLD_NAME = "NAME2";
        private const string FLD_DESC = "DESC2";

        //고정 테이블 필드명
        private const string TYPE_OF_USER = "U0";
        /// <summary>
        /// Codes compared with the TYPE column: btnOk_Click maps all three to
        /// enAuthSelectedItemType, while fnBindChildNodes turns only department and group rows into
        /// tree nodes.
        /// </summary>
        private const string TYPE_OF_DEPT = "O0";
        private const string TYPE_OF_GRUP = "G0";
        private const string ROOT_CODE_DEPT = "**DEPT_ROOT**";
        private const string ROOT_CODE_GROUP = "**GROUP_ROOT**";

        //노드 이미지 인덱스
        private const int IMGIDX_FOLDER_CLOSE = 0;
        /// <summary>
        /// These indexes must stay in step with the key order of imageList in InitializeComponent
        /// (folder, folder_open, department, group, user, department01, group02), because
        /// _Tree_GetSelectImage sets them as raw positions.
        /// </summary>
        private const int IMGIDX_FOLDER_OPEN = 1;
        private const int IMGIDX_DEPT_ROOT = 2;
        private const int IMGIDX_GROUP_ROOT = 3;
        private const int IMGIDX_USER = 4;
        private const int IMGIDX_DEPT = 5;
        private const int IMGIDX_GROUP = 6;

        #endregion [ Define Private Constants ]

        #region [ Define Private Variables ]

        private DevExpress.XtraTreeList.Columns.TreeListColumn FTColumn = null;
        private RepositoryItemImageComboBox TSheetImageComboBox = null;
        /// <summary>
        /// Set once by fnInitRootNodes; both are top-level nodes.
        /// </summary>
        private TreeListNode FDeptRootListNode = null;
        private TreeListNode FGroupRootListNode = null;

        /// <summary>
        /// Null until the OK button is clicked, unless a caller assigns it; btnOk_Click replaces it
        /// with a new collection each time.
        /// </summary>
        private BaseItemCollection FSelectedItemList = null;

        /// <summary>
        /// The packet of the most recent request. The completion handler reads ErrorMessage and
        /// ReturnDataTable from this field rather than from the event, so starting a new request
        /// before the previous reply arrives replaces the packet the handler will read.
        /// </summary>
        IxriRia.Meta.Biz.ReturnPacket mCorePacket = null;
        #endregion [ Define Private Variables ]


        #region [ Construct and Destruct ]
        /// <summary>
        /// Builds only the controls; grid columns, event handlers and root nodes are set up only by
        /// the constructor that takes a BaseGlobal.
        /// </summary>
        public frmAuthMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 권한 선택 메인 화면
        /// </summary>
        /// <param name="global"></param>
        public frmAuthMain(BaseGlobal global)
            : base(global)
        {
            // Must run before initColtrols, which uses _Sheet, _Tree and the buttons that
            // InitializeComponent creates.
            InitializeComponent();

            initColtrols();
        }

        #endregion [ Construct and Destruct ]
        /// <summary>
        /// Read by the caller after the dialog returns OK; holds one AuthSelectedItem per checked
        /// row.
        /// </summary>
        public BaseItemCollection SelectedItemList
        {
            get { return FSelectedItemList; }
            set { FSelectedItemList = value; }
        }

        #region [ Override Methods ]
        /// <summary>
        /// Replaces the designer's placeholder texts with resource strings before the base class
        /// runs its own localization.
        /// </summary>
        public override void initLocalization()
        {
            this.Text = Global.ReourceHelper.GetString("frmAuthMain_Text");
            this.btnOk.Text = this.Global.ReourceHelper.GetString("ButtonOK");
            this.btnCancel.Text = this.Global.ReourceHelper.GetString("ButtonCancel");
            this.btnSearch.Text = this.Global.ReourceHelper.GetString("ButtonSearch");
            base.initLocalization();
        }

        /// <summary>
        /// The picked list (check, type, code, name, description, in the order fnBindData adds them), the
        /// department and group trees, and the handlers of the form, its controls and the connection.
        /// </summary>
        public override void initColtrols()
        {
            _Sheet.Global = Global;
            // The order of these calls fixes the column order, which the five-element array in
            // fnBindData must follow: check, type, code, name, description.
            _Sheet.__AppendField(FLD_CHECK, typeof(bool));
            _Sheet.__AppendField(FLD_TYPE);
            _Sheet.__AppendField(FLD_CODE);
            _Sheet.__AppendField(FLD_NAME);
            _Sheet.__AppendField(FLD_DESC);
            // Creates the view columns from the fields appended above; without it the grid would
            // show no columns.
            _Sheet.__CurrentView.PopulateColumns();
            _Sheet.OnDataAreaClick += _Sheet_OnDataAreaClick;
            _Sheet.OnColumnHeaderClick += _Sheet_OnColumnHeaderClick;
            _Tree.FocusedNodeChanged += _Tree_FocusedNodeChanged;
            _Tree.AfterExpand += _Tree_AfterExpand;
            _Tree.GetSelectImage += _Tree_GetSelectImage;
            btnSearch.Click += btnFilter_Click;
            btnOk.Click += btnOk_Click;
            this.FormClosed += frmAuthMain_FormClosed;
            this.Disposed += frmAuthMain_Disposed;
            // The connection is shared through Global, so this handler stays attached until
            // fnReleaseDataLoaderEvent removes it when the form closes.
            Global.CoreConnection.OnExecuteComplete += CoreConnection_OnExecuteComplete;
            // Root nodes are added only after the tree handlers are attached.
            fnInitRootNodes();
            base.initColtrols();
        }

        #endregion [ Override Methods ]

        #region [ Event Listners ]
        /// <summary>
        /// Wired to btnSearch in initColtrols.
        /// </summary>
        private void btnFilter_Click(object sender, EventArgs e)
        {
            fnSearch();
        }

        /// <summary>
        /// Wired in InitializeComponent; Enter in the keyword box runs the same search as the
        /// Search button.
        /// </summary>
        private void txtKeyWord_KeyDown_1(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                fnSearch();
            }
        }

        /// <summary>
        /// Ignores any request type other than DataLoader and any tag that is null or not a
        /// TransPacket. For each known command, GetReturnPacket reports Wait while the reply is
        /// incomplete, which leaves the progress bar up; Error shows the server message; Sucess
        /// binds the data held in mCorePacket.
        /// </summary>
        private void CoreConnection_OnExecuteComplete(MatrixCoreLib.enRequestType code, object tag, int wParam, object lParam)
        {
            if (code == MatrixCoreLib.enRequestType.DataLoader)
            {
                if (tag == null) return;

                IxriRia.Meta.Biz.TransPacket tPacket = tag as IxriRia.Meta.Biz.TransPacket;

                if (tPacket != null)
                {

                    // Keyword search results go only to the grid; the tree is left as it is.
                    if (tPacket.Command == "GetAuthSubjectList")
                    {
                        IxriRia.Meta.Biz.BizReturnType returnType = IxriRia.Meta.Biz.BizFactory.GetReturnPacket(code, tag, wParam, lParam, mCorePacket, this.Global);
                        if (returnType == IxriRia.Meta.Biz.BizReturnType.Wait)
                            return;
                        else if (returnType == IxriRia.Meta.Biz.BizReturnType.Error)
                        {
                            Global.ProgressBar.HideProgressBar();
                            MsgBox.Error(this.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"),
                                 mCorePacket.ErrorMessage, this);
                            return;
                        }
                        else if (returnType == IxriRia.Meta.Biz.BizReturnType.Sucess)
                        {
                            this.fnBindData(mCorePacket.ReturnDataTable);
                            Global.ProgressBar.HideProgressBar();
                        }
                    }
                    else if (tPacket.Command == "GetDeptChildrens")
                    {
                        IxriRia.Meta.Biz.BizReturnType returnType = IxriRia.Meta.Biz.BizFactory.GetReturnPacket(code, tag, wParam, lParam, mCorePacket, this.Global);
                        if (returnType == IxriRia.Meta.Biz.BizReturnType.Wait)
                            return;
                        else if (returnType == IxriRia.Meta.Biz.BizReturnType.Error)
                        {
                            Global.ProgressBar.HideProgressBar();
                            MsgBox.Error(this.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"),
                                 mCorePacket.ErrorMessage, this);
                            return;
                        }
                        else if (returnType == IxriRia.Meta.Biz.BizReturnType.Sucess)
                        {
                            // Children are added under the packet's bind target before the same
                            // table fills the grid; for a department, the grid lists every
                            // returned row, including users that get no tree node.
                            this.fnBindChildNodes(tPacket, mCorePacket.ReturnDataTable);
                            this.fnBindData(mCorePacket.ReturnDataTable);
                            Global.ProgressBar.HideProgressBar();
                        }
                    }
                    else if (tPacket.Command == "GetGroupList")
                    {
                        IxriRia.Meta.Biz.BizReturnType returnType = IxriRia.Meta.Biz.BizFactory.GetReturnPacket(code, tag, wParam, lParam, mCorePacket, this.Global);
                        if (returnType == IxriRia.Meta.Biz.BizReturnType.Wait)
                            return;
                        else if (returnType == IxriRia.Meta.Biz.BizReturnType.Error)
                        {
                            Global.ProgressBar.HideProgressBar();
                            MsgBox.Error(this.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"),
                                 mCorePacket.ErrorMessage, this);
                            return;
                        }
                        else if (returnType == IxriRia.Meta.Biz.BizReturnType.Sucess)
                        {
                            // Group rows become leaf nodes under the group root, and the same list
                            // is shown in the grid.
                            this.fnBindChildNodes(tPacket, mCorePacket.ReturnDataTable);
                            this.fnBindData(mCorePacket.ReturnDataTable);
                            Global.ProgressBar.HideProgressBar();
                        }
                    }
                    else if (tPacket.Command == "GetGroupMemberList")
                    {
                        IxriRia.Meta.Biz.BizReturnType returnType = IxriRia.Meta.Biz.BizFactory.GetReturnPacket(code, tag, wParam, lParam, mCorePacket, this.Global);
                        if (returnType == IxriRia.Meta.Biz.BizReturnType.Wait)
                            return;
                        else if (returnType == IxriRia.Meta.Biz.BizReturnType.Error)
                        {
                            Global.ProgressBar.HideProgressBar();
                            MsgBox.Error(this.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"),
                                 mCorePacket.ErrorMessage, this);
                            return;
                        }
                        else if (returnType == IxriRia.Meta.Biz.BizReturnType.Sucess)
                        {
                            // Group members appear only in the grid; group nodes never get
                            // children.
                            this.fnBindData(mCorePacket.ReturnDataTable);
                            Global.ProgressBar.HideProgressBar();
                        }
                    }

                }


            }
        }

        private void txtKeyWord_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return) fnSearch();
        }

        /// <summary>
        /// 텍스트로 검색.
        /// </summary>
        private void fnSearch()
        {
            // Only sends the request; the rows arrive later in CoreConnection_OnExecuteComplete
            // under the command GetAuthSubjectList. The path label is reset to "/" because search
            // results do not belong to any tree node.
            try
            {
                this.Global.ProgressBar.ShowProgressBar(this, null);
                this.lblCurrentPath.Text = "/";
                this.Global.ProgressBar.EnableUserCancel = true;

             // The keyword is passed as typed, including an empty string.
             mCorePacket = IxriRia.Meta.Biz.BizFactory.GetBizObject(Global).GetAuthSubjectList(Global, "*", txtKeyWord.Text);
             // A non-empty ErrorMessage right after the call means the request failed at once, so
             // the bar is hidden and the error shown here.
             if (!string.IsNullOrEmpty(mCorePacket.ErrorMessage))
                {
                    Global.ProgressBar.HideProgressBar();
                    MsgBox.Error(this.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"),
                 mCorePacket.ErrorMessage, this);
                    return;
                }
            }
            catch (Exception ex)
            {
                Global.ProgressBar.HideProgressBar();
                MsgBox.Error(this.Global.ReourceHelper.GetString("ERROR_MSG_CONTROL"),
                 ex.Message, this);
            }
        }

        /// <summary>
        /// 트리에서 선택된 항목에 의해 자료를 바인딩한다.
        /// </summary>
        /// <param name="dtList"></param>
        private void fnBindData(DataTable dtList)
        {
            // Replaces all grid rows with one unchecked row per result row. ToString turns DBNull
            // into an empty string. A missing column or a null table throws, which is published,
            // and the grid keeps the rows appended so far.
            try
            {
                _Sheet.__CurrentControl.BeginUpdate();
                _Sheet.__ClearRows();
                foreach (DataRow row in dtList.Rows)
                {
                    _Sheet.__AppendRow(new object[] { false ,
                                                      row[FLD_TYPE].ToString(),
                                                      row[FLD_CODE].ToString(),
                                                      row[FLD_NAME].ToString(),
                                                      row[FLD_DESC].ToString()});
                }
                // Focuses the first row only when there is one; for example, a three-row result
                // leaves rows 0 to 2 unchecked with row 0 current.
                if (_Sheet.__CurrentDataSource.Rows.Count > 0)
                {
                    _Sheet.__CurrentRowIndex = 0;
                }
            }
            catch (Exception ex)
            {
                Global.ExceptionHelper.Publish(ex);
            }
            finally
            {
                // EndUpdate runs in finally so the grid redraws even after an exception.
                _Sheet.__CurrentControl.EndUpdate();
            }

        }

        #endregion [ EventListners ]

        /// <summary>
        /// Walks the rows of the current view and builds an AuthSelectedItem from each checked one.
        /// A type other than U0, O0 or G0 leaves SelectedType at its default. On an exception the
        /// error is shown and DialogResult is not set, so the dialog stays open.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                //Selected Item Save
                FSelectedItemList = new BaseItemCollection();
                for (int i = 0; i < this._Sheet.__CurrentView.RowCount; i++)
                {
                    if (Convert.ToBoolean(_Sheet.__GetRowCellValueSTR(i, FLD_CHECK)))
                    {
                        AuthSelectedItem item = new AuthSelectedItem();
                        item.Id = _Sheet.__GetRowCellValueSTR(i, FLD_CODE);
                        item.Name = _Sheet.__GetRowCellValueSTR(i, FLD_NAME);
                        //type
                        switch (_Sheet.__GetRowCellValueSTR(i, FLD_TYPE))
                        {
                            case TYPE_OF_USER:
                                item.SelectedType = enAuthSelectedItemType.User;
                                break;
                            case TYPE_OF_DEPT:
                                item.SelectedType = enAuthSelectedItemType.Dept;
                                break;
                            case TYPE_OF_GRUP:
                                item.SelectedType = enAuthSelectedItemType.Group;
                                break;
                        }
                        FSelectedItemList.Add(item);
                    }
                }
                // Setting DialogResult closes the form when it is shown modally, which lets the
                // caller read SelectedItemList.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MsgBox.Error(ex, this);
                Global.ExceptionHelper.Publish(ex);
            }
        }

        #region [ Grid Closer For Check ]
        /// <summary>
        /// Focusing and expanding both reload, so expanding the focused node sends the same request
        /// again; only the grid changes then, because fnBindChildNodes fills each node once.
        /// </summary>
        private void _Tree_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            fnGetSubNodes(e.Node);
        }

        private void _Tree_AfterExpand(object sender, NodeEventArgs e)
        {
            fnGetSubNodes(e.Node);
        }

        #region [ Important logic ]
        /// <summary>
        /// Department and group nodes switch between open and closed folder images according to
        /// Expanded, while the two roots keep fixed images. Loading placeholders have no tag and
        /// return early; a tag that is not an AuthNodeTag makes the cast throw, and that error is
        /// shown.
        /// </summary>
        private void _Tree_GetSelectImage(object sender, GetSelectImageEventArgs e)
        {
            if (e.Node.Tag == null) return;
            try
            {
                AuthNodeTag tag = (AuthNodeTag)e.Node.Tag;
                if (tag == null) return;
                switch (tag.AuthNodeType)
                {
                    case enAuthNodeType.DeptRoot:
                        e.NodeImageIndex = IMGIDX_DEPT_ROOT;
                        break;

                    case enAuthNodeType.GroupRoot:
                        e.NodeImageIndex = IMGIDX_GROUP_ROOT;
                        break;

                    case enAuthNodeType.Dept:
                        e.NodeImageIndex = e.Node.Expanded ?
                                             IMGIDX_FOLDER_OPEN :
                                             IMGIDX_FOLDER_CLOSE;
                        break;

                    case enAuthNodeType.Group:
                        e.NodeImageIndex = e.Node.Expanded ?
                                             IMGIDX_FOLDER_OPEN :
                                             IMGIDX_FOLDER_CLOSE;
                        break;
                }

            }
            catch (Exception ex)
            {
                Global.ExceptionHelper.Publish(ex);
                MsgBox.Error(ex, this);
            }
        }

        #endregion [ Important logic ]

        #region [ Grid Genera Event Listner ]

        /// <summary>
        /// A click anywhere in a row toggles that row's check; the column is not used.
        /// </summary>
        private void _Sheet_OnDataAreaClick(int Row, int Col)
        {
            bool bCheck = Convert.ToBoolean(_Sheet.__GetRowCellValue(Row, FLD_CHECK));
            if (!bCheck)
                _Sheet.__SetRowCellValue(Row, FLD_CHECK, true);
            else
                _Sheet.__SetRowCellValue(Row, FLD_CHECK, false);

        }

        /// <summary>
        /// Toggles each row separately, so a header click inverts the selection rather than
        /// checking every row: checks true, false, true become false, true, false.
        /// </summary>
        private void _Sheet_OnColumnHeaderClick(int Col)
        {
            for (int i = 0; i < this._Sheet.__CurrentView.RowCount; i++)
            {
                this._Sheet_OnDataAreaClick(i, Col);
            }
        }
        #endregion [ Grid Genera Event Listner ]

        #endregion [ Grid Closer For Check ]

        //current root설정
        private string getNodePath(TreeListNode node)
        {
            // Walks up to the root, putting each node's text in front with a slash after it; a
            // "Sales" node under a root "Departments" gives "Departments/Sales/", with no leading
            // slash and a trailing one.
            string strPath = "";

            while (node != null)
            {
                strPath = node.GetDisplayText("Column") + "/" + strPath;
                node = node.ParentNode;
            }
            return strPath;
        }


        #region [ Genual Logic ]
        /// <summary>
        /// Loading placeholders have no AuthNodeTag and are skipped. Each other node updates the
        /// path label and sends one request: the department root asks for top-level departments
        /// with an empty code, a department asks with its own code, the group root asks for the
        /// group list, and a group asks for its members.
        /// </summary>
        private void fnGetSubNodes(TreeListNode node)
        {
            AuthNodeTag tag = null;
            try
            {
                tag = node.Tag as AuthNodeTag;
                if (tag == null) return;
                switch (tag.AuthNodeType)
                {
                    case enAuthNodeType.DeptRoot:
                        this.lblCurrentPath.Text = getNodePath(node);
                        this.fnGetDepartmentInfo(node, "");
                        break;

                    case enAuthNodeType.GroupRoot:
                        this.lblCurrentPath.Text = getNodePath(node);
                        this.fnGetGroupList(node);
                        break;

                    case enAuthNodeType.Dept:
                        this.lblCurrentPath.Text = getNodePath(node);
                        this.fnGetDepartmentInfo(node, tag.AuthCode);

                        break;

                    case enAuthNodeType.Group:
                        this.lblCurrentPath.Text = getNodePath(node);
                        this.fnGetGroupUserInfo(node, tag.AuthCode);
                        break;
                }
            }
            catch (Exception ex)
            {
                MsgBox.Error(ex, this);
                Global.ExceptionHelper.Publish(ex);
            }
            finally
            {
                tag = null;
            }
        }

        /// <summary>
        /// 특정 부서 밑에 속해 있는 부서 및 개인 정보
        /// 을 읽어 들이는 함수...(고객사 정보와 Core 정보)
        /// </summary>
        /// <param name="deptCode">"" : RootNode</param>
        private void fnGetDepartmentInfo( object node , string deptCode)
        {
            // The node goes with the request; when the reply arrives, fnBindChildNodes takes the
            // node to fill from the packet's BindTarget. The reply is handled under the command
            // GetDeptChildrens.
            try
            {

                Global.ProgressBar.ShowProgressBar(this, null);
                Global.ProgressBar.EnableUserCancel = true;

                mCorePacket = IxriRia.Meta.Biz.BizFactory.GetBizObject(Global).GetDeptChildrens(Global, deptCode, node);
                if (!string.IsNullOrEmpty(mCorePacket.ErrorMessage))
                {
                    Global.ProgressBar.HideProgressBar();
                    MsgBox.Error(this.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"),
                 mCorePacket.ErrorMessage, this);
                    return;
                }

            }
            catch (Exception ex)
            {
                Global.ProgressBar.HideProgressBar();
                MsgBox.Error(this.Global.ReourceHelper.GetString("ERROR_MSG_CONTROL"),
                 ex.Message, this);
            }
        }

        /// <summary>
        /// Same pattern as fnGetDepartmentInfo, without a code; the reply comes back as
        /// GetGroupList.
        /// </summary>
        private void fnGetGroupList( object node)
        {
            try
            {
                Global.ProgressBar.ShowProgressBar(this, null);
                Global.ProgressBar.EnableUserCancel = true;

                mCorePacket = IxriRia.Meta.Biz.BizFactory.GetBizObject(Global).GetGroupList(Global, node);
                if (!string.IsNullOrEmpty(mCorePacket.ErrorMessage))
                {
                    Global.ProgressBar.HideProgressBar();
                    MsgBox.Error(this.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"),
                 mCorePacket.ErrorMessage, this);
                    return;
                }
            }
            catch (Exception ex)
            {
                Global.ProgressBar.HideProgressBar();
                MsgBox.Error(this.Global.ReourceHelper.GetString("ERROR_MSG_CONTROL"),
                 ex.Message, this);
            }
        }

        /// <summary>
        /// Group Node의 Leaf Node로 들어갈 Group에 소속된 물리적인 사용자 정보
        /// 을 읽어 들이는 함수...(고객사 정보와 Core 정보)
        /// </summary>
        /// <param name="groupCode">"" : RootNode</param>
        private void fnGetGroupUserInfo( object node,  string groupCode)
        {
            // The reply comes back as GetGroupMemberList and only fills the grid.
            try
            {
                Global.ProgressBar.ShowProgressBar(this, null);
                Global.ProgressBar.EnableUserCancel = true;

                mCorePacket = IxriRia.Meta.Biz.BizFactory.GetBizObject(Global).GetGroupMemberList(Global, groupCode, node);
                if (!string.IsNullOrEmpty(mCorePacket.ErrorMessage))
                {
                    Global.ProgressBar.HideProgressBar();
                    MsgBox.Error(this.Global.ReourceHelper.GetString("ERROR_MSG_SERVER"),
                 mCorePacket.ErrorMessage, this);
                    return;
                }
            }
            catch (Exception ex)
            {
                Global.ProgressBar.HideProgressBar();
                MsgBox.Error(this.Global.ReourceHelper.GetString("ERROR_MSG_CONTROL"),
                 ex.Message, this);
            }
        }

        //최초 Tree노드 초기화 함수
        private void fnInitRootNodes()
        {
            // Each root is appended at top level (parent -1) with IsServerTryed false and one
            // placeholder child, so the tree shows an expand button before any data is loaded.
            AuthNodeTag tag = null;
            try
            {
                this.FDeptRootListNode = this._Tree.AppendNode(new object[] {base.Global.ReourceHelper.GetString("AUTH_TREE_DEPT_ROOT_NAME") }, -1);
                //부서 Root
                tag = new AuthNodeTag();
                tag.AuthNodeType = enAuthNodeType.DeptRoot;
                tag.IsServerTryed = false;
                this.FDeptRootListNode.Tag = tag;
                fnAppendLoadingNode(this.FDeptRootListNode);
                
                //그룹 Root
                this.FGroupRootListNode = this._Tree.AppendNode(new object[] { base.Global.ReourceHelper.GetString("AUTH_TREE_GROUP_ROOT_NAME") }, -1);
                tag = new AuthNodeTag();
                tag.AuthNodeType = enAuthNodeType.GroupRoot;
                tag.IsServerTryed = false;
                this.FGroupRootListNode.Tag = tag;
                fnAppendLoadingNode(this.FGroupRootListNode);
            }
            catch (Exception ex)
            {
                MsgBox.Error(ex, this);
                Global.ExceptionHelper.Publish(ex);
            }
            finally
            {
                tag = null;
            }
        }

        /// <summary>
        /// Fills a node's children only on the first reply for it. IsServerTryed is set afterwards,
        /// so later replies for the same node only refresh the grid. For rows (O0, D10), (U0, a
        /// user) and (G0, G5), the node gets department D10 with a placeholder, which can be
        /// expanded and loaded, and leaf group G5; the user row is left out of the tree.
        /// </summary>
        private void fnBindChildNodes(IxriRia.Meta.Biz.TransPacket tPacket, DataTable table)
        {
            // Called outside the try; the early return below still runs finally, so every
            // BeginUnboundLoad is matched by EndUnboundLoad.
            _Tree.BeginUnboundLoad(); //tree 일시 정지...


            try
            {
                if (tPacket == null) return;
                TreeListNode tBindTarget = tPacket.BindTarget as TreeListNode;
                if (tPacket != null)
                {
                    if (tBindTarget.Tag is AuthNodeTag)
                    {
                        AuthNodeTag tag = tBindTarget.Tag as AuthNodeTag;
                        if (!tag.IsServerTryed)
                        {
                            // Removes the loading placeholder before the real children are added.
                            tBindTarget.Nodes.Clear();
                            foreach (DataRow row in table.Rows)
                            {
                                if (TYPE_OF_DEPT.Equals(row[FLD_TYPE].ToString()))
                                {
                                    //Nomal
                                    TreeListNode childNode = this._Tree.AppendNode(new object[] { row[FLD_NAME].ToString() }, tBindTarget);
                                    AuthNodeTag childTag = new AuthNodeTag(enAuthNodeType.Dept);
                                    childTag.AuthCode = row[FLD_CODE].ToString();
                                    childNode.Tag = childTag; //부서에 딸린정보...= 부서코드...
                                    fnAppendLoadingNode(childNode);
                                }
                                else if (TYPE_OF_GRUP.Equals(row[FLD_TYPE].ToString()))
                                {
                                    TreeListNode childNode = this._Tree.AppendNode(new object[] { row[FLD_NAME].ToString() }, tBindTarget);
                                    AuthNodeTag childTag = new AuthNodeTag(enAuthNodeType.Group);
                                    childTag.AuthCode = row[FLD_CODE].ToString();
                                    // Marked as already loaded and given no placeholder, so group
                                    // nodes stay leaves and their members are shown only in the
                                    // grid.
                                    childTag.IsServerTryed = true;
                                    childNode.Tag = childTag;
                                }
                            }
                            tag.IsServerTryed = true;

                        }
                    }
                }
            }
            catch
            {

            }
            finally
            {
                _Tree.EndUnboundLoad(); //tree 정지 끝...
            }
        }

        /// <summary>
        /// The placeholder has no Tag, which makes fnGetSubNodes and _Tree_GetSelectImage ignore
        /// it; fnBindChildNodes removes it with Nodes.Clear on the first reply.
        /// </summary>
        private void fnAppendLoadingNode(TreeListNode parent)
        {
            if (parent == null) return;
            TreeListNode node = _Tree.AppendNode(new object[] { "*Loading*", "Loading....","" }, parent);
        }
        #endregion [ Genual Logic ]

        /// <summary>
        /// Detaches from the shared connection so replies that arrive after closing no longer reach
        /// this form.
        /// </summary>
        private void frmAuthMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            fnReleaseDataLoaderEvent();
        }

        private void frmAuthMain_Disposed(object sender, EventArgs e)
        {
                      
        }

        /// <summary>
        /// A failure to detach is published but not shown to the user.
        /// </summary>
        private void fnReleaseDataLoaderEvent()
        {
            try
            {
                Global.CoreConnection.OnExecuteComplete -= CoreConnection_OnExecuteComplete;
            }
            catch (Exception ex)
            {
                Global.ExceptionHelper.Publish( ex);
            }
            
        }
    }
}
