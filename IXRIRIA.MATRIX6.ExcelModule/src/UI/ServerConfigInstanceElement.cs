using System.Configuration;

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// A server of the ServerSettings section.
    /// </summary>
    public class ServerConfigInstanceElement : ConfigurationElement
    {
        [ConfigurationProperty("ServerName", IsKey = true, IsRequired = true)]
        public string ServerName
        {
            get { return (string)this["ServerName"]; }
        }

        [ConfigurationProperty("BaseURL", IsRequired = true)]
        public string BaseURL
        {
            get { return (string)this["BaseURL"]; }
        }
    }
}
