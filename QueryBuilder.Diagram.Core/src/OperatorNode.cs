/*
 * Tree node for a named operator, using image slot 6 whether selected or not.
 */
using System.Windows.Forms;

namespace QueryBuilder.Diagram.Core
{
    class OperatorNode : TreeNode
    {
        public OperatorNode(string name)
        {
            this.Text = name;
            this.ImageIndex = this.SelectedImageIndex = 6;
        }
    }
}
