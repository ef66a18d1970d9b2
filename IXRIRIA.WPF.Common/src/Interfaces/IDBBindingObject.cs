using IXRIRIA.ZENRELIO.Core.Data;

namespace IXRIRIA.WPF.Common.Interfaces
{
    /// <summary>
    /// The receiver of a query result (DatabaseManager.CompletedQueryExecute hands the result on to it).
    /// </summary>
    public interface IDBBindingObject
    {
        void CompletedSelectQuery(object sender, RequestArgs e);
    }
}
