/*
 * Keeps one pool of XLItem objects for each pair of base URL and user code, created on first use
 * and stored in a concurrent dictionary. Get draws items from the matching pool, disposing and
 * skipping those whose module fails validation, and Return pools valid items and disposes the
 * rest. Items that the PoolMonitor reports as repaired go back into their own pool.
 */
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.Service.Core.Pool;
using IXRIRIA.Service.Report.Model;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.Service.Report.Pool
{
	public class DomainPool : IDisposable
	{
		private ConcurrentDictionary<string, ObjectPool<XLItem>> _domains;
		private PoolMonitor _monitor;
		public ReportServiceProperty ServiceProperty { get; set; }
		/// <summary>
		/// Builds a new combined list of every pool's items on each read.
		/// </summary>
		public List<XLItem> Items {
			get {
				var result = new List<XLItem>();
				foreach (var domain in _domains) result.AddRange(domain.Value.Items);
				return result;
			} 
		}
		public DomainPool(ReportServiceProperty property)
		{
			ServiceProperty = property;
			_domains = new ConcurrentDictionary<string, ObjectPool<XLItem>>();
			_monitor = new PoolMonitor();
			_monitor.OnRepaired += (s, e) =>
			{
				var pool = GetPool(e.Item.Property);
				pool.Return(e.Item);
			};
		}

		public void Dispose()
		{
			try
			{
				foreach (var domain in _domains) domain.Value.Dispose();
			}
			catch (Exception e)
			{
				// A failure while disposing the pools is logged, not thrown.
				MTXTrace.WriteLog("IXRIRIA.Service.Report", e);
			}
		}

		public XLItem Get(MatrixProperty property)
		{
			XLItem item = null;
			try
			{
				// Copies the service-wide EnableWorkbook flag onto the caller's property before
				// the lookup, so each item obtained here sees it.
				property.EnableWorkbook = ServiceProperty.EnableWorkbook;
				var pool = GetPool(property);
				// An item whose module fails Validate is disposed and another is drawn. An item
				// with no XLModule ends the loop and is returned without validation.
				while (true)
				{
					item = pool.Get();
					if (null != item.XLModule) {
						if (item.Validate() == false) {
							item.Dispose();
						} else {
	                        break;
	                    }
					} else {
                        break;
                    }
				}
			}
			catch(Exception e)
			{
				MTXTrace.WriteLog("IXRIRIA.Service.Report", e);
			}
			return item;
		}

		public void Return(XLItem item)
		{
			// An item with no Property cannot be matched to a pool, and an invalid one is not
			// kept, so both are disposed instead of pooled.
			if (null != item)
			{
				if (null == item.Property)
				{
					item.Dispose();
					return;
				}
				else
				{
					if(false == item.Validate())
					{
						item.Dispose();
						return;
					}
					var pool = GetPool(item.Property);
					if (pool != null) pool.Return(item);
				}
			}
		}

		public void Remove(XLItem item)
		{
			if(null != item)
			{
				var pool = GetPool(item.Property);
				if (null != pool) pool.Remove(item);
			}
		}

		private ObjectPool<XLItem> GetPool(MatrixProperty property)
		{
			ObjectPool<XLItem> result = null;
			// The key is a hash of BaseURL followed by UserCode, so properties that share both
			// values map to the same pool.
			string key = MTXEncoder.DoHash(property.BaseURL + property.UserCode);
			_domains.TryGetValue(key, out result);
			if (null == result)
			{
				// A missing pool is created with a factory that produces new, empty XLItem
				// instances.
				result = new ObjectPool<XLItem>(() => new XLItem());
				_domains.TryAdd(key, result);
			}
			return result;
		}
	}
}
