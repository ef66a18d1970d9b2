using System.Data;
using System.Xml.Linq;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.QueryEditor.Managers;
using IXRIRIA.WPF.QueryEditor.Views;

namespace IXRIRIA.WPF.QueryEditor.Others
{
    /// <summary>
    /// The XML the editor hands to its host: the data source (the selected tab as a book dataset of
    /// the Query type, in the Document/DataSourceList layout the host's dataset collection reads) and
    /// a table's columns (table define, table form, input screen, generate data).
    /// </summary>
    public static class XmlGenerator
    {
        public static string GenerateDataSourceXml()
        {
            EditorManager manager = EditorManager.Instance;
            QueryEditorTabItem tab = manager.MainTabControl == null ? null : manager.MainTabControl.SelectedItem as QueryEditorTabItem;
            return new XElement("Document", new XAttribute("Version", "1.0.0.1"),
                new XElement("DataSourceList",
                    new XElement("DataSource",
                        new XAttribute("Type", "Query"),
                        new XAttribute("Code", manager.DataSourceCode ?? string.Empty),
                        new XAttribute("Name", tab == null ? string.Empty : tab.headerText.Text),
                        new XAttribute("Connection", manager.DBMSCODE ?? string.Empty),
                        new XAttribute("ConnectionName", manager.DBMSName ?? string.Empty),
                        new XAttribute("SelectedSchemaName", manager.SelectedSchemaName ?? string.Empty),
                        new XAttribute("DBType", (int)manager.DBType),
                        new XAttribute("OwnerCode", manager.DBMSOID ?? string.Empty),
                        new XAttribute("ServiceID", manager.DBMSSID ?? string.Empty),
                        new XElement("SQL", new XCData(manager.Editor == null ? string.Empty : manager.Editor.Document.Text))))).ToString();
        }

        /// <summary>
        /// The table of the request and one Column element per row of its column list (every field of
        /// the row as an attribute).
        /// </summary>
        public static string GenerateTableInfoXml(TableInfoRequestTag tag, DataTable attributeInfo)
        {
            XElement table = new XElement("TableInfo",
                new XAttribute("SCHEMA", tag.SchemaName ?? string.Empty),
                new XAttribute("TABLE", tag.TableName ?? string.Empty),
                new XAttribute("CODE", tag.TableCode ?? string.Empty),
                new XAttribute("DESC", tag.Description ?? string.Empty));
            if (attributeInfo != null)
            {
                foreach (DataRow row in attributeInfo.Rows)
                {
                    XElement column = new XElement("Column");
                    foreach (DataColumn dataColumn in attributeInfo.Columns)
                        column.Add(new XAttribute(XmlConvertName(dataColumn.ColumnName), row[dataColumn] == null ? string.Empty : row[dataColumn].ToString()));
                    table.Add(column);
                }
            }
            return table.ToString();
        }

        private static string XmlConvertName(string name)
        {
            return System.Xml.XmlConvert.EncodeLocalName(name);
        }
    }
}
