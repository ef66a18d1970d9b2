using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// The edit rows of the property dialogs: one row per named property of a model, a check box for a bool,
    /// a text box for text, bound two-way to an edit copy of the model; and the dialogs' OK/Cancel row.
    /// </summary>
    public static class PropertyPanel
    {
        public static StackPanel Create(object model, params string[] names)
        {
            var panel = new StackPanel { Margin = new Thickness(8) };
            foreach (string name in names)
            {
                var binding = new Binding(name) { Source = model, Mode = BindingMode.TwoWay };
                if (model.GetType().GetProperty(name).PropertyType == typeof(bool))
                {
                    var check = new CheckBox { Content = name, Margin = new Thickness(2) };
                    check.SetBinding(CheckBox.IsCheckedProperty, binding);
                    panel.Children.Add(check);
                }
                else
                {
                    panel.Children.Add(new TextBlock { Text = name, Margin = new Thickness(2, 4, 2, 0) });
                    var text = new TextBox { Margin = new Thickness(2) };
                    text.SetBinding(TextBox.TextProperty, binding);
                    panel.Children.Add(text);
                }
            }
            return panel;
        }

        /// <summary>Copies the named properties' values from one model to another (the edit copy and back).</summary>
        public static void CopyValues(object from, object to, params string[] names)
        {
            foreach (string name in names)
            {
                var prop = from.GetType().GetProperty(name);
                prop.SetValue(to, prop.GetValue(from));
            }
        }

        public static StackPanel Buttons(RoutedEventHandler onOk, RoutedEventHandler onCancel)
        {
            var ok = new Button { Content = "OK", IsDefault = true, Width = 70, Margin = new Thickness(4) };
            ok.Click += onOk;
            var cancel = new Button { Content = "Cancel", IsCancel = true, Width = 70, Margin = new Thickness(4) };
            if (onCancel != null) cancel.Click += onCancel;
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            return buttons;
        }
    }
}
