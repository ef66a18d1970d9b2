using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;

namespace IXRIRIA.MATRIX6.DesignerModule.ActionPlan
{
    /// <summary>
    /// Lists the book's elements (sheets, names, ranges, shapes, controls) so one can be added to
    /// the action plan; AddTreeNode adds it and tells whether it was new.
    /// </summary>
    public class WinControlSelector : Window
    {
        private readonly ListBox _list = new ListBox { DisplayMemberPath = "Name" };

        public UIActionControls.evtAddTreeNode AddTreeNode { get; set; }
        public Document Document { get; private set; }

        public WinControlSelector(List<ActionElementBase> elements, Document document)
        {
            Document = document;
            Width = 320;
            Height = 400;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            _list.ItemsSource = elements;
            var ok = new Button { Content = "OK", Width = 80, Margin = new Thickness(5), HorizontalAlignment = HorizontalAlignment.Right };
            ok.Click += (s, e) => AddSelected();
            _list.MouseDoubleClick += (s, e) => AddSelected();
            var panel = new DockPanel();
            DockPanel.SetDock(ok, Dock.Bottom);
            panel.Children.Add(ok);
            panel.Children.Add(_list);
            Content = panel;
        }

        private void AddSelected()
        {
            var item = _list.SelectedItem as ActionElementBase;
            if (item != null && AddTreeNode != null && AddTreeNode(item)) Close();
        }
    }
}
