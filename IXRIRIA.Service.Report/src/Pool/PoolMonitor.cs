/*
 * Queues broken XLItem objects and rebuilds them on a BackgroundWorker that Start launches. Each
 * pass drains the queue and recreates each item's module from its own Property. It raises
 * OnRepaired for items that then validate, queues the others again, and finally trims memory.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.Service.Core.Pool;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace IXRIRIA.Service.Report.Pool
{
	public class MonitorArgs : EventArgs
	{
		public XLItem Item { get; set; }
	}
	public class PoolMonitor
	{
		public event EventHandler<MonitorArgs> OnRepaired;

		private readonly ObjectPool<XLItem> _repairItems;
		public int Count
		{
			get
			{
				return _repairItems.Count;
			}
		}
		private BackgroundWorker _repairWorker = null;
		public PoolMonitor()
		{
			_repairItems = new ObjectPool<XLItem>(null);
			_repairWorker = new BackgroundWorker();
			_repairWorker.DoWork += RepairWork;
		}

		private void RepairWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				// An item that fails validation is queued again after this pass, so it is
				// retried on the next start.
				var failed = new List<XLItem>();
				while(0 < _repairItems.Count)
				{
					var item = _repairItems.Get();
					item.Dispose();
					item.CreateXLModule(item.Property);
					// OnRepaired is raised on the worker's background thread, so handlers run
					// there.
					if (item.Validate()) OnRepaired.Invoke(this, new MonitorArgs() { Item = item });
					else
					{
						failed.Add(item);
					}
				}
				// Requeuing only after the loop lets the loop end. Adding failures back inside it
				// would keep Count above zero.
				foreach (var failedItem in failed) Repair(failedItem);
				ClearMemory();
			}
			catch(Exception x)
			{
				MTXTrace.WriteLog("IXRIRIA.Service.Report", x);
			}
		}

		public void Repair(XLItem item)
		{
			_repairItems.Return(item);
		}

		public void Start()
		{
			// A BackgroundWorker runs one job at a time, so this throws while a pass is still
			// running.
			_repairWorker.RunWorkerAsync();
		}

		private static void ClearMemory()
		{
			try
			{
				var HWND = Process.GetCurrentProcess().Handle;
				// Passing -1 for both sizes asks Windows to trim the process working set, and a
				// full garbage collection follows.
				Win32.SetProcessWorkingSetSize(HWND, -1, -1);
				GC.Collect();
			}
			catch (Exception e)
			{
				MTXTrace.WriteLog("IXRIRIA.Service.Report", e);
			}
		}
	}
}
