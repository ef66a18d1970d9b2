using System.Runtime.InteropServices;

namespace IXRIRIA.Service.Report.UI
{
    /// <summary>
    /// A shell item, handed on as it is to a preview handler that takes one.
    /// </summary>
    [ComImport, Guid(PreviewHandlerHost.GUID_ISHELLITEM), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IShellItem
    {
    }
}
