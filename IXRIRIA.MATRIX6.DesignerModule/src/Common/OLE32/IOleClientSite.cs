using System;
using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.DesignerModule.Common.OLE32
{
    /// <summary>
    /// The OLE container site an embedded control (the OCX) is handed by its container.
    /// </summary>
    [ComImport, Guid("00000118-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleClientSite
    {
        void SaveObject();
        void GetMoniker(uint dwAssign, uint dwWhichMoniker, out object ppmk);
        void GetContainer(out object ppContainer);
        void ShowObject();
        void OnShowWindow(bool fShow);
        void RequestNewObjectLayout();
    }
}
