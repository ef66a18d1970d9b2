using System.Windows;

namespace IXRIRIA.WPF.Common.Interfaces
{
    /// <summary>
    /// A menu whose commands bind their key gestures to the window that hosts it.
    /// </summary>
    public interface IKeyGestureControl
    {
        void BindingKeyGesture();
        void BindingKeyGesture(Window window);
    }
}
