/*
 * Keeps open report view models keyed by code and caps how many stay open at once. GetItem is the
 * single entry point: under a lock it returns an existing report or creates one, first closing the
 * report with the oldest Book.AccessDate when the cap is reached. Every property change is raised
 * locally and also forwarded to ReportServiceViewModel.CurrentInstance.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.DesignerModule.Views;
using IXRIRIA.Service.Report.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;


namespace IXRIRIA.Service.Report.Pool
{
    public class ReportPool : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Maximum number of open reports; it starts at 0, so it must be set before adding reports
        /// (XLPool.Get sets it from MaxReportCount).
        /// </summary>
        private int _size = 0;
        public int Size
        {
            get { return _size; }
            set { _size = value; RaisePropertyChanged("Size"); }
        }

        public ReportViewModel CurrentReport { get; set; }

        private Dictionary<string, ReportViewModel> _items = null;
        public Dictionary<string, ReportViewModel> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Forwards the same property name to ReportServiceViewModel.CurrentInstance, so that
        /// instance must exist whenever a change is raised.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
            ReportServiceViewModel.CurrentInstance.RaisePropertyChanged(propertyName);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Any exception thrown by a subscriber is swallowed, so raising a change never fails the
        /// caller.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            try
            {
                if (PropertyChanged != null) PropertyChanged(this, e);
            }
            catch { }
        }

        public ReportPool()
        {
            _items = new Dictionary<string, ReportViewModel>();
           
        }

        public void Dispose()
        {
            try
            {
                _items.Clear();
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("IXRIRIA.Service.Report", e);
            }
        }

        /// <summary>
        /// Returns null when the code is not pooled and addNoExist is false.
        /// </summary>
        public ReportViewModel GetItem(string code, bool addNoExist = true)
        {
            ReportViewModel item = null;
            lock (this)
            {
                if (_items.ContainsKey(code))
                    item = _items[code];
                else
                {
                    if (addNoExist)
                    {
                        // With Size 3 and three pooled reports, the report with the earliest
                        // Book.AccessDate is closed before the fourth is added.
                        if (Size <= _items.Count)
                        {
                            var closeTarget = _items.OrderBy(x => x.Value.Book.AccessDate);
                            closeTarget.First().Value.CloseReport(false);
                        }
                        item = new ReportViewModel();
                        // When a report is closing, its entry is removed under its Book.Code and
                        // listeners are told Items changed.
                        item.BeforeClose += (s, e) =>
                        {
                            _items.Remove(((ReportViewModel)s).Book.Code);
                            RaisePropertyChanged("Items");
                        };
                        _items.Add(code, item);
                        RaisePropertyChanged("Items");
                    }
                }
            }

            return item;
        }

    }
}
