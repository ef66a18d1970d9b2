namespace QueryBuilder.Diagram.Core
{
    using IXRIRIA.ZENRELIO.Core;

    /// <summary>
    /// query helper class
    /// </summary>
    public static class QueryHelperFactory
    {
        /// <summary>
        /// get query helper
        /// </summary>
        /// <param name="dbType">database type</param>
        /// <returns>
        /// query helper
        /// </returns>
        public static QueryHelper getQueryHelper(enDBType dbType)
        {
            // Every database type, including unlisted ones, gets the same QueryHelper type, and
            // each call returns a new instance rather than a shared one.
            switch (dbType)
            {
                case enDBType.DB_MSSQL:
                  return new QueryHelper();
                case enDBType.DB_ORACLE:
                  return new QueryHelper();
                default:
                  return new QueryHelper();
            }
        }
    }
}
