using System;
using System.Runtime.InteropServices;

namespace MatrixReportEditor
{
    /// <summary>
    /// The API event chosen in the event list.
    /// </summary>
    [ComVisible(false)]
    public class EventNodeClickArgs : EventArgs
    {
        public EventNodeClickArgs(Event evt)
        {
            this.Event = evt;
        }

        public Event Event { get; set; }
    }
}
