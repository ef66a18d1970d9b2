namespace IXRIRIA.WPF.Common.Models
{
    /// <summary>
    /// A schema of the connected DBMS: its name, the DBMS OID and, for repository-held schemas, the
    /// entity source (physical code) and code.
    /// </summary>
    public class SchemaInfo
    {
        public SchemaInfo(string name, string oidName) : this(name, oidName, string.Empty, string.Empty)
        {
        }

        public SchemaInfo(string name, string oidName, string physicalCode, string code)
        {
            Name = name;
            OIDName = oidName;
            PhysicalCode = physicalCode;
            Code = code;
        }

        public string Name { get; set; }
        public string OIDName { get; set; }
        public string PhysicalCode { get; set; }
        public string Code { get; set; }
    }
}
