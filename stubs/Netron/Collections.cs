// Stand-in for the Netron diagramming library (collections and event arguments): only the members the
// diagram code calls.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace QB.Diagramming.Core
{
    /// <summary>A list that reports added and removed items.</summary>
    public class CollectionBase<T> : Collection<T>
    {
        public event EventHandler<CollectionEventArgs<T>> OnItemAdded;
        public event EventHandler<CollectionEventArgs<T>> OnItemRemoved;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (OnItemAdded != null) OnItemAdded(this, new CollectionEventArgs<T>(item));
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            base.RemoveItem(index);
            if (OnItemRemoved != null) OnItemRemoved(this, new CollectionEventArgs<T>(item));
        }
    }

    public class CollectionEventArgs<T> : EventArgs
    {
        public CollectionEventArgs(T item) { Item = item; }
        public T Item { get; private set; }
    }

    public class EntityEventArgs : EventArgs
    {
        public EntityEventArgs(IDiagramEntity entity) { Entity = entity; }
        public IDiagramEntity Entity { get; private set; }
    }

    public class RectangleEventArgs : EventArgs
    {
        public RectangleEventArgs(Rectangle rectangle) { Rectangle = rectangle; }
        public Rectangle Rectangle { get; private set; }
    }

    public class CursorEventArgs : EventArgs
    {
        public CursorEventArgs(Cursor cursor) { Cursor = cursor; }
        public Cursor Cursor { get; private set; }
    }

    public class ColorEventArgs : EventArgs
    {
        public ColorEventArgs(Color color) { Color = color; }
        public Color Color { get; private set; }
    }

    public class EntityMenuEventArgs : EventArgs
    {
        public EntityMenuEventArgs(IDiagramEntity entity, MouseEventArgs e) { Entity = entity; MouseEventArgs = e; }
        public IDiagramEntity Entity { get; private set; }
        public MouseEventArgs MouseEventArgs { get; private set; }
    }

    public class SelectionEventArgs : EventArgs
    {
        public SelectionEventArgs(object[] items) { SelectedObjects = items; }
        public object[] SelectedObjects { get; private set; }
    }

    public class ShapeMaterialMouseEventArgs : EventArgs
    {
        public ShapeMaterialMouseEventArgs(IShapeMaterial material, MouseEventArgs e) { ShapeMaterial = material; MouseEventArgs = e; }
        public IShapeMaterial ShapeMaterial { get; private set; }
        public MouseEventArgs MouseEventArgs { get; private set; }
    }

    public class SelectionStatusChangeEventArgs : EventArgs
    {
        public SelectionStatusChangeEventArgs(string text, string description, Point eventPoint)
        {
            Text = text; Description = description; EventPoint = eventPoint;
        }
        public string Text { get; private set; }
        public string Description { get; private set; }
        public Point EventPoint { get; private set; }
    }

    public class InconsistencyException : ApplicationException
    {
        public InconsistencyException(string message) : base(message) { }
    }
}
