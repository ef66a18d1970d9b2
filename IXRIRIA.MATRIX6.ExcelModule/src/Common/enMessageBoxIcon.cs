namespace IXRIRIA.MATRIX6.ExcelModule
{
    /// <summary>
    /// Icon of the add-in's message boxes (the MB_ICON* values of a Win32 message box).
    /// </summary>
    public enum enMessageBoxIcon
    {
        iNone = 0,
        iError = 0x10,
        iQuestion = 0x20,
        iWarning = 0x30,
        iInformation = 0x40,
    }
}
