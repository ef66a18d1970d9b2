// Stand-in for the Netron diagramming library (the base of the diagram control): only the members
// the diagram code calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QB.Diagramming.Core
{
    /// <summary>The designer named by the control's attribute; nothing is designed here.</summary>
    public class DiagramControlDesigner
    {
    }

    public class FileEventArgs : EventArgs
    {
        public FileEventArgs(string path) { Path = path; }
        public string Path { get; private set; }
    }

    public enum CanvasBackgroundTypes
    {
        Default
    }

    /// <summary>A scrollable surface that the view paints and the controller drives.</summary>
    public class DiagramControlBase : ScrollableControl, IDiagramControl
    {
        protected Document mDocument;

        public DiagramControlBase()
        {
            AutoScroll = true;
            BackColor = Color.White;
        }

        public IController Controller { get; set; }
        public View View { get; set; }

        public Document Document
        {
            get { return mDocument; }
            set { mDocument = value; }
        }

        /// <summary>An entity was taken off the current document's model.</summary>
        public event EventHandler<EntityEventArgs> OnEntityRemoved
        {
            add { mDocument.Model.OnEntityRemoved += value; }
            remove { mDocument.Model.OnEntityRemoved -= value; }
        }

        public SizeF Magnification
        {
            get { return View != null ? View.Magnification : new SizeF(100f, 100f); }
            set { if (View != null) View.Magnification = value; }
        }

        public Point Origin
        {
            get { return View != null ? View.Origin : Point.Empty; }
            set { if (View != null) View.Origin = value; }
        }

        public CollectionBase<IDiagramEntity> SelectedItems { get { return Selection.SelectedItems; } }

        /// <summary>The canvas is painted in the page's background colour, whatever the type.</summary>
        public CanvasBackgroundTypes BackgroundType { get; set; }

        /// <summary>Whether the user may draw connections between connectors; this controller draws none.</summary>
        public bool EnableAddConnection { get; set; }

        public bool ShowPage
        {
            get { return View != null && View.ShowPage; }
            set { if (View != null) View.ShowPage = value; }
        }

        public bool ShowRulers
        {
            get { return View != null && View.ShowRulers; }
            set { if (View != null) View.ShowRulers = value; }
        }

        public event EventHandler OnNewDiagram;
        public event EventHandler<FileEventArgs> OnOpeningDiagram;
        public event EventHandler<FileEventArgs> OnDiagramOpened;
        public event EventHandler<FileEventArgs> OnSavingDiagram;
        public event EventHandler<FileEventArgs> OnDiagramSaved;
        public event EventHandler<SelectionEventArgs> OnShowCanvasProperties;

        public void RunActivity(string name)
        {
            if (Controller != null) Controller.RunActivity(name);
        }

        public virtual void SaveAs(string path) { }
        public virtual void Open(string path) { }
        public virtual void NewDocument() { }

        protected void RaiseOnNewDiagram() { if (OnNewDiagram != null) OnNewDiagram(this, EventArgs.Empty); }
        protected void RaiseOnOpeningDiagram(string path) { if (OnOpeningDiagram != null) OnOpeningDiagram(this, new FileEventArgs(path)); }
        protected void RaiseOnDiagramOpened(string path) { if (OnDiagramOpened != null) OnDiagramOpened(this, new FileEventArgs(path)); }
        protected void RaiseOnSavingDiagram(string path) { if (OnSavingDiagram != null) OnSavingDiagram(this, new FileEventArgs(path)); }
        protected void RaiseOnDiagramSaved(string path) { if (OnDiagramSaved != null) OnDiagramSaved(this, new FileEventArgs(path)); }
        protected void RaiseOnShowCanvasProperties(SelectionEventArgs e) { if (OnShowCanvasProperties != null) OnShowCanvasProperties(this, e); }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (View != null) View.Paint(e.Graphics);
            base.OnPaint(e);
        }

        private ControllerBase Driver { get { return Controller as ControllerBase; } }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            if (Driver != null) Driver.OnMouseDown(e);
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (Driver != null) Driver.OnMouseMove(e);
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (Driver != null) Driver.OnMouseUp(e);
            base.OnMouseUp(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (Driver != null) Driver.OnKeyDown(e);
            base.OnKeyDown(e);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            if (Driver != null) Driver.OnDragOver(e);
            base.OnDragOver(e);
        }
    }
}
