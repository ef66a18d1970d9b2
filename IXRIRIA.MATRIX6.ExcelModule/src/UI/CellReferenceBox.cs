using IXRIRIA.MATRIX6.DesignerModule.Model;
using System.Windows;
using System.Windows.Controls;
using Excel = Microsoft.Office.Interop.Excel;

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// Asks for a name for a cell address and defines it in the workbook (DialogResult true when
    /// the name was added).
    /// </summary>
    public class CellReferenceBox : Window
    {
        private readonly Excel.Workbook _wb;
        private readonly string _address;
        private readonly TextBox _name = new TextBox { Margin = new Thickness(4), MinWidth = 200 };

        public CellReferenceBox(Excel.Workbook wb, MatrixProperty property, string address)
        {
            _wb = wb;
            _address = address;
            Title = address;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;

            var ok = new Button { Content = "OK", IsDefault = true, Width = 70, Margin = new Thickness(4) };
            ok.Click += (s, e) =>
            {
                if (string.IsNullOrEmpty(_name.Text)) return;
                _wb.Names.Add(_name.Text, "=" + _address);
                DialogResult = true;
            };
            var cancel = new Button { Content = "Cancel", IsCancel = true, Width = 70, Margin = new Thickness(4) };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            var panel = new StackPanel();
            panel.Children.Add(_name);
            panel.Children.Add(buttons);
            Content = panel;
        }
    }
}
