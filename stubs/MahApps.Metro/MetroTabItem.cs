// Stand-in for MahApps.Metro's MetroTabItem: a plain WPF TabItem.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class MetroTabItem : TabItem
    {
    }
}
