/*
 * Describes one table for the web service (its name, connection, database type, DML type, columns
 * and rows), with an optional System.Data table alongside.
 */
using System.Collections.Generic;

using IXRIRIA.MATRIX6.DesignerModule.Model.CRUD;

namespace iCANVAS.Module.WebService
{
    public class DataTable
    {
        public DataTable()
        {
        }
        /// <summary>
        /// Sets only the table and the columns; the name, rows and other fields stay unset.
        /// </summary>
        public DataTable(System.Data.DataTable table, List<DataColumn> columns)
        {
            Columns = columns;
            Table = table;
        }

        public System.Data.DataTable Table { get; set; }

        public string Name { get; set; }
        public string Caption { get; set; }
        public string TableName { get; set; }
        public string ConnectionCode { get; set; }
        public IXRIRIA.ZENRELIO.Core.enDBType DBType { get; set; }
        public enDMLType DMLType { get; set; }

        public List<DataColumn> Columns { get; set; }
        public List<DataRow> Rows { get; set; }
    }
}
