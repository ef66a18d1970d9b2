using System;
using IxriRia.Meta.Biz;
using QueryBuilder.Diagram.Info;

namespace IxriRia.Meta.UserControl.Effect
{
    /// <summary>
    /// What a node of the impact check list stands for: a table (or a column under it) with its change status
    /// and the queries that save the change.
    /// </summary>
    public class TableNode
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string NodeText { get; set; }
        public string Status { get; set; }
        public enMetaType MetaType { get; set; }
        public enDataType DataType { get; set; }
        public QueryDataCollectionPacket QueryDataCollection { get; set; }

        public TableNode Clone()
        {
            return (TableNode)MemberwiseClone();
        }
    }
}
