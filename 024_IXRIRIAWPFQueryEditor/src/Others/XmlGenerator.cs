using System.Data;
using System.Xml.Linq;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.QueryEditor.Managers;

namespace IXRIRIA.WPF.QueryEditor.Others
{
    /// <summary>
    /// The XML the editor hands to its host: the data source (connection and query of the selected
    /// tab) and a table's columns (table define, table form, input screen, generate data).
    /// </summary>
    public static class XmlGenerator
    {
        public static string GenerateDataSourceXml()
        {
            EditorManager manager = EditorManager.Instance;
            return new XElement("DataSource",
                new XAttribute("DBMSCODE", manager.DBMSCODE ?? string.Empty),
                new XAttribute("DBMSNAME", manager.DBMSName ?? string.Empty),
                new XAttribute("DBMSOID", manager.DBMSOID ?? string.Empty),
                new XAttribute("DBMSSID", manager.DBMSSID ?? string.Empty),
                new XAttribute("DBTYPE", (int)manager.DBType),
                new XAttribute("SCHEMA", manager.SelectedSchemaName ?? string.Empty),
                new XElement("Query", new XCData(manager.Editor == null ? string.Empty : manager.Editor.Document.Text))).ToString();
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
