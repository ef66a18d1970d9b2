using System.Windows;
using System.Windows.Controls;
using IXRIRIA.MATRIX6.WorkFlowCore.Model;

namespace IXRIRIA.MATRIX6.WorkFlowCore.ActivityDesigner
{
    /// <summary>
    /// Shows a flow designer: the toolbox on the left, the designer view in the middle and its
    /// property grid on the right, taken from the ViewModel whenever it makes a new designer. The
    /// toolbox shows the host's tooltip (GetActivityTooltip) of the tool last selected.
    /// </summary>
    public class FlowDesignerCtrl : UserControl
    {
        public delegate string GetActivityTooltipDelegate(string type);

        private readonly Grid _grid = new Grid();
        private FlowDesignerViewModelBase _viewModel;

        /// <summary>Gives the tooltip text of an activity type (set by the host).</summary>
        public GetActivityTooltipDelegate GetActivityTooltip { get; set; }

        public FlowDesignerCtrl()
        {
            _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(180) });
            _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(250) });
            Content = _grid;
        }

        public FlowDesignerViewModelBase ViewModel
        {
            get { return _viewModel; }
            set
            {
                if (_viewModel != null) _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
                _viewModel = value;
                DataContext = value;
                if (_viewModel != null) _viewModel.PropertyChanged += ViewModel_PropertyChanged;
                ShowDesigner();
            }
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "WorkflowDesigner") ShowDesigner();
        }

        private void ShowDesigner()
        {
            _grid.Children.Clear();
            if (_viewModel == null || _viewModel.WorkflowDesigner == null) return;
            _viewModel.Toolbox.ToolSelected -= Toolbox_ToolSelected;
            _viewModel.Toolbox.ToolSelected += Toolbox_ToolSelected;
            Add(_viewModel.Toolbox, 0);
            Add(_viewModel.WorkflowDesigner.View, 1);
            Add(_viewModel.WorkflowDesigner.PropertyInspectorView, 2);
        }

        private void Toolbox_ToolSelected(object sender, System.EventArgs e)
        {
            var toolbox = (System.Activities.Presentation.Toolbox.ToolboxControl)sender;
            if (GetActivityTooltip != null && toolbox.SelectedTool != null)
                toolbox.ToolTip = GetActivityTooltip(toolbox.SelectedTool.DisplayName);
        }

        private void Add(UIElement element, int column)
        {
            if (element == null) return;
            var parent = System.Windows.Media.VisualTreeHelper.GetParent(element) as Panel ?? LogicalTreeHelper.GetParent(element) as Panel;
            if (parent != null) parent.Children.Remove(element);
            Grid.SetColumn(element, column);
            _grid.Children.Add(element);
        }
    }
}
