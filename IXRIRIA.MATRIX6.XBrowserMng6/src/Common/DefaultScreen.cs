using System.Xml;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Common
{
    /// <summary>
    /// A user's start screen as the XML document kept in Settings.DefaultScreenProfiles (one per user and server):
    /// &lt;UserProfile UserCode="" BaseURL=""&gt;&lt;ReportCode/&gt;&lt;ReportName/&gt;&lt;ParentCode/&gt;&lt;/UserProfile&gt;.
    /// </summary>
    public static class DefaultScreen
    {
        private const string RootName = "UserProfile";

        public static XmlDocument CreateUserProfile(string userCode, string baseURL, string reportCode, string reportName, string parentCode)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement(RootName);
            root.SetAttribute("UserCode", userCode);
            root.SetAttribute("BaseURL", baseURL);
            doc.AppendChild(root);
            SetUserProfileValue(doc, "ReportCode", reportCode);
            SetUserProfileValue(doc, "ReportName", reportName);
            SetUserProfileValue(doc, "ParentCode", parentCode);
            return doc;
        }

        /// <summary>The text of the profile's element key; empty when the profile has none.</summary>
        public static string GetUserProfileValue(XmlDocument doc, string key)
        {
            XmlNode node = doc.DocumentElement == null ? null : doc.DocumentElement.SelectSingleNode(key);
            return node == null ? string.Empty : node.InnerText;
        }

        public static void SetUserProfileValue(XmlDocument doc, string key, string value)
        {
            XmlNode node = doc.DocumentElement.SelectSingleNode(key);
            if (node == null)
                node = doc.DocumentElement.AppendChild(doc.CreateElement(key));
            node.InnerText = value ?? string.Empty;
        }
    }
}
