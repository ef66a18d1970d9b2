// Stand-in for MahApps.Metro's MetroAnimatedTabControl: a tab control without the page transition.
namespace MahApps.Metro.Controls
{
    public class MetroAnimatedTabControl : MetroTabControl
    {
    }
}
