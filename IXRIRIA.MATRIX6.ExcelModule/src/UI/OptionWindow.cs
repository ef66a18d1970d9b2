using System.Windows;
using System.Windows.Controls;
using IXRIRIA.MATRIX6.DesignerModule.Model;

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// The add-in's options (the session's MatrixProperty): sheet tabs and row/column headings shown in the report
    /// windows. OK writes them into the property, applies them to the open books and keeps them in the registry.
    /// </summary>
    public class OptionWindow : Window
    {
        private static readonly string[] Names = { "DisplayWorkbookTabs", "DisplayHeadings" };

        public OptionWindow(AddinModule module)
        {
            Title = "Option";
            Width = 300;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            MatrixProperty property = module.Property;
            var edit = new MatrixProperty();
            PropertyPanel.CopyValues(property, edit, Names);
            StackPanel panel = PropertyPanel.Create(edit, Names);
            panel.Children.Add(PropertyPanel.Buttons((s, e) =>
            {
                PropertyPanel.CopyValues(edit, property, Names);
                foreach (BookModel book in module.Model.Books)
                    IXRIRIA.MATRIX6.ExcelModule.Model.BookViewModel.BookVisibleSetting(book.BookObject, property.DisplayWorkbookTabs, property.DisplayHeadings);
                property.WriteRegistryInfo();
                DialogResult = true;
            }, null));
            Content = panel;
        }
    }
}
