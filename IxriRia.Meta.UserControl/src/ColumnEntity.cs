using System.ComponentModel;
using QueryBuilder.Diagram.Info;

namespace IxriRia.Meta.UserControl
{
    /// <summary>
    /// Property-grid entry of a table column; the schema and table come from FolderEntity.
    /// </summary>
    class ColumnEntity : FolderEntity
    {
        public ColumnEntity(TableFieldInfo info, string dbmsName)
            : base(info, dbmsName)
        {
        }

        [Category("Data"), Description("TypeName")]
        public string TypeName
        {
            get { return "Column"; }
        }
    }
}
