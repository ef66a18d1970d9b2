using System;

namespace IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket
{
    /// <summary>
    /// A message pushed to a browser page over the local WebSocket (serialised as JSON): its type, its
    /// text and, for an application event, the event's name and arguments.
    /// </summary>
    public class RFBEventArgs : EventArgs
    {
        public enMessageType MessageType { get; set; }
        public string Message { get; set; }
        public string AppEventName { get; set; }
        public object AppEventArgs { get; set; }

        public RFBEventArgs(enMessageType messageType, string message)
        {
            MessageType = messageType;
            Message = message;
        }
    }
}
