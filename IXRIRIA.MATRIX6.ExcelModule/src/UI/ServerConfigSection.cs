using System.Configuration;

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// The "ServerSettings" section of the application's config: the servers the login offers
    /// (&lt;Instances&gt;&lt;add ServerName=".." BaseURL=".."/&gt;&lt;/Instances&gt;).
    /// </summary>
    public class ServerConfigSection : ConfigurationSection
    {
        [ConfigurationProperty("Instances")]
        [ConfigurationCollection(typeof(ServerConfigInstanceElement))]
        public ServerConfigInstanceCollection Instances
        {
            get { return (ServerConfigInstanceCollection)this["Instances"]; }
        }
    }
}
