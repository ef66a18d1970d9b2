using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace MCV.Common
{
    /// <summary>
    /// Image in the condition designer's toolbar that carries the code of the control it adds. The
    /// toolbar's own pictures are not in the repository: each image shows the blank placeholder, and
    /// its tooltip names the control.
    /// </summary>
    public class ToolBarImage : Image, IMenuCodeSupport
    {
        public static readonly DependencyProperty MenuCodeProperty =
            DependencyProperty.Register("MenuCode", typeof(string), typeof(ToolBarImage));

        public ToolBarImage()
        {
            Width = 16;
            Height = 16;
            Margin = new Thickness(2);
            ResourceManager resources = new ResourceManager("MCViewer.g", typeof(ToolBarImage).Assembly);
            Source = BitmapFrame.Create(resources.GetStream("resources/placeholder.png"));
        }

        public string MenuCode
        {
            get { return (string)GetValue(MenuCodeProperty); }
            set { SetValue(MenuCodeProperty, value); }
        }
    }
}
