using System.Windows.Input;
using IXRIRIA.WPF.Common.ViewModels;

namespace IXRIRIA.MATRIX.QueryEditor.ViewModels
{
    /// <summary>
    /// The find/replace window's commands (the window sets them when it loads).
    /// </summary>
    public class SearchWindowViewModel : ViewModel
    {
        public ICommand NextFindCommand { get; set; }
        public ICommand ReplaceCommand { get; set; }
        public ICommand AllReplaceCommand { get; set; }
        public ICommand CloseCommand { get; set; }
    }
}
