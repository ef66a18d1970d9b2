/*
 * Declares a COM-visible dual interface reporting the application and service types, two version
 * numbers, a window handle held as an int and a process id, plus an SDI version check.
 */
using System;
using System.Runtime.InteropServices;
using IXRIRIA.MATRIX6.DesignerModule.Model;

namespace IXRIRIA.MATRIX6.DesignerModule.Interface
{
    [ComVisible(true)]
    [Guid("09478670-828D-40A6-BB7E-7C90EEC082B8")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IApplicationInfo
    {
        enAppType AppType { get; set; }

        enServiceType ServiceType { get; set; }

        int Version { get; set; }

        int MatrixVersion { get; set; }

        int hWnd { get; set; }

        uint ProcessID { get; set; }

        bool IsSDIVersion();
    }
}
