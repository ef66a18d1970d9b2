using IXRIRIA.WPF.Common.Enumerations;

namespace IXRIRIA.WPF.Common.Models
{
    /// <summary>
    /// The tag of a table's column request: which table, and which event its result completes.
    /// </summary>
    public class TableInfoRequestTag
    {
        public TableInfoRequestTag(string schemaName, string oidName, string tableName, string tableCode, QueryEventType eventType, string description)
        {
            SchemaName = schemaName;
            OIDName = oidName;
            TableName = tableName;
            TableCode = tableCode;
            EventType = eventType;
            Description = description;
        }

        public string SchemaName { get; set; }
        public string OIDName { get; set; }
        public string TableName { get; set; }
        public string TableCode { get; set; }
        public QueryEventType EventType { get; set; }
        public string Description { get; set; }
    }
}
