/*
 * Carries a schema name, table name, alias and auto-complete flag as event data, and lets whoever
 * finishes the column search notify subscribers through OnComplate.
 */
using System;

namespace IXRIRIA.MATRIX.QueryEditor.Common
{
    public class ColumnSearchInfo: EventArgs
    {
        public string SchemaName { get; set; }
        public string TableName { get; set; }
        public string TableAlias { get; set; }
        public bool IsAutoComplete { get; set; }

        public event EventHandler<EventArgs> OnComplate;

        public ColumnSearchInfo(string schemaName, string tableName)
        {
            this.SchemaName = schemaName;
            this.TableName = tableName;
        }

        public void RaiseOnComplate()
        {
            // Passes null rather than EventArgs.Empty as the event data, so handlers must not read
            // that argument.
            if (OnComplate != null) OnComplate(this, null); 
        }
    }
}
