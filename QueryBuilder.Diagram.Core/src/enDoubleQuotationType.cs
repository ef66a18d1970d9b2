namespace QueryBuilder.Diagram.Core
{
    /// <summary>
    /// Which names the SQL puts in double quotes. The document stores the number; older documents
    /// stored a boolean, read as Sql92 (quote everything) or None.
    /// </summary>
    public enum enDoubleQuotationType
    {
        None = 0,
        All = 1,
        OnlyAlias = 2,
        Always = All,
        Sql92 = All,
    }
}
