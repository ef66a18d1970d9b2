/*
 * Kinds numbered from Control = 1 to SliverLight = 5. IDesignerForm's save dialogs take this type.
 */
namespace IxriRia.ComLib
{
    public enum ReportType
    {
        Control=1, Work, Mix, Meta, SliverLight
    }
}
