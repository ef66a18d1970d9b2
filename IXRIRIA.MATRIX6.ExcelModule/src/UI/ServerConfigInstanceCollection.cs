using System.Configuration;

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// The servers of the ServerSettings section, by name.
    /// </summary>
    public class ServerConfigInstanceCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new ServerConfigInstanceElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ServerConfigInstanceElement)element).ServerName;
        }
    }
}
