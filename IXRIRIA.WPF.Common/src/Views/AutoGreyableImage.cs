using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IXRIRIA.WPF.Common.Views
{
    /// <summary>
    /// A menu icon that fades while its command is disabled.
    /// </summary>
    public class AutoGreyableImage : Image
    {
        static AutoGreyableImage()
        {
            IsEnabledProperty.OverrideMetadata(typeof(AutoGreyableImage), new FrameworkPropertyMetadata(true, OnIsEnabledChanged));
        }

        public AutoGreyableImage()
        {
            Width = 16;
            Height = 16;
        }

        private static void OnIsEnabledChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as AutoGreyableImage).Opacity = (bool)args.NewValue ? 1.0 : 0.4;
        }
    }
}
