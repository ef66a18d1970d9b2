using System.Windows;
using System.Windows.Controls;
using IXRIRIA.MATRIX6.DesignerModule.Model.CRUD;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD
{
    /// <summary>Asks whether a new batch step maps a table or runs SQL, and hands the choice to MakeExcute.</summary>
    public class WinUIExecuteTypeSelector : Window
    {
        public UIBatchPlanItem.evtMakeExcute MakeExcute { get; set; }

        public WinUIExecuteTypeSelector()
        {
            Width = 260;
            Height = 110;
            ResizeMode = ResizeMode.NoResize;
            var panel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(10) };
            panel.Children.Add(MakeButton("Table", enExecutionType.Table));
            panel.Children.Add(MakeButton("SQL", enExecutionType.SQL));
            Content = panel;
        }

        private Button MakeButton(string text, enExecutionType type)
        {
            var button = new Button { Content = text, Width = 100, Margin = new Thickness(5) };
            button.Click += (s, e) =>
            {
                MakeExcute?.Invoke(type);
                Close();
            };
            return button;
        }
    }
}
