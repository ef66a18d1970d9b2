// Stand-in for the WebSockets library: the event arguments of the client.
using System;

namespace WebSockets.Events
{
    public class TextFrameEventArgs : EventArgs
    {
        public string Text { get; private set; }
        public TextFrameEventArgs(string text) { Text = text; }
    }

    public class ConnectionOpenedEventArgs : EventArgs
    {
    }

    public class ConnectionCloseEventArgs : EventArgs
    {
    }
}
