using IXRIRIA.MATRIX6.Agent.AppPool;
using IXRIRIA.MATRIX6.Agent.AppPool.Common;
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
            public override bool Validate() { return Alive; }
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
    }
}
