/*
 * Reads single values from the appSettings section of an XML configuration file and returns the
 * setup directory from MatrixProperty.AssemblyDirectory. Each lookup loads the file again.
 */
using System.Xml;
namespace IXRIRIA.MATRIX6.DesignerModule.Util
{
    public static class ConfigUtil
    {
        public static string GetMatrixSetupPath()
        {
            return DesignerModule.Model.MatrixProperty.AssemblyDirectory;
        }

        public static string ReadConfigValue(string _configFilePath, string _key)
        {
            string result = string.Empty;
            try
            {
                XmlDocument rXmlDoc = new XmlDocument();
                // With no resolver, external DTDs and entities that the file references are not
                // fetched.
                rXmlDoc.XmlResolver = null;
                rXmlDoc.Load(_configFilePath);

                XmlNodeList rNodes = rXmlDoc.SelectNodes("configuration/appSettings");
                foreach (XmlNode rNode in rNodes)
                {
                    foreach (XmlNode cNode in rNode.ChildNodes)
                    {
                        if (cNode.Attributes != null && cNode.Attributes.Count > 0)
                        {
                            // Keys are matched without regard to case against each child's first
                            // attribute, and the second attribute is returned, so an element with
                            // key A and value 1 yields "1" for "a". Errors are swallowed and give
                            // an empty string unless an earlier section already matched.
                            if (string.Compare(cNode.Attributes[0].Value, _key, true) == 0)
                            {
                                result = cNode.Attributes[1].Value;
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }
    }
}
