/*
 * Connects .NET delegates to COM connection-point events for three controls. Each provider wraps
 * an object cast to IConnectionPointContainer and looks up the connection point for one outgoing
 * interface on the first subscription. It then advises one sink helper for each delegate added.
 * The folder file list provider keeps its helpers in a list and locks on the provider itself. When
 * the last helper is removed, it releases the connection point and drops the list, so the next add
 * repeats the lookup. The tree and dialogs providers share the same fields, lazy lookup,
 * constructor and Dispose.
 */
namespace MatrixShellLib
{

    internal sealed partial class _IFolderFileListCtrlEvents_EventProvider
        : _IFolderFileListCtrlEvents_Event, global::System.IDisposable
    {
        /// <summary>
        /// Set by the constructor's cast, so an object that is not a connection point container
        /// fails there with InvalidCastException.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one helper per successful add; it is null before the first Init and again after
        /// the last helper is removed.
        /// </summary>
        private global::System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means either not yet looked up or already released; the add methods test it to
        /// decide whether Init must run.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Callers hold the lock. Init replaces the helper list outright, so it must run only while
        /// m_ConnectionPoint is null, or existing helpers would be lost from tracking.
        /// </summary>
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint pConnectionPoint;
            pConnectionPoint = null;
            global::System.Guid iid = new global::System.Guid(
                new byte[] {
                    167,
                    183,
                    151,
                    229,
                    33,
                    222,
                    141,
                    75,
                    148,
                    133,
                    99,
                    79,
                    176,
                    41,
                    125,
                    58});
            // The IID is passed by ref as the interop signature requires; a failure here leaves
            // m_ConnectionPoint null.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref iid, out pConnectionPoint);
            this.m_ConnectionPoint = pConnectionPoint;
            // The list is created after the lookup, so if the lookup throws, the list also stays
            // unset.
            this.m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }

        /// <summary>
        /// Every call opens a separate COM connection, even for a delegate already added, so a
        /// handler added twice runs twice and must be removed twice.
        /// </summary>
        public void add_OnItemClick(_IFolderFileListCtrlEvents_OnItemClickEventHandler pDelegate)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _IFolderFileListCtrlEvents_SinkHelper sinkHelper = new _IFolderFileListCtrlEvents_SinkHelper();
                int cookie = 0;
                // The source keeps the helper and returns a cookie, which is the only handle
                // Unadvise accepts later.
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnItemClickDelegate = pDelegate;
                // The helper is recorded only after Advise returns, so a throwing Advise leaves no
                // entry to clean up.
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Finds the first helper whose item-click delegate equals the argument, unadvises it and
        /// stops. Helpers added for selection changes have a null item-click delegate and are
        /// skipped. An unknown delegate, or no subscriptions at all, changes nothing.
        /// </summary>
        public void remove_OnItemClick(_IFolderFileListCtrlEvents_OnItemClickEventHandler pDelegate)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        _IFolderFileListCtrlEvents_SinkHelper sinkHelper = (_IFolderFileListCtrlEvents_SinkHelper)this.m_aEventSinkHelpers[index];
                        if (sinkHelper.m_OnItemClickDelegate != null && sinkHelper.m_OnItemClickDelegate.Equals(pDelegate))
                        {
                            // The loop returns right after RemoveAt, so the shifted indexes never
                            // matter.
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // count is the size before RemoveAt, so a value of 1 means the list is
                            // now empty. For example, with two handlers the first removal sees 2
                            // and keeps the connection, and the second sees 1 and releases it.
                            if (count == 1)
                            {
                                // Both fields are nulled after the release, so the next add goes
                                // through Init and gets a fresh connection point.
                                global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Mirrors add_OnItemClick but fills the selection-changed slot. Both events share one list
        /// and connection point, so removing the last helper of either kind releases the connection
        /// for both.
        /// </summary>
        public void add_OnSelectionChanged(_IFolderFileListCtrlEvents_OnSelectionChangedEventHandler pDelegate)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _IFolderFileListCtrlEvents_SinkHelper sinkHelper = new _IFolderFileListCtrlEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnSelectionChangedDelegate = pDelegate;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        public void remove_OnSelectionChanged(_IFolderFileListCtrlEvents_OnSelectionChangedEventHandler pDelegate)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                // A null list means nothing is subscribed, or everything was already removed, so
                // the call does nothing.
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        _IFolderFileListCtrlEvents_SinkHelper sinkHelper = (_IFolderFileListCtrlEvents_SinkHelper)this.m_aEventSinkHelpers[index];
                        // Delegate Equals matches on target and method, so a newly built delegate
                        // for the same handler still matches.
                        if (sinkHelper.m_OnSelectionChangedDelegate != null && sinkHelper.m_OnSelectionChangedDelegate.Equals(pDelegate))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (count == 1)
                            {
                                global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Only stores the container; no COM call is made until the first add.
        /// </summary>
        public _IFolderFileListCtrlEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
        }

        /// <summary>
        /// Runs Finalize directly, then stops the garbage collector from running the finalizer a
        /// second time.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            global::System.GC.SuppressFinalize(this);
        }
    }

    internal sealed partial class _IFolderTreeCtrlEvents_EventProvider
        : _IFolderTreeCtrlEvents_Event, global::System.IDisposable
    {
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        private global::System.Collections.ArrayList m_aEventSinkHelpers;
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Uses the same lazy lookup as the file list provider, but with a different fixed IID for
        /// the tree control's event interface.
        /// </summary>
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint pConnectionPoint;
            pConnectionPoint = null;
            global::System.Guid iid = new global::System.Guid(
                new byte[] {
                    10,
                    153,
                    71,
                    8,
                    121,
                    85,
                    61,
                    72,
                    140,
                    8,
                    77,
                    253,
                    106,
                    216,
                    194,
                    185});
            this.m_ConnectionPointContainer.FindConnectionPoint(ref iid, out pConnectionPoint);
            this.m_ConnectionPoint = pConnectionPoint;
            this.m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }

        /// <summary>
        /// Stores the container only; the cast fails at once if the object is not a connection
        /// point container.
        /// </summary>
        public _IFolderTreeCtrlEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
        }

        public void Dispose()
        {
            this.Finalize();
            global::System.GC.SuppressFinalize(this);
        }
    }

    internal sealed partial class _IDialogsEvents_EventProvider
        : _IDialogsEvents_Event, global::System.IDisposable
    {
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        private global::System.Collections.ArrayList m_aEventSinkHelpers;
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Uses the same lookup again, keyed by the IID of the dialogs event interface.
        /// </summary>
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint pConnectionPoint;
            pConnectionPoint = null;
            global::System.Guid iid = new global::System.Guid(
                new byte[] {
                    16,
                    72,
                    74,
                    201,
                    143,
                    168,
                    190,
                    78,
                    172,
                    18,
                    18,
                    146,
                    32,
                    132,
                    115,
                    231});
            this.m_ConnectionPointContainer.FindConnectionPoint(ref iid, out pConnectionPoint);
            this.m_ConnectionPoint = pConnectionPoint;
            this.m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }

        /// <summary>
        /// The cast here decides whether construction succeeds; no connection point is looked up
        /// yet.
        /// </summary>
        public _IDialogsEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
        }

        /// <summary>
        /// Calls Finalize itself, then suppresses the garbage collector's own finalizer call.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            global::System.GC.SuppressFinalize(this);
        }
    }
}
