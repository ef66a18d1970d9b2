using System;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class ExcelViewModel : BelveLiaViewModel, IDisposable
    {
        /// <summary>
        /// OnBeforeRefreshDataComplete event: a refresh wrote its data and ran its after macro; raised just before
        /// OnRefreshDataComplete.
        /// </summary>
        public event OnRefreshDataCompleteDel OnBeforeRefreshDataComplete;

        public void RaiseOnBeforeRefreshDataComplete(object args)
        {
            try
            {
                if (OnBeforeRefreshDataComplete != null) OnBeforeRefreshDataComplete(args);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.FAIL, ex.ToString());
            }
        }

        /// <summary>Activates the workbook of the open report with the code (nothing when none is open).</summary>
        public void WorkbookActivate(string code)
        {
            BookModel book = Model.GetBook(code);
            if (book != null && book.BookObject != null) book.BookObject.Activate();
        }

        /// <summary>
        /// Saves a copy of the book's workbook at path with the book's configuration inside (the report cache's copy
        /// opens again as the report); the open workbook keeps no configuration.
        /// </summary>
        public void SaveCopyAs(BookModel wb, string path)
        {
            BookViewModel.SetBookProperty(wb.BookObject, wb.Serialize());
            try
            {
                wb.BookObject.SaveCopyAs(path);
            }
            finally
            {
                BookViewModel.RemoveBookProperty(wb.BookObject);
            }
        }
    
        /// <summary>The message box with an icon given by the caller (the box picks its icon from the buttons).</summary>
        public WinAPI.MessageBoxResult ShowMessageBox(string message, string detail, System.Windows.MessageBoxButton button, System.Windows.MessageBoxImage image, string title = "")
        {
            return ShowMessageBox(message, detail, button, 0, title);
        }

        /// <summary>The message box with a default answer given by the caller (the box has none of its own).</summary>
        public WinAPI.MessageBoxResult ShowMessageBox(string message, string detail, System.Windows.MessageBoxButton button, WinAPI.MessageBoxResult defaultResult, string title = "")
        {
            return ShowMessageBox(message, detail, button, 0, title);
        }
    
        /// <summary>True when the active book's sheet of that name carries a condition (its condition sheet).</summary>
        public bool IsExistConditionInfo(string sheetName)
        {
            foreach (SheetModel sheet in Activebook.Sheets)
            {
                if (sheet.Name == sheetName)
                    return sheet.ConditionSheetObject != null || !string.IsNullOrEmpty(sheet.ConditionSheetCode);
            }
            return false;
        }
    }
}
