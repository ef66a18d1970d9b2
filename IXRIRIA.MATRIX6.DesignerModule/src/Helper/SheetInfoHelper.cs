using System;
using IXRIRIA.ZENRELIO.Core.Util;
using Worksheet = Microsoft.Office.Interop.Excel.Worksheet;

namespace IXRIRIA.MATRIX6.DesignerModule.Helper
{
    /// <summary>
    /// Keeps where the user was on a sheet (scroll position and selected cells) before a data
    /// refresh rewrites it, and takes the user back there after.
    /// </summary>
    public class SheetInfoHelper : IDisposable
    {
        private Worksheet _sheet;
        private readonly int _scrollRow;
        private readonly int _scrollColumn;
        private readonly string _selection;

        public SheetInfoHelper(Worksheet sheet)
        {
            _sheet = sheet;
            var window = sheet.Application.ActiveWindow;
            if (window == null) return;
            _scrollRow = window.ScrollRow;
            _scrollColumn = window.ScrollColumn;
            _selection = InvokeHelper.GetPropertyValue(sheet.Application.Selection, "Address") as string;
        }

        public void RecoverSheetInfo()
        {
            if (_sheet == null) return;
            var window = _sheet.Application.ActiveWindow;
            if (window == null) return;
            if (!string.IsNullOrEmpty(_selection)) _sheet.Range[_selection].Select();
            window.ScrollRow = _scrollRow;
            window.ScrollColumn = _scrollColumn;
        }

        public void Dispose()
        {
            _sheet = null;
        }
    }
}
