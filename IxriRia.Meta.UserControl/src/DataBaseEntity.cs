using System.ComponentModel;

namespace IxriRia.Meta.UserControl
{
    /// <summary>Property-grid entry of the database (root) node of the schema explorer.</summary>
    public class DataBaseEntity : IBaseEntity
    {
        private string mName;
        private string mDescription;
        private string mConnection;

        public DataBaseEntity(string name, string description, string connection)
        {
            mName = name;
            mDescription = description;
            mConnection = connection;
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
