using IXRIRIA.WPF.Common.Views;

namespace IXRIRIA.WPF.Common.Views
{
    /// <summary>
    /// The schema panel's tree of schemas, tables, views and their columns.
    /// </summary>
    public class SchemaTreeListView : TreeListView
    {
    }
}
