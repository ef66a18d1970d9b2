using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using IxriRia.Meta.UserControl;
using Xunit;

namespace IXRIRIA.Tests.MetaUI
{
    [Collection("MetaUI")]
    public class MatrixGridSheetTests
    {
        [Fact]
        public void AClickInOneOfSeveralSelectedRowsReportsTheClickedRow()
        {
            MatrixGridSheet sheet = new MatrixGridSheet();
            sheet.__AppendField("NAME", typeof(string));
            foreach (string name in new[] { "A", "B", "C" }) sheet.__AppendRow(new object[] { name });
            Form form = MetaUI.Show(sheet);
            sheet.__CurrentView.SelectRange(0, 0);
            sheet.__CurrentView.SelectRange(2, 2);
            int clicked = -1;
            sheet.OnDataAreaClick += (row, col) => clicked = row;

            // The left button released on the third row's cell, as a click there ends.
            Rectangle cell = sheet.__CurrentControl.GetCellDisplayRectangle(0, 2, false);
            MouseEventArgs up = new MouseEventArgs(MouseButtons.Left, 1, cell.X + 2, cell.Y + cell.Height / 2, 0);
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(sheet.__CurrentControl, new object[] { up });
            Assert.Equal(2, clicked);
            form.Dispose();
        }
    }
}
