/*
 * Identifies the select, group by, order by and where query clauses.
 */
namespace QueryBuilder.Diagram.Core
{
    public enum enQueryPart
    {
        SelectPart,
        GroupByPart,
        OrderByPart,
        WherePart
    }
}
