using System.Collections.Generic;
using System.Data;
using Microsoft.Office.Interop.Excel;
using IXRIRIA.MATRIX.QueryEditor.Helper.Parser;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    /// <summary>
    /// The DB filter condition of a refresh (UseDBFilterCondition): ConditionDBFilterInfo is a query on the
    /// repository whose :REPORT_CODE, :USER_CODE and :SHEET_NAME are bound; its first column lists the sheets
    /// of the report whose refresh may go on.
    /// </summary>
    public class DBConditionHelper
    {
        private readonly AddinModule _module;
        private readonly Worksheet _sheet;

        public DBConditionHelper(AddinModule module, Worksheet sheet)
        {
            _module = module;
            _sheet = sheet;
        }

        public void GetConditionData(string reportCode, out List<string> sheetNames)
        {
            sheetNames = new List<string>();
            string sql = _module.Property.ConditionDBFilterInfo;
            sql = SQLParser.BindQueryParam(sql, ":REPORT_CODE", reportCode, VariableType.String, false);
            sql = SQLParser.BindQueryParam(sql, ":USER_CODE", _module.Property.UserCode, VariableType.String, false);
            sql = SQLParser.BindQueryParam(sql, ":SHEET_NAME", _sheet.Name, VariableType.String, false);
            DataTable table = _module.Property.GetConnection("").GetDataTable("MTXRPTY", sql);
            foreach (DataRow row in table.Rows)
                sheetNames.Add(System.Convert.ToString(row[0]));
        }
    }
}
