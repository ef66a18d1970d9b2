namespace QueryBuilder.Diagram.Core
{
    /// <summary>
    /// What a selected column is named after: nothing, its field name, its description, or its
    /// table and field.
    /// </summary>
    public enum enColumnAliasType
    {
        None,
        Name,
        Description,
        OwnerTable,
        Descrition = Description,
    }
}
