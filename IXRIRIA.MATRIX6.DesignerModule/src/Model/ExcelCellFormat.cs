/*
 * Captures the number formats and formulas of one row of an Excel data range, plus the sheet's
 * AutoFilter header address, so they can be applied again later. GetCellFormat reads one
 * ExcelCellFormat per column into the internal list and keeps the passed range for Dispose to
 * release. It then calls GetFilterInfo, which records the filter address and switches the filter
 * off. RecoverCellFormat writes the list back column by column, and RestoreFilter re-creates the
 * filter from FilterAddress. Each does nothing until that state has been filled. Errors are logged
 * and swallowed, so the state may be only partly filled.
 */
using System;
using System.Collections.Generic;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    /// <summary>
    /// Instances play two roles: the owner holding the list and range, and the per-column entries
    /// in that list, which use only the format properties.
    /// </summary>
    public class ExcelCellFormat : IDisposable
    {

        /// <summary>
        /// Null until GetCellFormat runs; each call replaces it with a new list.
        /// </summary>
        public List<ExcelCellFormat> CellFormats
        {
            get { return _cellformats; }
        }

        public string NumberFormat { get; set; }
        public string NumberFormatLocal { get; set; }
        /// <summary>
        /// Set only when the captured cell held a formula, otherwise left null.
        /// </summary>
        public string FormulaR1C1 { get; set; }

        /// <summary>
        /// Holds the header-row address of the filter range, or "" when the sheet had no filter. It
        /// keeps its old value if reading fails.
        /// </summary>
        public string FilterAddress { get; set; }

        public void Dispose()
        {
            // Releases only the range stored by GetCellFormat; the methods release their own
            // temporary COM objects.
            if (_rngData != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(_rngData);
        }

        private Microsoft.Office.Interop.Excel.Range _rngData = null;

        private List<ExcelCellFormat> _cellformats = null;

        public void GetFilterInfo(Microsoft.Office.Interop.Excel.Worksheet shobj, bool clearFilter = false)
        {
            Microsoft.Office.Interop.Excel.AutoFilter autoFilter = null;
            Microsoft.Office.Interop.Excel.Range rngRng = null;

            try
            {
                if (shobj.AutoFilterMode)
                {
                    autoFilter = shobj.AutoFilter;
                    rngRng = autoFilter.Range;
                    // Resize(1) keeps only the first row of the filter range, so a filter on
                    // A1:D50 is recorded as the A1:D1 header row.
                    FilterAddress = rngRng.get_Resize(1).Address[Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1];
                    // The filter is switched off only after its range has been read from the
                    // active AutoFilter.
                    if (clearFilter) shobj.AutoFilterMode = false;
                }
                else
                    FilterAddress = "";
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {
                if (autoFilter != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(autoFilter);
                if (rngRng != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngRng);
            }
        }
        public void RestoreFilter(Microsoft.Office.Interop.Excel.Worksheet shobj)
        {
            Microsoft.Office.Interop.Excel.Range rngRng = null;
            try
            {
                if (!string.IsNullOrEmpty(FilterAddress))
                {
                    // The filter is re-created only when the sheet has none now, so an existing
                    // filter is left as it is.
                    if (!shobj.AutoFilterMode)
                    {
                        rngRng = shobj.Range[FilterAddress];
                        // Late-bound call made through InvokeHelper with false as its single
                        // argument.
                        InvokeHelper.InvokeMethod(rngRng, "AutoFilter", false);
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {
                if (rngRng != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngRng);
            }
        }

        /// <summary>
        /// Applies the formats GetCellFormat took (one per column, in order) to the columns of rng:
        /// the number format, and the formula where the column had one. The first row is left as
        /// it is when it holds the header.
        /// </summary>
        public void RecoverCellFormat(Microsoft.Office.Interop.Excel.Range rng, bool displayHeader)
        {
            if (rng == null || _cellformats == null) return;
            Microsoft.Office.Interop.Excel.Range body = rng;
            int rows = rng.Rows.Count;
            if (displayHeader)
            {
                // With a header and a single row there is no body left to format.
                if (rows < 2) return;
                body = rng.get_Offset(1, 0).get_Resize(rows - 1, rng.Columns.Count);
            }
            // Surplus columns on either side are skipped: a 6-column body with 4 stored entries
            // formats columns 1 to 4 only.
            int columns = Math.Min(body.Columns.Count, _cellformats.Count);
            for (int i = 0; i < columns; i++)
            {
                ExcelCellFormat format = _cellformats[i];
                Microsoft.Office.Interop.Excel.Range column = body.Columns[i + 1];
                // The local format wins over the invariant one when both were captured.
                if (!string.IsNullOrEmpty(format.NumberFormatLocal)) column.NumberFormatLocal = format.NumberFormatLocal;
                else if (!string.IsNullOrEmpty(format.NumberFormat)) column.NumberFormat = format.NumberFormat;
                // The formula is written to the whole column body, so its R1C1 references apply
                // relative to each row.
                if (!string.IsNullOrEmpty(format.FormulaR1C1)) column.FormulaR1C1 = format.FormulaR1C1;
            }
        }

        public void GetCellFormat(Microsoft.Office.Interop.Excel.Range rngData)
        {
            // Kept so Dispose can release it later.
            _rngData = rngData;
            _cellformats = new List<ExcelCellFormat>();

            Microsoft.Office.Interop.Excel.Range rng = null;
            Microsoft.Office.Interop.Excel.Range rngCell = null;
            Microsoft.Office.Interop.Excel.Range rngColumn = null;
            Microsoft.Office.Interop.Excel.Range rngRegion = null;

            Microsoft.Office.Interop.Excel.Worksheet shobj = null;

            long colLastIdx = 0;

            try
            {
                rngRegion = rngData.CurrentRegion;

                string regiontop = rngData.Address[Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1];
                string regionbtm = rngRegion.Address[Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1];

                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("GetCellFormat regition {0} {1}", regiontop, regionbtm));

                shobj = (Microsoft.Office.Interop.Excel.Worksheet)rngData.Parent;
                colLastIdx = shobj.Columns.Count;

                rng = rngData.get_Resize(1, 1);
                rngColumn = rngRegion.Columns;
                long colCnt = rngColumn.Count;

                // This counts from the first cell's column to the region's last column. A region
                // starting at column 2 with 5 columns and data starting at column 3 gives 2 + 5 -
                // 3 = 4 columns.
                colCnt = rngRegion.Column + colCnt - rng.Column;

                for (long i = 0; i < colCnt; i++)
                {
                    ExcelCellFormat rangeFormat = new ExcelCellFormat();

                    // Only cells in the first row of rngData are read, so every column's format
                    // comes from that row.
                    rngCell = rng.get_Offset(Type.Missing, i);

                    rangeFormat.NumberFormatLocal = (string)rngCell.NumberFormatLocal;
                    rangeFormat.NumberFormat = (string)rngCell.NumberFormat;
                    if ((bool)rngCell.HasFormula)
                    {
                        rangeFormat.FormulaR1C1 = (string)rngCell.FormulaR1C1;
                    }

                    _cellformats.Add(rangeFormat);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(rngCell);
                }

                // Passing true leaves the sheet unfiltered after capture; RestoreFilter can later
                // re-create the filter from FilterAddress.
                GetFilterInfo(shobj, true);
            }
            catch (Exception ex)
            {
                // If reading fails partway, the list keeps the entries already added, and
                // RecoverCellFormat applies just those.
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {
                if (rngRegion != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngRegion);
                if (rngColumn != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rngColumn);
                if (rng != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(rng);
                if (shobj != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(shobj);
            }
        }
    }
}
