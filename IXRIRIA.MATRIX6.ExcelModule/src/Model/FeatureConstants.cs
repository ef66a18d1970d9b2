namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    /// <summary>
    /// Feature bits and module messages the add-in tests or sends that no part defines.
    /// EnableFeature (int) holds enEnableFeature's bits 0..29, DisableFeature enDisableFeature's bits 0..28,
    /// so these take the bits above them; the module message follows eMessage (2025..2036).
    /// </summary>
    public static class FeatureUnmak
    {
        /// <summary>EnableFeature bit 31: the condition popup is not shown (tested with "&amp; ... == 0").</summary>
        public const int ConditionPopupDesactivation = unchecked((int)0x80000000);
    }

    public enum MTXMatrixExcelFeature
    {
        /// <summary>EnableFeature bit 30: pivot captions show the field's format description.</summary>
        Reference = 0x40000000,
    }

    public static class DesignerProperty
    {
        public static class Feature
        {
            /// <summary>DisableFeature bit 29: the designer bar is not pinned.</summary>
            public const int File_PinDesignerBar = 0x20000000;
        }
    }

    public enum MatrixMessage
    {
        MTX_EXCEL_OPEN_WIZARD_FORM = 2037,
    }
}
