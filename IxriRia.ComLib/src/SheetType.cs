/*
 * Kinds numbered from WorkSheet = 1 to DataSource = 4.
 */
namespace IxriRia.ComLib
{
    public enum SheetType
    {
        WorkSheet=1,
        ControlSheet,
        SliverLight,
        DataSource
    }
}
