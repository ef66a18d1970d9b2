using System;

namespace iCanvasDesigner.Models.API
{
    /// <summary>
    /// The document model changed: all of it (a report loaded or created) or a part of it.
    /// </summary>
    public class UpdatedEventArgs : EventArgs
    {
        public UpdatedEventArgs(bool updatedAll)
        {
            UpdatedAll = updatedAll;
        }

        public bool UpdatedAll { get; private set; }
    }
}
