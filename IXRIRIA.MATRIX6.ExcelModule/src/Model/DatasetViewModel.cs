using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;
using IXRIRIA.MATRIX6.DesignerModule.Views;
using IXRIRIA.MATRIX6.ExcelModule.UI;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;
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
        public void ShowDatasetWindow(bool isNew, enDataSourceType sourceType, DatasetModel ds, Action afterAction = null)
        {
            if (!isNew && ds == null) ds = GetCurrentDataset(Book, _module.ExcelApp.ActiveCell);
            var wnd = new WndDatasetHost(this, isNew ? null : ds, sourceType);
            wnd.ShowDialog();
            if (sourceType == enDataSourceType.iMETA || sourceType == enDataSourceType.iMETALayout)
                MetaWindowClosed?.Invoke();
            afterAction?.Invoke();
        }

        /// <summary>
        /// Opens the dataset editor for a dataset of the book (the dataset manager's edit command).
        /// </summary>
        public void ShowDatasetWindow(BookModel book, DatasetModel ds, enDataSourceType sourceType)
        {
            ShowDatasetWindow(false, sourceType, ds);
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

        /// <summary>
        /// Applies the datasets the dataset window hands back (its XML): a dataset of a code the book has takes the
        /// new definition, another is added. For a new dataset with an output (not a batch dataset) and showOutputSet,
        /// the output settings are asked next, which writes it into the sheet. False when the XML holds no dataset.
        /// </summary>
        public bool SetDataset(string xmlText, enOutputType outputType, bool showOutputSet)
        {
            try
            {
                DatasetCollection datasets = DatasetCollection.Deserialize(xmlText, _module.Model);
                if (datasets.Count == 0) return false;
                foreach (DatasetModel ds in datasets.Values)
                {
                    DatasetModel current;
                    bool isNew = !Book.DataSets.TryGetValue(ds.Code, out current);
                    if (isNew)
                    {
                        Book.AddDataset(ds);
                        current = ds;
                    }
                    else
                        DatasetModel.CopyDatasetValue(ds, current);
                    LastDataset = current;
                    if (isNew && showOutputSet && outputType != enOutputType.Batch)
                        ViewModel.ShowOutputSet(current, ViewModel.GetDatasetRef(current, true), null);
                }
                BookViewModel.UpdateDatasetList(Book);
                return true;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(ConstantsExcelModule.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Lets the user pick the dataset's output cell (Excel's range input); the reference and the dataset's output
        /// address take the picked top-left cell. Cancel leaves both.
        /// </summary>
        public void OnRefCell(BookModel wb, DatasetModel ds, DatasetRef dsref)
        {
            XLPositionHelper.SetFocus(ViewModel.HWndExcel);
            Excel.Range rng = _module.ExcelApp.InputBox(LanguageManager.lblOutputStartCell, LanguageManager.lblCellLocation,
                ds.OutputAddress ?? "", Type.Missing, Type.Missing, Type.Missing, Type.Missing, 8) as Excel.Range;
            if (rng == null) return;
            Excel.Worksheet shobj = rng.Worksheet;
            string address = rng.Resize[1, 1].get_Address(Type.Missing, Type.Missing, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
            if (dsref == null)
            {
                dsref = new DatasetRef(shobj, rng.Resize[1, 1], _module.Model.DefaultOutputProperty.Clone());
                wb.DatasetRefs.AddReference(ds, dsref);
                ds.DSRef = dsref;
            }
            dsref.TargetSheetName = shobj.Name;
            dsref.TargetAddress = address;
            ds.OutputAddress = SheetViewModel.GetAddress(shobj.Name, address);
        }

        /// <summary>
        /// Adds a sheet describing a table of the query editor: one row per column (name, type, key position,
        /// nullable, description) under the table's name and description.
        /// </summary>
        public void CreateTableDefinitionSheet(Excel.Workbook wbobj, TableInfo tableinfo)
        {
            Excel.Worksheet shobj = AddSheet(wbobj, tableinfo.Name);
            shobj.Cells[1, 1].Value2 = tableinfo.Name;
            shobj.Cells[1, 2].Value2 = tableinfo.Description;
            string[] header = { "NAME", "TYPE", "PK", "NULLABLE", "DESCRIPTION" };
            for (int c = 0; c < header.Length; c++) shobj.Cells[3, c + 1].Value2 = header[c];
            int row = 4;
            foreach (Field field in tableinfo.Fields)
            {
                shobj.Cells[row, 1].Value2 = field.Name;
                shobj.Cells[row, 2].Value2 = field.DataTypeDesc;
                shobj.Cells[row, 3].Value2 = field.PKPosition > 0 ? (object)field.PKPosition : "";
                shobj.Cells[row, 4].Value2 = field.IsNull ? "Y" : "N";
                shobj.Cells[row, 5].Value2 = field.Description;
                row++;
            }
        }

        /// <summary>
        /// Adds the input sheet of a table's CRUD: the table's column names as the header row, the rows below are
        /// the records to save.
        /// </summary>
        public void CreateCRUDTemplateSheet(Excel.Workbook wbobj, TableInfo tableinfo)
        {
            Excel.Worksheet shobj = AddSheet(wbobj, tableinfo.Name);
            for (int c = 0; c < tableinfo.Fields.Count; c++)
                shobj.Cells[1, c + 1].Value2 = tableinfo.Fields[c].Name;
        }

        /// <summary>
        /// Adds the input sheet of a batch-save query item: its attributes as the header row; an attribute not yet
        /// linked to a cell is linked to the first record cell of its column.
        /// </summary>
        public void CreateCRUDTemplateSheet(Excel.Workbook wbobj, IXRIRIA.MATRIX6.DesignerModule.Model.CRUD.Execute ex)
        {
            Excel.Worksheet shobj = AddSheet(wbobj, string.IsNullOrEmpty(ex.TableName) ? ex.Name : ex.TableName);
            if (ex.TableList == null) return;
            for (int c = 0; c < ex.TableList.Count; c++)
            {
                var attr = ex.TableList[c];
                shobj.Cells[1, c + 1].Value2 = attr.ATTR_NAME;
                if (string.IsNullOrEmpty(attr.ATTR_LINKCELL))
                    attr.ATTR_LINKCELL = SheetViewModel.GetAddress(shobj.Name, ((Excel.Range)shobj.Cells[2, c + 1]).get_Address(false, false, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing));
            }
        }

        /// <summary>A new last sheet of the workbook, named name (Excel's own name when the workbook has one).</summary>
        private static Excel.Worksheet AddSheet(Excel.Workbook wbobj, string name)
        {
            Excel.Worksheet shobj = (Excel.Worksheet)wbobj.Worksheets.Add(Type.Missing, wbobj.Worksheets[wbobj.Worksheets.Count]);
            try
            {
                shobj.Name = name;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(ConstantsExcelModule.ModuleName, MTXTrace.enDebugType.Warn, ex.Message);
            }
            return shobj;
        }
    }
}
