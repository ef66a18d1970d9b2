using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;
using IXRIRIA.MATRIX6.DesignerModule.Views;
using IXRIRIA.MATRIX6.ExcelModule.UI;
using IXRIRIA.ZENRELIO.Core.Util;
using System;
using System.Windows;
using System.Windows.Interop;
using Excel = Microsoft.Office.Interop.Excel;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    /// <summary>
    /// The datasets of the active book as the dataset windows see them: which dataset a cell
    /// belongs to, the dataset editor, the query monitor and the repository file dialogs.
    /// </summary>
    public class DatasetViewModel
    {
        private readonly AddinModule _module;
        private QueryMonitorWindow _queryMonitor;

        public DatasetViewModel(AddinModule module)
        {
            _module = module;
            Broker = new BrowserBroker(module.Property.EncryptedUserCode);
        }

        /// <summary>
        /// Raised when the meta (iMETA) dataset window closes.
        /// </summary>
        public event Action MetaWindowClosed;

        public AddinModule Module
        {
            get { return _module; }
        }

        public ExcelViewModel ViewModel
        {
            get { return _module.ViewModel; }
        }

        public MatrixProperty Property
        {
            get { return _module.Property; }
        }

        /// <summary>
        /// The book model of the active workbook.
        /// </summary>
        public BookModel Book
        {
            get { return ViewModel.Activebook; }
        }

        public DatasetCollection DataSets
        {
            get { return Book.DataSets; }
        }

        /// <summary>
        /// The dataset the dataset window saved last.
        /// </summary>
        public DatasetModel LastDataset { get; set; }

        public bool IsNewMeta { get; set; }

        /// <summary>
        /// Whether a dataset changed in the dataset window is written into the sheet at once.
        /// </summary>
        public bool IsWriteOnDatasetChange { get; set; }

        public IntPtr DatasetManagerWindowHandle { get; set; }

        /// <summary>
        /// What the dataset window's page reads from the add-in (user, language, variables).
        /// </summary>
        public BrowserBroker Broker { get; private set; }

        /// <summary>
        /// The dataset whose output area (the region around its output cell) holds the cell; null when none does.
        /// </summary>
        public DatasetModel GetCurrentDataset(BookModel book, Excel.Range cell)
        {
            if (book == null || cell == null) return null;
            foreach (var ds in book.DataSets.Values)
            {
                foreach (var dsref in book.DatasetRefs.GetReference(ds))
                {
                    Excel.Range target = dsref.Target;
                    if (target == null || target.Worksheet.Name != cell.Worksheet.Name) continue;
                    if (cell.Application.Intersect(target.CurrentRegion, cell) != null) return ds;
                }
            }
            return null;
        }

        /// <summary>
        /// The pivot data field function of a meta item's group function.
        /// </summary>
        public static Excel.XlConsolidationFunction GetGroupFunction(enGroupFunc groupFunc)
        {
            switch (groupFunc)
            {
                case enGroupFunc.Avg: return Excel.XlConsolidationFunction.xlAverage;
                case enGroupFunc.Count:
                case enGroupFunc.DistinctCount:
                case enGroupFunc.DistinctCountAfter: return Excel.XlConsolidationFunction.xlCount;
                case enGroupFunc.Max: return Excel.XlConsolidationFunction.xlMax;
                case enGroupFunc.Min: return Excel.XlConsolidationFunction.xlMin;
                default: return Excel.XlConsolidationFunction.xlSum;
            }
        }

        /// <summary>
        /// Makes the window a child of the given window, else of the dataset manager or Excel.
        /// </summary>
        public void SetCurrentWindow(Window wnd, int hwnd)
        {
            if (hwnd == 0) hwnd = DatasetManagerWindowHandle != IntPtr.Zero ? (int)DatasetManagerWindowHandle : _module.ExcelApp.Hwnd;
            XLPositionHelper.SetOwnerWindow(wnd, hwnd);
        }

        public void ShowQueryMonitor()
        {
            if (_queryMonitor == null)
            {
                _queryMonitor = new QueryMonitorWindow(ViewModel);
                _queryMonitor.Closed += (s, e) => _queryMonitor = null;
                SetCurrentWindow(_queryMonitor, 0);
            }
            _queryMonitor.Show();
            _queryMonitor.Activate();
        }

        public void CloseQueryMonitor()
        {
            if (_queryMonitor != null) _queryMonitor.Close();
        }

        /// <summary>
        /// Opens the dataset editor for a new dataset, or for the given one (else the one under the
        /// active cell).
        /// </summary>
        public void ShowDatasetWindow(bool isNew, enDataSourceType sourceType, DatasetModel ds, Action afterAction)
        {
            if (!isNew && ds == null) ds = GetCurrentDataset(Book, _module.ExcelApp.ActiveCell);
            var wnd = new WndDatasetHost(this, isNew ? null : ds, sourceType);
            wnd.ShowDialog();
            if (sourceType == enDataSourceType.iMETA || sourceType == enDataSourceType.iMETALayout)
                MetaWindowClosed?.Invoke();
            afterAction?.Invoke();
        }

        /// <summary>
        /// The repository's open dialog: the chosen report is opened.
        /// </summary>
        public void ShowOpenDialog(string fileFilter, int defaultFilterIndex, int folderNameSpace, bool authorityFilter, bool bOpenNew = false, bool isTopMost = false)
        {
            var result = iCANVAS.Dialog.FileDialog.ShowOpenFileDialog(fileFilter);
            if (result == null || result.IsEmpty()) return;
            ViewModel.Open(result.FileCode, result.FileName, result.FileDescription, result.FolderCode, DateTime.Now);
        }

        /// <summary>
        /// The repository's save dialog: the active book is saved under the chosen name and folder.
        /// </summary>
        public void ShowSaveDialog(string filename, string fileDesc, string fileFilter, int defaultFilterIndex, int folderNameSpace, bool authorityFilter, bool inputDescriptionCheck, bool isNew, bool isTopMost = false)
        {
            var result = isNew ? iCANVAS.Dialog.FileDialog.ShowSaveAsFileDialog(fileFilter) : iCANVAS.Dialog.FileDialog.ShowSaveFileDialog(fileFilter);
            if (result == null || result.IsEmpty()) return;
            ViewModel.SaveAs(isNew ? "" : result.FileCode, result.FileName, string.IsNullOrEmpty(result.FileDescription) ? fileDesc : result.FileDescription, result.FolderCode);
        }
    }
}
