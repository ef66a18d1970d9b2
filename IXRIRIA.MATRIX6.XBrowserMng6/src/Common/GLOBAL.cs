namespace IXRIRIA.MATRIX6.XBrowserMng6.Common
{
    /// <summary>
    /// Process-wide values of the portal shell.
    /// </summary>
    public static class GLOBAL
    {
        /// <summary>Process id of the add-in's MXAppHelper (044), reported by the Excel module; 0 when none runs.</summary>
        public static int MXAppHelperPID = 0;

        /// <summary>Seconds since system start (ServiceViewModel.GetTickCountTime) at the user's last input in a viewer.</summary>
        public static int LastInputTime = 0;
    }
}
