using Excel = Microsoft.Office.Interop.Excel;

namespace IXRIRIA.MATRIX6.ExcelModule
{
    /// <summary>
    /// Lifts a sheet's protection while the add-in writes to it and puts it back afterwards; a
    /// sheet that was not protected stays unprotected.
    /// </summary>
    public class SheetProtectHelper
    {
        private readonly Excel.Worksheet _sheet;
        private bool _wasProtected;

        public SheetProtectHelper(Excel.Worksheet sheet)
        {
            _sheet = sheet;
        }

        /// <summary>
        /// The report's sheet protection password (MatrixProperty.SheetProtectPassword).
        /// </summary>
        public string Password { get; set; }

        public void Unprotect()
        {
            _wasProtected = _sheet.ProtectContents;
            if (_wasProtected) _sheet.Unprotect(Password);
        }

        public void Protect()
        {
            if (_wasProtected) _sheet.Protect(Password);
        }
    }
}
