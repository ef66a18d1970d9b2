using System.Linq;
using System.Xml.Linq;
using IXRIRIA.WPF.QueryEditor.Managers;
using IXRIRIA.ZENRELIO.Core;

namespace IXRIRIA.WPF.QueryEditor.Others
{
    /// <summary>
    /// Reads the host's data source XML into the editor: a book dataset as the host serializes it (a
    /// DataSource element, alone or in its Document/DataSourceList, as XmlGenerator writes it too).
    /// </summary>
    public static class XmlParser
    {
        /// <summary>
        /// Connects the editor to the data source's DBMS and puts its query into the selected tab (a tab
        /// named after the data source is added when no query tab is open).
        /// </summary>
        public static void ParseDataSourceXML(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return;
            XElement root = XElement.Parse(xml);
            XElement source = root.Name == "DataSource" ? root : root.Descendants("DataSource").FirstOrDefault();
            if (source == null)
                return;
            EditorManager manager = EditorManager.Instance;
            if (manager.Editor == null && manager.MainFrame != null)
                manager.MainFrame.AddTabItem((string)source.Attribute("Name"));
            if (source.Attribute("Code") != null)
                manager.DataSourceCode = (string)source.Attribute("Code");
            manager.DBMSCODE = (string)source.Attribute("Connection");
            manager.DBMSName = (string)source.Attribute("ConnectionName");
            manager.DBMSOID = (string)source.Attribute("OwnerCode");
            manager.DBMSSID = (string)source.Attribute("ServiceID");
            manager.DBType = (enDBType)((int?)source.Attribute("DBType") ?? 0);
            manager.SelectedSchemaName = (string)source.Attribute("SelectedSchemaName");
            string query = (string)source.Element("SQL");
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
