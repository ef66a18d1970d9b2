using System;
using System.Windows;
using System.Windows.Controls;
using Excel = Microsoft.Office.Interop.Excel;

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// The date form of XAPI.ShowDateForm: a calendar under the target cell; OK gives the picked
    /// date as Result (null on cancel).
    /// </summary>
    public class DatePickerWindow : Window
    {
        private readonly Calendar _calendar = new Calendar();
        private readonly string _displayFormat;

        public DatePickerWindow(AddinModule module, Excel.Range target, object initDate, string displayFormat)
        {
            _displayFormat = displayFormat;
            Title = Convert.ToString(target.get_Address(false, false, Excel.XlReferenceStyle.xlA1));
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStyle = WindowStyle.ToolWindow;
            ShowInTaskbar = false;

            DateTime date;
            if (initDate is DateTime) date = (DateTime)initDate;
            else if (!DateTime.TryParse(Convert.ToString(initDate), out date)) date = DateTime.Today;
            _calendar.SelectedDate = date;
            _calendar.DisplayDate = date;

            var ok = new Button { Content = "OK", IsDefault = true, Width = 70, Margin = new Thickness(4) };
            ok.Click += (s, e) => { Result = new DateItem(_calendar.SelectedDate ?? date, _displayFormat); Close(); };
            var cancel = new Button { Content = "Cancel", IsCancel = true, Width = 70, Margin = new Thickness(4) };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            var panel = new StackPanel();
            panel.Children.Add(_calendar);
            panel.Children.Add(buttons);
            Content = panel;
        }

        public DateItem Result { get; private set; }
    }
}
