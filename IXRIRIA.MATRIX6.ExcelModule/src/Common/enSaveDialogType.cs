namespace IXRIRIA.MATRIX6.ExcelModule
{
    /// <summary>
    /// Filter index of the repository file dialog (as UI.enDialogType).
    /// </summary>
    public enum enSaveDialogType
    {
        open = 0,
        save = 1,
    }
}
