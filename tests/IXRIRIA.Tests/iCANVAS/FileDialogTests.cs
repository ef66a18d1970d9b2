using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using iCANVAS.Dialog;
using iCANVAS.Dialog.Biz;
using IXRIRIA.Tests.MatrixServer;
using Xunit;

namespace IXRIRIA.Tests.iCANVAS
{
    /// <summary>The file dialog's data calls (its window is WPF), against the server stand-in.</summary>
    public class FileDialogTests : IClassFixture<MatrixServerFixture>
    {
        readonly MatrixServerFixture server;

        public FileDialogTests(MatrixServerFixture server)
        {
            this.server = server;
            server.Run(server.Database, @"DELETE FROM MTX_FOLDER; DELETE FROM MTX_AUTHORITY; DELETE FROM MTX_REPORT;
                INSERT INTO MTX_FOLDER (FOLDER_CODE, FOLDER_NAME, PARENT_FOLDER_CODE, FOLDER_SEQ) VALUES ('DEFAULT', 'Public', 'ROOT', 1), ('FLD1', 'Sales', 'DEFAULT', 1);
                INSERT INTO MTX_AUTHORITY (AUTH_SUBJECT_CODE, AUTH_OBJECT_CODE, SUBJECT_CODE, OBJECT_CODE, AUTHORITY_NO) VALUES ('admin', 'DEFAULT', 'U0', 'F0', 7), ('admin', 'FLD1', 'U0', 'F0', 3);
                INSERT INTO MTX_REPORT (REPORT_CODE, REPORT_NAME, FOLDER_CODE, MODULE_CODE, REPORT_PATH) VALUES ('REP1', 'Monthly', 'FLD1', 'SD', '/FLD1/REP1.mtsd');");
            DialogSetting.ServiceURL = server.ServerURL;
            DialogSetting.UserCode = "admin";
            DialogSetting.DeptPath = " 'DEFAULT' ";
        }

        static ReportServiceEventArgs Run(enFileDialogServiceType type, string code, string name, string module)
        {
            ReportServiceEventArgs result = null;
            using (var done = new ManualResetEvent(false))
            {
                ReportServiceClient client = new ReportServiceClient();
                client.OnExecuteCompleted += (s, e) => { result = e; done.Set(); };
                client.Execute(type, code, name, module, null, true);
                Assert.True(done.WaitOne(20000), "no reply");
            }
            return result;
        }

        [Fact]
        public void ConnectReadsTheFoldersTheUserMayUseAndAddsMyFolder()
        {
            BizObject biz = new BizObject();
            using (var done = new ManualResetEvent(false))
            {
                biz.OnAllTableSelected += (s, e) => done.Set();
                biz.Connect();
                Assert.True(done.WaitOne(20000), "no folders");
            }
            string[] folders = biz.AllFolderTable.Rows.Cast<DataRow>().Select(r => r["FOLDER_CODE"].ToString()).ToArray();
            Assert.Equal(new[] { "DEFAULT", "FLD1", "MYDOCUMENT.admin" }, folders);
        }

        [Fact]
        public void FileCommandsCreateRenameAndCheckNames()
        {
            ReportServiceEventArgs e = Run(enFileDialogServiceType.CreateFolder, "FLD1", "2024", "F0");
            Assert.True(e.IsSuccess, e.Error);
            string folder = e.getValue("FOLDER_CODE");

            e = Run(enFileDialogServiceType.CreateFolder, "FLD1", "2024", "F0");
            Assert.False(e.IsSuccess);
            Assert.Equal("FOLDER_EXIST", e.CODE);

            Assert.True(Run(enFileDialogServiceType.RenameFolder, folder, "2025", "F0").IsSuccess);
            Assert.Equal("NOT_EMPTY", Run(enFileDialogServiceType.DeleteFolder, "FLD1", "Sales", "F0").CODE);

            Assert.Equal("REP1", Run(enFileDialogServiceType.CheckSaveFileName, "FLD1", "Monthly", "SD").getValue("REPORT_CODE"));
            e = Run(enFileDialogServiceType.CheckOpenFileName, "FLD1", "Weekly", "SD");
            Assert.Equal("FILE_NOT_EXIST", e.CODE);
            Assert.False(e.IsSuccess);
        }

        [Fact]
        public void BackupKeepsAVersionThatRestoreBringsBack()
        {
            string file = System.IO.Path.Combine(server.FilePath, "FLD1", "REP1.mtsd");
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            File.WriteAllText(file, "version 1");
            Assert.True(Run(enFileDialogServiceType.BackupReport, "REP1", "before the change", "SD").IsSuccess);
            File.WriteAllText(file, "version 2");

            ReportServiceEventArgs list = null;
            using (var done = new ManualResetEvent(false))
            {
                ReportServiceClient client = new ReportServiceClient();
                client.OnExecuteCompleted += (s, e) => { list = e; done.Set(); };
                client.ExecuteBackupList("REP1", null);
                Assert.True(done.WaitOne(20000), "no reply");
            }
            DataRow version = list.DataTable.Rows[0];
            Assert.Equal("before the change", version["CM_DESC"]);

            Assert.True(Run(enFileDialogServiceType.RestoreReport, "REP1", version["REPORT_VERSION"].ToString(), "SD").IsSuccess);
            Assert.Equal("version 1", File.ReadAllText(file));
        }
    }
}
