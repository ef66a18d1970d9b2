/*
 * Snapshot of the display settings an Excel window shows for its active sheet, taken by
 * GetWindowInfo (run from the constructor) and replayed onto another window by SetWindowInfo. Both
 * methods work on whatever sheet is active in the window they are given, so the caller must
 * activate the matching sheet before each call. Headings and workbook tabs are always recorded as
 * shown, and the values they had before are kept in the Prev properties.
 */
using System;
using Microsoft.Office.Interop.Excel;
using System.Reflection;
using IXRIRIA.MATRIX4.ExcelModule.Util;

namespace IXRIRIA.MATRIX4.ExcelModule.Controller
{
  public class SheetViewInfo
  {
    bool _displayGridlines;
    bool _displayHeadings;
    bool _displayHorizontalScrollBar;
    bool _displayOutline;
    bool _displayRightToLeft;
    bool _displayVerticalScrollBar;
    bool _displayFormulas;
    bool _displayWorkbookTabs;
    bool _displayZeros;
    /// <summary>
    /// Kept as the object Excel returns, so it is written back without conversion.
    /// </summary>
    object _zoom;
    double _tabRatio;
    bool _freezePanes;
    /// <summary>
    /// Address of the active cell only, in A1 form with absolute references such as "$B$3"; the
    /// rest of a multi-cell selection is not kept.
    /// </summary>
    string _selectionAddress;
    /// <summary>
    /// Set only when panes were frozen at capture time; otherwise it stays null.
    /// </summary>
    string _freezePaneAddress;
    int _scrollRow;
    int _scrollColumn;
    /// <summary>
    /// Values from before GetWindowInfo forced headings and tabs on; SetWindowInfo does not use
    /// them.
    /// </summary>
    bool _prevDisplayHeadings;
    bool _prevDisplayWorkbookTabs;

    public bool DisplayGridlines
    {
      get { return _displayGridlines; }
      set { _displayGridlines = value; }
    }
    public bool DisplayHeadings
    {
      get { return _displayHeadings; }
      set { _displayHeadings = value; }
    }
    public bool DisplayHorizontalScrollBar
    {
      get { return _displayHorizontalScrollBar; }
      set { _displayHorizontalScrollBar = value; }
    }
    public bool DisplayOutline
    {
      get { return _displayOutline; }
      set { _displayOutline = value; }
    }
    public bool DisplayRightToLeft
    {
      get { return _displayRightToLeft; }
      set { _displayRightToLeft = value; }
    }
    public bool DisplayVerticalScrollBar
    {
      get { return _displayVerticalScrollBar; }
      set { _displayVerticalScrollBar = value; }
    }
    public bool DisplayFormulas
    {
      get { return _displayFormulas; }
      set { _displayFormulas = value; }
    }
    public bool DisplayWorkbookTabs
    {
      get { return _displayWorkbookTabs; }
      set { _displayWorkbookTabs = value; }
    }
    public bool DisplayZeros
    {
      get { return _displayZeros; }
      set { _displayZeros = value; }
    }
    public object Zoom
    {
      get { return _zoom; }
      set { _zoom = value; }
    }
    public double TabRatio
    {
      get { return _tabRatio; }
      set { _tabRatio = value; }
    }

    public bool FreezePanes
    {
      get { return _freezePanes; }
      set { _freezePanes = value; }
    }

    public string SelectionAddress
    {
      get { return _selectionAddress; }
      set { _selectionAddress = value; }
    }

    public string FreezePaneAddress
    {
      get { return _freezePaneAddress; }
      set { _freezePaneAddress = value; }
    }

    public int ScrollRow
    {
      get { return _scrollRow; }
      set { _scrollRow = value; }
    }

    public int ScrollColumn
    {
      get { return _scrollColumn; }
      set { _scrollColumn = value; }
    }

    public bool PrevDisplayHeadings
    {
      get { return _prevDisplayHeadings; }
      set { _prevDisplayHeadings = value; }
    }

    public bool PrevDisplayWorkbookTabs
    {
      get { return _prevDisplayWorkbookTabs; }
      set { _prevDisplayWorkbookTabs = value; }
    }

    public SheetViewInfo(Microsoft.Office.Interop.Excel.Window wnd)
    {
      GetWindowInfo(wnd);
    }

    public void GetWindowInfo(Microsoft.Office.Interop.Excel.Window wnd)
    {
      try
      {
        // store
        PrevDisplayHeadings = wnd.DisplayHeadings;
        PrevDisplayWorkbookTabs = wnd.DisplayWorkbookTabs;

        // set
        this.DisplayHeadings = true;
        this.DisplayWorkbookTabs = true;

        this.DisplayGridlines = wnd.DisplayGridlines;
        this.DisplayFormulas = wnd.DisplayFormulas;
        this.DisplayHorizontalScrollBar = wnd.DisplayHorizontalScrollBar;
        this.DisplayOutline = wnd.DisplayOutline;
        this.DisplayRightToLeft = wnd.DisplayRightToLeft;
        this.DisplayVerticalScrollBar = wnd.DisplayVerticalScrollBar;
        this.DisplayZeros = wnd.DisplayZeros;
        this.Zoom = wnd.Zoom;
        this.TabRatio = wnd.TabRatio;

        this.FreezePanes = wnd.FreezePanes;
        // The scroll position is read before GetFreezePaneAddress, which scrolls the window to row
        // 1 and column 1; in the reverse order the saved position would be that reset position.
        this.ScrollRow = wnd.ScrollRow;
        this.ScrollColumn = wnd.ScrollColumn;

        if (wnd.FreezePanes)
          this.FreezePaneAddress = GetFreezePaneAddress(wnd);

        this.SelectionAddress = wnd.ActiveCell.get_Address(System.Type.Missing,
          System.Type.Missing, XlReferenceStyle.xlA1, System.Type.Missing, System.Type.Missing);

      }
      catch (Exception exc)
      {
        MTXTrace.WriteLog("MATRIX", MTXTrace.enDebugType.ERR, exc.ToString());
      }
    }

    public void SetWindowInfo(Microsoft.Office.Interop.Excel.Window wnd)
    {
      try
      {
        // apply to MATRIX
        wnd.DisplayGridlines = this.DisplayGridlines;
        wnd.DisplayHeadings = this.DisplayHeadings;
        wnd.DisplayHorizontalScrollBar = this.DisplayHorizontalScrollBar;
        wnd.DisplayOutline = this.DisplayOutline;
        wnd.DisplayRightToLeft = this.DisplayRightToLeft;
        wnd.DisplayVerticalScrollBar = this.DisplayVerticalScrollBar;
        wnd.DisplayFormulas = this.DisplayFormulas;
        wnd.DisplayWorkbookTabs = this.DisplayWorkbookTabs;
        wnd.DisplayZeros = this.DisplayZeros;
        wnd.Zoom = this.Zoom;
        wnd.TabRatio = this.TabRatio;

        // The freeze cell is selected before FreezePanes is turned on because Excel freezes at the
        // active cell; a snapshot without frozen panes leaves the target window's freeze state as
        // it is.
        if (this.FreezePanes)
        {
          if (!string.IsNullOrEmpty(this.FreezePaneAddress))
          {
            wnd.Application.Range[this.FreezePaneAddress, System.Type.Missing].Select();
          }
          wnd.FreezePanes = this.FreezePanes;
        }

        // Range resolves against the application's active sheet, so that sheet must be the target
        // sheet. Selecting can scroll the window, which is why the scroll position is written
        // after the selection.
        wnd.Application.Range[this.SelectionAddress, System.Type.Missing].Select();

        wnd.ScrollRow = this.ScrollRow;
        wnd.ScrollColumn = this.ScrollColumn;

      }
      catch (Exception exc)
      {
        MTXTrace.WriteLog("MATRIX", MTXTrace.enDebugType.ERR, exc.ToString());
      }
    }

    /// <summary>
    /// Scrolls the window to row 1 and column 1, then returns the A1 address of the cell at the
    /// scroll position the window reports afterwards. Returns an empty string when panes are not
    /// frozen or any step fails.
    /// </summary>
    public string GetFreezePaneAddress(Microsoft.Office.Interop.Excel.Window wnd)
    {
      string freezePaneAddress = "";

      try
      {
        if (wnd.FreezePanes)
        {
          try
          {
            wnd.ScrollRow = 1;
            wnd.ScrollColumn = 1;

            Microsoft.Office.Interop.Excel.Range ar;
            // Application.Cells refers to the active sheet, so the address belongs to the sheet
            // shown in the window.
            ar = (Range)wnd.Application.Cells[wnd.ScrollRow, wnd.ScrollColumn];
            freezePaneAddress = ar.get_Address(System.Type.Missing,
              System.Type.Missing, XlReferenceStyle.xlA1, System.Type.Missing, System.Type.Missing);
          }
          catch (Exception exc)
          {
            MTXTrace.WriteLog("MATRIX", MTXTrace.enDebugType.ERR, exc.ToString());
          }
        }
      }
      catch (Exception exc)
      {
        MTXTrace.WriteLog("MATRIX", MTXTrace.enDebugType.ERR, exc.ToString());
      }
      return freezePaneAddress;
    }
  }
}
