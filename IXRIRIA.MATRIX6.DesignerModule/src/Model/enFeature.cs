namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    /// <summary>
    /// Portal features as bits of MatrixProperty.EnableFeature (AdHoc, SaveAs) and DisableFeature
    /// (OpenWindow); where enEnableFeature already names the bit, the value is that member's.
    /// </summary>
    public enum enFeature
    {
        AdHoc = (int)enEnableFeature.ADH,
        SaveAs = unchecked((int)0x80000000),
        OpenWindow = 1073741824,
    }

    /// <summary>The portal's buttons as bits of MatrixProperty.EnableFeature (the enEnableFeature bits of what they start).</summary>
    public enum enFeatureButton
    {
        SEARCHPROCESS = (int)enEnableFeature.ConditionalSearch,
        REFRESH = (int)enEnableFeature.ENABLE_DATA_REFRESH,
        INFORMATIONCENTER = (int)enEnableFeature.ReportTaskPane,
    }
}
