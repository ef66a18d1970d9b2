using System;
using System.Reflection;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using AxMatrixThinViewerLib;
using MatrixShellLib;
using MatrixThinViewerLib;
using Xunit;

namespace IXRIRIA.Tests.ComInterop
{
    public class ComInteropTests
    {
        class Viewer : _DMatrixThinViewer
        {
            public int AttachedWindow, ShownWindow;
            public bool ShownClose;
            public object xlApplication { get; set; }
            public bool IsServerBusy { get; set; }
            public bool VisibleFomulabar { get; set; }
            public bool VisibleExcelMenu { get; set; }
            public bool IsClose { get; set; }
            public int ParentWindow { get; set; }
            public bool VisibleApplication { get; set; }
            public int ExcelHWnd { get; set; }
            public void AboutBox() { }
            public void PrintPreview() { }
            public void ReAttach() { }
            public void AttachWindow(int hwnd) { AttachedWindow = hwnd; }
            public void ShowWindow(int hwnd, bool isClose) { ShownWindow = hwnd; ShownClose = isClose; }
        }

        [Fact]
        public void ThinViewerWrapperForwardsToTheControlOnceAttached()
        {
            var host = new AxMatrixThinViewer();
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => host.AttachWindow(7));

            var control = new Viewer();
            typeof(AxMatrixThinViewer).GetField("ocx", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(host, control);
            host.AttachWindow(7);
            host.ShowWindow(9, true);
            host.ExcelHWnd = 42;

            Assert.Equal(7, control.AttachedWindow);
            Assert.Equal(9, control.ShownWindow);
            Assert.True(control.ShownClose);
            Assert.Equal(42, host.ExcelHWnd);
        }

        class ConnectionPoints : IConnectionPointContainer, IConnectionPoint
        {
            public Guid Found;
            public object Sink;
            public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { Found = riid; ppCP = this; }
            public void Advise(object pUnkSink, out int pdwCookie) { Sink = pUnkSink; pdwCookie = 5; }
            public void Unadvise(int dwCookie) { Sink = null; }
            public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotSupportedException(); }
            public void GetConnectionInterface(out Guid pIID) { throw new NotSupportedException(); }
            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { throw new NotSupportedException(); }
            public void EnumConnections(out IEnumConnections ppEnum) { throw new NotSupportedException(); }
        }

        [Fact]
        public void FileListEventsReachTheSubscribedDelegate()
        {
            var points = new ConnectionPoints();
            var provider = new _IFolderFileListCtrlEvents_EventProvider(points);
            object clicked = null;
            provider.add_OnItemClick(item => clicked = item);

            Assert.Equal(typeof(_IFolderFileListCtrlEvents).GUID, points.Found);
            ((_IFolderFileListCtrlEvents)points.Sink).OnItemClick("node");
            Assert.Equal("node", clicked);
        }
    }
}
