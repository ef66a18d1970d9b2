using System;

namespace IXRIRIA.MATRIX6.DesignerModule.Helper
{
    /// <summary>An event of the Excel module passed on by name with its arguments.</summary>
    public class XLModuleEventArgs : EventArgs
    {
        public string EventName { get; private set; }
        public object EventArgs { get; private set; }

        public XLModuleEventArgs(string eventName, object eventArgs)
        {
            EventName = eventName;
            EventArgs = eventArgs;
        }
    }
}
