using System;
using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.DesignerModule.Common.OLE32
{
    /// <summary>
    /// The in-place active object an OLE container's frame and document windows are handed.
    /// </summary>
    [ComImport, Guid("00000117-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleInPlaceActiveObject
    {
        IntPtr GetWindow();
    }
}
