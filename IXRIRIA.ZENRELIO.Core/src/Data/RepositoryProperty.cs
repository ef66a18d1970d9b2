using System;

namespace IXRIRIA.ZENRELIO.Core.Data
{
    /// <summary>
    /// Properties of the repository a MAF server works on. The server sends them in the HTTP
    /// header MATRIX as "Name=Value" pairs separated by ';', named after the properties, e.g.
    /// "DBType=15;SchemaType=0;LanguageCode=ko;MAFVersion=6;SQLSyntaxCheckURL=http://...".
    /// Enum values come as numbers or as member names; unknown names are skipped.
    /// </summary>
    public class RepositoryProperty
    {
        public enDBType DBType { get; set; }
        public enSchemaMethod SchemaType { get; set; }
        public string ServerURL { get; set; }
        public string UserID { get; set; }
        public string OrgCode { get; set; }
        public string SQLSyntaxCheckURL { get; set; }
        public string iBIGServiceURL { get; set; }
        public string LanguageCode { get; set; }
        public int MAFVersion { get; set; }

        public void ParseMafHeader(string header)
        {
            foreach (string pair in header.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                if (eq < 1) continue;
                string name = pair.Substring(0, eq).Trim();
                string value = pair.Substring(eq + 1).Trim();

                var property = GetType().GetProperty(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase);
                if (property == null) continue;
                try
                {
                    Type type = property.PropertyType;
                    property.SetValue(this, type.IsEnum ? Enum.Parse(type, value, true) : Convert.ChangeType(value, type));
                }
                catch (Exception ex)
                {
                    Util.MTXTrace.WriteLog("i-MATRIX", Util.MTXTrace.enDebugType.ERR, string.Format("MATRIX header {0}: {1}", pair, ex.Message));
                }
            }
        }
    }
}
