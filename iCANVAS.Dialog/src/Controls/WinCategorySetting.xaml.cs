/*
 * Lets the user choose which categories a report file may use. On load it sets up a checkable tree
 * and asks the authority service for every category with the file's current assignment, then
 * builds the tree by linking each returned row to its parent code. Check changes are blocked for
 * nodes without authority bit 2. On OK the checked category ids are joined into one string and
 * sent to the report service as an UpdateCategory request, and the window closes with DialogResult
 * true once the service reports success. AuthObject must be set before the window loads.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using iCANVAS.Common;
using iCANVAS.Dialog.Biz;
using iCANVAS.Dialog.Controls.TreeControl;
using System.Text;

namespace iCANVAS.Dialog.Controls {
    /// <summary>
    /// 사용자별 사용가능 카테고리 설정
    /// </summary>
    public partial class WinCategorySetting : Window {

        #region Private Member Variables

        /// <summary>
        /// 로딩 유무
        /// </summary>
        bool _loaded;

        /// <summary>
        /// 보고서
        /// </summary>
        AuthorityServiceClient mServiceClient = null;
        /// <summary>
        /// Created on the first OK click and kept afterwards, so its completion handler is
        /// subscribed only once.
        /// </summary>
        ReportServiceClient mReportServiceClient;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructors
        /// </summary>
        public WinCategorySetting() {
            this.InitializeComponent();
            this.Loaded += WinCategorySetting_Loaded;
            this.Title = ResourceManager.getLanguage("mnuCategorySetting", "Category Settings");
        }

        /// <summary>
        /// 로드 이벤트
        /// </summary>
        void WinCategorySetting_Loaded(object sender, RoutedEventArgs e) {
            // Loaded can be raised more than once in WPF, so the flag makes setup and the service
            // request run only the first time.
            if (_loaded) return;
            _loaded = true;

            //Tree
            initTree();

            //Button
            initButton();

            // Runs after initTree so the checkbox mode and the check veto are already in place
            // when the service callback fills the tree.
            initService();

            lblFileName.Text = ResourceManager.getLanguage("KEY_REPORT_NAME", "File Name");
            // AuthObject is read here and in initService without a null check, so it has to be
            // assigned before the window loads.
            txtFileName.Text = AuthObject.FileName;

            btnOK.Content = ResourceManager.getLanguage("lblOK", "OK");
            btnCancel.Content = ResourceManager.getLanguage("lblCancel", "Cancel");

            FileDialog.setWindowIcon(this);

        }
        #endregion

        #region Public Properties

        /// <summary>
        /// 파일 객체
        /// </summary>
        public ReportNode AuthObject {
            get;
            set;
        }

        #endregion

        #region Service

        /// <summary>
        /// Service 사용하기 위한 환경 설정
        /// </summary>
        private void initService() {

            // A new client is made on each call, and the query result comes back through
            // ExecuteAllCategoryList_CallBack rather than as a return value.
            mServiceClient = new AuthorityServiceClient();

            //서비스 연결
            mServiceClient.Connect();

            //파일별 카테고리 권한 정보 조회
            mServiceClient.ExecuteAllCategoryList(AuthObject.FileCode, ExecuteAllCategoryList_CallBack);
        }

        /// <summary>
        /// 파일별 카테고리 권한 정보 조회 CallBack
        /// </summary>
        /// <param name="arg">Result</param>
        public void ExecuteAllCategoryList_CallBack(AuthorityServiceArgs arg) {
            try {

                //조회 성공유무
                if (!arg.Success) {
                    // On a failed query the message is shown, the tree keeps its previous contents
                    // and OK stays enabled.
                    MessageBox.Show(
                        arg.Message
                        , ResourceManager.getLanguage("MessageTitle", "Report Suite")
                        , MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                //초기화
                FTree.Model.Clear();

                //LIST
                Dictionary<string, Node> dic = new Dictionary<string, Node>();

                // The tree is built in two passes. The first pass makes one Node per row, adds
                // rows whose PCODE is DEFAULT as roots, and indexes by CODE every row that does
                // not name itself as parent. The second pass hangs each indexed node under the
                // node whose CODE equals its PCODE. A duplicate CODE makes dic.Add throw, which
                // lands in the catch below.
                Node node, parentNode;
                foreach (System.Data.DataRowView drv in arg.DataTable.DefaultView) {

                    //NODE
                    node = new Node(FTree.Model);

                    //현재 폴더 코드
                    node.Id = Utility.ToString(drv["CODE"], "");

                    //이름
                    node.Text = Utility.ToString(drv["NAME"], "");

                    //Level
                    node.ExecuteSubNodes = true;

                    //현재 사용자 권한 넘버
                    node.AuthorityNumber = Utility.ToInt(drv["AUTHORITY_NO"], 0);

                    //조회
                    if (!string.IsNullOrEmpty(Utility.ToString(drv["CATE_CODE"], ""))) {
                        // A row with a non-empty CATE_CODE starts checked, and any other row
                        // starts unchecked.
                        node.Checked = true;
                    } else {
                        node.Checked = false;
                    }

                    //확장폴더
                    node.ExpandImage = "F0.png";

                    //축소폴더
                    node.CollapsedImage = "F0.png";

                    //상위 폴더
                    node.FolderCode = Utility.ToString(drv["PCODE"], "");

                    //상위 코드가 DEFAULT 이면 최상위 폴더
                    if (node.FolderCode == "DEFAULT") {
                        node.Parent = null;
                        node.Depth = 0;
                        FTree.Model.Nodes.Add(node);
                    }

                    //자신을 참조 하는 경우가 가끔 있다..
                    if (node.Id == node.FolderCode) {
                    } else dic.Add(node.Id, node);
                }

                //상위를 찾지 못한 아이들을 임으로 담아논다.
                Dictionary<string, Node> subfolders = new Dictionary<string, Node>();

                //상위 폴더에 추가하기
                foreach (Node item in dic.Values) {

                    //상위 폴더 존재유무 검사후 추가
                    if (dic.ContainsKey(item.FolderCode)) {
                        // Roots are in dic too, but their DEFAULT parent code only matches if some
                        // row has CODE DEFAULT. Example: rows A (PCODE DEFAULT), B (PCODE A) and C
                        // (PCODE X) give root A with child B. C finds no parent in dic, goes only
                        // into subfolders and is attached nowhere in the tree.
                        parentNode = dic[item.FolderCode];
                        parentNode.Nodes.Add(item);
                        item.Parent = parentNode;
                    }

                    //상위 폴더를 찾지 못한 경우
                    else {
                        subfolders.Add(item.Id, item);
                    }
                }

                FTree.Model.ExpandAll();

                FTree.Model.Update();

            } catch (Exception ex) {
                // Any failure while building the tree is logged and shown, the tree is cleared and
                // saving is disabled so an incomplete category set cannot be submitted.
                LogManager.WriteLog("ExecuteAllCategoryList_CallBack", ex);
                FTree.Model.Clear();
                FTree.Model.Update();
                btnOK.IsEnabled = false;
                MessageBox.Show(
                    ex.Message
                    , ResourceManager.getLanguage("MessageTitle", "Report Suite")
                    , MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Configures the tree before any data arrives: checkboxes on, refresh off, expanders
        /// shown, and a hook that runs before a check change and can block it.
        /// </summary>
        private void initTree() {

            //체크 박스
            FTree.Model.UseCheckBox = true;

            //새로 고침
            FTree.Model.UseRefresh = false;

            //확장 아이콘
            FTree.Model.ShowExpander = true;

            //체크 이벤트 시작 및 실패시 막을 수 있게 처리
            FTree.Model.OnNodeCheckStatusChangeBefore += new EventHandler<TreeNodeCheckEventArgs>(Model_OnNodeCheckStatusChangeBefore);
        }

        /// <summary>
        /// Setting Handled blocks the pending check change. Example: AuthorityNumber 6 (binary 110)
        /// has bit 2 and may be toggled, while 5 (binary 101) lacks it, so its box keeps the state
        /// it was loaded with.
        /// </summary>
        void Model_OnNodeCheckStatusChangeBefore(object sender, TreeNodeCheckEventArgs e) {

            //CATEGORY CHECK----------------------------------------
            if ((e.Node.AuthorityNumber & 2) != 2) {
                e.Handled = true;
            }
        }

        #endregion

        #region Grid

        private void initButton() {
            btnOK.Click += new RoutedEventHandler(btnOK_Click);
            btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
        }

        #endregion

        #region Event

        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e) {

            // Disables the whole window until mReportServiceClient_OnExecuteCompleted turns it
            // back on, so no further clicks are possible while the update is pending.
            IsEnabled = false;

            if (mReportServiceClient == null) {
                mReportServiceClient = new ReportServiceClient();
                mReportServiceClient.OnExecuteCompleted += new EventHandler<ReportServiceEventArgs>(mReportServiceClient_OnExecuteCompleted);
            }

            //CHeck
            StringBuilder sb = new StringBuilder();
            // Each checked node id is followed by the § separator, so ids A and B give "A§B§".
            // With nothing checked an empty string is still sent.
            List<Node> CheckedList = FTree.Model.getCheckStatusNodes(true);
            foreach (Node node  in CheckedList) {
                sb.AppendFormat("{0}{1}", node.Id, "§");
            }

            mReportServiceClient.Execute(enFileDialogServiceType.UpdateCategory, AuthObject.FileCode, AuthObject.ModuleCode, AuthObject.ModuleCode, null, true, sb.ToString());

        }

        void mReportServiceClient_OnExecuteCompleted(object sender, ReportServiceEventArgs e) {
            // The handler changes control state, so its body is queued onto the window's
            // dispatcher thread.
            this.Dispatcher.BeginInvoke(new Action(() => {

                this.IsEnabled = true;

                //실패
                if (!e.IsSuccess) {
                    // A failure re-enables the window and leaves it open, so the user can try
                    // again or cancel.
                    MessageBox.Show(e.Error, ResourceManager.getLanguage("MessageTitle", "Report Suite"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                //서비스 타입별
                switch (e.ServiceType) {

                    case enFileDialogServiceType.UpdateCategory:
                        // Setting DialogResult closes the window and returns true to the caller of
                        // ShowDialog.
                        DialogResult = true;
                        break;
                }


            }));
        }

        #endregion

    }
}
