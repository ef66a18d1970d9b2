using IXRIRIA.ZENRELIO.Core;

namespace QueryBuilder.Diagram.Core
{
    /// <summary>
    /// Chooses the SQL generator for the given database type.
    /// </summary>
    public static class QueryBuilderFactory
    {
        public static QueryHelper getQueryBuilder(enDBType dbType)
        {
            switch (dbType)
            {
                // MariaDB (MariaDB10 is the same value) uses its own builder. Every other
                // type falls back to the base QueryHelper.
                case enDBType.MariaDB:
                    return new MariaQueryBuilder();
                default:
                    return new QueryHelper();
            }
        }
    }
}
