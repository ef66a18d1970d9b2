/*
 * Shows the saved versions of one report and restores the version the user picks. On load it asks
 * the report service for the backup list of CurrentNode. A single completion handler receives that
 * list, turns each row into a ReportNode bound to the grid, and later also receives the restore
 * result. The OK button, Enter on a selected row and a left double-click in Row_DoubleClick all
 * lead to btnOk_Click, which asks for confirmation and then sends a RestoreReport request with the
 * chosen version number.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using iCANVAS.Common;
using iCANVAS.Dialog.Biz;

namespace iCANVAS.Dialog.Controls {
    /// <summary>
    /// 보고서 백업 리스트
    /// </summary>
    public partial class WinRestoreReport : Window {

        #region Public Properties

        /// <summary>
        /// 현재 선택한 파일
        /// </summary>
        public ReportNode CurrentNode {
            get;
            set;
        }

        #endregion

        #region Private member variable

        /// <summary>
        /// Created once in the constructor and shared by the backup-list query and the restore
        /// call. Both results arrive in mReportServiceClient_OnExecuteCompleted and are told apart
        /// by ServiceType.
        /// </summary>
        private ReportServiceClient mReportServiceClient;
        bool _load = false;

        #endregion

        #region Construct

        /// <summary>
        /// 생성자
        /// </summary>
        public WinRestoreReport() {
            InitializeComponent();
            this.Title = ResourceManager.getLanguage("MNU_REPORT_RESTORE", "Restore");
            this.lblFileName.Text = ResourceManager.getLanguage("KEY_REPORT_NAME", "File Name");
            this.btnOk.Content = ResourceManager.getLanguage("lblOK", "OK");
            this.btnCancel.Content = ResourceManager.getLanguage("lblCancel", "Cancel");
            KEY_REPORT_SIZE.Header = ResourceManager.getLanguage("KEY_REPORT_SIZE", "Size");
            KEY_OWNER_CODE.Header = ResourceManager.getLanguage("KEY_OWNER_CODE", "Author");
            KEY_CREATE_DATE.Header = ResourceManager.getLanguage("KEY_CREATE_DATE", "Created");
            KEY_REPORT_DESC.Header = ResourceManager.getLanguage("KEY_REPORT_DESC", "Description");

            btnOk.Click += new RoutedEventHandler(btnOk_Click);
            btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
            mReportServiceClient = new ReportServiceClient();
            mReportServiceClient.OnExecuteCompleted += new EventHandler<ReportServiceEventArgs>(mReportServiceClient_OnExecuteCompleted);
            Loaded += new RoutedEventHandler(WinRestoreReport_Loaded);
            FReportList.CurrentCellChanged += new EventHandler<EventArgs>(FReportList_CurrentCellChanged);

            //KEY EVENT
            FReportList.PreviewKeyDown += new KeyEventHandler(
                (System.Object sender, KeyEventArgs e) => {
                    // Enter is consumed only when a row is selected, so the grid's own Enter
                    // handling does not run and the restore prompt opens instead.
                    if (e.Key == Key.Return) {
                        ReportNode node = this.FReportList.SelectedItem as ReportNode;
                        if (node != null) {
                            e.Handled = true;
                            btnOk_Click(null, null);
                        }
                    }
                });
        }

        #endregion

        #region Button Enable

        /// <summary>
        /// Runs only once, and CurrentNode must be set before the window loads.
        /// </summary>
        void WinRestoreReport_Loaded(object sender, RoutedEventArgs e) {
            if (_load) return;
            _load = true;

            txtFileName.Text = CurrentNode.FileName;

            // Nothing is returned here; the list arrives later as a ReadBackupList completion.
            mReportServiceClient.ExecuteBackupList(CurrentNode.FileCode, CurrentNode);

            FileDialog.setWindowIcon(this);
        }

        #endregion

        #region Button Event

        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e) {
            try {
                // When no row is selected the click does nothing.
                ReportNode node = FReportList.SelectedItem as ReportNode;
                if (node != null) {

                    string msg = ResourceManager.getLanguage("MSG_REPORT_RETORE", "Do you want to restore the report to the selected version?");

                    if (MessageBox.Show(msg, ResourceManager.getLanguage("MessageTitle", "Report Suite"), MessageBoxButton.YesNo, MessageBoxImage.Question)
                        != MessageBoxResult.Yes) {
                        return;
                    }

                    //보고서 인지 유무
                    bool isrepository = CurrentNode.FolderNameSpace.Equals(enFolderNameSpace.nsRepository);

                    //파일 복원
                    mReportServiceClient.Execute(enFileDialogServiceType.RestoreReport, CurrentNode.FileCode, node.AuthorityNo.ToString(), CurrentNode.ModuleCode, CurrentNode, isrepository);

                    // The window is disabled after the request is sent, and the completion handler
                    // re-enables it.
                    this.IsEnabled = false;
                }
            } catch (Exception ex) {
                // Errors here are only logged, so the user sees no message.
                LogManager.WriteLog("WinBackupReport", ex);
            }
        }

        #endregion

        #region ReportService Event

        void mReportServiceClient_OnExecuteCompleted(object sender, ReportServiceEventArgs e) {
            this.Dispatcher.BeginInvoke(new Action(() => {

                // The window is re-enabled for every result, including the list load, before
                // success is checked.
                this.IsEnabled = true;

                //실패
                if (!e.IsSuccess) {
                    MessageBox.Show(e.Error, ResourceManager.getLanguage("MessageTitle", "Report Suite"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                //서비스 타입별
                switch (e.ServiceType) {

                    case enFileDialogServiceType.RestoreReport:
                        DialogResult = true;
                        break;

                    case enFileDialogServiceType.ReadBackupList:
                        // Nodes from a previous list are disposed before a new list replaces them.
                        // On the first load there is no list, so this step is skipped.
                        List<ReportNode> nodeList = this.FReportList.ItemsSource as List<ReportNode>;
                        if (nodeList != null) {
                            foreach (ReportNode node in nodeList) {
                                node.Dispose();
                            }
                        }
                        nodeList = new List<ReportNode>();

                        ReportNode backupNode;
                        foreach (System.Data.DataRowView drv in e.DataTable.DefaultView) {

                            // Each backup row becomes a ReportNode that reuses the current file's
                            // module and file codes. AuthorityNo holds REPORT_VERSION, which
                            // btnOk_Click later sends as the version to restore.
                            backupNode = new ReportNode();

                            //모듈 코드
                            backupNode.ModuleCode = CurrentNode.ModuleCode;

                            //파일 코드
                            backupNode.FileCode = CurrentNode.FileCode;

                            //이름
                            backupNode.FileName = Utility.ToString(drv["REPORT_NAME"], "");

                            //내문
                            backupNode.FileDesc = Utility.ToString(drv["CM_DESC"], "");

                            //백업된 넘버
                            backupNode.AuthorityNo = Utility.ToInt(drv["REPORT_VERSION"], 0);
                            
                            //파읽 사이즈
                            backupNode.FileSize = Utility.ToDouble(drv["REPORT_SIZE"], 0);

                            // Zero or negative sizes show as blank. Other sizes are grouped with
                            // no decimals, so 1234567 becomes "1,234,567" under a culture that
                            // uses commas.
                            if (backupNode.FileSize <= 0) {
                                backupNode.FileSizeText = "";
                            } else {
                                backupNode.FileSizeText = string.Format("{0:N0}", backupNode.FileSize);
                            }

                            //작성자
                            backupNode.Writer = Utility.ToString(drv["CREATE_USER"], "");

                            //작성일
                            try {
                                // If CREATE_DATE cannot be converted to a DateTime, the raw value
                                // is shown as text and WriteDate keeps its default.
                                backupNode.WriteDate = Convert.ToDateTime(drv["CREATE_DATE"]);
                                backupNode.WriteDateText = backupNode.WriteDate.ToString();
                            } catch (Exception) {
                                backupNode.WriteDateText = Utility.ToString(drv["CREATE_DATE"], "");
                            }

                            nodeList.Add(backupNode);

                        }

                        // Assigning a new list object makes the grid rebind to the new rows.
                        this.FReportList.ItemsSource = nodeList;
                        break;
                }
            }));
        }

        #endregion

        #region Grid Event

        /// <summary>
        /// 그리드 더블 클릭 이벤트 추가
        /// 더블 클릭하면 복원
        /// </summary>
        private void Row_DoubleClick(object sender, MouseButtonEventArgs e) {

            // Only the left button starts a restore.
            if (e.ChangedButton != MouseButton.Left) return;

            DataGridRow row = sender as DataGridRow;
            ReportNode node = row.DataContext as ReportNode;

            if (node != null) {
                btnOk_Click(null, null);
            }
        }

        void FReportList_CurrentCellChanged(object sender, EventArgs e) {
            var currentCell = FReportList.CurrentCell;

            // An invalid current cell leaves the OK button's state unchanged.
            if (currentCell.IsValid == false) return;

            // OK is enabled only while the current cell belongs to a ReportNode row.
            btnOk.IsEnabled = false;

            var item = this.FReportList.CurrentCell.Item as ReportNode;
            if (item != null) {
                btnOk.IsEnabled = true;
            }
        }

        #endregion
    }
}
