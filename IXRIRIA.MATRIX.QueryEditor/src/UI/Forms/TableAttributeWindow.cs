using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using IXRIRIA.MATRIX.QueryEditor.ViewModels.Model;

namespace IXRIRIA.MATRIX.QueryEditor.UI.Forms
{
    /// <summary>
    /// The columns of a table of the schema tree: position, name, type, key position, nullable, description.
    /// </summary>
    public class TableAttributeWindow : Window
    {
        public TableAttributeWindow(SchemaObject tableInfo)
        {
            Title = string.IsNullOrEmpty(tableInfo.Description) ? tableInfo.Name : string.Format("{0} ({1})", tableInfo.Name, tableInfo.Description);
            Width = 600;
            Height = 400;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            DataGrid grid = new DataGrid { IsReadOnly = true, AutoGenerateColumns = false, ItemsSource = tableInfo.Childs };
            foreach (string column in new[] { "Position", "Name", "DataTypeDescription", "PKPosition", "Nullable", "Description" })
                grid.Columns.Add(new DataGridTextColumn { Header = column, Binding = new Binding(column) });
            Content = grid;
        }
    }
}
