using IXRIRIA.MATRIX6.DesignerModule.Model;
using System;
using System.Windows;
using System.Windows.Controls;

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// The book's datasets: a double-click opens the chosen dataset's output settings; closing the
    /// window raises OnClose.
    /// </summary>
    public class DatasetListWindow : Window
    {
        private readonly AddinModule _module;
        private readonly BookModel _wb;
        private readonly ListBox _list = new ListBox();

        public event EventHandler<UIResultArgs> OnClose;

        public DatasetListWindow(AddinModule module, BookModel wb)
        {
            _module = module;
            _wb = wb;
            Title = wb.Name;
            Width = 320;
            Height = 400;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            foreach (var ds in wb.DataSets.Values) _list.Items.Add(new ListBoxItem { Content = ds.Name, Tag = ds });
            _list.MouseDoubleClick += (s, e) =>
            {
                var item = _list.SelectedItem as ListBoxItem;
                if (item == null) return;
                var ds = (DatasetModel)item.Tag;
                _module.ViewModel.ShowOutputSet(ds, _module.ViewModel.GetDatasetRef(ds, false), null);
            };
            Content = _list;
            Closed += (s, e) => OnClose?.Invoke(this, new UIResultArgs());
        }
    }
}
