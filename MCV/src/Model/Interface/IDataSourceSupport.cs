using System.Data;

namespace MCV.Model
{
    /// <summary>
    /// A list control filled from a data source, a cell range, defined items or a pivot field.
    /// </summary>
    public interface IDataSourceSupport
    {
        DataSource _DataSource { get; set; }

        string DataRange { get; set; }

        string DefineItems { get; set; }

        bool DisplayAll { get; set; }

        string PivotField { get; set; }

        enRefreshType RefreshType { get; set; }

        void SetDataTable(DataTable table, bool isSelectedAll = false);

        DataTable getDefineItemsTable();

        void MakeRefControlCheckPoint();
    }
}
