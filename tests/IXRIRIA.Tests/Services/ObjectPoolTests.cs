using System.Collections.Generic;
using IXRIRIA.Service.Core.Pool;
using Xunit;

namespace IXRIRIA.Tests.Services
{
    public class ObjectPoolTests
    {
        [Fact]
        public void LeasedItemsComeBackOnReturnAndLeaveOnRemove()
        {
            int made = 0;
            var pool = new ObjectPool<List<int>>(() => { made++; return new List<int>(); });

            var first = pool.Get();
            var second = pool.Get();
            Assert.Equal(2, made);
            Assert.NotSame(first, second);

            pool.Return(first);
            pool.Return(second);
            Assert.Equal(2, pool.Count);
            pool.Remove(first);
            Assert.Equal(1, pool.Count);
            Assert.Same(second, pool.Get());
            Assert.Equal(2, made);

            // An empty pool without a generator hands out nothing (the repair queue of PoolMonitor).
            Assert.Null(new ObjectPool<List<int>>(null).Get());
        }
    }
}
