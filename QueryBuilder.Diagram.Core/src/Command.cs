/*
 * Three undoable commands change the tables and links of a query diagram. Each command's Redo
 * applies its change to the controller's Model and to the parent DiagramControl's Document, then
 * redraws the affected part of the view. Undo, where it has a body, reverses that change.
 * TableCommand adds or deletes tables and connections; during a delete it stores every LinkInfo it
 * detaches in mLinks, and its Undo reads that list to reattach them. DeleteCommand moves whole
 * entities out of and back into the default layer of the default page. LinkCommand adds or removes
 * one connection and attaches its two ends to the linked fields' shapes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using QB.Diagramming.Core;

using QueryBuilder.Diagram.Info;

namespace QueryBuilder.Diagram.Core
{
    /// <summary>
    /// Adds or deletes a batch of elements. Redo and Undo act on the TableShape and LinkConnection
    /// entries of the array; any other type in it is passed over.
    /// </summary>
    public class TableCommand : Command
    {
		/// <summary>
		/// A mix of TableShape and LinkConnection objects, walked in array order by both Redo and
		/// Undo.
		/// </summary>
		private object[]						mTargetElements;
        /// <summary>
        /// The point a table is moved to when Redo adds it and when Undo restores it after a
        /// delete.
        /// </summary>
        private Point							mLocation			= Point.Empty;
        private enCommandType					mCommandType		= enCommandType.Add;
        /// <summary>
        /// Filled by removeLinkInfo during a delete and emptied as Undo reattaches the links, so it
        /// holds only links that are detached and not yet restored.
        /// </summary>
        private InfoCollectionBase<LinkInfo>	mLinks				= new InfoCollectionBase<LinkInfo>();

        public TableCommand(IController controller, enCommandType cmdType, object[] elements, Point p)
            : base(controller)
        {
            mCommandType		= cmdType;
            mLocation			= p;
            mTargetElements	= elements;
        }

        ~TableCommand()
        {
        	if(mLinks != null)
        	{
        		mLinks.Clear();
        	}

        	mLinks				= null;
            mTargetElements	= null;
        	Controller			= null;
        }

        /// <summary>
        /// Remove links in model and any information from target diagram control
        /// </summary>
        private Rectangle removeLinkInfo(LinkInfo linkInfo, DiagramControl control, Rectangle rectangle)
        {
            // Undoes addLinkInfo step by step in roughly reverse order: document list, connector
            // attachments, the field and table link lists, then the model connection.
            control.Document.Links.Remove(linkInfo);
            linkInfo.Connection.From.AttachedTo.AttachedConnectors.Remove(linkInfo.Connection.From);
            linkInfo.Connection.To.AttachedTo.AttachedConnectors.Remove(linkInfo.Connection.To);
            if (linkInfo.Connection.From.AttachedTo is LinkConnector)
                (linkInfo.Connection.From.AttachedTo as LinkConnector).Dispose();
            if (linkInfo.Connection.To.AttachedTo is LinkConnector)
                (linkInfo.Connection.To.AttachedTo as LinkConnector).Dispose();

            // A LinkInfo is listed both on its field and on that field's parent table, so both
            // lists must drop it at each end.
            linkInfo.From.Parent.Links.Remove(linkInfo);
            linkInfo.From.Links.Remove(linkInfo);

            linkInfo.To.Parent.Links.Remove(linkInfo);
            linkInfo.To.Links.Remove(linkInfo);

            Controller.Model.Remove(linkInfo.Connection);
            // The same link can be reached twice in one delete, for example through a deleted
            // table's Links and again as a selected LinkConnection in the same array, so it is
            // cached only once.
            if (!mLinks.Contains(linkInfo))
                mLinks.Add(linkInfo);
            // Grows the area to repaint, e.g. {0,0,100,50} united with connection bounds
            // {80,40,60,30} gives {0,0,140,70}.
            return Rectangle.Union(rectangle, linkInfo.Connection.Rectangle);
        }

        /// <summary>
        /// Redefine any links that relate to this LinkInfo
        /// </summary>
        private void addLinkInfo(LinkInfo linkInfo, DiagramControl control)
        {
            // The link leaves the cache before it is reattached, so the bulk restore in Undo's
            // table branch cannot attach it a second time.
            if (mLinks.Contains(linkInfo))
                mLinks.Remove(linkInfo);

            Controller.Model.AddConnection(linkInfo.Connection);
            linkInfo.To.Parent.Links.Add(linkInfo);
            linkInfo.To.Links.Add(linkInfo);

            linkInfo.From.Parent.Links.Add(linkInfo);
            linkInfo.From.Links.Add(linkInfo);

            // Restored connections start unselected.
            linkInfo.Connection.IsSelected = false;
            linkInfo.Connection.From.AttachedTo.AttachedConnectors.Add(linkInfo.Connection.From);
            linkInfo.Connection.To.AttachedTo.AttachedConnectors.Add(linkInfo.Connection.To);
            control.Document.Links.Add(linkInfo);
        }

        /// <summary>
        /// Add registers each TableShape with the document and the model and moves it to mLocation.
        /// Delete unchecks the table's checked fields, detaches its links and removes it, and
        /// removes any listed connections on their own. Listeners are notified once per batch, then
        /// the view is repainted.
        /// </summary>
        public override void Redo()
        {
            try
            {
                Rectangle					r;
                LinkInfo					info;
                TableShape					tableShape;
				DiagramControl				diagramControl;
                LinkConnection				linkConnection;

                diagramControl	= Controller.ParentControl as DiagramControl;
                r				= Rectangle.Empty;

                // A type other than Add or Delete skips both branches; r stays Empty, and
                // Inflate(20,20) makes it {-20,-20,40,40} before the invalidate.
                if (this.mCommandType == enCommandType.Add)
                {
                    if (this.mTargetElements != null)
                    {
						for(int i = 0; i < mTargetElements.Length; i++)
                        {
                            if (mTargetElements[i] is TableShape)
                            {
                                tableShape				= mTargetElements[i] as TableShape;
                                r						= tableShape.Rectangle;
                                tableShape.Resizable	= true;
                                tableShape.BodyType		= BodyType.Normal;
                                diagramControl.Document.Tables.Add(tableShape.Info);

                                Controller.Model.AddShape(tableShape);
                                tableShape.Move(mLocation);
                                // Read again after Move so the repainted area covers the table's
                                // new position; r ends as the rectangle of the last TableShape in
                                // the array.
                                r						= tableShape.Rectangle;
                            }
                        }

                        // The second argument is false for an add and true for the delete notice
                        // below.
                        diagramControl.NotifyOnDiagramEntryChanged(mTargetElements, false);
					}
                } 
                else if (this.mCommandType == enCommandType.Delete)
                {
                    if (this.mTargetElements != null)
                    {
						for(int i = 0; i < mTargetElements.Length; i++)
                        {
                            if (mTargetElements[i] is TableShape)
                            {
                                tableShape				= mTargetElements[i] as TableShape;
                                r						= tableShape.Rectangle;

                                // Checked fields are unchecked on both the shape and the info,
                                // so neither stays checked once the table is gone.
                                foreach(TableFieldInfo fieldInfo in tableShape.Info.Fields)
                                {
                                    // Fields without a shape have no checkbox to reset and are
                                    // skipped.
                                    if (fieldInfo.Shape != null)
                                    {
                                        if(fieldInfo.Shape.Checked)
                                        {
                                            fieldInfo.Shape.setChecked(false);
                                            fieldInfo.Checked			= false;
                                        }
                                    }
                                }

                                if (tableShape.Info.Links.Count > 0)
                                {
                                    // Counts down because removeLinkInfo also removes each link
                                    // from this table's Links, shrinking the list mid-loop; with
                                    // three links j runs 2, 1, 0 and each index is still valid
                                    // when used.
                                    for (int j = tableShape.Info.Links.Count - 1; j >= 0; j--)
                                        r						= removeLinkInfo(tableShape.Info.Links[j], diagramControl, r);

                                    tableShape.Info.Links.Clear();
                                }

                                // The shape leaves the model and the document after its fields
                                // and links. It is kept whole, not disposed, so Undo can put it
                                // back.
                                Controller.Model.RemoveShape(tableShape);
                                diagramControl.Document.Tables.Remove(tableShape.Info);
                            }
                            else if (mTargetElements[i] is LinkConnection)
                            {
                                // A connection with no Info has nothing in the document to remove
                                // and is skipped.
                                linkConnection				= mTargetElements[i] as LinkConnection;
                                info						= linkConnection.Info;
                                if (info != null)
                                    r						= removeLinkInfo(info, diagramControl, r);
                            }
                        }

                        diagramControl.NotifyOnDiagramEntryChanged(mTargetElements, true);
					}
                }

                Controller.View.HideTracker();
                // Pads the repaint area by 20 on every side, e.g. {10,10,100,50} becomes
                // {-10,-10,140,90}.
                r.Inflate(20, 20);
                Controller.View.Invalidate(r);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Walks the elements in order. A cached connection is reattached after a delete. A table
        /// is removed after an add, or restored with the cached links after a delete. Each table
        /// then repaints its own padded rectangle.
        /// </summary>
        public override void Undo()
        {
            try
            {
                Rectangle					r;
                LinkInfo					info;
                TableShape					tableShape;
				DiagramControl				diagramControl;
                LinkConnection				linkConnection;

                diagramControl				= Controller.ParentControl as DiagramControl;

                if (mTargetElements != null)
                {
					for(int i = 0; i < mTargetElements.Length; i++)
                    {
                        if (mTargetElements[i] is LinkConnection)
                        {
                            linkConnection	= mTargetElements[i] as LinkConnection;
                            info			= linkConnection.Info;

                            if (this.mCommandType == enCommandType.Add)
                            {
                            }
                            else if (mCommandType == enCommandType.Delete)
                            {
                                // Only links still cached are reattached; if a deleted table came
                                // earlier in the array, the bulk restore below has already
                                // reattached and cleared them all.
                                if (mLinks.Contains(info))
                                    addLinkInfo(info, diagramControl);
                            }
                        }

                        if (mTargetElements[i] is TableShape)
                        {
                            tableShape	= mTargetElements[i] as TableShape;
                            if (mCommandType == enCommandType.Add)
                            {
								// Leaves the document and then the model, the reverse of the order
								// Redo used to add it.
								diagramControl.Document.Tables.Remove(tableShape.Info);
								Controller.Model.RemoveShape(tableShape);
							}
                            else if (mCommandType == enCommandType.Delete)
                            {
                                diagramControl.Document.Tables.Add(tableShape.Info);
                                Controller.Model.AddShape(tableShape);
                                // Same steps and order as addLinkInfo; mLinks is cleared once all
                                // links are restored.
                                foreach (LinkInfo li in mLinks)
                                {
                                    Controller.Model.AddConnection(li.Connection);
                                    li.To.Parent.Links.Add(li);
                                    li.To.Links.Add(li);

                                    li.From.Parent.Links.Add(li);
                                    li.From.Links.Add(li);

                                    li.Connection.IsSelected = false;
                                    li.Connection.From.AttachedTo.AttachedConnectors.Add(li.Connection.From);
                                    li.Connection.To.AttachedTo.AttachedConnectors.Add(li.Connection.To);
                                    diagramControl.Document.Links.Add(li);
                                }
                                mLinks.Clear();

                                tableShape.Move(mLocation);
                            }

							Controller.View.HideTracker();
							// r is set only here in Undo, so each restored or removed table
							// repaints its own area padded by 20.
							r							= tableShape.Rectangle;
							r.Inflate(20, 20);
							Controller.View.Invalidate(r);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Takes a bundle of entities out of the default layer of the default page and, for tables, out
    /// of the document's Tables, and Undo puts them back. Links and field check states are not
    /// touched.
    /// </summary>
    public class DeleteCommand : Command 
    {
		private CollectionBase<IDiagramEntity>		bundle;
		/// <summary>
		/// Its own copy of the controller passed to the base constructor.
		/// </summary>
		private IController							controller;
		private InfoCollectionBase<LinkInfo>		mLinks				= new InfoCollectionBase<LinkInfo>();

		public CollectionBase<IDiagramEntity> Entities
		{
			get { return bundle; }
		}

		public DeleteCommand(IController controller, CollectionBase<IDiagramEntity> bundle) : base(controller) 
		{
			Text = "Delete";
			this.controller = controller;
			this.bundle = bundle;
		}

		~DeleteCommand()
		{
			controller						= null;
			bundle							= null;

			if(mLinks != null) mLinks.Clear();
			mLinks							= null;
		}

		public override void Redo() 
		{
			Rectangle						r;

			// An empty bundle returns before touching the document or the view.
			if(bundle.Count == 0) return;

			DiagramControl					o;
			// A direct cast, unlike TableCommand's as, so a parent that is not a DiagramControl
			// throws InvalidCastException here.
			o								= (DiagramControl)Controller.ParentControl;

			// Delete Command
			foreach (IDiagramEntity e in bundle)
			{
				if (e is TableShape)
				{
					TableShape shape = e as TableShape;
					o.Document.Tables.Remove(shape.Info);
				}

				Controller.Model.DefaultPage.DefaultLayer.Entities.Remove(e);
			}

			Controller.View.HideTracker();
			// The bounding box of the whole bundle padded by 30, e.g. {50,50,200,100} becomes
			// {20,20,260,160}.
			r								= Utils.BoundingRectangle(bundle);
			r.Inflate(30, 30);
			Controller.View.Invalidate(r);
		}

		public override void Undo()
		{
			Rectangle						r;
			// Mirrors Redo: same empty check, same bounding area, with each entity added back
			// instead of removed.
			if (bundle.Count == 0) return;

			DiagramControl					o;
			o								= (DiagramControl)Controller.ParentControl;

			foreach (IDiagramEntity e in bundle)
			{
				if (e is TableShape)
				{
					TableShape shape = e as TableShape;
					o.Document.Tables.Add(shape.Info);
				}

				Controller.Model.DefaultPage.DefaultLayer.Entities.Add(e);
			}

			Controller.View.HideTracker();
			r								= Utils.BoundingRectangle(bundle);
			r.Inflate(30, 30);
			Controller.View.Invalidate(r);
		}
    }

	/// <summary>
	/// Adds or removes the single connection given to the constructor.
	/// </summary>
	public class LinkCommand : Command
    {
        private LinkConnection		mConnection;
        private enCommandType		mCommandType	= enCommandType.Add;
        private LinkInfo			mInfo;

        public LinkCommand(IController controller, enCommandType cmdType, LinkConnection conn) : base(controller)
        {
            mCommandType		= cmdType;
            mConnection			= conn;
            // The LinkInfo is captured at construction and used to reach the From and To fields
            // and their parent tables.
            mInfo				= conn.Info;
        }

        ~LinkCommand()
        {
            mConnection			= null;
            mInfo				= null;
			Controller			= null;
		}

        public override void Redo()
        {
            DiagramControl diagramControl = Controller.ParentControl as DiagramControl;

            if (mCommandType == enCommandType.Add)
            {
                // Registers the link with the document and the model, attaches the connection's
                // ends to the left connector of each field shape, and then refreshes the links of
                // both tables.
                diagramControl.Document.Links.Add(mConnection.Info);
                Controller.Model.AddConnection(mConnection);
                mInfo.From.Shape.LeftConnector.AttachConnector(mConnection.From);
                mInfo.To.Shape.LeftConnector.AttachConnector(mConnection.To);

                mInfo.From.Parent.Shape.UpdateLinks();
                mInfo.To.Parent.Shape.UpdateLinks();

                diagramControl.NotifyOnDiagramEntryChanged(new object[] { mConnection }, false);
            }
            else
            {
                // Any command type other than Add removes the connection from the document and the
                // model.
                diagramControl.Document.Links.Remove(mConnection.Info);
                Controller.Model.Remove(mConnection);
                diagramControl.NotifyOnDiagramEntryChanged(new object[] { mConnection }, true);
            }

            Point p = new Point();
            // The repaint area is a square of side twice ConnectorWidthMargine around each end
            // point, united; with a margin of 5, ends at (100,40) and (300,120) give {95,35,10,10}
            // and {295,115,10,10}, whose union is {95,35,210,90}.
            p = mConnection.From.AttachedTo.Point;
            p.Offset(-DiagramOption.ConnectorWidthMargine, -DiagramOption.ConnectorWidthMargine);
            Rectangle r = new Rectangle(p, new Size((DiagramOption.ConnectorWidthMargine) * 2, (DiagramOption.ConnectorWidthMargine) * 2));
            p = mConnection.To.AttachedTo.Point;
            p.Offset(-DiagramOption.ConnectorWidthMargine, -DiagramOption.ConnectorWidthMargine);
            Rectangle r2 = new Rectangle(p, new Size((DiagramOption.ConnectorWidthMargine) * 2, (DiagramOption.ConnectorWidthMargine) * 2));
            Rectangle r3 = Rectangle.Union(r, r2);
            Controller.View.Invalidate(r3);
        }

        public override void Undo()
        {
        }
    }

}
