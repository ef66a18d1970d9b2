/*
 * Holds the module's shared constants: workbook and add-in file names, defined-name and variable
 * key strings, Excel save-format and pivot-version numbers, and window message ids.
 */
namespace IXRIRIA.MATRIX6.ExcelModule
{
    public static class ConstantsExcelModule
    {
        public const string ModuleName = "i-MATRIX.ExcelModule"; //VM-2014050002
        //DINH NGHIA
        public const string BaseBackStyle = "_rngBackStyle_";
        public const string RngDatasetList = "_dslist_";
        public const string ExcelFileExt = ".xlsb";
        /// <summary>
        /// Both are .xlam add-in file names, and the common module has a separate Japanese file.
        /// </summary>
        public const string StyleModuleName = "iMTX_CSS.xlam";
        public const string CommonModuleName = "iMTXModule.xlam";
        public const string CommonModuleName_JP = "iMTXModule_jp.xlam";
        public const string CacheOption = "_cacheoption_";
        public const string OnRefreshBefore = "OnRefreshBefore";
        public const string OnRefreshAfter = "OnRefreshAfter";

        //Save format
        public const int xlExcel12 = 50;
        /// <summary>
        /// These values must equal Excel's own save-format numbers for the same names, because
        /// Excel, not this module, reads them, so they cannot be renumbered.
        /// </summary>
        public const int xlWebArchive = 45;
        public const int xlOpenXMLWorkbookMacroEnabled = 52;
        public const int xlOpenXMLWorkbook = 51;

        public const string TransparentColor = "Transparent";

        //Communiucation
        public const long CRUDBufferSize = 10000;

        // Formatting
        // 一括定義でフォーマット種類、文字列が、1400形式になっていないので、一括定義を修正するまではサイズをあわせるために数字で指定します。
        public const int SDIVersion = 15;

        /// <summary>
        /// WM_USER is the Windows base for application-defined message ids.
        /// </summary>
        public const int WM_USER = 0x400;
        /// <summary>
        /// The message ids run from 2025 to 2036 with no repeats, so a receiver can tell each
        /// request apart by number alone. A new id must not reuse one of them.
        /// </summary>
        public const int MSG_CREATECONDITION = 2025;
        public const int MSG_CHECKCONDITION = 2026;
        public const int MSG_SHOWCONDITION = 2027;
        public const int MSG_RAISE_WORKBOOKACTIVATE = 2028;
        public const int MSG_RAISE_ONOPENDOCUMENTCOMPLETE = 2029;
        public const int MSG_RAISE_ONOPENDOCUMENTCOMPLETE_END = 2030;
        public const int MSG_ENABLE_MENUBAR = 2031;
        public const int MSG_SYNC_ACTION = 2032;
        public const int MSG_ENABLE_ALLMENUBAR = 2033;
        public const int MSG_EXCEL_DEACTIVATE = 2034;

        public const int MSG_MENU_BTN_CLICK = 2035;

        // Check Excel module start up complete
        public const int MSG_INITIALIZE = 2036;

        ///
        ///Binary file extension name
        ///
        public const string BinaryExt = ".mtzb";
        /// <summary>
        /// The two extensions differ only by the trailing b, which marks the binary form named in
        /// the comment above.
        /// </summary>
        public const string MTZExt = ".mtz";

        /// <summary>
        /// This is Excel's pivot table version number for that name, so it has to match Excel's
        /// value.
        /// </summary>
        public const int xlPivotTableVersion14 = 4;

        #region Design global variables
        // Get/Set global variable from Design dll
        public const string AUTO_REFRESH = "Auto_Refresh";
        /// <summary>
        /// These are lookup keys, so they must match the variable names used on the Design dll side
        /// exactly.
        /// </summary>
        public const string AUTO_REFRESH_BTN = "Refresh_Btn";
        #endregion
        #region Print header and footer settings
        /// <summary>
        /// Each key string equals its constant's own name, so renaming either one changes the key
        /// that gets stored or looked up.
        /// </summary>
        public const string MTX_PRINT_HEADER = "MTX_PRINT_HEADER";
        public const string MTX_PRINT_FOOTER = "MTX_PRINT_FOOTER";
        #endregion
        #region Base point setting
        public const string MTX_BASEPOINT = "MTX_BASEPOINT";
        #endregion

    }
}
