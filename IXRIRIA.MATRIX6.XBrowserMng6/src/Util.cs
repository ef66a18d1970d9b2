namespace IXRIRIA.MATRIX6.XBrowserMng6
{
    /// <summary>
    /// The shell's name in its trace lines (Util.ProgramID).
    /// </summary>
    public static class Util
    {
        public const string ProgramID = "XBrowserMng6";
    }
}
