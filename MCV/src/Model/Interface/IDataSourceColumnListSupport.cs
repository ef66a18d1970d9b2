using MCV.Collection;

namespace MCV.Model
{
    /// <summary>
    /// A control that lists the columns of its selected data source.
    /// </summary>
    public interface IDataSourceColumnListSupport
    {
        KeyValueCollection getSelectedDataSourceColumns();
    }
}
