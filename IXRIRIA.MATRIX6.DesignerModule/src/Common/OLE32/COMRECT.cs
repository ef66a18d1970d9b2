using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.DesignerModule.Common.OLE32
{
    /// <summary>
    /// The OLE RECT (borders and rectangles of in-place windows), passed by reference.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class COMRECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
