using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace IXRIRIA.MATRIX6.DesignerModule.Views
{
    /// <summary>
    /// Shows one wizard page at a time; a new page fades in (TransitionType names the effect the
    /// wizard asks for; the fade is the one drawn).
    /// </summary>
    public class PageTransition : ContentControl
    {
        public PageTransitionType TransitionType { get; set; }

        public void ShowPage(UserControl page)
        {
            Content = page;
            if (page == null) return;
            page.Opacity = 0;
            page.BeginAnimation(OpacityProperty, new DoubleAnimation(0, 1, new System.Windows.Duration(System.TimeSpan.FromMilliseconds(300))));
        }
    }
}
