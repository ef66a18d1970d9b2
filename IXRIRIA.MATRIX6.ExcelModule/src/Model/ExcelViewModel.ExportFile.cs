/*
 * Exports the active Excel workbook to a file, opens it in Excel or the shell, or shows it as a
 * read-only preview. ExportFileExExcute picks the target path from a keyword, a prompt or a save
 * dialog, then unprotects the active sheet and reads its special names. It either hands off to the
 * four-argument ExportFile, which builds a trimmed copy through a temporary workbook, or saves the
 * workbook directly. AppSetting(false, ...) at the start is paired with AppSetting(true, ...) in
 * the outer finally. The finalAction closure cleans up book properties exactly once on every path
 * that gets past filename resolution.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Management.Instrumentation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Collection;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using Microsoft.CSharp.RuntimeBinder;
using Excel = Microsoft.Office.Interop.Excel;
using WindowAPI = IXRIRIA.ZENRELIO.Core.Util.WinAPI;
using IXRIRIA.MATRIX6.ExcelModule.Common;
using IXRIRIA.MATRIX6.ExcelModule.Model;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class ExcelViewModel : BelveLiaViewModel, IDisposable
    {
        #region "Exported Events"
        /// <summary>
        /// Entry point for an export. A fileName of "open" or "preview" (any case) exports to a
        /// work-folder path, and an empty fileName asks the user to open or save. Any other value
        /// is used as the target path. objimage must be null or a byte array, because the cast
        /// below runs before any try block.
        /// </summary>
        public void ExportFileExExcute(ExportFileFormat fileFormat, string fileName, string dsName = "", bool isRaiseOnExportComplete = true, bool isScheduler = false,object objimage =null)
        {            
            #region "블럭내 변수 선언"
            BookModel wb = Activebook;
            Excel.Worksheet shobj = null;
            SheetProtectHelper shprotect = null;

            // Filled from the active sheet's names after it is unprotected: value names are pasted
            // as values, delete names are cleared, and condition names control whether
            // PrepareAddCondition runs.
            List<string> deleteNames = new List<string>(), valueNames = new List<string>(), conditionNames = new List<string>();

            // Starts empty, so the activation loop and the Length test below do nothing when the
            // workbook has no EXPORT_SHEET name.
            string[] exportSheets = new string[] { };
            Excel.Window wnd = null;
            string freezePane = "", strPicName = "";
            Action finalAction = null;
            Byte[] image = (byte[])objimage;
            #endregion

            #region "Export 중첩되지 않도록 실행 방지 블럭"
            // Returns before AppSetting(false, ...) runs, so nothing needs restoring on this path.
            if (IsRunning) return;
            #endregion
            try
            {
                #region Try Block #0
                try
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Info, string.Format("ExportFile start {0} {1}", fileFormat.ToString(), fileName));
                    bool isOpen = false;
                    bool isPreview = false;
                    // Turned back with AppSetting(true, true, false) in the outer finally,
                    // including on every early return below.
                    AppSetting(false, true, false);

                    #region "파일명 확인"
                    // The string.Compare calls ignore case, so "Open" and "PREVIEW" also select
                    // these modes.
                    if (string.Compare(fileName, "open", true) == 0) isOpen = true;
                    else if (string.Compare(fileName, "preview", true) == 0)
                    {
                        ShowProgress(true, "", "", true);
                        isOpen = true;
                        isPreview = true;
                    }
                    else if (string.IsNullOrEmpty(fileName))
                    {
                        // Relabels the standard Yes/No/Cancel buttons as Open/Save/Cancel, but
                        // only between Register and Unregister, so later message boxes keep their
                        // normal labels.
                        MessageBoxManager.Cancel = LanguageManager.lblCancel.Trim();
                        MessageBoxManager.Yes = LanguageManager.lblButtonOpen.Trim();
                        MessageBoxManager.No = LanguageManager.lblButtonSave.Trim();
                        MessageBoxManager.Register();

                        var msgResult = ShowMessageBox(LanguageManager.msgOpenOrSave, "", MessageBoxButton.YesNoCancel, 0, "");

                        MessageBoxManager.Unregister();

                        // Cancel restores the application settings and leaves without exporting.
                        // The outer finally calls AppSetting once more.
                        if (msgResult == WindowAPI.MessageBoxResult.Cancel)
                        {
                            AppSetting(true, true, false);
                            return;
                        }

                        // Yes (shown as Open) switches to the work-folder path. No (shown as Save)
                        // leaves fileName empty, so the save dialog below is shown.
                        if (msgResult == WindowAPI.MessageBoxResult.Yes) isOpen = true;
                    }
                    #endregion

                    freezePane = "";
                    strPicName = "";
                    // Removes the TempPath book property and, when WfId is positive, refreshes the
                    // local collection for that id. The inner finally runs it unless previewing.
                    // The preview branch and the temp-folder refusal call it themselves, so it
                    // runs once per export.
                    finalAction = () => //클로져 : delegate 는 사용하지 않기로 했음.
                    {
                        BookViewModel.RemoveBookProperty(wb, Property.TempPath);

                        if (Property.WfId > 0)
                        {
                            ExcelAddIn.Localcoll.UpdateLocalCollection(Property.WfId);
                        }
                    };

                    #region "파일명이 없으면 Save 인 경우에는 파일명 구하는 블럭"
                    // The time part uses underscores instead of colons because colons are not
                    // allowed in Windows file names.
                    if (isOpen)//익스포트 미리보기
                    {
                        string expFilename = string.Format("{0}_{1}",
                                                        BookCollection.ReplaceBookName(Property.GetBookName(wb.Name), Property.FileExt),
                                                       DateTime.Now.ToString("yyyy-MM-dd HH_mm_ss"));

                        // With WorkPath C:\Work and key K this gives
                        // C:\Work\K\<book>_<timestamp><ExportFileExt>. The K folder does not exist
                        // yet and is created later by Directory.CreateDirectory.
                        fileName = string.Format("{0}\\{1}\\{2}{3}",
                            Property.WorkPath,
                            MTXEncoder.GetUniqueKey("EXP"),
                            expFilename,
                            Property.ExportFileExt);
                    }
                    else
                    {
                        string initFilename = "";
                        initFilename = wb.Name;
                        // ".mtzb" must be stripped before ".mtz": in the other order "Book.mtzb"
                        // would become "Bookb".
                        initFilename = initFilename.Replace(".mtzb", "").Replace(".mtz", "").Replace(Property.FileExt, "");

                        // Only the Save choice reaches here with no name. A caller-supplied path
                        // skips all dialogs and the temp-folder check.
                        if (string.IsNullOrEmpty(fileName))
                        {
                            // Set by whichever dialog lambda runs. The lambdas assign fileName
                            // through the closure as well.
                            bool IsDialogCancel = false;

                            // The folder browser only picks a directory. The file name comes from
                            // GetExpFilename, using the book name with its extensions stripped.
                            Action showDialog = () =>
                            {
                                using (FolderBrowserDialog fd = new FolderBrowserDialog())
                                {
                                    fd.Description = LanguageManager.diaSelectFolder;
                                    fd.ShowNewFolderButton = false;
                                    fd.SelectedPath = IXRIRIA.MATRIX6.DesignerModule.Helper.MATLocalFileDialog.LastSearchPath;
                                    
                                    if (fd.ShowDialog(Property.DialogOwner) == DialogResult.OK)
                                    {
                                        string expBookname = "";
                                        expBookname = wb.Name;
                                        expBookname = expBookname.Replace(".mtzb", "").Replace(".mtz", "").Replace(Property.FileExt, "");

                                        fileName = Property.GetExpFilename(fd.SelectedPath, expBookname, Property.ExportFileExt);
                                        IXRIRIA.MATRIX6.DesignerModule.Helper.MATLocalFileDialog.LastSearchPath = fd.SelectedPath;
                                    }
                                    else
                                    {
                                        IsDialogCancel = true;
                                    }
                                }
                            };

                            // Proposes "Book[Sheet]" as the name, for example "Sales[Summary]".
                            // The brackets are turned into parentheses only when the export goes
                            // through ExportFile.
                            Action showDialogWPF = () =>
                            {
                                CustomSaveFileDialog custom = new CustomSaveFileDialog();
                                custom.Owner = Property.DialogOwner;

                                custom.fileName = string.Format("{0}[{1}]", initFilename, ActiveSheet.Name);
                                custom.Filter = IXRIRIA.MATRIX6.DesignerModule.Model.ExportFileFormatConverter.GetFilter(fileFormat);
                                if (Directory.Exists(IXRIRIA.MATRIX6.DesignerModule.Helper.MATLocalFileDialog.LastSearchPath))
                                    custom.initDirectory = IXRIRIA.MATRIX6.DesignerModule.Helper.MATLocalFileDialog.LastSearchPath;
                                custom.RemoveFilterIndex = Property.ExportRemoveFilterIndex;

                                if (custom.ShowDialog()==System.Windows.Forms.DialogResult.OK)
                                {
                                    fileName = custom.fileName;
                                    IXRIRIA.MATRIX6.DesignerModule.Helper.MATLocalFileDialog.LastSearchPath = Path.GetDirectoryName(fileName);
                                }
                                else
                                {
                                    IsDialogCancel = true;
                                }
                            };
                            // A value of 1 forces the folder browser and 2 forces the custom save
                            // dialog. Any other value picks the folder browser when the Excel
                            // version is 15 or higher, and the custom dialog otherwise.
                            switch (Property.ExportDialogMethod)
                            {
                                case 1:
                                    showDialog();
                                    break;
                                case 2:
                                    showDialogWPF();
                                    break;
                                default:
                                    if (Property.AppInfo.Version >= 15)
                                        showDialog();
                                    else
                                        showDialogWPF();
                                    break;
                            }

                            // The outer finally still restores the application settings after this
                            // return.
                            if (IsDialogCancel) return;

                            // A name typed without an extension, such as "Report", is saved as
                            // "Report.xlsx".
                            if (Path.GetExtension(fileName) == "")
                            {
                                fileName += ".xlsx";
                            }

                            if (!string.IsNullOrEmpty(Property.WorkPath))
                            {
                                // Case-insensitive substring test, so any folder whose path
                                // contains WorkPath, including subfolders, triggers the warning.
                                if (-1 < Path.GetDirectoryName(fileName).ToLower().IndexOf(Property.WorkPath.ToLower()))
                                {

                                    WindowAPI.MessageBoxResult msgResult = ShowMessageBox(string.Format(LanguageManager.msgTempfolderwarn, Property.WorkPath), "", MessageBoxButton.YesNo, 0, "");

                                    if (msgResult == WindowAPI.MessageBoxResult.No)
                                    {
                                        // This return comes before the try whose finally runs
                                        // finalAction, so the cleanup has to be called here.
                                        finalAction();
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                    #endregion

                    #region "Export 시작"
                    AutoResetEvent resetEvent = new AutoResetEvent(false);
                    try
                    {
                        #region "엑스포트 파일 시트 보호 풀고, 저장하는 부분"
                        // The sheet that is exported, unprotected, scanned for names and protected
                        // again in the inner finally.
                        shobj = (Excel.Worksheet)_xlapp.ActiveSheet;
                        Excel.Workbook oldWb = wb.BookObject;
                        SheetModel activeSheetModel = ActiveSheet;

                        shprotect = new SheetProtectHelper(shobj);

                        shprotect.Password = Property.SheetProtectPassword;
                        // The sheet must be unprotected before values are pasted and named ranges
                        // are cleared; the finally block below protects it again.
                        shprotect.Unprotect();

                        // Each special-name list is drawn from this one dictionary of the sheet's
                        // names.
                        Dictionary<string, string> nm = BookViewModel.GetNames(ref shobj, true);
                        valueNames = BookViewModel.GetSpecialNames(nm, Common.enSpecialName.Value);
                        deleteNames = BookViewModel.GetSpecialNames(nm, Common.enSpecialName.Delete);
                        conditionNames = BookViewModel.GetSpecialNames(nm, Common.enSpecialName.Condition);

                        // EXPORT_SHEET holds comma-separated sheet names that are lowercased, for
                        // example "Data,Summary" becomes ["data","summary"]. ExportFile keeps
                        // sheets whose lowercased name matches an entry exactly.
                        Excel.Range exportRange = GetNameRange("EXPORT_SHEET");
                        if (exportRange != null)
                        {
                            exportSheets = exportRange.Value2.ToString().ToLower().Split(',');
                        }

                        if (conditionNames.Count <= 0 && image != null) //수식 조건부 서식의 경우 뷰어에서 그리지 않아도 되기 때문.
                        {
                            // freezePane and strPicName are passed by ref, so the helper can write
                            // its results back into these locals.
                            BookViewModel.PrepareAddCondition((ExcelViewModel)this, shobj, Property, true, ref freezePane, ref strPicName, ConditionViewerHandle, image);
                        }

                        // Remembered so that the original sheet is active again after the window
                        // settings are turned on for each listed sheet.
                        Excel.Worksheet cws = (Excel.Worksheet)_xlapp.ActiveSheet;
                        foreach (string sSheetName in exportSheets)
                        {
                            object o = InvokeHelper.GetPropertyValue(_xlapp, "Sheets", sSheetName);
                            if (o != null)
                            {
                                ((Excel.Worksheet)o).Activate();
                                // DisplayHeadings and DisplayWorkbookTabs belong to the window, so
                                // each sheet is activated first and the active window is read
                                // again.
                                wnd = _xlapp.ActiveWindow;
                                wnd.DisplayHeadings = true;
                                wnd.DisplayWorkbookTabs = true;
                            }
                        }
                        cws.Activate();
                        wnd = _xlapp.ActiveWindow;
                        wnd.DisplayHeadings = true;
                        wnd.DisplayWorkbookTabs = true;

                        //저장이 안된 파일에 대해서는 Excel 에서 파일이름을 넣지 않는다.
                        if (File.Exists(oldWb.FullName)) wb.FullName = oldWb.FullName;
                        else
                        {
                            // Excel has no path for a workbook that was never saved, so a temp
                            // file name is built from the book name and FileExt instead.
                            wb.Name = oldWb.Name;
                            wb.FullName = Property.GetTempFilename(Property.GetBookNameWithoutExtention(wb.Name), Property.FileExt);
                        }
                        ExcelApp.Calculation = Excel.XlCalculation.xlCalculationAutomatic;
                        
                        // Clears the book properties on the live workbook before it is saved or
                        // copied.
                        BookViewModel.RemoveBookProperty(oldWb);

                        string direct = Path.GetDirectoryName(fileName);
                        // Needed for the open and preview paths, whose unique subfolder has not
                        // been created yet.
                        if (Directory.Exists(direct) == false)
                            Directory.CreateDirectory(direct);

                        // Any special names, export-sheet list, feature bit 512 or the XLSX format
                        // sends the export through the temporary-copy path. Otherwise the workbook
                        // is saved as it is.
                        if (deleteNames.Count > 0 || valueNames.Count > 0 || exportSheets.Length > 0
                            || 0 < (Property.EnableFeature & 512)
                            || fileFormat == ExportFileFormat.XLSX)
                        {
                            // For example "Sales[Summary].xlsx" becomes "Sales(Summary).xlsx". The
                            // direct-save branch below keeps the brackets.
                            fileName = fileName.Replace("[", "(").Replace("]", ")");
                            ExportFile(fileFormat, shobj, exportSheets, fileName);
                        }
                        else
                        {
                            #region "Save As"

                            string ext = Path.GetExtension(fileName);
                            // The format code is chosen from the extension: .xlsm gives 52, .xlsb
                            // gives 50, .mht gives 45, and any other extension, including .xlsx,
                            // keeps 51.
                            int FileSaveFormat = 51;
                            if (ext == ".xlsm") FileSaveFormat = 52;
                            else if (ext == ".xlsb") FileSaveFormat = 50;
                            else if (ext == ".mht") FileSaveFormat = 45;

                            try
                            {                                
                                try //SaveAs 시에 Sheet 외부참조 시의 에러 처리
                                {
                                    // Turns on headings for every worksheet. A failure here is
                                    // only logged, so the save still goes ahead.
                                    foreach (object objSheet in oldWb.Sheets)
                                    {
                                        Excel.Worksheet sh = objSheet as Excel.Worksheet;
                                        if (sh != null)
                                        {
                                            sh.Activate();
                                            ExcelApp.ActiveWindow.DisplayHeadings = true;
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, e.ToString());
                                }

                                // Returns to the exported sheet so it is the active sheet in the
                                // saved file.
                                shobj.Activate();

                                if (Property.SaveAsMethod == 1)
                                {
                                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Info, string.Format("savecopyas start {0}", wb.FullName));
                                    // SaveCopyAs writes the file without changing the open
                                    // workbook's own path, so no save back is needed.
                                    InvokeHelper.InvokeMethod(oldWb, "SaveCopyAs", fileName);
                                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Info, "savecopyas end");
                                }
                                else
                                {
                                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Info, string.Format("saveas start {0}", fileName));
                                    // Events are enabled only while the two SaveAs calls run and
                                    // are disabled again right after.
                                    _xlapp.EnableEvents = true;
                                    InvokeHelper.InvokeMethod(oldWb, "SaveAs", fileName, FileSaveFormat);

                                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Info, string.Format("saveas start {0}", wb.FullName));
                                    // In scheduler mode the existing file at the workbook's own
                                    // path is deleted first, so the second SaveAs writes onto a
                                    // free path.
                                    if (isScheduler) File.Delete(wb.FullName);
                                    // SaveAs moved the open workbook to the export path. Saving
                                    // again to wb.FullName with code 50 points it back at its own
                                    // file.
                                    InvokeHelper.InvokeMethod(oldWb, "SaveAs", wb.FullName, 50);
                                    _xlapp.EnableEvents = false;
                                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Info, "saveas end");
                                }
                                #endregion
                            }
                            catch (Exception ex)
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
                                // Rethrown after logging, so the catch below reports it with the
                                // ErrFileInUse message.
                                throw;
                            }
                        }
                        #endregion

                        MatrixFileArgs _fileArgs = new MatrixFileArgs();
                        _fileArgs.Code = wb.Code;
                        _fileArgs.Name = fileName;

                        // Puts back the tab and heading visibility set in Property, which the
                        // export had turned on.
                        BookViewModel.BookVisibleSetting(oldWb, Property.DisplayWorkbookTabs, Property.DisplayHeadings);

                        if (isOpen)
                        {
                            // Open mode hands the exported file to the shell's default handler in
                            // a maximized window.
                            if (isPreview == false)
                                WindowAPI.ShellExecute(IntPtr.Zero, "open", fileName, null, null, WindowAPI.ShowCommands.SW_SHOWMAXIMIZED);
                            else
                            {
                                // Run here because the inner finally skips finalAction when
                                // previewing.
                                finalAction();

                                Excel.Application xlApp = null;
                                // A separate, hidden Excel instance so the preview does not mix
                                // with the workbook being edited.
                                xlApp = (Excel.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
                                xlApp.Visible = false;
                                // The file is opened read-only and then deleted. If the delete
                                // fails while the file is held open, the error is only logged.
                                Excel.Workbook wbb = xlApp.Workbooks.Open(fileName, false, true);
                                try
                                {
                                    File.Delete(fileName);
                                }
                                catch (Exception ex)
                                {
                                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
                                }

                                // The process id is kept in the _previewPID field so the
                                // background thread can find the preview window again.
                                WindowAPI.GetWindowThreadProcessId((IntPtr)xlApp.Hwnd, out _previewPID);
                                xlApp.WindowState = Excel.XlWindowState.xlMaximized;
                                xlApp.Visible = true;
                                // Raises the preview window with SetWindowPos while keeping its
                                // size and position.
                                WindowAPI.SetWindowPos((IntPtr)xlApp.Hwnd, (IntPtr)(-1), 0, 0, 0, 0, WindowAPI.SetWindowPosFlags.SWP_NOSIZE | WindowAPI.SetWindowPosFlags.SWP_NOMOVE);

                                // Runs on an STA thread so the preview stays open while this
                                // method returns. The thread keeps asking until the user answers
                                // Yes. A No raises the preview window again and asks again.
                                System.Threading.Thread t = new System.Threading.Thread(() =>
                                {
                                    try
                                    {
                                        GC.Collect();
                                        GC.WaitForPendingFinalizers();

                                        while (true)
                                        {
                                            WindowAPI.MessageBoxResult rslt = ShowMessageBox(LanguageManager.msgPrevwexpMessage, "", System.Windows.MessageBoxButton.YesNo, 0, "");

                                            IntPtr handle = IntPtr.Zero;
                                            // Process.GetProcessById throws if the preview process
                                            // has already exited. That lands in the thread's catch
                                            // and skips Close and Quit.
                                            Process prI = Process.GetProcessById((int)_previewPID);
                                            if (prI != null)
                                                handle = prI.MainWindowHandle;

                                            if (rslt == WindowAPI.MessageBoxResult.No)
                                            {
                                                WindowAPI.SetWindowPos(handle, (IntPtr)(-1), 0, 0, 0, 0, WindowAPI.SetWindowPosFlags.SWP_SHOWWINDOW | WindowAPI.SetWindowPosFlags.SWP_NOSIZE);
                                                continue;
                                            }
                                            break;
                                        }
                                        // Closes without saving, then quits the separate instance.
                                        // The garbage collection that follows lets the COM
                                        // references go.
                                        wbb.Close(false);
                                        xlApp.Quit();
                                        GC.Collect();
                                        GC.WaitForPendingFinalizers();
                                    }
                                    catch (Exception ex)
                                    {
                                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
                                    }
                                });
                                t.SetApartmentState(System.Threading.ApartmentState.STA);
                                t.Start();
                            }
                        }

                        // Not raised for a preview, since no file remains at fileName.
                        if (isRaiseOnExportComplete && !isPreview)
                            RaiseOnExportFileComplete(_fileArgs);
                    }

                    #region "Catch Block #1 & #2"
                    catch (Exception ex)
                    {
                        // Errors in the export steps are reported to the user here. The finally
                        // then still protects the sheet again.
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
                        ShowMessageBox(string.Format(LanguageManager.ErrFileInUse, ex.Message), "", MessageBoxButton.OK, 0, "");
                    }
                    #endregion
                    #endregion

                    #region "블럭 내 변수 해제"
                    finally { if (!isPreview) finalAction(); if (shprotect != null) shprotect.Protect(); }
                    #endregion
                }

                #region "Catch Block #3"
                catch (Exception ex)
                {
                    // Catches failures in filename resolution and dialogs, which happen before the
                    // export try block.
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
                    ShowMessageBox(string.Format(LanguageManager.ErrFileInUse, ex.Message), "", MessageBoxButton.OK, 0, "");
                }
                #endregion
            }
            #region "Export 실행 종료"
            finally
            {
                // Runs on every exit after the IsRunning check, including the early returns for
                // cancel, a closed dialog or a refused temp folder.
                AppSetting(true, true, false);
            }
            #endregion

        }

        /// <summary>
        /// Forwards to ExportFileEx with no dataset name, the completion event enabled and
        /// scheduler mode off.
        /// </summary>
        public void ExportFile(ExportFileFormat fileFormat, string fileName)
        {
            ExportFileEx(fileFormat, fileName, "", true, false);
        }

        /// <summary>
        /// Export 엑실 파일
        /// </summary>
        public void ExportFile(ExportFileFormat fileFormat, Excel.Worksheet shobj, string[] exportSheets, string fileName)
        {
            // Saves the workbook to a TMP-prefixed copy in the target folder and reopens that
            // copy. It pastes values, clears delete-named ranges, removes unlisted sheets, then
            // saves the copy and moves it onto fileName. Only a failure to move the file is
            // rethrown; other errors are logged.
            Excel.Workbook fwb = null;
            Exception moveError = null;
            try
            {
                // Repeated here so direct callers also get parentheses instead of brackets.
                fileName = fileName.Replace("[", "(").Replace("]", ")");

                string sheetName = shobj.Name;
                // For "C:\Out\Report.xlsx" the working copy is "C:\Out\TMPReport.xlsx", in the
                // same folder, so the later File.Move stays on one volume.
                string _file_path = string.Format("{0}\\TMP{1}", Path.GetDirectoryName(fileName), Path.GetFileName(fileName));

                fwb = (Excel.Workbook)shobj.Parent;

                // The second SaveAs moves the live workbook to this path, which leaves the TMP
                // copy free to be opened as a separate workbook.
                string emptyBookPath = BookCollection.ReplaceBookName(fwb.FullName, ""); //임시로 data 없는 파일 만들기

                string strExt = Path.GetExtension(fileName);
                // Uses the same extension-to-format rule as the direct save: .xlsm is
                // macro-enabled, .xlsb is binary, and anything else is the default workbook
                // format.
                int iFileFormat = (int)Excel.XlFileFormat.xlOpenXMLWorkbook;
                if (strExt == ".xlsm") iFileFormat = (int)Excel.XlFileFormat.xlOpenXMLWorkbookMacroEnabled;
                else if (strExt == ".xlsb") iFileFormat = (int)Excel.XlFileFormat.xlExcel12;

                Excel.Workbook fromWB = null;
                Excel.Worksheet fromSheet = null;

                // The names are read again from shobj, so this method also works when it is called
                // without ExportFileExExcute.
                Dictionary<string, string> nm = BookViewModel.GetNames(ref shobj, false);
                List<string> valueNames = BookViewModel.GetSpecialNames(nm, Common.enSpecialName.Value);
                List<string> deleteNames = BookViewModel.GetSpecialNames(nm, Common.enSpecialName.Delete);

                try
                {

                    InvokeHelper.InvokeMethod(fwb, "SaveAs", _file_path, iFileFormat);

                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Info, string.Format("saveas start {0}", emptyBookPath));
                    InvokeHelper.InvokeMethod(fwb, "SaveAs", emptyBookPath, (int)Excel.XlFileFormat.xlExcel12);

                    fromWB = _xlapp.Workbooks.Open(_file_path, Type.Missing, Type.Missing, Type.Missing
                                                              , Type.Missing, Type.Missing, Type.Missing, Type.Missing
                                                              , Type.Missing, Type.Missing, Type.Missing, Type.Missing
                                                              , Type.Missing, Type.Missing, Type.Missing);

                    // Looked up by name, since the reopened copy holds its own sheet objects,
                    // separate from shobj.
                    fromSheet = (Excel.Worksheet)fromWB.Sheets[sheetName];
                    Excel.Range cellmaprange = null;

                    try
                    {
                        // With value names, only those ranges are frozen to values and other
                        // formulas stay. With none, the whole sheet is frozen.
                        if (valueNames.Count > 0)
                        {
                            foreach (string valueName in valueNames)
                            {
                                cellmaprange = null;
                                // Tries a sheet-level range first. If that throws, the
                                // workbook-level name of the same text is used.
                                try { cellmaprange = (Excel.Range)fromSheet.Range[valueName]; }
                                catch
                                {
                                    Excel.Name wbname = fromWB.Names.Item(valueName);
                                    if (wbname != null)
                                        cellmaprange = wbname.RefersToRange;
                                }
                                if (cellmaprange != null)
                                {
                                    // Copying a range and pasting values onto itself replaces its
                                    // formulas with their current results.
                                    cellmaprange.Copy(Type.Missing);
                                    cellmaprange.PasteSpecial(Excel.XlPasteType.xlPasteValues, Excel.XlPasteSpecialOperation.xlPasteSpecialOperationNone, Type.Missing, Type.Missing);
                                    Marshal.ReleaseComObject(cellmaprange);
                                    cellmaprange = null;
                                }
                            }
                        }
                        else
                        {

                            fromSheet.Cells.Copy(Type.Missing);
                            try
                            {
                                fromSheet.Cells.PasteSpecial(Excel.XlPasteType.xlPasteValues, Excel.XlPasteSpecialOperation.xlPasteSpecialOperationNone, Type.Missing, Type.Missing);
                                fromSheet.Range["A1"].Select();
                            }
                            catch (Exception e)
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, string.Format("Sheet paste value error {0}", e.ToString()));
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, e.ToString());
                    }

                    // GetNameRange fills cellmaprange by ref from the delete names. When it
                    // returns a range, that range's contents and formats are cleared.
                    BookViewModel.GetNameRange(fromSheet, deleteNames, ref cellmaprange);

                    if (cellmaprange != null)
                    {
                        try
                        {
                            cellmaprange.Clear();
                            Marshal.ReleaseComObject(cellmaprange);
                            cellmaprange = null;
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
                        }
                    }

                    // Names are collected first and deleted afterwards, so the Sheets collection
                    // is not changed while it is being enumerated.
                    List<string> sheetNames = new List<string>();
                    foreach (Excel.Worksheet ws in fromWB.Sheets)
                    {
                        if (string.Compare(ws.Name, sheetName) == 0) continue;
                        // The exported sheet (exact-case name match) and every EXPORT_SHEET entry
                        // (lowercased match) are kept. All other sheets are deleted.
                        if (exportSheets.Contains(ws.Name.ToLower())) continue;
                        sheetNames.Add(ws.Name);
                    }

                    try
                    {
                        foreach (string name in sheetNames)
                        {
                            Excel.Worksheet sh = (Excel.Worksheet)fromWB.Sheets[name];
                            sh.Delete();
                        }
                    }
                    catch (Exception e)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, e.ToString());
                    }

                    try
                    {
                        // Clears the book properties from the copy as well as from the original.
                        BookViewModel.RemoveBookProperty(fromWB);
                    }
                    catch (Exception e)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, e.ToString());
                    }

                }
                catch (Exception e)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, e.ToString());
                }
                finally
                {
                    // Runs even when the steps above fail, so the copy is still saved, closed and
                    // moved onto the target.
                    if (fromWB != null)
                    {
                        string tmpFilename = fromWB.FullName;

                        // tmpFilename is read before Close, because the workbook object cannot
                        // report its path afterwards.
                        fromWB.Save();
                        fromWB.Close(false, Type.Missing, Type.Missing);

                        try
                        {
                            // An existing target is deleted first, because File.Move does not
                            // overwrite.
                            File.Delete(fileName);
                            File.Move(tmpFilename, fileName);
                        }
                        catch (Exception e)
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, e.ToString());
                            // Kept so cleanup can finish before the error is rethrown at the end.
                            // It also stops the temp-file delete below.
                            moveError = e;
                        }

                        //Excel 파일 지워지지 않음, Retry 로직으로 5회까지 삭제 시도
                        try
                        {
                            // Runs up to five attempts. Once the move has succeeded the temp path
                            // usually no longer exists, so nothing is deleted.
                            for (int i = 0; i < 5; i++)
                            {
                                if (moveError == null && File.Exists(tmpFilename))
                                    File.Delete(tmpFilename);
                            }
                        }
                        catch
                        { }

                        // Releases the COM reference to the copy so the Excel process can let go
                        // of it.
                        Marshal.ReleaseComObject(fromWB);
                    }

                    if (fromSheet != null)
                        Marshal.ReleaseComObject(fromSheet);
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, e.ToString());
            }
            // Rethrown outside every catch, so a failed move reaches the caller's error handling,
            // which reports it as ErrFileInUse.
            if (moveError != null) throw moveError;
        }
        #endregion
    }
}
