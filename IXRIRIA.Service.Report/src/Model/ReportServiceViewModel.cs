/*
 * Keeps the live report connections in an observable list, owns the spreadsheet pool built from
 * the shared service settings, and samples memory and CPU usage on a timer. Add wraps each
 * incoming WebSocket connection in a ReportService and lists it. When that service is disposed,
 * its removal is posted back to the UI thread. UsedItems is rebuilt from the clients on every
 * read, and change notices for it are raised when the pool reports an item in use or when a client
 * is removed. Dispose shuts down the pool first and then each client.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.WebSockets;
using IXRIRIA.ZENRELIO.Core.Util;
using System.Net.Sockets;
using WebSockets.Server;
using WebSockets.Common;
using System.Threading;
using IXRIRIA.Service.Report.Pool;
using MahApps.Metro.Controls;
using IXRIRIA.Service.Report.Command;
using IXRIRIA.Service.Core.Model;
using IXRIRIA.Service.Core.SystemMonitor;
using System.Windows.Forms;
using System.Timers;

namespace IXRIRIA.Service.Report.Model
{
    public class ReportServiceViewModel : IMXServiceViewModel, INotifyPropertyChanged
    {
        public static ReportServiceViewModel CurrentInstance { get; set; }

        public ICommand RemovePoolItem
        {
            get
            {
                return _removeCommand ?? (_removeCommand = new RemovePoolItemCommand(this));
            }
        }

        public ICommand ViewPoolItem
        {
            get
            {
                return _viewPoolCommand ?? (_viewPoolCommand = new ViewPoolItemCommand(this));
            }
        }

        public ReportServiceProperty ServiceProperty { set; get; }

        private ICommand _removeCommand;
        private ICommand _viewPoolCommand;
        private ObservableCollection<ReportService> _clients;
        private XLPool _pool;
        private UsageInfo _memoryinfo;
        private CPUInfo _cpuinfo;
        private System.Timers.Timer _tmrMonitor;

        public UsageInfo MemoryUsage { get { return _memoryinfo; } set { _memoryinfo = value; RaisePropertyChanged("MemoryUsage"); } }
        public CPUInfo CpuUsage { get { return _cpuinfo; } set { _cpuinfo = value; RaisePropertyChanged("CpuUsage"); } }


        /// <summary>
        /// Built fresh on each read from the clients that currently hold a pool item; for example,
        /// three clients with one lacking an item give a list of two.
        /// </summary>
        public List<XLItem> UsedItems
        {
            get
            {
                List<XLItem> items = new List<XLItem>();
                foreach (var i in _clients)
                {
                    if (i.PoolItem != null)
                        items.Add(i.PoolItem);
                }
                return items;
            }
        }


        public XLPool Pool { get { return _pool; } }

        public ObservableCollection<ReportService> Clients { get { return _clients; } }

        public void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Exceptions thrown by subscribers are swallowed, so a failing binding cannot break
            // the caller, which may be the timer thread.
            try
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, e);
            }
            catch { }
        }


        public ReportServiceViewModel()
        {
            ServiceProperty = new ReportServiceProperty();

            _clients = new ObservableCollection<ReportService>();

            // The pool receives the same settings object, so ServiceProperty must be assigned
            // before this line.
            _pool = new XLPool(ServiceProperty);
            _pool.OnPoolItemUsed += ((s, e) =>
            {
                RaisePropertyChanged("UsedItems");
            });
            // A 500 ms interval; the timer stays idle until MonitoringStart is called.
            _tmrMonitor = new System.Timers.Timer(500);
            _tmrMonitor.Elapsed += _tmrMonitor_Elapsed;
        }

        public IService Add(Stream stream, System.Net.Sockets.TcpClient tcpClient, string header, IWebSocketLogger logger)
        {
            // WebSocket 연결
            ReportService rs = new ReportService(stream, tcpClient, header, logger, this);

            try
            {
                if (rs != null)
                {
                    // Removal is marshalled through BeginInvoke on the first open WinForms form;
                    // if no form is open, the client remains in the list.
                    rs.OnDisposed += ((s, e) =>
                   {
                       if (System.Windows.Forms.Application.OpenForms.Count > 0)
                           System.Windows.Forms.Application.OpenForms[0].BeginInvoke(new Action(() =>
                           {
                               _clients.Remove(rs);
                               RaisePropertyChanged("UsedItems");
                           }));
                   });
                   //main windows에서 accedent excution 방지 (for .net win form)
                    _clients.Add(rs);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", ex);
            }
            // The service is returned even when registration threw, since the exception is only
            // logged.
            return rs;
        }

        public void Dispose()
        {
            _pool.Dispose();

            // Iterates a copy, because disposing a client fires OnDisposed, and that handler
            // queues removal from _clients.
            List<ReportService> services = new List<ReportService>(_clients);
            foreach (ReportService rs in services)
                rs.Dispose();
        }

        public void MonitoringStart()
        {
            _tmrMonitor.Start();
        }

        public void MonitoringStop()
        {
            _tmrMonitor.Stop();
        }

        #region [Monitoring Thread...]
        private void _tmrMonitor_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The timer is stopped for the duration of the sampling and restarted at the end, so a
            // slow pass never overlaps the next tick.
            _tmrMonitor.Stop();

            // These setters raise PropertyChanged on the timer thread, not the UI thread.
            MemoryUsage = IXRIRIA.Service.Core.SystemMonitor.SystemMonitor.MemoryUsage;
            CpuUsage = IXRIRIA.Service.Core.SystemMonitor.SystemMonitor.CpuUsage;

            //pool items
            lock (Pool)
            {
                foreach (var i in Pool.Items)
                {
                    i.UpdateProcessInfo();
                }
            }

            //used items
            lock (Clients)
            {
                // A snapshot of UsedItems, taken while Clients is locked, is refreshed instead of
                // the live client list.
                List<XLItem> temp = new List<XLItem>(this.UsedItems);
                foreach (var i in temp)
                {
                    i.UpdateProcessInfo();
                }
            }

            _tmrMonitor.Start();
        }
        #endregion
    }
}
