/*
 * Opens a second window on the active workbook in which each visible worksheet looks the way it
 * does in the current window. NewWindow activates every visible worksheet in the current window
 * and records a SheetViewInfo under its sheet name. It then opens the new window, activates each
 * recorded sheet there and applies its settings. GetSheetViewInfo returns the records from the
 * last run, or null for an unknown name.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;
using IXRIRIA.MATRIX4.ExcelModule.Util;

namespace IXRIRIA.MATRIX4.ExcelModule.Controller
{
  public class ExcelWindowManager
  {
    Microsoft.Office.Interop.Excel.Application _xlapp;
    Dictionary<string, SheetViewInfo> _sheetviews;

    public ExcelWindowManager(Microsoft.Office.Interop.Excel.Application xlapp)
    {
      _sheetviews = new Dictionary<string, SheetViewInfo>();
      _xlapp = xlapp;
    }

    public SheetViewInfo GetSheetViewInfo(string sheetName)
    {
      SheetViewInfo svi = null;
      if (_sheetviews.ContainsKey(sheetName))
        svi = _sheetviews[sheetName];
      return svi;
    }

    public Window NewWindow(Microsoft.Office.Interop.Excel.Window activeWindow)
    {
      Microsoft.Office.Interop.Excel.Window wnd = null;
      Workbook wb = null;

      // Records from an earlier run are dropped, so the dictionary holds only the sheets of the
      // latest workbook.
      _sheetviews.Clear();

      // Events and screen updating stay off while sheets are switched, and finally turns them back
      // on even after a failure.
      _xlapp.EnableEvents = false;
      _xlapp.ScreenUpdating = false;

      try
      {
        Microsoft.Office.Interop.Excel.Worksheet activeSheet =
          (Microsoft.Office.Interop.Excel.Worksheet)_xlapp.ActiveSheet;
        wb = _xlapp.ActiveWorkbook;

        // 1. goto all not hidden sheets - get viewinfo
        foreach (Microsoft.Office.Interop.Excel.Worksheet ws in wb.Worksheets)
        {
          // Hidden sheets and sheets that are not worksheets are skipped, so they get no record
          // and are not touched in the new window.
          if (ws.Visible != XlSheetVisibility.xlSheetVisible)
            continue;
          if (ws.Type != XlSheetType.xlWorksheet)
            continue;

          // Save Window State
          ws.Activate();
          SheetViewInfo swi = new SheetViewInfo(_xlapp.ActiveWindow);
          _sheetviews.Add(ws.Name, swi);
        }

        // before New_Window
        activeSheet.Activate();
        // 2. generate New_Window
        wnd = _xlapp.ActiveWindow.NewWindow();
        wnd.Activate();

        // 3. apply viewinfo to new worksheet
        foreach (KeyValuePair<string, SheetViewInfo> sp in _sheetviews)
        {
          Worksheet ws = (Worksheet)wb.Sheets[sp.Key];
          ws.Activate();
          sp.Value.SetWindowInfo(_xlapp.ActiveWindow);
        }
        activeSheet.Activate();
      }
      catch (Exception exc)
      {
        MTXTrace.WriteLog("MATRIX", MTXTrace.enDebugType.ERR, exc.ToString());
      }
      finally
      {
        _xlapp.EnableEvents = true;
        _xlapp.ScreenUpdating = true;
      }
      // Null if an error occurred before the new window was created; otherwise the new window is
      // returned even if applying settings failed.
      return wnd;
    }
  }
}
