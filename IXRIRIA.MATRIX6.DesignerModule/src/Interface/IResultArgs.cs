/*
 * Carries a result as an error code and message pair, readable by COM callers through both early
 * and late binding.
 */
using System;

namespace IXRIRIA.MATRIX6.DesignerModule.Interface
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("D9EB3007-C769-4A39-976C-DD2D93421C16")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface IResultArgs
    {
        int ErrorCode { get; set; }
        string ErrorMessage { get; set; }
    }
}
