using System.Windows;
using System.Windows.Controls;

namespace MCV.Common
{
    /// <summary>
    /// Image in the condition designer's toolbar that carries the code of the control it adds.
    /// </summary>
    public class ToolBarImage : Image, IMenuCodeSupport
    {
        public static readonly DependencyProperty MenuCodeProperty =
            DependencyProperty.Register("MenuCode", typeof(string), typeof(ToolBarImage));

        public string MenuCode
        {
            get { return (string)GetValue(MenuCodeProperty); }
            set { SetValue(MenuCodeProperty, value); }
        }
    }
}
