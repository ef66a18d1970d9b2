using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Plugin;

namespace IXRIRIA.MATRIX6.DesignerModule.Views
{
    /// <summary>
    /// Edits the parameter values of a server module (ModuleInfo): one row per parameter, a list
    /// of choices where SetResource gave one for the parameter's type (e.g. MINP05 control names,
    /// MINP06 cell names), free text otherwise; the values are edited in place.
    /// </summary>
    public class ModuleWindow : Window
    {
        private readonly Dictionary<string, List<string>> _resources = new Dictionary<string, List<string>>();
        private readonly StackPanel _rows = new StackPanel();

        public MatrixProperty Property { get; private set; }
        public enModuleMode Mode { get; private set; }
        public ModuleModel ModuleInfo { get; private set; }

        public ModuleWindow(MatrixProperty property, enModuleMode mode, ModuleModel moduleInfo)
        {
            Property = property;
            Mode = mode;
            ModuleInfo = moduleInfo;
            Title = moduleInfo == null ? "" : moduleInfo.MODULE_SUBJECT;
            Width = 480;
            Height = 400;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var ok = new Button { Content = "OK", Width = 80, Margin = new Thickness(5) };
            ok.Click += (s, e) => { DialogResult = true; };
            var cancel = new Button { Content = "Cancel", Width = 80, Margin = new Thickness(5) };
            cancel.Click += (s, e) => { DialogResult = false; };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            var panel = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            panel.Children.Add(buttons);
            panel.Children.Add(new ScrollViewer { Content = _rows });
            Content = panel;
            Loaded += (s, e) => FillRows();
        }

        /// <summary>The choices offered for parameters of the type code.</summary>
        public void SetResource(string code, List<string> values)
        {
            _resources[code] = values;
        }

        private void FillRows()
        {
            _rows.Children.Clear();
            if (ModuleInfo == null || ModuleInfo.MODULE_PARAMS == null) return;
            foreach (ModuleParam param in ModuleInfo.MODULE_PARAMS.OrderBy(p => p.PARAM_SEQ))
            {
                var row = new DockPanel { Margin = new Thickness(4) };
                var label = new TextBlock { Text = param.PARAM_DESCRIPTION, Width = 160 };
                DockPanel.SetDock(label, Dock.Left);
                row.Children.Add(label);
                List<string> choices;
                var current = param;
                if (param.PARAM_TYPE != null && _resources.TryGetValue(param.PARAM_TYPE, out choices))
                {
                    var combo = new ComboBox { IsEditable = true, ItemsSource = choices, Text = param.Value ?? param.DEFAULT_VALUE };
                    combo.LostFocus += (s, e) => current.Value = combo.Text;
                    row.Children.Add(combo);
                }
                else
                {
                    var text = new TextBox { Text = param.Value ?? param.DEFAULT_VALUE };
                    text.TextChanged += (s, e) => current.Value = text.Text;
                    row.Children.Add(text);
                }
                _rows.Children.Add(row);
            }
        }
    }
}
