using IXRIRIA.WPF.Common.Interfaces;

namespace IXRIRIA.WPF.Common.Managers
{
    /// <summary>
    /// Holds the editor state (IQueryManager) of the query editor that runs in this process.
    /// </summary>
    public class QueryManagerStore : ISingletonManager<QueryManagerStore>
    {
        private static readonly QueryManagerStore instance = new QueryManagerStore();

        private QueryManagerStore()
        {
        }

        public static QueryManagerStore Instance
        {
            get { return instance; }
        }

        QueryManagerStore ISingletonManager<QueryManagerStore>.Instance
        {
            get { return instance; }
        }

        public IQueryManager QueryManager { get; set; }
    }
}
