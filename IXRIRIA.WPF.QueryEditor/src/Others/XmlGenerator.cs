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
        /// The table of the request (name, description, schema as owner) and one Column per row of
        /// its column list, in the Table layout the host's TableInfo reads.
        /// </summary>
        public static string GenerateTableInfoXml(TableInfoRequestTag tag, DataTable attributeInfo)
        {
            XElement table = new XElement("Table",
                new XAttribute("Name", tag.TableName ?? string.Empty),
                new XAttribute("Description", tag.Description ?? string.Empty),
                new XAttribute("Owner", tag.SchemaName ?? string.Empty));
            if (attributeInfo != null)
            {
                int position = 0;
                foreach (DataRow row in attributeInfo.Rows)
                {
                    position++;
                    table.Add(new XElement("Column",
                        new XAttribute("Pos", Field(row, "POSITION", position.ToString())),
                        new XAttribute("PK_Pos", Field(row, "PK_POSITION", "0")),
                        new XAttribute("Col_Name", Field(row, "COLUMN_NAME", string.Empty)),
                        new XAttribute("Col_Description", Field(row, "COLUMN_DESC", string.Empty)),
                        new XAttribute("Col_Type", Field(row, "DATA_TYPE_DESC", string.Empty)),
                        new XAttribute("IsNull", Field(row, "NULLABLE", "N").ToUpper() == "Y")));
                }
            }
            return table.ToString();
        }

        private static string Field(DataRow row, string column, string defaultValue)
        {
            string value = row.Table.Columns.Contains(column) ? row[column].ToString() : string.Empty;
            return value.Length == 0 ? defaultValue : value;
        }
    }
}
