/*
 * Makes deleting a set of diagram entities undoable. Redo removes each entity from the default
 * layer of the controller's model, and for a table shape also removes its info from the document's
 * table list on the parent DiagramControl. Undo adds the same entities and table infos back in the
 * same order. Both steps then hide the tracker and redraw the bundle's bounding area. The bundle
 * is held by reference and exposed through Entities.
 */
using System.Collections.Generic;
using Netron.Diagramming.Core;
using IxriRia.Diagram.Info;

namespace IxriRia.Diagram.Core
{
	public class DeleteCommand: Command
	{
		#region Fields --------------------------------------
		private CollectionBase<IDiagramEntity> bundle; 
		private IController controller;
        private InfoCollectionBase<LinkInfo> mLinks = null;
		#endregion

		public DeleteCommand(IController controller, CollectionBase<IDiagramEntity> bundle) : base(controller)
		{
			this.Text = "Delete";
			this.controller = controller;
			this.bundle = bundle;
            mLinks = new InfoCollectionBase<LinkInfo>();
		}

		~DeleteCommand()
		{
			this.controller = null;
			bundle = null;
            if (mLinks != null) mLinks.Clear();
		    mLinks = null;
		}


		#region Properties ---------------------------
		public CollectionBase<IDiagramEntity> Entities
		{
			get{return bundle;}
		}
		#endregion

		public override void Redo()
		{
			// An empty bundle returns before the ParentControl cast, so nothing is hidden or
			// redrawn.
			if (bundle.Count == 0) return;

		    // The cast throws InvalidCastException if the parent control is not a DiagramControl.
		    DiagramControl diagramControl = (DiagramControl) base.Controller.ParentControl;
            foreach(IDiagramEntity entity in bundle)
            {
                TableShape table = entity as TableShape;
                if (table != null)
                {
                    // The table info leaves the document's table list together with the shape, and
                    // Undo puts it back.
                    diagramControl.Document.Tables.Remove(table.Info);
                }
                base.Controller.Model.DefaultPage.DefaultLayer.Entities.Remove(entity);
            }

			base.Controller.View.HideTracker(); //the trackers are not deleted, so we remove them "manually, a bit clumsy"
			//which region needs to be redrawn
			System.Drawing.Rectangle rep = Utils.BoundingRectangle(bundle);
			// Inflate grows every side by 30, so a 100x50 box at (10,10) becomes 160x110 at
			// (-20,-20). The repaint then also covers pixels just outside the shapes.
			rep.Inflate(30,30);
			base.Controller.View.Invalidate(rep);
		}

		/// <summary>
		/// Undo re-adds shapes to the layer and restores table definitions removed by Redo to
		/// Document.Tables.
		/// </summary>
		public override void Undo()
		{
			if (bundle.Count == 0) return;
			DiagramControl diagramControl = (DiagramControl) base.Controller.ParentControl;
			foreach(IDiagramEntity entity in bundle)
			{
				TableShape table = entity as TableShape;
				if (table != null)
					diagramControl.Document.Tables.Add(table.Info);
				base.Controller.Model.DefaultPage.DefaultLayer.Entities.Add(entity);
			}

			// The tracker is hidden here too, so restored entities do not show a leftover tracker.
			base.Controller.View.HideTracker();

			//which region needs to be redrawn
			System.Drawing.Rectangle rep = Utils.BoundingRectangle(bundle);
			rep.Inflate(30,30);
			base.Controller.View.Invalidate(rep);
		}
	}
}
