using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace MatrixCoreLib
{
    // The halves of the event providers that Dispose calls: Finalize unadvises every sink that is
    // still connected and releases the connection point.
    internal sealed partial class _IMTXEncoderEvents_EventProvider
    {
        private void Finalize()
        {
            EventProviderConnection.Disconnect(this, ref m_ConnectionPoint, ref m_aEventSinkHelpers, sink => ((_IMTXEncoderEvents_SinkHelper)sink).m_dwCookie);
        }
    }

    internal sealed partial class _IDataLoaderEvents_EventProvider
    {
        private void Finalize()
        {
            EventProviderConnection.Disconnect(this, ref m_ConnectionPoint, ref m_aEventSinkHelpers, sink => ((_IDataLoaderEvents_SinkHelper)sink).m_dwCookie);
        }
    }

    internal sealed partial class _IConnectionEvents_EventProvider
    {
        private void Finalize()
        {
            EventProviderConnection.Disconnect(this, ref m_ConnectionPoint, ref m_aEventSinkHelpers, sink => ((_IConnectionEvents_SinkHelper)sink).m_dwCookie);
        }
    }

    internal sealed partial class _IInterfaceBrokerEvents_EventProvider
    {
        private void Finalize()
        {
            EventProviderConnection.Disconnect(this, ref m_ConnectionPoint, ref m_aEventSinkHelpers, sink => ((_IInterfaceBrokerEvents_SinkHelper)sink).m_dwCookie);
        }
    }

    internal sealed partial class _ILicenseComponentEvents_EventProvider
    {
        private void Finalize()
        {
            EventProviderConnection.Disconnect(this, ref m_ConnectionPoint, ref m_aEventSinkHelpers, sink => ((_ILicenseComponentEvents_SinkHelper)sink).m_dwCookie);
        }
    }

    internal sealed partial class _IRefreshComponentEvents_EventProvider
    {
        private void Finalize()
        {
            EventProviderConnection.Disconnect(this, ref m_ConnectionPoint, ref m_aEventSinkHelpers, sink => ((_IRefreshComponentEvents_SinkHelper)sink).m_dwCookie);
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
