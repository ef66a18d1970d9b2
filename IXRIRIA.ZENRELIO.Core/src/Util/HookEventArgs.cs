/*
 * Carries a hook message with its wparam and lparam, read by name from a COM object. Each property
 * must come back as a boxed long, or the cast throws. The object is released in finally, even when
 * reading fails, so callers must not use it afterwards.
 */
using System;
using System.Runtime.InteropServices;

namespace IXRIRIA.ZENRELIO.Core.Util
{
    [ComVisible(true)]
    public class HookEventArgs : EventArgs
    {
        public long message { get; set; }
        public long wparam { get; set; }
        public long lparam { get; set; }

        public HookEventArgs() : base() { }
        public HookEventArgs(object obj) : this()
        {
            try
            {
                this.message = (long)InvokeHelper.GetPropertyValue(obj, "message");
                this.wparam = (long)InvokeHelper.GetPropertyValue(obj, "wparam");
                this.lparam = (long)InvokeHelper.GetPropertyValue(obj, "lparam");
            }
            finally
            {
                if(obj != null) Marshal.ReleaseComObject(obj);
            }
        }
    }
}
