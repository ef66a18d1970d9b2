/*
 * Pairs a sheet name with the Excel Worksheet it refers to, exposed to COM as a dual interface.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    [ComVisible(true)]
    [Guid("FDD99ECA-4139-490D-87C3-8F76EFE41B02")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISheetModel
    {
        string Name { get; set; }
        Worksheet SheetObject { get; set; }
    }
}
