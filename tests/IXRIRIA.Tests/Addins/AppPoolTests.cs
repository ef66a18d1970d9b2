using IXRIRIA.MATRIX6.Agent.AppPool;
using IXRIRIA.MATRIX6.Agent.AppPool.Common;
using System;
using System.Threading;
using Xunit;

namespace IXRIRIA.Tests.Addins
{
    /// <summary>The agent's pool of pre-started applications (038): lease by key, return by cookie, reduce.</summary>
    public class AppPoolTests
    {
        private class Item : PoolItemBase
        {
            public bool Alive = true;
            public int Cleared;
            public bool Disposed;
            public Action Validating;
            public override bool Validate() { if (Validating != null) Validating(); return Alive; }
            public override void Clear() { base.Clear(); Cleared++; }
            public override void Dispose() { Disposed = true; }
        }

        [Fact]
        public void LeaseByKeyReturnByCookieAndReduce()
        {
            var pool = new ObjectPoolBase(() => new Item(), 0, 2, 3600);

            var a = (Item)pool.GetObjectFromKey("http://a");
            a.Key = "http://a";
            Assert.Equal(enAgentStatus.Running, a.Status);
            pool.PutObjectCookie(a.Cookie);
            Assert.Equal(1, a.Cleared);
            Assert.Equal(1, pool.AvailableCount);

            // Same key: the returned item is handed out again.
            Assert.Same(a, pool.GetObjectFromKey("http://a"));
            pool.PutObject(a);

            // Another key: the waiting item stays queued and a second one is made; at MaxCount nothing is left to lease.
            var b = pool.GetObjectFromKey("http://b");
            Assert.NotSame(a, b);
            Assert.Equal(2, pool.Count);
            Assert.Null(pool.GetObjectFromKey("http://c"));
            Assert.Equal(1, pool.AvailableCount);

            // Reduce releases the waiting item only.
            pool.ReducePool();
            Assert.True(a.Disposed);
            Assert.Equal(1, pool.Count);
            Assert.Equal(0, pool.AvailableCount);
        }

        [Fact]
        public void ItemsThatNoLongerValidateAreDropped()
        {
            var pool = new ObjectPoolBase(() => new Item(), 1, 2, 3600);
            pool.Initialize();
            Assert.Equal(1, pool.AvailableCount);

            var a = (Item)pool.GetObject();
            a.Alive = false;
            pool.PutObject(a);
            Assert.Equal(0, pool.Count);

            var b = pool.GetObject();
            Assert.NotSame(a, b);
        }

        [Fact]
        public void ReduceWaitsWhileALeaseWalksTheQueue()
        {
            // The reduce timer runs on its own thread: while a lease looks at the first waiting item (set aside
            // for its other key, or dropped as dead), the next one, which the lease takes, must not be released.
            foreach (bool byKey in new[] { true, false })
            {
                var pool = new ObjectPoolBase(() => new Item(), 0, 3, 3600);
                var a = (Item)pool.GetObject();
                var b = (Item)pool.GetObject();
                pool.PutObject(a);
                pool.PutObject(b);
                a.Key = "http://a";
                b.Key = "http://b";
                a.Alive = byKey;
                var validating = new ManualResetEventSlim();
                var reduced = new ManualResetEventSlim();
                a.Validating = () => { validating.Set(); reduced.Wait(500); };
                var timer = new Thread(() => { validating.Wait(); pool.ReducePool(); reduced.Set(); });
                timer.Start();

                var leased = byKey ? pool.GetObjectFromKey("http://b") : pool.GetObject();
                timer.Join();
                Assert.Same(b, leased);
                Assert.False(b.Disposed);
            }
        }
    }
}
