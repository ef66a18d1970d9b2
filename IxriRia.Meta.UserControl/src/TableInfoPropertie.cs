using System.ComponentModel;
using QueryBuilder.Diagram.Info;

namespace IxriRia.Meta.UserControl
{
    /// <summary>Property-grid view of a table selected on the diagram; edits go to the table.</summary>
    public class TableInfoPropertie
    {
        private TableInfo mTable;

        public TableInfoPropertie(TableInfo table)
        {
            mTable = table;
        }

        [Category("Data"), Description("Code")]
        public string Code
        {
            get { return mTable.Code; }
        }

        [Category("Data"), Description("Name")]
        public string Name
        {
            get { return mTable.Name; }
            set { mTable.Name = value; }
        }

        [Category("Data"), Description("Owner")]
        public string Owner
        {
            get { return mTable.Owner; }
        }

        [Category("Data"), Description("Description")]
        public string Description
        {
            get { return mTable.Description; }
            set { mTable.Description = value; }
        }
    }
}
