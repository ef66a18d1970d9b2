/*
 * Builds a QueryHelper for the given sid, passing only sid to its constructor.
 */
using IXRIRIA.ZENRELIO.Core;

namespace QueryBuilder.Diagram.Core
{
    public static class QueryHelperFactory
    {
        public static QueryHelper getQueryHelper(IXRIRIA.ZENRELIO.Core.enDBType dbType, string sid)
        {
            return new QueryHelper(sid);
        }
    }
}
