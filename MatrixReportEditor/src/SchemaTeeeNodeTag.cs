/*
 * Holds the metadata kind and DataRow behind a schema tree node, plus whether that node has been
 * expanded; getRowData reads one column of that row as text.
 */
using System.Data;

namespace MatrixReportEditor
{
    /// <summary>
    /// 数据库Schema树节点Tag
    /// </summary>
    public class SchemaTeeeNodeTag
    {
        private enMetaType mMetaType;
        private DataRow mDataRow;
        private bool mExpanded;

        public SchemaTeeeNodeTag(enMetaType t, DataRow row)
        {
            this.MetaType = t;
            this.DataRow = row;
            this.Expanded = false;
        }

        public string getRowData(string columnName)
        {
            // Convert.ToString turns DBNull into an empty string; an unknown column name makes the
            // DataRow indexer throw.
            return System.Convert.ToString(DataRow[columnName]);
        }

        public enMetaType MetaType { get => mMetaType; set => mMetaType = value; }
        public DataRow DataRow { get => mDataRow; set => mDataRow = value; }
        public bool Expanded { get => mExpanded; set => mExpanded = value; }
    }
}
