/*
 * Event data holding a success flag, message text, a DataTable result and an arbitrary tag object.
 */
using System;
using System.Data;

namespace iCANVAS.Dialog.Biz
{
    public class BizResultEventArgs : EventArgs
    {
        public BizResultEventArgs() { }

        public object Tag { get; set; }
        public bool Success { get; set; }
        public string Message { get; set; }
        public DataTable DataTable { get; set; }
    }
}
