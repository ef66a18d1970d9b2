using System;
using System.IO;
using System.Net;
using System.Text;
using IXRIRIA.Tests.MatrixServer;
using IXRIRIA.ZENRELIO.BIUpdate.Model;
using IXRIRIA.ZENRELIO.Secure;
using Xunit;

namespace IXRIRIA.Tests.Portal
{
    /// <summary>
    /// BIUpdate (025): the manifest it downloads from Download.maf and the hash its NewHash check compares. The version
    /// check and the URL building live in UPViewModel, which holds the WPF main window and so does not load under Mono.
    /// </summary>
    public class UpdaterTests : IClassFixture<MatrixServerFixture>
    {
        private readonly MatrixServerFixture _server;

        public UpdaterTests(MatrixServerFixture server)
        {
            _server = server;
        }

        [Fact]
        public void ManifestFromTheServerGivesTheComponents()
        {
            string source = Path.Combine(_server.FilePath, "binary", "belveLia");
            Directory.CreateDirectory(source);
            File.WriteAllText(Path.Combine(source, "MTXViewSetup.xml"),
                "<MatrixInstaller><properties main=\"viewer.exe\" chkall=\"no\" defaultdir=\"35\" defaultpath=\"IXRIRIA\">" +
                "<component srcfile=\"viewer.dll\" file=\"viewer.dll\" dir=\"10\" path=\"IxriRia\\belveLiaBin6\" modifyTime=\"20240102030405\"/>" +
                "<component srcfile=\"help.txt\" file=\"help.txt\" dir=\"3\" path=\"IxriRia\\belveLiaBin6\\help\" hashcode=\"AB\"/>" +
                "</properties><uninstaller Guid=\"{0F0E}\" DisplayName=\"IXRIRIA Viewer\" Publisher=\"IXRIRIA\" MainVersionFile=\"viewer.exe\"/></MatrixInstaller>",
                Encoding.UTF8);

            // The address UPViewModel.GetDownoadURL builds for a .maf source.
            string xml;
            using (var wc = new WebClient { Encoding = Encoding.UTF8 })
                xml = wc.DownloadString(_server.BaseURL + "Download.maf?resourceno=binary/belveLia/MTXViewSetup.xml&flag=9");

            var model = new UpdateModel();
            model.Desialize(xml, "belveLiaBin6.2.2");

            Assert.Equal("viewer.exe", model.Components.Main);
            Assert.Equal(35, model.Components.DefaultDir);
            Assert.Equal(2, model.Components.mComList.Count);
            MatrixComponent help = model.Components.mComList[1];
            Assert.Equal(3, help.Dir);
            // The application folder of this install replaces the manifest's.
            Assert.Equal("IxriRia\\belveLiaBin6.2.2\\help", help.Path);
            Assert.Equal("20240102030405", model.Components.mComList[0].ModifyTime);
            Assert.Equal("IXRIRIA Viewer", model.DisplayName);
            Assert.Equal("viewer.exe", model.MainVersionFile);
        }

        [Fact]
        public void ManifestWithoutPropertiesGivesNoComponents()
        {
            var model = new UpdateModel();
            model.Desialize("<MatrixInstaller><uninstaller Guid=\"x\"/></MatrixInstaller>", "x");
            Assert.Null(model.Components);
            Assert.Null(model.Guid);
        }

        [Fact]
        public void InstalledFileHashIsTheManifestsForm()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "abc");
            try
            {
                Assert.Equal("900150983CD24FB0D6963F7D28E17F72", HASH.HashFile(HASH_ALG.MD5, file));
                Assert.Equal(HASH.HashData(HASH_ALG.SHA256, "abc"), HASH.HashFile(HASH_ALG.SHA256, file));
                Assert.Equal("", HASH.HashFile(HASH_ALG.MD5, file + ".missing"));
            }
            finally { File.Delete(file); }
        }
    }
}
