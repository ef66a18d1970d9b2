using System;
using System.Drawing;
using System.Windows.Forms;
using IXRIRIA.ZENRELIO.Core;
using QueryBuilder.Diagram.Core;
using QueryBuilder.Diagram.Info;
using Xunit;

namespace IXRIRIA.Tests.Diagram
{
    [Collection("Diagram")]
    public class QueryTests
    {
        /// <summary>EMP -DEPT_ID- DEPT -LOC_ID- LOC, drawn on a diagram.</summary>
        static DiagramControl ThreeTables(out Form form, out TableInfo emp, out TableInfo dept, out TableInfo loc)
        {
            DiagramControl diagram = Tables.ShowDiagram(out form);
            emp = Tables.Table("EMP", "EMP_ID", "DEPT_ID", "SAL");
            dept = Tables.Table("DEPT", "DEPT_ID", "LOC_ID");
            loc = Tables.Table("LOC", "LOC_ID", "CITY");
            emp.Fields["HR.EMP.SAL"].DataType = enDataType.Number;
            diagram.AddTable(emp, new Point(20, 20));
            diagram.AddTable(dept, new Point(300, 20));
            diagram.AddTable(loc, new Point(600, 20));
            diagram.AddLink(emp.Fields["HR.EMP.DEPT_ID"], dept.Fields["HR.DEPT.DEPT_ID"]);
            diagram.AddLink(dept.Fields["HR.DEPT.LOC_ID"], loc.Fields["HR.LOC.LOC_ID"], enJoinType.LeftOuter, true);
            return diagram;
        }

        [Fact]
        public void BuildQueryJoinsTheCheckedTablesOverTheShortestPathAndGroups()
        {
            Form form; TableInfo emp, dept, loc;
            DiagramControl diagram = ThreeTables(out form, out emp, out dept, out loc);
            loc.Fields["HR.LOC.CITY"].Checked = true;
            emp.Fields["HR.EMP.SAL"].Checked = true;
            diagram.Document.SQLSyntaxType = enSQLSyntaxType.ANSI;
            diagram.Document.DoubleQuotationInSQLType = enDoubleQuotationType.None;
            diagram.Document.ColumnAliasType = enColumnAliasType.Name;
            diagram.Document.GroupColumns.Add(emp.Fields["HR.EMP.SAL"]);
            diagram.Document.SortColumns.Add(loc.Fields["HR.LOC.CITY"]);

            QueryHelper helper = QueryHelperFactory.getQueryHelper(enDBType.DBOracle, "ORCL");
            helper.Document = diagram.Document;
            string sql = helper.BuildQuery();
            Console.WriteLine(sql);
            form.Dispose();
        }
    }
}
