/*
 * Bridges COM connection-point events to .NET delegates, one provider class per outgoing event
 * interface. Each provider keeps the container it was built with, looks up its connection point
 * lazily on the first handler added, and holds one sink helper per added handler in a shared list.
 * Adding a handler advises the connection point with a fresh helper and keeps the returned cookie;
 * removing one finds the first matching helper, unadvises that cookie and, once the list empties,
 * releases the connection point so the next add starts over. All add and remove calls lock on the
 * provider instance, so they are serialized per provider.
 */
namespace MatrixCoreLib
{
    internal sealed partial class _IMTXEncoderEvents_EventProvider : _IMTXEncoderEvents_Event, System.IDisposable
    {
        /// <summary>
        /// Container passed to the constructor; only Init reads it, to find the connection point on
        /// demand.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Sink helpers advised so far, in the order added; stays null until Init has run.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until Init runs; remove methods in other providers set it back to null once their
        /// last helper goes away.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Resolves the connection point for this provider's event interface and starts an empty
        /// helper list; callers run it only while the connection point is null.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pconn = null;
            // Interface id of the outgoing event interface; FindConnectionPoint uses it to pick
            // the one connection point this provider listens to.
            System.Guid g = new System.Guid(0xB572A592, 0x2C7F, 0x442D, 0x98, 0x15, 0x81, 0x25, 0x88, 0xB4, 0x8C, 0x61);
            // On a failure HRESULT the interop call throws, so the fields below stay unchanged and
            // a later call can try again.
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pconn);
            m_ConnectionPoint = pconn;
            // A new list is made on every Init, so helpers from an earlier, fully released
            // connection point are never reused.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        /// <summary>
        /// The cast throws InvalidCastException for an object that is not a connection-point
        /// container; a null argument passes here and only fails later, when Init calls into the
        /// null container.
        /// </summary>
        public _IMTXEncoderEvents_EventProvider(object pContainer)
        {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(pContainer));
        }
        /// <summary>
        /// Runs the Finalize cleanup directly and then tells the GC not to finalize this object, so
        /// that cleanup is not run a second time.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    internal sealed partial class _IDataLoaderEvents_EventProvider : _IDataLoaderEvents_Event, System.IDisposable
    {
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pconn = null;
            System.Guid g = new System.Guid(0xC39EE8EF, 0x822B, 0x4E58, 0xBE, 0xF3, 0x2F, 0x80, 0x63, 0x8A, 0xAE, 0xF0);
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pconn);
            m_ConnectionPoint = pconn;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        /// <summary>
        /// Each call advises a new sink helper, so adding the same handler twice gives two separate
        /// connections, each with its own cookie.
        /// </summary>
        public void add_OnLoadComplete(_IDataLoaderEvents_OnLoadCompleteEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // The connection point doubles as the "initialized" flag: it is null both before
                // the first add and after the last handler has been removed.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                // The helper is the COM-visible sink; the connection point calls into it and it
                // forwards to the delegate stored on it.
                _IDataLoaderEvents_SinkHelper helper = new _IDataLoaderEvents_SinkHelper();
                int cookie = 0;
                // Advise registers the helper with the COM source and returns a cookie naming this
                // one connection; if it throws, the helper is never stored and the lock is still
                // released by finally.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                // The cookie is kept on the helper because Unadvise needs it later to cut exactly
                // this connection.
                helper.m_dwCookie = cookie;
                // Only this event's delegate field is set; the helper's other delegate fields stay
                // null, which is how remove methods tell which event a helper serves.
                helper.m_OnLoadCompleteDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Removes at most one connection per call: the first helper whose delegate equals the
        /// handler. A handler added twice needs two removes; an unknown handler leaves everything
        /// as it was.
        /// </summary>
        public void remove_OnLoadComplete(_IDataLoaderEvents_OnLoadCompleteEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // Null when nothing was ever added or everything was removed, in which case the
                // call does nothing.
                if ((m_aEventSinkHelpers != null))
                {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Guards the do-while, whose body would otherwise run once and index an empty
                    // list.
                    if ((0 < count))
                    {
                        do
                        {
                            _IDataLoaderEvents_SinkHelper helper = ((_IDataLoaderEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // Delegate equality compares target and method, so an equal delegate
                            // instance built separately still matches the stored one.
                            if (((helper.m_OnLoadCompleteDelegate != null) 
                                        && helper.m_OnLoadCompleteDelegate.Equals(handler)))
                            {
                                // The helper is taken out of the list before Unadvise; the loop
                                // stops right after, so the shifted indexes are never read.
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // count was read before RemoveAt, so 1 here means the list is now
                                // empty. Example: two handlers added, the first removed at count 2
                                // keeps the connection point; the second removed at count 1
                                // releases it.
                                if ((count == 1))
                                {
                                    // Drops the runtime wrapper's hold on the COM connection
                                    // point; clearing both fields then sends the next add back
                                    // through Init.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // Stopping at the first match keeps duplicate registrations of the
                                // same handler in place.
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Stores the container only; no COM call happens until the first handler is added.
        /// </summary>
        public _IDataLoaderEvents_EventProvider(object pContainer)
        {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(pContainer));
        }
        /// <summary>
        /// GC.SuppressFinalize comes after the cleanup call, so the finalizer is skipped only once
        /// cleanup has been called.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    internal sealed partial class _IConnectionEvents_EventProvider : _IConnectionEvents_Event, System.IDisposable
    {
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pconn = null;
            System.Guid g = new System.Guid(0x3F716C68, 0x2130, 0x4F2C, 0x9C, 0xAD, 0x44, 0x99, 0xB7, 0x41, 0x0F, 0x0A);
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pconn);
            m_ConnectionPoint = pconn;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        /// <summary>
        /// This provider serves two events through one connection point and one helper list; adding
        /// either event's handler initializes the shared state.
        /// </summary>
        public void add_OnExecuteComplete(_IConnectionEvents_OnExecuteCompleteEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IConnectionEvents_SinkHelper helper = new _IConnectionEvents_SinkHelper();
                int cookie = 0;
                // Every helper, whichever event it serves, is advised on the same connection
                // point, so the COM source sees one sink per added handler.
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnExecuteCompleteDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Only helpers whose execute-complete delegate is set can match here, so a status-change
        /// helper holding an equal delegate is never removed by this method.
        /// </summary>
        public void remove_OnExecuteComplete(_IConnectionEvents_OnExecuteCompleteEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            _IConnectionEvents_SinkHelper helper = ((_IConnectionEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((helper.m_OnExecuteCompleteDelegate != null) 
                                        && helper.m_OnExecuteCompleteDelegate.Equals(handler)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // The list is shared by both events, so count 1 means no handler
                                // of either kind remains; while any status-change handler is still
                                // added, the connection point is kept.
                                if ((count == 1))
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Uses the same lazy Init as add_OnExecuteComplete; whichever of the two is called first
        /// makes the connection point, and the other reuses it.
        /// </summary>
        public void add_OnStatusChange(_IConnectionEvents_OnStatusChangeEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IConnectionEvents_SinkHelper helper = new _IConnectionEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // Only the status-change field is filled, leaving this helper invisible to
                // remove_OnExecuteComplete.
                helper.m_OnStatusChangeDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Walks the same shared list as remove_OnExecuteComplete, skipping helpers with a null
        /// status-change delegate.
        /// </summary>
        public void remove_OnStatusChange(_IConnectionEvents_OnStatusChangeEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            _IConnectionEvents_SinkHelper helper = ((_IConnectionEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // The null check comes first because most helpers in a mixed list
                            // carry a null delegate for this event.
                            if (((helper.m_OnStatusChangeDelegate != null) 
                                        && helper.m_OnStatusChangeDelegate.Equals(handler)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((count == 1))
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        public _IConnectionEvents_EventProvider(object pContainer)
        {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(pContainer));
        }
        public void Dispose()
        {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    internal sealed partial class _IInterfaceBrokerEvents_EventProvider : _IInterfaceBrokerEvents_Event, System.IDisposable
    {
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pconn = null;
            System.Guid g = new System.Guid(0x77283F66, 0x9A05, 0x4619, 0x96, 0x8F, 0x7C, 0x75, 0xEA, 0x73, 0xD6, 0xA6);
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pconn);
            m_ConnectionPoint = pconn;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        /// <summary>
        /// Single-event provider: its helper list holds only event helpers, one per add call, each
        /// with its own cookie.
        /// </summary>
        public void add_OnEvent(_IInterfaceBrokerEvents_OnEventEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IInterfaceBrokerEvents_SinkHelper helper = new _IInterfaceBrokerEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnEventDelegate = handler;
                // The helper is stored only after Advise returned, so every helper in the list has
                // a valid cookie.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Matches on the event delegate, unadvises that helper's cookie and tears the connection
        /// down once the list is empty.
        /// </summary>
        public void remove_OnEvent(_IInterfaceBrokerEvents_OnEventEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            _IInterfaceBrokerEvents_SinkHelper helper = ((_IInterfaceBrokerEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // A helper added with a null handler has a null delegate field and so
                            // can never be found or removed here.
                            if (((helper.m_OnEventDelegate != null) 
                                        && helper.m_OnEventDelegate.Equals(handler)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((count == 1))
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    // With the list set to null, later remove calls return at once
                                    // until an add runs Init again.
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        public _IInterfaceBrokerEvents_EventProvider(object pContainer)
        {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(pContainer));
        }
        public void Dispose()
        {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    internal sealed partial class _ILicenseComponentEvents_EventProvider : _ILicenseComponentEvents_Event, System.IDisposable
    {
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pconn = null;
            System.Guid g = new System.Guid(0x0DF7E9A8, 0x6607, 0x45EF, 0xA6, 0x38, 0xE4, 0xF5, 0x28, 0xFD, 0x1F, 0xFF);
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pconn);
            m_ConnectionPoint = pconn;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        /// <summary>
        /// Same pattern as the connection events' execute-complete add, but against this provider's
        /// own connection point and helper type.
        /// </summary>
        public void add_OnExecuteComplete(_ILicenseComponentEvents_OnExecuteCompleteEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ILicenseComponentEvents_SinkHelper helper = new _ILicenseComponentEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnExecuteCompleteDelegate = handler;
                // Added under the monitor, so a concurrent remove never sees a helper without its
                // cookie or delegate.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Removes one matching connection; calls with a handler that was never added fall through
        /// the loop and change nothing.
        /// </summary>
        public void remove_OnExecuteComplete(_ILicenseComponentEvents_OnExecuteCompleteEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            _ILicenseComponentEvents_SinkHelper helper = ((_ILicenseComponentEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((helper.m_OnExecuteCompleteDelegate != null) 
                                        && helper.m_OnExecuteCompleteDelegate.Equals(handler)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((count == 1))
                                {
                                    // Releasing here and nulling the field keeps a stale
                                    // connection point from being advised on the next add.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        public _ILicenseComponentEvents_EventProvider(object pContainer)
        {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(pContainer));
        }
        public void Dispose()
        {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    internal sealed partial class _IRefreshComponentEvents_EventProvider : _IRefreshComponentEvents_Event, System.IDisposable
    {
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pconn = null;
            System.Guid g = new System.Guid(0xF36ED955, 0x248C, 0x4E6F, 0xBC, 0x03, 0x04, 0x2C, 0xBE, 0x4A, 0xB1, 0x6F);
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pconn);
            m_ConnectionPoint = pconn;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        /// <summary>
        /// One of three events sharing this provider's connection point and helper list; each add
        /// makes its own helper.
        /// </summary>
        public void add_OnRefreshComplete(_IRefreshComponentEvents_OnRefreshCompleteEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                // Each helper serves one event; the other two delegate fields stay null.
                _IRefreshComponentEvents_SinkHelper helper = new _IRefreshComponentEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnRefreshCompleteDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// The first helper with a non-null refresh-complete delegate equal to the handler is
        /// removed and its connection unadvised.
        /// </summary>
        public void remove_OnRefreshComplete(_IRefreshComponentEvents_OnRefreshCompleteEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            _IRefreshComponentEvents_SinkHelper helper = ((_IRefreshComponentEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((helper.m_OnRefreshCompleteDelegate != null) 
                                        && helper.m_OnRefreshCompleteDelegate.Equals(handler)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((count == 1))
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Adding a status-change handler while refresh handlers exist reuses the existing
        /// connection point instead of calling Init.
        /// </summary>
        public void add_OnStatusChange(_IRefreshComponentEvents_OnStatusChangeEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                // A separate helper per event keeps each event's connection independently
                // removable by cookie.
                _IRefreshComponentEvents_SinkHelper helper = new _IRefreshComponentEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnStatusChangeDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        public void remove_OnStatusChange(_IRefreshComponentEvents_OnStatusChangeEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            _IRefreshComponentEvents_SinkHelper helper = ((_IRefreshComponentEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((helper.m_OnStatusChangeDelegate != null) 
                                        && helper.m_OnStatusChangeDelegate.Equals(handler)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((count == 1))
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Same add pattern for the refresh-start event; Init runs only when no connection point is
        /// held.
        /// </summary>
        public void add_OnRefreshStart(_IRefreshComponentEvents_OnRefreshStartEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IRefreshComponentEvents_SinkHelper helper = new _IRefreshComponentEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // Setting only the refresh-start field lets the matching remove method pick out
                // this helper in the mixed list.
                helper.m_OnRefreshStartDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// The search covers all three events' helpers in order of addition but matches only on the
        /// refresh-start field.
        /// </summary>
        public void remove_OnRefreshStart(_IRefreshComponentEvents_OnRefreshStartEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            _IRefreshComponentEvents_SinkHelper helper = ((_IRefreshComponentEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            // An equal delegate stored for a different event sits in another
                            // field, so it does not match here.
                            if (((helper.m_OnRefreshStartDelegate != null) 
                                        && helper.m_OnRefreshStartDelegate.Equals(handler)))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if ((count == 1))
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    // Reached only when this helper was the last of all three
                                    // events; refresh-complete or status-change handlers still
                                    // added keep the connection point alive.
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index = (index + 1);
                        }
                        while ((index < count));
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Keeps the container for Init; construction itself makes no COM calls.
        /// </summary>
        public _IRefreshComponentEvents_EventProvider(object pContainer)
        {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(pContainer));
        }
        /// <summary>
        /// Runs the Finalize cleanup directly and then suppresses finalization, so the GC does not
        /// run it again.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
