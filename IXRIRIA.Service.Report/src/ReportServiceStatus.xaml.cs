/*
 * Hosts a status window over a report service view-model that lists reports, opens or closes them
 * and shows details of the pressed row. The constructor binds the view-model and listens for its
 * property changes. Loading the window starts monitoring, and closing it stops monitoring and
 * detaches the listener. Each row's data context is a key/value pair whose value is the row's
 * report view-model, and every button handler reads that pair.
 */
using IXRIRIA.Service.Core.Model;
using IXRIRIA.Service.Report.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace IXRIRIA.Service.Report
{
    /// <summary>
    /// Interaction logic for ReportServiceStatus.xaml
    /// </summary>
    public partial class ReportServiceStatus : MahApps.Metro.Controls.MetroWindow
    {
        private ReportServiceViewModel _vm;

        public ReportServiceStatus()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loaded and Closed both use _vm, which only this constructor sets.
        /// </summary>
        public ReportServiceStatus(ReportServiceViewModel rsvm) : this()
        {
            DataContext = rsvm;
            _vm = rsvm;
            _vm.PropertyChanged += _vm_PropertyChanged;
        }

        void _vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An "Items" change is the only one that makes the list view re-read its items.
            if (e.PropertyName == "Items")
            {
                lvReports.Items.Refresh();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _vm.MonitoringStart();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            _vm.MonitoringStop();
            // Removes the handler added in the constructor, so the view-model no longer holds a
            // reference to the closed window.
            _vm.PropertyChanged -= _vm_PropertyChanged;
        }

        private void Tile_Click(object sender, RoutedEventArgs e)
        {
            // The cast throws if the clicked element's data context is not a string-keyed pair
            // with a report view-model value.
            var item = (KeyValuePair<string, ReportViewModel>)(sender as FrameworkElement).DataContext;
            ReportViewModel rvm = item.Value;
            rvm.Parent.Open(new ServiceArgs()
            {
                Code = rvm.Book.Code,
                HostInfo = new HostInfoArgs()
                {
                    WindowStyle = 1,     // Normal
                }
            });
        }

        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            var item = (KeyValuePair<string, ReportViewModel>)(sender as FrameworkElement).DataContext;
            ReportViewModel rvm = item.Value;
            if (rvm != null)
            {
                var args = new ServiceArgs()
                {
                    Code = rvm.Book.Code,
                    HostInfo = new HostInfoArgs()
                    {
                        WindowStyle = 1,     // Normal
                    }
                };
                rvm.Parent.Open(args);
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            var item = (KeyValuePair<string, ReportViewModel>)(sender as FrameworkElement).DataContext;
            ReportViewModel rvm = item.Value;
            if (rvm != null)
            {
                // After the report closes, the list is refreshed so its row shows the new state.
                rvm.CloseReport(true);
                lvReports.Items.Refresh();
            }
        }

        private void ListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var item = sender as System.Windows.Controls.ListViewItem;
            if (item != null)
            {
                // The detail group takes the pressed row's data as its context.
                grpDetail.DataContext = item.DataContext;
            }
        }
    }
}
