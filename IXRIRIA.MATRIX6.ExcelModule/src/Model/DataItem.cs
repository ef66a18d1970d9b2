using System.Data;
using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.ExcelModule
{
    /// <summary>
    /// The row picked in the data form (XAPI.ShowDataForm), as VBA reads it: values by column name.
    /// </summary>
    [ComVisible(true)]
    public class DataItem
    {
        private readonly DataRow _row;

        public DataItem(DataRow row)
        {
            _row = row;
        }

        public int Count
        {
            get { return _row.Table.Columns.Count; }
        }

        public object GetValue(string columnName)
        {
            return _row[columnName];
        }
    }
}
