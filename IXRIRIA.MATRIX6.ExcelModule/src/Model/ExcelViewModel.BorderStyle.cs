/*
 * Finds the workbook name matching rngName, writes that name into the same-shaped block one column
 * to its left, and draws thin continuous borders around both blocks. Borders are drawn only if
 * neither block has any edge border yet, so a later call does not restyle existing borders. Any
 * failure is logged and swallowed.
 */
using Microsoft.Office.Interop.Excel;
using System;

using IXRIRIA.MATRIX6.DesignerModule.Interface;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    /// <summary>
    /// Open Excel할 파일의 Model정보
    /// </summary>
    public partial class ExcelViewModel : BelveLiaViewModel, IDisposable
    {
        /// <summary>
        /// 범위 지정(Border Drawing...)
        /// </summary>
        public void SetBorderStyle(string rngName)
        {
            try
            {
                if (string.IsNullOrEmpty(rngName))
                    return;

                Range currentRng = null;
                // Takes the first entry in ExcelApp.Names whose Name equals rngName exactly, with
                // case counted.
                foreach (Name nm in ExcelApp.Names)
                {
                    if (nm.Name == rngName)
                    {
                        currentRng = nm.RefersToRange;
                        break;
                    }
                }

                // An unknown name leaves the sheet untouched.
                if (currentRng == null)
                    return;

                // A range starting in column A has no column to its left, so Offset(0, -1) would
                // fail there. Such ranges get neither the label nor borders.
                if (currentRng.Column > 1)
                {
                    Range col1 = currentRng.get_Offset(0, -1);
                    // Every cell of the shifted block receives the name. For a range at C2:D3,
                    // that is B2:C3.
                    col1.set_Value(System.Type.Missing, rngName);

                    // All eight edges must be xlLineStyleNone. A single existing edge on either
                    // block skips the styling.
                    if (currentRng.Borders[XlBordersIndex.xlEdgeTop].LineStyle == (int)XlLineStyle.xlLineStyleNone
                        && currentRng.Borders[XlBordersIndex.xlEdgeLeft].LineStyle == (int)XlLineStyle.xlLineStyleNone
                        && currentRng.Borders[XlBordersIndex.xlEdgeRight].LineStyle == (int)XlLineStyle.xlLineStyleNone
                        && currentRng.Borders[XlBordersIndex.xlEdgeBottom].LineStyle == (int)XlLineStyle.xlLineStyleNone
                        && col1.Borders[XlBordersIndex.xlEdgeTop].LineStyle == (int)XlLineStyle.xlLineStyleNone
                        && col1.Borders[XlBordersIndex.xlEdgeLeft].LineStyle == (int)XlLineStyle.xlLineStyleNone
                        && col1.Borders[XlBordersIndex.xlEdgeRight].LineStyle == (int)XlLineStyle.xlLineStyleNone
                        && col1.Borders[XlBordersIndex.xlEdgeBottom].LineStyle == (int)XlLineStyle.xlLineStyleNone)
                    {
                        col1.Borders.LineStyle = XlLineStyle.xlContinuous;
                        col1.Borders.Weight = XlBorderWeight.xlThin;
                        // ColorIndex is an index into the workbook palette, not an RGB value.
                        col1.Borders.ColorIndex = 1;
                        currentRng.Borders.LineStyle = XlLineStyle.xlContinuous;
                        currentRng.Borders.Weight = XlBorderWeight.xlThin;
                        currentRng.Borders.ColorIndex = 1;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so callers cannot tell that the call failed.
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.ExcelModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
    }
}
