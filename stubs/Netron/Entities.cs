// Stand-in for the Netron diagramming library (entities: shapes, connectors, connections): only the
// members the diagram code calls, painted with GDI+.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;

namespace QB.Diagramming.Core
{
    public interface IPaintable
    {
        Rectangle Rectangle { get; }
        void Paint(Graphics g);
    }

    public interface IMouseListener
    {
        bool MouseDown(MouseEventArgs e);
        void MouseMove(MouseEventArgs e);
        void MouseUp(MouseEventArgs e);
    }

    public interface IDiagramEntity : IPaintable
    {
        IModel Model { get; set; }
        bool IsSelected { get; set; }
        bool Hovered { get; set; }
        bool Visible { get; set; }
        string EntityName { get; }
        bool Hit(Point p);
        void Move(Point p);
        void Invalidate();
        bool MouseDown(MouseEventArgs e);
        void MouseMove(MouseEventArgs e);
        void MouseUp(MouseEventArgs e);
        void MouseHover(MouseEventArgs e);
        void MouseLeave(MouseEventArgs e);
    }

    public interface IShape : IDiagramEntity
    {
        CollectionBase<IConnector> Connectors { get; }
        void Transform(int x, int y, int width, int height);
    }

    public interface IConnector : IDiagramEntity
    {
        Point Point { get; set; }
        IConnector AttachedTo { get; set; }
        IDiagramEntity Parent { get; set; }
        CollectionBase<IConnector> AttachedConnectors { get; }
        void AttachConnector(IConnector child);
        void DetachConnector(IConnector child);
    }

    public interface IConnection : IDiagramEntity
    {
        IConnector From { get; }
        IConnector To { get; }
    }

    public interface IBundle
    {
        CollectionBase<IDiagramEntity> Entities { get; }
    }

    /// <summary>Common state of everything on the canvas.</summary>
    public abstract class DiagramEntityBase : IDiagramEntity, IDisposable
    {
        private IModel mModel;
        private bool mVisible = true;

        protected DiagramEntityBase() { }
        protected DiagramEntityBase(IModel model) { mModel = model; }

        public virtual IModel Model { get { return mModel; } set { mModel = value; } }
        public virtual bool IsSelected { get; set; }
        public virtual bool Hovered { get; set; }
        public virtual bool Visible { get { return mVisible; } set { mVisible = value; } }
        public string Name { get; set; }
        public virtual string EntityName { get { return GetType().Name; } }
        public abstract Rectangle Rectangle { get; }
        public abstract void Paint(Graphics g);

        public virtual bool Hit(Point p) { return Rectangle.Contains(p); }
        public virtual void Move(Point p) { }

        public virtual void Invalidate()
        {
            Rectangle r = Rectangle;
            r.Inflate(5, 5);
            Invalidate(r);
        }

        public virtual void Invalidate(Rectangle rectangle)
        {
            if (Model != null) Model.RaiseOnInvalidateRectangle(rectangle);
        }

        public virtual bool MouseDown(MouseEventArgs e) { return false; }
        public virtual void MouseMove(MouseEventArgs e) { }
        public virtual void MouseUp(MouseEventArgs e) { }
        public virtual void MouseHover(MouseEventArgs e) { }
        public virtual void MouseLeave(MouseEventArgs e) { }

        public virtual void Dispose() { }
    }

    /// <summary>A rectangular entity with connectors.</summary>
    public abstract class ShapeBase : DiagramEntityBase, IShape
    {
        protected Rectangle mRectangle = new Rectangle(0, 0, 100, 60);
        private readonly CollectionBase<IConnector> mConnectors = new CollectionBase<IConnector>();

        protected ShapeBase() { Init(); }
        protected ShapeBase(IModel model) : base(model) { Init(); }

        private void Init()
        {
            mConnectors.OnItemAdded += (s, e) => e.Item.Parent = this;
        }

        public override Rectangle Rectangle { get { return mRectangle; } }
        public CollectionBase<IConnector> Connectors { get { return mConnectors; } }
        public int X { get { return mRectangle.X; } }
        public int Y { get { return mRectangle.Y; } }
        public bool Resizable { get; set; }
        public virtual string Text { get; set; }
        public IPaintStyle PaintStyle { get; set; }
        public IPenStyle PenStyle { get; set; }

        public virtual void Transform(int x, int y, int width, int height)
        {
            Rectangle old = mRectangle;
            mRectangle = new Rectangle(x, y, width, height);
            old.Inflate(5, 5);
            Invalidate(old);
            Invalidate();
        }

        public void Transform(Rectangle rectangle)
        {
            Transform(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        public override void Move(Point p)
        {
            Rectangle old = mRectangle;
            mRectangle.Offset(p);
            foreach (IConnector connector in mConnectors) connector.Move(p);
            old.Inflate(5, 5);
            Invalidate(old);
            Invalidate();
        }
    }

    /// <summary>A shape made of painted materials (icons, labels, folders) that receive the mouse.</summary>
    public abstract class ComplexShapeBase : ShapeBase
    {
        private CollectionBase<IShapeMaterial> mChildren = new CollectionBase<IShapeMaterial>();
        private IShapeMaterial mMouseMaterial;

        protected ComplexShapeBase() { Init(); }
        protected ComplexShapeBase(IModel model) : base(model) { Init(); }

        private void Init()
        {
            mChildren.OnItemAdded += (s, e) => { if (e.Item != null) e.Item.Shape = this; };
        }

        public CollectionBase<IShapeMaterial> Children { get { return mChildren; } }

        /// <summary>Places the shape; its materials keep their place in it, as when it is moved.</summary>
        public override void Transform(int x, int y, int width, int height)
        {
            Point offset = new Point(x - mRectangle.X, y - mRectangle.Y);
            base.Transform(x, y, width, height);
            if (offset.IsEmpty) return;
            foreach (IShapeMaterial child in mChildren)
            {
                if (child == null) continue;
                Rectangle r = child.Rectangle;
                r.Offset(offset);
                child.Transform(r);
            }
        }

        protected virtual void UpdatePaintingMaterial() { Invalidate(); }

        public virtual void WriteXml(XmlWriter writer) { }

        public override void Paint(Graphics g)
        {
            using (Brush brush = PaintStyle != null ? PaintStyle.GetBrush(Rectangle) : new SolidBrush(Color.White))
                g.FillRectangle(brush, Rectangle);
            g.DrawRectangle(IsSelected ? Pens.Blue : Pens.DimGray, Rectangle);
            foreach (IShapeMaterial child in mChildren) if (child != null) child.Paint(g);
        }

        /// <summary>The first visible material under the mouse that handles the press wins.</summary>
        public override bool MouseDown(MouseEventArgs e)
        {
            foreach (IShapeMaterial child in mChildren)
            {
                if (child != null && child.Visible && child.Rectangle.Contains(e.Location) && child.MouseDown(e))
                    return true;
            }
            return false;
        }

        public override void MouseMove(MouseEventArgs e)
        {
            IShapeMaterial hit = null;
            foreach (IShapeMaterial child in mChildren)
            {
                if (child != null && child.Visible && child.Rectangle.Contains(e.Location)) hit = child;
            }
            if (hit != mMouseMaterial)
            {
                if (mMouseMaterial != null) mMouseMaterial.MouseLeave(e);
                if (hit != null) hit.MouseEnter(e);
                mMouseMaterial = hit;
            }
            if (hit != null) hit.MouseMove(e);
        }

        public override void MouseUp(MouseEventArgs e)
        {
            if (mMouseMaterial != null) mMouseMaterial.MouseUp(e);
        }

        public override void MouseLeave(MouseEventArgs e)
        {
            if (mMouseMaterial != null) mMouseMaterial.MouseLeave(e);
            mMouseMaterial = null;
        }

        public override void Dispose()
        {
            mMouseMaterial = null;
        }
    }

    /// <summary>A plain filled rectangle.</summary>
    public class SimpleRectangle : ShapeBase
    {
        public SimpleRectangle() { }
        public SimpleRectangle(IModel model) : base(model) { }

        public override void Paint(Graphics g)
        {
            if (!Visible) return;
            using (Brush brush = PaintStyle != null ? PaintStyle.GetBrush(Rectangle) : new SolidBrush(Color.WhiteSmoke))
                g.FillRectangle(brush, Rectangle);
            using (Pen pen = PenStyle != null ? PenStyle.DrawingPen() : new Pen(Color.DimGray))
                g.DrawRectangle(pen, Rectangle);
        }
    }

    /// <summary>A point on a shape or a connection end; connectors attached to it follow its point.</summary>
    public abstract class ConnectorBase : DiagramEntityBase, IConnector
    {
        protected Point mPoint;
        private readonly CollectionBase<IConnector> mAttached = new CollectionBase<IConnector>();

        protected ConnectorBase(IModel model) : base(model) { }
        protected ConnectorBase(Point p, IModel model) : base(model) { mPoint = p; }
        protected ConnectorBase(Point p) { mPoint = p; }

        public virtual Point Point
        {
            get { return mPoint; }
            set
            {
                Invalidate();
                mPoint = value;
                foreach (IConnector c in mAttached) c.Point = value;
                Invalidate();
            }
        }

        public IConnector AttachedTo { get; set; }
        public IDiagramEntity Parent { get; set; }
        public CollectionBase<IConnector> AttachedConnectors { get { return mAttached; } }
        public override Rectangle Rectangle { get { return new Rectangle(mPoint.X - 3, mPoint.Y - 3, 6, 6); } }

        public void AttachConnector(IConnector child)
        {
            if (child == null) return;
            if (child.AttachedTo != null && child.AttachedTo != this) child.AttachedTo.DetachConnector(child);
            if (!mAttached.Contains(child)) mAttached.Add(child);
            child.AttachedTo = this;
            child.Point = Point;
        }

        public void DetachConnector(IConnector child)
        {
            mAttached.Remove(child);
            if (child.AttachedTo == this) child.AttachedTo = null;
        }

        public override void Move(Point p)
        {
            Point = new Point(mPoint.X + p.X, mPoint.Y + p.Y);
        }

        public override void Paint(Graphics g)
        {
            if (Visible) g.FillRectangle(Hovered ? Brushes.DarkGreen : Brushes.DimGray, Rectangle);
        }
    }

    /// <summary>An end of a connection.</summary>
    public class Connector : ConnectorBase
    {
        public Connector(Point p, IModel model) : base(p, model) { }
        public Connector(Point p) : base(p) { }

        public override Point Point
        {
            get { return mPoint; }
            set
            {
                mPoint = value;
                IConnection parent = Parent as IConnection;
                if (parent != null) parent.Invalidate();
            }
        }
    }

    /// <summary>A straight line between two connectors.</summary>
    public class Connection : DiagramEntityBase, IConnection
    {
        private readonly Connector mFrom;
        private readonly Connector mTo;

        public Connection(Point from, Point to)
        {
            mFrom = new Connector(from) { Parent = this };
            mTo = new Connector(to) { Parent = this };
        }

        public IConnector From { get { return mFrom; } }
        public IConnector To { get { return mTo; } }

        public override IModel Model
        {
            get { return base.Model; }
            set { base.Model = value; mFrom.Model = value; mTo.Model = value; }
        }

        public override Rectangle Rectangle
        {
            get
            {
                Point a = mFrom.Point, b = mTo.Point;
                return Rectangle.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X) + 1, Math.Max(a.Y, b.Y) + 1);
            }
        }

        public override void Invalidate()
        {
            Rectangle r = Rectangle;
            r.Inflate(10, 10);
            Invalidate(r);
        }

        /// <summary>Within 4 units of the line.</summary>
        public override bool Hit(Point p)
        {
            PointF a = mFrom.Point, b = mTo.Point;
            float dx = b.X - a.X, dy = b.Y - a.Y;
            float len = dx * dx + dy * dy;
            float t = len == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len));
            float x = a.X + t * dx - p.X, y = a.Y + t * dy - p.Y;
            return x * x + y * y <= 16;
        }

        public override void Paint(Graphics g)
        {
            if (!Visible) return;
            using (Pen pen = new Pen(IsSelected ? Color.FromArgb(35, 121, 217) : (Hovered ? Color.DarkGreen : Color.DimGray), IsSelected ? 2 : 1))
            {
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.DrawLine(pen, mFrom.Point, mTo.Point);
            }
        }
    }

    /// <summary>The frame drawn around the selection.</summary>
    public class TrackerBase
    {
        public TrackerBase() { }
        public TrackerBase(Rectangle rectangle) { Rectangle = rectangle; }

        public Rectangle Rectangle { get; set; }

        public virtual void Transform(Rectangle rectangle) { Rectangle = rectangle; }

        public virtual void Paint(Graphics g)
        {
            using (Pen pen = new Pen(Color.Gray) { DashStyle = DashStyle.Dash })
                g.DrawRectangle(pen, Rectangle);
        }

        /// <summary>The grip under p; the frame has none, so always Point.Empty.</summary>
        public virtual Point Hit(Point p)
        {
            return Point.Empty;
        }
    }
}
