using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Reflection;
using System.Runtime.InteropServices;
using PP = IXRIRIA.MATRIX6.DesignerModule.Properties;
using Microsoft.Win32;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;
using IXRIRIA.MATRIX.MultiLanguagePack;
using PivotField = Microsoft.Office.Interop.Excel.PivotField;
using PivotFields = Microsoft.Office.Interop.Excel.PivotFields;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using System.IO;
using IXRIRIA.ZENRELIO.Core.Data;
using System.Xml.Linq;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class SheetViewModel
    {
        /// <summary>
        /// Stores the add-in module and the book model that the instance methods use. The 64-bit
        /// flag is a static field, so each new instance writes the Global.IsOS64Bit result into a
        /// value shared by every instance.
        /// </summary>
        public SheetViewModel(AddinModule module, BookModel wb)
        {
            _module = module;
            _book = wb;
            _is64bit = Global.IsOS64Bit();

        }
        /// <summary>
        /// Counts the writes in progress across every instance; only Count is used, never the
        /// queued values. WriteDataset enqueues under lock(_book) after unprotecting and dequeues
        /// once per call, on success or in its finally block, and protection is restored when Count
        /// reaches zero.
        /// </summary>
        private static Queue<bool> _writeQueue;
        /// <summary>
        /// Holds the comment that CheckComment made visible last, so the next call can hide it
        /// first. Because the field is static, one comment is tracked for the whole add-in, not one
        /// per sheet.
        /// </summary>
        private static Comment _comment;
        private AddinModule _module;
        private static bool _is64bit;
        private BookModel _book;
        /// <summary>
        /// Maps a worksheet name to the SheetProtectHelper whose Unprotect call lifted that sheet's
        /// protection. The key is the sheet name alone, so two workbooks with sheets of the same
        /// name share one entry. Entries are added in WriteDataset, and all of them are protected
        /// again and removed when the write queue drains.
        /// </summary>
        private static Dictionary<string, SheetProtectHelper> _sheetProtects;
        /// <summary>
        /// Runs once before the type is first used, so the shared dictionary and queue exist before
        /// any instance or static method touches them.
        /// </summary>
        static SheetViewModel()
        {
            _sheetProtects = new Dictionary<string, SheetProtectHelper>();
            _writeQueue = new Queue<bool>();
        }
        /// <summary>
        /// Tells whether a pending write range overlaps the last recorded output of a dataset on
        /// the same sheet. Sheets are matched by TargetSheetName, and each candidate area is
        /// rebuilt from its stored OutputRangeAddress. Any exception, such as an address that no
        /// longer resolves, is logged, and the method returns the flag as it stood at that moment:
        /// false unless an overlap had already been found.
        /// </summary>
        public static bool IsIntersectWriteData(DatasetRef writeref, DatasetReference dsRefs)
        {
            bool isIntersect = false;
            Range rngsrc = null;
            Range rngwrite = null;
            Range intersect = null;
            Application app = null;
            Worksheet shTarget = null;
            try
            {
                rngwrite = writeref.Target;
                // The application object is taken from the write range, so Intersect runs in the
                // Excel instance that owns both ranges.
                app = rngwrite.Application;
                // The write range is compared against the last output of every dataset on the same
                // sheet. The first overlap found ends the search.
                foreach (var item in dsRefs.DatasetRefs)
                {
                    foreach (DatasetRef target in item.Value)
                    {
                        if (writeref.TargetSheetName == target.TargetSheetName)
                        {
                            shTarget = target.TargetSheet;
                            rngsrc = shTarget.get_Range(target.OutputRangeAddress);
                            // Application.Intersect returns null when the ranges share no cell, so
                            // a non-null result is the overlap test. For example, A1:C5 against
                            // B4:D9 yields B4:C5.
                            intersect = app.Intersect(rngwrite, rngsrc);
                            if (intersect != null)
                            {

                                isIntersect = true;
                                break;
                            }
                            else if (rngsrc != null)
                            {
                                // Each candidate range that does not overlap is released before
                                // the next one is built, so only the last range fetched is left
                                // for the finally block.
                                Marshal.ReleaseComObject(rngsrc);
                                rngsrc = null;
                            }
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                if (rngsrc != null) Marshal.ReleaseComObject(rngsrc);
                if (intersect != null) Marshal.ReleaseComObject(intersect);
                if (app != null) Marshal.ReleaseComObject(app);
            }
            return isIntersect;
        }
        /// <summary>
        /// RDB Dataset데이터를 시트에 작성합니다. 
        /// </summary>
        public void WriteDataset(DatasetModel ds, DatasetRef dsref)
        {
            //ICANVAS Procedure 실행과 겹칠수가 있으니, 시트를 먼저 보호를 풀어준다.
            SheetProtectHelper Session = null;
            // Tells the finally block whether this call's entry is still in _writeQueue. It
            // becomes true right after Enqueue and false again right after the Dequeue on the
            // success path, so each enqueued call is dequeued exactly once, even when the write
            // throws.
            bool queued = false;
            try
            {
                // A target address of "#REF!" means the target cell was deleted, so nothing is
                // written.
                string addr = (string)InvokeHelper.GetPropertyValue(dsref, "TargetAddress");
                // Returning here still runs the finally block. Because queued is false nothing is
                // dequeued, but if no other write is running, every sheet recorded by earlier
                // writes is protected again.
                if (dsref.TargetAddress == "#REF!")
                    return;
                Worksheet ShObj = dsref.TargetSheet;

                //stop protect
                lock (_book)
                {
                    // The helper is created under a lock on the book model. Every shared step in
                    // this class locks on that same object, so unprotect, queue changes and Excel
                    // writes on one book do not interleave.
                    Session = new SheetProtectHelper(ShObj);
                }
                //set plugin setting
                try
                {
                    // The sheet lookup only decides whether the add-in's sheet password goes into
                    // the session. A failed lookup is logged, and the session goes on without that
                    // password.
                    SheetModel sheet = _book.Sheets[ShObj];
                    if (sheet != null)
                        Session.Password = _module.Property.SheetProtectPassword;
                }
                catch (Exception rt)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, rt.ToString());
                }
                // Each write adds to the queue, and sheets are protected again only when the queue
                // is empty. Concurrent writes therefore keep the sheets unprotected until the last
                // one finishes.
                lock (_book)
                {
                    // Protection is lifted before anything is written, so the writes below do not
                    // hit a protected sheet.
                    Session.Unprotect();
                    // The first session recorded for a sheet name is kept. Later writes to the
                    // same sheet reuse it when protection is restored.
                    if (_sheetProtects.ContainsKey(ShObj.Name) == false)
                        _sheetProtects.Add(ShObj.Name, Session); // 시트보호상태 기록
                    // The entry is added inside the same lock as Unprotect. A concurrent write on
                    // the same book therefore cannot run its restore step between unprotecting
                    // this sheet and counting this write.
                    _writeQueue.Enqueue(true);
                    queued = true;
                }

                //Procedure WRITE
                if (dsref.Target != null)
                {
                    // Only LIST and PIVOT outputs write anything. Any other output type skips
                    // straight to the language step and the dequeue.
                    if (dsref.OutputProperty.OutputType == enOutputType.LIST)
                    {
                        // WriteListData takes its own locks around the Excel calls that need them,
                        // so it is called outside a lock, while the pivot write below is wrapped
                        // whole.
                        WriteListData(ds, dsref);
                    }
                    else if (dsref.OutputProperty.OutputType == enOutputType.PIVOT)
                    {
                        //thread Interlock 문제로 AddFields 부분이 Exception 발생
                        lock (_book)
                        {
                            WritePivotData(ds, dsref);
                        }
                    }

                    //Multi Language으로 Column을 바꾸기 위해서 다시 호출
                    if (string.IsNullOrEmpty(Global.Property.LanguageServiceURL) == false)
                        BookViewModel.SetLanguage(_book, _module.Property, _module.Model);
                }
                lock (_book)
                {
                    // On success the entry leaves the queue here, and queued is cleared so the
                    // finally block does not dequeue it a second time.
                    _writeQueue.Dequeue();
                    queued = false;
                }
            }
            catch (System.Exception ex)
            {
                // The error is logged and passed to ExceptionHelper.RaiseException. The finally
                // block still runs afterwards and restores protection if this was the last write.
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                ExceptionHelper.RaiseException(ex.Message, ex.ToString());
            }
            finally
            {
                // 보호중이었던 시트 보호 상태로
                lock (_book)
                {
                    if (queued)
                        _writeQueue.Dequeue();
                    // While another write is still queued, nothing happens here and the recorded
                    // sheets stay unprotected; the last write's finally block does the restore.
                    if (_writeQueue.Count > 0)
                    {

                    }
                    else
                    {
                        // All recorded sheets are protected again at once, and the record is
                        // emptied.
                        foreach (var item in _sheetProtects)
                            item.Value.Protect();
                        // Emptying the record means the next write starts a fresh set of sessions,
                        // each capturing its sheet's protection anew.
                        _sheetProtects.Clear();
                    }
                }
            }
        }
        /// <summary>
        /// Clears what a dataset wrote last time, measured from its target cell to the far edge of
        /// the target's current region rather than from the stored address; the stored address only
        /// has to be non-empty for anything to happen. With ClearAll false, contents are cleared,
        /// and formats too unless KeepFormat is set, except in the first row. With ClearAll true,
        /// contents and formats of the whole area go. Failures are logged and not rethrown.
        /// </summary>
        public static void ClearDataset(DatasetModel ds, DatasetRef dsref, bool ClearAll=false)
        {
            Range rng = dsref.Target;
            Range rngresizeclear = null;
            Range rngclear = null;
            Range arng = null;
            if (string.IsNullOrEmpty(dsref.OutputRangeAddress) == false)
            {
                try
                {
                    // The clear area runs from the target to the far edge of its current region.
                    // Zero or negative counts become Missing and keep that side unchanged.
                    arng = rng.CurrentRegion;
                    // Worked example: target B3 inside current region A1:D10 gives colcount 1 + 4
                    // - 2 = 3 and rowcount 1 + 10 - 3 = 8, so the area is B3:D10.
                    object colcount = arng.Column + arng.Columns.Count - rng.Column;
                    object rowcount = arng.Row + arng.Rows.Count - rng.Row;
                    if ((int)colcount <= 0)
                        colcount = Missing.Value;
                    if ((int)rowcount <= 0)
                        rowcount = Missing.Value;
                    rngresizeclear = rng.get_Resize(rowcount, colcount);
                    // The logged address uses A1 style, the same style in which OutputRangeAddress
                    // values are stored, so the two can be compared in the log.
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, 
                        string.Format("clear address {0}", 
                        rngresizeclear.get_Address(Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing)));
                    //**Clear Contents**
                    //**Formating delete ***
                    if (rngresizeclear != null)
                    {
                        if (ClearAll == false)
                        {
                            rngresizeclear.ClearContents();
                            if (dsref.OutputProperty.KeepFormat == false)
                            {
                                // When formats are cleared, the first row is skipped so its
                                // formatting stays.
                                int startoffset = 1;
                                if (startoffset < (int)rowcount)
                                {
                                    // Continuing the example, the 8-row area B3:D10 shifted down
                                    // one row and resized to 7 rows gives B4:D10. B3:D3 keeps its
                                    // formats, while B4:D10 loses both contents and formats.
                                    rngclear = rngresizeclear.get_Offset(startoffset)
                                    .get_Resize(((int)rowcount - startoffset));
                                    rngclear.Clear();
                                    Marshal.ReleaseComObject(rngclear);
                                }
                            }
                        }
                        else
                        {
                            rngresizeclear.Clear();
                        }
                    }
                }
                catch (System.Exception exc)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, exc.ToString());
                }
            }
        }
        /// <summary>
        /// Writes a dataset as a flat list starting at the target cell. In order, it finds any list
        /// object under the target, captures the formats of the first data row, clears the previous
        /// output, writes the optional header row, copies the recordset into the sheet, puts the
        /// captured formats back and stores the new output address. Exceptions are rethrown to
        /// WriteDataset, and the finally block clears and disposes the dataset's source table and
        /// closes its recordset on every path.
        /// </summary>
        private void WriteListData(DatasetModel ds, DatasetRef dsref)
        {
            Worksheet shobj = null;
            Range rngtarget = dsref.Target;
            Range rngoffset = null;
            Range rngnewrow = null;
            Range rngPrevout = null;
            Range arng = null;
            ADOR.Recordset rs = null;
            ListObject lstobj = null;
            // Holds the formats read from the row that will receive data, so they can be laid back
            // over the new rows after CopyFromRecordset. It is disposed in the finally block.
            CellFormat cellFormat = new CellFormat();
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG,
                "==> Start WriteListData");
            try
            {
                shobj = (Worksheet)rngtarget.Parent;
                // The list object, or null, decides two things later: whether clearing deletes the
                // table body or clears a plain range, and whether the captured formats are
                // restored after the copy.
                lstobj = GetListObject(rngtarget);
                shobj.Activate();
                // The clear step is defined here but runs only after the formats have been
                // captured, so CellFormat reads the formats of the old output before they are
                // wiped.
                Action clearAction = () => {
                    // With ClearSheet off nothing is cleared. The new rows simply overwrite cells,
                    // and extra rows left from a longer earlier output stay on the sheet.
                    if (dsref.OutputProperty.ClearSheet)
                    {
                        if (lstobj != null)
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", 
                                MTXTrace.enDebugType.DEBUG,
                            "WriteListData ClearAction Start");
                            try
                            {
                                // For a list object only the data body is removed; the header row
                                // and the table itself remain. If Delete throws, the body is
                                // cleared in place instead, and a second failure is ignored.
                                if (lstobj.DataBodyRange != null)
                                    lstobj.DataBodyRange.Delete();
                            }
                            catch (Exception)
                            {
                                try
                                {
                                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", 
                                        MTXTrace.enDebugType.DEBUG,
                                        "WriteListData ClearAction Exception");
                                    if (lstobj.DataBodyRange != null)
                                        lstobj.DataBodyRange.Clear();
                                }
                                catch
                                { }
                            }
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", 
                                MTXTrace.enDebugType.DEBUG,
                            "WriteListData ClearAction End");
                        }
                        else
                        {
                            // Without a stored address there is no earlier output to clear, so a
                            // first write skips this step.
                            if (string.IsNullOrEmpty(dsref.OutputRangeAddress) == false)
                            {
                                try
                                {
                                    Range offset = null;
                                    try
                                    {
                                        rngPrevout = shobj.get_Range(dsref.OutputRangeAddress);
                                        // An old pivot table at the previous output is cleared
                                        // along with its page rows. If the address cell itself
                                        // fails, the cell two rows below is tried.
                                        if (rngPrevout.PivotTable != null)
                                        {
                                            // GetPivotTableRange replaces rngPrevout with the
                                            // pivot table's full area, widened two rows upward
                                            // when the table has no page fields. That whole area
                                            // is then cleared of contents and formats.
                                            GetPivotTableRange(rngPrevout.PivotTable, ref rngPrevout);
                                            if (rngPrevout != null)
                                                rngPrevout.Clear();
                                        }
                                    }
                                    catch
                                    {
                                        try
                                        {
                                            // This fallback runs when the first attempt threw, for
                                            // example when reading PivotTable on the stored cell
                                            // fails. It checks the cell two rows down, where a
                                            // table placed by WritePivotData starts.
                                            offset = rngPrevout.get_Offset(2);
                                            if (offset.PivotTable != null)
                                            {
                                                GetPivotTableRange(offset.PivotTable, ref rngPrevout);
                                                if (rngPrevout != null)
                                                    rngPrevout.Clear();
                                            }
                                        }
                                        catch
                                        { }
                                    }
                                    finally
                                    {
                                        if (rngPrevout != null)
                                        {
                                            Marshal.ReleaseComObject(rngPrevout);
                                        }
                                        if (offset != null)
                                            Marshal.ReleaseComObject(offset);
                                    }
                                    object colCount = null;
                                    object rowCount = null;
                                    // After any pivot clear, the list area is measured again from
                                    // the target by GetListOutputRange. That call also returns the
                                    // row and column counts, and rowCount later bounds the
                                    // format-only clear.
                                    GetListOutputRange(rngtarget, ref rngPrevout, ref colCount, ref rowCount);
                                    MTXTrace.WriteLog("i-MATRIX.ExcelModule",
                                        MTXTrace.enDebugType.DEBUG,
                                        string.Format("clear address {0}",
                                        rngPrevout.get_Address(Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing)));
                                    if (rngPrevout != null)
                                    {
                                        // startrow is the number of leading rows whose formats
                                        // survive the clear below; 1 keeps the first row's
                                        // formatting.
                                        int startrow = 1;

                                        if (dsref.OutputProperty.DisplayHeader)
                                        {
                                            // If the output reaches the last row of the sheet, it
                                            // is shortened by one row so the one-row shift below
                                            // stays inside the sheet.
                                            int nFooterRow = rngPrevout.Row + rngPrevout.Rows.Count + 1;
                                            // Worked example on a 1048576-row sheet: an area
                                            // starting at row 1048570 with 7 rows gives nFooterRow
                                            // 1048578. Since 1048576 < 1048579, the area shrinks
                                            // to 6 rows before the one-row shift.
                                            if (shobj.Rows.Count < (nFooterRow + 1))
                                            {
                                                rngPrevout = rngPrevout.get_Resize(rngPrevout.Rows.Count - 1);
                                            }
                                            // When the layout is not being reset, the header row
                                            // is left out of the clear. Otherwise it is included
                                            // and format clearing starts one row lower.
                                            if (dsref.OutputProperty.ResetPivotLayout == false)
                                                rngPrevout = rngPrevout.get_Offset(1);
                                            else
                                                startrow = 2;
                                        }
                                        lock (_book)
                                        {
                                            // Only contents are cleared here. Formats are handled
                                            // in the next step, so KeepFormat can spare them.
                                            rngPrevout.ClearContents();
                                        }
                                        if (dsref.OutputProperty.KeepFormat == false)
                                        {
                                            // Worked example: rowCount 8 with startrow 1 gives an
                                            // offset of 1 and a resize to 7 rows, while startrow 2
                                            // gives an offset of 2 and 6 rows. When startrow is
                                            // not below rowCount, no formats are cleared.
                                            if (startrow < (int)rowCount)
                                            {
                                                try
                                                {
                                                    rngoffset = rngPrevout.get_Offset(startrow)
                                                    .get_Resize(((int)rowCount - startrow));
                                                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG,
                                                        string.Format("Clear Address - 2 : {0}", rngoffset.get_Address(Type.Missing, Type.Missing,
                                                        XlReferenceStyle.xlA1, Type.Missing, Type.Missing)));
                                                    rngoffset.Clear();
                                                    Marshal.ReleaseComObject(rngoffset);
                                                }
                                                catch (Exception exclearrow)
                                                {
                                                    // An offset or resize that runs past the sheet edge
                                                    // throws here. The error is logged and the write
                                                    // goes on.
                                                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR,
                                                        string.Format("Clear row overflow {0}",exclearrow.ToString()));
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (System.Exception rt)
                                {
                                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, rt.ToString());
                                }
                            }
                        }
                    }
                };
                bool enableMemory = false;
                object[,] arecs = null;
                int fieldCount = 0;
                object recordCount=null;
                long reccnt = 0;
                if (enableMemory)
                {
                    arecs = ds.GetDataArray(false);
                    recordCount = (object)arecs.GetUpperBound(0);
                    fieldCount = arecs.GetUpperBound(1) + 1;
                    reccnt = Convert.ToInt64(recordCount);
                }
                else
                {
                    // RecordCount sets how many rows the output area spans. ADO reports -1 when
                    // the count is unknown, and the check below turns that, with or without the
                    // added header row, into Missing, so the area keeps the target's row count.
                    rs = ds.Recordset;
                    fieldCount = rs.Fields.Count;
                    recordCount = (object)rs.RecordCount;
                    reccnt = Convert.ToInt64(recordCount);
                }
                // dataHeader is the row offset from the target to the first data row. Missing
                // means no offset, and 1 means the row under the header.
                object dataHeader = Type.Missing;
                if (dsref.OutputProperty.DisplayHeader)
                {
                    // The header takes one extra row, and data is then written one row below the
                    // target. An empty result leaves the row count as Missing.
                    recordCount = (object)(Convert.ToInt64(recordCount) + 1);
                    dataHeader = (object)1;
                }
                if (Convert.ToInt64(recordCount) <= 0)
                    recordCount = Type.Missing;
                rngoffset = rngtarget.get_Offset(0);
                // rngnewrow spans the whole new output, header included. Example: target C5 with 5
                // records, 4 fields and a header gives 6 rows, so C5:F10, and that address is
                // stored as OutputRangeAddress at the end.
                rngnewrow = rngoffset.get_Resize(recordCount,fieldCount);
                Marshal.ReleaseComObject(rngoffset);

                rngoffset = rngtarget.get_Offset(dataHeader);
                // arng covers the row that receives the first record, fieldCount columns wide. Its
                // formats are what CellFormat captures and later lays back over rngnewrow.
                arng = rngoffset.get_Resize(Type.Missing, fieldCount);
                // clear format setting
                List<MetaItemBase> metaItemList = new List<MetaItemBase>();
                // Monitor.Enter and Exit act as a lock on the book model around the format capture
                // and the meta default formats. Exit sits in finally, so the lock is freed on any
                // error.
                Monitor.Enter(_book);
                try
                {
                cellFormat.GetCellFormat(arng);

                // Parameter items are left out so that index i in metaItemList can be paired with
                // column i, both for default number formats here and for translated header
                // captions below.
                if (ds.MetaLayout != null)
                {
                    foreach (MetaItemBase item in ds.MetaLayout.SingleItems)
                    {
                        if (item.Type == enMetaItemType.PARAMETER)
                            continue;
                        metaItemList.Add(item);
                    }
                }
                try
                {
                    // Unless DEFAULTFORMAT is turned off, service datasets use each meta item's
                    // default number format. A reset layout sets text or empty formats back to
                    // General.
                    if ((_module.Property.DisableFeature & (int)enDisableFeature.DEFAULTFORMAT) <= 0)
                    {
                        if (ds.SourceType == enDataSourceType.SERVICE)
                        {
                            // Column i's captured format is overwritten with meta item i's default
                            // format, so the number format comes from the meta layout rather than
                            // from what was on the sheet.
                            for (int i = 0; i < metaItemList.Count; i++)
                            {
                                MetaItemBase fitem = metaItemList[i];
                                // CellFormats is padded, so index i exists even when fewer columns
                                // were captured than there are meta items.
                                if (cellFormat.CellFormats.Count < i + 1)
                                    cellFormat.CellFormats.Add(new CellFormat());
                                // "@" is Excel's text number format. Empty and text defaults leave
                                // the captured format as it is, or set General when the layout is
                                // being reset.
                                if (string.IsNullOrEmpty(fitem.DefaultFormat) || fitem.DefaultFormat == "@")
                                {
                                    if (dsref.OutputProperty.ResetPivotLayout == true)
                                        cellFormat.CellFormats[i].NumberFormatLocal = "General";
                                    continue;
                                }
                                else
                                    cellFormat.CellFormats[i].NumberFormatLocal = fitem.DefaultFormat; //number format
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR,
                        String.Format("META Default Format set error {0}", ex.ToString()));
                }
                }
                finally
                {
                    Monitor.Exit(_book);
                }
                //clear action
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG,
                            "WriteListData clearAction Before");
                clearAction();
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG,
                            "WriteListData clearAction After");

                Marshal.ReleaseComObject(rngoffset);

                //header..
                if (dsref.OutputProperty.DisplayHeader)
                {
                    //서버로 받아온 가상DATASET인 경우에 FORMATDESC를 HEADER로 사용하도록 수정
                    try
                    {
                        // Header captions are built in a one-row array and written with a single
                        // set_Value call, one Excel round trip instead of one per column.
                        object[,] headerList = new object[1, ds.SourceData.Columns.Count];
                        for (int j = 0; j < ds.SourceData.Columns.Count; j++)
                        {
                            // The raw column name is the fallback caption whenever no meta item or
                            // translation applies to that column.
                            string header = ds.SourceData.Columns[j].ColumnName;
                            try
                            {
                                if (ds.MetaLayout != null && _module.Property.LanguageTable != null)
                                {
                                    MetaItemBase fitem = null;
                                    // Translated captions are used only when the column count
                                    // equals the meta item count, so each column pairs with the
                                    // meta item at the same index.
                                    if (ds.SourceData.Columns.Count == metaItemList.Count)
                                    {
                                        fitem = metaItemList[j];
                                        if (fitem != null)
                                        {
                                            // On a layout reset, the caption becomes the
                                            // translation for its language code. Otherwise the
                                            // caption is read from the table, falling back to
                                            // CaptionDesc or, with the Reference feature, the
                                            // format description.
                                            if (dsref.OutputProperty.ResetPivotLayout)
                                            {
                                                if (string.IsNullOrEmpty(fitem.CaptionDesc) == false)
                                                {
                                                    header = fitem.CaptionDesc;
                                                    try
                                                    {
                                                        // In reset mode the language table entry for the
                                                        // item's code is overwritten with CaptionDesc, so
                                                        // later lookups of that code in the shared table
                                                        // return the new caption.
                                                        if (_module.Property.LanguageTable.ContainsKey(fitem.LanguageCode) == false)
                                                            _module.Property.LanguageTable.Add(fitem.LanguageCode, header);
                                                        else
                                                            _module.Property.LanguageTable[fitem.LanguageCode] = header;
                                                    }
                                                    catch (System.Exception ex)
                                                    {
                                                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (string.IsNullOrEmpty(fitem.LanguageCode) == false &&
                                                _module.Property.LanguageTable.ContainsKey(fitem.LanguageCode))
                                                {
                                                    header = _module.Property.LanguageTable[fitem.LanguageCode];
                                                    if (string.IsNullOrEmpty(header))
                                                        header = fitem.CaptionDesc;
                                                }
                                                else
                                                {
                                                    // Reference is a bit flag in EnableFeature. When it
                                                    // is set, headers use the format description, which
                                                    // is also the name that pivot formulas and field
                                                    // lookups use.
                                                    if ((_module.Property.EnableFeature & (int)MTXMatrixExcelFeature.Reference) > 0)
                                                        header = fitem.FormatDescription;
                                                    else
                                                        header = fitem.CaptionDesc;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        MTXTrace.WriteLog("i-MATRIX.ExcelModule",
                                            MTXTrace.enDebugType.DEBUG, string.Format("SetLanguage List Header Count mismatch! colCount:{0},SingleItemsCount:{1}",
                                            ds.SourceData.Columns.Count, ds.MetaLayout.SingleItems.Count));
                                    }
                                    MTXTrace.WriteLog("i-MATRIX.ExcelModule",
                                        MTXTrace.enDebugType.DEBUG, string.Format("set header {0}, {1}, {2}, {3}",
                                        j, fitem.CaptionDesc, fitem.Name, header));
                                }
                            }
                            catch (System.Exception ex)
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                            }
                            try
                            {
                                lock (_book)
                                {
                                    headerList[0, j] = header;
                                }
                            }
                            catch (Exception)
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR,
                                        string.Format("header write fail {0}", header));
                            }
                        }
                        try
                        {
                            // The header row is as wide as the source table's column count and
                            // sits on the target row itself. Data then starts one row lower.
                            Range rngProp = rngtarget.get_Resize(Type.Missing, (object)ds.SourceData.Columns.Count);
                            rngProp.set_Value(Type.Missing, headerList);
                            Marshal.ReleaseComObject(rngProp);
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERROR,
                                                    string.Format("header write error {0}", ex.ToString()));
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                        // Errors here are logged and rethrown, which stops the write before any
                        // data is copied.
                        throw ex;
                    }
                }
                    
                //rng 정보로 인해서 느려짐.
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.IXRIRIA,
                    string.Format("#COPYFROM_RECORDSET_START#DatasetName:{0},SheetName:{1},TargetAddress:{2},ScreenUpdating:{3}",
                    ds.Name, shobj.Name, rngtarget.get_Address(),shobj.Application.ScreenUpdating));
                rngoffset = rngtarget.get_Offset(dataHeader);
                if (enableMemory == false)
                {
                    lock (_book)
                    {
                        // CopyFromRecordset writes every remaining record, starting at the
                        // top-left cell of rngoffset. The size of the range does not limit how
                        // much is written.
                        rngoffset.CopyFromRecordset(rs);
                    }
                }
                else
                    lock (_book)
                    {
                        rngoffset.get_Resize(recordCount, fieldCount)
                            .set_Value(Type.Missing, arecs);
                    }
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.IXRIRIA,
                    string.Format("#COPYFROM_RECORDSET_END#DatasetName:{0},SheetName:{1},TargetAddress:{2}",
                    ds.Name, shobj.Name,rngtarget.get_Address()));
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.IXRIRIA,
                    string.Format("#COPY_STYLE_START#DatasetName:{0},SheetName:{1},TargetAddress:{2}",
                    ds.Name, shobj.Name,rngtarget.get_Address()));
                lock (_book)
                {
                    // Captured formats are restored only outside a list object, which keeps its
                    // own table styling.
                    if (lstobj == null)
                        cellFormat.RecoverCellFormat(rngnewrow, dsref.OutputProperty.DisplayHeader);
                }
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.IXRIRIA,
                    string.Format("#COPY_STYLE_END#DatasetName:{0},SheetName:{1},TargetAddress:{2}",
                    ds.Name, shobj.Name,rngtarget.get_Address()));

                // 출력 범위 지정
                dsref.OutputRangeAddress = rngnewrow.get_Address(Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
                // The output address is stored for the next clear, and the layout reset is used up
                // once.
                dsref.OutputProperty.ResetPivotLayout = false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Each COM reference is released in the finally block, so a failed write does not
                // leave its Excel objects held.
                if (cellFormat != null) cellFormat.Dispose();
                if (rngPrevout != null) Marshal.ReleaseComObject(rngPrevout);
                if (arng != null) Marshal.ReleaseComObject(arng);
                if (rngoffset != null) Marshal.ReleaseComObject(rngoffset);
                if (rngnewrow != null) Marshal.ReleaseComObject(rngnewrow);
                if (shobj != null) Marshal.ReleaseComObject(shobj);

                // The source table and recordset are closed after writing, so a dataset can be
                // written only once.
                if (ds.SourceData != null)
                {
                    ds.SourceData.Clear();
                    ds.SourceData.Dispose();
                }
                if (rs != null)
                {
                    try
                    {
                        // Errors from Close are ignored, so the COM release below still runs.
                        rs.Close();
                    }
                    catch { }

                    Marshal.ReleaseComObject(rs);
                }
            }
        }
        /// <summary>
        /// 전달된 범위의 PivotTable과 Listobject의 출력물을 Clear합니다.
        /// </summary>
        /// <param name="rngBase"></param>
        public static void ClearOutputData(Range rngBase)
        {
            // Clears whatever earlier output sits at rngBase: a pivot table at that cell or two
            // rows below, widened to its page rows, or else the list area of the current region.
            // Every error is swallowed. The sheet taken from rngBase.Parent is released at the
            // end, but rngBase belongs to the caller and is not released here.
            Worksheet sheet = null;
            Range outputRange = null;
            Range offsetRange = null;
            try
            {
                sheet = (Worksheet)rngBase.Parent;

                try
                {
                    try
                    {
                        // The pivot table is tried at the base cell, then two rows below. If both
                        // fail, the current region is cleared as a list.
                        if (rngBase.PivotTable != null)
                        {
                            SheetViewModel.GetPivotTableRange(rngBase.PivotTable, ref outputRange);
                        }
                    }
                    catch
                    {
                        offsetRange = rngBase.get_Offset(2);
                        if (offsetRange.PivotTable != null)
                        {
                            SheetViewModel.GetPivotTableRange(offsetRange.PivotTable, ref outputRange);
                        }
                    }
                }
                catch
                {
                    object colCount = null;
                    object rowCount = null;
                    SheetViewModel.GetListOutputRange(rngBase, ref outputRange, ref colCount, ref rowCount);
                }
                // Clear removes both contents and formats. When no range was found, nothing is
                // changed.
                if (outputRange != null)
                    outputRange.Clear();
            }
            catch
            { }
            finally
            {
                if (offsetRange != null) Marshal.ReleaseComObject(offsetRange);
                if (outputRange != null) Marshal.ReleaseComObject(outputRange);
                if (sheet != null) Marshal.ReleaseComObject(sheet);
            }
        }
        /// <summary>
        /// Writes a dataset as a pivot table. If the target already carries a pivot table on an
        /// external cache, that cache receives the new recordset and is refreshed, keeping the
        /// user's layout. Otherwise any old output is cleared, and a new external cache and table
        /// are created two rows below the target and laid out from the meta layout. Errors are kept
        /// as a message in exc and thrown after every COM object has been released.
        /// </summary>
        private void WritePivotData(DatasetModel ds, DatasetRef dsref)
        {
            Workbook bookobj = null;
            Worksheet shobj = null;
            PivotCaches pcaches = null;
            PivotTables tables = null;
            PivotTable pt = null;
            PivotCache pc = null;
            Range rngoutput = null;
            Range rngdest = null;
            // Only the last message is kept. A layout error stored here does not stop the method:
            // the table is still auto-fitted and styled and its address recorded before the
            // finally block throws.
            string exc = "";
            try
            {
                Range rngtarget = dsref.Target;
                // refresh sheet select
                shobj = (Worksheet)rngtarget.Parent;
                bookobj = (Workbook)shobj.Parent;
                tables = (PivotTables)shobj.PivotTables(Type.Missing);
                // The same name is given to a newly created table and is the last lookup
                // GetPivotTableFromDatasetRef tries, so it ties the dataset to its table.
                string pname = dsref.GetPivotTableName();
                pt = GetPivotTableFromDatasetRef(dsref);
                if (pt != null)
                    pc = pt.PivotCache();
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.IXRIRIA,
                    string.Format("#PIVOT_CACHE_REFRESH_START#DatasetName:{0},SheetName:{1},TargetAddress:{2}",
                    ds.Name, shobj.Name, rngtarget.get_Address()));
                // A cache that is not external cannot take a recordset, so its table is cleared
                // and the cache dropped so that a new external cache is built below.
                if (pc != null && pc.SourceType != XlPivotTableSourceType.xlExternal)
                {
                    try
                    {
                        // TableRange2 includes the page fields, so its first cell is the table's
                        // top-left corner including the page area.
                        rngtarget = (Range)pt.TableRange2.get_Item(1);
                        PivotFields flds = (PivotFields)pt.get_PageFields();
                        // Without page fields the table sits two rows below the dataset target, so
                        // the target is moved back up two rows before the table is cleared.
                        if (flds.Count <= 0)
                            rngtarget = rngtarget.get_Offset(-2);
                    }
                    catch { }

                    // The old table's whole area, page fields included, is cleared before a new
                    // cache is built, so the new table can take the same cells.
                    pt.TableRange2.Clear();
                    pc = null;
                }
                //if rangePivot Cache not defined .. create
                if (pc == null)
                {
                    int xlpivotVersion = -1;
                    // Version 14 tables are requested for application version 14 and above.
                    // Otherwise -1 leaves the default version.
                    if (_module.Property.AppInfo.Version >= 14) // 2010
                        xlpivotVersion = (int)XlPivotTableVersionList.xlPivotTableVersion14;
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule",
                        MTXTrace.enDebugType.IXRIRIA, String.Format("===> xlpivotVersion : {0}", xlpivotVersion));
                    //clear existing pivottable or listobject setting
                    if (string.IsNullOrEmpty(dsref.OutputRangeAddress) == false)
                    {
                        Range rngOuterBound = null;
                        try
                        {
                            // The stored address from the last write says where old output sits.
                            // ClearOutputData removes a pivot table or list found there, and any
                            // failure is ignored so building continues.
                            rngOuterBound = shobj.get_Range(dsref.OutputRangeAddress);
                            ClearOutputData(rngOuterBound);
                        }
                        catch { }
                        finally
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule",
                                                MTXTrace.enDebugType.IXRIRIA, String.Format("===> rangBase : {0}", rngOuterBound));
                            if (rngOuterBound != null)
                                Marshal.ReleaseComObject(rngOuterBound);
                        }
                    }
                    pcaches = bookobj.PivotCaches();
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", 
                        MTXTrace.enDebugType.DEBUG, String.Format("====> xlPivotTableVersion {0}, PvCaches {1}",xlpivotVersion, pcaches));
                    if (xlpivotVersion == (int)XlPivotTableVersionList.xlPivotTableVersion14)
                    {
                        try
                        {
                            // Create is late-bound and takes a version argument. If it fails, the
                            // older Add without a version is used.
                            pc = (PivotCache)InvokeHelper.InvokeMethod(pcaches, "Create",
                                new object[] { XlPivotTableSourceType.xlExternal, Type.Missing, xlpivotVersion });
                        }
                        catch (Exception ex)
                        {
                            //cell Range.. Version1:2003, Version2:2007,2010, Version3:2013
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", 
                                MTXTrace.enDebugType.ERROR, String.Format("===> PivotCache Create Fail retry {0}", ex.ToString()));
                            pc = pcaches.Add(XlPivotTableSourceType.xlExternal, Type.Missing);
                        }
                    }
                    else
                    {
                        pc = pcaches.Add(XlPivotTableSourceType.xlExternal, Type.Missing);
                    }
                    // Assigning the ADO recordset is what fills the external cache, so the cache
                    // reads the dataset's rows rather than running a query of its own.
                    pc.Recordset = ds.Recordset;
                    // The table is placed two rows below the target, which leaves room for page
                    // fields. GetPivotTableRange and GetPivotTableFromDatasetRef rely on this gap.
                    rngdest = rngtarget.get_Offset(2);
                    // Worked example: a target at C5 gives a destination of C7, which leaves C5:C6
                    // free for page fields above the table.
                    pt = tables.Add(pc, rngdest, pname, Type.Missing, xlpivotVersion);

                    if (pt != null)
                    {
                        pt.SmallGrid = false;
                        if (xlpivotVersion == (int)XlPivotTableVersionList.xlPivotTableVersion14)
                        {
                            // Tabular layout and in-grid drop zones are set by late binding only
                            // for version 14 tables.
                            InvokeHelper.InvokeMethod(pt, "RowAxisLayout", new object[] { (int)XlLayoutRowType.xlTabularRow });
                            InvokeHelper.SetPropertyValue(pt, "InGridDropZones", true);
                        }
                        
                        PivotFields dfield = null;
                        PivotField pfield = null;
                        Range rngPivot = null;
                        Range rngCols = null;
                        try
                        {
                            try
                            {
                                // PivotTableLayout places the data fields, adds the row, column
                                // and page fields and builds calculated fields from the meta
                                // layout. Its error message is kept in exc, so the steps after it
                                // still run.
                                PivotTableLayout(pt, ds);//define nrow etc
                            }
                            catch (Exception ex)
                            {
                                exc = ex.Message;
                            }
                            rngPivot = pt.TableRange1;
                            // EntireColumn turns the table body into whole sheet columns, so
                            // AutoFit also sizes cells of those columns outside the table.
                            rngCols = rngPivot.EntireColumn;
                            rngCols.AutoFit();
                            // The style macro runs only when the common module is loaded and
                            // BACKUP is not fully disabled; the test compares against the whole
                            // BACKUP mask. Macro failures are logged and never reach exc.
                            if (_module.ViewModel.IsCommonModuleLoad && (_module.Property.DisableFeature & 
                                (int)enDisableFeature.BACKUP) != (int)enDisableFeature.BACKUP)
                            {
                                try
                                {
                                    _module.ViewModel.MacroCall("Mtx_Pivot_Set_Style");
                                }
                                catch (Exception ex)
                                {
                                    MTXTrace.WriteLog("i-MATRIX.ExcelModule",
                                        MTXTrace.enDebugType.ERROR,
                                    String.Format("===> MacroCall Error {0}", ex.ToString()));
                                }
                            }
                        }
                        catch(Exception ex)
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule", 
                                MTXTrace.enDebugType.ERROR, ex.ToString());
                        }
                        finally
                        {
                            if (rngPivot != null) Marshal.ReleaseComObject(rngPivot);
                            if (rngCols != null) Marshal.ReleaseComObject(rngCols);
                            if (pfield != null) Marshal.ReleaseComObject(pfield);
                            if (dfield != null) Marshal.ReleaseComObject(dfield);
                        }
                    }

                }
                else
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule",
                        MTXTrace.enDebugType.DEBUG, String.Format("===> LanguageServiceURL : {0}",
                        _module.Property.LanguageServiceURL));

                    // The keys are the PivotField COM objects themselves, so the formulas can be
                    // written back to the same objects after the refresh without a name lookup.
                    Dictionary<PivotField, string> calculatedFieldsInfo = null;
                    if (string.IsNullOrEmpty(_module.Property.LanguageServiceURL) == false)
                    {
                        //set old
                        MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DEBUG,
                        "Calcfield recover Init Start");
                        // Calculated field formulas are saved before the cache refresh and written
                        // back after it. This happens only when a language service is set, since
                        // translated captions can change the field names the formulas refer to.
                        calculatedFieldsInfo = new Dictionary<PivotField, string>();
                        try
                        {

                            // CalculatedFields is 1-based. A failure partway through keeps the
                            // entries gathered so far, and those are still restored after the
                            // refresh.
                            CalculatedFields callflds = pt.CalculatedFields();
                            for (int i = 1; i <= callflds.Count; i++)
                                calculatedFieldsInfo.Add(callflds.Item(i), callflds.Item(i).StandardFormula);
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog("i-MATRIX", 
                                MTXTrace.enDebugType.ERROR, String.Format("===> Calcfield recover init error {0}", ex.ToString()));
                        }
                        MTXTrace.WriteLog("i-MATRIX", 
                            MTXTrace.enDebugType.DEBUG, "===> Calcfield recover Init End");
                    }
                    // The existing cache is refreshed from the new recordset, so the table keeps
                    // its fields and positions unless the layout reset below applies.
                    pc.Recordset = ds.Recordset;
                    MTXTrace.WriteLog("i-MATRIX", 
                        MTXTrace.enDebugType.DEBUG, String.Format("===> pivotcache : {0}, recordset : {1}", pc, pc.Recordset));
                    try
                    {
                        // Unless PIVOT_EMPTY_RECORD is disabled, MissingItemsLimit is forced to
                        // xlMissingItemsNone. This keeps items that no longer occur in the source
                        // out of the field lists after the refresh.
                        if((_module.Property.DisableFeature & (int)enDisableFeature.PIVOT_EMPTY_RECORD) <= 0)
                        {
                            //기본 구조는  pt.PivotCache().MissingItemsLimit = Microsoft.Office.Interop.Excel.XlPivotTableMissingItems.xlMissingItemsNone; 유지
                            if ((int)pc.MissingItemsLimit != (int)XlPivotTableMissingItems.xlMissingItemsNone)
                                pc.MissingItemsLimit = XlPivotTableMissingItems.xlMissingItemsNone;
                        }
                    }
                    catch (Exception pivotMissExp)
                    {
                        MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERROR,
                            string.Format("===> MissingItemsLimit error {0}",pivotMissExp.ToString()));
                    }
                    MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DEBUG,
                            string.Format("===> MissingItemsLimit : {0}",pc.MissingItemsLimit));
                    MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DEBUG,
                            string.Format("===> Before Refresh "));
                    // Refresh reads the recordset into the cache and rebuilds the table from it.
                    // The calculated field formulas are restored only after this point.
                    pc.Refresh();
                    MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DEBUG,
                            string.Format("===> After Refresh "));

                    //recover
                    try
                    {
                        if (calculatedFieldsInfo != null)
                        {
                            MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DEBUG, 
                                String.Format("Calcfield recover Start Cnt : {0}", calculatedFieldsInfo.Count));
                            foreach (var field in calculatedFieldsInfo)
                            {
                                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DEBUG,
                                    String.Format("fld :{0}, formula : [{1}]", field.Key.Name, field.Value.ToString()));
                                try
                                {
                                    // Each formula is restored on its own, so a field that rejects
                                    // its formula does not stop the others.
                                    field.Key.StandardFormula = field.Value;
                                }
                                catch (Exception ex)
                                {
                                    MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERROR, ex.ToString());
                                }
                            }
                            MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DEBUG, "Calcfield recover End");
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERROR,
                            String.Format("===> Calcfield recover error {0}", ex.ToString()));
                    }
                    MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.DEBUG,
                        string.Format("===> ds.SourceType : {0}, ResetPivotLayout : {1}",ds.SourceType, dsref.OutputProperty.ResetPivotLayout));
                    // The layout is rebuilt for service data only when ResetPivotLayout is set.
                    // The flag is then cleared so the next refresh keeps the user's layout.
                    if (ds.SourceType == enDataSourceType.SERVICE && dsref.OutputProperty.ResetPivotLayout)
                    {
                        //clear datafield positions..
                        PivotTableLayout(pt, ds, isRefresh: true);
                        dsref.OutputProperty.ResetPivotLayout = false;
                    }
                }
                
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.IXRIRIA,
                    string.Format("#PIVOT_CACHE_REFRESH_END#DatasetName:{0},SheetName:{1},TargetAddress:{2}",
                    ds.Name, shobj.Name,rngtarget.get_Address()));

                if (pt != null)
                {
                    // The output address records the table body without page fields. Later clears
                    // rebuild the page rows from it.
                    rngoutput = pt.TableRange1;
                    dsref.OutputRangeAddress = rngoutput.get_Address(Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
                }
                //현재 이유는 TargetAddress를 바꾸는 순간 다시 추가되면서 thread 간섭이 발생함.
                try
                {
                    // rngtarget may have been moved at the top of this method to the corner of an
                    // old table, and in that case that cell is the one emptied. Errors here are
                    // logged at debug level only.
                    rngtarget.Value2 = "";
                }
                catch(Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG,
                        String.Format("===> rngtarget Error : {0}", ex.ToString()));
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", 
                    MTXTrace.enDebugType.ERROR, String.Format("===> FinalException Error : {0}", ex.ToString()));
                // Keeping the message lets the finally block release every COM object before the
                // error leaves the method.
                exc = ex.Message;

            }
            finally
            {
                if (rngoutput != null) Marshal.ReleaseComObject(rngoutput);
                if (rngdest != null) Marshal.ReleaseComObject(rngdest);
                if (pc != null) Marshal.ReleaseComObject(pc);
                if (pt != null) Marshal.ReleaseComObject(pt);
                if (tables != null) Marshal.ReleaseComObject(tables);
                if (pcaches != null) Marshal.ReleaseComObject(pcaches);
                if (shobj != null) Marshal.ReleaseComObject(shobj);
                if (bookobj != null) Marshal.ReleaseComObject(bookobj);
                // An error is kept as its message and rethrown only after all COM objects are
                // released, so the original stack trace is lost.
                if (string.IsNullOrEmpty(exc) == false)
                    throw new Exception(exc);
            }

            return;
        }

        /// <summary>
        /// Layout을 BelveLia Meta정보에 맞춰서 설정합니다.
        /// </summary>
        /// <param name="pt">ExcelPivotTable</param>
        /// <param name="ds">데이터셋 모델</param>
        /// <param name="isRefresh">Refresh 여부</param>
        private void PivotTableLayout(PivotTable pt, DatasetModel ds, bool isRefresh = false)
        {
            PivotFields pvHeaders = null;
            PivotField pvHeader = null;
            PivotItem pvHeaderItem = null;
            try
            {
                // The layout starts by hiding every current data field. Each sheet item then
                // becomes a data field in list order, with its group function, caption and number
                // format, followed by the row, column and page fields and the calculated fields
                // for expression items. On a first layout with more than one sheet item, the
                // Values field is moved to columns. Errors are logged and rethrown.
                pvHeaders = (PivotFields)pt.get_DataFields();
                // Hide All DataField
                for (int i = 1; i <= pvHeaders.Count; i++)
                {
                    try
                    {
                        pvHeader = (PivotField)pvHeaders.Item(i);
                        // A field that refuses to hide is logged and skipped, so it stays in the
                        // data area.
                        pvHeader.Orientation = XlPivotFieldOrientation.xlHidden;
                    }
                    catch (Exception)
                    {
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule",
                            MTXTrace.enDebugType.DEBUG, "Skip Pivot data hidden");
                    }
                }
                // The loop reuses pvHeader, so only the last field fetched there is released here,
                // and the variable is cleared before the lookups below.
                if (pvHeader != null)
                {
                    Marshal.ReleaseComObject(pvHeader);
                    pvHeader = null;
                }
                //arrange valueitem(datafield) and region item(pagefield)
                object pItems = Type.Missing;
                object rItems = Type.Missing;
                object vItems = Type.Missing;
                List<MetaItemBase> sheetItems = null;
                // GetItemArray fills the three field-name arrays for AddFields and the list of
                // items to show as data fields. The three arrays go to AddFields by position, and
                // its parameters are row, column and page fields in that order.
                DatasetModel.GetItemArray(ds, ref pItems, ref rItems, ref vItems, ref sheetItems);

                pvHeaders = (PivotFields)pt.PivotFields(Type.Missing);
                // Maps each field's source name to its current caption, so an item can be found by
                // its format description even after the field has been renamed.
                Dictionary<string, string> pfields = GetPivotSourceFields(pvHeaders);

                string exception = "";
                for (int i = 0; i < sheetItems.Count; i++)
                {
                    MetaItemBase fitem = sheetItems[i];
                    // A field is looked up first by the caption mapped from its format
                    // description, then by its plain description.
                    if (pfields.ContainsKey(fitem.FormatDescription))
                    {
                        pvHeader = GetPivotFieldFromName(ref pvHeaders, pfields[fitem.FormatDescription]);
                        exception = fitem.FormatDescription;
                    }
                    // pvHeader is null here unless the first lookup found a field, because each
                    // pass ends by releasing and clearing it. The plain description is the second
                    // try, and when both fail the item is skipped.
                    if (pvHeader == null)
                    {
                        pvHeader = GetPivotFieldFromName(ref pvHeaders, fitem.Description);
                        exception = fitem.Description;
                    }
                    if (pvHeader != null)
                    {
                        // A field that is already in the data area keeps its function, caption and
                        // position; only its number format is applied again below.
                        if (pvHeader.Orientation != XlPivotFieldOrientation.xlDataField)
                        {
                            pvHeader.Orientation = XlPivotFieldOrientation.xlDataField;
                            pvHeader.Function = DatasetViewModel.GetGroupFunction(fitem.GroupFunction);
                            try
                            {
                                string dataFieldCaption = fitem.Description;
                                if (string.IsNullOrEmpty(fitem.CaptionDesc) == false)
                                    dataFieldCaption = fitem.CaptionDesc;
                                //datafield는 항상 format으로 기본설정함
                                if ((_module.Property.EnableFeature & (int)MTXMatrixExcelFeature.Reference) > 0)
                                    dataFieldCaption = fitem.FormatDescription;
                                // The data item is looked up by the field's current caption and
                                // renamed, which changes the caption shown in the Values area
                                // without renaming the source field.
                                PivotItem dataItem = (PivotItem)pt.DataPivotField.PivotItems(pvHeader.Caption);
                                if (dataItem != null)
                                    dataItem.Caption = dataFieldCaption;
                            }
                            catch (Exception ex)
                            {
                                MTXTrace.WriteLog("i-MATRIX.ExcelModule", 
                                    MTXTrace.enDebugType.ERROR, ex.ToString());
                            }
                            // Positions are 1-based and follow the order of the sheet items.
                            pvHeader.Position = i + 1;
                        }
                        // The meta default format is applied to every matched field unless
                        // DEFAULTFORMAT is disabled. An empty format leaves the field unchanged.
                        if ((_module.Property.DisableFeature & (int)enDisableFeature.DEFAULTFORMAT) <= 0)
                            SetPivotFieldFormat(ref pvHeader, fitem.DefaultFormat);
                        Marshal.ReleaseComObject(pvHeader);
                        pvHeader = null;
                    }
                }

                // With a language service, fields are added through the helper, which takes the
                // meta layout into account. Otherwise the names are passed straight to AddFields.
                if (string.IsNullOrEmpty(_module.Property.LanguageServiceURL) == false)
                {
                    // The helper receives the table and the meta layout and is disposed right
                    // after its AddFields call, which takes the same three arrays as the plain
                    // path.
                    PivoTableHelper helper = new PivoTableHelper(pt, ds.MetaLayout);
                    helper.AddFields(pt, pItems, rItems, vItems);//pagefield,column,row              
                    helper.Dispose();
                }
                else
                {
                    // With the fourth argument Missing, AddToTable keeps its default of false, so
                    // the given fields replace the table's current row, column and page fields
                    // instead of being added to them.
                    pt.AddFields(pItems, rItems, vItems, Type.Missing);
                }
                if (ds.MetaLayout != null)
                {
                    CalculatedFields clfields = pt.CalculatedFields();
                    PivotField calcField = null;

                    // Only EXPRESSION and FUNCTIONEXP data items that carry formula items become
                    // calculated fields. Every other data item is left to the steps above.
                    foreach (MetaItemBase item in ds.MetaLayout.DataItems)
                    {
                        if (item.Type == enMetaItemType.EXPRESSION || item.Type == enMetaItemType.FUNCTIONEXP)
                        {
                            if (item.FormulaItems != null)
                            {
                                // The meta formula is converted into pivot syntax, with item codes
                                // replaced by quoted format descriptions, before the field is
                                // added.
                                string formula = ParseMetaFormulaToPivotFormula(item.FormulaEx, item.FormulaItems);
                                try
                                {
                                    // PivotFields throws when no field has this name. The catch
                                    // logs it, and the calculated field is still added below.
                                    pvHeader = (PivotField)pt.PivotFields(item.Name);
                                    // A field that is already calculated is skipped. Otherwise a
                                    // source field with the same name is renamed to the item code,
                                    // which frees the name for the calculated field.
                                    if (pvHeader.IsCalculated)
                                        continue;
                                    pvHeader.Name = item.Code;
                                }
                                catch (Exception)
                                {
                                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG,
                                        string.Format("pivotField check {0}", item.Name));
                                }
                                finally
                                {
                                    if (pvHeader != null) Marshal.ReleaseComObject(pvHeader);
                                }
                                // The third argument makes Excel read the formula in US-English
                                // syntax whatever the locale. Example: "('Sales')/('Qty')" is
                                // added as "=('Sales')/('Qty')".
                                calcField = clfields.Add(item.Name, string.Format("={0}", formula), true);
                                if (calcField != null)
                                {
                                    calcField.Orientation = XlPivotFieldOrientation.xlDataField;
                                    // The new calculated field is placed in the data area with the
                                    // item's default format and, when one is present, its
                                    // CaptionDesc as caption.
                                    SetPivotFieldFormat(ref calcField, item.DefaultFormat);
                                    try
                                    {
                                        if (string.IsNullOrEmpty(item.CaptionDesc) == false)
                                            calcField.Caption = item.CaptionDesc;
                                    }
                                    catch (Exception ex)
                                    {
                                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG,
                                            string.Format("PivotDataField langset {0} {1} {2}", item.Name, item.LanguageCode, ex.ToString()));
                                    }
                                    Marshal.ReleaseComObject(calcField);
                                    calcField = null;
                                }
                                else
                                {
                                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR,
                                        string.Format("Pivot Calc Field Add Error {0} formula : [{1}]", item.Name, formula));
                                }
                            }
                        }
                    }
                    if (clfields != null) Marshal.ReleaseComObject(clfields);
                }

                if (isRefresh == false)
                {
                    // With more than one data item, the Values field goes to columns. This is
                    // skipped on refresh so the user's placement is kept.
                    if (1 < sheetItems.Count)
                    {
                        try
                        {
                            // Change Data LegendField DataFieldByColumn, data number will be located vertically
                            pvHeader = pt.DataPivotField;
                            pvHeader.Orientation = XlPivotFieldOrientation.xlColumnField;
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog("i-MATRIX.ExcelModule",
                                MTXTrace.enDebugType.DEBUG,
                            String.Format("DataField orientation err {0}", ex.ToString()));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, ex.ToString());
                throw ex;
            }
            finally
            {
                if (pvHeader != null) Marshal.ReleaseComObject(pvHeader);
                if (pvHeaders != null) Marshal.ReleaseComObject(pvHeaders);
            }
        }
        /// <summary>
        /// Builds a SourceName-to-Caption map over all fields of a pivot table, walking the 1-based
        /// collection. PivotTableLayout uses it to find the field whose source is an item's format
        /// description and then fetches that field by caption.
        /// </summary>
        public static Dictionary<string, string> GetPivotSourceFields(PivotFields flds)
        {
            Dictionary<string, string> datas = new Dictionary<string, string>();
            try
            {
                // A duplicate SourceName throws on Add. The catch then returns only the fields
                // collected up to that point.
                for (int i = 1; i <= flds.Count; i++)
                {
                    PivotField f = (PivotField)flds.Item(i);
                    datas.Add(f.SourceName, f.Caption);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            return datas;
        }

        /// <summary>
        /// Applies a number format to a pivot field. An empty format changes nothing, and a format
        /// Excel rejects is logged with the field name instead of thrown. The field is passed by
        /// ref but never replaced.
        /// </summary>
        public static void SetPivotFieldFormat(ref PivotField fld,
            string defaultFormat)
        {
            try
            {
                if (string.IsNullOrEmpty(defaultFormat) == false)
                {
                    fld.NumberFormat = defaultFormat;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule",
                    MTXTrace.enDebugType.ERROR, string.Format("pivot field format err {0} {1} {2}", fld.Name, defaultFormat, ex.ToString()));
            }
        }
        /// <summary>
        /// Converts a meta formula into pivot calculated-field syntax. Worked example:
        /// "x&lt;@!@&gt;sum([a1]) / [b2]" keeps "sum([a1]) / [b2]", upper-cases it to "SUM([A1]) /
        /// [B2]" and strips the aggregate to get "([A1]) / [B2]". With item codes A1 and B2 whose
        /// format descriptions are Sales and Qty, it then yields "('Sales') / 'Qty'". With null
        /// fitems only the cut and the upper-casing happen, and an exception gives an empty string.
        /// </summary>
        public static string ParseMetaFormulaToPivotFormula(string formula, MetaItemCollection fitems)
        {
            string result = "";
            try
            {
                // Only the text after the "<@!@>" marker (5 characters) is kept, and only when the
                // marker is not at position 0.
                int exp = formula.IndexOf("<@!@>");
                if (0 < exp) formula = formula.Substring(exp + 5);
                formula = formula.ToUpper();
                string[] codes = { "SUM", "AVERAGE", "COUNT", "MIN", "MAX" };
                if (fitems != null)
                {
                    // Aggregate names before a parenthesis are removed, leaving just the
                    // parenthesis. For example, "SUM([A1])" becomes "('desc')" once item codes are
                    // replaced by quoted format descriptions.
                    string expcodes = "(?:SUM|AVG|COUNT|MAX|MIN)(?:\\s+\\(|\\()";
                    // The pattern also allows spaces between the name and the parenthesis, so both
                    // "SUM (" and "SUM(" become "(".
                    formula = System.Text.RegularExpressions.Regex.Replace(formula, expcodes, "(");
                    foreach (MetaItemBase item in fitems)
                    {
                        //피봇테이블 요구사항에 따라서 Format Description을 DataField명으로 사용함.
                        string datafield = item.FormatDescription;
                        // Codes are matched in upper case because the whole formula was
                        // upper-cased above. Pivot calculated fields refer to fields by their
                        // format description.
                        formula = formula.Replace(string.Format("[{0}]", item.MetaitemCode.ToUpper()), string.Format("'{0}'", datafield));
                    }
                    // "\n" becomes a space and "\r" is dropped, so a "\r\n" line break ends up as
                    // one space and the formula is left on a single line.
                    formula = formula.Replace("\n", " ");
                    formula = formula.Replace("\r", "");
                }
                result = formula;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR,ex.ToString());
            }
            return result;
        }
        /// <summary>
        /// Looks up a pivot field by name through Item. It returns null when Item throws, and the
        /// miss is logged at debug level rather than as an error.
        /// </summary>
        private static PivotField GetPivotFieldFromName(ref PivotFields pfs, string name)
        {
            PivotField result = null;
            try
            {
                // Item throws when the name is missing, and the method then returns null.
                result = (PivotField)pfs.Item(name); //if not found exception
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG,ex.ToString());
            }
            return result;
        }
        /// <summary>
        /// Deletes the control rows of one dataset from a parameter sheet. Starting at the row
        /// under the named cell _basepoint_, it collects cells in that column whose text contains
        /// "CTL_&lt;dataset name&gt;_", deletes any defined names on the first three cells of those
        /// rows, and then deletes the rows. Errors are logged and stop the removal where they
        /// occur.
        /// </summary>
        public static void RemoveControlParamInfo(ref Worksheet shParam, DatasetModel ds)
        {
            Application app = null;
            Range rngBase = null;
            Range rngFind = null;
            Range rngSrc = null;
            Range rngTmp = null;
            List<string> names = new List<string>();
            try
            {
                app = shParam.Application;

                // If _basepoint_ does not resolve on this sheet, get_Range throws, the error is
                // logged and nothing is removed.
                rngBase = shParam.get_Range("_basepoint_");
                string ctlPrefix = string.Format("CTL_{0}_", ds.Name);
                int offsetRow = 1;
                // The scan stops at the first empty cell below _basepoint_. Every row whose value
                // contains "CTL_<dataset>_" is collected.
                while (true)
                {
                    rngFind = rngBase.get_Offset(offsetRow, 0);
                    string item = Convert.ToString(rngFind.Value2);//item is checkbox
                    if (string.IsNullOrEmpty(item)) break;
                    if (string.IsNullOrEmpty(item) == false)
                        if (0 <= item.IndexOf(ctlPrefix))
                        {
                            if (rngSrc == null)
                                rngSrc = app.Union(rngFind, rngFind);
                            else
                                rngSrc = app.Union(rngSrc, rngFind);
                        }
                    Marshal.ReleaseComObject(rngFind);
                    rngFind = null;
                    offsetRow++;
                }
                if (rngSrc != null)
                {
                    // Offset 0,0 expand is need to collect hidden names
                    rngTmp = rngSrc.get_Resize(Type.Missing, 3);
                    // Names are looked for in the first three columns of each collected row and
                    // deleted before the rows themselves.
                    foreach (Range rng in rngTmp)
                    {
                        Name name = null;
                        //Cell Name    Refers To            Scope
                        //CHK19  ={"", 0, 0, 1}          Sheet_Sec_1
                        //LST19  ={"", "P_10A1", 4, 1}   Sheet_Sec_1
                        //TXT19  =""                     Sheet_Sec_1
                        try
                        {
                            // Reading Range.Name throws when no defined name refers to that cell,
                            // so such cells are simply skipped.
                            name = (Name)rng.Name;
                        }
                        catch
                        {
                        }
                        if (name != null)
                        {
                            name.Delete();
                        }
                    }
                    // Deleting all the rows in one call avoids the row shifts that one-by-one
                    // deletion would cause in rows not yet deleted.
                    rngSrc.EntireRow.Delete();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                if (app != null) Marshal.ReleaseComObject(app);
                if (rngBase != null) Marshal.ReleaseComObject(rngBase);
                if (rngSrc != null) Marshal.ReleaseComObject(rngSrc);
            }
        }
        /// <summary>
        /// Checks whether a control name ends with any variable key. Example: key "P_10" matches
        /// "CTL_DS_P_10" and also "CTL_DS_XP_10", but not "CTL_DS_P_101". The name "P_10" itself
        /// does not match, because the key must be shorter than the name.
        /// </summary>
        private static bool IsContainVariable(string ctlName, Dictionary<string, MetaControlItem> vars)
        {
            bool isValid = false;
            foreach (KeyValuePair<string, MetaControlItem> var in vars)
            {
                // A control name matches when it ends with a variable key. The key must be
                // strictly shorter than the name, so an exact match does not count.
                if (var.Key.Length < ctlName.Length)
                {
                    if (ctlName.Substring(ctlName.Length - var.Key.Length) == var.Key)
                    {
                        isValid = true;
                        break;
                    }
                }
            }
            return isValid;
        }
        /// <summary>
        /// Removes the control-info rows of one dataset. Rows are kept when the control name ends
        /// in a variable key or when one of the row's cells carries a defined name that is a
        /// variable key. ctlVersion picks the row width from the V1 or V2 column enum, headers
        /// gives the column offset of each info column, and the result is true when at least one
        /// row was deleted.
        /// </summary>
        public static bool RemoveControlInfo(int ctlVersion, ref Worksheet shCinfo, DatasetModel ds,
            Dictionary<string, object> headers, Dictionary<string,MetaControlItem> vars)
        {
            bool IsContainVar = false;
            Application app = null;
            Range rngBase = null;
            Range rngFind = null;
            Range rngSrc = null;
            Range rngTmp = null;
            Range rngRow = null;
            List<long> rows = new List<long>();
            try
            {
                app = shCinfo.Application;
                rngBase = shCinfo.Range["_basepoint_"];
                string ctlPrefix = "CTL_" + ds.Name + "_";
                string ctlLabel = "_Label";
                int offsetRow = 1;
                // The scan walks down from _basepoint_ and stops at the first empty name cell.
                // Rows below a gap are never looked at.
                while (true)
                {
                    // headers holds the column offset of the Name column from _basepoint_, so the
                    // scan reads that one column, row by row.
                    rngFind = rngBase.get_Offset(offsetRow
                        , headers[enControlInfoColumn.Name.ToString()]);//item is checkbox
                    string item = Convert.ToString(rngFind.Value2);
                    if (string.IsNullOrEmpty(item)) break;
                    if (string.IsNullOrEmpty(item) == false)
                        if (0 <= item.IndexOf(ctlPrefix))
                        {
                            // "_Label" is removed first, so a label row is tested against the
                            // variables under the name of its control; for example,
                            // "CTL_DS_P_10_Label" is checked as "CTL_DS_P_10".
                            string itemName = item.Replace(ctlLabel, "");
                            // Only controls of this dataset whose names do not end in a retained
                            // variable are marked for removal.
                            if (IsContainVariable(itemName, vars) == false)
                            {
                                // Row numbers are kept separately because rows can be taken out of
                                // the list again below when a retained name turns up on them.
                                rows.Add(rngFind.Row);
                                if (rngSrc == null)
                                    rngSrc = app.Union(rngFind, rngFind);
                                else
                                    rngSrc = app.Union(rngSrc, rngFind);
                            }
                        }
                    Marshal.ReleaseComObject(rngFind);
                    rngFind = null;
                    offsetRow++;
                }
                if (rngSrc != null)
                {
                    // Offset 0,0 expand is need to collect hidden names
                    foreach (Range cell in rngSrc)
                    {
                        // The row width comes from the SIZE member of the chosen version's column
                        // enum, so V1 and V2 sheets scan a different number of cells per row.
                        if (ctlVersion == (int)enControlInfoColumn.VER1)
                            rngTmp = cell.get_Resize(Type.Missing, (int)enControlInfoColumn.SIZE);
                        else
                            rngTmp = cell.get_Resize(Type.Missing, (int)enControlInfoColumnV2.SIZE);
                        // Names on the row's cells are deleted unless the name is a retained
                        // variable. In that case the whole row is kept.
                        foreach (Range rng in rngTmp)
                        {
                            Name name = null;
                            bool IsInputRetain = false;
                            try
                            {
                                name = (Name)rng.Name;
                                // A defined name on one of the row's cells that is also a variable
                                // key marks the row as retained, even though the control name
                                // itself did not end in a variable.
                                if (vars.ContainsKey(name.Name)) IsInputRetain = true;
                            }
                            catch
                            { }
                            // List.Remove drops the first matching entry, and each row number was
                            // added once, so a retained row is no longer deleted. Its other names
                            // also survive only if they are variable keys.
                            if (IsInputRetain) rows.Remove(rng.Row);
                            if (name != null)
                            {
                                if (IsInputRetain == false) name.Delete();
                                Marshal.ReleaseComObject(name);
                            }
                        }
                    }
                    if (rngSrc != null)
                    {
                        Marshal.ReleaseComObject(rngSrc);
                        rngSrc = null;
                    }
                    foreach (long rowNum in rows)
                    {
                        // The deletion range is rebuilt from the remaining row numbers as whole
                        // rows, because rngSrc was released above and held only the name-column
                        // cells.
                        rngRow = (Range)shCinfo.Rows[rowNum];
                        if (rngSrc == null)
                            rngSrc = app.Union(rngRow, rngRow);
                        else
                            rngSrc = app.Union(rngSrc, rngRow);
                        if (rngRow != null)
                        {
                            Marshal.ReleaseComObject(rngRow);
                            rngRow = null;
                        }
                    }
                    // Returns true only when at least one row was deleted.
                    if (rngSrc != null)
                    {
                        IsContainVar = true;
                        rngSrc.EntireRow.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                if (app != null) Marshal.ReleaseComObject(app);
                if (rngBase != null) Marshal.ReleaseComObject(rngBase);
                if (rngSrc != null) Marshal.ReleaseComObject(rngSrc);
                if (rngTmp != null) Marshal.ReleaseComObject(rngTmp);
            }
            return IsContainVar;
        }
        /// <summary>
        /// Sets the captions of condition controls on sheet C1 from the language table. For each
        /// filter item with a language code, the cell holding "LBL" plus the control name is found,
        /// and the cell to its right gets the translation. Errors are logged and end the loop.
        /// </summary>
        public static void SetConditionLanguage(Workbook wbobj, DatasetModel ds, MetaLayoutArgs layout,
            Dictionary<string, string> languageTable)
        {
            Worksheet shobj = null;
            Range controlNameRange = null;
            Range controlCaptionRange = null;
            try // 조건구간 언어 설정
            {
                try
                {
                    // Condition controls live only on the sheet named C1. Without it the method
                    // returns and changes nothing.
                    shobj = (Worksheet)wbobj.Sheets["C1"];
                }
                catch
                {
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, 
                        "SheetViewModel.SetConditionLanguage Not Found C1 Sheet");
                    if (controlNameRange != null) Marshal.ReleaseComObject(controlNameRange);
                    if (controlCaptionRange != null) Marshal.ReleaseComObject(controlCaptionRange);
                    if (shobj != null) Marshal.ReleaseComObject(shobj);
                    return;
                }
                foreach (MetaItemBase item in layout.AllFilterItems)
                {
                    if (string.IsNullOrEmpty(item.LanguageCode) == false)
                    {
                        string controlName = "LBL" + MetaControlItem.GetControlName(ds, item);

                        // Find returns null when the text is not on the sheet, and that item is
                        // skipped. The options left as Missing take the values Excel last used for
                        // a search.
                        controlNameRange = shobj.Cells.Find(controlName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, XlSearchDirection.xlNext);
                        if (controlNameRange != null)
                        {
                            // Offset with a Missing row offset and a column offset of 1 gives the
                            // cell in the same row, one column to the right.
                            controlCaptionRange = controlNameRange.get_Offset(Type.Missing, 1);
                            if (controlCaptionRange != null)
                            {
                                // The caption sits in the cell right of the "LBL" control name. An
                                // empty translation leaves the existing caption.
                                if (languageTable.ContainsKey(item.LanguageCode) && string.IsNullOrEmpty(languageTable[item.LanguageCode]) == false)
                                    controlCaptionRange.set_Value(Type.Missing, languageTable[item.LanguageCode]);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                if (controlNameRange != null) Marshal.ReleaseComObject(controlNameRange);
                if (controlCaptionRange != null) Marshal.ReleaseComObject(controlCaptionRange);
                if (shobj != null) Marshal.ReleaseComObject(shobj);
            }

        }
        /// <summary>
        /// Detects a drill-to-detail sheet by its marker: A1 must hold a string equal to
        /// LanguageManager.msgDrillToDetail. A number, an empty cell or any read failure gives
        /// false.
        /// </summary>
        public static bool IsDrilltoDetailSheet(Worksheet shobj)
        {
            bool result = false;
            try
            {
                // A sheet counts as a detail sheet only when A1 holds exactly the drill-to-detail
                // message text.
                object v = ((Worksheet)shobj).Range["A1"].Value2;
                if (v != null)
                {
                    if (v.GetType() == typeof(string))
                    {
                        string txt = (string)((Worksheet)shobj).Range["A1"].Value2;
                        if (txt == LanguageManager.msgDrillToDetail)
                        {
                            result = true;
                        }
                    }
                }
            }
            catch(Exception error)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG,
                    error.ToString());
            }
            return result;
        }
        /// <summary>
        /// Measures a list output from its base cell to the far edge of its current region and
        /// returns the range and both counts through the ref parameters. On failure the error is
        /// logged, and the ref parameters keep whatever values they held when the failure happened.
        /// </summary>
        public static void GetListOutputRange(Range rngBase, ref Range rngOutput, ref object colCount, ref object rowCount)
        {
            Range arng = null;
            try {
                // Output size runs from the base cell to the far edge of its current region. For
                // example, base B3 in region A1:D10 gives 3 columns and 8 rows (B3:D10). A zero or
                // negative count becomes Missing, so that side keeps its size.
                arng = rngBase.CurrentRegion;
                int column = arng.Column;
                int colstarget = column - rngBase.Column;
                int colsOffset = colstarget + arng.Columns.Count;
                int row = arng.Row;
                int rowTarget = row - rngBase.Row;
                int rowOffset = rowTarget + arng.Rows.Count;
                colCount = (object)(colsOffset);
                rowCount = (object)(rowOffset);
                if ((int)colCount <= 0)
                    colCount = Missing.Value;
                if ((int)rowCount <= 0)
                    rowCount = Missing.Value;
                rngOutput = rngBase.get_Resize(rowCount, colCount);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                if (arng != null) Marshal.ReleaseComObject(arng);
            }
        }
        /// <summary>
        /// Reports whether a range overlaps a chosen area of any pivot table on its sheet. Tables
        /// are checked in collection order, and the first overlap ends the loop. Errors are logged
        /// and give false unless an overlap had already been found.
        /// </summary>
        public static bool IsPivotRange(Range rng, enPivotRange pivotRange)
        {
            bool result = false;
            Worksheet ws = null;
            PivotTables ptables = null;
            PivotTable ptable = null;
            Application app = null;
            Range pivotrng = null;
            Range rngIntersect = null;
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, "IsPivotRange START");
            try
            {
                app = rng.Application;
                ws = (Worksheet)rng.Parent;
                ptables = (PivotTables)ws.PivotTables(Type.Missing);
                for (long n = 1; n <= ptables.Count; n++)
                {
                    // The PivotTables collection is 1-based, so the loop runs from 1 to Count
                    // inclusive.
                    ptable = ptables.Item(n);
                    switch (pivotRange)
                    {
                        case enPivotRange.DATA:
                            pivotrng = ptable.DataBodyRange;
                            break;
                        case enPivotRange.COL:
                            pivotrng = ptable.ColumnRange;
                            break;
                        case enPivotRange.ROW:
                            pivotrng = ptable.RowRange;
                            break;
                        case enPivotRange.PAGE:
                            pivotrng = ptable.DataBodyRange;
                            break;
                        case enPivotRange.WHOLE:
                            pivotrng = ptable.TableRange2;
                            break;
                    }
                    // Returns true for the first pivot table whose chosen area overlaps the range.
                    // PAGE checks the data body, the same as DATA.
                    rngIntersect = app.Intersect(rng, pivotrng);
                    if (rngIntersect != null)
                    {
                        result = true;
                        Marshal.ReleaseComObject(rngIntersect);
                        rngIntersect = null;
                        break;
                    }
                    if (pivotrng != null)
                    {
                        Marshal.ReleaseComObject(pivotrng);
                        pivotrng = null;
                    }
                }
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                if (ws != null) Marshal.ReleaseComObject(ws);
                if (ptables != null) Marshal.ReleaseComObject(ptables);
                if (ptable != null) Marshal.ReleaseComObject(ptable);
                if (app != null) Marshal.ReleaseComObject(app);
                if (rngIntersect != null) Marshal.ReleaseComObject(rngIntersect);
                if (pivotrng != null) Marshal.ReleaseComObject(pivotrng);
            }
            return result;
        }
        /// <summary>
        /// Returns the full area of a pivot table through rng. With page fields, TableRange2
        /// already covers them; without any, the area is widened two rows upward to cover the gap
        /// WritePivotData leaves. Example: TableRange2 A5:D20 without page fields becomes A3:D20. A
        /// null table or an error leaves rng unchanged.
        /// </summary>
        public static void GetPivotTableRange(PivotTable pt, ref Range rng)
        {
            Range rngRes = null;
            PivotFields pages = null;
            try
            {
                if (pt == null) return;
                rngRes = pt.TableRange2;
                pages = (PivotFields)pt.get_PageFields();
                //if PivotTable is not using any page fields pagefield is zero
                if (pages.Count <= 0)
                {
                    rngRes = rngRes.get_Offset(-2)
                        .get_Resize(rngRes.Rows.Count + 2);
                }
                rng = rngRes;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule",
                                    MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                if (pages != null) Marshal.ReleaseComObject(pages);
            }
        }
        /// <summary>
        /// pivot에서 상세조회 시트를 생성합니다.
        /// </summary>
        /// <param name="shobj">기존 Workbook의 Sheet제거를 위한 Sheet 객체</param>
        /// <returns></returns>
        public static bool PivotDrilltoDetail(MatrixProperty property, Worksheet shobj)
        {
            bool result = false; ;
            Application app = null;
            Range rngobj = null;
            Range fltrng = null;
            Window wnd = null;
            try
            {

                app = shobj.Application;
                // Screen updating is turned off while the sheet is reshaped, and the finally block
                // always turns it back on.
                app.ScreenUpdating = false;// GUI Refresh, GUI Throw Exception
                rngobj = shobj.Range["A1"];
                // An empty A1 means there is nothing to reshape, so the method returns false and
                // the sheet is left untouched.
                if (rngobj.Value == null)
                    result = false;
                else
                {
                    // A column and two rows are added, and A1 gets the detail marker text.
                    // IsDrilltoDetailSheet and SheetBack recognize the sheet by that marker.
                    shobj.Range["A:A"].Insert(XlInsertShiftDirection.xlShiftToRight);
                    shobj.Range["A:A"].ColumnWidth = (float)2.2;
                    shobj.Range["1:2"].Insert(XlInsertShiftDirection.xlShiftDown);
                    shobj.Range["1:1"].RowHeight = 20;//initial new create size height
                    shobj.Range["A1"].Value2 = LanguageManager.msgDrillToDetail;
                    wnd = shobj.Application.ActiveWindow;
                    // Selecting A4 before freezing keeps rows 1 to 3 and column A fixed.
                    shobj.Range["A4"].Select();
                    wnd.FreezePanes = true;
                    wnd.Zoom = (Object)100;
                    wnd.DisplayHeadings = true;
                    wnd.DisplayGridlines = false;
                    fltrng = shobj.Range["B3"];
                    // AutoFilter is called late-bound with no arguments on B3, so it acts on the
                    // data region around that cell.
                    InvokeHelper.InvokeMethod(fltrng, "AutoFilter", null);
                    fltrng.Select();
                    result = true;
                }
            }
            catch (System.Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule",
                    MTXTrace.enDebugType.ERROR, ex.ToString());
                return result;
            }
            finally
            {
                if (app != null)
                {
                    app.ScreenUpdating = true;
                    Marshal.ReleaseComObject(app);
                }
                if (rngobj != null) Marshal.ReleaseComObject(rngobj);
                if (fltrng != null) Marshal.ReleaseComObject(fltrng);
            }
            return result;
        }
        /// <summary>
        /// 마우스 클릭 Range에 Comment를 Check합니다.
        /// </summary>
        /// <param name="rng"></param>
        public static void CheckComment(Range rng)
        {
            try
            {
                // Only one comment is shown at a time. The one shown last is hidden before the
                // comment on the new cell is shown.
                if (_comment != null)
                {
                    _comment.Visible = false;
                    _comment = null;
                }
                // A cell without a comment gives null, and then nothing is shown while the
                // previous comment stays hidden.
                _comment = rng.Comment;
                if (_comment != null)
                    _comment.Visible = true;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", 
                    MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        /// <summary>
        /// 상세조회 시트를 제거합니다.
        /// </summary>
        /// <param name="shobj"></param>
        public static void SheetBack(Worksheet shobj)
        {
            Application app = null;
            try
            {
                // A sheet without the marker in A1 is left alone, so ordinary sheets are not
                // deleted here.
                if (IsDrilltoDetailSheet(shobj))
                {
                    app = shobj.Application;
                    // Alerts are turned off so the delete runs without a confirmation prompt.
                    app.DisplayAlerts = false;
                    shobj.Delete();
                    app.DisplayAlerts = true;
                }
            }
            catch (System.Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", 
                    MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                if (app != null) Marshal.ReleaseComObject(app);
            }
        }
        /// <summary>
        /// 시트의 정렬을 수행합니다. 
        /// </summary>
        /// <param name="shobj"></param>
        /// <param name="headerAddress"></param>
        public static void SheetSort(Worksheet shobj, string headerAddress)
        {
            Range rngHeader = null;
            Dialog dlg = null;
            Application app = null;
            try
            {
                app = shobj.Application;
                rngHeader = shobj.get_Range(headerAddress);
                // The header range is selected first, so the sort dialog opens on that selection,
                // and the user picks the sort keys in the dialog.
                rngHeader.Select();
                dlg = app.Dialogs[XlBuiltInDialog.xlDialogSortSpecial];
                if (dlg != null)
                {
                    try
                    {
                        dlg.Show();
                    }
                    catch (Exception)
                    {
                        // The dialog is shown a second time if the first attempt throws.
                        dlg.Show(); //run second time dialog
                    }
                }
            }
            catch (System.Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                if (app != null) Marshal.ReleaseComObject(app);
                if (dlg != null) Marshal.ReleaseComObject(dlg);
                if (rngHeader != null) Marshal.ReleaseComObject(rngHeader);
            }
        }
        /// <summary>
        /// 시트에 텍스트상자를 추가합니다.
        /// </summary>
        /// <param name="shobj"></param>
        /// <param name="height"></param>
        /// <param name="name"></param>
        /// <param name="contents"></param>
        public static void AddTextBox(Worksheet shobj, double height, string name, string contents)
        {
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, "AddTextBox START");
            Microsoft.Office.Interop.Excel.Shape shpobj = null;
            Microsoft.Office.Interop.Excel.Shapes shps = null;
            Microsoft.Office.Interop.Excel.Font font = null;
            Microsoft.Office.Interop.Excel.TextFrame frame = null;
            Microsoft.Office.Interop.Excel.Characters chars = null;
            object lines = null;
            bool isTitle = false;
            // The Shapes collection is fetched outside both try blocks, so a failure here reaches
            // the caller instead of being logged.
            shps = shobj.Shapes;
            try
            {
                // Item throws when the shape is missing, which leaves shpobj null and creates a
                // new text box.
                shpobj = shps.Item(name);
            }
            catch { }
            // The shape named PrintTitle is drawn at 12 pt bold, and other text boxes at 10 pt.
            if (name.CompareTo("PrintTitle") == 0) isTitle = true;
            try
            {
                if (shpobj == null)
                {
                    // 1 is the Office value for horizontal text. It is passed as a plain int
                    // because AddTextbox is called late-bound.
                    int MsoTextOrientation = 1;
                    // The arguments are orientation, left, top, width and height in points, giving
                    // a 500-point-wide box at the sheet's origin with the caller's height.
                    shpobj = (Shape)InvokeHelper.InvokeMethod(shps, "AddTextbox",
                        new object[] { MsoTextOrientation, 0f, 0f, 500f, (float)height });

                    shpobj.Left = 0;
                    shpobj.Top = 0;
                    shpobj.Name = name;

                    frame = shpobj.TextFrame;
                    chars = frame.Characters(Missing.Value, Missing.Value);
                    chars.Text = contents;

                    font = chars.Font;
                    font.Size = isTitle ? 12 : 10;
                    font.Bold = isTitle ? true : false;
                    font.Strikethrough = false;
                    font.Superscript = false;
                    font.Subscript = false;
                    font.OutlineFont = false;
                    font.Shadow = false;
                    font.Underline = XlUnderlineStyle.xlUnderlineStyleNone;
                    font.ColorIndex = XlColorIndex.xlColorIndexAutomatic;

                    // AutoSize fits the frame to the text just set, so the box's final height
                    // follows its contents rather than the height passed in.
                    frame.AutoSize = true;

                    lines = InvokeHelper.GetPropertyValue(shpobj, "Line");
                    // Setting Line.Visible to 0, which is false, removes the border around the
                    // text box.
                    InvokeHelper.SetPropertyValue(lines, "Visible", 0);
                }
                else
                {
                    // An existing shape only gets the new text; its position, size and font stay
                    // as they were.
                    frame = shpobj.TextFrame;
                    chars = frame.Characters(Missing.Value, Missing.Value);
                    chars.Text = contents;
                }
            }
            catch (System.Exception er)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, er.ToString());
            }
            finally
            {
                if (lines != null) Marshal.ReleaseComObject(lines);
                if (chars != null) Marshal.ReleaseComObject(chars);
                if (font != null) Marshal.ReleaseComObject(font);
                if (frame != null) Marshal.ReleaseComObject(frame);
                if (shpobj != null) Marshal.ReleaseComObject(shpobj);
                if (shps != null) Marshal.ReleaseComObject(shps);
            }
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.DEBUG, "AddTextBox End");
        }
        /// <summary>
        /// 시트명과 시트내 cell위치를 리턴합니다.
        /// </summary>
        /// <param name="sheetName">시트명</param>
        /// <param name="address">Cell 위치.</param>
        /// <returns></returns>
        public static string GetAddress(string sheetName, string address)
        {
            //참조부분 공백문자는 따음표로 감각상자 포맷을 기본설정합니다.
            return string.Format("'{0}'!{1}", sheetName, address);
        }
        /// <summary>
        /// 시트/주소에 해당하는 Value를 render합니다.
        /// </summary>
        /// <param name="shobj">Worksheet</param>
        /// <param name="Cell1"></param>
        /// <param name="Cell2"></param>
        /// <returns></returns>
        public static object GetValue(Worksheet shobj, object Cell1, object Cell2)
        {
            // When Cell2 is Missing, Cell1 alone is resolved, which lets callers such as
            // GetCUDInfo pass a defined name. A multi-cell range returns a 2-D array from Value2,
            // and any error gives null.
            object value = null;
            Range rngChild = null;
            try
            {
                rngChild = shobj.Range[Cell1, Cell2];
                value = rngChild.Value2;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                if (rngChild != null) Marshal.ReleaseComObject(rngChild);
            }
            return value;
        }
        /// <summary>
        /// 현재 Range를 기준으로 전달되는 OffsetRow, OffsetColumn 값을 Offset 하여 Value를 render합니다.
        /// </summary>
        /// <param name="rng"></param>
        /// <param name="offsetRow"></param>
        /// <param name="offsetColumn"></param>
        /// <returns></returns>
        public static object GetValue(Range rng, object offsetRow, object offsetColumn)
        {
            object value = null;
            Range rngChild = null;
            try
            {
                // The offset is taken relative to rng, and a Missing offset counts as 0 in that
                // direction.
                rngChild = rng.get_Offset(offsetRow, offsetColumn);
                value = rngChild.Value2; //rng.Value2 > "확장영역" 닿으면 Overflow Exception
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", 
                    MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                if (rngChild != null) Marshal.ReleaseComObject(rngChild);
            }
            return value;
        }
        /// <summary>
        /// TargetSheet에 있는 범위 내에 있는 PivotTable를 Retrive 합니다.
        /// </summary>
        /// <param name="dsref"></param>
        /// <returns></returns>
        public static PivotTable GetPivotTableFromDatasetRef(DatasetRef dsref)
        {
            // Finds the pivot table for a dataset reference. Reading PivotTable on a cell outside
            // any table throws, and each throw moves the search to the next place: the target, two
            // rows down, three rows down, and finally the stored table name. A miss returns null,
            // and a found table belongs to the caller, which releases it.
            PivotTable pt = null;
            Worksheet ws = null;
            Range rng = null;
            try
            {
                ws = dsref.TargetSheet;
                try
                {
                    Range rngtarget = dsref.Target;
                    try
                    {
                        // The pivot table is looked for at the target, then two and three rows
                        // below, and finally by its stored name.
                        pt = rngtarget.PivotTable;
                    }
                    catch
                    {
                        rng = rngtarget.get_Offset(2);
                    }
                    if (pt == null)
                    {
                        try
                        {
                            pt = rng.PivotTable;
                        }
                        catch
                        {
                            rng = rngtarget.get_Offset(3);
                            pt = rng.PivotTable;
                        }
                    }
                }
                catch
                {
                    if (pt == null)
                    {
                        pt = (PivotTable)ws.PivotTables(dsref.GetPivotTableName());
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", 
                    MTXTrace.enDebugType.DEBUG, ex.ToString());
            }
            finally
            {
                if (rng != null) Marshal.ReleaseComObject(rng);
            }
            return pt;
        }
        /// <summary>
        /// 시트에 값을 Render합니다.
        /// </summary>
        /// <param name="sh"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <param name="value"></param>
        public static void SetRangeValue(Worksheet sh, int row, int col, object value)
        {
            Range rsc = null;
            try
            {
                // Cells is 1-based, so row 1, column 1 is A1. A null value throws at ToString
                // below; the error is logged and the cell is left unchanged.
                rsc = (Range)sh.Cells[row, col];
                // The value is always stored as text.
                rsc.Value2 = value.ToString();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            finally
            {
                if (rsc != null) Marshal.ReleaseComObject(rsc);
            }
        }
        /// <summary>
        /// Exports the table definition and data of a CUD sheet laid out around the named cell
        /// MTX_BASEPOINT. It reads the connection code, CRUD flag and table name, collects one
        /// Field per header column, then streams the data rows into a UTF-8 temp file in 10000-row
        /// blocks, one line per sheet row with the cells joined by the separator. It returns the
        /// number of data rows written; exceptions are rethrown, and the progress message is
        /// cleared either way.
        /// </summary>
        public static long GetCUDInfoV2(Worksheet shobj, CUDModel cuditem, ExcelViewModel vm, string separator = "|")
        {
            long result = 0;
            Range rngCUDHeader = null;
            Range rngDataRng = null;
            Range rngFindUpdateFlag = null;
            string strSeparator = separator;
            string newLine = "<@r@>";
            StatusInfoArgs progress = new StatusInfoArgs(vm);
            try
            {
                cuditem.UserCode = vm.Property.UserCode;
                // All table settings are read at fixed offsets from MTX_BASEPOINT, so the sheet
                // layout must keep these rows in place.
                cuditem.TableInfo.ConnectionCode = (string)shobj.get_Range("MTX_BASEPOINT").get_Offset(2).Value2;
                cuditem.TableInfo.CRUDFlag = (string)shobj.get_Range("MTX_BASEPOINT").get_Offset(-2, 5).Value2;
                cuditem.TableInfo.Name = (string)shobj.get_Range("MTX_BASEPOINT").get_Offset(12).Value2;
                // The file name is a hash of the sheet name, so the same sheet always maps to the
                // same temp file, and any earlier file is deleted first.
                cuditem.TableInfo.FileName = MTXEncoder.DoHash(shobj.Name) + ".dat";
                // The header rows sit at fixed offsets from MTX_BASEPOINT: constraint at 13, data
                // type at 14, field name at 15 and description at 16, with the update flags at 11.
                // Data then starts at offset 17, just under the description row.
                rngCUDHeader = shobj.get_Range("MTX_BASEPOINT").get_Offset(13);
                rngFindUpdateFlag = shobj.get_Range("MTX_BASEPOINT").get_Offset(11);
                int primaryIndex = -1;
                int colCount = 0;
                while (true)
                {
                    // Header columns are read left to right until the name row (offset 2) is
                    // empty. The first column with constraint "p" (any case) becomes the key, and
                    // without one the export throws.
                    Field field = new Field();
                    field.Name = (string)rngCUDHeader.get_Offset(2, colCount).Value2;
                    if (string.IsNullOrEmpty(field.Name))
                        break;
                    field.Constraint = (string)rngCUDHeader.get_Offset(0, colCount).Value2;
                    field.DataTypeDesc = (string)rngCUDHeader.get_Offset(1, colCount).Value2;
                    field.Description = (string)rngCUDHeader.get_Offset(3, colCount).Value2;
                    field.UpdateFlag = (string)rngFindUpdateFlag.get_Offset(0, colCount).Value2;
                    if (primaryIndex == -1 && string.Equals(field.Constraint, "p", StringComparison.OrdinalIgnoreCase))
                        primaryIndex = colCount;
                    cuditem.TableInfo.Fields.Add(field);
                    colCount += 1;
                }
                if (primaryIndex < 0)
                {
                    // A sheet without a primary key column stops here, before any file is created,
                    // and the exception reaches the caller through the rethrow below.
                    throw new Exception(LanguageManager.msgErrorPrimaryKey);
                }
                if (rngCUDHeader != null)
                    Marshal.ReleaseComObject(rngCUDHeader);
                // Data is read from one column left of the header start, so colCount and
                // primaryIndex each grow by one to cover that extra leading column.
                rngCUDHeader = shobj.get_Range("MTX_BASEPOINT").get_Offset(17, -1);
                // Example: five header columns give colCount 6 once the leading column is added,
                // so each data row is read six cells wide, starting one column left of the first
                // field.
                colCount += 1;
                primaryIndex += 1;

                // Rows.Count is the sheet's total row count and the hard stop for the block loop.
                long rowCount = shobj.Rows.Count;

                //C_Batchsize 폐기-> ICanvas에서 파일읽어서 10000건 해석시 타임아웃 발생
                //여러줄로 작성가능하도록 구현(파일과 스레드를 활용함.)
                cuditem.DataFileName = vm.Property.GetTempFilename(cuditem.TableInfo.FileName);
                if (File.Exists(cuditem.DataFileName))
                    File.Delete(cuditem.DataFileName);
                UTF8Encoding encoding = new UTF8Encoding(false);
                // The file is written as UTF-8 without a byte order mark.
                StreamWriter sw = new StreamWriter(cuditem.DataFileName, false, encoding);
                bool retValue = false;
                while (true)
                {
                    long maxrow = 10000;
                    StringBuilder sb = new StringBuilder();
                    string sb2 = "";
                    // Rows are read in blocks of 10000. Near the sheet end the block shrinks to
                    // the rows left: with 1048576 rows and the cursor at row 1040000, maxrow =
                    // 8576. When 1 or fewer rows remain, the loop ends.
                    if (rowCount <= rngCUDHeader.Row + 10000)
                    {
                        maxrow = rowCount - rngCUDHeader.Row;
                        if (maxrow <= 1)
                        {
                            break;
                        }
                    }
                    rngDataRng = rngCUDHeader.get_Resize(maxrow, colCount);
                    // get_Value on a multi-cell range returns a 1-based object[,], and a date cell
                    // arrives as DateTime, which the date branch below relies on.
                    object[,] values = (object[,])rngDataRng.get_Value(Type.Missing);
                    long iLowerRow = values.GetLowerBound(0);
                    long iLowerCol = values.GetLowerBound(1);
                    long iUpperRow = values.GetUpperBound(0);
                    long iUpperCol = values.GetUpperBound(1);

                    // Rows are read in sheet order, and the first all-empty row ends both this
                    // block and the whole export, so rows after the first blank row are never
                    // exported.
                    for (long rowIndex = iLowerRow; rowIndex <= iUpperRow; rowIndex++)
                    {
                        sb2 = "";
                        for (long colIndex = iLowerCol; colIndex <= iUpperCol; colIndex++)
                        {
                            string strValue;
                            // Dates are written as yyyyMMddHHmmss and line feeds as "<@r@>", so
                            // each sheet row stays on one line of the file.
                            if (values[rowIndex, colIndex] != null &&
                                values[rowIndex, colIndex].GetType() == typeof(System.DateTime))
                                strValue = string.Format("{0:yyyyMMddHHmmss}", values[rowIndex, colIndex]);
                            else
                            {
                                strValue = Convert.ToString(values[rowIndex, colIndex]).Replace("\n", newLine);
                            }
                            // The separator goes before every column except the first, because the
                            // array from Value is 1-based.
                            if (1 < colIndex)
                                sb2 += strSeparator;
                            sb2 += strValue;
                        }
                        // A row made only of separators means every cell was empty, and that ends
                        // the export. For example, with 4 columns and "|", an empty row is "|||":
                        // 3 / 1 = 3 and iUpperCol - 1 = 3, so it stops. Dividing by the separator
                        // length keeps this test right for separators longer than one character.
                        if ((sb2.Length / strSeparator.Length) <= iUpperCol - 1)
                        {
                            retValue = true;
                        }
                        if (retValue)
                            break;
                        sb.AppendLine(sb2);
                        result += 1;
                    }
                    // Each block is written in one call. Because AppendLine has already ended the
                    // last row, WriteLine adds one empty line after each block in the file.
                    sw.WriteLine(sb.ToString());
                    sb = null;
                    if (retValue)
                        break;
                    progress.Message = string.Format("{0} row create..", result);
                    vm.UpdateProgress(progress);
                    // The next block starts maxrow rows further down, right after the rows just
                    // read.
                    rngCUDHeader = rngCUDHeader.get_Offset(maxrow);
                }
                sw.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (rngCUDHeader != null) Marshal.ReleaseComObject(rngCUDHeader);
                if (rngFindUpdateFlag != null) Marshal.ReleaseComObject(rngFindUpdateFlag);
                // Clearing the progress message in finally resets the status display even when the
                // export throws.
                progress.Message = "";
                vm.UpdateProgress(progress);
            }
            return result;
        }
        /// <summary>
        /// Performs the same export as GetCUDInfoV2 for sheets that use defined names instead of
        /// fixed offsets. C_ConnectionCode, c_Execute and C_TableName give the table settings, the
        /// header block starts one row under C_TableName, the update flags come from the row of
        /// C_UpdateYN, and data starts one column left of C_BasePoint.
        /// </summary>
        public static long GetCUDInfo(Worksheet shobj, CUDModel cuditem, ExcelViewModel vm, string separator = "|")
        {
            long result = 0;
            Range rngCUDHeader = null;
            Range rngDataRng = null;
            Range rngFindUpdateFlag = null;
            string strSeparator = separator;
            string newLine = "<@r@>";
            StatusInfoArgs progress = new StatusInfoArgs(vm);
            try
            {
                cuditem.UserCode = vm.Property.UserCode;
                // GetValue returns null for a name that does not resolve, so a missing setting
                // arrives as null rather than as an exception.
                cuditem.TableInfo.ConnectionCode = (string)GetValue(shobj, "C_ConnectionCode", Type.Missing);
                cuditem.TableInfo.CRUDFlag = (string)GetValue(shobj, "c_Execute", Type.Missing);
                cuditem.TableInfo.Name = (string)GetValue(shobj, "C_TableName", Type.Missing);
                cuditem.TableInfo.FileName = MTXEncoder.DoHash(shobj.Name) + ".dat";
                // Constraint, data type, name and description are read from the four rows starting
                // here, at offsets 0 to 3, in the same order as in GetCUDInfoV2.
                rngCUDHeader = shobj.get_Range("C_TableName").get_Offset(1);
                rngFindUpdateFlag = shobj.get_Range("C_UpdateYN");
                int primaryIndex = -1;
                int colCount = 0;
                while (true)
                {
                    // Header columns are read left to right until the name row (offset 2) is
                    // empty. The first column with constraint "p" (any case) becomes the key, and
                    // without one the export throws.
                    Field field = new Field();
                    field.Name = (string)rngCUDHeader.get_Offset(2, colCount).Value2;
                    if (string.IsNullOrEmpty(field.Name))
                        break;
                    field.Constraint = (string)rngCUDHeader.get_Offset(0, colCount).Value2;
                    field.DataTypeDesc = (string)rngCUDHeader.get_Offset(1, colCount).Value2;
                    field.Description = (string)rngCUDHeader.get_Offset(3, colCount).Value2;
                    field.UpdateFlag = (string)rngFindUpdateFlag.get_Offset(0, colCount).Value2;
                    if (primaryIndex == -1 && string.Equals(field.Constraint, "p", StringComparison.OrdinalIgnoreCase))
                        primaryIndex = colCount;
                    cuditem.TableInfo.Fields.Add(field);
                    colCount += 1;
                }
                if (primaryIndex < 0)
                {
                    throw new Exception(LanguageManager.msgErrorPrimaryKey);
                }
                if (rngCUDHeader != null)
                    Marshal.ReleaseComObject(rngCUDHeader);
                // Data starts one column left of C_BasePoint, so colCount and primaryIndex each
                // grow by one to cover that extra leading column.
                rngCUDHeader = shobj.get_Range("C_BasePoint").get_Offset(0, -1);
                colCount += 1;
                primaryIndex += 1;

                long rowCount = shobj.Rows.Count;

                //C_Batchsize 폐기-> ICanvas에서 파일읽어서 10000건 해석시 타임아웃 발생
                //여러줄로 작성가능하도록 구현(파일과 스레드를 활용함.)
                cuditem.DataFileName = vm.Property.GetTempFilename(cuditem.TableInfo.FileName);
                if (File.Exists(cuditem.DataFileName))
                    File.Delete(cuditem.DataFileName);
                UTF8Encoding encoding = new UTF8Encoding(false);
                StreamWriter sw = new StreamWriter(cuditem.DataFileName, false, encoding);
                bool retValue = false;
                while (true)
                {
                    long maxrow = 10000;
                    StringBuilder sb = new StringBuilder();
                    string sb2 = "";
                    // Rows are read in blocks of 10000. Near the sheet end the block shrinks to
                    // the rows left, and when 1 or fewer remain the loop ends.
                    if (rowCount <= rngCUDHeader.Row + 10000)
                    {
                        maxrow = rowCount - rngCUDHeader.Row;
                        if (maxrow <= 1)
                        {
                            break;
                        }
                    }
                    rngDataRng = rngCUDHeader.get_Resize(maxrow, colCount);
                    object[,] values = (object[,])rngDataRng.get_Value(Type.Missing);
                    long iLowerRow = values.GetLowerBound(0);
                    long iLowerCol = values.GetLowerBound(1);
                    long iUpperRow = values.GetUpperBound(0);
                    long iUpperCol = values.GetUpperBound(1);

                    for (long rowIndex = iLowerRow; rowIndex <= iUpperRow; rowIndex++)
                    {
                        sb2 = "";
                        for (long colIndex = iLowerCol; colIndex <= iUpperCol; colIndex++)
                        {
                            string strValue;
                            // Dates are written as yyyyMMddHHmmss and line feeds as "<@r@>", so
                            // each sheet row stays on one line of the file.
                            if (values[rowIndex, colIndex] != null &&
                                values[rowIndex, colIndex].GetType() == typeof(System.DateTime)) 
                                strValue = string.Format("{0:yyyyMMddHHmmss}", values[rowIndex, colIndex]);
                            else
                            {
                                strValue = Convert.ToString(values[rowIndex, colIndex]).Replace("\n", newLine);
                            }
                            if (1 < colIndex)
                                sb2 += strSeparator;
                            sb2 += strValue;
                        }
                        // A row no longer than the separators alone (iUpperCol - 1 characters) is
                        // taken as empty and ends the export. This length test only matches the
                        // all-empty row when the separator is a single character.
                        if (sb2.Length <= iUpperCol - 1)
                        {
                            retValue = true;
                        }
                        if (retValue)
                            break;
                        sb.AppendLine(sb2);
                        result += 1;
                    }
                    sw.WriteLine(sb.ToString());
                    sb = null;
                    if (retValue)
                        break;
                    progress.Message = string.Format("{0} row create..", result);
                    vm.UpdateProgress(progress);
                    rngCUDHeader = rngCUDHeader.get_Offset(maxrow);
                }
                sw.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (rngCUDHeader != null) Marshal.ReleaseComObject(rngCUDHeader);
                if (rngFindUpdateFlag != null) Marshal.ReleaseComObject(rngFindUpdateFlag);
                progress.Message = "";
                vm.UpdateProgress(progress);
            }
            return result;
        }
        /// <summary>
        /// Pivot Recordset을 Close합니다.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="pt"></param>
        public static void ClosePivotRecordset(MatrixProperty property, PivotTable pt)
        {
            try
            {
                if (pt != null)
                {
                    // The recordset is closed only when EnableCloseRecordset is set.
                    if (property.EnableCloseRecordset == false)
                        return;
                    // The cache's recordset is closed late-bound through its Close method, and any
                    // failure is logged at debug level only.
                    PivotCache pc = pt.PivotCache();
                    InvokeHelper.InvokeMethod(pc.Recordset, "Close", null);
                }
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", 
                    MTXTrace.enDebugType.DEBUG, String.Format("PivotCache clear {0}",ex.ToString()));
            }
        }
        public static string GetConditionFormatValue(Workbook wbobk, string delimiter)
        {
            StringBuilder sbRtn = new StringBuilder();
            try
            {
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", 
                    MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            return sbRtn.ToString();
        }
        /// <summary>
        /// Returns the first list object on the target's sheet whose range overlaps the target, or
        /// null when none does. The caller receives the object; WriteListData uses it to choose how
        /// to clear and whether to restore formats.
        /// </summary>
        public static ListObject GetListObject(Range target)
        {
            Application app = null;
            Worksheet ws = null;
            ListObject lstObj = null;
            try
            {
                if (target != null)
                    ws = (Worksheet)target.Parent;
                if (ws != null)
                {
                    app = target.Application;
                    // Returns the first list object that overlaps the target, or null if none
                    // does.
                    for (int i = 1; i <= ws.ListObjects.Count; i++)
                    {
                        lstObj = ws.ListObjects[i];
                        // Intersect returns null when there is no overlap, so a non-null result
                        // means this table covers at least part of the target.
                        if (app.Intersect(target, lstObj.Range) != null)
                            break;
                        else if (lstObj != null)
                        {
                            Marshal.ReleaseComObject(lstObj);
                            lstObj = null;
                        }
                    }
                }
            }
            catch (Exception)
            {
                if (ws != null) Marshal.ReleaseComObject(ws);
                if (app != null) Marshal.ReleaseComObject(app);
            }
            return lstObj;
        }
    }
}
