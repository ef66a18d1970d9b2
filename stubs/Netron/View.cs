// Stand-in for the Netron diagramming library (the view that paints a model on a control): only
// the members the diagram code calls, painted with GDI+.
using System;
using System.Drawing;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace QB.Diagramming.Core
{
    /// <summary>
    /// Paints the model scaled by Magnification (percent) and shifted by Origin (control pixels):
    /// view = world * magnification / 100 - origin.
    /// </summary>
    public class View
    {
        private readonly Control mControl;
        private IModel mModel;
        private SizeF mMagnification = new SizeF(100f, 100f);
        private Point mOrigin = Point.Empty;
        private TrackerBase mTracker;
        private bool mTrackerVisible;

        public View(Control control)
        {
            mControl = control;
            control.BackColorChanged += (s, e) => { if (OnBackColorChange != null) OnBackColorChange(this, new ColorEventArgs(control.BackColor)); };
        }

        public event EventHandler<CursorEventArgs> OnCursorChange;
        public event EventHandler<ColorEventArgs> OnBackColorChange;

        public bool ShowPage { get; set; }
        public bool ShowRulers { get; set; }

        public IModel Model
        {
            get { return mModel; }
            set
            {
                if (mModel != null) mModel.OnInvalidateRectangle -= Model_OnInvalidateRectangle;
                mModel = value;
                if (mModel != null) mModel.OnInvalidateRectangle += Model_OnInvalidateRectangle;
                Invalidate();
            }
        }

        public SizeF Magnification
        {
            get { return mMagnification; }
            set { mMagnification = value; Invalidate(); }
        }

        public Point Origin
        {
            get { return mOrigin; }
            set { mOrigin = value; Invalidate(); }
        }

        private void Model_OnInvalidateRectangle(object sender, RectangleEventArgs e)
        {
            if (e.Rectangle.IsEmpty) Invalidate();
            else Invalidate(e.Rectangle);
        }

        public PointF WorldToView(PointF p)
        {
            return new PointF(p.X * mMagnification.Width / 100f - mOrigin.X, p.Y * mMagnification.Height / 100f - mOrigin.Y);
        }

        public PointF ViewToWorld(PointF p)
        {
            return new PointF((p.X + mOrigin.X) * 100f / mMagnification.Width, (p.Y + mOrigin.Y) * 100f / mMagnification.Height);
        }

        public void Invalidate()
        {
            if (mControl != null) mControl.Invalidate();
        }

        /// <summary>Repaints the part of the control that shows the world rectangle.</summary>
        public void Invalidate(Rectangle rectangle)
        {
            if (mControl == null) return;
            PointF a = WorldToView(rectangle.Location);
            PointF b = WorldToView(new PointF(rectangle.Right, rectangle.Bottom));
            Rectangle r = Rectangle.FromLTRB((int)Math.Floor(a.X), (int)Math.Floor(a.Y), (int)Math.Ceiling(b.X), (int)Math.Ceiling(b.Y));
            r.Inflate(2, 2);
            mControl.Invalidate(r);
        }

        public void ShowTracker()
        {
            mTrackerVisible = mTracker != null;
            Invalidate();
        }

        public void HideTracker()
        {
            mTrackerVisible = false;
            Invalidate();
        }

        /// <summary>Puts the selection frame around the rectangle and shows it when asked.</summary>
        public void PaintTracker(Rectangle rectangle, bool showHandles)
        {
            Rectangle r = rectangle;
            r.Inflate(3, 3);
            if (mTracker == null) mTracker = new TrackerBase(r);
            else mTracker.Transform(r);
            mTrackerVisible = showHandles;
            Invalidate();
        }

        public void ChangeCursor(Cursor cursor)
        {
            if (OnCursorChange != null) OnCursorChange(this, new CursorEventArgs(cursor));
        }

        public void Paint(Graphics g)
        {
            Color back = mModel != null ? mModel.CurrentPage.Ambience.BackgroundColor : mControl.BackColor;
            g.Clear(back);
            if (mModel == null) return;
            GraphicsState state = g.Save();
            g.TranslateTransform(-mOrigin.X, -mOrigin.Y);
            g.ScaleTransform(mMagnification.Width / 100f, mMagnification.Height / 100f);
            g.SmoothingMode = SmoothingMode.HighQuality;
            foreach (IDiagramEntity entity in mModel.Paintables.ToArray())
            {
                if (entity.Visible) entity.Paint(g);
            }
            if (mTrackerVisible && mTracker != null) mTracker.Paint(g);
            g.Restore(state);
        }
    }
}
