/*
 * Wraps a DomainPool built from the service settings and delegates getting, removing and returning
 * pooled XLItems to it. Each of these calls raises an "Items" change afterwards, and Get also sets
 * the item's report cap from MaxReportCount.
 */
using IXRIRIA.MATRIX6.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using IXRIRIA.Service.Report.Model;


namespace IXRIRIA.Service.Report.Pool
{
    public class XLPool:INotifyPropertyChanged
    {
        DomainPool _domains = null;

        #region [ Property ]

        public ReportServiceProperty ServiceProperty { get; set; }

        #endregion

        #region [ Event ]

        /// <summary>
        /// Raised only through RaiseOnPoolItemUsed, with null event arguments.
        /// </summary>
        public event EventHandler<EventArgs> OnPoolItemUsed;

        #endregion

        #region [ Item ]

        /// <summary>
        /// Exposes the DomainPool's item list rather than a list kept here.
        /// </summary>
        public List<XLItem> Items
        {
            get
            {
                return _domains.Items;
            }
        }

        #endregion

        #region [ Property Change Event ]

        public void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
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
                if (PropertyChanged != null)
                    PropertyChanged(this, e);
            }
            catch (Exception ex) { }
        }

        #endregion

        public void RaiseOnPoolItemUsed() 
        {
            if (OnPoolItemUsed != null) OnPoolItemUsed(this, null);
        }

        public XLPool(ReportServiceProperty property)
        {
            ServiceProperty = property;
            _domains = new DomainPool(property);
        }

        public void Dispose()
        {
            _domains.Dispose();
        }

        /// <summary>
        /// The cap is set again on every call, so a changed MaxReportCount reaches an item the next
        /// time it is fetched.
        /// </summary>
        public XLItem Get(MatrixProperty property)
        {
            var item = _domains.Get(property);
            item.Reports.Size = ServiceProperty.MaxReportCount;
            RaisePropertyChanged("Items");
            return item;
        }

        public void Remove(XLItem item)
        {
            _domains.Remove(item);
            RaisePropertyChanged("Items");
        }

        /// <summary>
        /// Unlike Remove, this hands the item back to the DomainPool.
        /// </summary>
        public void Return(XLItem item)
        {
            _domains.Return(item);
            RaisePropertyChanged("Items");
        }

    }
}
