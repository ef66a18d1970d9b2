/*
 * A WPF tool window, owned by the Excel main window, lists a workbook's datasets and, for the
 * selected one, the places where it is output in worksheets. Picking a dataset assigns the Dataset
 * property, which rebinds the detail grid and reloads the reference list from the workbook's
 * DatasetRefs. Picking a reference activates its sheet and selects the output area in Excel. Add
 * and modify hide this window while the module's output dialog runs, then reopen it modally.
 * Errors are written to the MTXTrace log and not shown to the user.
 */
using System;
using System.Windows;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;

using Microsoft.Office.Interop.Excel;
using static IXRIRIA.ZENRELIO.Core.Util.MTXTrace;
using System.Runtime.InteropServices;
using MessageBox = System.Windows.MessageBox;
using System.Data;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// DatasetReferenceWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DatasetReferenceWindow : System.Windows.Window
    {

        AddinModule _module;
        BookModel _wb;
        /// <summary>
        /// The selected dataset, which every button handler acts on; it stays null until lvds
        /// raises a selection.
        /// </summary>
        DatasetModel _currentds;

        public DatasetReferenceWindow()
        {
            InitializeComponent();
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            WindowStyle = WindowStyle.ToolWindow;
        }
        public DatasetReferenceWindow(AddinModule module, BookModel wb) : this()
        {

            this._wb = wb;

            _module = module;
            // Excel is not a WPF window, so the handle is created early and Excel's HWND is set as
            // the native owner; CenterOwner then centers on Excel.
            var helper = new System.Windows.Interop.WindowInteropHelper(this);
            var h = helper.EnsureHandle();
            helper.Owner = (System.IntPtr)_module.ExcelApp.Hwnd;

            this.DataContext = wb;

            // Selecting the first item raises lvds_SelectionChanged, which fills the reference
            // list for that dataset.
            lvds.SelectedIndex = 0;
        }

        private void lvds_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // When the selection is cleared, AddedItems is empty and indexing throws; the
                // catch only logs it, so Dataset keeps its previous value.
                var item = (System.Collections.Generic.KeyValuePair<string, DatasetModel>)e.AddedItems[0];
                Dataset = item.Value;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }


        public DatasetModel Dataset
        {
            get
            {
                return _currentds;
            }
            set
            {
                _currentds = value;
                // Assigning Dataset is the single path that switches both the detail grid and the
                // reference list.
                grdRef.DataContext = _currentds;

                try
                {
                    // If this throws, the previous references stay bound and only a log entry is
                    // made.
                    var rf = _wb.DatasetRefs.GetReference(_currentds);
                    lvDatasetRef.ItemsSource = rf;
                }
                catch(Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
                }
            }

        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            var args = new ExecuteArgs(_wb, _currentds);
            _module.ViewModel.IsCancel = false;
            _module.ViewModel.ExecuteDataset(args, _currentds, null);
        }

        private void btnAddRef_Click(object sender, RoutedEventArgs e)
        {
            // This window is hidden while the output dialog runs and shown again modally
            // afterwards.
            Hide();
            var r = _module.ViewModel.GetDatasetRef(_currentds, true);
            _module.ViewModel.ShowOutputSet(_currentds, r, null);

            // The list is reloaded because the dialog may have added a reference; Items.Refresh
            // redraws it even if the same collection comes back.
            var rf = _wb.DatasetRefs.GetReference(_currentds);
            lvDatasetRef.ItemsSource = rf;
            lvDatasetRef.Items.Refresh();
            

            ShowDialog();
        }

        private void btnRemoveRef_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The sender is a button inside a list row, so its DataContext is that row's
                // DatasetRef.
                var r = (DatasetRef)(sender as System.Windows.FrameworkElement).DataContext;
                _wb.DatasetRefs.RemoveDatasetRef(_currentds, r);

                lvDatasetRef.ItemsSource = _wb.DatasetRefs.GetReference(_currentds);
                lvDatasetRef.Items.Refresh();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void lvDatasetRef_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0)
                return;

            // Only the first newly selected reference is used.
            var r = (DatasetRef)e.AddedItems[0];

            Worksheet ws = null;
            Range rgHeader = null;            
            Range rg = null;
            Range rgResize = null;
            PivotTable pt = null;
            try
            {
                ws = r.TargetSheet;
                ws.Activate();
                rg = r.Target;

                // With data present, the output size is computed; otherwise the block of filled
                // cells around the target is selected.
                if (Dataset != null && 0 < Dataset.RecordCount && 0 < Dataset.ColumnCount)
                {
                    // Example: 10 records with a header row gives 11 rows, and with 5 columns the
                    // table area is Resize[11, 5] from the target cell.
                    long ct = Dataset.RecordCount;
                    if (r.OutputProperty.DisplayHeader)
                        ct++;

                    if (r.OutputProperty.OutputType == enOutputType.Table)
                        rgResize = rg.Resize[ct, Dataset.ColumnCount]; 
                    else if (r.OutputProperty.OutputType == enOutputType.PivotTable)
                    {
                        // The pivot table is looked up two rows below the target; TableRange2
                        // covers the whole pivot including page fields. If no pivot table is
                        // found, nothing is selected.
                        rgHeader = rg.Offset[2];
                        pt = rgHeader.PivotTable;
                        if (pt != null)
                            rgResize = pt.TableRange2;
                    }
                        
                    // Output types other than Table and PivotTable leave rgResize null, so no
                    // selection is made.
                    if(rgResize != null)
                        rgResize.Select();
                }
                else
                {
                    rgResize = rg.CurrentRegion;
                    rgResize.Select();
                }
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
            finally
            {
                // Only the COM objects created in this method are released; ws and rg, taken from
                // the DatasetRef, are not released here.
                if (rgHeader != null)
                    Marshal.ReleaseComObject(rgHeader);
                if (pt != null)
                    Marshal.ReleaseComObject(pt);
                if (rgResize != null)
                    Marshal.ReleaseComObject(rgResize);
            }
        }

        private void btnModify_Click(object sender, RoutedEventArgs e)
        {
            // Same hide and reopen pattern as adding, but the reference list is not reloaded
            // afterwards.
            Hide();
            var r = (DatasetRef)(sender as System.Windows.FrameworkElement).DataContext;
            _module.ViewModel.ShowOutputSet(_currentds, r, null);
            ShowDialog();
        }
    }
}
