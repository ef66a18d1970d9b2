using IXRIRIA.MATRIX6.ExcelModule.Model;
using Excel = Microsoft.Office.Interop.Excel;
using Xunit;

namespace IXRIRIA.Tests.Addins
{
    /// <summary>011: the names of the active sheet that an export reads (BookViewModel.GetNames, on the Excel stand-in).</summary>
    public class BookNamesTests
    {
        [Fact]
        public void SheetNamesGoOnPastANameThatIsNoRange()
        {
            var app = new Excel.Application();
            Excel.Workbook wb = app.Workbooks.Add();
            Excel.Worksheet sheet = (Excel.Worksheet)wb.Worksheets[1];
            wb.Names.Add("RATE", "=0.1");
            wb.Names.Add("_v_TOTAL", sheet.Range["B2"]);

            var names = BookViewModel.GetNames(ref sheet, true);

            Assert.True(names.ContainsKey("_v_TOTAL"));
            Assert.False(names.ContainsKey("RATE"));
        }
    }
}
