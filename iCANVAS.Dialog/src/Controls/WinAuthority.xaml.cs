using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using iCANVAS.Common;
using iCANVAS.Dialog.Biz;
using iCANVAS.Dialog.Controls.TreeControl;

namespace iCANVAS.Dialog.Controls {
    /// <summary>
    /// Authority settings of a report or folder, used when the server names no AUTHORITY_URL.
    /// The tree lists departments (with their users) and groups (with their users) from
    /// AuthorityServiceClient; the grid holds the subjects that have authority on the object, with
    /// the read (1), write (2) and create (4) bits. OK sends the grid as UPDATE_AUTHORITY, one
    /// "TYPE|CODE|AUTHORITY_NO" entry per subject, each followed by the § separator.
    /// </summary>
    public partial class WinAuthority : Window {

        public class AuthSubject {
            public string Type { get; set; }
            public string Code { get; set; }
            public string Name { get; set; }
            public bool Read { get; set; }
            public bool Write { get; set; }
            public bool Create { get; set; }
            public int AuthorityNo { get { return (Read ? 1 : 0) | (Write ? 2 : 0) | (Create ? 4 : 0); } }
        }

        /// <summary>
        /// The report or folder whose authority is edited; set before the window is shown.
        /// </summary>
        public ReportNode AuthObject { get; set; }

        private AuthorityServiceClient mServiceClient;
        private ReportServiceClient mReportServiceClient;
        private ObservableCollection<AuthSubject> mSubjects = new ObservableCollection<AuthSubject>();

        public WinAuthority() {
            InitializeComponent();
            this.Title = ResourceManager.getLanguage("mnuAuthority", "Authority Settings");
            lblFileName.Text = ResourceManager.getLanguage("KEY_REPORT_NAME", "File Name");
            KEY_CODE.Header = ResourceManager.getLanguage("lblCode", "Code");
            KEY_NAME.Header = ResourceManager.getLanguage("ALL_AUTHORITY_LIST", "Authority holders");
            KEY_READ.Header = ResourceManager.getLanguage("OBJECT_INFO_AUTH_READ", "Read");
            KEY_WRITE.Header = ResourceManager.getLanguage("OBJECT_INFO_AUTH_WRITE", "Write");
            KEY_CREATE.Header = ResourceManager.getLanguage("OBJECT_INFO_AUTH_CREATE", "Create");
            btnOK.Content = ResourceManager.getLanguage("lblOK", "OK");
            btnCancel.Content = ResourceManager.getLanguage("lblCancel", "Cancel");
            FAuthList.ItemsSource = mSubjects;

            FTree.Model.ShowExpander = true;
            FTree.Model.ExpandImage = "FO.png";
            FTree.Model.CollapsedImage = "FC.png";
            FTree.Model.OnExpanded += new EventHandler<NodeEventArgs>(Model_OnExpanded);

            btnAdd.Click += new RoutedEventHandler(btnAdd_Click);
            btnRemove.Click += (sender, e) => mSubjects.Remove(FAuthList.SelectedItem as AuthSubject);
            btnOK.Click += new RoutedEventHandler(btnOK_Click);
            btnCancel.Click += (sender, e) => DialogResult = false;
            Loaded += new RoutedEventHandler(WinAuthority_Loaded);
        }

        void WinAuthority_Loaded(object sender, RoutedEventArgs e) {
            txtFileName.Text = AuthObject.FileName;

            addTreeNode("$ORG_ROOT$", ResourceManager.getLanguage("AUTH_TREE_DEPT_ROOT_NAME", "Department"), "O0", null);
            addTreeNode("$GROUP_ROOT$", ResourceManager.getLanguage("AUTH_TREE_GROUP_ROOT_NAME", "Group"), "G0", null);
            FTree.Model.Update();

            mServiceClient = new AuthorityServiceClient();
            mServiceClient.Connect();
            mServiceClient.AllAuthSubjectList(AuthObject.FileCode, AllAuthSubjectList_CallBack);
            FileDialog.setWindowIcon(this);
        }

        private Node addTreeNode(string code, string name, string type, Node parent) {
            Node node = FTree.Model.Add(code, name, parent);
            node.Tag = type;
            // Departments and groups get a placeholder child so they can be expanded and loaded.
            if (type != "U0") FTree.Model.Add(Utility.GetUniqueKey("ND"), "...", node).IsLoading = true;
            else node.setNodeImageName("FILE.png");
            return node;
        }

        void Model_OnExpanded(object sender, NodeEventArgs e) {
            if (e.Node.ChildLoaded || "U0".Equals(e.Node.Tag)) return;
            e.Node.ChildLoaded = true;
            mServiceClient.ExecuteOrgUsers(e.Node.Id, e.Node.Tag as string, AuthObject.FileCode, ExecuteOrgUsers_CallBack, e.Node);
        }

        public void ExecuteOrgUsers_CallBack(AuthorityServiceArgs arg) {
            Node parent = arg.Tag as Node;
            parent.Clear();
            if (!arg.Success) {
                MessageBox.Show(arg.Message, ResourceManager.getLanguage("MessageTitle", "Report Suite"), MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            foreach (System.Data.DataRowView drv in arg.DataTable.DefaultView) {
                addTreeNode(Utility.ToString(drv["CODE"], ""), Utility.ToString(drv["NAME"], ""), Utility.ToString(drv["TYPE"], ""), parent);
            }
            FTree.Model.Update();
        }

        public void AllAuthSubjectList_CallBack(AuthorityServiceArgs arg) {
            if (!arg.Success) {
                MessageBox.Show(arg.Message, ResourceManager.getLanguage("MessageTitle", "Report Suite"), MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            mSubjects.Clear();
            foreach (System.Data.DataRowView drv in arg.DataTable.DefaultView) {
                int no = Utility.ToInt(drv["AUTHORITY_NO"], 0);
                mSubjects.Add(new AuthSubject() {
                    Type = Utility.ToString(drv["TYPE"], ""), Code = Utility.ToString(drv["CODE"], ""), Name = Utility.ToString(drv["NAME"], ""),
                    Read = (no & 1) == 1, Write = (no & 2) == 2, Create = (no & 4) == 4 });
            }
        }

        void btnAdd_Click(object sender, RoutedEventArgs e) {
            Node node = FTree.CurrentNode;
            // The two roots and the loading placeholders are no subjects.
            if (node == null || node.Parent == null && node.Id.StartsWith("$") || node.IsLoading) return;
            foreach (AuthSubject s in mSubjects) {
                if (s.Code == node.Id && s.Type == (string)node.Tag) return;
            }
            mSubjects.Add(new AuthSubject() { Type = (string)node.Tag, Code = node.Id, Name = node.Text, Read = true });
        }

        void btnOK_Click(object sender, RoutedEventArgs e) {
            StringBuilder sb = new StringBuilder();
            foreach (AuthSubject s in mSubjects) {
                sb.AppendFormat("{0}|{1}|{2}{3}", s.Type, s.Code, s.AuthorityNo, ReportServiceClient.SPLITTER);
            }
            if (mReportServiceClient == null) {
                mReportServiceClient = new ReportServiceClient();
                mReportServiceClient.OnExecuteCompleted += new EventHandler<ReportServiceEventArgs>(mReportServiceClient_OnExecuteCompleted);
            }
            IsEnabled = false;
            mReportServiceClient.Execute(enFileDialogServiceType.UpdateAuthority, AuthObject.FileCode, AuthObject.FileName, AuthObject.ModuleCode, null, true, sb.ToString());
        }

        void mReportServiceClient_OnExecuteCompleted(object sender, ReportServiceEventArgs e) {
            this.Dispatcher.BeginInvoke(new Action(() => {
                IsEnabled = true;
                if (!e.IsSuccess) {
                    MessageBox.Show(e.Error, ResourceManager.getLanguage("MessageTitle", "Report Suite"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                DialogResult = true;
            }));
        }
    }
}
