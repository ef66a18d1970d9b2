/*
 * Holds the key, name, description and SID of one database connection as a plain mutable record,
 * which Document fills from the ConnectionInfo element of its XML and writes back to it. Each
 * field starts as an empty string, and the two shorter constructors leave the fields they do not
 * take at that value.
 */
namespace IxriRia.Meta.Doc
{
    public class ConnectionInfo
    {
        private string FKey = "";
        private string FName = "";
        private string FDescription = "";
        private string FSid = "";

        public ConnectionInfo()
        {

        }
        public ConnectionInfo(string key, string name)
        {
            FKey = key;
            FName = name;
        }
        public ConnectionInfo(string key, string name, string description, string sid)
        {
            FKey = key;
            FName = name;
            FDescription = description;
            FSid = sid;
        }

        public string Key
        {
            get
            {
                return FKey;
            }
            set
            {
                FKey = value;
            }
        }
        public string Name
        {
            get
            {
                return FName;
            }
            set
            {
                FName = value;
            }
        }
        public string Description
        {
            get
            {
                return FDescription;
            }
            set
            {
                FDescription = value;
            }
        }
        public string SID
        {
            get
            {
                // This is the only getter that turns null into "". Document.ReadDocumentFromFile
                // assigns the SID attribute straight from the reader, which gives null when the
                // attribute is absent. The other getters return null if null was set.
                return FSid == null ? "" : FSid;
            }
            set
            {
                FSid = value;
            }
        }
    }
}
