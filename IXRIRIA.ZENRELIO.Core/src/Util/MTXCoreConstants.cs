namespace IXRIRIA.ZENRELIO.Core.Util
{
    /// <summary>
    /// Names shared by the client modules: log keys and the Excel add-in's COM name.
    /// </summary>
    public static class MTXCoreConstants
    {
        /// <summary>The module name the designer module writes its log lines under.</summary>
        public const string LOG_KEY_DesignerModule = "i-MATRIX.DesignerModule";

        /// <summary>The ProgID under which Excel lists the MATRIX add-in in COMAddIns (011's AddinModule).</summary>
        public const string MATRIX_EXCEL_ADDIN_NAME = "belveLia6.ExcelModule";
    }
}
