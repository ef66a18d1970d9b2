using System.Xml.Linq;
using IXRIRIA.WPF.QueryEditor.Managers;
using IXRIRIA.ZENRELIO.Core;

namespace IXRIRIA.WPF.QueryEditor.Others
{
    /// <summary>
    /// Reads the host's data source XML (as XmlGenerator writes it) into the editor.
    /// </summary>
    public static class XmlParser
    {
        /// <summary>
        /// Connects the editor to the data source's DBMS and puts its query into the selected tab.
        /// </summary>
        public static void ParseDataSourceXML(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return;
            XElement root = XElement.Parse(xml);
            EditorManager manager = EditorManager.Instance;
            manager.DBMSCODE = (string)root.Attribute("DBMSCODE");
            manager.DBMSName = (string)root.Attribute("DBMSNAME");
            manager.DBMSOID = (string)root.Attribute("DBMSOID");
            manager.DBMSSID = (string)root.Attribute("DBMSSID");
            manager.DBType = (enDBType)((int?)root.Attribute("DBTYPE") ?? 0);
            manager.SelectedSchemaName = (string)root.Attribute("SCHEMA");
            string query = (string)root.Element("Query");
            if (query != null && manager.Editor != null)
                manager.Editor.Document.Text = query;
        }

        /// <summary>
        /// A query for the iBIG service is an XML request rather than SQL.
        /// </summary>
        public static bool IsiBigQuery(string query)
        {
            return query != null && query.TrimStart().StartsWith("<");
        }
    }
}
