/*
 * States numbered 1 to 4, so 0 matches no member.
 */
namespace IxriRia.ComLib
{
    public enum DesignerState
    {
        None = 1,
        ReportEnable = 2,
        ReportActivate = 3,
        DisConnection = 4
    }
}
