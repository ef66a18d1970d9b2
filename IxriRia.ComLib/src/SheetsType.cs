/*
 * Kinds numbered from WorkSheets = 1 to DataSources = 4.
 */
namespace IxriRia.ComLib
{
    public enum SheetsType
    {
        WorkSheets=1,
        ControlSheets,
        SliverLights,
        DataSources
    }
}
