/*
 * Static holder shared across the add-in for the Excel application and module objects, plus
 * helpers that release COM references.
 */
using System;
using Microsoft.Office.Interop.Excel;
using IXRIRIA.MATRIX6.ExcelModule;

namespace IXRIRIA.MATRIX6.ExcelModule.UI.Util
{
    internal static class Globals
    {
        public static Microsoft.Office.Interop.Excel.Application g_App = null;

        public static AddinModule g_module = null;

        /// <summary>
        /// Releases the caller's reference on the COM object and nulls the caller's variable
        /// through ref, so a second call on the same variable does nothing.
        /// </summary>
        public static void ReleaseObject(ref Range obj)
        {
            if (obj != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
                obj = null;
            }
        }

        public static void ReleaseObject(ref Workbook obj)
        {
            if (obj != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
                obj = null;
            }
        }
    }
}
