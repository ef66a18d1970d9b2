using MatrixCoreLib;

namespace IxriRia.Diagram.Core.QueryBuilder
{
    /// <summary>
    /// Chooses the SQL generator for the given database type.
    /// </summary>
    public static class QueryBuilderFactory
    {
        public static QueryBuilder getQueryBuilder(enDBType dbType)
        {
            switch (dbType)
            {
                // Both MariaDB values use the same builder. Every other type falls back to the
                // base QueryBuilder.
                case enDBType.MariaDB:
                case enDBType.MariaDB10:
                    return new MariaQueryBuilder();
                default:
                    return new QueryBuilder();
            }
        }
    }
}
