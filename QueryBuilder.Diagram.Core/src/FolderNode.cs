/*
 * Tree node for a named folder, drawn with image slot 0 whether selected or not.
 */
using System.Windows.Forms;

namespace QueryBuilder.Diagram.Core
{
    class FolderNode:TreeNode
    {
        public FolderNode(string name)
        {
            this.Text = name;
            this.ImageIndex = this.SelectedImageIndex = 0;
        }
    }
}
