using IXRIRIA.WPF.Common.Controls;

namespace IXRIRIA.WPF.Common.Views
{
    /// <summary>
    /// The schema panel's tree of schemas, tables, views and their columns.
    /// </summary>
    public class SchemaTreeListView : TreeListView
    {
    }
}
