// Stand-in for the Netron diagramming library (controller, tools, undo manager, layouts): only the
// members the diagram code calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace QB.Diagramming.Core
{
    /// <summary>The control a controller drives.</summary>
    public interface IDiagramControl
    {
    }

    public interface ICommand
    {
        string Text { get; set; }
        void Redo();
        void Undo();
    }

    public abstract class Command : ICommand
    {
        protected Command(IController controller) { Controller = controller; }

        public IController Controller { get; set; }
        public string Text { get; set; }
        public abstract void Redo();
        public abstract void Undo();
    }

    /// <summary>Undo and redo stacks; callers add a command, then run its Redo themselves.</summary>
    public class UndoManager
    {
        private readonly Stack<ICommand> mUndo = new Stack<ICommand>();
        private readonly Stack<ICommand> mRedo = new Stack<ICommand>();

        public void AddUndoCommand(ICommand command)
        {
            mUndo.Push(command);
            mRedo.Clear();
        }

        public void Undo()
        {
            if (mUndo.Count == 0) return;
            ICommand command = mUndo.Pop();
            command.Undo();
            mRedo.Push(command);
        }

        public void Redo()
        {
            if (mRedo.Count == 0) return;
            ICommand command = mRedo.Pop();
            command.Redo();
            mUndo.Push(command);
        }

        public void ClearUndoRedo()
        {
            mUndo.Clear();
            mRedo.Clear();
        }
    }

    public interface ITool
    {
        string Name { get; }
        IController Controller { get; set; }
        bool IsActive { get; }
        void ActivateTool();
        void DeactivateTool();
    }

    public abstract class AbstractTool : ITool
    {
        protected AbstractTool(string name) { Name = name; }

        public string Name { get; private set; }
        public IController Controller { get; set; }
        public bool IsActive { get; private set; }

        public void ActivateTool()
        {
            IsActive = true;
            OnActivateTool();
        }

        public void DeactivateTool()
        {
            IsActive = false;
        }

        protected virtual void OnActivateTool() { }
    }

    public interface IKeyboardListener
    {
        void KeyDown(KeyEventArgs e);
    }

    /// <summary>Delete runs the "Delete Tool"; Ctrl+Z undoes and Ctrl+Y redoes.</summary>
    public class KeyboardTool : IKeyboardListener
    {
        private readonly IController mController;

        public KeyboardTool(IController controller) { mController = controller; }

        public void KeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete) mController.ActivateTool("Delete Tool");
            else if (e.Control && e.KeyCode == Keys.Z) mController.UndoManager.Undo();
            else if (e.Control && e.KeyCode == Keys.Y) mController.UndoManager.Redo();
            else return;
            e.Handled = true;
        }
    }

    /// <summary>Accepts what is dragged over the canvas with the effect the source allows.</summary>
    public class DiagramDragDropTool : AbstractTool
    {
        public DiagramDragDropTool(string name) : base(name) { }

        public void DragOver(DragEventArgs e)
        {
            if ((e.AllowedEffect & DragDropEffects.Copy) != 0) e.Effect = DragDropEffects.Copy;
            else if ((e.AllowedEffect & DragDropEffects.Link) != 0) e.Effect = DragDropEffects.Link;
            else e.Effect = e.AllowedEffect & DragDropEffects.Move;
        }
    }

    public enum LayoutType
    {
        StandardTree,
        RadialTree,
        BalloonTree,
        ForceDirected,
        FruchtermanReingold,
    }

    public interface IController
    {
        IModel Model { get; set; }
        View View { get; set; }
        Control ParentControl { get; }
        UndoManager UndoManager { get; }
        event EventHandler<EntityMenuEventArgs> OnShowContextMenu;
        void AddTool(ITool tool);
        void ActivateTool(string name);
        void RunActivity(string name);
        void ChangeStyle(IPaintStyle paintStyle);
        void ChangeStyle(IPenStyle penStyle);
    }

    /// <summary>
    /// Turns the control's mouse and keys into selection, moving, the entities' own mouse handling
    /// and the registered tools.
    /// </summary>
    public abstract class ControllerBase : IController
    {
        protected Control parentControl;
        protected View mView;
        protected CollectionBase<ITool> registeredTools = new CollectionBase<ITool>();
        protected CollectionBase<IKeyboardListener> keyboardListeners = new CollectionBase<IKeyboardListener>();
        protected Dictionary<string, LayoutType> registeredActivity = new Dictionary<string, LayoutType>();
        private readonly UndoManager mUndoManager = new UndoManager();
        private IDiagramEntity mHovered;
        private Point mDragStart;
        private bool mDragging;

        protected ControllerBase(IDiagramControl surface)
        {
            parentControl = surface as Control;
            registeredActivity.Add("Standard TreeLayout", LayoutType.StandardTree);
            registeredActivity.Add("Radial TreeLayout", LayoutType.RadialTree);
            registeredActivity.Add("Balloon TreeLayout", LayoutType.BalloonTree);
            registeredActivity.Add("ForceDirected Layout", LayoutType.ForceDirected);
            registeredActivity.Add("FruchtermanReingold Layout", LayoutType.FruchtermanReingold);
        }

        public IModel Model { get; set; }
        public View View { get { return mView; } set { mView = value; } }
        public Control ParentControl { get { return parentControl; } }
        public UndoManager UndoManager { get { return mUndoManager; } }

        public event EventHandler<EntityMenuEventArgs> OnShowContextMenu;

        public void AddTool(ITool tool)
        {
            tool.Controller = this;
            registeredTools.Add(tool);
        }

        public void ActivateTool(string name)
        {
            foreach (ITool tool in registeredTools)
                if (tool.Name == name) tool.ActivateTool();
        }

        /// <summary>Runs a registered layout over the current page.</summary>
        public void RunActivity(string name)
        {
            LayoutType type;
            if (registeredActivity == null || !registeredActivity.TryGetValue(name, out type)) return;
            Layouts.Run(type, Model);
            if (mView != null) mView.Invalidate();
        }

        public void ChangeStyle(IPaintStyle paintStyle)
        {
            foreach (IDiagramEntity entity in Selection.SelectedItems)
            {
                ShapeBase shape = entity as ShapeBase;
                if (shape != null) { shape.PaintStyle = paintStyle; shape.Invalidate(); }
            }
        }

        public void ChangeStyle(IPenStyle penStyle)
        {
            foreach (IDiagramEntity entity in Selection.SelectedItems)
            {
                ShapeBase shape = entity as ShapeBase;
                if (shape != null) { shape.PenStyle = penStyle; shape.Invalidate(); }
            }
        }

        private MouseEventArgs ToWorld(MouseEventArgs e)
        {
            Point p = mView == null ? e.Location : Point.Round(mView.ViewToWorld(e.Location));
            return new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
        }

        /// <summary>The topmost visible entity under the world point.</summary>
        private IDiagramEntity EntityAt(Point p)
        {
            if (Model == null) return null;
            CollectionBase<IDiagramEntity> entities = Model.Paintables;
            for (int i = entities.Count - 1; i >= 0; i--)
                if (entities[i].Visible && entities[i].Hit(p)) return entities[i];
            return null;
        }

        public virtual void OnMouseDown(MouseEventArgs e)
        {
            MouseEventArgs w = ToWorld(e);
            IDiagramEntity entity = EntityAt(w.Location);
            bool add = (Control.ModifierKeys & Keys.Control) == Keys.Control;
            if (entity == null)
            {
                Selection.Clear();
                if (e.Button == MouseButtons.Right && OnShowContextMenu != null) OnShowContextMenu(this, new EntityMenuEventArgs(null, e));
            }
            else
            {
                bool handled = entity.MouseDown(w);
                if (!entity.IsSelected || !add) Selection.Select(entity, add && !entity.IsSelected);
                mDragging = !handled && e.Button == MouseButtons.Left && entity is IShape;
                mDragStart = w.Location;
            }
            foreach (ITool tool in registeredTools)
            {
                IMouseListener listener = tool as IMouseListener;
                if (listener != null) listener.MouseDown(w);
            }
        }

        public virtual void OnMouseMove(MouseEventArgs e)
        {
            MouseEventArgs w = ToWorld(e);
            if (mDragging)
            {
                Point delta = new Point(w.X - mDragStart.X, w.Y - mDragStart.Y);
                if (delta.IsEmpty) return;
                foreach (IDiagramEntity selected in Selection.SelectedItems.ToArray())
                    if (selected is IShape) selected.Move(delta);
                mDragStart = w.Location;
                if (mView != null) mView.PaintTracker(Utils.BoundingRectangle(Selection.SelectedItems), true);
                return;
            }
            IDiagramEntity entity = EntityAt(w.Location);
            if (entity != mHovered)
            {
                if (mHovered != null) { mHovered.Hovered = false; mHovered.MouseLeave(w); mHovered.Invalidate(); }
                if (entity != null) { entity.Hovered = true; entity.Invalidate(); }
                mHovered = entity;
                if (mView != null) mView.ChangeCursor(entity == null ? Cursors.Default : Cursors.Hand);
            }
            if (entity != null)
            {
                entity.MouseMove(w);
                entity.MouseHover(w);
            }
            foreach (ITool tool in registeredTools)
            {
                IMouseListener listener = tool as IMouseListener;
                if (listener != null) listener.MouseMove(w);
            }
        }

        public virtual void OnMouseUp(MouseEventArgs e)
        {
            MouseEventArgs w = ToWorld(e);
            mDragging = false;
            IDiagramEntity entity = EntityAt(w.Location);
            if (entity != null) entity.MouseUp(w);
            foreach (ITool tool in registeredTools)
            {
                IMouseListener listener = tool as IMouseListener;
                if (listener != null) listener.MouseUp(w);
            }
        }

        public virtual void OnKeyDown(KeyEventArgs e)
        {
            if (keyboardListeners == null) return;
            foreach (IKeyboardListener listener in keyboardListeners) listener.KeyDown(e);
        }

        public virtual void OnDragOver(DragEventArgs e)
        {
            foreach (ITool tool in registeredTools)
            {
                DiagramDragDropTool dragTool = tool as DiagramDragDropTool;
                if (dragTool != null) dragTool.DragOver(e);
            }
        }
    }

    /// <summary>Places the shapes of a model: trees from the layout root along the connections, else a grid.</summary>
    internal static class Layouts
    {
        private const int Gap = 40;

        public static void Run(LayoutType type, IModel model)
        {
            if (model == null) return;
            CollectionBase<IShape> shapes = model.CurrentPage.Shapes;
            if (shapes.Count == 0) return;
            if (type == LayoutType.ForceDirected || type == LayoutType.FruchtermanReingold || model.LayoutRoot == null)
            {
                int columns = (int)Math.Ceiling(Math.Sqrt(shapes.Count));
                int x = Gap, y = Gap, rowHeight = 0;
                for (int i = 0; i < shapes.Count; i++)
                {
                    if (i > 0 && i % columns == 0) { x = Gap; y += rowHeight + Gap; rowHeight = 0; }
                    Place(shapes[i], x, y);
                    x += shapes[i].Rectangle.Width + Gap;
                    rowHeight = Math.Max(rowHeight, shapes[i].Rectangle.Height);
                }
                return;
            }
            // Breadth first from the root: each level is one column, left to right.
            List<IShape> placed = new List<IShape> { model.LayoutRoot };
            List<IShape> level = new List<IShape> { model.LayoutRoot };
            int left = Gap;
            while (level.Count > 0)
            {
                int top = Gap, width = 0;
                List<IShape> next = new List<IShape>();
                foreach (IShape shape in level)
                {
                    Place(shape, left, top);
                    top += shape.Rectangle.Height + Gap;
                    width = Math.Max(width, shape.Rectangle.Width);
                    foreach (IShape neighbour in Neighbours(shape, model))
                        if (!placed.Contains(neighbour)) { placed.Add(neighbour); next.Add(neighbour); }
                }
                left += width + Gap;
                level = next;
            }
        }

        private static void Place(IShape shape, int x, int y)
        {
            shape.Move(new Point(x - shape.Rectangle.X, y - shape.Rectangle.Y));
        }

        private static IEnumerable<IShape> Neighbours(IShape shape, IModel model)
        {
            foreach (IDiagramEntity entity in model.Paintables)
            {
                IConnection connection = entity as IConnection;
                if (connection == null) continue;
                IShape from = Owner(connection.From), to = Owner(connection.To);
                if (from == shape && to != null) yield return to;
                if (to == shape && from != null) yield return from;
            }
        }

        private static IShape Owner(IConnector end)
        {
            IConnector connector = end.AttachedTo;
            return connector == null ? null : connector.Parent as IShape;
        }
    }
}
