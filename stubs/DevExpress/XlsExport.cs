// Stand-in for the DevExpress WinForms controls: called members only, built on the nearest WinForms control.
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text;

namespace DevExpress.Export
{
    /// <summary>Writes a table as an Excel 2003 XML workbook (SpreadsheetML), which Excel opens as an .xls file.</summary>
    internal static class XlsExport
    {
        public static void Write(string path, IList<string> headers, IEnumerable<IList<string>> rows)
        {
            var sb = new StringBuilder();
            sb.AppendLine("<?xml version=\"1.0\"?>");
            sb.AppendLine("<?mso-application progid=\"Excel.Sheet\"?>");
            sb.AppendLine("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">");
            sb.AppendLine("<Worksheet ss:Name=\"Sheet1\"><Table>");
            AppendRow(sb, headers);
            foreach (IList<string> row in rows) AppendRow(sb, row);
            sb.AppendLine("</Table></Worksheet></Workbook>");
            File.WriteAllText(path, sb.ToString(), Encoding.UTF8);
        }

        private static void AppendRow(StringBuilder sb, IList<string> cells)
        {
            sb.Append("<Row>");
            foreach (string cell in cells) sb.Append("<Cell><Data ss:Type=\"String\">").Append(SecurityElement.Escape(cell ?? "")).Append("</Data></Cell>");
            sb.AppendLine("</Row>");
        }
    }
}
