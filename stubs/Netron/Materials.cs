// Stand-in for the Netron diagramming library (shape materials: labels, icons, folders): only the
// members the diagram code calls, painted with GDI+.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QB.Diagramming.Core
{
    /// <summary>A painted part of a shape that may take the mouse.</summary>
    public interface IShapeMaterial : IPaintable
    {
        IShape Shape { get; set; }
        bool Visible { get; set; }
        bool Gliding { get; set; }
        void Transform(Rectangle rectangle);
        bool MouseDown(MouseEventArgs e);
        void MouseMove(MouseEventArgs e);
        void MouseUp(MouseEventArgs e);
        void MouseEnter(MouseEventArgs e);
        void MouseLeave(MouseEventArgs e);
    }

    public abstract class ShapeMaterialBase : IShapeMaterial
    {
        protected Rectangle mRectangle;
        private bool mVisible = true;

        public virtual Rectangle Rectangle { get { return mRectangle; } }
        public virtual IShape Shape { get; set; }
        public virtual bool Visible { get { return mVisible; } set { mVisible = value; } }
        /// <summary>When true the material may be dragged inside its shape; the code sets it false.</summary>
        public bool Gliding { get; set; }

        public virtual void Transform(Rectangle rectangle) { mRectangle = rectangle; }
        public abstract void Paint(Graphics g);

        public virtual bool MouseDown(MouseEventArgs e) { return false; }
        public virtual void MouseMove(MouseEventArgs e) { }
        public virtual void MouseUp(MouseEventArgs e) { }
        public virtual void MouseEnter(MouseEventArgs e) { }
        public virtual void MouseLeave(MouseEventArgs e) { }

        protected void Invalidate()
        {
            if (Shape != null && Shape.Model != null)
            {
                Rectangle r = mRectangle;
                r.Inflate(2, 2);
                Shape.Model.RaiseOnInvalidateRectangle(r);
            }
        }
    }

    /// <summary>A line of text.</summary>
    public class LabelMaterial : ShapeMaterialBase
    {
        protected string mText = string.Empty;

        public virtual string Text { get { return mText; } set { mText = value; Invalidate(); } }

        public override void Paint(Graphics g)
        {
            if (Visible && !string.IsNullOrEmpty(mText))
                g.DrawString(mText, ArtPallet.DefaultFont, Brushes.Black, mRectangle);
        }
    }

    /// <summary>An icon that handles a click on it.</summary>
    public class ClickableIconMaterial : ShapeMaterialBase
    {
        public virtual Bitmap Icon { get; set; }

        public override void Paint(Graphics g)
        {
            if (Visible && Icon != null) g.DrawImage(Icon, mRectangle);
        }

        public override bool MouseDown(MouseEventArgs e)
        {
            return e.Button == MouseButtons.Left && mRectangle.Contains(e.Location);
        }
    }

    /// <summary>
    /// A titled, collapsible list of materials: a 16-unit header row, then one 16-unit row per entry
    /// while expanded.
    /// </summary>
    public class FolderMaterial : ShapeMaterialBase
    {
        public const int RowHeight = 16;
        private readonly CollectionBase<IShapeMaterial> mEntries = new CollectionBase<IShapeMaterial>();
        private bool mCollapsed;
        private IShapeMaterial mMouseEntry;

        public FolderMaterial(string title)
        {
            Title = title;
            mEntries.OnItemAdded += (s, e) => { e.Item.Shape = Shape; Layout(); };
            mEntries.OnItemRemoved += (s, e) => Layout();
        }

        public string Title { get; set; }
        public CollectionBase<IShapeMaterial> Entries { get { return mEntries; } }
        public bool ShowLines { get; set; }

        public event EventHandler<RectangleEventArgs> OnFolderChanged;

        /// <summary>Setting it lays the folder out and tells its shape, as Expand and Collapse do.</summary>
        public bool Collapsed
        {
            get { return mCollapsed; }
            set { Toggle(value); }
        }

        public override IShape Shape
        {
            get { return base.Shape; }
            set { base.Shape = value; foreach (IShapeMaterial entry in mEntries) entry.Shape = value; }
        }

        public override bool Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; Layout(); }
        }

        public void Expand() { Toggle(false); }
        public void Collapse() { Toggle(true); }

        private void Toggle(bool collapsed)
        {
            mCollapsed = collapsed;
            Layout();
            if (OnFolderChanged != null) OnFolderChanged(this, new RectangleEventArgs(mRectangle));
        }

        public override void Transform(Rectangle rectangle)
        {
            mRectangle = rectangle;
            Layout();
        }

        /// <summary>Stacks the entries below the header and sizes the folder to them.</summary>
        private void Layout()
        {
            int y = mRectangle.Y + RowHeight;
            foreach (IShapeMaterial entry in mEntries)
            {
                entry.Visible = Visible && !mCollapsed;
                entry.Transform(new Rectangle(mRectangle.X, y, mRectangle.Width, RowHeight));
                if (!mCollapsed) y += RowHeight;
            }
            mRectangle.Height = mCollapsed ? RowHeight : RowHeight * (mEntries.Count + 1);
        }

        public override void Paint(Graphics g)
        {
            if (!Visible) return;
            Rectangle box = new Rectangle(mRectangle.X + 2, mRectangle.Y + 4, 8, 8);
            g.FillRectangle(Brushes.White, box);
            g.DrawRectangle(Pens.Gray, box);
            g.DrawLine(Pens.Black, box.X + 2, box.Y + 4, box.Right - 2, box.Y + 4);
            if (mCollapsed) g.DrawLine(Pens.Black, box.X + 4, box.Y + 2, box.X + 4, box.Bottom - 2);
            g.DrawString(Title, ArtPallet.DefaultFont, Brushes.DimGray, mRectangle.X + 14, mRectangle.Y + 1);
            if (mCollapsed) return;
            foreach (IShapeMaterial entry in mEntries)
            {
                if (ShowLines) g.DrawLine(Pens.LightGray, mRectangle.X + 6, entry.Rectangle.Top + RowHeight / 2, mRectangle.X + 12, entry.Rectangle.Top + RowHeight / 2);
                entry.Paint(g);
            }
        }

        /// <summary>A press on the header toggles the folder; any other goes to the entry under it.</summary>
        public override bool MouseDown(MouseEventArgs e)
        {
            if (new Rectangle(mRectangle.X, mRectangle.Y, mRectangle.Width, RowHeight).Contains(e.Location))
            {
                if (e.Button == MouseButtons.Left) Toggle(!mCollapsed);
                return true;
            }
            IShapeMaterial entry = EntryAt(e.Location);
            return entry != null && entry.MouseDown(e);
        }

        public override void MouseMove(MouseEventArgs e)
        {
            IShapeMaterial entry = EntryAt(e.Location);
            if (entry != mMouseEntry)
            {
                if (mMouseEntry != null) mMouseEntry.MouseLeave(e);
                if (entry != null) entry.MouseEnter(e);
                mMouseEntry = entry;
            }
            if (entry != null) entry.MouseMove(e);
        }

        public override void MouseUp(MouseEventArgs e)
        {
            if (mMouseEntry != null) mMouseEntry.MouseUp(e);
        }

        public override void MouseLeave(MouseEventArgs e)
        {
            if (mMouseEntry != null) mMouseEntry.MouseLeave(e);
            mMouseEntry = null;
        }

        private IShapeMaterial EntryAt(Point p)
        {
            if (mCollapsed) return null;
            foreach (IShapeMaterial entry in mEntries)
                if (entry.Visible && entry.Rectangle.Contains(p)) return entry;
            return null;
        }
    }
}
