namespace IxriRia.Meta.UserControl
{
    /// <summary>
    /// Tag of a node of the authority tree: a department or group (or one of the two roots), its code, and
    /// whether its children were already asked of the server.
    /// </summary>
    public class AuthNodeTag
    {
        public AuthNodeTag()
        {
        }

        public AuthNodeTag(enAuthNodeType type)
        {
            AuthNodeType = type;
        }

        public enAuthNodeType AuthNodeType { get; set; }
        public string AuthCode { get; set; }
        public bool IsServerTryed { get; set; }
    }
}
