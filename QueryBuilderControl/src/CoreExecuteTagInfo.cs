using System.Windows.Forms;

namespace QueryBuilderControl
{
    /// <summary>
    /// The tag a request of the builder carries to its completion handler: what was asked for and, for
    /// tree loads, the node and tree it was asked for and the mouse action to replay once it is loaded.
    /// </summary>
    public class CoreExecuteTagInfo
    {
        public CoreExecuteTagInfo(enExecuteTagType type)
        {
            ExecuteTagType = type;
        }

        public CoreExecuteTagInfo(TreeView tree, enExecuteTagType type, SchemaNode node, enClickType clickType) : this(type)
        {
            Tree = tree;
            Node = node;
            ClickType = clickType;
        }

        public enExecuteTagType ExecuteTagType { get; set; }
        public SchemaNode Node { get; set; }
        public TreeView Tree { get; set; }
        public enClickType ClickType { get; set; }
    }
}
