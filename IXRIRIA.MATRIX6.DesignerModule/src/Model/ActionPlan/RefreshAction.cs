/*
 * Refreshes a workbook's data sets named in DataSets. Commas separate the names, '@' splits them
 * into groups that run one after another, and an entry starting with '%' is replaced by text
 * fetched from the address that follows it. Execute resolves the names, checks variables, binds
 * each data set's SQL, raises the before-refresh event, then hands the first group to the view
 * model's ExecuteDataset with a callback that starts the next group or finishes. Once set up, the
 * run ends in one closure that restores the sheet, copies errors into the file arguments, raises
 * completion and releases a waiting thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Windows;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.DesignerModule.Views;
using System.Threading;
using System.Windows.Threading;


namespace IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan
{
    #region RefreshAction

    [DataContract]
    public class RefreshAction : ActionItem
    {
        //Actionの名前
        public const string RefreshActionName = "Refresh";

        /// <summary>
        /// Assigned by Execute and PrivacyCheck, and read by NotNullCheck, VariableCheck and
        /// GetDataSetNameRange. Calling those first leaves these fields null unless the ViewModel
        /// and Property setters were used.
        /// </summary>
        private BelveLiaViewModel _vm;
        private MatrixProperty _property;
        /// <summary>
        /// Lives from just before the data set run until doAfterAction restores and disposes it.
        /// </summary>
        private Helper.SheetInfoHelper _shinfo;

        public MatrixProperty Property
        {
            get { return _property; }
            set { _property = value; }
        }

        /// <summary>
        /// VMへの参照
        /// </summary>
        public BelveLiaViewModel ViewModel
        {
            get { return _vm; }
            set { _vm = value; }
        }

        #region プロパティ(基底クラスのオーバーライド)
        public override string HelpText
        {
            get
            {
                return LanguageManager.msgDataRefresh;
            }
        }

        //Serialize
        #region 基本データ

        //Addressベースのデータ
        /// <summary>
        /// 対象データセット(Data)
        /// DataSet名,DataSet名,DataSet名
        /// </summary>
        public string DataSets
        {
            get
            {
                return getParamString("DataSets", "");
            }
            set
            {
                setParam("DataSets", value);
            }
        }
        #endregion

        //Serialize=false(編集用)
        #region 編集用
        //なし
        #endregion

        #endregion

        public RefreshAction()
        {
            Name = RefreshActionName;
            // With ASyncExecute true, Execute creates no wait event and returns as soon as
            // ExecuteDataset returns.
            ASyncExecute = true;
        }
        
        /// <summary>
        /// DataSet名称変更
        /// </summary>
        public void RenameDataset(string oldName, string newName)
        {
            // Renames exact matches, ignoring case, including names on either side of a '@'
            // group separator.
            try
            {
                // Worked example: DataSets "A,b@C" renamed from "B" to "X" becomes "A,X@C".
                // Entries and separators keep their order, and an empty DataSets is left
                // untouched.
                if (!string.IsNullOrEmpty(DataSets))
                {
                    List<string> targets = (from _s in DataSets.Split(',') select _s).ToList();
                    string wkdata = string.Empty;
                    for (int idx = 0; idx < targets.Count; idx++)
                    {
                        string target = targets[idx];
                        // Each name within a grouped entry is compared separately.
                        string[] parts = target.Split('@');
                        for (int p = 0; p < parts.Length; p++)
                        {
                            //名称変更
                            if (string.Compare(parts[p], oldName,true) == 0)
                            {
                                parts[p] = newName;
                            }
                        }
                        targets[idx] = string.Join("@", parts);
                    }
                    wkdata = string.Join(",",targets.ToArray());
                    DataSets = wkdata;
                }
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// 更新ボタンの名前
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static string GetDefaultButtonCode(string code)
        {
            // For example, code "S01" gives "BTNS01", which GetSheetCode turns back into "S01".
            return string.Format("BTN{0}", code);
        }

        /// <summary>
        /// 更新ボタンの名前からシートコードを取得する(先頭BTN)
        /// </summary>
        /// <param name="btnCode"></param>
        /// <returns></returns>
        public static string GetSheetCode(string btnCode)
        {
            string wkSheetCd = string.Empty;
            // Only the exact, case-sensitive prefix "BTN" is stripped; "btnS01" or "XS01" yields
            // an empty string.
            if (btnCode.StartsWith("BTN", StringComparison.Ordinal))
                wkSheetCd = btnCode.Substring(3);
            return wkSheetCd;
        }

        /// <summary>
        /// 更新ボタンのボタン名称
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string GetDefaultButtonName(string name)
        {
            // For example, "Sheet1" gives "Sheet1_Refresh".
            return string.Format("{0}_{1}", name, RefreshAction.RefreshActionName);
        }

        // 実行
        public override object Execute(Interface.BelveLiaViewModel vm, BookModel wb, object[] args)
        {
            //true:処理成功
            //false:失敗
            bool result = false;

            MatrixFileArgs fargs = null;
            StatusInfoArgs statusInfo = null;
            AutoResetEvent evt = null;
            Action doAfterAction = null;
            Microsoft.Office.Interop.Excel.Application xlApp = null;
            bool isCancel = false;
            try
            {
                fargs = wb.GetFileArgs();

                // With no DataSets, the action completes at once with result false and touches
                // nothing else.
                if (string.IsNullOrEmpty(this.DataSets))
                {
                    // DataSet未設定
                    RaiseOnExecuteComplete(fargs);
                    return result;
                }

                _vm = vm;

                statusInfo = new StatusInfoArgs(_vm);

                //assign Property object
                _property = (MatrixProperty)IXRIRIA.ZENRELIO.Core.Util.InvokeHelper.GetPropertyValue(vm, "Property");
                // Property and ExcelApp are read from the view model by reflection; the Excel
                // application supplies the active sheet used below.
                xlApp = (Microsoft.Office.Interop.Excel.Application)IXRIRIA.ZENRELIO.Core.Util.InvokeHelper.GetPropertyValue(_vm, "ExcelApp");

                SheetCollection oSheets = wb.Sheets;

                SheetModel xlActiveSheet = null;

                // The model of the sheet active at start is kept; SheetInfoHelper later saves and
                // restores its state.
                xlActiveSheet = oSheets[(Microsoft.Office.Interop.Excel.Worksheet)xlApp.ActiveSheet];

                //OnRefresh開始
                IXRIRIA.ZENRELIO.Core.Util.InvokeHelper.SetPropertyValue(_vm, "IsCancel", false);

                // 本Actionが参照するDataSetの名前一覧を取得
                string ds_datasets = GetDataSetNameRange(DataSets);

                // For example, "A,B@C" gives the groups "A,B" and "C", run in that order; the
                // empty group in "A@@C" is dropped.
                string[] dsgroups = ds_datasets.Split(new string[] { "@" }, StringSplitOptions.RemoveEmptyEntries);

                // dsgroups==1はグループ化されていない設定
                // dsgourpsのすべての対象一覧を作成
                DatasetCollection alldatasets = wb.DataSets.GetDataSets(ds_datasets);

                ExecuteArgs eargs = null;

                Action actDatasetGroup = null;
                DatasetCollection datasets = null;

                // Shared ending for the run: restores the sheet state held in _shinfo, maps any
                // status error onto fargs, raises completion and signals evt so a blocked Execute
                // can return. It is the final callback, and the cancel and error paths below call
                // it directly.
                doAfterAction = delegate()
                {
                    try
                    {
                        //シートプロテクト戻し
                        if (_shinfo != null)
                            _shinfo.RecoverSheetInfo();

                        //エラー確認
                        if (!string.IsNullOrEmpty(statusInfo.ErrorMessage))
                        {
                            // This overwrites any code set earlier. An exception caught below
                            // therefore reaches callers as -101 with its message, when that
                            // message is non-empty, even though statusInfo holds -1.
                            fargs.ErrorMessage = statusInfo.ErrorMessage;
                            fargs.ErrorCode = -101;
                        }

                        RaiseOnExecuteComplete(fargs);

                        IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.INFO, string.Format("#REFRESH_DATA_END#ReportCode:{0}", wb.Code));
                    }
                    catch (Exception ex)
                    {
                        IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERROR, ex.ToString());
                    }
                    finally
                    {
                        // Released in finally, so a waiting Execute wakes even if restoring the
                        // sheet or raising completion failed.
                        if (evt != null)
                            evt.Set();

                        if (_shinfo != null)
                        {
                            // Disposed and cleared so that the next run does not start with this
                            // run's helper.
                            _shinfo.Dispose();
                            _shinfo = null;
                        }
                    }
                };


                // Grouped case: group 0 is prepared now, and actDatasetGroup, passed as the
                // completion callback, advances one group per call. With two groups, the first
                // callback moves to index 1 and runs it, and the second moves to index 2 and calls
                // doAfterAction.
                if (1 < dsgroups.Length)
                {
                    int dsgroupIndex = 0;
                    datasets = BookModel.GetDatasets(alldatasets, dsgroups, wb, dsgroupIndex);

                    actDatasetGroup = delegate()
                    {
                        dsgroupIndex++;

                        // IsCancel was reset to false at the start of Execute, so only a cancel
                        // made during this run stops the chain here.
                        isCancel = (bool)InvokeHelper.GetPropertyValue(_vm, "IsCancel");

                        if (isCancel || dsgroups.Length <= dsgroupIndex)
                        {
                            doAfterAction();
                        }
                        else
                        {
                            try
                            {
                                // The workbook is recalculated before each later group; a failure
                                // is only logged, and the next group still runs.
                                _vm.Calculate();
                            }
                            catch (Exception ex)
                            {
                                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERROR, string.Format("Dataset group Calculate {0}", ex.ToString()));
                            }


                            // An empty later group ends the chain with an error message instead of
                            // running; groups that already ran are not undone.
                            datasets = BookModel.GetDatasets(alldatasets, dsgroups, wb, dsgroupIndex);

                            //条件に合致した分だけ実行する
                            if (datasets.Count() == 0)
                            {
                                // 指定したデータセットがReport内に存在しません。 { 0 }
                                statusInfo.ErrorMessage = LanguageManager.OnRefreshDatasetChange;
                                doAfterAction();

                            }
                            else
                            {
                                // The same callback is passed again, which keeps the chain going
                                // one group at a time without a loop.
                                eargs = new ExecuteArgs(wb, datasets, actDatasetGroup, statusInfo);
                                _vm.ExecuteDataset(eargs);
                            }
                        }
                    };
                }
                else
                {
                    // Ungrouped case: the full resolved list runs in one pass, with doAfterAction
                    // as the callback.
                    datasets = wb.DataSets.GetDataSets(ds_datasets);
                }

                //指定したデータセットが存在しない
                if (datasets.Count <= 0)
                {
                    // If this throws, the catch below finds doAfterAction already assigned and
                    // finishes through it.
                    ExceptionHelper.RaiseException(string.Format(LanguageManager.OnRefreshDatasetChange, ds_datasets), "");
                }

                //変数チェック
                if (!VariableCheck(alldatasets,wb))
                {
                    // Cancels with code 276 and IsCanceled set, finishing through doAfterAction
                    // before any data set runs.
                    fargs.ErrorMessage = LanguageManager.Canceled;
                    fargs.ErrorCode = 276;
                    fargs.IsCanceled = true;
                    doAfterAction();
                    return result;
                }

                // NotNull複数チェック
                this.NotNullCheck(wb, datasets);

                //更新前イベント送出
                _vm.RaiseOnBeforeRefreshData(fargs);

                // A cancel from before-refresh handlers becomes an exception. The run then ends
                // through the catch, with the Canceled text as the error message and, via
                // doAfterAction, code -101.
                if (fargs.Cancel)
                    throw new Exception(LanguageManager.Canceled);

                //プロテクト処理
                if (xlActiveSheet != null)
                    _shinfo = new Helper.SheetInfoHelper(xlActiveSheet.SheetObject);
                else
                    _shinfo = null;

                //データセットをVMにセットして工程開始
                if (actDatasetGroup != null)
                    eargs = new ExecuteArgs(wb, datasets, actDatasetGroup, statusInfo);
                else
                    eargs = new ExecuteArgs(wb, datasets, doAfterAction, statusInfo);
                
                // Only a synchronous run waits: evt is created here, and doAfterAction sets it
                // when the last group or the single run ends.
                if (!ASyncExecute)
                    evt = new AutoResetEvent(false);
                
                _vm.ExecuteDataset(eargs);
                
                if (evt != null)
                    evt.WaitOne();

            }
            catch (Exception ex)
            {
                // Even on failure, completion is raised; doAfterAction runs when it exists so the
                // waiter is released.
                try
                {
                    IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERROR, ex.ToString());
                    // A failure before doAfterAction is created raises completion directly.
                    if (doAfterAction != null)
                    {
                        statusInfo.ErrorCode = -1;
                        statusInfo.ErrorMessage = ex.Message;
                        doAfterAction();
                    }
                    else
                    {
                        // fargs is null only if GetFileArgs itself failed; completion is then
                        // raised with null arguments.
                        if (fargs != null)
                        {
                            fargs.ErrorCode = -1;
                            fargs.ErrorMessage = ex.Message;
                        }
                        RaiseOnExecuteComplete(fargs);
                    }
                }
                catch (Exception ex2)
                {
                    IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERROR, ex2.ToString());
                }
            }

            return result;
        }

        /// <summary>
        /// Runs only when PRIVACY_OPTION is 1; any other value passes at once. Otherwise it binds
        /// the SQL of the first group's data sets and shows the privacy popup over the Excel
        /// window. It returns false only when the popup reports Faile; exceptions are logged and
        /// rethrown.
        /// </summary>
        public bool PrivacyCheck(BookModel wb, MatrixProperty property, BelveLiaViewModel vm)
        {

            try
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.INFO2, "[PRIVACY] RefreshAction  PrivacyCheck START");
                
                if (property.PRIVACY_OPTION != 1)
                    return true;
                
                // Stored before name resolution because GetDataSetNameRange and NotNullCheck read
                // _vm and _property.
                _property = property;
                _vm = vm;

                string ds_datasets = GetDataSetNameRange(DataSets);
                DatasetCollection datasets = wb.DataSets.GetDataSets(ds_datasets);
                string[] dsGroupList = ds_datasets.Split(new string[] { "@" }, StringSplitOptions.RemoveEmptyEntries);
                // Only the first group (index 0) is bound and shown in the popup.
                DatasetCollection group_datasets = BookModel.GetDatasets(datasets, dsGroupList, wb, 0);

                List<DatasetModel> metaChained = this.NotNullCheck(wb, group_datasets);
                PopupWindowResult result = PrivacyPopupWindow.ShowPrivacyPopupWindow(_property, wb.Code, metaChained, wb.BookObject.Application.Hwnd);

                if (result == PopupWindowResult.Faile)
                {
                    IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.INFO2, "[PRIVACY] RefreshAction  PrivacyCheck END PopupWindowResult.Faile");
                    return false;
                }
                
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.INFO2, "[PRIVACY] RefreshAction  PrivacyCheck END PopupWindowResult.Success");
                return true;

            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.INFO2, "RefreshAction  PrivacyCheck END PopupWindowResult.Faile error");
                throw ex;
            }

        }
        //変数チェック
        private bool VariableCheck(DatasetCollection dataset,BookModel wb)
        {
            // Starts as true, so a VarCheck that throws is logged and treated as passing; only an
            // explicit false from VarCheck fails.
            bool result = true;
            try
            {
                result = _vm.VarCheck(dataset, wb);
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERROR, ex.ToString());
            }

            return result;
        }

        //NotNull複数チェック処理
        public List<DatasetModel> NotNullCheck(BookModel wb, DatasetCollection datasets)
        {

            // For each data set, gets a connection and optionally asks the meta server for SQL,
            // waiting for the reply. It then binds the SQL against the book and stores it in
            // BindSQL. Every data set is returned in collection order, with or without a
            // MetaLayout.
            List<DatasetModel> result = new List<DatasetModel>();

            foreach (KeyValuePair<string, DatasetModel> ds in datasets)
            {
                AutoResetEvent sqlEvt = null;
                // A new connection and handler are made per data set, so each handler touches only
                // its own data set and wait event.
                DataSourceBase ds_Connect = _property.GetConnection("");
                
                //以下のコードがないとスレッド内から抜けられない!!
                ds_Connect.ExecuteCompleted += delegate(object s, RequestArgs e)
                {
                    try
                    {
                        // On success, non-empty SQL text is passed through ChangeExtendVariables
                        // into SourceSQL and the response is handed to the layout; empty SQL text
                        // leaves SourceSQL unchanged.
                        if (e.Status.Code == IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                        {
                            IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.INFO2, string.Format("MakeMetaSQL End SQL:{0}", e.SyntaxError.SQLText));
                            if (!string.IsNullOrEmpty(e.SyntaxError.SQLText))
                            {
                                ds.Value.SourceSQL = ds.Value.MetaLayout.ChangeExtendVariables(e.SyntaxError.SQLText);
                                ds.Value.MetaLayout.GetSQLServiceResponse(e.ResponseData);
                            }
                        }
                        else
                        {
                            IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERROR, string.Format("MakeMetaSQL Error Code:{0},Message:{1}", e.Status.Code, e.Status.ErrorMessage));
                        }
                    }
                    catch (Exception ex)
                    {
                        IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ERROR, ex.ToString());
                    }
                    //---------------------------------------
                    // MakeMetaSQL()から戻ってこない場合
                    //・META接続エラー
                    //・META処理でエラーα
                    //これを防ぐ
                    //---------------------------------------
                    sqlEvt.Set();

                };


                if (ds.Value.MetaLayout != null)
                {
                    if (_property.DisableMetaServer == false)
                    {
                        //-----------------------------------------------------
                        // METAサーバー処理する場合
                        sqlEvt = new AutoResetEvent(false);
                        // sqlEvt is assigned before MakeMetaSQL because the handler captures the
                        // variable and sets it when the reply arrives. WaitOne then blocks this
                        // thread until the handler runs, even if handling the reply threw.
                        ds_Connect.MakeMetaSQL(_property.METAServiceURL, ds.Value.MetaLayout.Serialize(true), ds.Value.MetaLayout.DistinctRecord, "", true, 0, this);
                        
                        sqlEvt.WaitOne();
                        //-----------------------------------------------------
                    }
                    else
                    {
                        //-----------------------------------------------------
                        // METAサーバー処理しない場合
                        IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.INFO2, string.Format("DisableMETA MetaLayout.SQLText:[{0}]", ds.Value.MetaLayout.SQLText));
                        IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.INFO2, string.Format("DisableMETA ds.Value.SourceSQL:[{0}]", ds.Value.SourceSQL));
                        
                        // Without the meta server, SourceSQL is kept if already set; otherwise it
                        // falls back to the layout's SQLText.
                        if (string.IsNullOrEmpty(ds.Value.SourceSQL))
                        {
                            if (!string.IsNullOrEmpty(ds.Value.MetaLayout.SQLText))
                                ds.Value.SourceSQL = ds.Value.MetaLayout.SQLText;
                        }
                        
                        IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("i-MATRIX.DesignerModule", IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.INFO2, string.Format("DisableMETA SQLText:[{0}]", ds.Value.SourceSQL));
                    }
                }
                //========================================
                //リモートバインド
                //========================================
                string connectSQLText = this._vm.BindSQLText(ds.Value.SourceSQL, wb.BookObject, ds.Value.MetaLayout, true, false, ds.Value.IsNVarchar);
                
                //------------------------------
                // SQL接続
                //------------------------------
                ds.Value.BindSQL = connectSQLText;

                // Each data set is added after binding, whether or not it had a MetaLayout or the
                // meta call succeeded.
                result.Add(ds.Value);
            }

            return result;
        }

        public override void Cancel()
        {
            base.Cancel();
        }


        /// <summary>
        /// Duplicates the action through an XML round-trip into a new instance.
        /// </summary>
        public override object Clone()
        {
            //ACTION複製
            String serial = Global.SerializeXML<RefreshAction>(this);
            return Global.DeSerializeXML<RefreshAction>(serial);
        }
        
        /// <summary>
        /// Each comma- or '@'-separated name starting with '%' is replaced, throughout the whole
        /// string, by what _vm.GetRangeValue returns for the rest of that name. For example,
        /// "%B2,Sales" becomes "Q1,Sales" when that lookup yields "Q1". Any failure, such as _vm
        /// being null, is swallowed and the string is returned as replaced so far; a null input
        /// returns null.
        /// </summary>
        public string GetDataSetNameRange(string datasets)
        {
            string ds_dtName = datasets;
            try {
                string[] arrDatasets = datasets.Split(new char[] { ',', '@' });
                foreach (string data_name in arrDatasets)
                {
                    if(data_name.StartsWith("%"))
                    {
                        var addrName = _vm.GetRangeValue(data_name.Substring(1), "");
                        ds_dtName = ds_dtName.Replace(data_name, addrName);
                    }
                }
            }catch
            {

            }
            return ds_dtName;
        }

    }

    #endregion


}
