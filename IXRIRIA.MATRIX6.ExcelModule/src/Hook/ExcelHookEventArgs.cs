/*
 * Copies message, wparam and lparam from a late-bound object into plain int properties, for use as
 * COM-visible event data.
 */
using System;
using System.Runtime.InteropServices;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.ExcelModule.Hook
{
    [ComVisible(true)]
    public class ExcelHookEventArgs : EventArgs
    {
        public int message { get; set; }
        public int wparam { get; set; }
        public int lparam { get; set; }

        public ExcelHookEventArgs()
        {
        }
        public ExcelHookEventArgs(object obj)
            : this()
        {
            try
            {
                message = (int)InvokeHelper.GetPropertyValue(obj, "message");
                wparam = (int)InvokeHelper.GetPropertyValue(obj, "wparam");
                lparam = (int)InvokeHelper.GetPropertyValue(obj, "lparam");
            }
            finally
            {
                // Released in finally so the COM reference is dropped even when a property read or
                // an int cast throws.
                if (obj != null) Marshal.ReleaseComObject(obj);
            }
        }
    }
}
