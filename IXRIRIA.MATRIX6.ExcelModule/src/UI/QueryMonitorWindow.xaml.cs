/*
 * Shows a list of query items and keeps it scrolled to the newest one. Either constructor sets the
 * data context to a view model or queue and subscribes to its change events, and each change
 * queues a scroll to the last item. Ctrl+X clears items only when built from a view model.
 */
using IXRIRIA.MATRIX6.ExcelModule.Model;
using System;
using System.Collections.Specialized;
using System.Windows.Input;

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// QueryMonitorWindow
    /// </summary>
    public partial class QueryMonitorWindow : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// Stays null when built from a queue, so Ctrl+X then clears nothing.
        /// </summary>
        ExcelViewModel _vm;

        #region Constructor

        public QueryMonitorWindow()
        {
            ShowInTaskbar = false;
            Title = "i-MATRIX QueryMonitor";
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so InitializeComponent builds lstQuery before
        /// any change can scroll it.
        /// </summary>
        public QueryMonitorWindow(ExcelViewModel vm) : this()
        {
            DataContext = vm;
            _vm = vm;
            _vm.QueryItems.CollectionChanged += QueryItems_CollectionChanged;
        }

        public QueryMonitorWindow(DesignerModule.Collection.ObservableQueue<ZENRELIO.Core.Data.QueryItem> queryQueue)
            : this()
        {
            DataContext = queryQueue;
            queryQueue.CollectionChanged += QueryItems_CollectionChanged;
        }

        #endregion Constructor

        #region EventHandler

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.X && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                if (_vm != null)
                    _vm.QueryItems.Clear();
            }
        }

        private void QueryItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Queued on the dispatcher so the scroll runs after the list has taken the change; the
            // count check skips an empty list, as after Clear.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                if (0 < lstQuery.Items.Count) lstQuery.ScrollIntoView(lstQuery.Items[lstQuery.Items.Count - 1]);
            }));
        }
        #endregion EventHandler
    }
}
