/*
 * Holds one link between an origin DBMS SID and schema and a target SID and schema, as four
 * settable strings.
 */
namespace IXRIRIA.MATRIX.QueryEditor.ViewModels.Model
{
    public class MetaLinkItem
    {
        public string ORIGIN_DBMS_SID { get; set; }
        public string TO_DBMS_SID { get; set; }
        public string ORIGIN_SCHEMA_NAME { get; set; }
        public string TO_SCHEMA_NAME { get; set; }

        /// <summary>
        /// The arguments are stored as given, with no checks, so null or empty strings pass
        /// straight through.
        /// </summary>
        public MetaLinkItem(string origin_dbms_sid, string to_dbms_sid, string origin_schema_name, string to_schema_name)
        {
            ORIGIN_DBMS_SID = origin_dbms_sid;
            TO_DBMS_SID = to_dbms_sid;
            ORIGIN_SCHEMA_NAME = origin_schema_name;
            TO_SCHEMA_NAME = to_schema_name;
        }
    }
}
