using IXRIRIA.ZENRELIO.Core.Util;
using System;
using System.Timers;

namespace IXRIRIA.MATRIX6.Agent.AppPool
{
    /// <summary>
    /// Shrinks a pool while it is idle: every interval one waiting item is released, until the
    /// pool is down to its minimum count; then the timer stops until the pool grows again.
    /// </summary>
    public class PoolReduceHelper
    {
        private readonly ObjectPoolBase _pool;
        private readonly int _min;
        private readonly Timer _timer;

        public PoolReduceHelper(ObjectPoolBase pool, int sec, int min)
        {
            _pool = pool;
            _min = min;
            _timer = new Timer(Math.Max(1, sec) * 1000.0) { AutoReset = true };
            _timer.Elapsed += (s, e) => Reduce();
        }

        public string InfoText
        {
            get { return string.Format("AutoRelease : {0} ({1}s, min {2})", _timer.Enabled ? "On" : "Off", _timer.Interval / 1000, _min); }
        }

        public void Start()
        {
            if (_min < _pool.Count) _timer.Start();
        }

        public void Stop()
        {
            _timer.Stop();
        }

        public void Reduce()
        {
            try
            {
                if (_pool.Count <= _min || _pool.AvailableCount == 0)
                {
                    if (_pool.Count <= _min) Stop();
                    return;
                }
                _pool.ReducePool();
            }
            catch (Exception ex)
            {
                MTXLoger.LogWrite(MTXLoger.enLogType.Error, ex.ToString());
            }
        }
    }
}
