using System.Windows.Forms;

namespace QueryBuilderControl.UI
{
    /// <summary>The tree of databases, schemas, tables and columns the builder browses (its nodes are SchemaNodes).</summary>
    public class SchemaTreeView : TreeView
    {
    }
}
