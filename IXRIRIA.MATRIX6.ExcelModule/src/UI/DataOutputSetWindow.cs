using IXRIRIA.MATRIX6.DesignerModule.Model;
using System;
using System.Windows;
using System.Windows.Controls;
using Excel = Microsoft.Office.Interop.Excel;

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// Where and how a dataset is written: the output cell (a sheet address) and the output
    /// properties (DataOutputPropertyWindow). OK moves the dataset's output to the cell and raises
    /// OnClose with Result OK (the view model then writes the dataset), then WriteAfterAction runs.
    /// </summary>
    public class DataOutputSetWindow : Window
    {
        private readonly AddinModule _module;
        private readonly BookModel _wb;
        private readonly DatasetModel _ds;
        private readonly DatasetRef _dsref;
        private readonly TextBox _address = new TextBox { Margin = new Thickness(4), MinWidth = 200 };

        public event EventHandler<CommandArgs> OnClose;

        public Action WriteAfterAction { get; set; }

        public DataOutputSetWindow(AddinModule module, BookModel wb, DatasetModel ds, DatasetRef dsref)
        {
            _module = module;
            _wb = wb;
            _ds = ds;
            _dsref = dsref;
            Title = ds.Name;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            if (dsref.Target != null) _address.Text = string.Format("'{0}'!{1}", dsref.Target.Worksheet.Name, dsref.Target.get_Address(Type.Missing, Type.Missing, Excel.XlReferenceStyle.xlA1));

            var properties = new Button { Content = "...", Width = 30, Margin = new Thickness(4) };
            properties.Click += (s, e) => new DataOutputPropertyWindow(_dsref) { Owner = this }.ShowDialog();
            var ok = new Button { Content = "OK", IsDefault = true, Width = 70, Margin = new Thickness(4) };
            ok.Click += (s, e) => Finish(MessageBoxResult.OK);
            var cancel = new Button { Content = "Cancel", IsCancel = true, Width = 70, Margin = new Thickness(4) };
            cancel.Click += (s, e) => Finish(MessageBoxResult.Cancel);

            var row = new StackPanel { Orientation = Orientation.Horizontal };
            row.Children.Add(_address);
            row.Children.Add(properties);
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            var panel = new StackPanel();
            panel.Children.Add(row);
            panel.Children.Add(buttons);
            Content = panel;
        }

        private void Finish(MessageBoxResult result)
        {
            if (result == MessageBoxResult.OK && !string.IsNullOrEmpty(_address.Text))
                _dsref.Target = _module.ExcelApp.Range[_address.Text];
            Close();
            OnClose?.Invoke(this, new CommandArgs { Result = result });
            if (result == MessageBoxResult.OK) WriteAfterAction?.Invoke();
        }
    }
}
