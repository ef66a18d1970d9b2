namespace IXRIRIA.Common
{
    /// <summary>
    /// The handlers the portal's title bar gives the condition drop-down: delete a saved user
    /// condition (by its code) and take the one picked.
    /// </summary>
    public static class PortalTitleBar
    {
        public delegate void evtDeleteReportUserOption(string code);

        public delegate void evtDropDownSelected(string filterInfo);
    }
}
