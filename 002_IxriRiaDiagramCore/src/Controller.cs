using Netron.Diagramming.Core;

namespace IxriRia.Diagram.Core
{
	/// <summary>
	/// The Controller is the brain of our application, allowing us
	/// to perform commands and connect the UI and the data stores.
	/// </summary>
	internal class Controller : ControllerBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Controller"/> class.
		/// </summary>
		/// <param name="surface">The surface.</param>
        public Controller(IDiagramControl surface)
            : base(surface)
		{
            // These tools go through AddTool and end up in registeredTools, which Dispose clears
            // and then sets to null.
            AddTool(new TooltipTool("Tooltip Tool"));
            AddTool(new DiagramDragDropTool("Diagram DragDrop Tool"));
            AddTool(new DeleteTool("Delete Tool"));
			// the keyboard is implicit (and not present in the ToolPanel)
			KeyboardTool tool = new KeyboardTool(this);
			// This goes straight into keyboardListeners instead of through AddTool, so Dispose has
			// to clear that list separately.
			keyboardListeners.Add(tool);
		}

        /// <summary>
        /// makes sure nothing is hanging 
        /// </summary>
        public void Dispose()
        {
            // The null checks let Dispose run again, for example from the finalizer, after the
            // lists have already been set to null.
            if( keyboardListeners != null )
                keyboardListeners.Clear();
            keyboardListeners = null;
			if(this.registeredActivity != null)
				this.registeredActivity.Clear();
            if (this.registeredActivity != null)
                this.registeredActivity.Clear();
            mView = null;
            parentControl = null;
			if(this.registeredActivity != null)
				this.registeredActivity.Clear();
            if (this.registeredTools != null)
                this.registeredTools.Clear();
            registeredTools = null;
        }
        /// <summary>
        /// Cleans up
        /// </summary>
        ~Controller()
        {
            Dispose();
        }
    }
}
