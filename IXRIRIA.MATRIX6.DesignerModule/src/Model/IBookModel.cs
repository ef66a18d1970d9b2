/*
 * Describes one workbook as a COM dual interface: its report identity and password, the Excel
 * Workbook and window handle behind it, and read-only sheet and dataset collections.
 */
using Microsoft.Office.Interop.Excel;
using IXRIRIA.MATRIX6.DesignerModule.Collection;
using System;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("07A79BF3-70FE-4D0B-8C9D-AF84001145BD")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface IBookModel
    {
        string Code { get; set; }
        string Name { get; set; }
        string FullName { get; set; }
        string Description { get; set; }
        string Password { get; set; }

        Workbook BookObject { get; set; }
        IntPtr hWnd { get; set; }
        bool IsAttached { get; set; }
		/// <summary>
		/// Sheets and DataSets have no setter, so callers can change their contents but never
		/// replace them.
		/// </summary>
		SheetCollection Sheets { get; }
		DatasetCollection DataSets { get; }
        string ActiveSheetName { get; set; }
        string BackupFileName { get; }
    }
}
