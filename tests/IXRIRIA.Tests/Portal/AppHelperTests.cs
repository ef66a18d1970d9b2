extern alias designer;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using designer::IXRIRIA.MATRIX6.DesignerModule.Plugin;
using designer::IXRIRIA.MATRIX6.DesignerModule.Views;
using IXRIRIA.MATRIX6.MXAppHelper;
using IXRIRIA.Tests.MatrixServer;
using IXRIRIA.ZENRELIO.Core.Util;
using Xunit;

namespace IXRIRIA.Tests.Portal
{
    /// <summary>MXAppHelper (044): a WM_COPYDATA command from the add-in is parsed and dispatched.</summary>
    [Collection("Diagram")]
    public class AppHelperTests : IClassFixture<MatrixServerFixture>
    {
        private readonly string _baseURL;

        public AppHelperTests(MatrixServerFixture server)
        {
            _baseURL = server.BaseURL.Substring(0, server.BaseURL.Length - "/servlet/".Length);
        }

        private class Receiver : frmBrowser
        {
            public Receiver() : base(0, 0) { }

            // What PluginModel.SendCommand puts into the WM_COPYDATA message.
            public void Deliver(string command, params object[] param)
            {
                string data = command + ";" + string.Join("<@p@>", param);
                var cds = new WinAPI.COPYDATASTRUCT { cbData = Encoding.Unicode.GetBytes(data).Length + 1, lpData = data };
                IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(cds));
                try
                {
                    Marshal.StructureToPtr(cds, ptr, false);
                    Message m = Message.Create(IntPtr.Zero, 0x004A, IntPtr.Zero, ptr);
                    WndProc(ref m);
                }
                finally { Marshal.FreeHGlobal(ptr); }
            }
        }

        private string HostXml(string title)
        {
            var model = new PluginModel { BaseURL = _baseURL, UserCode = "admin", Title = title };
            var stream = new MemoryStream();
            model.SerializeXml(stream);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        [Fact]
        public void OpenDialogCommandSignsOnAndSetsTheDialog()
        {
            using (var helper = new Receiver())
            {
                helper.Deliver("ShowOpenDialog", HostXml("Open report"), "*.mtx|*.mtz", 2, 7, true);

                Assert.Equal("Open report", helper.Text);
                Assert.Equal(enDialogType.dlgOpen, helper.Model.DialogType);
                Assert.Equal("*.mtx|*.mtz", helper.Model.FileFilter);
                Assert.Equal(2, helper.Model.DefaultFilterIndex);
                Assert.Equal(7, helper.Model.FolderNameSpace);
                Assert.True(helper.Model.AuthorityFilter);
                // The dialog page is opened with a single sign-on token from the server.
                Assert.False(string.IsNullOrEmpty(helper.Model.Token));
            }
        }

        [Fact]
        public void UnknownOrMalformedCommandsChangeNothing()
        {
            using (var helper = new Receiver())
            {
                helper.Deliver("Navigate", HostXml("Page"), "http://127.0.0.1:1/page.jsp");
                Assert.Equal(enDialogType.dlBrowser, helper.Model.DialogType);
                Assert.Equal("http://127.0.0.1:1/page.jsp", helper.Model.TargetURL);

                helper.Deliver("Unknown", "x");
                // Parameters that do not parse are logged, not applied.
                helper.Deliver("ShowOpenDialog", HostXml("Other"), "*.xls", "two", 1, true);
                Assert.Equal(enDialogType.dlBrowser, helper.Model.DialogType);
                Assert.Equal("Page", helper.Text);
            }
        }
    }
}
