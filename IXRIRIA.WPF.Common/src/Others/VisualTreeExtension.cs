using System.Windows;
using System.Windows.Media;

namespace IXRIRIA.WPF.Common.Others
{
    public static class VisualTreeExtension
    {
        /// <summary>
        /// The nearest element of the given type at or above the element in the visual tree (null if none).
        /// </summary>
        public static DependencyObject GetVisualAncestor(this DependencyObject element, System.Type type)
        {
            while (element != null && !type.IsInstanceOfType(element))
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            return element;
        }

        /// <summary>
        /// The nearest element of type T at or above the element in the visual tree (null if none).
        /// </summary>
        public static T GetVisualAncestor<T>(this DependencyObject element) where T : DependencyObject
        {
            while (element != null && !(element is T))
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            return element as T;
        }
    }
}
