/*
 * Runs the Excel-side work of the workbook view model: condition panels, action event checks,
 * backup files, cell-reference prompts and report popups. Most calls pass straight on to _ac,
 * which checks actions and shows plans, or to _cvm, which runs the condition designer and tracks
 * sheets. Nearly every public method catches its own exceptions, logs them through MTXTrace and
 * returns a default value instead of throwing. Condition calls branch on Property.IsDesignerMode:
 * outside designer mode they raise UI-state commands or call XAPI, and in designer mode they drive
 * the control viewer or _cvm directly. The static backup helpers share one folder rule based on
 * Settings.Default.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule;
using IXRIRIA.MATRIX6.DesignerModule.CommonUI;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.ExcelModule.Properties;
using IXRIRIA.MATRIX6.ExcelModule.UI;
using IXRIRIA.MATRIX6.ExcelModule.UI.Condition;
using IXRIRIA.MATRIX6.ExcelModule.UI.TaskPane;
using Microsoft.Office.Interop.Excel;
using Action = System.Action;
using Application = Microsoft.Office.Interop.Excel.Application;
using Color = System.Drawing.Color;
using Pane = Microsoft.Office.Interop.Excel.Pane;
using PivotField = Microsoft.Office.Interop.Excel.PivotField;
using Window = Microsoft.Office.Interop.Excel.Window;
using MCV.Collection;
using IXRIRIA.MATRIX6.DesignerModule.Plugin;
using DataSet = System.Data.DataSet;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class ExcelViewModel : BelveLiaViewModel
    {
        /// <summary>
        /// V6 버전 메시지 관련 추가
        /// </summary>
        public bool CheckApplicationEditing_Ver6(bool isCheckDesigner = false)
        {
            // Stays false unless editing is detected, so a version skip or a caught exception both
            // tell the caller it may proceed.
            var result = false;
            try
            {
                // An application version of 12 or below skips the editing check entirely and
                // reports false.
                if (Property.AppInfo.Version <= 12)
                {
                    return result;
                }

                // When editing is detected, the user sees the message and true tells the caller to
                // stop.
                if (IsApplicationEditing_Ver6(isCheckDesigner))
                {
                    //i-Matrix에서 작업 중이므로 변경 사항을 저장할 수 없습니다.
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, "IsApplicationEditing_Ver6()");
                    ShowMessageBox(LanguageManager.msgExcelEditing);
                    result = true;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            return result;
        }

        public void SendKey(string key)
        {
            // Starts from the application window handle. In SDI versions the handle is instead
            // read late-bound from the active window's hwnd property.
            int hwnd = _xlapp.Hwnd;

            try
            {
                if (Property.AppInfo.IsSDIVersion())
                    hwnd = (int) (InvokeHelper.GetPropertyValue(_xlapp.ActiveWindow, "hwnd"));
                // Queues a key message carrying the Escape virtual-key code. PostMessage returns
                // without waiting for Excel to process it.
                WinAPI.PostMessage(new IntPtr(hwnd), 0x0100, (int) Keys.Escape, 0);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        /// <param name="appSetting">실행 전 Exel Enable 설정 여부</param>
        /// <param name="isWait">Action 완료 후 Callback action 수행</param>
        /// <param name="showProgress"> Progress 표시 여부, </param>
        public bool CheckEvent(BookModel wb, enActionEvent eventType, object[] elementTypes, object[] args, bool appSetting, Action afterAction = null, bool isWait = false, bool showProgress = false)
        {
            var result = false;
            try
            {
                // Without an action checker the method returns false; an exception inside the
                // check also ends in false.
                if (_ac != null)
                    result = _ac.CheckEvent(wb, eventType, elementTypes, args, appSetting, afterAction, isWait, showProgress);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// 실행될 모든 Action을 반환
        /// Excel에서 조건 설정되지 않은 Action만 실행 되도록 하기 위함
        /// </summary>
        public List<Type> CheckEventEx(BookModel wb, enActionEvent eventType, object[] elementTypes, object[] args, bool appSetting, Action afterAction = null, bool isWait = false)
        {
            // Null means there is no checker or the check failed, which is distinct from an empty
            // list meaning no action was handled.
            List<Type> result = null;
            try
            {
                if (_ac != null)
                {
                    // Progress display is forced off and the boolean result is discarded; only the
                    // HandledActions that _ac fills during this call are used.
                    _ac.CheckEvent(wb, eventType, elementTypes, args, appSetting, afterAction, isWait, false);
                    // Copied into a new list so the caller's result does not follow later changes
                    // to _ac.HandledActions.
                    result = new List<Type>(_ac.HandledActions);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            return result;
        }

        public int CheckHyperLink(Range target)
        {
            int result = 0;
            try
            {
                // Bit test on the EnableFeature flags; when the hyperlink bit is clear, 0 is
                // returned and no component is created.
                if ((Property.EnableFeature & (int) enEnableFeature.HyperLink) > 0)
                {
                    // The COM component is created on first use and cached in _refreshComponent
                    // for every later call.
                    if (_refreshComponent == null)
                    {
                        Type type = null;
                        try
                        {
                            // A lookup failure by ProgID is logged here, and the outer handler
                            // then catches whatever follows.
                            type = Type.GetTypeFromProgID("MatrixCore.RefreshComponent");
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, string.Format("RefreshComponent not installed {0}", ex));
                        }
                        _refreshComponent = Activator.CreateInstance(type);
                    }
                    if (_refreshComponent != null)
                    {
                        // Late-bound call that passes the SelectionChange event code and the
                        // target range, then unboxes the reply to int.
                        result = (int) InvokeHelper.InvokeMethod(_refreshComponent, "CheckCellEvent", (int) enActionEvent.SelectionChange, target);
                        // A reply of 100 triggers a full data refresh with empty arguments; any
                        // reply is still returned unchanged to the caller.
                        if (result == 100)
                        {
                            RefreshData("", "", false, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures here are logged at DEBUG rather than ERROR level, and 0 (or the reply
                // already received) is returned.
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, ex.ToString());
            }

            return result;
        }
        public void AddEventHandler(string eventName, object callbackFunction)
        {
            // The dictionary is created on the first registration. Assigning through the indexer
            // replaces an earlier callback for the same event name instead of throwing on the
            // duplicate.
            if (_callbackFunctions == null) _callbackFunctions = new Dictionary<string, object>();
            _callbackFunctions[eventName] = callbackFunction;
        }

        public static void MakeBackupFile(string path, string fileName, string backupPath)
        {
            try
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, string.Format("MakeBackupFile Start : {0}, {1}, {2}", path, fileName, backupPath));
                // An empty source folder or a missing source file ends the call silently, with no
                // backup.
                if (string.IsNullOrEmpty(path))
                    return;

                var strSourcePath = Path.Combine(path, fileName);
                if (!File.Exists(strSourcePath))
                    return;

                // If the configured backup folder cannot be created, the catch falls back to the
                // default folder. An empty backupPath uses the default folder.
                var backupDirPath = string.IsNullOrEmpty(backupPath) ? GetBackupDirectory() : backupPath;
                //해당 경로가 잘못된 경로일 경우 기본경로로 설정 
                try
                {
                    // First tries the configured folder, creating it when absent; any exception
                    // switches to the default folder.
                    if (!string.IsNullOrEmpty(backupDirPath))
                    {
                        if (!Directory.Exists(backupDirPath))
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, "Create Directory : " + backupDirPath);
                            Directory.CreateDirectory(backupDirPath);
                        }
                    }
                }
                catch (Exception)
                {
                    // If creating the default folder also fails, the exception reaches the outer
                    // catch and no backup is made.
                    backupDirPath = GetBackupDirectory();
                    if (!Directory.Exists(backupDirPath))
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, "Create Directory : " + backupDirPath);                        
                        Directory.CreateDirectory(backupDirPath);
                    }
                }

                if (File.Exists(strSourcePath))
                {
                    FileInfo fi = new FileInfo(strSourcePath);
                    // Builds the backup name from the source name without its extension, then the
                    // timestamp, then .mtzb. For example, Sales.xlsx becomes Sales(yyyy-MM-dd
                    // HHmmss).mtzb with the current time filled in.
                    fileName = fi.Name;
                    // Cuts off exactly the extension's length; a file without an extension has an
                    // empty Extension and keeps its full name.
                    fileName = fileName.Substring(0, fileName.Length - fi.Extension.Length);
                    fileName += "(" + DateTime.Now.ToString("yyyy-MM-dd HHmmss") + ").mtzb";
                    var strTargetPath = Path.Combine(backupDirPath, fileName);
                    try
                    {
                        // Two backups within the same second share a name, and File.Copy without
                        // overwrite throws on an existing target, so the old one is deleted first,
                        // with retries.
                        if (File.Exists(strTargetPath))
                            CommonAction.Retry(() => {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, ("File Delete : " + strTargetPath));
                                File.Delete(strTargetPath); 
                            });
                    }
                    catch (Exception ex)
                    {
                        // A failed delete is only logged. The copy is still attempted, and if the
                        // target remains, its exception is swallowed by the outer catch.
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, "File Delete Error : " + string.Format("{0}\n{1}", strTargetPath, ex));
                    }
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, "File Copy : " + string.Format("{0} -> {1}", strSourcePath, strTargetPath));
                    File.Copy(strSourcePath, strTargetPath);
                }

            }
            catch (IOException) { }
            catch (Exception) { }
        }

        public static void DeleteBackupFiles(string backupPath)
        {
            try
            {
                var strDir = backupPath;
                // Uses the same default-folder rule as MakeBackupFile when no folder is given.
                if (string.IsNullOrEmpty(strDir)) strDir = GetBackupDirectory();

                if (Directory.Exists(strDir))
                {
                    DirectoryInfo di = new DirectoryInfo(strDir);
                    FileInfo[] finfo = di.GetFiles();
                    // The retention period in days is parsed from settings on every call; a
                    // non-numeric value throws and is swallowed, so nothing is deleted.
                    int day = int.Parse(Settings.Default.BackUpPeriod);
                    foreach (FileInfo fileInfo in finfo)
                    {
                        // A file is removed once its creation time plus the period is earlier than
                        // now. With a period of 7, a file created 8 days ago goes and one created
                        // 6 days ago stays. Every file in the folder is checked, whatever its
                        // extension.
                        if (fileInfo.CreationTime.AddDays(day) < DateTime.Now)
                        {
                            try
                            {
                                // The per-file catch means one locked or failing file does not
                                // stop the rest from being processed.
                                CommonAction.Retry(() =>
                                {
                                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, "File Delete : " + fileInfo.FullName);
                                    File.Delete(fileInfo.FullName);
                                });
                            }
                            catch { }
                        }
                    }
                    finfo = null;
                }
            }
            catch (Exception) { }
        }

        public static string GetBackupDirectory()
        {
            // With an empty backup setting this yields the user profile's AppData folder followed
            // by \BackUp\Matrix\.
            return CurrentDirecroty() + "\\BackUp\\Matrix\\";
        }

        public static string CurrentDirecroty()
        {
            // An empty setting falls back to the AppData folder under the user profile; any other
            // value is used as it stands.
            string Path = Settings.Default.SetBackupPath;
            if (Path == "")
                Path = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "\\AppData";
            else
                Settings.Default.Reload();
            return Path;
        }

        public CultureInfo GetCultureInfo()
        {
            CultureInfo ci = null;
            // Maps the short language code to a full culture. Both ch and zh give zh-CN, and any
            // other code, including null, falls to en-US.
            switch (Property.LanguageCode)
            {
                case "ko":
                    ci = new CultureInfo("ko-KR");
                    break;
                case "jp":
                    ci = new CultureInfo("ja-JP");
                    break;
                case "ch":
                case "zh":
                    ci = new CultureInfo("zh-CN");
                    break;
                case "pt":
                    ci = new CultureInfo("pt-PT");
                    break;
                case "pl":
                    ci = new CultureInfo("pl-PL");
                    break;
                case "ru":
                    ci = new CultureInfo("ru-RU");
                    break;
                case "uz":
                    ci = new CultureInfo("uz-Latn-UZ");
                    break;
                case "vi":
                    ci = new CultureInfo("vi-VN");
                    break;
                default:
                    ci = new CultureInfo("en-US");
                    break;
            }
            return ci;
        }

        public void ShowOutputSet(BookModel wb)
        {
            try
            {
                // The window is built once and kept while open. Its OnClose handler closes it and
                // clears the field, so the next call builds a fresh window for the workbook then
                // passed. While it stays open, a new wb argument is not applied.
                if (_wndDatasetList == null)
                {
                    _wndDatasetList = new DatasetListWindow(_module, wb);
                    _wndDatasetList.OnClose += (s, e) =>
                    {
                        try
                        {
                        }
                        catch (Exception ex)
                        {
                            ShowMessageBox(ex.Message, ex.Source);
                        }
                        finally
                        {
                            try
                            {
                                _wndDatasetList.Close();
                                _wndDatasetList = null;
                            }
                            catch { }
                        }
                    };
                }
                // ShowDialog blocks this call until the window is closed.
                _wndDatasetList.ShowDialog();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                ShowMessageBox(ex.Message, ex.Source);
            }
        }

        #region private

        /// <summary>
        /// Converts the value to int and compares it against a fixed set of values. A non-numeric
        /// value makes Convert throw and yields false.
        /// </summary>
        private bool IsXLErr(object value)
        {
            bool result = false;

            try
            {
                int val = Convert.ToInt32(value);

                if (val == -2146826281 ||
                    val == -2146826245 ||
                    val == -2146826246 ||
                    val == -2146826259 ||
                    val == -2146826288 ||
                    val == -2146826252 ||
                    val == -2146826265 ||
                    val == -2146826273) result = true;
            }
            catch
            {
            }

            return result;
        }
        #endregion
        public void CloseConditionDesigner()
        {
            // Calls _cvm with no null check; a missing condition model throws to the caller.
            _cvm.CloseConditionDesignerHost();            
        }

        public void ShowConditionDesigner(bool isShow = true)
        {
            // Does nothing while IsRunning. lock(this) serializes concurrent requests to the
            // designer host.
            if (this.IsRunning) return;

            lock (this)
            {
                _cvm.ShowConditionDesignerHost(isShow);
            }
        }

        public void ShowConditionView(BookModel wb, bool isDrillSheet = false)
        {
            try
            {
                // With the feature disabled, neither the panel nor the active sheet link is
                // touched.
                if (!Property.IsEnableFeature(enEnableFeature.ExcelViewWork)) return;

                var ucCond = default(TPConditionView);
                var viewer = default(MCV.Viewer);
                // The viewer comes from the workbook. A null workbook, or one with no viewer,
                // takes the else branch, which clears the panel with ShowCondition(null).
                if (wb != null) viewer = wb.ControlViewer;

                if (viewer != null)
                {
                    // The two branches pass different arguments to GetConditionView, and a null
                    // panel is skipped in both.
                    ucCond = _module.GetConditionView(true);
                    if (ucCond != null)
                    {
                        ucCond.ControlViewer = viewer;
                        if (Property.AppInfo.IsSDIVersion())
                        {
                            ucCond.ShowCondition(wb);
                        }
                        else
                            ucCond.ShowCondition(wb);
                    }
                }
                else
                {
                    ucCond = _module.GetConditionView(false);
                    if (ucCond != null) ucCond.ShowCondition(null);
                }

                // Links the view model's active sheet to the viewer's active condition sheet only
                // when their names match. The condition sheet is cast to KeyValueItem to take its
                // Key as the code, and a failed cast is logged by the catch.
                if (ActiveSheet != null && viewer != null && viewer.Document.ActiveSheet != null)
                {
                    if (ActiveSheet.Name == viewer.Document.ActiveSheet.Name)
                    {
                        ActiveSheet.ConditionSheetCode = ((KeyValueItem)viewer.Document.ActiveSheet).Key;
                        ActiveSheet.ConditionSheetObject = viewer.Document.ActiveSheet;
                    }
                }


            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
            }
        }

        public void ShowHideCondition(BookModel wb, SheetModel sh, bool IsShow)
        {
            try
            {
                if (!Property.IsEnableFeature(enEnableFeature.ExcelViewWork)) return;

                if (!Property.IsDesignerMode)
                {
                    // Outside designer mode the change travels as a command carrying sheet code,
                    // name and show flag. XMLText is serialized only after IsResize and Params are
                    // set, so the XML contains them.
                    CommandArgs args = new CommandArgs(enCommand.AfterApplicationEvent, wb.Code, "SetActiveWorkSheet");
                    args.IsResize = true;
                    args.Params = new object[]{sh.Code, sh.Name, IsShow};
                    args.XMLText = Global.SerializeXML<CommandArgs>(args);
                    _module.ViewModel.RaiseOnUpdateUIState(args);
                }
                else
                {
                    // In designer mode the viewer switches the sheet directly and the condition
                    // panel is resized for the shown or hidden state.
                    if (wb != null && wb.ControlViewer != null)
                    {
                        wb.ControlViewer.SetActiveWorkSheet(sh.Code, sh.Name, IsShow);
                        _module.GetConditionView(false).SetSize(wb.ControlViewer, IsShow);
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        public void SetConditionActiveSheet(BookModel wb, SheetModel sh, bool isDetailSheet = false)
        {
            try
            {
                if (!Property.IsDesignerMode)
                {
                    bool sendEvent = true;
                    string name = sh.Name;
                    string code = sh.Code;
                    if (isDetailSheet)
                    {
                        // A detail sheet is reported under the fixed name and code DetailSheet
                        // instead of its own.
                        name = "DetailSheet";
                        code = "DetailSheet";
                        sendEvent = true;
                    }
                    if (sendEvent) _module.XAPI.ActiveConditionSheet(name, code, true);
                }
                else
                {
                    // In designer mode _cvm handles the sheet change itself; a null _cvm is
                    // skipped.
                    if (_cvm != null) _cvm.SetActiveSheet(wb, sh, isDetailSheet);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        public int CheckCondition(BookModel wb, MatrixFileArgs args = null)
        {
            int height = 0;
            try
            {
                // Returns 0 without touching the condition model when the ExcelViewWork bit is
                // clear.
                if ((_module.Property.EnableFeature & (int) enEnableFeature.ExcelViewWork) == 0) return height;
                
                // The check must run before ConditionHeight so the height reflects the current
                // conditions. An exception in the check leaves the height at 0.
                _cvm.CheckCondition(wb, args);
                height = _cvm.ConditionHeight(wb);
                // The panel is refreshed last, after the model has been checked and measured.
                ShowConditionView(wb);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
            }
            return height;
        }

        private string GetDefineNameForCellAddress(string _cellAddress)
        {
            string rslt = string.Empty;

            try
            {
                // Scans the workbook's defined names and returns the first one whose reference
                // matches, case-insensitively. It returns an empty string when nothing matches or
                // an error ends the scan.
                foreach (Name name in Activebook.BookObject.Names)
                {
                    // Drops the leading "=" of the name's reference formula, so =Sheet1!$A$1
                    // becomes Sheet1!$A$1. It matches only when the address is built in that same
                    // form.
                    string cellAddress = name.Value.Remove(0, 1);

                    if (string.Compare(_cellAddress, cellAddress, true) == 0)
                    {
                        rslt = name.Name;
                        return rslt;
                    }
                }
            }
            catch (Exception)
            {

            }

            return rslt;
        }

        public string GetRefAddress(MCV.MATRIX.enExcelRangeType type, string beforeRangeName)
        {
            string address = "";
            string strAddress = "";
            string dfName = string.Empty;
            Range rng = null;
            Worksheet myws = null;
            try
            {
                Action func = new Action(() =>
                {
                    object valueOfRng;
                    // The previous range name is offered as the prompt's default text; when there
                    // is none, the box starts empty.
                    if (!string.IsNullOrEmpty(beforeRangeName))
                        valueOfRng = beforeRangeName;
                    else
                        valueOfRng = "";

                    XLPositionHelper.SetFocus(HWndExcel);
                    // The type argument 8 makes InputBox return a range reference. Cancelling
                    // returns a non-Range value, so the cast leaves rng null and the method
                    // returns an empty string.
                    rng = ExcelApp.InputBox(LanguageManager.lblOutputStartCell, LanguageManager.lblCellLocation, valueOfRng, Missing.Value, Missing.Value, Missing.Value, Missing.Value, 8) as Range;
                });
                func();
                if (rng != null)
                {
                    // The sheet is taken from the chosen range, so a selection on another sheet is
                    // qualified with that sheet's name.
                    myws = (Worksheet) rng.Parent;
                    
                    switch (type)
                    {
                        case MCV.MATRIX.enExcelRangeType.SingleCell:
                            // Resize[1, 1] keeps only the top-left cell of the selection, so B2:D5
                            // gives $B$2.
                            strAddress = rng.Resize[1, 1].Address[Missing.Value, Missing.Value, XlReferenceStyle.xlA1];
                            address = SheetViewModel.GetAddress(myws.Name, strAddress);
                            break;

                        case MCV.MATRIX.enExcelRangeType.PivotField:
                            PivotField pf = null;
                            // Reading PivotField throws when the range lies outside a pivot table;
                            // the catch leaves pf null.
                            try { pf = rng.PivotField; }
                            catch { }
                            if (pf == null)
                            {
                                ShowMessageBox("Pivot Page Field 를 선택해주세요");
                                // Re-prompts recursively until a pivot field is picked or the user
                                // cancels. Each level releases its own worksheet in its finally
                                // block.
                                address = GetRefAddress(type, beforeRangeName);
                            }
                            else
                                address = string.Format("{0}!{1}", SheetViewModel.GetAddress(myws.Name, rng.PivotTable.Name), pf.Name);
                            break;

                        case MCV.MATRIX.enExcelRangeType.Range:
                            strAddress = rng.Address[Missing.Value, Missing.Value, XlReferenceStyle.xlA1];
                            address = SheetViewModel.GetAddress(myws.Name, strAddress);
                            break;
                    }

                    // Replaces the address with a matching defined name when one exists. Otherwise
                    // it offers to create one; if the user declines, the raw address is kept.
                    dfName = GetDefineNameForCellAddress(address);
                    if (string.IsNullOrEmpty(dfName))
                    {
                        WinAPI.MessageBoxResult msgRst = ShowMessageBox(LanguageManager.msgNameDefineAddQuestionMessage, LanguageManager.MessageTitile, MessageBoxButton.YesNo);
                        if (msgRst == WinAPI.MessageBoxResult.Yes)
                        {
                            CellReferenceBox dfNameBox = new CellReferenceBox(Activebook.BookObject, Property, address);
                            dfNameBox.ShowDialog();
                            // After a confirmed dialog the name is looked up again. If no name
                            // matches, the lookup returns an empty string, which becomes the
                            // result.
                            if (dfNameBox.DialogResult.HasValue && (bool)dfNameBox.DialogResult)
                                address = GetDefineNameForCellAddress(address);
                        }
                    }
                    else
                    {
                        address = dfName;
                    }
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                // Only the worksheet COM object is released here; rng is left to the runtime.
                if (myws != null) Marshal.ReleaseComObject(myws);
            }

            return address;
        }
           
        public void SetFocusToExcel()
        {
            XLPositionHelper.SetFocus(HWndExcel);
        }

        public void ShowActionPlan()
        {
            try
            {
                _ac.ShowActionPlan();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        public void ShowExecutePlan()
        {
            try
            {
                _ac.ShowExecutePlan(Activebook);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        public void NavigateURL(HyperLinkAction ha)
        {
            try
            {
                var isReUse = true;
                // GetPluginModel sets isReUse through the ref argument, which decides whether an
                // existing plugin process is reused or a new one is loaded.
                PluginModel pmodel = IXRIRIA.MATRIX6.DesignerModule.Common.Util.GetPluginModel(Property, ReceiverHandle, HWndExcel, ha.Width, ha.Height, ref isReUse);
                pmodel.Left = ha.Left;
                pmodel.Top = ha.Top;
                pmodel.Title = "";
                CurrentPluginModel = pmodel;
                // The XML is serialized after position and title are set but before any handle is
                // assigned, so it carries Left, Top and an empty Title.
                string xml = Global.SerializeXML<PluginModel>(pmodel);

                pmodel.OnLoad += delegate(int handle)
                {
                    // The host handle is stored both on the model and in the static HostMsgHandle,
                    // so a later reuse can address the same host.
                    PluginModel.HostMsgHandle = pmodel.HostHandle = handle;
                    pmodel.SendCommand("Navigate", xml, ha.ReportName);
                };

                pmodel.OnClose += delegate
                {
                };
                
                if (isReUse)
                {
                    // A reused process gets the stored host handle and is sent ReUseProcess with
                    // the Excel and receiver handles right away, without waiting for OnLoad.
                    pmodel.HostHandle = PluginModel.HostMsgHandle;
                    IntPtr hwndExcel = new IntPtr(HWndExcel);
                    pmodel.SendCommand("ReUseProcess", hwndExcel, ReceiverHandle);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged under the DesignerModule tag rather than ExcelModule.
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        private HyperLinkAction _reportPopupAction;

        public void ShowReportPopup(HyperLinkAction ha)
        {
            try
            {
                // Stored in a field because the viewer's event handler is attached only once and
                // must read the action of the latest call.
                _reportPopupAction = ha;
                // The calling thread waits on this event until the report query handler has
                // finished.
                AutoResetEvent evtSync = new AutoResetEvent(false);
                
                // The viewer module is created only once and then reused by every later popup. Its
                // event handler reads the action of the most recent call for position and refresh
                // setting.
                if (_xlviewer == null)
                {
                    // The viewer gets a copy of the current properties, switched to a
                    // non-designer, non-running view with the workbook disabled and the formula
                    // bar hidden.
                    MatrixProperty prop = new MatrixProperty();
                    MatrixProperty.CopyValue(Property, prop );
                    prop.IsDesignerMode = false;
                    prop.EnableWorkbook = false;
                    prop.DisplayFormulaBar = false;
                    prop.IsRunning = false;
                    // Clears only the Exit bit of DisableFeature and leaves the other bits as they
                    // were.
                    prop.DisableFeature &= ~ (int)enDisableFeature.Exit ;

                    _xlviewer = new XLModuleHelper();
                    _xlviewer.OnEvent += (s, e) =>
                    {
                        string name = e.EventName;
                        switch (name)
                        {
                            // When the document finishes opening, the progress display is hidden
                            // and the viewer window is moved to the action's rectangle. The data
                            // is refreshed only when the action asks for it.
                            case "OnOpenDocumentComplete":
                                ShowProgress(false, "", "", true);
                                var curAction = _reportPopupAction;
                                WinAPI.MoveWindow(_xlviewer.HWndExcel, curAction.Left, curAction.Top, curAction.Width, curAction.Height, false);
                                if(curAction.IsRefresh) _xlviewer.InvokeMethod("RefreshData", new object[] { "", "", false });
                                break;
                        }
                    };

                    // Progress is shown while the viewer module is being created.
                    ShowProgress(true, "", "", true);
                    _xlviewer.CreateXLModule(prop);
                }
                DataSourceBase conn = Property.GetConnection("");
                conn.ExecuteCompleted += (s, e) =>
                {
                    try
                    {
                        if (e.Status.Code == enErrorCode.Success)
                        {
                            // Reads the report's name, description and folder from the first row.
                            // An empty result makes Rows[0] throw, and the catch logs it and hides
                            // progress.
                            string name = DataSourceBase.GetFieldValue(e.DataTable.Rows[0], "REPORT_NAME", "");
                            string desc = DataSourceBase.GetFieldValue(e.DataTable.Rows[0], "REPORT_DESC", "");
                            string folder = DataSourceBase.GetFieldValue(e.DataTable.Rows[0], "FOLDER_CODE", "");
                            ShowProgress(true, "", "", true);
                            // Opens the report in the viewer; progress stays visible until
                            // OnOpenDocumentComplete hides it.
                            _xlviewer.InvokeMethod("Open", new object[] { ha.ReportCode, name, desc, folder });

                        }
                        else
                        {
                            ShowProgress(false, "", "", true);    
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                        ShowProgress(false, "", "", true);    
                    }
                    finally
                    {
                        // Signalling in finally releases the waiting thread on success, on failure
                        // and on an exception alike.
                        evtSync.Set();
                    }
                };
                // Runs the report-info query and then blocks. If Execute raises its completion
                // before WaitOne, the AutoResetEvent stays signalled and the wait returns at once.
                conn.Execute("MTXRPTY", ReservedSQLHelper.GetReportInfoSQL(ha.ReportCode), null, 0);
                evtSync.WaitOne();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                
            }
        }
    }
}
