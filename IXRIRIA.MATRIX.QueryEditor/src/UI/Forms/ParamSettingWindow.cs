using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using IXRIRIA.MATRIX.QueryEditor.Helper.Parser;

namespace IXRIRIA.MATRIX.QueryEditor.UI.Forms
{
    /// <summary>
    /// Asks the values of a query's variables before it runs: one row (name, value) per variable; OK writes the typed
    /// values back into the variables' InitValue (numeric variables as numbers where the text is one), Cancel leaves them.
    /// </summary>
    public class ParamSettingWindow : Window
    {
        private readonly ObservableCollection<Variable> _variables;
        private readonly TextBox[] _values;

        public ParamSettingWindow(ObservableCollection<Variable> variables)
        {
            _variables = variables;
            _values = new TextBox[variables.Count];
            Title = "Parameter";
            Width = 360;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            Grid grid = new Grid { Margin = new Thickness(10) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            for (int i = 0; i < variables.Count; i++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                TextBlock name = new TextBlock { Text = variables[i].Name, Margin = new Thickness(0, 3, 8, 3) };
                _values[i] = new TextBox { Text = System.Convert.ToString(variables[i].InitValue), Margin = new Thickness(0, 3, 0, 3) };
                Grid.SetRow(name, i);
                Grid.SetRow(_values[i], i);
                Grid.SetColumn(_values[i], 1);
                grid.Children.Add(name);
                grid.Children.Add(_values[i]);
            }

            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 8, 0, 0) };
            Button ok = new Button { Content = "OK", Width = 75, IsDefault = true, Margin = new Thickness(0, 0, 6, 0) };
            Button cancel = new Button { Content = "Cancel", Width = 75, IsCancel = true };
            ok.Click += (s, e) => { ApplyValues(); DialogResult = true; };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Grid.SetRow(buttons, variables.Count);
            Grid.SetColumnSpan(buttons, 2);
            grid.Children.Add(buttons);
            Content = grid;
        }

        private void ApplyValues()
        {
            for (int i = 0; i < _variables.Count; i++)
            {
                string text = _values[i].Text;
                long number;
                if (_variables[i].Type == VariableType.Numeric && long.TryParse(text, out number))
                    _variables[i].InitValue = number;
                else
                    _variables[i].InitValue = text;
            }
        }
    }
}
