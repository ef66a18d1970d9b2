// Stand-in for MahApps.Metro's MetroTabControl: a plain WPF TabControl.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class MetroTabControl : TabControl
    {
    }
}
