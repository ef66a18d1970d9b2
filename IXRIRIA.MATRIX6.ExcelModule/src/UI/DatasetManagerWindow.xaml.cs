/*
 * Presents the active workbook's datasets in an embedded query editor and keeps two forms of them
 * in step: the book's DatasetModel collection and the editor's SimpleDataset list. The constructor
 * converts the book's datasets into a list and keeps a JSON snapshot of it. When the editor loads,
 * its view model's events are wired to the handlers here and it is given that list. The editor
 * then edits the list, and nothing reaches the book until the save button or a confirmed close
 * runs MigrationDatasetCollection(true), which removes, updates and adds book datasets to match
 * and queues refresh actions for new datasets that have an output address. The cancel button
 * instead removes book datasets whose codes are not in the snapshot. Refresh, reference-cell
 * picking and range-name input move or hide the window while Excel has the user's attention, then
 * bring it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using IXRIRIA.MATRIX6.ExcelModule.Model;
using IXRIRIA.ZENRELIO.Core.Data.SimpleDatasetModel;
using System.Collections.ObjectModel;
using IXRIRIA.MATRIX.QueryEditor.ViewModels;
using IXRIRIA.ZENRELIO.Core.Data;
using System.Data;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX.QueryEditor.Helper;
using Microsoft.Office.Interop.Excel;
using IXRIRIA.MATRIX.QueryEditor.UI;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX.QueryEditor.Helper.Parser;
using System.Windows.Interop;
using Newtonsoft.Json;
using IXRIRIA.MATRIX6.DesignerModule.Views;
using IXRIRIA.ZENRELIO.Core.Util;
using MahApps.Metro.Controls;
using enDataType = IXRIRIA.ZENRELIO.Core.Data.SimpleDatasetModel.enDataType;
using enOutputType = IXRIRIA.MATRIX6.DesignerModule.Model.enOutputType;

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// DatasetManagerWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DatasetManagerWindow : MetroWindow
    {
        /// <summary>
        /// Window position saved by MainFrameViewModel_GetRangeNamesClicked before it moves the
        /// window off-screen, and restored from here once the Excel input box returns.
        /// </summary>
        double currentLeft = 0;
        double currentTop = 0;

        /// <summary>
        /// Taken from the editor's DataContext in Editor_Loaded and null until then;
        /// MainFrame_ButtonCliecked checks for null, and most other handlers assume the editor has
        /// already loaded.
        /// </summary>
        QueryEditorMainFrameViewModel MainFrameViewModel { get; set; }


        /// <summary>
        /// 최초 오픈시 데이터셋
        /// </summary>
        ObservableCollection<SimpleDataset> OriginDatasets { get; set; }

        /// <summary>
        /// 원본 데이터 셋
        /// </summary>
        string OriginDatasetsSerializeString { set; get; }

        /// <summary>
        /// 현재 작성하는 쿼리의 데이터셋
        /// </summary>
        public string CurrentDatsetCode { get; set; }

        /// <summary>
        /// Both are taken from the add-in module in the second constructor; with the parameterless
        /// constructor alone they stay null, and GetRepositoryProperty then returns null.
        /// </summary>
        private ExcelViewModel ExcelViewModel { get; set; }
        private BookModel ActiveBookModel { get; set; }

        /// <summary>
        /// Read through ActiveBookModel on every access, so it always gives the COM workbook the
        /// model currently holds rather than a copy taken when the window opened.
        /// </summary>
        Microsoft.Office.Interop.Excel.Workbook ActiveBook
        {
            get { return ActiveBookModel.BookObject; }
        }

        /// <summary>
        /// Starts false and is set only by MainFrame_ButtonCliecked, just before it calls Close.
        /// </summary>
        bool _isSave = false;

        public DatasetManagerWindow()
        {
            InitializeComponent();

            MainFrameViewModel = null;
            OriginDatasets = null;

            // Starts on top; Window_Deactivated clears Topmost and Window_Activated sets it again,
            // so the window stays above others only while it has focus.
            this.Topmost = true;
        }

        public DatasetManagerWindow(AddinModule _module) : this()
        {
            try
            {
                // These two must be set before GetRepositoryProperty and
                // MigrationDatasetCollection run, because both read the book and its settings
                // through them.
                ExcelViewModel = _module.ViewModel;
                ActiveBookModel = _module.ViewModel.Activebook;

                RepositoryProperty _Prop = GetRepositoryProperty();

                this.Title = LanguageManager.lblDatasetManager;
                // The editor gets the repository settings (server URLs, user, organisation,
                // language) before it loads, so it can reach the repository as soon as it starts.
                this._editor.Property = _Prop;

                // False makes it convert the book's DatasetModel collection into a new list of
                // SimpleDataset items, one per book dataset.
                object oVal = MigrationDatasetCollection(false);

                // If the conversion throws it returns null, the collection constructor then
                // throws, and the catch below leaves OriginDatasets null.
                this.OriginDatasets = new ObservableCollection<SimpleDataset>(oVal as ObservableCollection<SimpleDataset>);

                // Editor_Loaded hands the editor this same collection object, so its edits change
                // OriginDatasets directly. The JSON string is the only record of the state at
                // opening. It is the baseline for the unsaved-changes check in Window_Closing and
                // for telling pre-existing from new datasets on save and cancel.
                this.OriginDatasetsSerializeString = JsonConvert.SerializeObject(this.OriginDatasets);

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Adds datasets that the book holds but the editor's list lacks, taken in descending name
        /// order and matched by exact, case-sensitive code. Existing items are neither updated nor
        /// removed. For example, if the list has A and the book has A, B and C, C is appended and
        /// then B. It needs MainFrameViewModel, so it works only after the editor has loaded.
        /// </summary>
        public void ReloadDatasetList()
        {
            object oVal = MigrationDatasetCollection(false);

            var listNew = (oVal as ObservableCollection<SimpleDataset>)
                        .OrderByDescending(x => x.Name).ToList();
            foreach (SimpleDataset dataset in listNew)
            {
                if (MainFrameViewModel.DatasetItems.Count(x => (x.Code == dataset.Code)) == 0) MainFrameViewModel.DatasetItems.Add(dataset);
            }
        }

        /// <summary>
        /// 창이 로드 done
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The native handle exists only after the window has loaded, so it is given to
            // DSViewModel here rather than in the constructor.
            this.ExcelViewModel.DSViewModel.DatasetManagerWindowHandle = new WindowInteropHelper(this).Handle;
            // The rest of the wiring needs the editor's view model from its DataContext, so it
            // waits for the editor's own Loaded event.
            this._editor.Loaded += Editor_Loaded;
        }

        private void Editor_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unsubscribed again in Window_Closing, so dataset-window closes after this window
                // has gone do not reach MetaWindowClosedEvent.
                ExcelViewModel.DSViewModel.MetaWindowClosed += MetaWindowClosedEvent;
                _editor.ButtonCliecked += MainFrame_ButtonCliecked;

                // The cast gives null if the DataContext is of another type; the next lines then
                // throw, and the catch leaves the editor unwired.
                MainFrameViewModel = _editor.DataContext as QueryEditorMainFrameViewModel;
                MainFrameViewModel.OrgPath = ExcelViewModel.Property.OrgPath;
                MainFrameViewModel.UserRoll = ExcelViewModel.Property.UserRoll;
                MainFrameViewModel.UserCode = ExcelViewModel.Property.UserCode;
                MainFrameViewModel.Owner = this;

                MainFrameViewModel.DatasetContextMenuClicked += DatasetContextMenuCliecked;
                MainFrameViewModel.RefCellLocationClicked += RefCellLocationCliecked;
                MainFrameViewModel.TableDocumentMenuClicked += TableDocumentMenuCliecked;
                MainFrameViewModel.CheckNameDefineVariables += CheckNameDefineVariables;
                MainFrameViewModel.AddQueryMonitor += AddQueryMonitor;
                MainFrameViewModel.PrivacyCheck += MainFrameViewModel_PrivacyCheck;
                // Only a PRIVACY_OPTION of exactly 1 turns the privacy check on; any other value
                // leaves it off.
                MainFrameViewModel.EnablePrivacyCheck = ExcelViewModel.Property.PRIVACY_OPTION == 1;
                MainFrameViewModel.GetRangeNamesClicked += MainFrameViewModel_GetRangeNamesClicked;

                // When the book has no datasets, the view model keeps whatever item list it
                // already had and nothing is selected here.
                if (OriginDatasets.Count != 0)
                {
                    MainFrameViewModel.DatasetItems = OriginDatasets;

                    if (MainFrameViewModel.DatasetItems.Count != 0)
                    {
                        // With no CurrentDatsetCode, the first item is selected. Otherwise the
                        // first item whose code matches, ignoring case, is selected, and no match
                        // leaves the selection as the view model had it.
                        if (String.IsNullOrEmpty(CurrentDatsetCode))
                        {
                            MainFrameViewModel.SelectedDataset = MainFrameViewModel.DatasetItems[0];
                        }
                        else
                        {
                            foreach (var item in MainFrameViewModel.DatasetItems)
                            {
                                if (String.Compare(item.Code, CurrentDatsetCode, true) == 0)
                                {
                                    MainFrameViewModel.SelectedDataset = item;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Called by the editor before it runs a query: returning true lets the query run and false
        /// stops it. The SQL is wrapped in a throwaway DatasetModel with the selected dataset's
        /// connection, and the privacy popup is parented to Excel's main window. Only a
        /// privacyViolation result or an exception gives false.
        /// </summary>
        private bool MainFrameViewModel_PrivacyCheck(string excuteQueryString)
        {
            try
            {


                DatasetModel _DsModel = new DatasetModel();
                _DsModel.BindSQL = excuteQueryString;
                _DsModel.ConnectionCode = MainFrameViewModel.SelectedDataset.DBMSCode;

                var retVal = PrivacyPopupWindow.ShowPrivacyPopupWindow(
                   ExcelViewModel.Property, this.ActiveBookModel.Code,
                       new List<DatasetModel> { _DsModel }, this.ActiveBook.Application.Hwnd);

                if (retVal == PopupWindowResult.privacyViolation) return false;

                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// 창을 닫을때 발생하는 이벤트
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Closing is refused while a dataset name is still being typed in, the same rule
                // the save and cancel buttons keep.
                if (MainFrameViewModel.DatasetPanel.IsInputDatasetName)
                {
                    MessageBoxEx.Show(LanguageManager.msgDatasetNameEditMode,
                        MessageBoxButton.OK, this);
                    e.Cancel = true;
                    return;
                }

                // _isSave is set when the save or cancel button closes the window, so the
                // unsaved-changes check runs only on other closes.
                if (!this._isSave)
                {
                    // Compares the serialized current list with the snapshot taken at opening, so
                    // any changed property, added or removed item, or change of order counts as an
                    // edit. Renaming one dataset, for example, changes the JSON and brings up the
                    // prompt.
                    if (String.Compare(OriginDatasetsSerializeString,
                        JsonConvert.SerializeObject(MainFrameViewModel.DatasetItems)) != 0)
                    {
                        // Yes saves as the save button does, No closes without writing the list
                        // back to the book, and Cancel keeps the window open.
                        MessageBoxResult result = MessageBoxEx.Show(LanguageManager.msgReportCloseWarn,
                            MessageBoxButton.YesNoCancel, this);
                        if (result == MessageBoxResult.Yes)
                        {
                            // Removes, updates and adds book datasets to match the editor's list;
                            // the result is the book's own collection, reassigned to it.
                            ExcelViewModel.Activebook.DataSets =
                                MigrationDatasetCollection(true) as DatasetCollection;

                            DatasetCollection _Datasets = this.ActiveBookModel.DataSets;

                            ObservableCollection<SimpleDataset> srcList =
                                JsonConvert.DeserializeObject<ObservableCollection<SimpleDataset>>(
                                OriginDatasetsSerializeString);

                            
                            // A book dataset whose code is not in the snapshot was added during
                            // this session. Only such datasets with an output address get a
                            // refresh action. The code match here is case-sensitive, unlike the
                            // case-insensitive match in the cancel path.
                            foreach (var v in _Datasets)
                            {
                                bool bFind = true;

                                foreach (var src in srcList)
                                {
                                    if (src.Code == v.Key)
                                    {
                                        bFind = false;
                                        break;
                                    }
                                }

                                if (bFind && !String.IsNullOrEmpty(v.Value.OutputAddress))
                                {
                                    DatasetModel _DsModel = v.Value;

                                    SheetModel _ActiveSheetModel = null;

                                    // In workflow mode the refresh action goes to the active
                                    // sheet; otherwise it goes to the sheet model found under the
                                    // dataset reference's target sheet.
                                    if (ExcelViewModel.Property.UseWorkFlow)
                                        _ActiveSheetModel = ExcelViewModel.ActiveSheet;
                                    else
                                        _ActiveSheetModel = ActiveBookModel.Sheets[_DsModel.DSRef.TargetSheet];

                                    this.ActiveBookModel.ActionModel.AddRefreshActionDataset(
                                        this.ActiveBookModel, _ActiveSheetModel, _DsModel);
                                }
                            }

                            // Receives both the snapshot list and the edited list, so the workflow
                            // can relate each dataset's old name to its new one.
                            ExcelViewModel.UpdateWorkflowDatasetName(srcList, MainFrameViewModel.DatasetItems);
                        }
                        else if (result == MessageBoxResult.Cancel)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }

                // These run on every close, including after a declined save. They are skipped only
                // when the rename-edit check or a Cancel answer keeps the window open, or an
                // exception is thrown.
                ExcelViewModel.DSViewModel.CloseQueryMonitor();
                ExcelViewModel.DSViewModel.MetaWindowClosed -= MetaWindowClosedEvent;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// With bCancel false it saves the list into the book and queues refreshes for new datasets
        /// that have an output location. With true it removes from the book every dataset whose
        /// code was not in the snapshot. Either way the window then closes.
        /// </summary>
        private void MainFrame_ButtonCliecked(bool bCancel = false)
        {
            try
            {
                if (MainFrameViewModel == null) return;

                if (MainFrameViewModel.DatasetPanel.IsInputDatasetName)
                {
                    MessageBoxEx.Show(LanguageManager.msgDatasetNameEditMode,
                                    MessageBoxButton.OK, this);
                    return;
                }

                if (!bCancel)
                {
                    // The same write-back and new-dataset detection as the Yes answer in
                    // Window_Closing.
                    ExcelViewModel.Activebook.DataSets =
                    MigrationDatasetCollection(true) as DatasetCollection;

                    DatasetCollection _Datasets = this.ActiveBookModel.DataSets;

                    ObservableCollection<SimpleDataset> srcList = 
                        JsonConvert.DeserializeObject<ObservableCollection<SimpleDataset>>(
                        OriginDatasetsSerializeString);

                    foreach (var v in _Datasets)
                    {
                        bool bFind = true;

                        foreach (var src in srcList)
                        {
                            if (src.Code == v.Key)
                            {
                                bFind = false;
                                break;
                            }
                        }

                        if (bFind && !String.IsNullOrEmpty(v.Value.OutputAddress))
                        {
                            DatasetModel _DsModel = v.Value;

                            SheetModel _ActiveSheetModel = null;

                            if (ExcelViewModel.Property.UseWorkFlow)
                                _ActiveSheetModel = ExcelViewModel.ActiveSheet;
                            else
                                _ActiveSheetModel = ActiveBookModel.Sheets[_DsModel.DSRef.TargetSheet];

                            this.ActiveBookModel.ActionModel.AddRefreshActionDataset(
                                this.ActiveBookModel, _ActiveSheetModel, _DsModel);
                        }
                    }
                }
                else
                {
                    //기존에서 추가된 메타 데이터 셋을 전부 제거한다.
                    if (!String.IsNullOrEmpty(OriginDatasetsSerializeString))
                    {
                        ObservableCollection<SimpleDataset> srcList = 
                            JsonConvert.DeserializeObject<ObservableCollection<SimpleDataset>>(
                            OriginDatasetsSerializeString);

                        // Keys are collected first and removed in a second loop, so the collection
                        // is not changed while it is being enumerated.
                        List<string> removeMetaCode = new List<string>(10);

                        //최초 로드된 Dataset의 code없는것은 제거
                        foreach (var v in ExcelViewModel.Activebook.DataSets)
                        {
                            bool bFind = false;

                            for (int i = 0; i < srcList.Count; i++)
                            {
                                // Codes are matched ignoring case. For example, a book key "ds1"
                                // is kept when the snapshot holds "DS1".
                                if (String.Compare(v.Key, srcList[i].Code, true) == 0)
                                {
                                    bFind = true;
                                    break;
                                }
                            }

                            if (!bFind) removeMetaCode.Add(v.Key);
                        }

                        for (int i = 0; i < removeMetaCode.Count; i++)
                        {
                            string key = removeMetaCode[i];

                            DatasetModel srcDataset = null;

                            ExcelViewModel.Activebook.DataSets.TryGetValue(key, out srcDataset);

                            // The dataset's output reference is removed from the book's reference
                            // list before the dataset itself, so no reference remains pointing to
                            // a removed dataset.
                            DatasetRef srcDatasetRef = ExcelViewModel.GetDatasetRef(srcDataset);

                            ExcelViewModel.Activebook.DatasetRefs.RemoveDatasetRef(srcDataset, srcDatasetRef);

                            ExcelViewModel.Activebook.DataSets.Remove(key);
                        }
                    }
                }

                // Close still raises Window_Closing; _isSave keeps it from asking again about the
                // edits this button has just saved or cancelled.
                _isSave = true;
                this.Close();
            }
            catch (Exception ex)
            {
            }
        }

        private string[] MainFrameViewModel_GetRangeNamesClicked()
        {
            string[] refCellNameArray = null;

            currentLeft = this.Left;
            currentTop = this.Top;

            this.Left = -10000;
            this.Top = -10000;

            Microsoft.Office.Interop.Excel.Range ex = null;

            ex = this.ExcelViewModel.ExcelApp.InputBox(
                LanguageManager.lblOutputStartCell, LanguageManager.lblCellLocation, "",
                System.Type.Missing, System.Type.Missing, System.Type.Missing,
                System.Type.Missing, 8) as Microsoft.Office.Interop.Excel.Range;

            string outputAddress = ExcelSheetViewModel.GetAddress(ex);

            var value = this.ExcelViewModel.GetRangeValue(outputAddress, "");

            if (!String.IsNullOrEmpty(value))
            {
                //<@c@> : 콤마 치환
                refCellNameArray = (value.Replace("<@c@>", ",").Split(new char[] { ',' }));
            }

            this.Left = currentLeft;
            this.Top = currentTop; 
            
            return refCellNameArray;
        }

        /// <summary>
        /// Hides the window while DSViewModel.OnRefCell lets the user choose an output cell. If the
        /// dataset's output address then differs from before and is not empty, the new target
        /// address is written into the editor's item (passed by ref) and the data is written out.
        /// OutputDataset's completion callback shows the window again. Otherwise the window is
        /// shown modally at once.
        /// </summary>
        private void RefCellLocationCliecked(ref SimpleDataset dataset)
        {
            try
            {
                this.Hide();

                DatasetModel _DsModel = this.MigrationDatasetSingle(dataset, true) as DatasetModel;

                string oldOutputAddress = _DsModel.OutputAddress;

                this.ExcelViewModel.DSViewModel.OnRefCell(this.ActiveBookModel, _DsModel, _DsModel.DSRef);

                if (!String.IsNullOrEmpty(_DsModel.OutputAddress) && oldOutputAddress != _DsModel.OutputAddress)
                {
                    dataset.OutputLocation = _DsModel.DSRef.TargetAddress;
                    OutputDataset(_DsModel);
                }
                else
                    this.ShowDialog();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Dispatches the editor's dataset context-menu commands by their fixed command strings; an
        /// unknown string does nothing.
        /// </summary>
        private void DatasetContextMenuCliecked(string menuString, SimpleDataset dataset)
        {
            try
            {
                switch (menuString)
                {
                    case "cmdNewMeta":
                        this.ExcuteMetaDataset(dataset);
                        break;
                    case "cmdCopyMeta":
                        this.CopyMetaDataset(dataset);
                        break;
                    case "cmdRefresh":
                        this.DatasetRefressh(dataset);
                        break;
                    case "cmdMove":
                        this.DatasetOutputLocationMove(dataset);
                        break;
                    case "cmdShowQueryMonitor":
                        this.ExcelViewModel.DSViewModel.ShowQueryMonitor();
                        break;
                    case "cmdRemove":
                        
                        // Removes the dataset by code from the book's collection only; the
                        // editor's list is not changed here.
                        this.ExcelViewModel.Activebook.DataSets.Remove(dataset.Code);

                        break;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The event's Tag holds a serialized TableInfo. Depending on the event type, a
        /// table-definition sheet or a CRUD template sheet is added to the active workbook, and a
        /// confirmation naming the table is shown, owned by this window's handle. Other event types
        /// only deserialize the tag.
        /// </summary>
        private void TableDocumentMenuCliecked(QueryEvent.QueryEventArgs args)
        {
            try
            {
                TableInfo tableinfo = TableInfo.Deserialize(args.Tag.ToString());

                var hwnd = new WindowInteropHelper(this).Handle;

                if (args.EventType == QueryEvent.QueryEventType.TableInfo)
                {
                    this.ExcelViewModel.DSViewModel.CreateTableDefinitionSheet(ActiveBook, tableinfo);

                    this.ExcelViewModel.ShowMessageBox(
                        string.Format(LanguageManager.msgCreateTableInfo, tableinfo.Name)
                        , "", MessageBoxButton.OK, (int)hwnd, "");
                }
                else if (args.EventType == QueryEvent.QueryEventType.CRUDTemplate)
                {
                    this.ExcelViewModel.DSViewModel.CreateCRUDTemplateSheet(ActiveBook, tableinfo);

                    this.ExcelViewModel.ShowMessageBox(
                        string.Format(LanguageManager.msgCreateCRUDSheet, tableinfo.Name)
                        , "", MessageBoxButton.OK, (int)hwnd, "");
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Runs when the dataset window opened from here closes. It takes DSViewModel.LastDataset,
        /// clears the output addresses on it and on the book's copy with the same code, and
        /// converts it into a SimpleDataset. That item replaces the editor item with a matching
        /// code, ignoring case, or is appended when none matches. The new item's output location is
        /// cleared, so it appears without one.
        /// </summary>
        private void MetaWindowClosedEvent()
        {
            try
            {
                DatasetModel _NewDataset = this.ExcelViewModel.DSViewModel.LastDataset;

                //추가시 서식 적용된 범위 제거
                _NewDataset.DSRef.OutputRangeAddress = null;

                //신규 추가시 데이터셋 null처리
                if (_NewDataset != null)
                {
                    // Indexed directly by code, so the dataset must already be in the book's
                    // collection when the dataset window closes.
                    DatasetModel srcDataset = this.ExcelViewModel.Activebook.DataSets[_NewDataset.Code];
                    srcDataset.DSRef.OutputRangeAddress = null;
                    srcDataset.OutputAddress = null;

                    //Dataset from QueryEditor
                    bool bFind = false;

                    var qeDatasetItem = (SimpleDataset)MigrationDatasetSingle(_NewDataset, false);

                    for (int i = 0; i < MainFrameViewModel.DatasetItems.Count; i++)
                    {
                        if (String.Compare(MainFrameViewModel.DatasetItems[i].Code, qeDatasetItem.Code, true) == 0)
                        {
                            MainFrameViewModel.DatasetItems[i] = qeDatasetItem;
                            bFind = true;
                            break;
                        }
                    }

                    qeDatasetItem.OutputLocation = null;

                    if (!bFind) MainFrameViewModel.DatasetItems.Add(qeDatasetItem);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// A null dataset opens the dataset window for a new meta dataset. Otherwise the book's
        /// dataset with the same name is opened for editing with its own source type. IsNewMeta is
        /// set to match each case.
        /// </summary>
        private void ExcuteMetaDataset(SimpleDataset dataset)
        {
            try
            {
                if (dataset == null)
                {
                    this.ExcelViewModel.ShowDatasetWindow(true, enDataSourceType.Meta);
                    this.ExcelViewModel.DSViewModel.IsNewMeta = true;
                }
                else
                {
                    var refDataset = this.ActiveBookModel.GetDataset(dataset.Name);

                    this.ExcelViewModel.DSViewModel
                        .ShowDatasetWindow(this.ActiveBookModel, refDataset, refDataset.SourceType);
                    this.ExcelViewModel.DSViewModel.IsNewMeta = false;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Copies the book dataset with the item's name: the clone gets a name from MakeDatasetName
        /// that does not clash with the editor's list and a fresh key from GetUniqueKey with the
        /// "DS" prefix. It is added to DSViewModel's dataset collection, then converted and
        /// appended to the editor's list.
        /// </summary>
        private void CopyMetaDataset(SimpleDataset dataset)
        {
            DatasetModel dm = null;
            DatasetModel _NewDataset = null;

            try
            {
                dm = this.ActiveBookModel.GetDataset(dataset.Name);

                if (dm != null)
                {
                    #region Model copy
                    _NewDataset = dm.Clone();
                    _NewDataset.Name =
                            SimpleDataset.MakeDatasetName(dataset.Name, MainFrameViewModel.DatasetItems);
                    _NewDataset.Code = MTXEncoder.GetUniqueKey("DS");

                    this.ExcelViewModel.DSViewModel.DataSets.Add(_NewDataset.Code, _NewDataset);
                    #endregion
                }

                SimpleDataset NewDatasetL = 
                    (SimpleDataset)this.MigrationDatasetSingle(_NewDataset, false);

                // A name that is not in the book copies nothing, and its conversion gives null.
                if (NewDatasetL != null) this.MainFrameViewModel.DatasetItems.Add(NewDatasetL);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 새로고침 수행
        /// </summary>
        private void DatasetRefressh(SimpleDataset dataset)
        {
            try
            {
                //Refresh를 하면 input, output 관련해서 창을 띄우지 않고
                ExcelViewModel.DSViewModel.IsNewMeta = false;

                this.Hide();

                DatasetModel seldm = null;

                if (dataset.DataType == enDataType.DataBase)
                {
                    seldm = (DatasetModel)this.MigrationDatasetSingle(dataset);
                }
                else if (dataset.DataType == enDataType.WebQuery)
                {
                    foreach (var v in this.ExcelViewModel.Activebook.DataSets)
                    {
                        DatasetModel dm1 = v.Value;
                        if (String.Compare(dm1.Code, dataset.Code, true) == 0)
                        {
                            seldm = dm1;
                            break;
                        }
                    }

                    seldm.Name = dataset.Name;
                    seldm.DataOnly = dataset.DataOnly;
                    // DisplayHeader follows DataOnly, the same mapping the conversion methods use.
                    seldm.DSRef.OutputProperty.DisplayHeader = dataset.DataOnly;
                }

                OutputDataset(seldm);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Activates the sheet that holds the dataset's output and selects its output range, so the
        /// user can see where the data lands. A dataset with no reference changes nothing.
        /// </summary>
        private void DatasetOutputLocationMove(SimpleDataset dataset)
        {
            Microsoft.Office.Interop.Excel.Worksheet _Worksheet = null;
            Microsoft.Office.Interop.Excel.Range _Range = null;

            try
            {
                DatasetModel _DsModel = (DatasetModel)this.MigrationDatasetSingle(dataset);

                DatasetRef _DatasetRef = this.ActiveBookModel.DatasetRefs.GetRefrenceOne(_DsModel);

                if (_DatasetRef != null)
                {
                    _Worksheet = _DatasetRef.TargetSheet;

                    _Worksheet.Activate();

                    _Range = _Worksheet.Range[_DatasetRef.OutputRangeAddress];

                    _Range.Select();
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Only the range's COM object is released here, in finally, so it happens even
                // when activation or selection throws.
                if (_Range != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(_Range);
            }
        }

        /// <summary>
        /// Fills each query variable's initial value from the workbook. The first character of the
        /// name is dropped and the rest is read as a range name. For example, "#StartDate" reads
        /// the range "StartDate". An exception on any variable stops the loop, and the later
        /// variables keep their old values.
        /// </summary>
        private void CheckNameDefineVariables(ref ObservableCollection<Variable> args)
        {
            try
            {
                foreach (Variable v in args)
                {
                    //name은 #으로 시작 하므로 제외
                    string name = v.Name.Remove(0, 1);
                    string value = ExcelViewModel.GetRangeValue(name, "");
                    v.InitValue = value;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Records one executed query in the Excel view model's query queue, with the dataset's
        /// name, connection code and bound SQL. The end time is the status's ReceiveStartTime, and
        /// the record count is 0 when no data table came back.
        /// </summary>
        private void AddQueryMonitor(SimpleDataset dataset, RequestArgs args)
        {
            try
            {
                System.IFormatProvider culture = ExcelViewModel.GetCultureInfo();

                QueryItem queryItem = new QueryItem(culture);
                queryItem.DatasetName = dataset.Name;
                queryItem.ConnectionCode = dataset.DBMSCode;
                queryItem.QueryStartTime = args.Status.RequestStartTime;
                queryItem.QueryEndTime = args.Status.ReceiveStartTime;

                if (args.DataTable != null)
                    queryItem.RecordCount = args.DataTable.Rows.Count;
                else
                    queryItem.RecordCount = 0;

                queryItem.SQLText = dataset.BindQueryString;

                ExcelViewModel.QueryItems.Enqueue(queryItem);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Converts one dataset in either direction. With bOriginModel true, a SimpleDataset
        /// becomes a DatasetModel with its output reference prepared. With false, a DatasetModel
        /// becomes a SimpleDataset that carries the repository settings. Any exception gives null,
        /// which callers that cast the result must allow for.
        /// </summary>
        private object MigrationDatasetSingle(object srcDataset, bool bOriginModel = true)
        {
            object retDataset = null;

            Microsoft.Office.Interop.Excel.Range _ActiveRange = null;
            Microsoft.Office.Interop.Excel.Worksheet _ActiveSheet = null;

            try
            {
                //Sheet Object존재 여부 확인 및 그에 따른 DatasetRef객체 생성
                BookViewModel.UpdateDatasetRefInfo(ExcelViewModel.Activebook, ExcelViewModel.Activebook.DataSets);

                if (bOriginModel) //Origin == true : SimpleDataset -> DatasetModel
                {
                    SimpleDataset _SimpleDataset = srcDataset as SimpleDataset;

                    DatasetModel _Datasetmodel = new DatasetModel();

                    // Database items are built afresh from the item's fields. Web-query items use
                    // the book's existing model with the same name. Any other data type leaves a
                    // new empty model.
                    if (_SimpleDataset.DataType == enDataType.DataBase)
                    {
                        _Datasetmodel.SourceType = enDataSourceType.Meta;

                        _Datasetmodel.Code = _SimpleDataset.Code;
                        _Datasetmodel.Name = _SimpleDataset.Name;
                        _Datasetmodel.DBType = (IXRIRIA.ZENRELIO.Core.enDBType)_SimpleDataset.DBMSType;
                        _Datasetmodel.ConnectionCode = _SimpleDataset.DBMSCode;
                        _Datasetmodel.ConnectionName = _SimpleDataset.DBMSName;
                        _Datasetmodel.ServiceID = _SimpleDataset.DBMSSID;
                        _Datasetmodel.OwnerCode = _SimpleDataset.DBMSOID;
                        _Datasetmodel.SourceSQL = _SimpleDataset.QueryString;
                        _Datasetmodel.BindSQL = _SimpleDataset.BindQueryString;

                        _Datasetmodel.OutputType = (enOutputType)_SimpleDataset.OutputType;
                        _Datasetmodel.OutputAddress = _SimpleDataset.OutputLocation;
                        
                        _Datasetmodel.DataOnly = _SimpleDataset.DataOnly;

                        _Datasetmodel.MappingFields = _SimpleDataset.Fields;
                    }
                    else if (_SimpleDataset.DataType == enDataType.WebQuery)
                    {
                        _Datasetmodel = this.ActiveBookModel.GetDataset(_SimpleDataset.Name);
                    }

                    //Data Output Property
                    if (_Datasetmodel.OutputType == enOutputType.Empty)
                    {
                        DatasetRef dsRef = this.ExcelViewModel.GetDatasetRef(_Datasetmodel);

                        if (dsRef == null)
                        {
                            this.ActiveBookModel.DatasetRefs.RemoveDatasetRef(_Datasetmodel, dsRef);
                        }
                    }
                    else
                    {
                        // With no output address, a new reference is made at Excel's active cell
                        // with a copy of the default output properties, so output goes where the
                        // cursor is. Copying keeps the default from being changed through this
                        // dataset.
                        if (String.IsNullOrEmpty(_Datasetmodel.OutputAddress))
                        {
                            _ActiveRange = this.ExcelViewModel.ExcelApp.ActiveCell;
                            _ActiveSheet = _ActiveRange.Parent as Microsoft.Office.Interop.Excel.Worksheet;

                            _Datasetmodel.DSRef = new DatasetRef(
                                _ActiveSheet, _ActiveRange, ExcelViewModel.Model.DefaultOutputProperty.Clone());
                        }
                        else
                        {
                            _Datasetmodel.DSRef = this.ExcelViewModel.GetDatasetRef(_Datasetmodel);
                        }

                        _Datasetmodel.DSRef.OutputProperty.OutputType = _Datasetmodel.OutputType;
                        _Datasetmodel.DSRef.OutputRangeAddress = _Datasetmodel.OutputAddress;
                        // DisplayHeader is driven by DataOnly in every conversion in this class.
                        _Datasetmodel.DSRef.OutputProperty.DisplayHeader = _Datasetmodel.DataOnly;
                    }

                    retDataset = _Datasetmodel;
                }
                else //input == DatasetModel, output == SimpleDataset
                {
                    DatasetModel _Datasetmodel = srcDataset as DatasetModel;

                    DatasetRef dsRef = this.ExcelViewModel.GetDatasetRef(_Datasetmodel);

                    SimpleDataset _SimpleDataset = new SimpleDataset();

                    // Meta sources become DataBase items and carry their mapping fields; File
                    // sources become WebQuery items without fields; other source types keep the
                    // SimpleDataset's default data type.
                    if (_Datasetmodel.SourceType == enDataSourceType.Meta)
                    {
                        _SimpleDataset.DataType = enDataType.DataBase;
                        _SimpleDataset.Fields = _Datasetmodel.MappingFields;
                    }
                    else if (_Datasetmodel.SourceType == enDataSourceType.File)
                        _SimpleDataset.DataType = enDataType.WebQuery;

                    _SimpleDataset.Code = _Datasetmodel.Code;
                    _SimpleDataset.Name = _Datasetmodel.Name;

                    _SimpleDataset.DBMSType = (int)_Datasetmodel.DBType;
                    _SimpleDataset.DBMSCode = _Datasetmodel.ConnectionCode;
                    _SimpleDataset.DBMSName = _Datasetmodel.ConnectionName;
                    _SimpleDataset.DBMSSID = _Datasetmodel.ServiceID;
                    _SimpleDataset.DBMSOID = _Datasetmodel.OwnerCode;
                    _SimpleDataset.QueryString = _Datasetmodel.SourceSQL;
                    _SimpleDataset.BindQueryString = _Datasetmodel.BindSQL;
                    _SimpleDataset.DataOnly = _Datasetmodel.DataOnly;

                    // The reference must exist, since its output type and addresses are read
                    // without a check; a missing one ends in the catch and a null result.
                    _SimpleDataset.OutputType = (IXRIRIA.ZENRELIO.Core.Data.SimpleDatasetModel.enOutputType)dsRef.OutputProperty.OutputType;

                    // A target address containing the text "REF" is passed through unchanged as
                    // the location; any other address is replaced by the reference's output range
                    // address.
                    if (dsRef.TargetAddress.Contains("REF"))
                    {
                        _SimpleDataset.OutputLocation = dsRef.TargetAddress;
                        try
                        {
                            // Each log call has its own empty catch, so a logging failure cannot
                            // stop the conversion.
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", 
                                MTXTrace.enDebugType.Information,
                                $"MigrationDatasetSingle dsRef.TargetAddress : {dsRef.TargetAddress}");
                        }
                        catch 
                        { }
                    }
                    else
                    {
                        _SimpleDataset.OutputLocation = dsRef.OutputRangeAddress;
                        try
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule",
                                MTXTrace.enDebugType.Information,
                                $"MigrationDatasetSingle dsRef.OutputRangeAddress : {dsRef.OutputRangeAddress}");
                        }
                        catch
                        { }
                    }


                    // Every converted item carries its own repository settings object, built fresh
                    // on each call.
                    _SimpleDataset.RepoProperty = GetRepositoryProperty();

                    retDataset = _SimpleDataset;
                }

            }
            catch (Exception ex)
            {
            }

            return retDataset;
        }

        /// <summary>
        /// Converts the whole collection. With bOriginModel true, the book's collection is made to
        /// match the editor's list. With false, a new list is built from the book. For example, if
        /// the book holds DS1 and DS2 and the list holds DS1 and DS3, then DS2 is removed, DS1 is
        /// updated from its item, and DS3 is added if it is a DataBase item.
        /// </summary>
        private object MigrationDatasetCollection(bool bOriginModel = true)
        {
            object retDataset = null;

            Microsoft.Office.Interop.Excel.Range _ActiveRange = null;
            Microsoft.Office.Interop.Excel.Worksheet _ActiveSheet = null;

            try
            {
                //Sheet Object존재 여부 확인 및 그에 따른 DatasetRef객체 생성
                BookViewModel.UpdateDatasetRefInfo(ExcelViewModel.Activebook, ExcelViewModel.Activebook.DataSets);

                if (bOriginModel) //Origin == true : SimpleDataset -> DatasetModel
                {
                    DatasetCollection _Datasets = this.ActiveBookModel.DataSets;
                    // The collection is updated in place, so it is returned even when a later
                    // step throws; the caller then keeps the book's datasets instead of null.
                    retDataset = _Datasets;

                    ObservableCollection<SimpleDataset> srcList = MainFrameViewModel.DatasetItems;

                    List<string> removeMetaCode = new List<string>(10);

                    //최초 로드된 Dataset의 code없는것은 제거
                    if (srcList.Count != 0)
                    {
                        foreach (var v in _Datasets)
                        {
                            bool bFind = false;

                            for (int i = 0; i < srcList.Count; i++)
                            {
                                if (string.Compare(srcList[i].Code, v.Key, true) == 0)
                                {
                                    bFind = true;
                                    break;
                                }
                            }

                            if (!bFind) removeMetaCode.Add(v.Key);
                        }
                    }
                    else
                    {
                        foreach (var v in _Datasets)
                        {
                            removeMetaCode.Add(v.Key);
                        }
                    }

                    for (int i = 0; i < removeMetaCode.Count; i++)
                    {
                        string key = removeMetaCode[i];

                        _Datasets.Remove(key);
                    }

                    foreach (var v in srcList)
                    {
                        DatasetModel _Datasetmodel = null;

                        // For existing datasets, DataBase items overwrite all connection, query
                        // and output fields. WebQuery items change only the name and DataOnly, so
                        // their source settings stay as the book had them.
                        if (_Datasets.ContainsKey(v.Code))
                        {
                            _Datasets.TryGetValue(v.Code, out _Datasetmodel);

                            if (_Datasetmodel != null)
                            {
                                if (v.DataType == enDataType.DataBase)
                                {
                                    _Datasetmodel.Name = v.Name;
                                    _Datasetmodel.DBType = (IXRIRIA.ZENRELIO.Core.enDBType)v.DBMSType;
                                    _Datasetmodel.ConnectionCode = v.DBMSCode;
                                    _Datasetmodel.ConnectionName = v.DBMSName;
                                    _Datasetmodel.ServiceID = v.DBMSSID;
                                    _Datasetmodel.OwnerCode = v.DBMSOID;
                                    _Datasetmodel.SourceSQL = v.QueryString;
                                    _Datasetmodel.BindSQL = v.BindQueryString;
                                    _Datasetmodel.DataOnly = v.DataOnly;

                                    _Datasetmodel.OutputType = (enOutputType)v.OutputType;
                                    _Datasetmodel.OutputAddress = v.OutputLocation;
                                    _Datasetmodel.MappingFields = v.Fields;
                                }

                                if (v.DataType == enDataType.WebQuery)
                                {
                                    _Datasetmodel.Name = v.Name;
                                    _Datasetmodel.DataOnly = v.DataOnly;
                                }

                                //Data Output Property
                                if (_Datasetmodel.OutputType == enOutputType.Empty)
                                {
                                    // Setting the output type to Empty drops the dataset's
                                    // existing output reference from the book.
                                    DatasetRef dsRef = this.ExcelViewModel.GetDatasetRef(_Datasetmodel);

                                    if (dsRef != null)
                                        this.ActiveBookModel.DatasetRefs.RemoveDatasetRef(_Datasetmodel, dsRef);
                                }
                                else
                                {
                                    // As in MigrationDatasetSingle, a dataset with no output
                                    // address gets a reference at Excel's active cell using a copy
                                    // of the default output properties.
                                    if (String.IsNullOrEmpty(_Datasetmodel.OutputAddress))
                                    {
                                        _ActiveRange = this.ExcelViewModel.ExcelApp.ActiveCell;
                                        _ActiveSheet = _ActiveRange.Parent as Microsoft.Office.Interop.Excel.Worksheet;

                                        _Datasetmodel.DSRef = new DatasetRef(_ActiveSheet,
                                            _ActiveRange, ExcelViewModel.Model.DefaultOutputProperty.Clone());
                                    }
                                    else
                                    {
                                        _Datasetmodel.DSRef = this.ExcelViewModel.GetDatasetRef(_Datasetmodel);
                                    }

                                    _Datasetmodel.DSRef.OutputProperty.OutputType = _Datasetmodel.OutputType;
                                    _Datasetmodel.DSRef.OutputRangeAddress = _Datasetmodel.OutputAddress;
                                    _Datasetmodel.DSRef.OutputProperty.DisplayHeader = _Datasetmodel.DataOnly;

                                    //해당 Dataset을 완전히 제거하려면
                                    if (String.IsNullOrEmpty(v.OutputLocation))
                                    {
                                        // All three addresses are cleared, so a dataset whose
                                        // location was emptied in the editor no longer points to
                                        // any output cell.
                                        _Datasetmodel.OutputAddress = null;

                                        _Datasetmodel.DSRef.OutputRangeAddress = null;

                                        _Datasetmodel.DSRef.TargetAddress = null;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Only DataBase items are created as new book datasets; a WebQuery
                            // item whose code is not in the book is skipped.
                            _Datasetmodel = new DatasetModel();

                            if (v.DataType == enDataType.DataBase)
                            {
                                _Datasetmodel.SourceType = enDataSourceType.Meta;

                                _Datasetmodel.Code = v.Code;
                                _Datasetmodel.Name = v.Name;
                                _Datasetmodel.DBType = (IXRIRIA.ZENRELIO.Core.enDBType)v.DBMSType;
                                _Datasetmodel.ConnectionCode = v.DBMSCode;
                                _Datasetmodel.ConnectionName = v.DBMSName;
                                _Datasetmodel.ServiceID = v.DBMSSID;
                                _Datasetmodel.OwnerCode = v.DBMSOID;
                                _Datasetmodel.SourceSQL = v.QueryString;
                                _Datasetmodel.BindSQL = v.BindQueryString;
                                _Datasetmodel.DataOnly = v.DataOnly;

                                // MetaXML is copied only when a dataset is created; updates to an
                                // existing dataset leave its SourceXML as it was.
                                _Datasetmodel.SourceXML = v.MetaXML;

                                _Datasetmodel.OutputType = (enOutputType)v.OutputType;
                                _Datasetmodel.OutputAddress = v.OutputLocation;

                                // Unlike the update path, there is no active-cell fallback here;
                                // the reference comes from GetDatasetRef and must exist.
                                _Datasetmodel.DSRef = this.ExcelViewModel.GetDatasetRef(_Datasetmodel);
                                _Datasetmodel.DSRef.OutputProperty.OutputType = _Datasetmodel.OutputType;
                                _Datasetmodel.DSRef.OutputRangeAddress = _Datasetmodel.OutputAddress;
                                _Datasetmodel.DSRef.OutputProperty.DisplayHeader = _Datasetmodel.DataOnly;

                                _Datasetmodel.MappingFields = v.Fields;

                                _Datasets.Add(v.Code, _Datasetmodel);
                            }
                        }
                    }

                    retDataset = _Datasets;
                }
                else //input == DatasetCollection, output == ObservableCollection<SimpleDataset>
                {
                    // One item per book dataset, in the collection's enumeration order. Here
                    // mapping fields are copied for every source type, whereas the single
                    // conversion copies them only for Meta sources.
                    retDataset = new ObservableCollection<SimpleDataset>();

                    DatasetCollection _Model = ExcelViewModel.Activebook.DataSets;

                    foreach (var v in _Model)
                    {
                        DatasetModel _Datasetmodel = v.Value;

                        DatasetRef dsRef = this.ExcelViewModel.GetDatasetRef(_Datasetmodel);

                        SimpleDataset _SimpleDataset = new SimpleDataset();

                        if (_Datasetmodel.SourceType == enDataSourceType.Meta)
                            _SimpleDataset.DataType = enDataType.DataBase;
                        else if (_Datasetmodel.SourceType == enDataSourceType.File)
                            _SimpleDataset.DataType = enDataType.WebQuery;

                        _SimpleDataset.DBMSType = (int)_Datasetmodel.DBType;
                        _SimpleDataset.Code = _Datasetmodel.Code;
                        _SimpleDataset.Name = _Datasetmodel.Name;
                        _SimpleDataset.DBMSCode = _Datasetmodel.ConnectionCode;
                        _SimpleDataset.DBMSName = _Datasetmodel.ConnectionName;
                        _SimpleDataset.DBMSSID = _Datasetmodel.ServiceID;
                        _SimpleDataset.DBMSOID = _Datasetmodel.OwnerCode;

                        _SimpleDataset.QueryString = _Datasetmodel.SourceSQL;
                        _SimpleDataset.BindQueryString = _Datasetmodel.BindSQL;
                        _SimpleDataset.DataOnly = _Datasetmodel.DataOnly;

                        _SimpleDataset.OutputType = (IXRIRIA.ZENRELIO.Core.Data.SimpleDatasetModel.enOutputType)dsRef.OutputProperty.OutputType;

                        // The same rule as the single conversion: a target address containing
                        // "REF" is used as it stands, and any other address gives way to the
                        // output range address.
                        if (dsRef.TargetAddress.Contains("REF"))
                        {
                            _SimpleDataset.OutputLocation = dsRef.TargetAddress;
                            try
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule",
                                    MTXTrace.enDebugType.Information,
                                    $"MigrationDatasetCollection dsRef.TargetAddress : {dsRef.TargetAddress}");
                            }
                            catch
                            { }
                        }
                        else
                        {
                            _SimpleDataset.OutputLocation = dsRef.OutputRangeAddress;
                            try
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule",
                                    MTXTrace.enDebugType.Information,
                                    $"MigrationDatasetCollection dsRef.OutputRangeAddress : {dsRef.OutputRangeAddress}");
                            }
                            catch
                            { }
                        }

                        _SimpleDataset.RepoProperty = GetRepositoryProperty();

                        _SimpleDataset.Fields = _Datasetmodel.MappingFields;

                        (retDataset as ObservableCollection<SimpleDataset>).Add(_SimpleDataset);
                    }
                }
            }
            catch (Exception ex)
            {
            }

            // With bOriginModel false it returns null when any step throws, so a caller that
            // casts the result must expect null rather than an empty collection; with true it
            // returns the book's collection as far as it was updated.
            return retDataset;
        }

        #region Common

        /// <summary>
        /// ToRepositoryProperty
        /// </summary>
        /// <returns>the property</returns>
        private RepositoryProperty GetRepositoryProperty()
        {
            // Returns null when the Excel view model or its settings are missing, or when copying
            // throws. Otherwise it returns a new object built from the add-in's current settings,
            // with the repository DB type and schema type cast to the core enums.
            RepositoryProperty property = null;

            try
            {
                if (ExcelViewModel == null || ExcelViewModel.Property == null) return property;

                property = new RepositoryProperty();
                property.UserID = ExcelViewModel.Property.UserCode;
                property.OrgCode = ExcelViewModel.Property.OrgCode;
                property.DBType = (IXRIRIA.ZENRELIO.Core.enDBType)ExcelViewModel.Property.RepositoryDBType;
                property.ServerURL = ExcelViewModel.Property.ServerURL;
                property.SQLSyntaxCheckURL = ExcelViewModel.Property.SQLErrorCheckURL;
                property.iBIGServiceURL = ExcelViewModel.Property.iBIGServiceURL;
                property.LanguageCode = ExcelViewModel.Property.LanguageCode;
                property.SchemaType = (IXRIRIA.ZENRELIO.Core.enSchemaMethod)ExcelViewModel.Property.SchemaType;
            }
            catch (Exception ex)
            {
            }

            return property;
        }

        /// <summary>
        /// Writes the dataset's data to its output reference and runs the callback below once
        /// writing completes. The name of the active sheet is taken first, since writing can switch
        /// to another sheet.
        /// </summary>
        private void OutputDataset(DatasetModel ds)
        {
            try
            {
                //이전 시트를 활성화(output에 따른 시트 변경 발생)
                string prevSheetName = ExcelViewModel.ActiveSheet.Name;

                System.Action callbackOutputCompleted = () =>
                {
                    // Chart output with DisplayHeader set gets an AutoFilter on the target range,
                    // added only when the sheet has no AutoFilter yet, so an existing filter is
                    // kept.
                    if (ds.DSRef.OutputProperty.OutputType == enOutputType.Chart && ds.DSRef.OutputProperty.DisplayHeader)
                    {
                        bool bAutoFilter = (bool)InvokeHelper
                            .GetPropertyValue(ds.DSRef.TargetSheet, "AutoFilterMode");

                        if (!bAutoFilter)
                            InvokeHelper.InvokeMethod(ds.DSRef.Target, "AutoFilter", null);
                    }

                    bool bOldEnableEvents = ExcelViewModel.ExcelApp.EnableEvents;
                    // Excel events are off while the previous sheet is activated again, so
                    // sheet-activation handlers do not fire; the old EnableEvents setting is then
                    // restored rather than forced to true.
                    ExcelViewModel.ExcelApp.EnableEvents = false;
                    ExcelViewModel.ActivateSheet(prevSheetName);
                    ExcelViewModel.ExcelApp.EnableEvents = bOldEnableEvents;

                    // Brings back the window that refresh or reference-cell selection hid, shown
                    // modally again.
                    if (this.Visibility == Visibility.Hidden)
                        this.ShowDialog();
                };

                // References are refreshed against the current sheets just before writing, so the
                // write uses up-to-date target ranges.
                BookViewModel.UpdateDatasetRefInfo(
                    ExcelViewModel.Activebook, ExcelViewModel.Activebook.DataSets);

                ExcelViewModel.WriteData(this.ActiveBookModel, ds,
                    ds.DSRef, callbackOutputCompleted);
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        /// <summary>
        /// Together with Window_Deactivated, this keeps the window on top of other windows only
        /// while it has focus.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            this.Topmost = true;
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
            this.Topmost = false;
        }
    }
}
