/*
 * Kinds numbered from Report = 1 to ControlSheetObject = 6 in declaration order.
 */
namespace IxriRia.ComLib
{
    public enum PropertyType
    {
        Report=1,
        WorkSheets,
        ControlSheets,
        WorkSheet,
        ControlSheet,
        ControlSheetObject
    }
}
