using System.Collections.ObjectModel;

namespace MCV.Controls
{
    /// <summary>
    /// The rows of the multi-control window, bound to its grid.
    /// </summary>
    public class ControlAddWindowViewModel
    {
        public ControlAddWindowViewModel()
        {
            ControlList = new ObservableCollection<ControlModel>();
        }

        public ObservableCollection<ControlModel> ControlList { get; private set; }
    }
}
