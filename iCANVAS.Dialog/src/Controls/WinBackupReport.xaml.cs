using System;
using System.Windows;
using iCANVAS.Common;
using iCANVAS.Dialog.Biz;

namespace iCANVAS.Dialog.Controls {
    /// <summary>
    /// Keeps a backup copy of the chosen report on the server (BACKUP_REPORT) with a description;
    /// WinRestoreReport lists these copies.
    /// </summary>
    public partial class WinBackupReport : Window {

        /// <summary>
        /// The report to back up; set before the window is shown.
        /// </summary>
        public ReportNode CurrentNode { get; set; }

        private ReportServiceClient mReportServiceClient;

        public WinBackupReport() {
            InitializeComponent();
            this.Title = ResourceManager.getLanguage("MNU_REPORT_BACKUP", "Backup");
            this.lblFileName.Text = ResourceManager.getLanguage("KEY_REPORT_NAME", "File Name");
            this.lblDescription.Text = ResourceManager.getLanguage("KEY_REPORT_DESC", "Description");
            this.btnOk.Content = ResourceManager.getLanguage("lblOK", "OK");
            this.btnCancel.Content = ResourceManager.getLanguage("lblCancel", "Cancel");

            btnOk.Click += new RoutedEventHandler(btnOk_Click);
            btnCancel.Click += (sender, e) => DialogResult = false;
            mReportServiceClient = new ReportServiceClient();
            mReportServiceClient.OnExecuteCompleted += new EventHandler<ReportServiceEventArgs>(mReportServiceClient_OnExecuteCompleted);
            Loaded += (sender, e) => {
                txtFileName.Text = CurrentNode.FileName;
                txtDescription.Focus();
                FileDialog.setWindowIcon(this);
            };
        }

        private void btnOk_Click(object sender, RoutedEventArgs e) {
            try {
                bool isrepository = CurrentNode.FolderNameSpace.Equals(enFolderNameSpace.nsRepository);
                mReportServiceClient.Execute(enFileDialogServiceType.BackupReport, CurrentNode.FileCode, txtDescription.Text, CurrentNode.ModuleCode, CurrentNode, isrepository);
                // Disabled until the reply comes, so the backup is not sent twice.
                this.IsEnabled = false;
            } catch (Exception ex) {
                LogManager.WriteLog("WinBackupReport", ex);
            }
        }

        void mReportServiceClient_OnExecuteCompleted(object sender, ReportServiceEventArgs e) {
            this.Dispatcher.BeginInvoke(new Action(() => {
                this.IsEnabled = true;
                if (!e.IsSuccess) {
                    MessageBox.Show(e.Error, ResourceManager.getLanguage("MessageTitle", "Report Suite"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                DialogResult = true;
            }));
        }
    }
}
