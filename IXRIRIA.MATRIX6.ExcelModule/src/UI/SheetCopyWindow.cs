using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.ExcelModule.Model;
using System.Windows;
using System.Windows.Controls;
using Excel = Microsoft.Office.Interop.Excel;

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// "MATRIX move/copy" of the sheet tab menu: the active sheet goes to the chosen open book,
    /// before the chosen sheet (or at the end), moved or copied, with or without its conditions
    /// (ExcelViewModel.CopySheet).
    /// </summary>
    public class SheetCopyWindow : Window
    {
        private const string EndOfBook = "(move to end)";
        private readonly ExcelViewModel _vm;
        private readonly ComboBox _books = new ComboBox { Margin = new Thickness(4) };
        private readonly ListBox _sheets = new ListBox { Height = 160, Margin = new Thickness(4) };
        private readonly CheckBox _copy = new CheckBox { Content = "Create a copy", Margin = new Thickness(4) };
        private readonly CheckBox _condition = new CheckBox { Content = "Copy the conditions", Margin = new Thickness(4) };

        public SheetCopyWindow(ExcelViewModel vm)
        {
            _vm = vm;
            Title = "MATRIX";
            Width = 300;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;

            foreach (BookModel book in vm.Model.Books) _books.Items.Add(new ComboBoxItem { Content = book.Name, Tag = book });
            _books.SelectionChanged += (s, e) => FillSheets();
            _books.SelectedIndex = vm.Model.Books.IndexOf(vm.Activebook);

            var ok = new Button { Content = "OK", IsDefault = true, Width = 70, Margin = new Thickness(4) };
            ok.Click += (s, e) => CopySheet();
            var cancel = new Button { Content = "Cancel", IsCancel = true, Width = 70, Margin = new Thickness(4) };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            var panel = new StackPanel();
            panel.Children.Add(_books);
            panel.Children.Add(_sheets);
            panel.Children.Add(_copy);
            panel.Children.Add(_condition);
            panel.Children.Add(buttons);
            Content = panel;
        }

        private void FillSheets()
        {
            _sheets.Items.Clear();
            var book = (_books.SelectedItem as ComboBoxItem)?.Tag as BookModel;
            if (book == null) return;
            foreach (Excel.Worksheet ws in book.BookObject.Worksheets) _sheets.Items.Add(ws.Name);
            _sheets.Items.Add(EndOfBook);
            _sheets.SelectedIndex = 0;
        }

        private void CopySheet()
        {
            var target = (_books.SelectedItem as ComboBoxItem)?.Tag as BookModel;
            if (target == null) return;
            string before = _sheets.SelectedItem as string;
            if (before == EndOfBook) before = null;
            _vm.CopySheet(_vm.Activebook, target, before, _copy.IsChecked == true, _condition.IsChecked == true);
            DialogResult = true;
        }
    }
}
