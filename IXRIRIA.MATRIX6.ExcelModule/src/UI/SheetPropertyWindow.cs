using System.Windows;
using System.Windows.Controls;
using IXRIRIA.MATRIX6.DesignerModule.Model;

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// The execute properties of a sheet (SheetModel.ExecuteProperty): the macros run before and after its datasets
    /// execute, and whether activating the sheet refreshes it. OK writes the edits into the sheet's model.
    /// </summary>
    public class SheetPropertyWindow : Window
    {
        private static readonly string[] Names = { "BeforeMacro", "AfterMacro", "ActiveRefresh" };

        public SheetPropertyWindow(AddinModule module, SheetModel sheet)
        {
            Title = sheet.Name;
            Width = 320;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            if (sheet.ExecuteProperty == null) sheet.ExecuteProperty = new ExecutePropertyModel();
            var edit = new ExecutePropertyModel();
            PropertyPanel.CopyValues(sheet.ExecuteProperty, edit, Names);
            StackPanel panel = PropertyPanel.Create(edit, Names);
            panel.Children.Add(PropertyPanel.Buttons((s, e) => { PropertyPanel.CopyValues(edit, sheet.ExecuteProperty, Names); DialogResult = true; }, null));
            Content = panel;
        }
    }
}
