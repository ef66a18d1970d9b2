using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Model
{
    /// <summary>
    /// Excel's Window object as oleacc's AccessibleObjectFromWindow hands it out for an EXCEL7 window (OBJID_NATIVEOM).
    /// </summary>
    [ComImport, Guid("00020893-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ExcelWindow
    {
    }
}
