namespace IXRIRIA.MATRIX6.ExcelModule
{
    /// <summary>
    /// Log channel and macro names of the query module.
    /// </summary>
    public static class C
    {
        public const string LOG_QUERY_MODULE = ConstantsExcelModule.ModuleName;
        public const string MACRO_AUTO_REFRESH = ConstantsExcelModule.AUTO_REFRESH;
    }
}
