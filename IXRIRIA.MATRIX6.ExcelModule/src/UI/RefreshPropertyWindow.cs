using System;
using System.Windows.Controls;
using IXRIRIA.MATRIX6.DesignerModule.Model;

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// The refresh properties of the active sheet (SheetModel.RefreshProperty): refresh when the sheet is activated,
    /// the macros run on activation, before and after a refresh, the sheet password. Hosted in a frmContainer; OK
    /// writes the edits into the sheet's model.
    /// </summary>
    public class RefreshPropertyWindow : System.Windows.Controls.UserControl, IUIControl
    {
        private static readonly string[] Names = { "IsActivateRefresh", "OnActivate", "OnRefresh", "BeforeMacro", "AfterMacro", "Password" };

        public RefreshPropertyWindow(AddinModule module, SheetModel sheet)
        {
            if (sheet.RefreshProperty == null) sheet.RefreshProperty = new RefreshPropertyModel();
            var edit = new RefreshPropertyModel();
            PropertyPanel.CopyValues(sheet.RefreshProperty, edit, Names);
            StackPanel panel = PropertyPanel.Create(edit, Names);
            panel.Children.Add(PropertyPanel.Buttons((s, e) => { PropertyPanel.CopyValues(edit, sheet.RefreshProperty, Names); Close(); }, (s, e) => Close()));
            Content = panel;
        }

        public System.Windows.Forms.Form Container { get; set; }
        public event EventHandler<UIResultArgs> OnClose;
        public event EventHandler<UIResultArgs> OnShowState;

        private void Close()
        {
            OnClose?.Invoke(this, new UIResultArgs());
        }
    }
}
