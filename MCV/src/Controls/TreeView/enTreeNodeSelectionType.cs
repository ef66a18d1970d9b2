namespace MCV.Controls.TreeView
{
    /// <summary>Which nodes of a tree combo may be picked, and how many.</summary>
    public enum enTreeNodeSelectionType
    {
        None,
        SingleNode,
        SingleLeafNode,
        MultipleNode,
        MultipleLeafNode,
        MultipleMix
    }
}
