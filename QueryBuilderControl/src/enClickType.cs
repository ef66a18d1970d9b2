namespace QueryBuilderControl
{
    /// <summary>The mouse action on a schema node that started a load, replayed when the columns arrive.</summary>
    public enum enClickType
    {
        Click, DoubleClick, ItemDrag
    }
}
