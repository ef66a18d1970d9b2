using IXRIRIA.ZENRELIO.Core.Util;
using System;
using System.Collections.Generic;
using Excel = Microsoft.Office.Interop.Excel;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    /// <summary>
    /// Formats kept across a refresh: the number format of each output column (taken from the row
    /// under the header before the data is written, put on every written row afterwards) and the
    /// sheet's filter (taken before, switched on again after).
    /// </summary>
    public class CellFormat : IDisposable
    {
        private Excel.Worksheet _filterSheet;
        private string _filterAddress;

        public CellFormat()
        {
            CellFormats = new List<CellFormat>();
        }

        /// <summary>
        /// One entry per output column.
        /// </summary>
        public List<CellFormat> CellFormats { get; private set; }

        public string NumberFormatLocal { get; set; }

        /// <summary>
        /// Takes the number format of each column of the range's first row.
        /// </summary>
        public void GetCellFormat(Excel.Range firstRow)
        {
            CellFormats.Clear();
            int count = firstRow.Columns.Count;
            for (int c = 1; c <= count; c++)
            {
                var cell = (Excel.Range)firstRow.Cells[1, c];
                CellFormats.Add(new CellFormat { NumberFormatLocal = Convert.ToString(cell.NumberFormatLocal) });
            }
        }

        /// <summary>
        /// Puts the kept number formats on the written rows (below the header when there is one).
        /// </summary>
        public void RecoverCellFormat(Excel.Range output, bool displayHeader)
        {
            if (output == null) return;
            int rows = output.Rows.Count - (displayHeader ? 1 : 0);
            if (rows < 1) return;
            Excel.Range data = displayHeader ? output.get_Offset(1, 0).get_Resize(rows, Type.Missing) : output;
            for (int c = 0; c < CellFormats.Count && c < data.Columns.Count; c++)
            {
                if (string.IsNullOrEmpty(CellFormats[c].NumberFormatLocal)) continue;
                ((Excel.Range)data.Columns[c + 1]).NumberFormatLocal = CellFormats[c].NumberFormatLocal;
            }
        }

        /// <summary>
        /// Notes the sheet's filter range (nothing when the sheet has no filter).
        /// </summary>
        public void GetFilterInfo(Excel.Worksheet sheet, bool clear)
        {
            _filterSheet = sheet;
            _filterAddress = sheet.AutoFilterMode ? sheet.AutoFilter.Range.get_Address(Type.Missing, Type.Missing, Excel.XlReferenceStyle.xlA1) : null;
        }

        /// <summary>
        /// Switches the noted filter on again when the refresh turned it off.
        /// </summary>
        public void SetFilterData()
        {
            if (_filterSheet == null || string.IsNullOrEmpty(_filterAddress) || _filterSheet.AutoFilterMode) return;
            InvokeHelper.InvokeMethod(_filterSheet.Range[_filterAddress], "AutoFilter");
        }

        public void Dispose()
        {
            CellFormats.Clear();
            _filterSheet = null;
        }
    }
}
