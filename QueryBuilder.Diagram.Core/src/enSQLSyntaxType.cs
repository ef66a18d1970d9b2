namespace QueryBuilder.Diagram.Core
{
    /// <summary>
    /// How joins are written: ANSI JOIN ... ON clauses, or Oracle's join conditions in the WHERE
    /// clause.
    /// </summary>
    public enum enSQLSyntaxType
    {
        ANSI,
        Oracle,
    }
}
