/*
 * Paints a selection mark as an icon placed beside the tracker's rectangle, loading it on first
 * paint and reusing it after that; Transform moves the rectangle, and Hit always returns
 * Point.Empty.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using QB.Diagramming.Core;

namespace QueryBuilder.Diagram.Info.Shapes
{
	public class SelectTracker : TrackerBase
	{
		private Bitmap mIcon = null;


		public SelectTracker(Rectangle rectangle) : base(rectangle)
		{
		}

		public SelectTracker()
		{
		}

		~SelectTracker()
		{
			if (mIcon != null)
				mIcon = null;
		}


		public override void Transform(Rectangle rectangle)
		{
			base.Rectangle = rectangle;
		}

		public override void Paint(Graphics g)
		{
			if (mIcon == null)
				mIcon = ResourceHelper.GetBitmap("allow.png");
			// For an icon 16 pixels wide and a rectangle with Left 100, the icon covers x 84 to
			// 100, ending at the rectangle's left edge.
			Rectangle rc = new Rectangle(base.Rectangle.Left - mIcon.Width,
				base.Rectangle.Top, mIcon.Size.Width, mIcon.Height);

			g.DrawImage(mIcon, rc);
		}

		public override Point Hit(System.Drawing.Point p)
		{
			return Point.Empty;
		}
	}
}
