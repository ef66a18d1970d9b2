using MCV.Collection;
using MCV.Model;

namespace MCV.MATRIX
{
    /// <summary>
    /// A data source the host can run: its name and description, connection and SQL.
    /// </summary>
    public interface IDataSource
    {
        string Name { get; set; }

        string Description { get; set; }

        enDataSourceType DataSourceType { get; set; }

        string ConnectionCode { get; set; }

        string SQL { get; set; }

        KeyValueCollection Columns { get; set; }
    }
}
