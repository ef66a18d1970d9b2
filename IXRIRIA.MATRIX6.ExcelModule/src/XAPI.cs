/*
 * Exposes the Excel add-in module to script callers as one facade: database queries, file
 * transfer, CRUD uploads, execution plans, dialogs, condition-control commands and window helpers.
 * Most members follow one pattern. ClearErrorInfo resets the shared error state. A DataSourceBase
 * connection is taken from Property, with an ExecuteCompleted handler that records the outcome and
 * signals an AutoResetEvent. The caller then blocks on WaitOne, so each server call looks
 * synchronous. Results come back through return values and through the shared LastErrorCode,
 * LastErrorMessage, LastRecordset and ResponseData properties, which the next call that clears
 * errors resets.
 */
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX6.DesignerModule;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Helpe;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;
using IXRIRIA.MATRIX6.DesignerModule.Model.CRUD;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities;
using IXRIRIA.MATRIX6.ExcelModule.Model;
using IXRIRIA.MATRIX6.ExcelModule.UI;
using IXRIRIA.MATRIX6.ExcelModule.UI.Condition;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using QExcel = Microsoft.Office.Interop.Excel;
using IXRIRIA.MATRIX6.DesignerModule.Plugin;

namespace IXRIRIA.MATRIX6.ExcelModule
{
  public class XAPI
  {
    /// <summary>
    /// Script-execution client, created on the first ExecuteScript call and reused afterwards, so
    /// its error-logging handler is attached only once.
    /// </summary>
    private ModuleServiceClient _msvc;
    /// <summary>
    /// Host add-in module; every property, view-model call and Excel access in this class goes
    /// through it.
    /// </summary>
    public AddinModule _module;

    public MatrixProperty Property { get { return _module.Property; } }

    /// <summary>
    /// Zero after ClearErrorInfo and on success. Most methods set -1 when the server reports a
    /// failure or a completion handler throws, and -2 when setting up the request throws; CRUD,
    /// MultiCRUD and ExecutePlan use -1 for both.
    /// </summary>
    public long LastErrorCode { get; set; }

    public string LastErrorMessage { get; set; }

    /// <summary>
    /// Filled from the connection's ResponseData only by a successful CRUD or MultiCRUDItems
    /// upload, and not reset by ClearErrorInfo, so it can hold the answer of an earlier upload.
    /// </summary>
    public string ResponseData { get; set; }

    /// <summary>
    /// Recordset built by Execute from the returned DataTable; ClearErrorInfo releases it, so any
    /// later call that clears errors invalidates it.
    /// </summary>
    public object LastRecordset { get; set; }

    /// <summary>
    /// Session id copied onto the connection; only ExecuteDML reads it.
    /// </summary>
    public string SID { get; set; }

    public BookModel ActiveBook { get { return _module.ViewModel.Activebook; } }

    /// <summary>
    /// Keeps the host module; nothing else happens until a member is called.
    /// </summary>
    public XAPI(AddinModule module)
    {
      _module = module;
    }

    /// <summary>
    /// Resets the shared error state at the start of most public calls, so LastErrorCode describes
    /// only the most recent call.
    /// </summary>
    public void ClearErrorInfo()
    {
      try
      {
        this.LastErrorCode = 0;
        this.LastErrorMessage = "";
        if (this.LastRecordset != null)
        {
          // The recordset is released and nulled together, so a second call never releases the
          // same object twice.
          Marshal.ReleaseComObject(this.LastRecordset);
          this.LastRecordset = null;
        }
      }
      catch (Exception NE)
      {
        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }
    }

    /// <summary>
    /// Runs a statement that returns no rows and returns LastErrorCode: 0 on success, -1 when the
    /// server reports an error, -2 when building or sending the request throws.
    /// </summary>
    public long ExecuteDML(string dbmsCode, string sqlText)
    {
      long ret = 0;
      // The event starts unsignalled; the completion handler signals it in its finally block, so
      // WaitOne returns whether the request succeeded or failed.
      System.Threading.AutoResetEvent evt = new System.Threading.AutoResetEvent(false);
      DataSourceBase dsource = null;
      try
      {
        this.ClearErrorInfo();
        dsource = this.Property.GetConnection("");
        // SID is applied here only; the other server calls in this class do not set it on their
        // connection.
        dsource.SID = this.SID;
        dsource.IsDebugMode = true;

        // Runs when the request finishes and turns a nonzero status into -1 plus the server's
        // message; the finally block releases the waiting caller.
        dsource.ExecuteCompleted += (object s, RequestArgs e) =>
        {
          try
          {
            if (e.Status.Code != 0)
              throw new Exception(e.Status.ErrorMessage);
          }
          catch (Exception NE)
          {
            this.LastErrorMessage = NE.Message;
            this.LastErrorCode = -1;
          }
          finally
          {
            evt.Set();
          }
        };
        dsource.ExecuteDML(dbmsCode, sqlText, this);
        // Blocks the calling thread with no timeout until the handler signals, which makes the
        // asynchronous data-source call synchronous for the script caller.
        evt.WaitOne();
        ret = this.LastErrorCode;
      }
      catch (Exception NE)
      {
        // Reached when the request could not be started; the handler never ran, so there is
        // nothing to wait for and the full exception text is kept.
        this.LastErrorCode = -2;
        this.LastErrorMessage = NE.ToString();
        ret = this.LastErrorCode;
      }

      return ret;
    }

    /// <summary>
    /// Runs a query and, on success, leaves the rows in LastRecordset and returns 0; maxRecord is
    /// passed through unchanged, defaulting to 0.
    /// </summary>
    public long Execute(string dbmsCode, string sqlText, int maxRecord = 0)
    {
      long ret = 0;
      System.Threading.AutoResetEvent evt = new System.Threading.AutoResetEvent(false);
      DataSourceBase dsource = null;
      try
      {
        this.ClearErrorInfo();
        dsource = this.Property.GetConnection("");
        dsource.IsDebugMode = true;
        dsource.ExecuteCompleted += (object s, RequestArgs e) =>
        {
          try
          {
            if (e.Status.Code != 0)
              throw new Exception(e.Status.ErrorMessage);

            // The DataTable is converted inside the handler, so LastRecordset is set before the
            // waiting caller resumes.
            this.LastRecordset = DataConverter.ConvertToRecordset(e.DataTable);
          }
          catch (Exception NE)
          {
            this.LastErrorMessage = NE.Message;
            this.LastErrorCode = -1;
          }
          finally
          {
            evt.Set();
          }
        };
        dsource.Execute(dbmsCode, sqlText, this, maxRecord);
        evt.WaitOne();

        ret = this.LastErrorCode;
      }
      catch (Exception NE)
      {
        this.LastErrorCode = -2;
        this.LastErrorMessage = NE.ToString();
        ret = this.LastErrorCode;
      }

      return ret;
    }

    /// <summary>
    /// 해당 Dataset에 해당하는 질의에 결과를 갖고 있는지 체크
    /// </summary>
    /// <param name="dbmsCode"></param>
    /// <param name="sqlText"></param>
    /// <returns></returns>
    public bool IsExistRecord(string dbmsCode, string sqlText)
    {
      // Returns true only when the query yields at least one row. A failed query also returns
      // false, so callers tell "no rows" from "error" by LastErrorCode: 0 versus -1 or -2.
      bool result = false;
      System.Threading.AutoResetEvent evt = new System.Threading.AutoResetEvent(false);
      DataSourceBase dsource = null;
      try
      {
        this.ClearErrorInfo();
        dsource = this.Property.GetConnection("");
        dsource.IsDebugMode = true;
        dsource.StreamOption = 0;
        dsource.ExecuteCompleted += (object s, RequestArgs e) =>
        {
          try
          {
            if (e.Status.Code != 0)
              throw new Exception(e.Status.ErrorMessage);

            if (0 < e.DataTable.Rows.Count)
              result = true;
          }
          catch (Exception NE)
          {
            this.LastErrorMessage = NE.Message;
            this.LastErrorCode = -1;
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.USER, string.Format("=====> IsExistRecord Message : {0}", LastErrorMessage));
          }
          finally
          {
            evt.Set();
          }
        };
        // A maximum of one record is requested because only the presence of a row matters here.
        dsource.Execute(dbmsCode, sqlText, this, 1);
        evt.WaitOne();
      }
      catch (Exception NE)
      {
        this.LastErrorCode = -2;
        this.LastErrorMessage = NE.ToString();
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.USER, string.Format("=====> IsExistRecord Message 2: {0}", LastErrorMessage));
      }

      return result;
    }

    /// <summary>
    /// local 파일 server에 upload
    /// </summary>
    /// <param name="filePath"></param>
    /// <param name="serverFolder"></param>
    /// <param name="serverFilename"></param>
    /// <param name="deleteOnComplete"></param>
    /// <returns></returns>
    public bool UploadFile(string filePath, string serverFolder = "", string serverFilename = "", bool deleteOnComplete = false)
    {
      // Uploads a local file and returns true only when the server reports status 0; the failure
      // reason goes to LastErrorMessage.
      bool result = false;
      System.Threading.AutoResetEvent evt = new System.Threading.AutoResetEvent(false);
      DataSourceBase dsource = null;
      try
      {
        this.ClearErrorInfo();

        // With no server name, the local file name is kept; for example "C:\work\report.xlsx" is
        // uploaded as "report.xlsx".
        if (string.IsNullOrEmpty(serverFilename))
          serverFilename = Path.GetFileName(filePath);

        dsource = this.Property.GetConnection("");
        dsource.IsDebugMode = true;
        dsource.ExecuteCompleted += (object s, RequestArgs e) =>
        {
          try
          {
            if (e.Status.Code != 0)
              throw new Exception(e.Status.ErrorMessage);

            result = true;
          }
          catch (Exception NE)
          {
            this.LastErrorMessage = NE.Message;
            this.LastErrorCode = -1;
          }
          finally
          {
            evt.Set();
          }
        };
        // The file is opened before the upload starts, so a missing or locked file throws here and
        // the method returns false with code -2.
        FileStream fs = new FileStream(filePath, FileMode.Open);
        IAsyncResult ar = dsource.UploadFile(serverFolder, serverFilename, fs, this);
        evt.WaitOne();

        // Deletion happens once the wait ends, whatever the server answered, so a failed upload
        // still removes the local file when deleteOnComplete is true.
        if (deleteOnComplete)
          File.Delete(filePath);
      }
      catch (Exception NE)
      {
        this.LastErrorCode = -2;
        this.LastErrorMessage = NE.ToString();
      }

      return result;
    }

    public bool DownloadFile(string url, string filePath)
    {
      // Downloads to filePath and returns true when the server reports success and the saved
      // content does not begin with the server's error marker.
      bool result = false;
      System.Threading.AutoResetEvent evt = new System.Threading.AutoResetEvent(false);
      DataSourceBase dsource = null;
      try
      {
        this.ClearErrorInfo();

        dsource = this.Property.GetConnection("");
        dsource.IsDebugMode = true;
        // FileMode.Create truncates or creates the target before the request, so an existing file
        // is overwritten even if the download then fails.
        FileStream fs = new FileStream(filePath, FileMode.Create);
        dsource.ExecuteCompleted += (object s, RequestArgs e) =>
        {
          try
          {
            if (e.Status.Code != 0)
              throw new Exception(e.Status.ErrorMessage);

            if (fs != null)
            {
              // Reads the first five bytes back from the start of the file (the buffer has one
              // spare byte) and compares them with the marker, so an error reply saved as file
              // content makes the result false.
              byte[] testBytes = new byte[6];
              fs.Seek(0, SeekOrigin.Begin);
              fs.Read(testBytes, 0, 5); //<@e@> 5byte
              string fchk = Encoding.Default.GetString(testBytes);

              if (fchk.StartsWith("<@e@>")) result = false;
              else result = true;
            }
            else result = true;
          }
          catch (Exception NE)
          {
            this.LastErrorMessage = NE.Message;
            this.LastErrorCode = -1;
          }
          finally
          {
            try
            {
              // The handler owns closing the stream, so the file is released before the caller
              // resumes from WaitOne.
              if (fs != null)
              {
                fs.Close();
              }
            }
            catch { }
            evt.Set();
          }
        };
        dsource.DownloadFile(url, fs, this);
        evt.WaitOne();
      }
      catch (Exception NE)
      {
        this.LastErrorCode = -2;
        this.LastErrorMessage = NE.ToString();
      }

      return result;
    }

    /// <summary>
    /// 현재 활성화된 시트의 모든 쿼리의 ConnectionCode를 유저가 입력한 값으로 일괄 변경함
    /// "", "SY00" 등의 값으로 사용하면 개발서버에서 실행된 경우 개발서버, 운영서버에서 실행된 경우 운영서버로 바인딩됨
    /// </summary>
    /// <param name="connectionCode"></param>
    public void SetConnectionCode(string connectionCode)
    {
      // Sets the same connection code on every dataset of the active book; with no active book
      // nothing changes.
      if (ActiveBook != null)
      {
        foreach (KeyValuePair<string, DatasetModel> kv in ActiveBook.DataSets)
          kv.Value.ConnectionCode = connectionCode;
      }
    }

    /// <summary>
    /// 현재 활성화된 시트의 모든 쿼리 중 ConnectionCode가 beforeCode와 일치하는 경우 afterCode로 변경
    /// </summary>
    /// <param name="beforeCode"></param>
    /// <param name="afterCode"></param>
    public void ChangeConnectionCode(string beforeCode, string afterCode)
    {
      if (ActiveBook != null)
      {
        foreach (KeyValuePair<string, DatasetModel> kv in ActiveBook.DataSets)
        {
          // Comparison ignores case, so a beforeCode of "sy00" also matches datasets whose code is
          // "SY00".
          if (string.Compare(kv.Value.ConnectionCode, beforeCode, true) == 0)
            kv.Value.ConnectionCode = afterCode;
        }
      }
    }

    /// <summary>
    /// 조회 후 조건복원/아웃풋 복원
    /// </summary>
    /// <param name="sheetName"></param>
    public void RefreshData(string sheetName)
    {
      // Clears the running flag only for the duration of the module refresh and restores its
      // previous value in finally, even when the refresh throws.
      var usedProgress = Property.IsRunning;
      try
      {
        Property.IsRunning = false;
        this.ClearErrorInfo();
        _module.RefreshData("", sheetName);
      }
      catch (Exception NE)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }
      finally
      {
        Property.IsRunning = usedProgress;
      }
    }

    /// <summary>
    /// 리포트를 새로 open함 업로드 사용시
    /// </summary>
    /// <param name="code"></param>
    /// <param name="name"></param>
    /// <param name="desc"></param>
    /// <param name="folderCode"></param>
    public void OpenReport(string code, string name, string desc, string folderCode)
    {
      this.ClearErrorInfo();

      // Scheduler mode is switched on only around the Open call and then set back to its earlier
      // value.
      var isBefore = _module.Property.IsSchedulerMode;
      _module.Property.IsSchedulerMode = true;
      _module.ViewModel.Open(code, name, desc, folderCode, DateTime.MaxValue, false, false);
      _module.Property.IsSchedulerMode = isBefore;
    }

    /// <summary>
    /// 현재 활성화된 시트의 데이터셋을 조회함
    /// </summary>
    /// <param name="dsName"></param>
    public void RefreshDataset(string dsName, bool isWait = false)
    {
      // Refreshes one dataset of the active book by name, with screen updating and events
      // suspended. The refresh receives a completion action that reactivates the starting sheet
      // and turns both settings back on.
      BookModel bookmdl = null;
      DatasetModel dsmdl = null;
      bool prevScreenUpdate = false;
      bool prevEnableEvents = false;
      Worksheet shobj = null;
      try
      {
        shobj = (Worksheet)_module.ExcelApp.ActiveSheet;
        prevScreenUpdate = this._module.ExcelApp.ScreenUpdating;
        prevEnableEvents = this._module.ExcelApp.EnableEvents;
        // Each setting is turned off only when it was on, so the restore step turns back on only
        // what this call turned off.
        if (prevScreenUpdate == true)
          this._module.ExcelApp.ScreenUpdating = false;
        if (prevEnableEvents == true)
          this._module.ExcelApp.EnableEvents = false;
        // Runs after the refresh completes, or at once when no dataset matches. It activates the
        // sheet that was active at the start and sets each setting back to true where it now
        // differs from its saved value.
        System.Action activeWks = new System.Action(() =>
        {
          try
          {
            shobj.Activate();
            if (prevScreenUpdate != _module.ExcelApp.ScreenUpdating)
              _module.ExcelApp.ScreenUpdating = true;
            if (prevEnableEvents != _module.ExcelApp.EnableEvents)
              _module.ExcelApp.EnableEvents = true;
          }
          catch (Exception NE)
          {
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
          }
        });

        this.ClearErrorInfo();

        bookmdl = _module.ViewModel.Activebook;
        if (bookmdl != null)
        {
          // Matching is by the dataset's Name, not its dictionary key, and the first match wins.
          foreach (var model in bookmdl.DataSets)
          {
            if (model.Value.Name == dsName)
            {
              dsmdl = model.Value;
              break;
            }
          }

          if (dsmdl != null)
            _module.ViewModel.RefreshData(bookmdl, dsmdl, activeWks, isWait);
        }
        // Without a matching dataset, or without an active book, no refresh runs, so the restore
        // action is called here directly.
        if (dsmdl == null)
          activeWks();
      }
      catch (Exception NE)
      {
        this.LastErrorCode = -1;
        this.LastErrorMessage = NE.Message;
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
        try
        {
          // On failure the completion action may never run, so the settings that were on are
          // switched back on here.
          if (prevScreenUpdate)
            _module.ExcelApp.ScreenUpdating = true;
          if (prevEnableEvents)
            _module.ExcelApp.EnableEvents = true;
        }
        catch { }
      }
    }

    /// <summary>
    /// 해당 워크북에 테이블을 추가함
    /// </summary>
    /// <param name="wbobj"></param>
    /// <param name="dsCode"></param>
    /// <param name="dsName"></param>
    /// <param name="outputType"></param>
    /// <param name="target"></param>
    /// <returns></returns>
    public DatasetModel AddDataset(Workbook wbobj, string dsCode, string dsName, enOutputType outputType, QExcel.Range target)
    {
      // Creates or updates a dataset model bound to the target range and returns it, or null on
      // error with code -2. The workbook's book model is fetched with the create flag set.
      DatasetModel dsmdl = null;
      try
      {
        this.ClearErrorInfo();

        BookModel bookmdl = _module.Model.GetBook(wbobj, true);

        DataOutputProperty outputProperty = new DataOutputProperty();
        outputProperty.OutputType = outputType;

        DatasetRef refobj = new DatasetRef(target.Parent, target, outputProperty);

        // An existing model with the same code is reused and its fields are overwritten, so
        // calling again with a known code rebinds it instead of adding a duplicate.
        if (bookmdl.DataSets.ContainsKey(dsCode))
          dsmdl = bookmdl.DataSets[dsCode];
        else dsmdl = new DatasetModel();

        dsmdl.Code = dsCode;
        dsmdl.Name = dsName;
        dsmdl.OutputType = outputType;
        dsmdl.SourceType = enDataSourceType.EXCEL;
        bookmdl.DatasetRefs.AddReference(dsmdl, refobj);

        // Only a model that was not already in the book is added, which keeps DataSets keyed once
        // per code.
        if (!bookmdl.DataSets.ContainsKey(dsCode))
        {
          bookmdl.AddDataset(dsmdl);
        }
      }
      catch (Exception NE)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
        this.LastErrorCode = -2;
        this.LastErrorMessage = NE.ToString();
        dsmdl = null;
      }

      return dsmdl;
    }

    public void MessageSend(int code, string message)
    {
      try
      {
        this.ClearErrorInfo();

        // Forwards a code and text as a message event to the view model's listeners; a failure is
        // recorded as -1.
        MessageEventArgs args = new MessageEventArgs(message, code, false);
        _module.ViewModel.RaiseOnMessage(args);
      }
      catch (Exception NE)
      {
        this.LastErrorCode = -1;
        this.LastErrorMessage = NE.Message;
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }
    }

    public void InvokeMethod(string funcName, string funcParams)
    {
      try
      {
        this.ClearErrorInfo();

        // Sends an InvokeMethod message carrying the function name and parameter string. When a
        // book is active its file arguments are used, so receivers also learn which book sent it.
        MatrixFileArgs args = null;
        if (_module.ViewModel.Activebook != null)
          args = _module.ViewModel.Activebook.GetFileArgs();
        else args = new MatrixFileArgs();

        args.Command = "InvokeMethod";
        args.Name = funcName;
        args.Params = funcParams;
        _module.ViewModel.RaiseOnMessage(args);
      }
      catch (Exception NE)
      {
        this.LastErrorCode = -1;
        this.LastErrorMessage = NE.Message;
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }
    }

    public void AddCallbackFunction(string eventName, object callbackFunction)
    {
      // Registers a script callback with the view model; CreateMATRIXExcel later raises some
      // events to these callbacks by name.
      _module.ViewModel.AddCallbackFunction(eventName, callbackFunction);
    }

    /// <summary>
    /// 소스 피봇의 헤더명을 대상 피봇테이블에 동기화함
    /// </summary>
    /// <param name="src"></param>
    /// <param name="target"></param>
    public void SyncPivotHeader(QExcel.PivotTable src, QExcel.PivotTable target)
    {
      QExcel.PivotFields srcflds = null;
      QExcel.PivotFields targetflds = null;
      // Maps each source field name to its caption in the source pivot, and is used to rename the
      // matching fields of the target.
      Dictionary<string, string> langTable = new Dictionary<string, string>();

      try
      {
        srcflds = src.PivotFields() as QExcel.PivotFields;
        targetflds = target.PivotFields() as QExcel.PivotFields;

        // Data fields are read after the pivot fields, so a later entry replaces an earlier one.
        // For example, if a pivot field and a data field both report source "Amount", with
        // captions "Amount" and "Sum of Amount", the table keeps "Sum of Amount".
        GetPivotName(src.PivotFields() as QExcel.PivotFields, langTable);
        GetPivotName(src.get_DataFields() as QExcel.PivotFields, langTable);

        foreach (QExcel.PivotField fld in targetflds)
        {
          string sourcename = "";
          try
          {
            // Hidden and data-field orientations are skipped here, and any field whose source name
            // can't be read is looked up with an empty name instead.
            if (fld.Orientation != QExcel.XlPivotFieldOrientation.xlHidden && fld.Orientation != QExcel.XlPivotFieldOrientation.xlDataField)
              sourcename = fld.SourceName;
          }
          catch { }

          if (langTable.ContainsKey(sourcename))
            fld.Caption = langTable[sourcename];
        }

        foreach (QExcel.PivotField fld in targetflds)
        {
          string sourcename = "";
          try
          {
            if (fld.Orientation != QExcel.XlPivotFieldOrientation.xlHidden && fld.Orientation != QExcel.XlPivotFieldOrientation.xlDataField)
              sourcename = fld.SourceName;
          }
          catch
          {
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.WARN, "field sourcename skip");
          }

          if (langTable.ContainsKey(sourcename))
            fld.Caption = langTable[sourcename];
        }

        // The target's data fields are renamed separately, by source name regardless of
        // orientation.
        targetflds = target.get_DataFields() as QExcel.PivotFields;
        foreach (QExcel.PivotField fld in targetflds)
        {
          string sourcename = "";

          try
          {
            sourcename = fld.SourceName;
          }
          catch
          {
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.WARN, "field sourcename skip");
          }

          if (langTable.ContainsKey(sourcename))
            fld.Caption = langTable[sourcename];
        }
      }
      catch (Exception NE)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
        _module.ViewModel.ShowMessageBox(NE.Message);
      }
      finally
      {
        // targetflds points at the data-field collection by now, so that is the collection
        // released here.
        if (srcflds != null)
          Marshal.ReleaseComObject(srcflds);
        if (targetflds != null)
          Marshal.ReleaseComObject(targetflds);
      }
    }

    private void GetPivotName(QExcel.PivotFields flds, Dictionary<string, string> langTable)
    {
      try
      {
        foreach (QExcel.PivotField fld in flds)
        {
          try
          {
            // Adds or replaces, so the last field seen with a given source name decides its
            // caption; a field that throws while reading its name is logged and skipped.
            if (!langTable.ContainsKey(fld.SourceName))
              langTable.Add(fld.SourceName, fld.Caption);
            else langTable[fld.SourceName] = fld.Caption;
          }
          catch {
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.WARN, "field sourcename skip");
          }
        }
      }
      catch (Exception NE)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }
      finally
      {
      }
    }

    public void RaiseOnUpdateUIState(int state)
    {
      // The integer is cast straight to enCommand, so callers pass the command's numeric value.
      _module.ViewModel.RaiseOnUpdateUIState(new CommandArgs((enCommand)state, "", ""));
    }

    public void PreviewCondition(string sheetName)
    {
      // With both add-in flags on, a modal condition form is shown, and the preview sheet name is
      // set only while it is open. Otherwise a PreviewCondition command is raised for the view to
      // handle.
      if (Property.UseAddin && Property.UseAddinDesigner)
      {
        frmConditionContainer frm = new frmConditionContainer(_module, Property.ConditionPoupURL);
        _module.ViewModel.ConditionPreviewSheetName = sheetName;
        frm.ShowDialog();
        _module.ViewModel.ConditionPreviewSheetName = "";
      }
      else
      {
        var args = new CommandArgs(enCommand.PreviewCondition, "", "");
        // Only the text before the first ';' is kept, so "Sales;2" becomes "Sales"; a name
        // starting with ';' has index 0 and stays whole.
        int idx = sheetName.IndexOf(';');
        if (0 < idx)
          sheetName = sheetName.Substring(0, idx);

        args.Name = sheetName;
        _module.ViewModel.RaiseOnUpdateUIState(args);
      }
    }

    public void PreviewConditionEx(QExcel.Range target)
    {
      Range targetObj = null;
      Worksheet shObj = null;
      string offSheet = "";
      try
      {
        shObj = target.Parent as Worksheet;

        // The worksheet must define a range named "_basepoint_"; without it the lookup throws and
        // the error is only logged.
        targetObj = shObj.Range["_basepoint_"] as QExcel.Range;
        // The sheet name is read from the base column, as many rows down as the target lies below
        // the base. With the base in row 3 and the target in row 7 the offset is 4; a target at or
        // above the base row yields no name and a prompt is shown.
        if (targetObj.Row < target.Row)
          offSheet = (string)targetObj.get_Offset(target.Row - targetObj.Row).Value;

        if (!string.IsNullOrEmpty(offSheet))
          PreviewCondition(offSheet);
        else
        {
          _module.ViewModel.ShowMessageBox(LanguageManager.msgSelectPreviewSheetName);
        }
      }
      catch (Exception NE)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }
    }

    public void SaveReportCache()
    {
      // Saves the report cache of whichever book is active when the call is made.
      _module.ViewModel.SaveReportCache(_module.ViewModel.Activebook);
    }

    public void LogWrite(string strModuleName, int debugType, string strMessage)
    {
      // The integer is cast directly to the trace level, so callers pass the level's numeric
      // value.
      MTXTrace.WriteLog(strModuleName, (MTXTrace.enDebugType)debugType, strMessage);
    }

    public long CRUD(Worksheet shobj, string flag, string separator = "|")
    {
      // Collects changed rows from one sheet into a data file, uploads it together with an
      // encrypted XML description and the CRUD flag, and waits for the server. Returns
      // LastErrorCode: 0 on success, otherwise -1.
      long ret = 0;
      System.Threading.AutoResetEvent evt = new System.Threading.AutoResetEvent(false);
      StatusInfoArgs statusArgs = new StatusInfoArgs(_module.ViewModel);

      try
      {
        this.ClearErrorInfo();

        statusArgs.IsShowProgress = true;
        CUDModel cuditem = new CUDModel();
        // The V2 reader is used when the view model finds the "MTX_BASEPOINT" named range;
        // otherwise the older reader builds the CUD model.
        QExcel.Range baseRange = _module.ViewModel.GetNameRange("MTX_BASEPOINT");
        if (baseRange != null)
        {
          SheetViewModel.GetCUDInfoV2(shobj, cuditem, _module.ViewModel, separator);
        }
        else {
          SheetViewModel.GetCUDInfo(shobj, cuditem, _module.ViewModel, separator);
        }
        cuditem.TableInfo.CRUDFlag = flag;

        // The XML is built after the flag is set, so the flag is included in it.
        string contents = cuditem.MakeServiceXML();

        DataSourceBase conn = this.Property.GetConnection("");
        FileStream stm = null;
        IAsyncResult ar = null;
        // Opens the data file and starts the upload; the parameters and upload URL must already be
        // set on the connection before this runs.
        System.Action doUploadFile = new System.Action(() =>
        {
          if (stm != null)
            stm.Close();
          stm = new FileStream(cuditem.DataFileName, FileMode.Open);
          ar = conn.UploadFile("", cuditem.DataFileName, stm, this);
        });

        int retryCnt = 0;
        // Stores the server's response on success or the error otherwise, then deletes the local
        // data file and releases the waiting caller.
        conn.ExecuteCompleted += (object s, RequestArgs e) =>
        {
          try
          {
            if (e.Status.Code != 0)
            {
              this.LastErrorMessage = e.Status.ErrorMessage;
              this.LastErrorCode = -1;
            }
            else
            {
              this.ResponseData = conn.ResponseData;
            }
          }
          catch (Exception NE)
          {
            this.LastErrorMessage = NE.Message;
            this.LastErrorCode = -1;

            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
          }
          finally
          {
            // The data file is removed on both success and failure, so it exists only for the
            // length of one request.
            File.Delete(cuditem.DataFileName);
            evt.Set();
          }
        };

        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.WARN, string.Format("CRUD XML [\n{0}\n]", contents));
        // The XML is logged in plain form at WARN level before being encrypted for the "contents"
        // parameter.
        conn.AddParam("contents", MTXEncoder.Encrypt(enEncodeType.SaltHashSHA256, contents));
        conn.AddParam("crudflag", flag);
        conn.AddParam("isDebugMode", "true");

        // Separator parameters are sent only when MAFVersion is above 4; for example version 5
        // sends them and version 4 does not.
        if (4 < this.Property.MAFVersion)
        {
          conn.AddParam("separator", "U");
          conn.AddParam("separatorChr", separator);
        }

        conn.UploadURL = this.Property.UploadURL;
        // Module code and the CRUD log-type number are appended as query arguments to the
        // configured upload URL.
        conn.UploadURL += string.Format("?module={0}&logtype={1}", this.Property.GetModuleCode(), Convert.ToString((int)MTXTrace.enDebugType.CRUD));
        doUploadFile();

        statusArgs.Message = LanguageManager.lblWait;
        statusArgs.Detail = "uploading data...";
        _module.ViewModel.UpdateProgress(statusArgs);

        // Progress is updated before blocking, so the wait message shows while the upload runs.
        evt.WaitOne();
        ret = this.LastErrorCode;
      }
      catch (Exception NE)
      {
        this.LastErrorCode = -1;
        this.LastErrorMessage = NE.Message;
        ret = this.LastErrorCode;

        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }
      finally
      {
        statusArgs.IsShowProgress = false;
        // Reads the active book to raise the refresh-complete event whatever happened, so an
        // active book is required when this step runs.
        _module.ViewModel.RaiseOnRefreshDataComplete(_module.ViewModel.Activebook.GetFileArgs());
      }
      return ret;
    }

    public long MultiCRUD(Workbook wbobj, string sheetList, string separator = "|")
    {
      long ret = 0;
      System.Threading.AutoResetEvent evt = new System.Threading.AutoResetEvent(false);
      StatusInfoArgs statusArgs = new StatusInfoArgs(_module.ViewModel);


      try
      {
        this.ClearErrorInfo();
        statusArgs.IsShowProgress = true;
        // Sheet names are separated by ';', so "Head;Lines" builds two CUD models, one data file
        // per sheet, sent together in a single upload.
        string[] sheetNames = sheetList.Split(';');

        var cuds = new List<CUDModel>();
        foreach (string sheetName in sheetNames)
        {
          Worksheet shobj = (Worksheet)wbobj.Worksheets[sheetName];

          statusArgs.Message = LanguageManager.lblWait;
          statusArgs.Detail = string.Format("data file ({0}) create...", shobj.Name);
          _module.ViewModel.UpdateProgress(statusArgs);

          CUDModel cuditem = new CUDModel();
          // The named-range check is repeated for each sheet and decides which reader fills that
          // sheet's model.
          QExcel.Range baseRange = _module.ViewModel.GetNameRange("MTX_BASEPOINT");
          if (baseRange != null)
          {
            SheetViewModel.GetCUDInfoV2(shobj, cuditem, _module.ViewModel, separator);
          }
          else {
            SheetViewModel.GetCUDInfo(shobj, cuditem, _module.ViewModel, separator);
          }
          cuds.Add(cuditem);
        }

        // Each sheet's model contributes its data file; the zip, upload and wait all happen in
        // MultiCRUDItems.
        ret = MultiCRUDItems(wbobj, cuds);
      }
      catch (Exception NE)
      {
        this.LastErrorCode = -1;
        this.LastErrorMessage = NE.Message;
        ret = this.LastErrorCode;

        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }
      finally
      {
        statusArgs.IsShowProgress = false;
        _module.ViewModel.RaiseOnRefreshDataComplete(_module.ViewModel.Activebook.GetFileArgs());
      }

      return ret;
    }



    private long MultiCRUDItems(Workbook wbobj, List<CUDModel> items)
    {
      // Zips the existing data files of all items, uploads the zip with one XML description of
      // every item, and returns LastErrorCode (0 or -1). Both MultiCRUD and ExecutePlan rely on
      // it.
      System.Threading.AutoResetEvent evt = new System.Threading.AutoResetEvent(false);
      StatusInfoArgs statusArgs;

      try
      {
        this.ClearErrorInfo();

        statusArgs = new StatusInfoArgs(_module.ViewModel);
        statusArgs.IsShowProgress = true;

        List<string> filenames = new List<string>();
        foreach (var item in items)
        {
          // Items without a data file on disk, such as service items that only carry SQL, still
          // appear in the XML but add nothing to the zip.
          if (File.Exists(item.DataFileName))
            filenames.Add(item.DataFileName);
        }

        statusArgs.Message = LanguageManager.lblWait;
        statusArgs.Detail = "zip files...";
        _module.ViewModel.UpdateProgress(statusArgs);

        // A unique key names the temporary zip so that concurrent or repeated calls don't collide;
        // the handler deletes it after the request.
        var zipFilename = this._module.ViewModel.Property.GetTempFilename(MTXEncoder.GetUniqueKey(), ".zip");

        MTXEncoder.ZipFiles(filenames, zipFilename);

        string contents = CUDModel.MakeServiceXML(items);
        DataSourceBase conn = this.Property.GetConnection("");
        FileStream stm = null;
        IAsyncResult ar = null;
        System.Action doUploadFile = new System.Action(() =>
        {
          if (stm != null)
            stm.Close();
          stm = new FileStream(zipFilename, FileMode.Open);
          ar = conn.UploadFile("", zipFilename, stm, this);
        });

        int retryCnt = 0;
        conn.ExecuteCompleted += (object s, RequestArgs e) =>
        {
          try
          {
            if (e.Status.Code != 0)
            {
              this.LastErrorMessage = e.Status.ErrorMessage;
              this.LastErrorCode = -1;
            }
            else
            {
              this.ResponseData = conn.ResponseData;
            }
          }
          catch (Exception NE)
          {
            this.LastErrorMessage = NE.Message;
            this.LastErrorCode = -1;

            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
          }
          finally
          {
            File.Delete(zipFilename);
            evt.Set();
          }
        };

        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.WARN, string.Format("CRUD XML [\n{0}\n]", contents));
        conn.AddParam("contents", MTXEncoder.Encrypt(enEncodeType.SaltHashSHA256, contents));
        // Flag "M" and the transaction parameter mark the upload as one request covering several
        // items.
        conn.AddParam("crudflag", "M");
        conn.AddParam("isDebugMode", "true");
        conn.AddParam("transaction", "true");
        conn.UploadURL = this.Property.UploadURL;
        conn.UploadURL += string.Format("?module={0}&logtype={1}", this.Property.GetModuleCode(), Convert.ToString((int)MTXTrace.enDebugType.CRUD));
        doUploadFile();

        statusArgs.Message = LanguageManager.lblWait;
        statusArgs.Detail = "uploading data...";
        _module.ViewModel.UpdateProgress(statusArgs);

        evt.WaitOne();
      }
      catch (Exception NE)
      {
        this.LastErrorCode = -1;
        this.LastErrorMessage = NE.Message;

        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }

      // Returns the shared code, which ClearErrorInfo reset to 0 at the start, so the value
      // reflects only this upload.
      return LastErrorCode;
    }

    /// <summary>
    /// 데이터셋을 표시
    /// </summary>
    /// <param name="target"></param>
    /// <param name="dsName"></param>
    /// <param name="Width"></param>
    /// <param name="Height"></param>
    /// <returns></returns>
    public DataItem ShowDataForm(QExcel.Range target, string dsName, int Width = 310, int Height = 420)
    {
      // Opens a modal grid for a dataset, or for a workbook named range with the same name, and
      // returns the row the user picked, or null.
      DataItem item = null;
      Worksheet shobj = null;
      var usedProgress = Property.IsRunning;
      try
      {
        Property.IsRunning = true;
        shobj = (Worksheet)target.Parent;
        BookModel bookInfo = _module.Model.GetBook(shobj.Parent as Workbook, true);

        if (bookInfo != null)
        {
          DatasetModel dsInfo = bookInfo.GetDataset(dsName);

          DataGridWindow grid = null;
          // When the book has no dataset by that name, a named range with that name is shown
          // instead; if neither exists the error is shown in a message box.
          if (dsInfo == null)
          {
            var namedRange = BookViewModel.GetNameRange(shobj.Parent as Workbook, dsName);
            if (namedRange != null)
            {
              grid = new DataGridWindow(_module, bookInfo, namedRange, Width, Height);
            }
            else throw new Exception(string.Format("({0}) {1}", dsName, LanguageManager.msgNoDataset));
          }

          if (grid == null)
            grid = new DataGridWindow(_module, bookInfo, dsInfo, Width, Height);

          grid.ShowDialog();
          item = grid.Result;
        }
      }
      catch (Exception NE)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
        _module.ViewModel.ShowMessageBox(NE.Message);
      }
      finally
      {
        // Releases the worksheet obtained from target.Parent and restores the running flag that
        // was forced on during the dialog.
        if (shobj != null)
          Marshal.ReleaseComObject(shobj);

        Property.IsRunning = usedProgress;
      }

      return item;
    }

    public DateItem ShowDateForm(QExcel.Range target, object initDate, string displayFormat)
    {
      DateItem item = null;
      Worksheet shobj = null;
      var usedProgress = Property.IsRunning;
      try
      {
        Property.IsRunning = true;
        shobj = (Worksheet)target.Parent;
        BookModel bookInfo = _module.Model.GetBook(shobj.Parent as Workbook, true);

        if (bookInfo != null)
        {

          // Closing the application is disallowed while the date picker is open and allowed again
          // after it closes.
          var args = new CommandArgs();
          args.Command = enCommand.AllowCloseApp;
          args.Value = false;
          _module.ViewModel.RaiseOnUpdateUIState(args);

          DatePickerWindow pickerWnd = new DatePickerWindow(_module, target, initDate, displayFormat);
          // The picker is owned by Excel's window so that it stays in front of the workbook while
          // it is modal.
          XLPositionHelper.SetOwnerWindow(pickerWnd, _module.ExcelApp.Hwnd);
          pickerWnd.ShowDialog();

          args.Value = true;
          _module.ViewModel.RaiseOnUpdateUIState(args);

          item = pickerWnd.Result;
        }
      }
      catch (Exception NE)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
        _module.ViewModel.ShowMessageBox(NE.Message);
      }
      finally
      {
        if (shobj != null)
          Marshal.ReleaseComObject(shobj);

        Property.IsRunning = usedProgress;
      }
      return item;
    }

    public long ExecutePlan(Workbook wbobj, string planList = "")
    {
      StatusInfoArgs statusArgs = new StatusInfoArgs(_module.ViewModel);
      try
      {
        this.ClearErrorInfo();

        BookModel info = this._module.Model.GetBook(wbobj, true);
        // Requires at least one plan in the book; otherwise the method ends with code -1 and the
        // thrown message.
        if (!(info.ExecutePlanListModel.ExecuteList.Count > 0))
          throw new Exception("실행할 계획이 없습니다.");


        var doItems = new List<ExecutePlan>();
        // An empty list runs every plan in stored order; otherwise plans run in the order given,
        // and unknown names are skipped.
        if (string.IsNullOrEmpty(planList))
        {
          doItems = info.ExecutePlanListModel.ExecuteList;
        }
        else
        {
          string[] arrList = planList.Split(';');
          foreach (var pname in arrList)
          {
            // For "Save;Missing;Post" with no "Missing" plan, only Save and Post run; a name
            // listed twice runs twice.
            if (info.ExecutePlanListModel.ExecuteList.Count(x => x.Name == pname) > 0)
              doItems.Add(info.ExecutePlanListModel.ExecuteList.Where(x => x.Name == pname).FirstOrDefault());
          }
        }

        // The cuds list is renewed for each plan, so each plan's MultiCRUDItems call sends only
        // that plan's items.
        List<CUDModel> cuds = new List<CUDModel>();
        List<Execute> executeItems = new List<Execute>();
        foreach (var item in doItems)
        {
          cuds = new List<CUDModel>();
          executeItems = item.ExecuteList;
          foreach (var sItem in executeItems)
          {
            //CRUD는 여러번 수행할수 있도록 MultiCRUD로 넘겨서 수행함
            CUDModel cud = new CUDModel();
            // Items that are neither CRUD nor SERVICE are still sent, carrying only their
            // execution type.
            cud.CRUDType = sItem.ExecutionType;
            if (sItem.ExecutionType == enExecutionType.CRUD)
            {
              // The sheet name joins plan and item names with an underscore, e.g. plan "Save" and
              // item "Head" read sheet "Save_Head"; an add-in macro is run on that sheet before
              // its changes are read.
              Worksheet shobj = (Worksheet)wbobj.Worksheets[string.Format("{0}_{1}", item.Name, sItem.Name)];
              ((QExcel.Application)wbobj.Application).Run("imtx_css.xlam!set_cruddata", shobj, "DataFromOtherSheet");

              SheetViewModel.GetCUDInfo(shobj, cud, this._module.ViewModel);
            }
            else if (sItem.ExecutionType == enExecutionType.SERVICE)
            {
              // Service items send the user code, their connection code and their SQL after
              // binding against the workbook.
              cud.UserCode = this.Property.UserCode;
              cud.TableInfo.ConnectionCode = sItem.ConnectionCode;
              cud.SQLText = _module.ViewModel.BindSQLText(sItem.SQLText, wbobj, null);
            }
            cuds.Add(cud);
          }

          // Each plan is sent as its own upload, and the first nonzero result stops the remaining
          // plans.
          LastErrorCode = MultiCRUDItems(wbobj, cuds);

          //중간에 실패하면 계획 수행 중지
          if (LastErrorCode != 0)
          {
            break;
          }
        }
      }
      catch (Exception NE)
      {
        LastErrorCode = -1;
        LastErrorMessage = NE.Message;
      }
      finally
      {
        statusArgs.IsShowProgress = false;
        _module.ViewModel.RaiseOnRefreshDataComplete(_module.ViewModel.Activebook.GetFileArgs());
      }

      // When every listed name is unknown no upload runs, and the cleared code 0 is returned.
      return LastErrorCode;
    }

    public int MessageBox(string message, int option, string title = "")
    {
      // Returns 1 when the box can't be shown; the running flag is forced on only while the box is
      // open.
      int ret = 1;
      var usedProgress = Property.IsRunning;
      try
      {
        XLPositionHelper.SetFocus(_module.ViewModel.HWndExcel);
        Property.IsRunning = true;
        int hWnd = _module.ViewModel.GetProgressHandle();
        // The option is cast to WPF's MessageBoxButton and the answer cast back to an integer, so
        // callers work with those enums' numeric values.
        ret = (int)_module.ViewModel.ShowMessageBox(message, "", (MessageBoxButton)option, hWnd, title);
      }
      catch (Exception NE)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }
      finally
      {
        Property.IsRunning = usedProgress;
      }
      return ret;
    }

    public string Encrypt(string value)
    {
      // Returns the encoded text, or an empty string with code -1 when encoding throws.
      this.ClearErrorInfo();
      string result = "";
      try
      {
        result = MTXEncoder.Encrypt(enEncodeType.SaltHashSHA256, value);
      }
      catch (Exception NE)
      {
        this.LastErrorCode = -1;
        this.LastErrorMessage = NE.Message;
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }
      return result;
    }

    public string Decrypt(string value)
    {
      // Returns the decoded text, or an empty string with code -1 when decoding throws.
      this.ClearErrorInfo();
      string result = "";
      try
      {
        result = MTXEncoder.Decrypt(enEncodeType.SaltHashSHA256, value);
      }
      catch (Exception NE)
      {
        this.LastErrorCode = -1;
        this.LastErrorMessage = NE.Message;
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }
      return result;
    }

    public string GetUniqueKey(string prefix)
    {
      // Passes the prefix straight to MTXEncoder; ClearErrorInfo is not called, so earlier error
      // state remains.
      return MTXEncoder.GetUniqueKey(prefix);
    }

    public void ControlUpdateValue(string controlID, string value = null)
    {
      try
      {
        // Outside designer mode the change is sent as a ControlAction command carrying the book
        // code, the action name and its parameters. In designer mode the book's control viewer is
        // called directly. The other control methods below follow the same split.
        if (!this.Property.IsDesignerMode)
        {
          var args = new CommandArgs(enCommand.ControlAction, _module.ViewModel.Activebook.Code, "UdpateLinkedValue");
          args.Params = new object[] { controlID, value };
          args.IsControlEvent = true;
          // The XML text is produced after the parameters and flags are set, so the serialized
          // command carries them.
          args.XMLText = Global.SerializeXML(args);//direct, xmltext
          _module.ViewModel.RaiseOnUpdateUIState(args);
        }
        else
        {
          BookModel book = _module.ViewModel.Activebook;
          // With no control viewer in designer mode the call does nothing.
          if (book.ControlViewer != null)
          {
            book.ControlViewer.UdpateLinkedValue(controlID, value);
          }
        }
      }
      catch (Exception NE)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }
    }

    public void ActiveConditionSheet(string sheetName, string sheetCode, bool isShow)
    {
      try
      {
        BookModel book = _module.ViewModel.Activebook;
        if (!this.Property.IsDesignerMode)
        {
          var args = new CommandArgs(enCommand.ControlAction, book.Code, "SetActiveWorkSheet");
          args.IsResize = true;

          // Hiding is signalled by an empty sheet name in the command; the designer path still
          // receives the original name together with isShow.
          if (!isShow) sheetName = "";

          args.Params = new object[] { sheetCode, sheetName, isShow };
          args.XMLText = Global.SerializeXML(args);//direct, xmltext
          _module.ViewModel.RaiseOnUpdateUIState(args);
        }
        else
        {
          if (book.ControlViewer != null)
          {
            book.ControlViewer.SetActiveWorkSheet(sheetCode, sheetName, isShow);
            // In designer mode the condition view is redrawn after the sheet change.
            _module.ViewModel.ShowConditionView(book, false);
          }
        }
      }
      catch (Exception NE)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }
    }

    public void ControlFocus(string controlID)
    {
      try
      {
        BookModel book = _module.ViewModel.Activebook;
        if (!this.Property.IsDesignerMode)
        {
          // Asks the condition view to focus the control with the given id, through the same
          // command-or-viewer split.
          var args = new CommandArgs(enCommand.ControlAction, book.Code, "ControlFocus");
          args.Params = new object[] { controlID };
          args.IsControlEvent = true;
          args.XMLText = Global.SerializeXML(args);//direct, xmltext
          _module.ViewModel.RaiseOnUpdateUIState(args);
        }
        else
        {
          if (book.ControlViewer != null)
            book.ControlViewer.ControlFocus(controlID);
        }
      }
      catch (Exception NE)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }
    }

    public void ControlRefreshData(string controlID, bool IsSelectedAll = false)
    {
      try
      {
        BookModel book = _module.ViewModel.Activebook;
        if (!this.Property.IsDesignerMode)
        {
          // Refreshes the data of one control; IsSelectedAll is passed through unchanged on both
          // paths.
          var args = new CommandArgs(enCommand.ControlAction, book.Code, "RefreshData");
          args.Params = new object[] { controlID, IsSelectedAll };
          args.IsControlEvent = true;
          args.XMLText = Global.SerializeXML(args);//direct, xmltext
          _module.ViewModel.RaiseOnUpdateUIState(args);
        }
        else
        {
          if (book.ControlViewer != null)
            book.ControlViewer.RefreshData(controlID, IsSelectedAll);
        }
      }
      catch (Exception NE)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }
    }

    public void SetControlProperty(string controlID, string name, object value)
    {
      try
      {
        BookModel book = _module.ViewModel.Activebook;
        if (!this.Property.IsDesignerMode)
        {
          // Sets one named property of one control to the given value.
          var args = new CommandArgs(enCommand.ControlAction, book.Code, "SetControlProperty");
          args.Params = new object[] { controlID, name, value };
          args.IsControlEvent = true;
          args.XMLText = Global.SerializeXML(args);//direct, xmltext
          _module.ViewModel.RaiseOnUpdateUIState(args);
        }
        else
        {
          if (book.ControlViewer != null)
            book.ControlViewer.SetControlProperty(controlID, name, value);
        }
      }
      catch (Exception NE)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }
    }

    public void SetControlSheetProperty(string sheetName, string name, object value)
    {
      try
      {
        BookModel book = _module.ViewModel.Activebook;

        if (!this.Property.IsDesignerMode)
        {
          // Sets a property at sheet level; like ActiveConditionSheet it asks for a resize, and
          // the designer path redraws the condition view.
          var args = new CommandArgs(enCommand.ControlAction, book.Code, "SetControlSheetProperty");
          args.IsResize = true;
          args.Params = new object[] { sheetName, name, value };
          args.XMLText = Global.SerializeXML(args);//direct, xmltext
          _module.ViewModel.RaiseOnUpdateUIState(args);
        }
        else
        {
          if (book.ControlViewer != null)
          {
            book.ControlViewer.SetControlSheetProperty(sheetName, name, value);
            _module.ViewModel.ShowConditionView(book, false);
          }
        }
      }
      catch (Exception NE)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }
    }

    /// <summary>
    /// 콘트롤의 속성을 가져옴
    /// </summary>
    /// <param name="id"></param>
    /// <param name="Name"></param>
    /// <returns></returns>
    public object GetControlProperty(string id, string Name)
    {
      try
      {
        BookModel book = _module.ViewModel.Activebook;
        if (!this.Property.IsDesignerMode)
        {
          var args = new CommandArgs(enCommand.ControlAction, book.Code, "GetControlProperty");
          args.Params = new object[] { id, Name };
          args.XMLText = Global.SerializeXML(args);//direct, xmltext
          args.IsControlEvent = true;
          _module.ViewModel.RaiseOnUpdateUIState(args);
          // The handler is expected to fill args.Value while RaiseOnUpdateUIState runs, since it
          // is read as soon as that call returns.
          return args.Value;
        }
        else
        {
          if (book.ControlViewer != null)
            return book.ControlViewer.GetControlProperty(id, Name);
        }

        // Null is also returned when no control viewer exists or an error is logged.
        return null;
      }
      catch (Exception NE)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
        return null;
      }
    }

    public object ExecuteAction(string actionName, object param1 = null, object param2 = null, object param3 = null, object param4 = null, object param5 = null, object param6 = null, object param7 = null, object param8 = null, object param9 = null, object param10 = null, object param11 = null)
    {
      object result = null;

      try
      {
        // With workflow enabled, "hyperlink" in any case runs a report-open activity and waits for
        // it; the result is true when no error message came back, false otherwise. Every other
        // action goes through the switch below.
        if (Property.UseWorkFlow && actionName.ToLower().Equals("hyperlink"))
        {
          System.Threading.AutoResetEvent evt = new System.Threading.AutoResetEvent(false);
          try
          {
            ActionExecuter executer = new ActionExecuter(_module.ViewModel, _module.ViewModel.Activebook, null);
            List<System.Activities.ActivityBuilder> activities = new List<System.Activities.ActivityBuilder>();
            System.Activities.ActivityBuilder builder = new System.Activities.ActivityBuilder();
            // Parameters are converted with Convert, so an omitted (null) parameter becomes 0,
            // false or an empty string.
            builder.Implementation = new ReportOpen()
            {
              Code = Convert.ToString(param1),
              SheetName = Convert.ToString(param2),
              OpenType = enOpenType.New,
              Left = Convert.ToInt32(param3),
              Top = Convert.ToInt32(param4),
              Width = Convert.ToInt32(param5),
              Height = Convert.ToInt32(param6),
              OpenMethod = (enOpenMethod)Convert.ToInt32(param7),
              ReportArgsString = Convert.ToString(param8),
              IsRefresh = Convert.ToBoolean(param9),
              IsReturn = Convert.ToBoolean(param10),
              NDVariable = Convert.ToString(param11)
            };
            activities.Add(builder);
            // Completion sets the result and signals the wait; the extra Set in finally only runs
            // after the wait has already returned.
            executer.OnExecuteComplete += (object s, MatrixFileArgs args) =>
            {
              if (!string.IsNullOrEmpty(args.ErrorMessage))
                result = false;
              else result = true;
              evt.Set();
            };

            executer.Execute(activities);
            evt.WaitOne();
          }
          catch (Exception e)
          {
            throw e;
          }
          finally
          {
            evt.Set();
          }
        }
        else
        {
          ActionItem actItem = null;
          object[] actParams = null;
          // Action names are matched in lower case, so "CopyPaste" and "copypaste" select the same
          // action.
          switch (actionName.ToLower())
          {
            case "hyperlink":
              actItem = new HyperLinkAction()
              {
                ReportCode = Convert.ToString(param1),
                SheetName = Convert.ToString(param2)
              };
              try
              {
                string param = Convert.ToString(param3);
                if (!string.IsNullOrEmpty(param))
                {
                  // Link parameters come as "name=value" pairs separated by ';', e.g.
                  // "year=2020;dept=A" adds two. A piece without '=' throws, the empty catch ends
                  // parsing, and the pairs before it are kept.
                  var prms = param.Split(';');
                  foreach (var prm in prms)
                  {
                    var nvprm = prm.Split('=');
                    (actItem as HyperLinkAction).AddLinkParam(nvprm[0], nvprm[1]);
                  }
                }
              }
              catch { }
              break;
            case "clear":
              actItem = new ClearAction()
              {
                Range = Convert.ToString(param1)
              };
              break;
            case "copypaste":
              actItem = new CopyPasteAction()
              {
                From = Convert.ToString(param1),
                To = Convert.ToString(param2),
                CopyValue = Convert.ToBoolean(param3),
                CopyFormat = Convert.ToBoolean(param4)
              };
              break;
            case "savedata":
              actItem = new ExecutePlanAction()
              {
                PlanName = Convert.ToString(param1)
              };
              break;
            case "addrefreshsheet":
              actItem = new AddRefreshSheet()
              {
                beforeMacroName = Convert.ToString(param1),
                afterMacroName = Convert.ToString(param2),
                sheetName = Convert.ToString(param3),
                dataset = Convert.ToString(param4)
              };
              break;
            default:
              break;
          }
          // An unrecognized action name leaves actItem null, so this line throws, the outer catch
          // logs it and the method returns null.
          actItem.SyncRangeObjectFromAddress(_module.ExcelApp);
          result = actItem.Execute(_module.ViewModel, _module.ViewModel.Activebook, actParams);
        }

      }
      catch (Exception NE)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }

      return result;
    }

    public void ProgressShow(string title, string detail, bool enabledCancel)
    {
      try
      {
        // The three progress methods forward to the view model and only log failures, so a script
        // continues even if the progress window fails.
        _module.ViewModel.ShowProgress(true, title, detail, enabledCancel);
      }
      catch (Exception NE)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }
    }

    public void ProgressHide()
    {
      try
      {
        _module.ViewModel.HideProgress();
      }
      catch (Exception NE)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }
    }

    public void UpdateProgress(string title, string detail, bool enableCancel)
    {
      try
      {
        _module.ViewModel.UpdateProgress(title, detail, enableCancel);
      }
      catch (Exception NE)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }
    }

    public object CreateMATRIXExcel(bool isDesignerMode)
    {
      object xlObject = null;
      try
      {
        // Works on a copy of the current settings so the new instance's flags do not change this
        // module's own property object.
        MatrixProperty pro = new MatrixProperty();
        MatrixProperty.CopyValue(_module.Property, pro);
        pro.IsDesignerMode = isDesignerMode;

        if (isDesignerMode)
        {
          pro.EnableWorkbook = true;
          // Designer mode adds the Settings bit to the disabled features; other modes clear only
          // the RightMenu bit from the enabled features, leaving the other bits as they were.
          pro.DisableFeature |= (int)enDisableFeature.Settings;
          pro.UseAddin = true;
          pro.UseDirectExcelKill = true;
        }
        if (!isDesignerMode)
          pro.EnableFeature &= ~(int)enEnableFeature.RightMenu;

        XLModuleHelper helper = new XLModuleHelper();
        helper.CreateXLModule(pro);
        // The handler is attached after CreateXLModule returns, so events raised inside that call
        // are not seen. Of the events listed, only OnOpenDocumentComplete and
        // OnRefreshDataComplete are forwarded to registered script callbacks.
        helper.OnEvent += (object s, XLModuleEventArgs e) =>
        {
          switch (e.EventName)
          {
            case "OnCreateComplete":
              break;
            case "OnLoadFileComplete":
              break;
            case "OnCreateConditionBefore":
              break;
            case "OnOpenDocumentComplete":
              _module.ViewModel.RaiseCallbackFunction(e.EventName, e.EventArgs);
              break;
            case "OnBeforeRefreshData":
              break;
            case "OnRefreshDataComplete":
              _module.ViewModel.RaiseCallbackFunction(e.EventName, e.EventArgs);
              break;
            case "OnMessage":
              break;
            case "OnStatusChange":
              break;
            case "OnUpdateUIState":
              break;
            case "OnCreateConditionComplete":
              break;
            case "OnWorkbookBeforeClose":
              break;
            case "OnWorkbookActivate":
              break;
            case "OnSheetActivate":
              break;
          }
        };

        // Designer mode starts a new document from this module's template URL, not from the copied
        // property.
        if (isDesignerMode)
          helper.InvokeMethod("New", new object[] { Property.TemplateURL }, false);

        // Returns the new instance's Excel application, or null when creation throws.
        xlObject = helper.ExcelApp;
      }
      catch (Exception NE)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }

      return xlObject;
    }

    public void Edit(bool bIsEdit, string code = "", string name = "", string description = "", string foldercode = "")
    {
      // Forwards edit mode and report identity to the view model unchanged.
      _module.ViewModel.EditReport(bIsEdit, code, name, description, foldercode);
    }

    public void ExportFileEx(int nFileFormat, string fileName, string dsName, bool bIsRaiseOnExportComplete=true)
    {
      // The integer is cast to ExportFileFormat, so callers pass the format's numeric value.
      _module.ViewModel.ExportFileEx((ExportFileFormat)nFileFormat, fileName, dsName, bIsRaiseOnExportComplete);
    }

    public void PrintPreview()
    {
      _module.ViewModel.PrintPreview();
    }

    /// <summary>
    /// 동적으로 글로벌 Param 추가
    /// </summary>
    /// <param name="name"></param>
    /// <param name="value"></param>
    public void AddGlobalParams(string name, string value)
    {
      // Adds a global parameter at run time through the host module.
      _module.AddGlobalParams(name, value);
    }

    /// <summary>
    /// NameDefined 모델에서 사용하는 Variable을 쿼리시 문자열로 반환하는 기능
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public string GetVariable(string name)
    {
      // Returns the variable as the text used in queries, from the host module.
      return _module.GetVariable(name);
    }

    public void SetVariable(string name, string value)
    {
      _module.SetVariable(name, value);
    }

    public void SetSkinControlProperty(string controlID, string name, object value)
    {
      try
      {
        BookModel book = _module.ViewModel.Activebook;
        string bkcd = "";
        // Only acts outside designer mode; with no active book the command carries an empty book
        // code.
        if (!this.Property.IsDesignerMode)
        {
          if (book != null) bkcd = book.Code;
          var args = new CommandArgs(enCommand.SkinAction, bkcd, "SetSkinControlProperty");
          args.Params = new object[] { controlID, name, value };
          args.XMLText = Global.SerializeXML(args);//direct, xmltext
          _module.ViewModel.RaiseOnUpdateUIState(args);
        }
      }
      catch (Exception NE)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, NE.ToString());
      }
    }
    #region fdt param
    public bool CaptureData(string rangeAddr, string filePath, string serverFolder)
    {
      // Copies the capture result's code and message into the shared error state, and returns true
      // only when that code is 0.
      ResultArgs ra = this._module.ViewModel.CaptureData(rangeAddr, filePath, serverFolder);
      this.LastErrorCode = ra.ErrorCode;
      this.LastErrorMessage = ra.ErrorMessage;

      if (ra.ErrorCode != 0)
      {
        return false;
      }
      return true;
    }

    public bool MovePortal(int left, int top, int width, int height)
    {
      try
      {
        // Asks the message listeners for the portal window handle, returned in args.Value during
        // RaiseOnMessage.
        CommandArgs args = new CommandArgs();
        args.Command = enCommand.ControlAction;
        args.Name = "PotalHandle";
        args.XMLText = Global.SerializeXML(args);//direct, xmltext
        this._module.ViewModel.RaiseOnMessage(args);
        // Only a boxed int counts as a handle; any other value or null makes the method return
        // false without moving anything.
        if (args.Value != null && args.Value is int)
        {
          IntPtr hWnd = (IntPtr)(int)args.Value;
          // The window is shown without being activated before it is moved, and the method returns
          // the result of MoveWindow.
          IXRIRIA.ZENRELIO.Core.Util.WinAPI.ShowWindow(hWnd, IXRIRIA.ZENRELIO.Core.Util.WinAPI.WindowShowStyle.ShowNormalNoActivate);
          return WinAPI.MoveWindow(hWnd, left, top, width, height, true);
        }
        return false;
      }
      catch (Exception ex)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
        return false;
      }
    }

    private RectItem GetPosition(int hWnd)
    {
      try
      {
        // Reads the screen rectangle of a window handle into a RectItem, or returns null when the
        // call throws.
        WinAPI.Win32Rect win32Rect;
        win32Rect = new WinAPI.Win32Rect();
        WinAPI.GetWindowRect((IntPtr)hWnd, ref win32Rect);
        return new RectItem(win32Rect);
      }
      catch (Exception ex)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
        return null;
      }
    }

    public RectItem GetPosition(string target)
    {
      try
      {
        RectItem rItem = null;
        // The target is matched in lower case: "app" measures the portal window found through the
        // message handle request, "excel" the Excel window, and any other value returns null.
        switch (target.ToLower())
        {
          case "app":
            CommandArgs args = new CommandArgs();
            args.Command = enCommand.ControlAction;
            args.Name = "PotalHandle";
            args.XMLText = Global.SerializeXML(args);//direct, xmltext
            this._module.ViewModel.RaiseOnMessage(args);
            if (args.Value != null && args.Value is int)
            {
              int hWnd = (int)args.Value;
              rItem = GetPosition(hWnd);
            }
            break;
          case "excel":
            rItem = GetPosition(this._module.ViewModel.ExcelApp.Hwnd);
            break;
        }

        return rItem;
      }
      catch (Exception ex)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
        return null;
      }
    }

    public void SetForeground(int hwnd)
    {
      // Brings the given window handle to the foreground through WinAPI.
      WinAPI.ForceWindowIntoForeground(hwnd, false);
    }

    public int GetDatasetRowCount(string datasetName)
    {
      int retVal = -1;
      try
      {
        // Returns -1 unless the active book has the named dataset with an output range address.
        if (!string.IsNullOrEmpty(datasetName) && ActiveBook != null && ActiveBook.DataSets != null && ActiveBook.GetDataset(datasetName) != null)
        {
          DatasetRef dref = ActiveBook.GetDataset(datasetName).DSRef;
          if (dref != null && !string.IsNullOrEmpty(dref.OutputRangeAddress))
          {
            Range rg = _module.ExcelApp.Range[dref.OutputRangeAddress];
            // The header row is excluded from the count, so an 11-row output range with a header
            // gives 10, and without a header gives 11.
            if (!dref.OutputProperty.DisplayHeader)
              retVal = rg.Rows.Count;
            else retVal = rg.Rows.Count - 1;
          }
        }
      }
      catch (Exception ex)
      {
        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, ex.ToString());
      }
      return retVal;
    }

    public ServerScriptHelper GetServerScript()
    {
      // Each call returns a new helper built on the current property object.
      return new ServerScriptHelper(Property);
    }

    /// <summary>
    /// Each call returns a new, separate string builder helper.
    /// </summary>
    public StringBuilderHelper GetStringBuilder()
    {
      return new StringBuilderHelper();
    }

    public void SendKeys(string keys)
    {
      // Forwards keystrokes through Windows Forms SendKeys.Send to whichever window has focus.
      System.Windows.Forms.SendKeys.Send(keys);
    }

    public void SetFocus(int hwnd)
    {
      // Gives keyboard focus to the given window handle.
      XLPositionHelper.SetFocus(hwnd);
    }

    public object ExecuteModule(ModuleModel moduleInfo)
    {
      object result = null;
      this.ClearErrorInfo();
      string moduleScript = "";
      List<object> prmList = new List<object>();
      try
      {
        // The common script is loaded once and kept in static fields on ModuleServiceClient, so
        // later modules reuse it without another server call.
        if (!ModuleServiceClient.CommonScriptLoaded)
        {
          ModuleServiceClient.CommonScript = LoadModuleScript("MOD_MXCOMMON"); //무조건 로드
          ModuleServiceClient.CommonScriptLoaded = true;
        }
        moduleScript = LoadModuleScript(moduleInfo.MODULE_CODE);

        // Parameter values are passed in the order the module lists them; their names are not
        // sent.
        foreach (var prm in moduleInfo.MODULE_PARAMS)
        {
          prmList.Add(prm.Value);
        }

        // Nothing assigns result, so this method returns null; loading failures show up as code
        // -1, while script errors are only logged by the client's handler.
        ExecuteScript((int)(IntPtr)_module.HWndExcel, moduleScript, prmList.ToArray());
      }
      catch (Exception NE)
      {
        this.LastErrorCode = -1;
        this.LastErrorMessage = NE.Message;
        MTXTrace.WriteLog("i-MATRIX.DesignerModule", NE);
      }

      return result;
    }

    public object ExecuteScript(int hWndXL, string scriptText, object[] arguments)
    {
      object result = null;

      // The client is created and its error handler attached on first use only, and then kept for
      // later calls.
      if (_msvc == null)
      {
        this._msvc = new ModuleServiceClient("ws://127.0.0.1:7805/module");
        this._msvc.OnMessage += (object s, Service.Core.Model.ServiceArgs e) =>
        {
          if (e.ErrorCode != 0)
          {
            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, e.ErrorMessage);
          }
        };
      }

      // The common script, when loaded, is placed before the module script, separated by a
      // newline.
      if (!string.IsNullOrEmpty(ModuleServiceClient.CommonScript))
        scriptText = string.Format("{0}\n{1}", ModuleServiceClient.CommonScript, scriptText);

      this._msvc.ExecuteScript(hWndXL, scriptText, arguments);

      return result;
    }

    private string LoadModuleScript(string moduleCode)
    {
      string retVal = "";
      Exception error = null;
      // Fetches one module's script text from the repository through a service call and waits for
      // it; any failure is captured and rethrown to the caller.
      DataSourceBase ds = this.Property.GetConnection("");
      System.Threading.AutoResetEvent evt = new System.Threading.AutoResetEvent(false);
      ds.ExecuteCompleted += (object s, RequestArgs e) =>
      {
        try
        {
          if (e.Status.Code != 0)
          {
            throw new Exception(e.Status.ErrorMessage);
          }
          // Reads SCRIPT_TEXT from the first returned row, defaulting to an empty string; an empty
          // result has no row 0, which throws and is reported as the error.
          retVal = DataSourceBase.GetFieldValue(e.DataTable.Rows[0], "SCRIPT_TEXT", "");
        }
        catch (Exception NE)
        {
          error = NE;
        }
        finally
        {
          evt.Set();
        }
      };
      ds.ExecuteService("R700", null, ds.RepositoryDBType, moduleCode, "", "", "", "", "", "", "", "");
      evt.WaitOne();
      // The error is rethrown only after the wait, so it surfaces on the calling thread rather
      // than inside the completion handler.
      if (error != null)
        throw error;

      return retVal;
    }
    #endregion
  }
}
