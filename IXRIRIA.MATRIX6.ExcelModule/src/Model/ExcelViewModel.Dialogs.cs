#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Documents;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;
using IXRIRIA.MATRIX6.ExcelModule.UI;
using IXRIRIA.MATRIX6.ExcelModule.UI.Condition;
using System.Configuration;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxResult = System.Windows.MessageBoxResult;

#endregion

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
/// <summary>
/// Excel VIEW Model class
/// </summary>
public partial class ExcelViewModel : BelveLiaViewModel
{
    #region Methods

    #region Dialog 관련

    /// <summary>
    /// Walks every NotNull filter of the layout and raises a validation error when its supplied
    /// value is empty. For Between or iBetween filters, the second variable named by Value2 is
    /// checked the same way. Failures are reported through ExceptionHelper, and the method itself
    /// has no path that returns false. Example: filter X with Between and Value2 "X2", vars X="1"
    /// and X2="" raises msgValidateNotNull with the filter's description.
    /// </summary>
    private Boolean CheckMetaFilterNotnullCheck(
        MetaLayoutArgs metaLayout, Dictionary<String, QueryParamItem> vars, KeyValueCollection nullitems)
    {
        try
        {
            String description = "";
            foreach (var ifilter in metaLayout.FilterItems)
                if (ifilter.PromptValidate == enPromptValidate.NotNull)
                {
                    description = ifilter.Description;
                    // A NotNull filter whose variable is not among the supplied values is skipped,
                    // so it is not enforced.
                    if (vars.ContainsKey(ifilter.VariableName) == false)
                        continue;
                    if (nullitems.ContainsKey(ifilter.VariableName))
                    {
                        // nullitems maps variable names to QueryParamItem. When it has an entry,
                        // that item's Description replaces the filter's own description in the
                        // error message.
                        var item = (QueryParamItem)nullitems[ifilter.VariableName];
                        description = item.Description;
                    }

                    if (String.IsNullOrEmpty(((KeyValueItem)vars[ifilter.VariableName]).Value))
                    {
                        // An empty description selects msgValidateNotNull2, which has no name
                        // placeholder. Otherwise the description is formatted into
                        // msgValidateNotNull.
                        if (string.IsNullOrEmpty(description))
                            ExceptionHelper.RaiseException(LanguageManager.msgValidateNotNull2);
                        else
                            ExceptionHelper.RaiseException(string.Format(LanguageManager.msgValidateNotNull, description));
                    }
                    if (ifilter.Operator == enOperator.Between
                        || ifilter.Operator == enOperator.iBetween)
                    {
                        // The second bound is checked only if its variable was supplied. It reuses
                        // the description chosen above.
                        if (vars.ContainsKey(ifilter.Value2) == false)
                            continue;
                        if (String.IsNullOrEmpty(((KeyValueItem)vars[ifilter.Value2]).Value))
                            ExceptionHelper.RaiseException(string.Format(LanguageManager.msgValidateNotNull, description));
                    }
                }
        }
        catch (Exception ex)
        {
            throw ex;
        }
        return true;
    }

    /// <summary>
    /// 문서에 있는 시트자료 가져오기
    /// </summary>
    public List<MatrixFileArgs> GetBookList()
    {
        var list = new List<MatrixFileArgs>();

        try
        {
            foreach (BookModel book in Model.Books)
            {
                // Book Name을 FileName으로 지정 
                var info = book.GetFileArgs();
                // Only a book whose BookName equals Excel's active workbook name is flagged
                // IsActivate. If ActiveWorkbook is null while books exist, this throws.
                if (book.BookName == _xlapp.ActiveWorkbook.Name)
                    info.IsActivate = true;

                list.Add(info);
            }
        }
        catch (Exception ex)
        {
            // A failure is logged, and whatever entries were added before it are still returned.
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Warn, ex.ToString());
        }
        return list;
    }

    #endregion


    /// <summary>
    /// 쓰기관련옵션에 대한 최신화
    /// </summary>
    /// <param name="wb"></param>
    /// <param name="dsref"></param>
    private void SyncDatasetRefObjects(BookModel wb, DatasetRef dsref)
    {
    }

    /// <summary>
    /// 파라미터 설정 스위치
    /// </summary>
    /// <param name="enable"></param>
    /// <param name="enableScreenUpdate"></param>
    /// <param name="enableInteractive"></param>
    public void AppSetting(Boolean enable, Boolean enableScreenUpdate = true, Boolean enableInteractive = false)
    {
        // The culture is set before the early return, so it runs even when the feature below is
        // disabled.
        XLCultureHelper.SetXLCulture();

        // When FASSO is disabled, the method stops here and no Excel state is changed.
        if ( Property.IsDisableFeature(enDisableFeature.FASSO) )
            return;

        // When bit 65536 of EnableFeature is set, the helper is started on a disable call and
        // stopped on an enable call. A failed Start is logged and followed by Stop.
        if ( (Property.EnableFeature & 65536) > 0 )
        {
            if ( enable == false )
            {
                try
                {
                    // 시작 전 잠식
                    FasooDRMHelper.Start();
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Warn, ex.ToString());
                    FasooDRMHelper.Stop();
                }
            }
            else
            {
                try
                {
                    FasooDRMHelper.Stop();
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Warn, ex.ToString());
                }
            }
        }
        // The same key tags the START and END performance entries of this call, so the two can be
        // paired.
        var key = MTXEncoder.GetUniqueKey();
        // rep keeps the active book name for the warning log. It stays empty when no workbook is
        // open or the failure happens before it is read.
        var rep = "";

        try
        {
            MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", key, "#APP_SETTING_START#EnableFlag:{0}", enable);
            // IsRunning is the inverse of enable. ShowQueryEditor, ShowRefreshProperty and
            // ShowEASELDialog return early while it is true.
            IsRunning = (enable == false);
            var wbcount = _xlapp.Workbooks.Count;
            // wasEnable is true only for the first disable after an enable. Only then is the
            // calculation mode saved, so a nested AppSetting(false) does not overwrite the saved
            // mode with the Manual mode set by the outer call.
            var wasEnable = _isAppEnable;
            _isAppEnable = enable;
            if ( enable == false )
            {
                _xlapp.EnableEvents = false;
                _xlapp.ScreenUpdating = false;
                // Interactive is turned off only when the caller asks for it and at least one
                // workbook is open.
                if ( enableInteractive )
                {
                    if ( wbcount > 0 )
                        _xlapp.Interactive = false;
                }

                try
                {
                    // Automatic is the fallback saved mode when no workbook is open. With an open
                    // workbook, it is replaced at the next step by Excel's actual mode.
                    if ( wasEnable ) _preCalculation = XlCalculation.xlCalculationAutomatic;
                    if ( wbcount > 0 )
                    {
                        rep = Activebook.Name;
                        if ( wasEnable ) _preCalculation = _xlapp.Calculation;
                        _xlapp.Calculation = XlCalculation.xlCalculationManual;
                    }
                }
                catch
                {
                    /***
                     * 예외 무시
                     */
                }
                // Alerts are suppressed for the whole disabled period and turned back on only in
                // the enable branch.
                _xlapp.DisplayAlerts = false;
            }
            else
            {
                _xlapp.EnableEvents = true;

                try
                {
                    if ( wbcount > 0 )
                    {
                        rep = Activebook.Name;
                        // The saved mode is written back only when calculation is not already
                        // Automatic. Example: saved Manual, current Manual → stays Manual; current
                        // Automatic → left Automatic.
                        if ( _xlapp.Calculation != XlCalculation.xlCalculationAutomatic )
                        {
                            _xlapp.Calculation =  _preCalculation;
                        }
                    }
                    _xlapp.Cursor = XlMousePointer.xlDefault;
                    _module.EnableMenubar(Activebook, null);

                    try
                    {
                        //Silverlight에서 Dialog를 처리하고 540Thread의 처리가 늦어지면 한글실행이 되지 않는 문제가 발생한다.
                        //아래의 로직을 실행하면 해결된다.
                        if ( Activebook != null )
                        {
                            var workbook = Activebook.BookObject;
                            // Interactive is forced back on before Activate, because a disable
                            // with enableInteractive may have left it off.
                            if ( _xlapp.Interactive == false )
                                _xlapp.Interactive = true;
                            workbook.Activate();
                        }
                    }
                    catch {}
                }
                catch { }

                // Errors in the restore block above are swallowed, so the scroll bar redraw and
                // the flag resets below still run.
                ReDrawScrollBar();

                // The caller decides ScreenUpdating, so events and alerts can come back while the
                // screen stays frozen.
                _xlapp.ScreenUpdating = enableScreenUpdate;
                // Setting StatusBar to false hands the status bar back to Excel's own text.
                _xlapp.StatusBar = false;
                _xlapp.DisplayAlerts = true;
            }
        }
        catch (Exception e)
        {
            // rep shows which book was active when the error happened.
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Warn, string.Format("rep:{0}, Error:{1}", rep, e.ToString()));
        }
        finally
        {
            // END is written in finally, so every START entry gets a matching END.
            MTXTrace.WritePerfLog("i-MATRIX.ExcelModule", key, "#APP_SETTING_END#EnableFlag:{0}", enable);
        }
    }

    /// <summary>
    /// Excel에서의 Message Box Function
    /// </summary>
    /// <param name="message"></param>
    /// <param name="detail"></param>
    /// <param name="button"></param>
    /// <param name="hParent"></param>
    /// <param name="title"></param>
    /// <returns></returns>
    public Int32 ShowMessageBox(String message, String detail, Int32 button, Int32 hParent, string title)
    {
        // Integer overload for callers that pass raw numbers. A button value outside the named
        // enum members reaches the default case of the switch below and is passed through as raw
        // style bits.
        return (int)this.ShowMessageBox(message, detail, (MessageBoxButton)button, hParent, title);
    }

    /// <summary>
    /// 메세지 박스를 보여줌, Modal처리
    /// </summary>
    /// <param name="message"></param>
    /// <param name="detail"></param>
    /// <param name="button"></param>
    public WinAPI.MessageBoxResult ShowMessageBox(String message,
                                                        String detail = "",
                                                        MessageBoxButton button = MessageBoxButton.OK,
                                                        Int32 hParent = 0,
                                                        string title = "")
    {
        // OK is the result for every path that shows no box: suppressed messages, suppressed
        // alerts and caught exceptions. A caller asking Yes/No then receives OK.
        var result = WinAPI.MessageBoxResult.OK;
        try
        {
            // The "true" notice is raised before the early returns, and the "false" notice in
            // finally runs on every path, so the two always come in pairs.
            RaiseOnMessage(new MatrixFileArgs("IsShowMessageBox", "true"));
            SetFocusToExcel();

            // These two message texts are never displayed.
            if ( message == LanguageManager.NoError
                 || message == LanguageManager.BeforeMacroCanceled )
                return WinAPI.MessageBoxResult.OK;

            // Boxes are suppressed when DisplayAlert is off or when running in scheduler mode.
            if ( Property.DisplayAlert == false || Property.IsSchedulerMode )
                return WinAPI.MessageBoxResult.OK;

            WinAPI.SendMessage(
                (IntPtr)(XLPositionHelper.HWndOwner),
                3329u,
                IntPtr.Zero,
                IntPtr.Zero);

            // Maps the WPF button choice to a native style value. OK and any unmatched named
            // choice get 64. Example: YesNo gives 36, and after the OR with 4096 below, 4132 is
            // passed to MessageBox.
            var nbutton = 64;
            switch (button)
            {
                case MessageBoxButton.YesNo:
                    nbutton = 36;
                    break;
                case MessageBoxButton.OKCancel:
                    nbutton = 33;
                    break;
                case MessageBoxButton.YesNoCancel:
                    nbutton = 35;
                    break;
                case MessageBoxButton.OK:
                    nbutton = 64;
                    break;
                default:
                    nbutton = (int)button;
                    break;
            }

            if ( string.IsNullOrEmpty(title) )
                title = LanguageManager.MessageTitile;

            // The owner is chosen in steps, each later step overriding the earlier ones. First
            // Excel's handle, or the foreground window if Excel's is hidden. Then hParent when
            // nonzero. Then the host handle when there is no owner outside designer mode. Finally,
            // for a non-SDI version, Excel's Hwnd replaces all of these, hParent included.
            var hwnd = (IntPtr)HWndExcel;

            if ( WinAPI.IsWindowVisible(hwnd) == false )
                hwnd = WinAPI.GetForegroundWindow();

            if ( hParent != 0 )
                hwnd = (IntPtr)hParent;

            MTXTrace.WriteLog("i-MATRIX.ExcelModule",
                              MTXTrace.enDebugType.Info,
                              "ShowMessageBox hParent : {0} hwndOwner : {1} HwndHost : {2} hpwnd :{3}",
                              hParent, XLPositionHelper.HWndOwner, Property.HwndHost, hwnd);

            // Owner 가 변경되는 경우
            if (XLPositionHelper.HWndOwner == 0 && Property.IsDesignerMode == false)
            {
                hwnd = (IntPtr)Property.HwndHost;
                // The same 4096 bit is OR-ed again below. OR-ing a bit twice leaves the value
                // unchanged.
                nbutton |= 4096;
                MTXTrace.WriteLog("i-MATRIX.ExcelModule",
                              MTXTrace.enDebugType.Info,
                              "owner change : {0} hwndOwner : {1} HwndHost : {2} hpwnd :{3}",
                              hParent,  XLPositionHelper.HWndOwner, Property.HwndHost, hwnd);
            }

            // MDI 경우 최상위에 띄우는 문제 해결
            if (Property.AppInfo.IsSDIVersion() == false)
                hwnd = (IntPtr)_xlapp.Hwnd;

            nbutton |= 4096;
            // The native return code is cast directly to WinAPI.MessageBoxResult, and that result
            // is returned to the caller.
            result = (WinAPI.MessageBoxResult)WinAPI.MessageBox(hwnd, message, title, nbutton);

        }
        catch (Exception ex)
        {
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Warn, ex.ToString());
        }
        finally
        {
            RaiseOnMessage(new MatrixFileArgs("IsShowMessageBox", "false"));
        }

        return result;
    }

    /// <summary>
    /// 파일 오픈 대화상자, comment 속성을 설정하기 위해 사용한다.
    /// </summary>
    /// <param name="fileFilter"></param>
    /// <param name="defaultFilterIndex"></param>
    /// <param name="folderNameSpace"></param>
    /// <param name="authorityFilter"></param>
    /// <param name="bOpenNew"></param>
    public void ShowOpenDialog(string fileFilter, int defaultFilterIndex, int folderNameSpace, bool authorityFilter, bool bOpenNew = false, bool isTopMost = false)
    {
        // All arguments go to the dataset view model unchanged; this class adds no handling.
        _dsViewmodel.ShowOpenDialog(fileFilter, defaultFilterIndex, folderNameSpace, authorityFilter, bOpenNew, isTopMost);
    }

    /// <summary>
    /// File Save Dialog
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="fileDesc"></param>
    /// <param name="fileFilter"></param>
    /// <param name="defaultFilterIndex"></param>
    /// <param name="folderNameSpace"></param>
    /// <param name="authorityFilter"></param>
    public void ShowSaveDialog(string filename, string fileDesc, string fileFilter, int defaultFilterIndex, int folderNameSpace, bool authorityFilter, bool inputDescriptionCheck, bool isNew, bool isTopMost = false)
    {
        _dsViewmodel.ShowSaveDialog(filename, fileDesc, fileFilter, defaultFilterIndex, folderNameSpace, authorityFilter, inputDescriptionCheck, isNew, isTopMost);
    }

    /// <summary>
    /// DataSet 창을 표시한다.
    /// </summary>
    public void ShowDatasetWindow(bool isNew, IXRIRIA.MATRIX6.DesignerModule.Model.enDataSourceType sourceType)
    {
        // From version 6, a ribbon-based check runs and the window is not opened while Excel is
        // editing. Older versions instead send Enter to end editing and then continue.
        if ( Property.AppInfo.MatrixVersion >= 6.0 )
        {
            if ( CheckApplicationEditing_Ver6(false) )
                return;
        }
        else
        {
            CheckApplicationEditing();
        }

        _dsViewmodel.IsWriteOnDatasetChange = true;
        _dsViewmodel.ShowDatasetWindow(isNew, sourceType, null, null);
    }

    /// <summary>
    /// 엑셀 메뉴 보이기
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowExcelMenu(Boolean isShow)
    {
        try
        {
            // The requested state is recorded first, so Property holds isShow even if one of the
            // Excel calls below fails.
            Property.IsShowExcelMenu = isShow;

            // The ribbon is toggled through the XLM show.toolbar macro. The bool is formatted as
            // True or False in the macro text.
            _xlapp.ExecuteExcel4Macro(string.Format("show.toolbar(\"Ribbon\",{0})", isShow));
            _xlapp.DisplayFormulaBar = isShow;
            _xlapp.DisplayStatusBar = isShow;
            // If any step throws, for example when there is no active window, the later steps are
            // skipped and the error is logged.
            _xlapp.ActiveWindow.DisplayWorkbookTabs = isShow;
        }
        catch (Exception e)
        {
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Warn, e.ToString());
        }
    }


    public void ShowQueryMonitor()
    {
        _dsViewmodel.ShowQueryMonitor();
    }

    /// <summary>
    /// 쿼리 에디터 창을 띄운다.
    /// </summary>
    public void ShowQueryEditor(QueryEditorWindow wnd = null)
    {
        // The editor is not opened while AppSetting(false) is in effect.
        if (IsRunning == true)
        {
            return;
        }

        try
        {
            if (wnd == null)
            {
                wnd = GetQueryEditorWindow();
            }
            
            wnd.ShowDialog();
        }
        catch (Exception e)
        {
            MTXTrace.WriteLog("i-MATRIX.ExcelModule",
                              MTXTrace.enDebugType.Warn,
                              e.ToString());
            ShowMessageBox(e.Message, e.Source, MessageBoxButton.OK);
        }
    }

    public QueryEditorWindow GetQueryEditorWindow(SheetWriteArgs wargs = null)
    {
        QueryEditorWindow wnd = null;
        // A WPF Application is created on demand when none exists. With explicit shutdown mode,
        // closing the editor window does not end the application.
        if (System.Windows.Application.Current == null)
        {
            new System.Windows.Application();
            System.Windows.Application.Current.ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown;
        }

        // The editor is kept as Application.MainWindow and reused on later calls. If MainWindow is
        // of another type, a new QueryEditorWindow replaces it.
        wnd = System.Windows.Application.Current.MainWindow as QueryEditorWindow;

        if ( wnd == null )
        {
            wnd = new QueryEditorWindow(_module, null);
            System.Windows.Application.Current.MainWindow = wnd;
        }

        // WriteArgs is overwritten on every call, null when none is given, so a reused window does
        // not keep the previous call's arguments.
        wnd.WriteArgs = wargs;
        return wnd;
    }

    /// <summary>
    /// iAPPS에서 보고서복사를 띄운다
    /// </summary>
    public void ShowSheetCopyDialog()
    {
        var wnd = new SheetCopyWindow(this);
        _dsViewmodel.SetCurrentWindow(wnd, 0);
        wnd.ShowDialog();
    }

    public void ShowRefreshProperty()
    {
        // Returns without a message when dataset context is disabled or an operation is running.
        if (Model.Property.EnableDatasetContext == false)
            return;

        if (IsRunning == true)
            return;

        var wb = Activebook;
        var sht = ActiveSheet;

        try
        {
            // A book with no datasets raises NoDataset inside the try, so it is reported by the
            // catch's message box.
            if (wb.DataSets.Count < 1)
                ExceptionHelper.RaiseException(LanguageManager.NoDataset);
            var wnd = new RefreshPropertyWindow(_module, sht);
            var form = new frmContainer(wnd);
            form.FormClosed += (s, e) =>
                                   {
                                   };

            // The window is shown modeless in a frmContainer owned by HwndRoot. Its FormClosed
            // handler does nothing.
            form.Show(new IntPtr(HwndRoot), true);
        }
        catch (Exception e)
        {
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Warn, e.ToString());
            ShowMessageBox(e.Message, e.Source, MessageBoxButton.OK);
        }
    }

    /// <summary>
    /// 출력설정 Dialog를 보여줌
    /// </summary>
    public void ShowOutputSet(DatasetModel ds, DatasetRef dsref, Action afterAction = null)
    {
        var wb = Activebook;

        var wnd = new DataOutputSetWindow(_module, wb, ds, dsref);
        wnd.WriteAfterAction = afterAction;

        // On every close, IsCancel is reset to false whatever the result. On OK, a dataset not yet
        // loaded is executed, while a loaded one is only rewritten to the sheet.
        wnd.OnClose += (s, e) =>
                           {
                               try
                               {
                                   IsCancel = false;

                                   if (e.Result == MessageBoxResult.OK)
                                   {
                                       if (ds.IsLoaded == false)
                                       {
                                           var args = new ExecuteArgs(wb, ds);
                                           ExecuteDataset(args, ds, null);
                                       }
                                       else
                                           WriteDataset(wb, ds, dsref);
                                   }
                               }
                               catch(Exception ex)
                               {
                                   ShowMessageBox(ex.Message, ex.Source, MessageBoxButton.OK);
                               }
                           };

        // With afterAction, the window opens modeless and this method returns at once; the action
        // travels with the window as WriteAfterAction. Without it, ShowDialog blocks until the
        // window closes.
        if (afterAction != null)
        {
            wnd.Show();
            return;
        }
        else
        {
            wnd.ShowDialog();
        }
    }

    /// <summary>
    /// Sheet Property , belveLia 로그인 창을 보여줌
    /// </summary>
    /// <param name="dialog"></param>
    public void ShowEASELDialog(Common.enDialogs dialog)
    {
        if (IsRunning == true)
            return;

        var isGernalDialog = false;

        var wb = Activebook;
        var sheet = ActiveSheet;
        // A missing active book is reported to the user, and no dialog opens.
        if (wb == null)
        {
            ShowMessageBox(LanguageManager.msgEmptyBook, "", MessageBoxButton.OK);
            return;
        }

        // Size and border style are used only by the frmContainer path below, which runs only for
        // dialog values the switch does not handle, since every handled case sets isGernalDialog.
        int width = 300;
        int height = 300;
        FormBorderStyle style = FormBorderStyle.Sizable;

        try
        {
            IUIControl content = null;
            var title = "";

            switch (dialog)
            {
                case Common.enDialogs.enEASELSheetProperty:
                case Common.enDialogs.enEASELOption:
                    {
                        // syncheet
                        var book = wb.BookObject;
                        // Every worksheet in the Excel book is passed through GetSheet before
                        // SyncSheetObjects, so sheets the model does not yet hold are present when
                        // the property window opens.
                        foreach (var oshet in book.Sheets)
                        {
                            // new 시트 생성
                            wb.GetSheet(oshet as Worksheet);
                        }
                        BookViewModel.SyncSheetObjects(wb);

                        var wnd = new SheetPropertyWindow(_module, sheet);

                        title = LanguageManager.lblSheetProperty;
                        _dsViewmodel.SetCurrentWindow(wnd, ExcelApp.Hwnd);
                        isGernalDialog = true;
                        wnd.ShowDialog();
                    }
                    break;
                case Common.enDialogs.enEASELLogin:
                    {
                            var wnd = new LoginWindow(_module);
                            {
                                title = LanguageManager.lblLogin;
                                style = FormBorderStyle.FixedSingle;
                                isGernalDialog = true;

                                // WindowInteropHelper ties the WPF login window to Excel's window
                                // as its owner. The menu bar is refreshed only when ShowDialog
                                // returns true.
                                var helper = new System.Windows.Interop.WindowInteropHelper(wnd);
                                helper.Owner = (IntPtr)HWndExcel;

                                if (wnd.ShowDialog().Value)
                                {
                                    _module.EnableMenubar(wb, null);
                                }
                            }
                    }
                    break;

                case Common.enDialogs.enOption:
                    {
                        var wnd = new OptionWindow(_module);
                        title = LanguageManager.lblSheetProperty;
                        isGernalDialog = true;
                        XLPositionHelper.SetOwnerWindow(wnd, ExcelApp.Hwnd);
                        wnd.ShowDialog();
                    }

                    break;
            }

            if (isGernalDialog == false)
            {
                var form = new frmContainer(content);
                form.Text = title;
                form.FormClosed += (s, e) =>
                {
                    _module.EnableMenubar(wb, null);
                    Property.WriteRegistryInfo();
                };
                form.FormBorderStyle = style;
                form.Width = width;
                form.Height = height;
                form.Show(new IntPtr(HwndRoot), false);
                // Centers the form horizontally over Excel. Example: Left 100, Width 1000, form
                // width 300 gives 100 + 500 - 150 = 450.
                form.Left = (int)(ExcelApp.Left + ((ExcelApp.Width / 2.0) - (form.Width / 2.0)));
            }
        }
        catch (Exception e)
        {
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Warn, e.ToString());
            ShowMessageBox(e.Message, e.Source, MessageBoxButton.OK);
        }
    }

    public void Login(String userCode, String password, bool autoLogin = false)
    {
        // With an empty userCode, no query runs, and the result depends only on the current
        // IsLogin value checked at the end.
        if (string.IsNullOrEmpty(userCode) == false)
        {
            //동기적으로 처리
            Property.IsLogin = false;
            // The completion handler sets this event in its finally block, and the caller waits on
            // it below, which makes the asynchronous Execute behave as a blocking call.
            var evt = new AutoResetEvent(false);
            var conn = Property.GetConnection("");
            try
            {
                conn.ExecuteCompleted += (s, e) =>
                {
                    try
                    {
                        // A server error is thrown inside the handler and caught there: IsLogin
                        // becomes false and a connection message is shown, even when autoLogin is
                        // set.
                        if (e.Status.Code != IXRIRIA.ZENRELIO.Core.enErrorCode.errNone)
                        {
                            throw new Exception(string.Format("{0} \nServerURL : {1}", e.Status.ErrorMessage, conn.ServerURL));
                        }

                        if (e.DataTable.Rows.Count <= 0)
                        {
                            if (autoLogin == false)
                                ShowMessageBox(LanguageManager.msgLoginNoUser, "", MessageBoxButton.OK);
                            return;
                        }

                        // Only the first row is checked. Its stored USER_PWD is compared with the
                        // HEXA-encrypted, trimmed password.
                        if (e.DataTable.Rows[0]["USER_PWD"].ToString() !=
                            MTXEncoder.Encrypt(enEncodeType.HEXA, password.Trim()))
                        {
                            if (autoLogin == false)
                                ShowMessageBox(LanguageManager.msgLoginNoPassword, "", MessageBoxButton.OK);
                            return;
                        }

                        Property.IsLogin = true;
                    }
                    catch (Exception ex)
                    {
                        Property.IsLogin = false;
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Warn, ex.ToString());
                        var msg = LanguageManager.msgServerConnectError + "\n\n";
                        msg += ex.Message;
                        ShowMessageBox(msg, "", MessageBoxButton.OK);
                    }
                    finally
                    {
                        try
                        {
                            Property.WriteRegistryInfo();
                            evt.Set();
                        }
                        catch { }
                    }
                };

                // Single quotes in userCode are doubled before being placed inside the SQL string
                // literal.
                var query = String.Format("select * from mtx_user where user_code = '{0}'", userCode.Replace("'", "''"));
                conn.Execute("MTXRPTY", query, null, 0);

                // 로그인 확인은 15초 후 만료
                evt.WaitOne(15000);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Warn, ex.ToString());
            }
        }

        // Every failed path ends here with a "Login Error" exception: no user, wrong password,
        // server error or timeout. autoLogin only skips the user messages for a missing user or a
        // wrong password.
        if (Property.IsLogin == false)
        {
            Property.IsLogin = false;
            throw new Exception("Login Error");
        }
    }
    #endregion

    #region APP Setting

    /// <summary>
    /// 현재 Excel에서 Application이 편집 상태인지 확인
    /// </summary>
    /// <returns></returns>
    public bool IsApplicationEditing()
    {
        var result = false;

        try
        {
            MTXTrace.WriteLog("i-MATRIX.ExcelModule",
                              MTXTrace.enDebugType.Debug,
                              "IsApplicationEditing start appVer:{0},isFloating:{1}",
                              Property.AppInfo.Version,
                              Property.IsFloating);

            // 2010 이하
            if ( Property.AppInfo.Version < 15 )
            {
                // Below version 15, a throw while toggling Interactive is taken to mean Excel is
                // in edit mode.
                try
                {
                    _xlapp.Interactive = false;
                    _xlapp.Interactive = true;
                }
                catch
                {
                    result = true;
                }
            }
            else
            {
                // 표준을 다해본 결과 메뉴 비활성이 제일 정확함.
                result = _module.GetRibbonControlEnabled("FileNewDefault") == false;
            }
        }
        catch
        {}

        // An error in the outer try leaves the result false, the opposite default from
        // IsApplicationEditing_Ver6.
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug, "IsApplicationEditing end {0}", result);
        return result;
    }

    /// <summary>
    /// 현재 Excel에서 Application이 편집 상태인지 확인
    /// </summary>
    /// <returns></returns>
    public bool IsApplicationEditing_Ver6(bool isCheckDesigner = false)
    {
        var result = false;

        try
        {
            // A disabled FileNewDefault ribbon control is taken to mean Excel is editing.
            result = _module.GetRibbonControlEnabled("FileNewDefault") == false;
            if ( isCheckDesigner )
            {
                // When isCheckDesigner is set and the designer has a nonzero Excel handle, that
                // Excel instance counts as busy if Interactive or Ready is false. Both are read
                // through late-bound property access.
                if ( _cvm.Designer != null && _cvm.Designer.HWndExcel != IntPtr.Zero )
                {
                    if ( result == false )
                        result = !((Boolean)InvokeHelper.GetPropertyValue(_cvm.Designer.ExcelApp, "Interactive"));

                    if ( result == false )
                        result = !((Boolean)InvokeHelper.GetPropertyValue(_cvm.Designer.ExcelApp, "Ready"));
                }
            }
        }
        catch
        {
            // Any failure counts as editing, so callers such as ShowDatasetWindow stop instead of
            // proceeding.
            result = true;
        }

        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug, "IsApplicationEditing_Ver6 end {0}", result);
        return result;
    }
    #endregion

    /// <summary>
    /// 시트를 카피한다.
    /// </summary>
    /// <param name="source"></param>
    /// <param name="target"></param>
    /// <param name="beforeSheet"></param>
    /// <param name="isCopySheet"></param>
    /// <param name="isCopyCondition"></param>
    public void CopySheet(BookModel source, BookModel target, string beforeSheet, bool isCopySheet, bool isCopyCondition)
    {
        try
        {
            // The copy first clears the source's entry for this target, so an earlier sheet list
            // is dropped even when isCopySheet is false. It then records the newly copied sheets.
            Action<BookModel> copy = book =>
            {
                source.CopySheetOnBook.Remove(target.BookName);

                if (isCopySheet == false)
                    return;

                // The returned list maps copied sheet names to sheets. Only sheets named in it are
                // processed in the loop below.
                var copyslist = target.OpenTemplateBook(source.BookObject.FullName, beforeSheet);
                source.CopySheetOnBook.Add(target.BookName, copyslist);

                //조건부서식 처리
                target.Application.Interactive = false;

                foreach (Worksheet item in target.BookObject.Sheets)
                {
                    if (copyslist.ContainsKey(item.Name) == false)
                        continue;

                    var sheet = copyslist[item.Name];
                    // isCopyCondition is passed through, and the target's sheet models are
                    // resynced after each copied sheet.
                    target.CopyCondition(sheet, isCopyCondition);
                    BookViewModel.SyncSheetObjects(target);
                }

                target.Application.Interactive = true;

            };

            // A target without an open Excel book is first created from the template, with the
            // copy running as its callback. An existing book is copied after Excel is paused.
            if (target.BookObject == null)
            {
                New(Property.TemplateURL, book =>
                {
                    copy(book);
                }, false);
            }
            else
            {
                AppSetting(false, enableInteractive: false);
                copy(target);
            }
        }
        catch(Exception ex)
        {
            MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.Warn, ex.ToString());
        }
        finally
        {
            // Excel is restored in finally, so a failed copy does not leave events, alerts and
            // calculation turned off.
            AppSetting(true, enableInteractive : false);
        }
    }

    /// <summary>
    /// 편집 중이면 Enter 키를 보내 편집 상태를 끝낸다.
    /// </summary>
    /// <returns></returns>
    public void CheckApplicationEditing()
    {
        // HWND 체크
        var hWnd = _xlapp.Hwnd;

        try
        {
            // 현재 편집 중인지 체크한다.
            if ( IsApplicationEditing() )
            {
                const uint keyUp = 2;
                // Key down, a 100 ms pause, then key up with the keyUp flag, so Excel receives a
                // complete Enter keystroke.
                keybd_event(13, 0, 0, UIntPtr.Zero);
                Thread.Sleep(100);
                keybd_event(13, 0, keyUp, UIntPtr.Zero);
            }
        }
        catch (Exception e)
        {
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Warn, e.ToString());
        }
    }


}
}
