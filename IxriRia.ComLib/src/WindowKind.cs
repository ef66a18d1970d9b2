/*
 * Kinds numbered from Report = 1 to ControlSheetEditor = 7.
 */
namespace IxriRia.ComLib
{
    public enum WindowKind
    {
        Report=1, Property, Database, QueryEditor, MetaViewer, QueryBuilder, ControlSheetEditor
    }
}
