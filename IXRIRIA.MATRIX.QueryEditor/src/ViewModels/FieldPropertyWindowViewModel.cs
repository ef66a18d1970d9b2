using IXRIRIA.WPF.Common.ViewModels;

namespace IXRIRIA.MATRIX.QueryEditor.ViewModels
{
    /// <summary>
    /// The field property window's data context; its lists are bound to the window's own collections.
    /// </summary>
    public class FieldPropertyWindowViewModel : ViewModel
    {
    }
}
