/*
 * Kinds numbered from WorkSheet = 1 to None = 5, so None is not 0.
 */
namespace IxriRia.ComLib
{
    public enum WorkSheetType
    {
        WorkSheet=1, ChartSheet, DialogSheet, ControlSheet, None
    }
}
