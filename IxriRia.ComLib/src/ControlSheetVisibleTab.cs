/*
 * Tab codes numbered 1 to 3, so 0 matches no member.
 */
namespace IxriRia.ComLib
{
    /// <summary>
    /// ControlSheetVisibleTab Enumeration
    /// </summary>
    public enum ControlSheetVisibleTab
    {
        DesignTab = 1,
        SourceTab = 2,
        PreViewTab = 3
    }
}
