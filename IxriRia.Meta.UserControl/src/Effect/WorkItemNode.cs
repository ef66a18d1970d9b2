using System;
using System.Data;

namespace IxriRia.Meta.UserControl.Effect
{
    /// <summary>
    /// Tag of a node of the schema change history: the kind of node (work, table, column) and the values of the
    /// history row it was built from.
    /// </summary>
    public class WorkItemNode
    {
        private DataRowView FRow;

        public WorkItemNode(enWorkItemNodeType type, DataRowView row)
        {
            WorkItemNodeType = type;
            FRow = row;
        }

        public enWorkItemNodeType WorkItemNodeType { get; private set; }

        private string Value(string column)
        {
            return FRow.DataView.Table.Columns.Contains(column) ? Convert.ToString(FRow[column]) : "";
        }

        public string WORK_CODE { get { return Value("WORK_CODE"); } }
        public string WORK_NAME { get { return Value("WORK_NAME"); } }
        public string CREATE_CODE { get { return Value("CREATE_CODE"); } }
        public string CREATE_DATE { get { return Value("CREATE_DATE"); } }
        public string ENTITY_CODE { get { return Value("ENTITY_CODE"); } }
        public string ATTR_CODE { get { return Value("ATTR_CODE"); } }
        public string OBJECT_NAME { get { return Value("OBJECT_NAME"); } }
        public string OBJECT_INFO { get { return Value("OBJECT_INFO"); } }
        public string STATUS_CODE { get { return Value("STATUS_CODE"); } }
    }
}
