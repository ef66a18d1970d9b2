namespace MCV.Model
{
    /// <summary>
    /// A control whose data source is picked in the data source editor.
    /// </summary>
    public interface IDataSourceSelector
    {
        enDataSourceSupprtType DataSourceSupprtType { get; }

        DataSource _DataSource { get; set; }

        void setDataSource(DataSource data);
    }
}
