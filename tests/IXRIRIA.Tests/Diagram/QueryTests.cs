using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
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
        /// <summary>EMP -DEPT_ID- DEPT -LOC_ID (left outer)- LOC, drawn on a diagram; CITY and SAL checked.</summary>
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
            loc.Fields["HR.LOC.CITY"].Shape.Checked = true;
            emp.Fields["HR.EMP.SAL"].Shape.Checked = true;
            return diagram;
        }

        static string OneLine(string sql)
        {
            return Regex.Replace(sql, @"\s+", " ").Trim();
        }

        [Fact]
        public void BuildQueryJoinsTheCheckedTablesOverTheShortestPathGroupsAndQuotesPerOption()
        {
            Form form; TableInfo emp, dept, loc;
            DiagramControl diagram = ThreeTables(out form, out emp, out dept, out loc);
            diagram.Document.GroupColumns.Add(emp.Fields["HR.EMP.SAL"]);
            diagram.Document.SortColumns.Add(loc.Fields["HR.LOC.CITY"]);
            diagram.Document.SQLSyntaxType = enSQLSyntaxType.ANSI;
            diagram.Document.DoubleQuotationInSQLType = enDoubleQuotationType.None;
            diagram.Document.ColumnAliasType = enColumnAliasType.Name;

            QueryHelper helper = QueryHelperFactory.getQueryHelper(enDBType.DBOracle, "ORCL");
            helper.Document = diagram.Document;
            // DEPT, unchecked, bridges EMP and LOC and is the base table.
            Assert.Equal("SELECT SUM(T2.SAL) AS SAL ,T3.CITY AS CITY FROM HR.DEPT T1"
                + " INNER JOIN HR.EMP T2 ON (T1.DEPT_ID = T2.DEPT_ID) LEFT OUTER JOIN HR.LOC T3 ON (T1.LOC_ID = T3.LOC_ID)"
                + " GROUP BY T3.CITY ORDER BY T3.CITY ASC", OneLine(helper.BuildQuery()));

            diagram.Document.SQLSyntaxType = enSQLSyntaxType.Oracle;
            diagram.Document.DoubleQuotationInSQLType = enDoubleQuotationType.All;
            diagram.Document.ColumnAliasType = enColumnAliasType.Description;
            Assert.Equal("SELECT SUM(\"T2\".\"SAL\") AS \"sal\" ,\"T3\".\"CITY\" AS \"city\" FROM HR.DEPT \"T1\" ,HR.EMP \"T2\" ,HR.LOC \"T3\""
                + " WHERE \"T1\".\"DEPT_ID\" = \"T2\".\"DEPT_ID\" AND \"T1\".\"LOC_ID\" = \"T3\".\"LOC_ID\"(+)"
                + " GROUP BY \"T3\".\"CITY\" ORDER BY \"T3\".\"CITY\" ASC", OneLine(helper.BuildQuery()));
            form.Dispose();
        }

        [Fact]
        public void ACalculatedFieldUsingAnotherIsWrittenWithItsFormulaExpandedInParentheses()
        {
            Form form;
            DiagramControl diagram = Tables.ShowDiagram(out form);
            TableInfo emp = Tables.Table("EMP", "EMP_ID", "SAL");
            emp.AddField(new TableFieldInfo("HR.EMP.BONUS", "BONUS") { Description = "bonus", PhysicalCode = "BONUS", DataType = enDataType.Calculation, Formula = "[SAL]+1" });
            emp.AddField(new TableFieldInfo("HR.EMP.TOTAL", "TOTAL") { Description = "total", PhysicalCode = "TOTAL", DataType = enDataType.Calculation, Formula = "[BONUS]*2" });
            diagram.AddTable(emp, new Point(20, 20));
            emp.Fields["HR.EMP.TOTAL"].Shape.Checked = true;
            diagram.Document.DoubleQuotationInSQLType = enDoubleQuotationType.None;
            diagram.Document.ColumnAliasType = enColumnAliasType.Name;

            QueryHelper helper = QueryHelperFactory.getQueryHelper(enDBType.DBOracle, "ORCL");
            helper.Document = diagram.Document;
            Assert.Equal("SELECT ((T1.SAL+1)*2) AS TOTAL FROM HR.EMP T1", OneLine(helper.BuildQuery()));
            form.Dispose();
        }

        [Fact]
        public void FindPathFollowsInnerJoinsBothWaysAndOuterJoinsFromTheirFromSide()
        {
            Form form; TableInfo emp, dept, loc;
            ThreeTables(out form, out emp, out dept, out loc);

            TableJoinpathFinder finder = new TableJoinpathFinder();
            finder.FindPath(new InfoCollectionBase<TableInfo> { emp }, emp, new InfoCollectionBase<TableInfo> { loc });
            Assert.Equal(new[] { "HR.EMP", "HR.DEPT", "HR.LOC" }, finder.Path.Select(t => t.Code));

            finder = new TableJoinpathFinder();
            finder.FindPath(new InfoCollectionBase<TableInfo> { loc }, loc, new InfoCollectionBase<TableInfo> { emp });
            Assert.Empty(finder.Path);
            form.Dispose();
        }

        [Fact]
        public void MariaQueryBuilderWritesItsOwnColumnsAndJoins()
        {
            Form form; TableInfo emp, dept, loc;
            DiagramControl diagram = ThreeTables(out form, out emp, out dept, out loc);
            diagram.Document.SQLSyntaxType = enSQLSyntaxType.ANSI;

            QueryHelper builder = QueryBuilderFactory.getQueryBuilder(enDBType.DBMaria);
            Assert.IsType<MariaQueryBuilder>(builder);
            // Maria writes each condition from the link's From field to its To field.
            builder.Document = diagram.Document;
            Assert.Equal("SELECT T2.SAL AS \"sal\" ,T3.CITY AS \"city\" FROM HR.DEPT T1"
                + " INNER JOIN HR.EMP T2 ON ( T2.DEPT_ID = T1.DEPT_ID ) LEFT OUTER JOIN HR.LOC T3 ON ( T1.LOC_ID = T3.LOC_ID )",
                OneLine(builder.BuildQuery()));
            form.Dispose();
        }
    }
}
