/*
 * An undoable diagram command that inserts or deletes a table shape, or deletes a link connection.
 * Redo applies the command type, and Undo reverses it by reversing the same document-list, model
 * and link-list edits. During a table or link delete, Redo detaches links through removeLinkInfo,
 * which records each one in mLinks. Undo of a table delete replays the links recorded there, so
 * Redo must run before Undo for deletes. Exceptions raised inside Redo or Undo do not propagate
 * out of either method.
 */
using Netron.Diagramming.Core;
using IxriRia.Diagram.Info;
using System.Drawing;
using System;
using MatrixCoreLib;

namespace IxriRia.Diagram.Core
{
    /// <summary>
    /// Undoable command that inserts or deletes a table shape or a link on the diagram
    /// </summary>
    public class TableCommand : Command
    {
        /// <summary>
        /// Either a TableShape or a LinkConnection. Redo and Undo ignore any other type.
        /// </summary>
        private object mShape;
        /// <summary>
        /// Position the table is moved to on an insert Redo and on a delete Undo.
        /// </summary>
        private Point mLocation;
        private enCommandType mCommandType;
        /// <summary>
        /// Links detached by Redo. A delete Undo reattaches them from here.
        /// </summary>
        private InfoCollectionBase<LinkInfo> mLinks;

        /// <summary>
        /// Initializes a new instance of the <see cref="TableCommand"/> class.
        /// </summary>
        /// <param name="controller">The controller.</param>
        public TableCommand(IController controller, enCommandType cmdType, object tblShape, Point p) : base(controller) 
        {
            mLinks = new InfoCollectionBase<LinkInfo>();
            mCommandType = cmdType;
            mLocation = p;
            mShape = tblShape;
        }

        /// <summary>
        /// Empties the recorded links and releases the shape and controller references.
        /// </summary>
        ~TableCommand() 
        {
            if (mLinks != null)
            {
                mLinks.Clear();
            }

            mLinks = null;
            mShape = null;
            this.Controller = null;
        }

        #region Private Methods
        /// <summary>
        /// Detaches a link from every structure that holds it: the document's link list, both
        /// connector attachment lists, any LinkConnector endpoint (which is disposed), the link
        /// lists of both tables and both fields, and the model. It returns the given rectangle
        /// grown to cover the connection, so the caller can repaint one combined area.
        /// </summary>
        private Rectangle removeLinkInfo(LinkInfo linkInfo, DiagramControl control, Rectangle rectangle)
        {
            // Link
            control.Document.Links.Remove(linkInfo);

            // Connection
            linkInfo.Connection.From.AttachedTo.AttachedConnectors.Remove(linkInfo.Connection.From);
            // The To endpoint is detached the same way as the From endpoint above.
            linkInfo.Connection.To.AttachedTo.AttachedConnectors.Remove(linkInfo.Connection.To);

            // Link Connector
            if (linkInfo.Connection.From.AttachedTo is LinkConnector) 
            {
                ((LinkConnector)linkInfo.Connection.From.AttachedTo).Dispose();
            }

            // Link Connector
            if (linkInfo.Connection.To.AttachedTo is LinkConnector)
            {
                ((LinkConnector)linkInfo.Connection.To.AttachedTo).Dispose();
            }
            
            // Table Parent
            linkInfo.From.Parent.Links.Remove(linkInfo);
            // From and To each hold the link twice, once in their Parent table's list and once in
            // their own list, so both lists must be cleared.
            linkInfo.From.Links.Remove(linkInfo);
            linkInfo.To.Parent.Links.Remove(linkInfo);
            linkInfo.To.Links.Remove(linkInfo);

            // Model
            Controller.Model.Remove(linkInfo.Connection);

            // Recorded only once, even if the link is reached from both of its tables.
            if (!mLinks.Contains(linkInfo))
                mLinks.Add(linkInfo);

            return Rectangle.Union(rectangle, linkInfo.Connection.Rectangle);
        }

        /// <summary>
        /// Reattaches a link in the reverse order of removeLinkInfo: the model first, then the
        /// table and field lists, then the connectors, and the document last. The link is dropped
        /// from mLinks because it is live again.
        /// </summary>
        private void addLinkInfo(LinkInfo linkInfo, DiagramControl control)
        {
            if (mLinks.Contains(linkInfo))
                mLinks.Remove(linkInfo);

            Controller.Model.AddConnection(linkInfo.Connection);
            //Table Parent
            linkInfo.To.Parent.Links.Add(linkInfo);
            linkInfo.To.Links.Add(linkInfo);
            linkInfo.From.Parent.Links.Add(linkInfo);
            linkInfo.From.Links.Add(linkInfo);
            // Connection
            linkInfo.Connection.IsSelected = false;
            // Puts each connection endpoint back into the attachment list of the connector it
            // hangs on.
            linkInfo.Connection.From.AttachedTo.AttachedConnectors.Add(linkInfo.Connection.From);
            linkInfo.Connection.To.AttachedTo.AttachedConnectors.Add(linkInfo.Connection.To);
            // Link
            control.Document.Links.Add(linkInfo);
        }
        #endregion

        /// <summary>
        /// Re-executes the command
        /// </summary>        
        public override void Redo()
        {
            try
            {
                DiagramControl control = Controller.ParentControl as DiagramControl;
                // Accumulates the area to repaint. It stays Empty if mShape matches no branch.
                Rectangle rectangle = Rectangle.Empty;
                if (mCommandType == enCommandType.Insert)
                {
                    if (mShape is TableShape)
                    {
                        TableShape tableShape = mShape as TableShape;
                        rectangle = tableShape.Rectangle;
                        // An inserted table is made resizable and shown with its fields visible.
                        tableShape.Resizable = true;
                        tableShape.BodyType = BodyType.FieldsVisible;
                        // Table Document List
                        control.Document.Tables.Add(tableShape.Info);
                        // Table Field Document List
                        foreach (TableFieldInfo fieldInfo in tableShape.Info.Fields)
                        {
                            // Each field is registered with the document alongside its table.
                            control.Document.TableFieldInfos.Add(fieldInfo);
                        }                        
                        // Shape
                        Controller.Model.AddShape(tableShape);
                        // The shape is added to the model before it is moved to the stored
                        // location.
                        tableShape.Move(mLocation);
                        // Read again after Move so the repaint covers the table's new position
                        // rather than its old one.
                        rectangle = tableShape.Rectangle;
                    }
                }
                else if (mCommandType == enCommandType.Delete)
                {
                    if (mShape is TableShape)
                    {
                        TableShape tableShape = mShape as TableShape;
                        rectangle = tableShape.Rectangle;                        
                        // Table Document List
                        control.Document.Tables.Remove(tableShape.Info);
                        // Table Field Document List
                        foreach (TableFieldInfo fieldInfo in tableShape.Info.Fields)
                        {
                            // A checked field is unchecked on both its shape and its info before
                            // removal. Undo does not restore this checked state.
                            if (fieldInfo.Shape.Checked)
                            {
                                fieldInfo.Shape.setChecked(false);
                                fieldInfo.Checked = false;
                            }
                            control.Document.TableFieldInfos.Remove(fieldInfo);
                        }
                        
                        // Table Link
                        if (tableShape.Info.Links.Count > 0)
                        {
                            // Iterates backwards because removeLinkInfo removes the link from this
                            // same list through From.Parent or To.Parent; going forward would skip
                            // entries as the indices shift.
                            for (int index = tableShape.Info.Links.Count - 1; index >= 0; index--)
                            {
                                rectangle = removeLinkInfo(tableShape.Info.Links[index], control, rectangle);
                            }

                            // Clears anything the per-link removals left behind.
                            tableShape.Info.Links.Clear();
                        }                        
                        // Shape
                        Controller.Model.RemoveShape(tableShape);
                    }
                    else if (mShape is LinkConnection)
                    {
                        LinkConnection linkConnection = mShape as LinkConnection;
                        LinkInfo linkInfo = linkConnection.Info;

                        // A connection without an Info has nothing to detach, and only the repaint
                        // still runs.
                        if (linkInfo != null)
                        {
                            rectangle = removeLinkInfo(linkInfo, control, rectangle);
                        }
                    }
                }
                Controller.View.HideTracker();
                // Pads 20 pixels on every side. For example, (10,10,100,50) becomes
                // (-10,-10,140,90), so borders and selection marks are repainted too.
                rectangle.Inflate(20, 20);
                Controller.View.Invalidate(rectangle);
            }
            catch (Exception e)
            {
                
            }
        }

        /// <summary>
        /// Un-executes the command
        /// </summary>        
        public override void Undo()
        {
            try
            {
                DiagramControl control = Controller.ParentControl as DiagramControl;
                // For a link connection, only a delete is undone. The Insert branch leaves the
                // diagram unchanged.
                if (mShape is LinkConnection)
                {
                    LinkConnection linkConnection = mShape as LinkConnection;
                    LinkInfo linkInfo = linkConnection.Info;

                    if (mCommandType == enCommandType.Insert)
                    {
                    }
                    else if (mCommandType == enCommandType.Delete)
                    {
                        addLinkInfo(linkInfo, control);
                    }
                }
                if (mShape is TableShape)
                {                    
                    TableShape tableShape = mShape as TableShape;
                    // Undoing an insert removes the table, its fields and its shape. Links are not
                    // touched.
                    if (mCommandType == enCommandType.Insert)
                    {
                        // Table Document List
                        control.Document.Tables.Remove(tableShape.Info);
                        // Table Field Document List
                        foreach (TableFieldInfo fieldInfo in tableShape.Info.Fields)
                        {
                            control.Document.TableFieldInfos.Remove(fieldInfo);
                        }
                        // Shape
                        Controller.Model.RemoveShape(tableShape);
                    }
                    else if (mCommandType == enCommandType.Delete)
                    {
                        // Table Document List
                        control.Document.Tables.Add(tableShape.Info);
                        // Table Field Document List
                        foreach (TableFieldInfo fieldInfo in tableShape.Info.Fields)
                        {
                            // Fields are added back to the document in the order the table lists
                            // them.
                            control.Document.TableFieldInfos.Add(fieldInfo);
                        }
                        // Shape
                        Controller.Model.AddShape(tableShape);
                        // Link
                        foreach (LinkInfo linkInfo in mLinks)
                        {
                            // Connection
                            Controller.Model.AddConnection(linkInfo.Connection);
                            // Table Parent
                            linkInfo.To.Parent.Links.Add(linkInfo);
                            // Repeats the steps of addLinkInfo inline, but the entries are not
                            // removed from mLinks.
                            linkInfo.To.Links.Add(linkInfo);
                            linkInfo.From.Parent.Links.Add(linkInfo);
                            linkInfo.From.Links.Add(linkInfo);
                            // Connection
                            linkInfo.Connection.IsSelected = false;
                            linkInfo.Connection.From.AttachedTo.AttachedConnectors.Add(linkInfo.Connection.From);
                            linkInfo.Connection.To.AttachedTo.AttachedConnectors.Add(linkInfo.Connection.To);
                            // Link
                            control.Document.Links.Add(linkInfo);
                        }
                        // The table is moved back to the stored location after its links are
                        // reattached.
                        tableShape.Move(mLocation);
                    }

                    Controller.View.HideTracker();
                    // Only the table's own rectangle is repainted here; reattached links outside
                    // it are not included.
                    Rectangle rectangle = tableShape.Rectangle;
                    rectangle.Inflate(20, 20);
                    Controller.View.Invalidate(rectangle);
                }
            }
            catch (Exception e)
            {

            }
        }
    }
}
