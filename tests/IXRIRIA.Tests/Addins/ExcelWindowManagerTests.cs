using IXRIRIA.MATRIX4.ExcelModule.Controller;
using Excel = Microsoft.Office.Interop.Excel;
using Xunit;

namespace IXRIRIA.Tests.Addins
{
    /// <summary>007: a new window on a workbook keeps each visible sheet's view settings (on the Excel stand-in).</summary>
    public class ExcelWindowManagerTests
    {
        [Fact]
        public void NewWindowKeepsEachSheetsView()
        {
            var app = new Excel.Application();
            Excel.Workbook wb = app.Workbooks.Add();
            Excel.Worksheet first = (Excel.Worksheet)wb.Worksheets[1];
            Excel.Worksheet second = (Excel.Worksheet)wb.Worksheets.Add(After: first);
            Excel.Worksheet hidden = (Excel.Worksheet)wb.Worksheets.Add(After: second);
            hidden.Visible = Excel.XlSheetVisibility.xlSheetHidden;

            second.Activate();
            app.ActiveWindow.DisplayGridlines = false;
            app.ActiveWindow.Zoom = 75;
            first.Activate();
            app.ActiveWindow.DisplayZeros = false;
            ((Excel.Range)first.Range["C5"]).Select();

            Excel.Window wnd = new ExcelWindowManager(app).NewWindow(app.ActiveWindow);

            Assert.NotNull(wnd);
            Assert.Equal(2, wb.Windows.Count);
            Assert.True(app.EnableEvents);
            Assert.True(app.ScreenUpdating);
            Assert.Equal(first.Name, ((Excel.Worksheet)app.ActiveSheet).Name);
            Assert.False(wnd.DisplayZeros);
            Assert.Equal("$C$5", wnd.ActiveCell.get_Address(true, true, Excel.XlReferenceStyle.xlA1));
            second.Activate();
            Assert.False(wnd.DisplayGridlines);
            Assert.Equal(75, (int)wnd.Zoom);
        }
    }
}
