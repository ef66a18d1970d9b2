using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace MatrixShellLib
{
    // The halves of the event providers that Dispose calls: Finalize unadvises every sink that is
    // still connected and releases the connection point.
    internal sealed partial class _IFolderFileListCtrlEvents_EventProvider
    {
        private void Finalize()
        {
            EventProviderConnection.Disconnect(this, ref m_ConnectionPoint, ref m_aEventSinkHelpers, sink => ((_IFolderFileListCtrlEvents_SinkHelper)sink).m_dwCookie);
        }
    }

    internal sealed partial class _IFolderTreeCtrlEvents_EventProvider
    {
        private void Finalize()
        {
            EventProviderConnection.Disconnect(this, ref m_ConnectionPoint, ref m_aEventSinkHelpers, sink => ((_IFolderTreeCtrlEvents_SinkHelper)sink).m_dwCookie);
        }
    }

    internal sealed partial class _IDialogsEvents_EventProvider
    {
        private void Finalize()
        {
            EventProviderConnection.Disconnect(this, ref m_ConnectionPoint, ref m_aEventSinkHelpers, sink => ((_IDialogsEvents_SinkHelper)sink).m_dwCookie);
        }
    }

    internal static class EventProviderConnection
    {
        internal static void Disconnect(object provider, ref IConnectionPoint connectionPoint, ref ArrayList sinkHelpers, System.Func<object, int> cookieOf)
        {
            System.Threading.Monitor.Enter(provider);
            try
            {
                if (connectionPoint == null)
                    return;
                foreach (object sinkHelper in sinkHelpers)
                    connectionPoint.Unadvise(cookieOf(sinkHelper));
                Marshal.ReleaseComObject(connectionPoint);
                connectionPoint = null;
                sinkHelpers = null;
            }
            finally
            {
                System.Threading.Monitor.Exit(provider);
            }
        }
    }
}
