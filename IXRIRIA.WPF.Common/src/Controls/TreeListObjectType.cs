namespace IXRIRIA.WPF.Common.Views
{
    /// <summary>
    /// The kind of node a schema tree item stands for.
    /// </summary>
    public enum TreeListObjectType
    {
        Unknown,
        Folder,
        Table,
        DBTable,
        View,
        DBViewTable,
        Synonym,
        Sequence,
        Attribute,
        PKAttribute,
    }
}
