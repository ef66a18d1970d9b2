using System.ComponentModel;
using QueryBuilder.Diagram.Info;

namespace IxriRia.Meta.UserControl
{
    /// <summary>
    /// Property-grid entry of a schema object (schema, table or field) of a connection: its code, name and
    /// description, read-only. FolderEntity, TableEntity and ColumnEntity add their own parts.
    /// </summary>
    public class SchemaEntity : IBaseEntity
    {
        protected string mCode = "";
        protected string mName = "";
        protected string mDescription = "";
        protected string mConnection = "";

        public SchemaEntity() { }

        public SchemaEntity(InfoBase info, string dbmsName)
        {
            mCode = info.Code;
            mName = info.Name;
            mDescription = info.Description;
            mConnection = dbmsName;
        }

        [Category("Data"), Description("Code")]
        public string Code
        {
            get { return mCode; }
        }

        [Category("Data"), Description("Name")]
        public string Name
        {
            get { return mName; }
        }

        [Category("Data"), Description("Description")]
        public string Description
        {
            get { return mDescription; }
        }

        [Category("Data"), Description("Connection")]
        public string Connection
        {
            get { return mConnection; }
        }
    }
}
