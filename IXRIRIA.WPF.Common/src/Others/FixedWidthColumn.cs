using System.Windows;
using System.Windows.Controls;

namespace IXRIRIA.WPF.Common.Others
{
    /// <summary>
    /// A grid column whose width stays at FixedWidth (the check column).
    /// </summary>
    public class FixedWidthColumn : GridViewColumn
    {
        static FixedWidthColumn()
        {
            WidthProperty.OverrideMetadata(typeof(FixedWidthColumn), new FrameworkPropertyMetadata(null, OnCoerceWidth));
        }

        public static readonly DependencyProperty FixedWidthProperty =
            DependencyProperty.Register("FixedWidth", typeof(double), typeof(FixedWidthColumn), new FrameworkPropertyMetadata(double.NaN, OnFixedWidthChanged));

        public double FixedWidth
        {
            get { return (double)GetValue(FixedWidthProperty); }
            set { SetValue(FixedWidthProperty, value); }
        }

        private static void OnFixedWidthChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            obj.CoerceValue(WidthProperty);
        }

        private static object OnCoerceWidth(DependencyObject obj, object baseValue)
        {
            FixedWidthColumn column = obj as FixedWidthColumn;
            return column != null && !double.IsNaN(column.FixedWidth) ? column.FixedWidth : baseValue;
        }
    }
}
