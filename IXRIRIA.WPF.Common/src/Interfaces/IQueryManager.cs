using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;

namespace IXRIRIA.WPF.Common.Interfaces
{
    /// <summary>
    /// The editor state that the common library reads through QueryManagerStore: server, user and the
    /// connected DBMS. The editor that hosts the library registers its state there.
    /// </summary>
    public interface IQueryManager
    {
        string ServerURL { get; }
        string ExportURL { get; }
        string iBIGServiceURL { get; }
        string UserCode { get; }
        string OrgCode { get; }
        string ProductName { get; set; }
        string DBMSCODE { get; }
        string DBMSSID { get; }
        enDBType DBType { get; }
        enDBType RepositoryDBType { get; }
        RepositoryProperty RepoProperty { get; }
        enModuleType ModuleType { get; }
        long DefaultDataCount { get; }
        bool UseFavoriteDB { get; }
    }
}
