using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace IXRIRIA.MATRIX6.Agent.AppPool
{
    /// <summary>
    /// One pooled object (an application instance the agent pre-starts). The pool hands it out,
    /// takes it back by itself or by its cookie, and drops it when it no longer validates.
    /// </summary>
    [ComVisible(true)]
    public abstract class PoolItemBase : IDisposable
    {
        private static int _lastCookie;

        protected PoolItemBase()
        {
            Cookie = Interlocked.Increment(ref _lastCookie);
        }

        /// <summary>
        /// Number the borrower hands back to PutObjectCookie.
        /// </summary>
        public int Cookie { get; private set; }

        /// <summary>
        /// Key of the borrower (the server base URL); empty while unused.
        /// </summary>
        public string Key { get; set; }

        public Common.enAgentStatus Status { get; set; }

        /// <summary>
        /// The pooled object itself.
        /// </summary>
        public object AppObject { get; protected set; }

        /// <summary>
        /// True while the pooled object can still be handed out.
        /// </summary>
        public abstract bool Validate();

        /// <summary>
        /// Makes the item ready for the next borrower.
        /// </summary>
        public virtual void Clear()
        {
            Status = Common.enAgentStatus.Ready;
        }

        public abstract void Dispose();
    }
}
