// Stand-in for the Netron diagramming library (model, page, layer, document, selection): only the
// members the diagram code calls.
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace QB.Diagramming.Core
{
    public interface IModel
    {
        Page DefaultPage { get; }
        Page CurrentPage { get; }
        CollectionBase<IDiagramEntity> Paintables { get; }
        IShape LayoutRoot { get; set; }
        event EventHandler<ShapeMaterialMouseEventArgs> OnItemDrag;
        event EventHandler<RectangleEventArgs> OnInvalidateRectangle;
        void SetCurrentPage(int index);
        IShape AddShape(IShape shape);
        void RemoveShape(IShape shape);
        IConnection AddConnection(IConnection connection);
        void Remove(IDiagramEntity entity);
        void Clear();
        void SendToFront(IDiagramEntity entity);
        void Unwrap(CollectionBase<IDiagramEntity> entities);
        void RaiseOnItemDrag(object sender, MouseEventArgs e);
        void RaiseOnInvalidateRectangle(Rectangle rectangle);
    }

    public class Ambience
    {
        public Color BackgroundColor { get; set; } = Color.White;
    }

    public class Layer
    {
        public CollectionBase<IDiagramEntity> Entities { get; } = new CollectionBase<IDiagramEntity>();
    }

    public class Page
    {
        public Layer DefaultLayer { get; } = new Layer();
        public Ambience Ambience { get; } = new Ambience();

        /// <summary>The shapes of the page, in painting order.</summary>
        public CollectionBase<IShape> Shapes
        {
            get
            {
                CollectionBase<IShape> shapes = new CollectionBase<IShape>();
                foreach (IDiagramEntity entity in DefaultLayer.Entities)
                    if (entity is IShape) shapes.Add((IShape)entity);
                return shapes;
            }
        }
    }

    /// <summary>One page with one layer; its entities are painted in list order.</summary>
    public class Model : IModel
    {
        private readonly Page mPage = new Page();

        public Model()
        {
            mPage.DefaultLayer.Entities.OnItemAdded += (s, e) => { e.Item.Model = this; e.Item.Invalidate(); };
            mPage.DefaultLayer.Entities.OnItemRemoved += (s, e) => e.Item.Invalidate();
        }

        public Page DefaultPage { get { return mPage; } }
        public Page CurrentPage { get { return mPage; } }
        public CollectionBase<IDiagramEntity> Paintables { get { return mPage.DefaultLayer.Entities; } }
        public IShape LayoutRoot { get; set; }

        public event EventHandler<ShapeMaterialMouseEventArgs> OnItemDrag;
        public event EventHandler<RectangleEventArgs> OnInvalidateRectangle;
        public event EventHandler<EntityEventArgs> OnEntityRemoved;

        public void SetCurrentPage(int index)
        {
            if (index != 0) throw new ArgumentOutOfRangeException("index");
        }

        public IShape AddShape(IShape shape)
        {
            if (!Paintables.Contains(shape)) Paintables.Add(shape);
            return shape;
        }

        public void RemoveShape(IShape shape) { Remove(shape); }

        public IConnection AddConnection(IConnection connection)
        {
            if (!Paintables.Contains(connection)) Paintables.Add(connection);
            return connection;
        }

        public void Remove(IDiagramEntity entity)
        {
            Paintables.Remove(entity);
            if (LayoutRoot == entity) LayoutRoot = null;
            if (OnEntityRemoved != null) OnEntityRemoved(this, new EntityEventArgs(entity));
        }

        public void Clear()
        {
            Paintables.Clear();
            LayoutRoot = null;
            RaiseOnInvalidateRectangle(Rectangle.Empty);
        }

        /// <summary>Moves the entity to the end of the list, so it is painted last.</summary>
        public void SendToFront(IDiagramEntity entity)
        {
            int index = Paintables.IndexOf(entity);
            if (index < 0 || index == Paintables.Count - 1) return;
            Paintables.RemoveAt(index);
            Paintables.Add(entity);
        }

        /// <summary>Puts the entities of a bundle back on the layer.</summary>
        public void Unwrap(CollectionBase<IDiagramEntity> entities)
        {
            foreach (IDiagramEntity entity in entities)
                if (!Paintables.Contains(entity)) Paintables.Add(entity);
        }

        public void RaiseOnItemDrag(object sender, MouseEventArgs e)
        {
            if (OnItemDrag != null) OnItemDrag(sender, new ShapeMaterialMouseEventArgs(sender as IShapeMaterial, e));
        }

        /// <summary>An empty rectangle asks for the whole canvas.</summary>
        public void RaiseOnInvalidateRectangle(Rectangle rectangle)
        {
            if (OnInvalidateRectangle != null) OnInvalidateRectangle(this, new RectangleEventArgs(rectangle));
        }
    }

    /// <summary>A diagram file: the model plus what the subclass writes as XML.</summary>
    public class Document : IXmlSerializable
    {
        protected Model mModel = new Model();
        protected object mInformation;

        public Model Model { get { return mModel; } }

        public virtual XmlSchema GetSchema() { return null; }
        public virtual void ReadXml(XmlReader reader) { }
        public virtual void WriteXml(XmlWriter writer) { }
    }

    /// <summary>The selected entities of the active controller.</summary>
    public static class Selection
    {
        private static readonly CollectionBase<IDiagramEntity> mSelected = new CollectionBase<IDiagramEntity>();

        public static IController Controller { get; set; }
        public static CollectionBase<IDiagramEntity> SelectedItems { get { return mSelected; } }

        public static event EventHandler OnNewSelection;
        public static event EventHandler<SelectionStatusChangeEventArgs> OnStatusTargetChanged;

        public static void Clear()
        {
            foreach (IDiagramEntity entity in mSelected)
            {
                entity.IsSelected = false;
                entity.Invalidate();
            }
            mSelected.Clear();
            if (Controller != null && Controller.View != null) Controller.View.HideTracker();
        }

        /// <summary>Selects the entity, alone or added to the current selection.</summary>
        public static void Select(IDiagramEntity entity, bool add)
        {
            if (!add) Clear();
            if (entity != null && !mSelected.Contains(entity))
            {
                entity.IsSelected = true;
                mSelected.Add(entity);
                entity.Invalidate();
            }
            if (Controller != null && Controller.View != null)
            {
                if (mSelected.Count > 0) Controller.View.PaintTracker(Utils.BoundingRectangle(mSelected), true);
                else Controller.View.HideTracker();
            }
            if (OnNewSelection != null) OnNewSelection(null, EventArgs.Empty);
        }

        public static void RaiseOnStatusTargetChanged(object sender, string text, string description, Point point)
        {
            if (OnStatusTargetChanged != null) OnStatusTargetChanged(sender, new SelectionStatusChangeEventArgs(text, description, point));
        }
    }

    public static class Utils
    {
        public static Rectangle BoundingRectangle(CollectionBase<IDiagramEntity> entities)
        {
            Rectangle r = Rectangle.Empty;
            foreach (IDiagramEntity entity in entities)
                r = r.IsEmpty ? entity.Rectangle : Rectangle.Union(r, entity.Rectangle);
            return r;
        }
    }

    /// <summary>The anchor points shown while connecting; none are kept here, so Clear only empties the list.</summary>
    public static class Anchors
    {
        private static readonly CollectionBase<IConnector> mAnchors = new CollectionBase<IConnector>();
        public static void Clear() { mAnchors.Clear(); }
    }
}
