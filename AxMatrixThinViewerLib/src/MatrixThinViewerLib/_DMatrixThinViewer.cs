using System.Runtime.InteropServices;

namespace MatrixThinViewerLib
{
    // The dispatch interfaces of the MatrixThinViewer ActiveX control that AxMatrixThinViewer
    // forwards to, with the DispIds the wrapper declares.
    [ComImport, Guid("6A1E3C52-0B7D-4F5E-9C43-2D8F1B7A5E10"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DMatrixThinViewer
    {
        [DispId(1)]
        object xlApplication { get; set; }
        [DispId(3)]
        bool IsServerBusy { get; set; }
        [DispId(4)]
        bool VisibleFomulabar { get; set; }
        [DispId(5)]
        bool VisibleExcelMenu { get; set; }
        [DispId(6)]
        bool IsClose { get; set; }
        [DispId(8)]
        int ParentWindow { get; set; }
        [DispId(10)]
        bool VisibleApplication { get; set; }
        [DispId(11)]
        int ExcelHWnd { get; set; }
        void AboutBox();
        void PrintPreview();
        void ReAttach();
        void AttachWindow(int hwnd);
        void ShowWindow(int hwnd, bool isClose);
    }

    [ComImport, Guid("6A1E3C52-0B7D-4F5E-9C43-2D8F1B7A5E11"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DMatrixThinViewerEvents
    {
    }
}
