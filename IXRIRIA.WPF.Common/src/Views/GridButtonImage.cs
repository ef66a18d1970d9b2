using System.Windows.Controls;

namespace IXRIRIA.WPF.Common.Views
{
    /// <summary>
    /// A clickable image in a result grid cell (the favourite button of the connection list).
    /// </summary>
    public class GridButtonImage : Image
    {
    }
}
