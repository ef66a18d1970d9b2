/*
 * Implements the undoable commands that add and delete tables and links in a query diagram, and
 * the controller that registers the diagram's tools. Each command finds its DiagramControl through
 * Controller.ParentControl. It then keeps two structures in step: the drawing model (shapes and
 * connections) and the control's Document info (Tables, Links, and the Links lists held by each
 * table and field). TableCommand records the links it removes in mLinks so that Undo can attach
 * them again. DeleteCommand works directly on the default layer's entities, and LinkCommand adds
 * or removes a single connection. After each change the command redraws only an inflated rectangle
 * around what it touched.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using QueryBuilder.Diagram.Info;
using System.Linq;
using QB.Diagramming.Core;

namespace QueryBuilder.Diagram.Core
{
    public class TableFieldInfoCollection : InfoCollectionBase<TableFieldInfo>
    {        
        /// <summary>
        /// Private, so no code outside this class can create an instance.
        /// </summary>
        private TableFieldInfoCollection()
        {   
        }       
    }

    #region Commands
    /// <summary>
    /// Adds or deletes tables and links in the diagram.
    /// </summary>
    public class TableCommand : QB.Diagramming.Core.Command
    {
        /// <summary>
        /// The objects the command acts on. Only TableShape and LinkConnection entries are handled;
        /// any other entry is skipped.
        /// </summary>
        private Object[] mTargetElements = null;
        /// <summary>
        /// The point tables are moved to when added, and again when a deleted table is restored by
        /// Undo.
        /// </summary>
        private Point mLocation;
        private enCommandType mCommandType;
        /// <summary>
        /// Links detached by a delete Redo and waiting to be restored. removeLinkInfo adds to it
        /// and addLinkInfo takes from it.
        /// </summary>
        private InfoCollectionBase<LinkInfo> mLinks = new InfoCollectionBase<LinkInfo>();
        #region [Construction]
        public TableCommand(QB.Diagramming.Core.IController controller, enCommandType cmdType, Object[] elements, Point p) : base(controller)
        {
            mCommandType = cmdType;
            mLocation = p;
            mTargetElements = elements;
        }

        /// <summary>
        /// Drops references to the links, targets and controller when the command is finalized.
        /// </summary>
        ~TableCommand()
        {
            if (mLinks != null)
                mLinks.Clear();
            mLinks = null;
            mTargetElements = null;
            this.Controller = null;
        }
        #endregion

        #region [Helper]
        /// <summary>
        /// Detaches one link from every place it is registered: the document, the connectors it is
        /// attached to, the Links lists of both fields and both parent tables, and the model. Any
        /// LinkConnector at either end is disposed. The link is recorded once in mLinks for Undo.
        /// The return value is the passed rectangle grown to cover the connection, so callers can
        /// build up one redraw area across several links.
        /// </summary>
        private Rectangle removeLinkInfo(LinkInfo linkInfo, DiagramControl control, Rectangle rectangle)
        {
            control.Document.Links.Remove(linkInfo);

            linkInfo.Connection.From.AttachedTo.AttachedConnectors.Remove(linkInfo.Connection.From);
            linkInfo.Connection.To.AttachedTo.AttachedConnectors.Remove(linkInfo.Connection.To);

            if (linkInfo.Connection.From.AttachedTo is LinkConnector)
                ((LinkConnector)linkInfo.Connection.From.AttachedTo).Dispose();

            if (linkInfo.Connection.To.AttachedTo is LinkConnector)
                ((LinkConnector)linkInfo.Connection.To.AttachedTo).Dispose();

            linkInfo.From.Parent.Links.Remove(linkInfo);
            linkInfo.From.Links.Remove(linkInfo);

            linkInfo.To.Parent.Links.Remove(linkInfo);
            linkInfo.To.Links.Remove(linkInfo);

            this.Controller.Model.Remove(linkInfo.Connection);

            // A link can be reached through both of its tables, so this check keeps it in mLinks
            // only once.
            if (!mLinks.Contains(linkInfo))
                mLinks.Add(linkInfo);

            // Rectangle.Union takes the smallest box covering both rectangles. If rectangle is
            // still Empty at (0,0), a connection at (100,50,40,20) gives (0,0,140,70).
            return Rectangle.Union(rectangle, linkInfo.Connection.Rectangle);
        }

        /// <summary>
        /// Reverses removeLinkInfo. Removing the link from mLinks first is what lets the while loop
        /// in Undo end, since each call shrinks the list by one.
        /// </summary>
        private void addLinkInfo(LinkInfo linkInfo, DiagramControl control)
        {
            if (mLinks.Contains(linkInfo))
                mLinks.Remove(linkInfo);


            this.Controller.Model.AddConnection(linkInfo.Connection);

            linkInfo.To.Parent.Links.Add(linkInfo);
            linkInfo.To.Links.Add(linkInfo);

            linkInfo.From.Parent.Links.Add(linkInfo);
            linkInfo.From.Links.Add(linkInfo);

            // The restored connection is shown unselected, whatever its state was when it was
            // deleted.
            linkInfo.Connection.IsSelected = false;
            linkInfo.Connection.From.AttachedTo.AttachedConnectors.Add(linkInfo.Connection.From);
            linkInfo.Connection.To.AttachedTo.AttachedConnectors.Add(linkInfo.Connection.To);

            control.Document.Links.Add(linkInfo);
        }
        #endregion

        #region [Command Implementation]
        /// <summary>
        /// For enAdd, each TableShape is registered in the document and the model, then moved to
        /// mLocation. For enDelete, each table's checked fields are cleared, its links are detached
        /// and its shape is removed; a LinkConnection target loses only its own link. Listeners are
        /// then told what changed, with the flag false for an add and true for a delete. Any
        /// exception ends the method without further steps.
        /// </summary>
        public override void Redo()
        {
            try
            {
                // Get control that owns controller
                DiagramControl control = this.Controller.ParentControl as DiagramControl;
                Rectangle rect = Rectangle.Empty;

                if (this.mCommandType == enCommandType.enAdd)
                {
                    if (mTargetElements != null)
                    {
                        for (int i = 0; i < mTargetElements.Length; i++)
                        {
                            if (mTargetElements[i] is TableShape)
                            {
                                TableShape table = mTargetElements[i] as TableShape;

                                // rect is set again after Move, so only the last table's moved
                                // rectangle is redrawn. All added tables go to the same mLocation.
                                rect = table.Rectangle;
                                table.Resizable = true;
                                table.BodyType = BodyType.SingleTable;
                                control.Document.Tables.Add(table.Info);
                                this.Controller.Model.AddShape(table);

                                table.Move(mLocation);

                                rect = table.Rectangle;
                            }
                        }

                        control.NotifyOnDiagramEntryChanged(mTargetElements, false);
                    }
                }
                else if (this.mCommandType == enCommandType.enDelete)
                {
                    if (mTargetElements != null)
                    {
                        for (int i = 0; i < mTargetElements.Length; i++)
                        {
                            if (mTargetElements[i] is TableShape)
                            {
                                TableShape table = mTargetElements[i] as TableShape;
                                rect = table.Rectangle;

                                control.Document.Tables.Remove(table.Info);
                                foreach (TableFieldInfo info in table.Info.Fields)
                                { 
                                    // Both the field shape and its info are unchecked, so the
                                    // removed table leaves no selected columns behind.
                                    if (info.Shape.Checked)
                                    {
                                        info.Shape.setChecked(false);
                                        info.Checked = false;
                                    }
                                }

                                if (table.Info.Links.Count > 0)
                                {
                                    // The loop runs backwards because removeLinkInfo removes the
                                    // link from this same list through From.Parent and To.Parent.
                                    // With Count 3, it visits j = 2, 1, 0, and each index is still
                                    // valid when it is reached.
                                    for (int j = table.Info.Links.Count - 1; j >= 0; j--)
                                        rect = removeLinkInfo(table.Info.Links[j], control, rect);

                                    // Clears anything still in the list once the loop is done.
                                    table.Info.Links.Clear();
                                }

                                this.Controller.Model.RemoveShape(table);
                            }
                            else if (mTargetElements[i] is LinkConnection)
                            {
                                LinkConnection conn = mTargetElements[i] as LinkConnection;
                                LinkInfo linkInfo = conn.Info;
                                
                                // A connection whose Info is null is skipped and leaves rect
                                // unchanged.
                                if (linkInfo != null)
                                    rect = removeLinkInfo(linkInfo, control, rect);
                            }
                        }
                        control.NotifyOnDiagramEntryChanged(mTargetElements, true);
                    }
                }

                this.Controller.View.HideTracker();
                // Widens the redraw area by 20 on each side. For example, (10,10,100,50) becomes
                // (-10,-10,140,90).
                rect.Inflate(20, 20);
                this.Controller.View.Invalidate(rect);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Works through the targets in order. A deleted LinkConnection is attached again only if
        /// Redo recorded it. A table is removed again for enAdd, or put back with all pending links
        /// and moved to mLocation for enDelete. Each table's area, widened by 20, is redrawn on its
        /// own.
        /// </summary>
        public override void Undo()
        {            
            try
            {
                // Get control that owns controller
                DiagramControl control = this.Controller.ParentControl as DiagramControl;
                if (mTargetElements != null)
                {
                    for (int i = 0; i < mTargetElements.Length; i++)
                    {
                        //Update links
                        if (mTargetElements[i] is LinkConnection)
                        {
                            LinkConnection connection = mTargetElements[i] as LinkConnection;
                            LinkInfo linkInfo = connection.Info;

                            // Once a link has been restored it is no longer in mLinks, so this
                            // check stops it from being attached twice. That can happen when an
                            // earlier table in the loop has already restored it.
                            if (mCommandType == enCommandType.enDelete && mLinks.Contains(linkInfo))
                            {
                                addLinkInfo(linkInfo, control);
                            }
                        }

                        //Update tables
                        if (mTargetElements[i] is TableShape)
                        {
                            TableShape table = mTargetElements[i] as TableShape;

                            if (mCommandType == enCommandType.enAdd)
                            {
                                control.Document.Tables.Remove(table.Info);
                                this.Controller.Model.RemoveShape(table);
                            }
                            else if (mCommandType == enCommandType.enDelete)
                            {
                                control.Document.Tables.Add(table.Info);
                                this.Controller.Model.AddShape(table);

                                 // This puts back every link that Redo recorded and that has not
                                 // been restored yet; addLinkInfo takes each one out of mLinks.
                                 while (mLinks.Count > 0)
                                 {
                                     addLinkInfo(mLinks[0], control);
                                 }

                                // The restored table goes to the point given to the constructor,
                                // not to the position it had when it was deleted.
                                table.Move(mLocation);
                            }

                            this.Controller.View.HideTracker();

                            Rectangle rect = table.Rectangle;
                            rect.Inflate(20, 20);
                            this.Controller.View.Invalidate(rect);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }

    /// <summary>
    /// Represents a <b>Delete</b> command in the diagram.
    /// </summary>
    public class DeleteCommand : QB.Diagramming.Core.Command
    {
        /// <summary>
        /// The entities removed by Redo and put back by Undo.
        /// </summary>
        private QB.Diagramming.Core.CollectionBase<IDiagramEntity> bundle = null;
        private QB.Diagramming.Core.IController controller = null;

        private InfoCollectionBase<LinkInfo> mLinks;
        /// <summary>
        /// Returns collection entities are deleted by means of this command.
        /// </summary>
        public QB.Diagramming.Core.CollectionBase<IDiagramEntity> Entities
        {
            get { return bundle; }
        }

        public DeleteCommand(QB.Diagramming.Core.IController controller, QB.Diagramming.Core.CollectionBase<IDiagramEntity> bundle)
            : base(controller)
        {
            this.Text = "Delete";
            this.controller = controller;
            this.bundle = bundle;

            mLinks = new InfoCollectionBase<LinkInfo>();
        }

        ~DeleteCommand()
        {
            controller = null;
            bundle = null;
            if (mLinks != null)
                mLinks.Clear();
            mLinks = null;
        }

        /// <summary>
        /// Called to redo a command
        /// </summary>
        public override void Redo()
        {
            // With an empty bundle, nothing is changed and nothing is redrawn.
            if (bundle.Count == 0)
                return;

            // This is a direct cast, so a parent that is not a DiagramControl throws
            // InvalidCastException here.
            DiagramControl ctrl = (DiagramControl)(this.Controller.ParentControl);

            // Remove the selected entities from the drawing space (layer)
            foreach (IDiagramEntity entity in bundle)
            {
                TableShape shape = entity as TableShape;
                if (shape != null)
                {
                    ctrl.Document.Tables.Remove(shape.Info);
                }
                // Entities are removed only from the default layer of the default page.
                this.Controller.Model.DefaultPage.DefaultLayer.Entities.Remove(entity);
            }

            this.Controller.View.HideTracker();
            // The redraw area covers every entity in the bundle, widened by 30 on each side.
            Rectangle rc = Utils.BoundingRectangle(bundle);
            rc.Inflate(30, 30);
            this.Controller.View.Invalidate(rc);
        }

        /// <summary>
        /// Called to reverse a command
        /// </summary>
        public override void Undo()
        {
            // Mirrors Redo: an empty bundle leaves the diagram as it is.
            if (bundle.Count == 0)
                return;

            DiagramControl ctrl = (DiagramControl)(this.Controller.ParentControl);

            // Add the selected entities back into the drawing space (layer)
            foreach (IDiagramEntity entity in bundle)
            {
                // Only table shapes carry document info. Other entities are put back into the
                // layer alone.
                TableShape shape = entity as TableShape;
                if (shape != null)
                    ctrl.Document.Tables.Add(shape.Info);
                this.Controller.Model.DefaultPage.DefaultLayer.Entities.Add(entity);
            }

            // Request the control redraw
            this.Controller.View.HideTracker();
            Rectangle rc = Utils.BoundingRectangle(bundle);
            rc.Inflate(30, 30);
            this.Controller.View.Invalidate(rc);
        }
    }

    /// <summary>
    /// Adds or removes one link between two table fields.
    /// </summary>
    public class LinkCommand : QB.Diagramming.Core.Command
    {
        private LinkConnection mConnection;
        private enCommandType mCommandType;
        private LinkInfo mInfo = null;

        public LinkCommand(QB.Diagramming.Core.IController controller, enCommandType cmdType, LinkConnection conn)
            : base(controller)
        {
            mCommandType = cmdType;
            mConnection = conn;
            // The link info is taken when the command is built, and Redo uses it for the endpoint
            // shapes.
            mInfo = conn.Info;
        }

        ~LinkCommand()
        {
            mConnection = null;
            mInfo = null;
            this.Controller = null;
        }

        /// <summary>
        /// Called to redo a command
        /// </summary>
        public override void Redo()
        {
            // Get control that owns controller
            DiagramControl control = this.Controller.ParentControl as DiagramControl;

            if (mCommandType == enCommandType.enAdd)
            {
                // The link is registered in the document and the model before its ends are
                // attached to the fields' connectors.
                control.Document.Links.Add(mConnection.Info);
                this.Controller.Model.AddConnection(mConnection);

                // Both ends of the link are attached to the LeftConnector of their field shapes.
                mInfo.From.Shape.LeftConnector.AttachConnector(mConnection.From);
                mInfo.To.Shape.LeftConnector.AttachConnector(mConnection.To);

                // Both parent tables update their links after the ends are attached.
                mInfo.From.Parent.Shape.UpdateLinks();
                mInfo.To.Parent.Shape.UpdateLinks();
                control.NotifyOnDiagramEntryChanged(new object[] { mConnection }, false);
            }
            else
            {
                control.Document.Links.Remove(mConnection.Info);
                this.Controller.Model.Remove(mConnection);
                control.NotifyOnDiagramEntryChanged(new object[] { mConnection }, true);
            }

            // The redraw area is two squares, each 2 × ConnectorWidthMargine wide, centred on the
            // attached endpoints. With a margin of 5, endpoints at (100,40) and (200,80) give
            // (95,35,10,10) and (195,75,10,10), which combine to (95,35,110,50).
            Point ptFrom = mConnection.From.AttachedTo.Point;
            ptFrom.Offset(-DiagramOption.ConnectorWidthMargine, -DiagramOption.ConnectorWidthMargine);
            Rectangle rectFrom = new Rectangle(ptFrom, new Size(DiagramOption.ConnectorWidthMargine * 2, DiagramOption.ConnectorWidthMargine * 2));

            Point ptTo = mConnection.To.AttachedTo.Point;
            ptTo.Offset(-DiagramOption.ConnectorWidthMargine, -DiagramOption.ConnectorWidthMargine);
            Rectangle rectTo = new Rectangle(ptTo, new Size(DiagramOption.ConnectorWidthMargine * 2, DiagramOption.ConnectorWidthMargine * 2));

            Rectangle rectangle = Rectangle.Union(rectFrom, rectTo);
            this.Controller.View.Invalidate(rectangle);
        }

        /// <summary>
        /// Called to reverse a command
        /// </summary>
        public override void Undo()
        {
            return;
        }
    }
    #endregion

    /// <summary>
    /// The diagram's controller. It registers the interaction tools and the keyboard listener when
    /// it is built.
    /// </summary>
    internal class Controller : QB.Diagramming.Core.ControllerBase
    {
        /// <summary>
        /// Constructor.  Add user tools to tools list
        /// </summary>
        /// <param name="surface">Diagram control that owns this controller</param>
        public Controller(QB.Diagramming.Core.IDiagramControl surface)
            : base(surface)
        {
            #region Add tools to the list
            // Tools are registered in this order: tooltip, drag-drop, then delete.
            this.AddTool(new TooltipTool("Tooltip Tool"));
            this.AddTool(new DiagramDragDropTool("Diagram DragDrop Tool"));

            this.AddTool(new DeleteTool("Delete Tool"));

            // The keyboard tool is added as a keyboard listener, not through AddTool.
            KeyboardTool keyboard = new KeyboardTool(this);
            this.keyboardListeners.Add(keyboard);
            #endregion
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        public void Dispose()
        {
            // Empties the listener list and then drops it.
            if (keyboardListeners != null)
                keyboardListeners.Clear();
            keyboardListeners = null;

            if(registeredActivity!=null)
                registeredActivity.Clear();

            if(registeredActivity!=null)
                registeredActivity.Clear();

            // Releases the view and the parent control, so later calls through this controller
            // cannot reach them.
            this.mView = null;
            this.parentControl = null;

            if (registeredActivity != null)
                registeredActivity.Clear();

            // Empties the tool list and then drops it.
            if (registeredTools != null)
                registeredTools.Clear();
            registeredTools = null;
        }

        /// <summary>
        /// The finalizer runs the same cleanup as Dispose.
        /// </summary>
        ~Controller()
        {
            Dispose();
        }
    }
}
