using System;
using IXRIRIA.ZENRELIO.Core.Util;
using Worksheet = Microsoft.Office.Interop.Excel.Worksheet;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    /// <summary>
    /// Lifts the protection of a sheet while data is written into it and puts it back after:
    /// Unprotect remembers whether the sheet was protected, Protect restores only that case.
    /// </summary>
    public class ExcelSheetProtectHelper
    {
        private readonly Worksheet _sheet;
        private bool _wasProtected;

        public string Password { get; set; }

        public ExcelSheetProtectHelper(Worksheet sheet)
        {
            _sheet = sheet;
        }

        public void Unprotect()
        {
            _wasProtected = Convert.ToBoolean(InvokeHelper.GetPropertyValue(_sheet, "ProtectContents"));
            if (_wasProtected) InvokeHelper.InvokeMethod(_sheet, "Unprotect", Password ?? Type.Missing);
        }

        public void Protect()
        {
            if (!_wasProtected) return;
            InvokeHelper.InvokeMethod(_sheet, "Protect", Password ?? Type.Missing);
            _wasProtected = false;
        }
    }
}
