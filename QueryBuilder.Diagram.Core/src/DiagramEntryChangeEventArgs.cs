using System;

namespace QueryBuilder.Diagram.Core
{
    /// <summary>
    /// The shapes or links that were added to the diagram, or removed from it.
    /// </summary>
    public class DiagramEntryChangeEventArgs : EventArgs
    {
        public DiagramEntryChangeEventArgs(object[] entries, bool isRemoved)
        {
            Entries = entries;
            IsRemoved = isRemoved;
        }

        public object[] Entries { get; private set; }

        public bool IsRemoved { get; private set; }
    }
}
