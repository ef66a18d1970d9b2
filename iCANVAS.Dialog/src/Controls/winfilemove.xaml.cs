/*
 * A WPF dialog lets the user pick a destination folder in a lazily loaded folder tree and then
 * moves SourceNode, which is a file or a folder, into it. When the window loads it builds up to
 * two root nodes, chosen by bits of DialogSetting.FolderNameSpace. Expanding or refreshing a node
 * shows a "..." placeholder and asks the biz service for child folders. The results come back
 * through OnExecuteComplete, which is marshalled onto the UI thread, and they replace the
 * placeholder with real children. The caller must set SourceNode before the window loads;
 * selecting a node sets LastSelectedNode, and OK sends a MoveFolder request that closes the dialog
 * with DialogResult true on success.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using iCANVAS.Dialog.Biz;
using iCANVAS.Dialog.Controls.TreeControl;

namespace iCANVAS.Dialog.Controls
{
    /// <summary>
    /// WinFileMove.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class WinFileMove : Window
    {
        #region member

        /// <summary>
        /// Created in initService and used for every subfolder and folder-item request; its
        /// OnExecuteComplete event is what fills the tree.
        /// </summary>
        private BizObject mBizService = null;
        /// <summary>
        /// Makes the Loaded setup run once, because WPF can raise Loaded more than once. A second
        /// run would add the roots again and subscribe every handler twice.
        /// </summary>
        private bool _loaded = false;
        /// <summary>
        /// Holds the folder code of the most recently selected node, which is also passed inside
        /// the SubItemsRead BizTag.
        /// </summary>
        private string mExecutionKey;

        /// <summary>
        /// Created lazily on the first confirmed OK and reused afterwards, so its completion
        /// handler is subscribed only once.
        /// </summary>
        private ReportServiceClient mReportServiceClient = null;

        #endregion

        public WinFileMove()
        {
            InitializeComponent();
            this.ShowInTaskbar = false;
            this.Loaded += new RoutedEventHandler(WinFileMove_Loaded);
            this.Title = ResourceManager.getLanguage("lblFileMove", "File Move");
        }

        private void WinFileMove_Loaded(object sender, RoutedEventArgs e)
        {
            if (_loaded) return;
            _loaded = true;

            // initTree sets UseRefresh to false, and the lines below then turn it back on. The
            // tree handlers are attached only after initService, so every expand or select finds
            // mBizService already created.
            initTree();
            initButton();
            initService();
            init();

            FTree.Model.ExpandImage = "FO.png";
            FTree.Model.CollapsedImage = "FC.png";
            FTree.Model.UseRefresh = true;
            FTree.Model.ShowExpander = true;
            FTree.Model.OnRefreshClick += new EventHandler<NodeEventArgs>(Model_OnRefreshClick);
            FTree.Model.OnExpanded += new EventHandler<NodeEventArgs>(Model_OnExpanded);
            FTree.Model.OnNodeChanged += new EventHandler<NodeEventArgs>(Model_OnNodeChanged);

            lblFileName.Text = ResourceManager.getLanguage("KEY_REPORT_NAME", "File Name");
            // SourceNode is read here, so it has to be assigned before the window is shown.
            txtFileName.Text = SourceNode.FileName;

            btnOK.Content = ResourceManager.getLanguage("lblOK", "OK");
            btnCancel.Content = ResourceManager.getLanguage("lblCancel", "Cancel");

            FileDialog.setWindowIcon(this);
        }

        public ReportNode SourceNode { get; set; }
        public Node LastSelectedNode { get; set; }

        private void init()
        {
            try
            {
                Node addedNode = null;
                Node folderBaseNode = null;
                // For a New dialog no roots are added, and because no node can be selected, OK
                // does nothing.
                if (DialogSetting.DialogType != enDialogType.New)
                {
                    //Personal 모드 or 개인 폴더 사용 가능하면
                    if ((DialogSetting.FolderNameSpace & 256) == 256)
                    {
                        // Bit 256 enables the personal root. For user code "U01" both the node id
                        // and the FolderCode become "MYDOCUMENT.U01", and expanding the node
                        // requests that code's subfolders.
                        addedNode = FTree.Model.Add("MYDOCUMENT." + DialogSetting.UserCode, ResourceManager.getLanguage("MydocumentFolderName", "My Folder"), null);
                        addedNode.ExpandImage = "MYDOCUMENT.png";
                        addedNode.CollapsedImage = "MYDOCUMENT.png";
                        addedNode.FolderCode = "MYDOCUMENT." + DialogSetting.UserCode;
                        addedNode.AuthorityNumber = 7;
                        addedNode.FolderNameSpace = enFolderNameSpace.nsRepositoryMydocument;
                        folderBaseNode = addedNode;
                    }

                    //Shared 모드 or 공유폴더 사용 가능하면
                    if ((DialogSetting.FolderNameSpace & 1) == 1)
                    {
                        // Bit 1 enables the shared root. A FolderNameSpace value of 257 gives both
                        // roots, with the personal one added first.
                        addedNode = FTree.Model.Add("DEFAULT", ResourceManager.getLanguage("SharedFolderName", "Public Folders"), null);
                        addedNode.ExpandImage = "FO.png";
                        addedNode.CollapsedImage = "FC.png";
                        addedNode.FolderCode = "DEFAULT";
                        addedNode.AuthorityNumber = 0;
                        addedNode.FolderNameSpace = enFolderNameSpace.nsRepository;
                        if (folderBaseNode == null) // 위의 경우에 추가된 노드가 없는 경우에 이쪽으로 들어옴
                        {
                            folderBaseNode = addedNode;
                        }
                    }
                }
                FTree.Model.Update();

            }
            catch (Exception oe)
            {
                // A failure is logged and not rethrown, so the dialog stays open with whatever
                // roots were already added.
                iCANVAS.Common.LogManager.WriteLog("init()", oe);
            }
        }
        private void initService()
        {
            this.mBizService = BizFactory.getBizObject();

            mBizService.OnExecuteComplete += new EventHandler<BizResultEventArgs>(mBizService_OnExecuteComplete);
            mBizService.OnAllTableSelected += new EventHandler<BizResultEventArgs>(mBizService_OnAllTableSelected);
            mBizService.OnDefaultFolderAuthorityReaded += new EventHandler<EventArgs>(mBizService_OnDefaultFolderAuthorityReaded);
            mBizService.Connect(enumFileAuthority.readwrite);
        }
        void mBizService_OnDefaultFolderAuthorityReaded(object sender, EventArgs e)
        {
        }

        void mBizService_OnAllTableSelected(object sender, BizResultEventArgs e)
        {
        }
        void mBizService_OnExecuteComplete(object sender, BizResultEventArgs e)
        {
            // The tree nodes and message boxes are touched inside BeginInvoke, so this work runs
            // on the window's dispatcher thread.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (e.Success == false)
                {
                    MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    if (e.Tag is BizTag)
                    {
                        BizTag bt = e.Tag as BizTag;
                        switch (bt.JobType)
                        {
                            case enBizJobType.RefreshFolder:
                            case enBizJobType.SubNodeRead:
                                Node node = bt.BindingObject as Node;
                                // Clearing removes the "..." placeholder from makeLoadingNode, or
                                // the old children on a refresh, before the returned rows are
                                // added.
                                node.Clear();
                                string folderName;
                                Node addedNode;
                                Node nodeSeleted = null;
                                foreach (DataRowView drv in e.DataTable.DefaultView)
                                {
                                    string itemCode = drv["FOLDER_CODE"].ToString();
                                    // The row whose code equals the item being moved is skipped,
                                    // so a folder can never be offered as its own destination. Its
                                    // descendants are also unreachable, because the node never
                                    // appears in the tree.
                                    if (itemCode == SourceNode.FileCode) continue;
                                    folderName = System.Convert.ToString(drv["FOLDER_NAME_LANG"]);
                                    // Falls back to FOLDER_NAME when the localized name is empty;
                                    // Convert.ToString turns DBNull into an empty string.
                                    if (string.IsNullOrEmpty(folderName)) folderName = System.Convert.ToString(drv["FOLDER_NAME"]);
                                    addedNode = node.Add(iCANVAS.Common.Utility.ToString(itemCode, ""), folderName);
                                    addedNode.FolderCode = iCANVAS.Common.Utility.ToString(itemCode, "");
                                    addedNode.AuthorityNumber = iCANVAS.Common.Utility.ToInt(drv["AUTH_NO"], 0);
                                    // Children inherit the namespace of the node they were loaded
                                    // under.
                                    addedNode.FolderNameSpace = node.FolderNameSpace;
                                }
                                FTree.Model.NotifyOnNodeDataBinded(node);
                                FTree.Model.Update();

                                if (nodeSeleted != null)
                                {
                                    FTree.Model.SelectNode(nodeSeleted);
                                }
                                break;
                        }
                    }
                }
            }
            ));
        }

        /// <summary>
        /// Fills parent from the cached AllFolderTable without a server call, keeping only the rows
        /// whose PARENT_FOLDER_CODE matches parent.Id.
        /// </summary>
        public void getSubFolderList(Node parent)
        {
            if (mBizService.AllFolderTable != null)
            {
                if (parent != null) parent.Clear();
                string folderName;
                Node addedNode;
                foreach (DataRowView drv in mBizService.AllFolderTable.DefaultView)
                {
                    if (parent.Id.Equals(drv["PARENT_FOLDER_CODE"]))
                    {
                        folderName = System.Convert.ToString(drv["FOLDER_NAME_LANG"]);
                        if (string.IsNullOrEmpty(folderName)) folderName = System.Convert.ToString(drv["FOLDER_NAME"]);
                        addedNode = parent.Add(iCANVAS.Common.Utility.ToString(drv["FOLDER_CODE"], ""), folderName);
                        addedNode.FolderCode = iCANVAS.Common.Utility.ToString(drv["FOLDER_CODE"], "");
                        addedNode.AuthorityNumber = iCANVAS.Common.Utility.ToInt(drv["AUTH_NO"], 0);
                        addedNode.FolderNameSpace = parent.FolderNameSpace;
                    }
                }
            }
            // The node is marked as loaded even when the table is null, so Model_OnExpanded will
            // not request its children again.
            parent.ExecuteSubNodes = true;
            parent.Expand();
        }

        private void initTree()
        {
            FTree.Model.UseCheckBox = false;

            FTree.Model.UseRefresh = false;
            FTree.Model.ShowExpander = true;
        }

        private void initButton()
        {
            btnOK.Click += new RoutedEventHandler(btnOK_Click);
            btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it and returns false
            // to the caller.
            DialogResult = false;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // With no node selected, OK is ignored.
            if (LastSelectedNode == null) return;

            // Picking the folder the item already sits in shows an information message and sends
            // no request.
            if (LastSelectedNode.FolderCode == SourceNode.ParentFolderCode)
            {
                MessageBox.Show(ResourceManager.getLanguage("msgFileNoMove", "No Move"), ResourceManager.getLanguage("MessageTitle", "Contoso Reports"), MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            string message = null;
            // The ModuleCode "F0" chooses the folder wording for the confirmation; any other code
            // uses the file wording.
            if (SourceNode.ModuleCode == "F0") message = ResourceManager.getLanguage("msgFolderMove", "Folder Move");
            else message = ResourceManager.getLanguage("msgFileMove", "File Move");
            if (MessageBox.Show(message, ResourceManager.getLanguage("MessageTitle", "Contoso Reports"), MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.No) return;

            // Disabling the window blocks a second click while the request runs; the completion
            // handler turns it back on.
            this.IsEnabled = false;
            if (mReportServiceClient == null)
            {
                mReportServiceClient = new ReportServiceClient();
                mReportServiceClient.OnExecuteCompleted += new EventHandler<ReportServiceEventArgs>(mReportServiceClient_OnExecuteCompleted);
            }
            // The same MoveFolder service type is sent for files and folders, and ModuleCode tells
            // the two apart.
            mReportServiceClient.Execute(enFileDialogServiceType.MoveFolder, SourceNode.FileCode, LastSelectedNode.FolderCode, SourceNode.ModuleCode, null, true, null);
        }

        private void mReportServiceClient_OnExecuteCompleted(object sender, ReportServiceEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Re-enabled on both success and failure, so after an error the user can choose
                // another folder.
                this.IsEnabled = true;
                if (!e.IsSuccess)
                {
                    MessageBox.Show(e.Error, ResourceManager.getLanguage("MessageTitle", "Contoso Reports"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    switch (e.ServiceType)
                    {
                        case enFileDialogServiceType.MoveFolder:
                            // Setting DialogResult to true tells the caller that the move
                            // succeeded.
                            this.DialogResult = true;
                            this.Close();
                            break;
                    }
                }
            }
            ));
        }

        private void Model_OnRefreshClick(object sender, NodeEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.Node.FolderCode))
            {
                // Resetting ExecuteSubNodes stops makeLoadingNode from returning early, so the old
                // children are replaced by the placeholder. The reply then arrives as a
                // RefreshFolder job.
                e.Node.ExecuteSubNodes = false;
                makeLoadingNode(e.Node);
                FTree.Model.Update();

                mBizService.getSubFolderRefresh(e.Node.FolderCode, new BizTag(enBizJobType.RefreshFolder, e.Node, e.Node));
            }
        }

        private void makeLoadingNode(Node pNode)
        {
            // A node whose children are already loaded or requested keeps them untouched.
            if (pNode.ExecuteSubNodes) return;
            pNode.Clear();
            // The placeholder gets a generated unique key, so its id cannot clash with a real
            // folder code.
            Node loadingNode = pNode.Add(iCANVAS.Common.Utility.GetUniqueKey("ND"), "...");
            loadingNode.ExpandImage = "REFRESH.png";
            loadingNode.CollapsedImage = "REFRESH.png";
            loadingNode.IsExpanded = true;
            loadingNode.IsLoading = true;
            pNode.Expand();
        }

        private void Model_OnExpanded(object sender, NodeEventArgs e)
        {
            // ExecuteSubNodes is true once children are loaded or requested, so collapsing and
            // expanding the node again sends no second request.
            if (e.Node.ExecuteSubNodes)
            {
                return;
            }

            if (!string.IsNullOrEmpty(e.Node.FolderCode))
            {
                makeLoadingNode(e.Node);
                // This flag is set only after makeLoadingNode has run, because that method returns
                // early when the flag is already true.
                e.Node.ExecuteSubNodes = true;

                getSubFolders(e.Node.FolderCode, e.Node);
            }
        }

        private void Model_OnNodeChanged(object sender, NodeEventArgs e)
        {
            // A null node is ignored, and the previous selection is kept for OK.
            if (e.Node == null) return;
            LastSelectedNode = e.Node;
            if (!string.IsNullOrEmpty(e.Node.FolderCode))
            {
                mExecutionKey = e.Node.FolderCode;
                // Each selection sends a folder-items request tagged with the folder code.
                mBizService.getFolderItems(mExecutionKey, new BizTag(enBizJobType.SubItemsRead, null, e.Node, mExecutionKey));
            }
        }

        private void getSubFolders(string parentCode, Node pNode)
        {
            // pNode goes in as the BizTag's BindingObject, and OnExecuteComplete clears and
            // refills that node when the SubNodeRead result arrives.
            mBizService.getSubFolderList(parentCode, new BizTag(enBizJobType.SubNodeRead, pNode, pNode));
        }
    }
}
