using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace IXRIRIA.Service.Report.UI
{
    /// <summary>
    /// The shell preview handler: its methods in vtable order, up to the last one called.
    /// </summary>
    [ComImport, Guid("8895b1c6-b41f-4c1c-a562-0d564250836f"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPreviewHandler
    {
        void SetWindow(IntPtr hwnd, ref Rectangle rect);
        void SetRect(ref Rectangle rect);
        void DoPreview();
        void Unload();
    }
}
