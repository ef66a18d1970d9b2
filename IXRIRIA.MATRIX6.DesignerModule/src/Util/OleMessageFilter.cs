using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.DesignerModule.Util
{
    
    /// <summary>
    /// Installs a COM message filter on the current thread so busy-server rejections from the
    /// office application get retried instead of failing. Register and Revoke must be called on the
    /// same thread.
    /// </summary>
    [ComVisible(true)]
    public class OleMessageFilter : IOleMessageFilter
    {

        //
        // Class containing the IOleMessageFilter
        // thread error-handling functions.

        // Start the filter.
        public static void Register()
        {

            // The previous filter is discarded rather than kept, so Revoke restores no filter
            // instead of any earlier one.
            IOleMessageFilter newFilter = new OleMessageFilter();
            IOleMessageFilter oldFilter;
            CoRegisterMessageFilter(newFilter, out oldFilter);
        }

        // Done with the filter, close it.
        public static void Revoke()
        {
            IOleMessageFilter oldFilter;
            CoRegisterMessageFilter(null, out oldFilter);
        }

        //
        // IOleMessageFilter functions.
        // Handle incoming thread requests.
        int IOleMessageFilter.HandleInComingCall(int dwCallType,
          System.IntPtr hTaskCaller, int dwTickCount, System.IntPtr
          lpInterfaceInfo)
        {
            //Return the flag SERVERCALL_ISHANDLED.
            return 0;
        }

        // Thread call was rejected, so try again.
        int IOleMessageFilter.RetryRejectedCall(System.IntPtr
          hTaskCallee, int dwTickCount, int dwRejectType)
        {
            // A reject type of 2 means the server asked to retry later. Returning 99 retries at
            // once, while -1 cancels the call for any other rejection.
            if (dwRejectType == 2)
            // flag = SERVERCALL_RETRYLATER.
            {
                // Retry the thread call immediately if return >=0 & 
                // <100.
                return 99;
            }
            // Too busy; cancel call.
            return -1;
        }

        /// <summary>
        /// 2 tells COM to wait and process the message in the default way.
        /// </summary>
        int IOleMessageFilter.MessagePending(System.IntPtr hTaskCallee,
          int dwTickCount, int dwPendingType)
        {
            //Return the flag PENDINGMSG_WAITDEFPROCESS.
            return 2;
        }

        /// <summary>
        /// Registers a filter for the calling thread only.
        /// </summary>
        [DllImport("Ole32.dll")]
        private static extern int
          CoRegisterMessageFilter(IOleMessageFilter newFilter, out
          IOleMessageFilter oldFilter);


    }
}
