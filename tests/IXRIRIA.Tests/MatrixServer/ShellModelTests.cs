using System;
using System.IO;
using System.Text;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Shell;
using Xunit;

namespace IXRIRIA.Tests.MatrixServer
{
    /// <summary>
    /// The shell (iSHARE) model's folder and file tree, kept in the repository of the server stand-in.
    /// ShellModel's methods that show a WPF MessageBox on failure (GetUploadRequest, CreateFolders) do not
    /// load under Mono; their requests are made here through the connection as those methods make them.
    /// </summary>
    public class ShellModelTests : IClassFixture<MatrixServerFixture>
    {
        readonly ShellModel shell;

        public ShellModelTests(MatrixServerFixture server)
        {
            shell = new ShellModel(server.ServerURL, "admin", "SH");
            shell.UploadURL = server.BaseURL + "Upload.maf";
            shell.DownloadURL = server.BaseURL + "Download.maf";
        }

        [Fact]
        public void AFolderAndAnUploadedFileMakeTheTree()
        {
            Assert.True(shell.CreateFolder(new ShellItem("FD9", "Shared")));
            byte[] data = Encoding.UTF8.GetBytes("notes 메모");
            RequestArgs upload = shell.GetConnection().GetUploadRequest("FD9/DOC1", "notes.txt", "DOC1", "FD9", data.Length, enModuleType.modiSHARE, "20240101000000", "upload");
            upload.RequestStream.Write(data, 0, data.Length);
            shell.CloseUploadRequest(upload);
            Assert.Equal(enErrorCode.errNone, upload.Status.Code);

            Assert.Equal(enResourceType.resFolder, shell.GetFolderFilteItems("")["FD9"].ItemType);
            ShellItem listed = shell.GetFolderFilteItems("FD9")["DOC1"];
            Assert.Equal("notes.txt", listed.Name);
            Assert.Equal(data.Length, listed.Size);

            var downloaded = new MemoryStream();
            shell.DownloadFile("DOC1", downloaded);
            Assert.Equal(data, downloaded.ToArray());
        }

        [Fact]
        public void AFolderAndAFileOfOneNameAreBothListed()
        {
            DataSourceBase conn = shell.GetConnection();
            Assert.StartsWith("<@s@>0", conn.CreateFolder("FS1|FS2", "Box|Same", "|", "|FS1", "20240101000000|20240101000000", "16", enModuleType.modiSHARE, "createfolder"));
            byte[] data = Encoding.UTF8.GetBytes("x");
            RequestArgs upload = conn.GetUploadRequest("FS1/DS1", "Same", "DS1", "FS1", data.Length, enModuleType.modiSHARE, "20240101000000", "upload");
            upload.RequestStream.Write(data, 0, data.Length);
            shell.CloseUploadRequest(upload);

            ShellItemCollection box = shell.GetFolderFilteItems("FS1");
            Assert.True(box.ContainsKey("FS2"));
            Assert.True(box.ContainsKey("DS1"));
        }

        [Fact]
        public void FoldersAreCreatedMovedAndDeletedOnTheServer()
        {
            Assert.StartsWith("<@s@>0", shell.GetConnection().CreateFolder("FA|FB", "Sales|Old", "|", "|FA", "20240101000000|20240101000000", "16", enModuleType.modiSHARE, "createfolder"));

            ShellItem old = shell.GetFolderFilteItems("FA")["FB"];
            Assert.True(shell.MoveObject(old, new ShellItem("FB", "Archive") { ItemType = enResourceType.resFolder, ParentCode = "" }));
            Assert.Equal("Archive", shell.GetFolderFilteItems("")["FB"].Name);

            Assert.True(shell.DeleteObject(shell.GetFolderFilteItems("")["FA"]));
            ShellItemCollection left = shell.GetFolderFilteItems("");
            Assert.False(left.ContainsKey("FA"));
            Assert.True(left.ContainsKey("FB"));
        }
    }
}
