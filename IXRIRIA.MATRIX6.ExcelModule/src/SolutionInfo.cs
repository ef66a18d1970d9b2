namespace IXRIRIA.MATRIX6.ExcelModule
{
    /// <summary>
    /// Name the add-in logs under.
    /// </summary>
    public static partial class SolutionInfo
    {
        public const string ProductName = ConstantsExcelModule.ModuleName;
    }
}
