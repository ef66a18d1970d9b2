/*
 * Positions and sizes a selection rectangle on a Canvas from two corner points. Both corners are
 * clamped to non-negative coordinates and rounded to whole units. The same bounds are kept as an
 * integer rectangle that callers can read back.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MCV.UI.DesignTool
{
    /// <summary>
    /// Interaction logic for SelectionArea.xaml
    /// </summary>
    public partial class SelectionArea : UserControl
    {
        System.Drawing.Rectangle mDisplayRectangle;
        public SelectionArea()
        {
            InitializeComponent();
        }
        public System.Drawing.Rectangle DisplayRectangle
        {
            get
            {
                return mDisplayRectangle;
            }
        }
        /// <summary>
        /// Corners may come in any order. For example, a=(50,10) and b=(20,40) give left 20, top
        /// 10, width 30 and height 30.
        /// </summary>
        public void UpdateRectangle(Point a, Point b)
        {
            a = new Point(Math.Max(0, a.X), Math.Max(0, a.Y));
            b = new Point(Math.Max(0, b.X), Math.Max(0, b.Y));
            double width = Math.Round(Math.Abs(a.X - b.X));
            double height = Math.Round(Math.Abs(a.Y - b.Y));
            double left = Math.Round(Math.Max(0, Math.Min(a.X, b.X)));
            double top = Math.Round(Math.Max(0, Math.Min(a.Y, b.Y)));
            this.Width = width;
            this.Height = height;
            base.SetValue(Canvas.LeftProperty, left);
            base.SetValue(Canvas.TopProperty, top);
            mDisplayRectangle = new System.Drawing.Rectangle((int)left, (int)top, (int)width, (int)height);
        }
    }
}
