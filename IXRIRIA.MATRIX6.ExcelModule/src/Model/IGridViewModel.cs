/*
 * Drives an Excel editing session for a grid report and converts book XML into a report
 * description. At startup, an existing report's workbook is downloaded from the server into a
 * local folder and opened. If that download fails, `_isNewReprot` is set, and a later `New` call
 * loads a blank template instead. Saving reads the active workbook on the calling thread and then
 * runs `IGridSaveAs` on a background thread. That method turns a macro result, a workbook copy and
 * the dataset definitions into three local files named after `Property.InitReportCode` and uploads
 * them to one server folder. `MTXSQLModel` reads report info, data sources and meta codes from
 * book XML and writes them back out as a `Document` XML string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Microsoft.Office.Interop.Excel;
using System.Xml;
using System.Windows;
using System.Runtime.InteropServices;
using System.Threading;
using System.Diagnostics;

using Newtonsoft.Json;

using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;


using IXRIRIA.MATRIX6.ExcelModule.Common;

using iCANVAS.Dialog;


namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public class IGridViewModel : ExcelViewModel
    {
        /// <summary>
        /// Marker that `IGridSaveAs` looks for at the start of the macro's return text. When it is
        /// present, the rest of the text is shown as a message, and no files are written or
        /// uploaded.
        /// </summary>
        private const string _macroResult = "@NG@";

        /// <summary>
        /// Set to true only by `InitExcel` when the download fails, and never reset in this class.
        /// `New` reads it, so a blank template can still load while `Property.isNewIGridReport` is
        /// false.
        /// </summary>
        private bool _isNewReprot = false;

        /// <summary>
        /// Turns on `Property.UseDirectExcelKill` and shows the grid menu. Any exception is logged
        /// and swallowed, so construction always completes.
        /// </summary>
        public IGridViewModel(AddinModule module) : base(module)
        {
            try
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug, "IGridViewModel() Start ");
                Property.UseDirectExcelKill = true;
                Module.ShowIGridMenu();
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug, "IGridViewModel() End ");

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, "IGridViewModel() : " + ex.ToString());

            }

        }

        /// <summary>
        /// `templateURL` and `useTemplateURL` are not read. When either flag is set, the fixed
        /// blank-document download address is passed to the base with `useTemplateURL` set to true.
        /// When neither is set, the method does nothing and no workbook is created.
        /// </summary>
        public override void New(string templateURL, Action<BookModel> afterAction = null, bool useTemplateURL = false)
        {
            if (Property.isNewIGridReport || this._isNewReprot)
            {
                string d = Property.BaseURL + "/servlet/Download.maf?resourceno=REPORT_TEMPLATE/REPMATRIX_IGRID_BLANK_DOCUMENT.mtzb&flag=9";



                base.New(d, afterAction, true);

            }
        }

        /// <summary>
        /// Runs only for an existing report, when `isNewIGridReport` is false. For example,
        /// `InitReportCode` "R01" and `iGridCode` "G7" give the local file
        /// `WorkPath\iGridDownload\R01.xlsx` and the resource `iGRID_DESIGN/G7/R01.xlsx` under
        /// `DownloadURL`.
        /// </summary>
        public override void InitExcel()
        {
            try
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug, "IGridViewModel.InitExcel Start ");
                if (!Property.isNewIGridReport)
                {
                    string initreportCode = Property.InitReportCode;
                    string igridCode = Property.iGridCode;
                    string folder = Property.WorkPath + "\\iGridDownload";
                    // Creating the folder first gives `DownloadFile` a directory to write into.
                    if (!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }
                    string filePath = System.IO.Path.Combine(folder, initreportCode + ".xlsx");
                    // The two codes are joined into the format text itself, so `string.Format`
                    // only substitutes `{0}` with `DownloadURL`.
                    string url = string.Format("{0}?resourceno=iGRID_DESIGN/" + igridCode + "/" + initreportCode + ".xlsx&flag=9", Property.DownloadURL);

                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug, "IGridViewModel.InitExcel.download Start path : " + filePath + ", url : " + url);
                    bool result = Module.XAPI.DownloadFile(url, filePath);
                    // A failed download marks the report as new instead of raising an error.
                    // Opening is then skipped, and `New` will load the blank template.
                    if (!result)
                    {
                        _isNewReprot = true;
                    }
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug, "IGridViewModel.InitExcel.open Start path : " + filePath + ", url : " + url);

                    // The workbook is opened from the local copy, not from the URL.
                    if (this._isNewReprot == false)
                        this.Open(filePath, string.Empty, "", "", DateTime.Today, false, false);
                }
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug, "IGridViewModel.InitExcel End ");

            }
            catch (Exception ex)
            {
                // Errors are only logged, so a failure part-way leaves `_isNewReprot` as it stood
                // at that point.
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, "IGridViewModel.InitExcel : " + ex.ToString());
            }
        }

        /// <summary>
        /// Returns at once while `IsRunning` is true. Otherwise it gets the active workbook's
        /// `BookModel` here and hands the rest of the save to a background thread.
        /// </summary>
        public override void Save(bool bNew)
        {
            Workbook activeWs = null;
            BookModel model = null;
            try
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Info, string.Format("Save Start : isrunning:{0},IsNew:{1}", this.IsRunning.ToString(), this.IsNew.ToString()));


                if (IsRunning) return;

                activeWs = this.ExcelApp.ActiveWorkbook;

                if (activeWs != null)
                    model = this.Model.GetBook(activeWs, true);

                // The thread is started and not joined, so `Save` returns before the upload ends.
                // If no workbook was active, the model is null and the thread does nothing.
                Thread t = new Thread((ThreadStart)(() =>

                {
                    if (model != null)
                    {
                        this.IGridSaveAs(model.Code, model.Name, model.Description, model.FolderCode);
                        // `IsTemplateFile` is cleared only after `IGridSaveAs` returns. Because
                        // that method catches its own exceptions, the flag is cleared even when
                        // the save failed.
                        model.IsTemplateFile = false;
                    }


                }));
                t.Start();
            }
            catch (Exception ex)
            {
                ShowMessageBox(ex.Message, ex.Source, MessageBoxButton.OK, MessageBoxImage.None, "");

            }
            finally
            {

                // This releases only the COM reference fetched here, right after the thread
                // starts. `IGridSaveAs` gets its own reference from `ExcelApp`.
                if (activeWs != null) Marshal.ReleaseComObject(activeWs);
            }

        }


        /// <summary>
        /// Writes the serialized model into the workbook, asks the `WriteJsonFile` macro for report
        /// JSON, saves a workbook copy, builds a dataset file, and uploads all three. A success or
        /// failure message is shown, and `SaveAfterAction` fires once at the end.
        /// </summary>
        public void IGridSaveAs(string code, string name, string description, string folderCode)
        {

            MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Info, string.Format("SaveAs Start : isrunning:{0},IsNew:{1}", this.IsRunning.ToString(), this.IsNew.ToString()));
            Workbook wb = null;
            BookModel model = null;
            try
            {

                wb = this.ExcelApp.ActiveWorkbook;

                if (wb != null)
                    model = this.Model.GetBook(wb, true);

                // Stores the current model in the workbook properties before `SaveCopyAs`, so the
                // saved copy carries it.
                BookViewModel.SetBookProperty(wb, model.Serialize());
                string initreportCode, igridnCode = string.Empty;
                initreportCode = Property.InitReportCode;
                igridnCode = Property.iGridCode;

                // With `InitReportCode` "R01", the files are `WorkPath\R01.xlsx`, `R01.json` and
                // `R01.ds`. All three are uploaded under `iGRID_DESIGN/<iGridCode>` with these
                // same names.
                string excelPath = System.IO.Path.Combine(Property.WorkPath, initreportCode + ".xlsx");
                string jsonPath = System.IO.Path.Combine(Property.WorkPath, initreportCode + ".json");
                string datasetPath = System.IO.Path.Combine(Property.WorkPath, initreportCode + ".ds");

                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug, "Macro Start WriteJsonFile filepath : " + jsonPath);
                // The macro gets the target path and the language code. Its return is cast to a
                // string and is either marker text or JSON content.
                string macReturn = (string)MacroCall("WriteJsonFile", jsonPath, this.Property.LanguageCode);

                if (macReturn.StartsWith(_macroResult))
                {
                    // `Replace` removes every occurrence of the marker, not only the prefix.
                    // "@NG@Sheet missing" shows "Sheet missing", while a bare "@NG@" shows
                    // nothing.
                    string ReturnMessage = macReturn.Replace(_macroResult, "");

                    if (!string.IsNullOrEmpty(ReturnMessage))
                        ShowMessageBox(ReturnMessage, "", MessageBoxButton.OK, MessageBoxImage.None, "");
                }
                else
                {
                    // Non-empty macro text becomes the JSON file. When the text is empty,
                    // `jsonPath` is not touched here and is uploaded as whatever is on disk. A
                    // failed delete is ignored, because `WriteAllText` overwrites the file anyway.
                    if (!string.IsNullOrEmpty(macReturn))
                    {
                        try
                        {
                            if (File.Exists(jsonPath))
                            {
                                File.Delete(jsonPath);
                            }
                        }
                        catch (Exception){}

                        File.WriteAllText(jsonPath, macReturn);
                    }


                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug, "ExcelFileSave filepath : " + excelPath);
                    ((_Workbook)wb).SaveCopyAs(excelPath);


                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug, "SerializeObject DataSet filepath : " + datasetPath);

                    iGridDataSource iGridDs = new iGridDataSource();

                    // For each dataset, `OutputAddress` is refreshed from its reference when one
                    // exists. Datasets with no address, or whose address still equals the "set
                    // output" label text, are skipped. The rest are copied into the file model.
                    foreach (KeyValuePair<string, DatasetModel> item in (Dictionary<string, DatasetModel>)model.DataSets)
                    {
                        DatasetRef igridDataset = model.DatasetRefs.GetRefrenceOne(item.Value);

                        if (igridDataset != null)
                        {
                            // The computed address is written back onto the book model's dataset,
                            // not only into the exported copy.
                            item.Value.OutputAddress = BookViewModel.GetOutputAddress(model, item.Value, igridDataset);
                        }

                        if (item.Value.OutputAddress == MATRIX.MultiLanguagePack.LanguageManager.lblSetOutput ||
                            string.IsNullOrEmpty(item.Value.OutputAddress))
                        {
                            continue;
                        }

                        iGridDataSetModel igridDataSet = new iGridDataSetModel();

                        igridDataSet.Id = item.Value.Code;
                        igridDataSet.Name = item.Value.Name;
                        igridDataSet.Description = item.Value.Description;
                        igridDataSet.ConnectionCode = item.Value.ConnectionCode;
                        igridDataSet.ConnectionName = item.Value.ConnectionName;
                        igridDataSet.DBType = item.Value.DBType;
                        igridDataSet.OwnerCode = item.Value.OwnerCode;
                        igridDataSet.SelectedSchemaName = item.Value.SelectedSchemaName;
                        igridDataSet.SourceType = item.Value.SourceType;

                        igridDataSet.SQL = item.Value.SourceSQL;

                        // `WriterColumnHeader` is set only when a reference with an
                        // `OutputProperty` exists. Otherwise the new object's default stays.
                        if (igridDataset != null && igridDataset.OutputProperty != null)
                            igridDataSet.WriterColumnHeader = igridDataset.OutputProperty.DisplayHeader;

                        igridDataSet.MetaLayout = item.Value.ExecuteXML;
                        igridDataSet.BindSQL = item.Value.BindSQL;
                        igridDataSet.LastModifyDate = item.Value.LastModifyDate;
                        igridDataSet.ServiceID = item.Value.ServiceID;

                        igridDataSet.RecordCount = item.Value.RecordCount;
                        igridDataSet.OutputAddress = item.Value.OutputAddress;


                        iGridDs.DataSources.Datas.Add(igridDataSet);
                    }

                    // If every dataset was skipped, the list is empty, but the file is still
                    // written and uploaded.
                    string datasetText = JsonConvert.SerializeObject(iGridDs);

                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug, "SerializeObject DataSet : " + datasetText);
                    File.WriteAllText(datasetPath, datasetText);

                    string path = "iGRID_DESIGN/" + igridnCode;

                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug, "SaveAs Server Upload Start");

                    // The three uploads run one after another whatever the earlier results were.
                    // Each failure is only logged here and is reported to the user once, below.
                    bool excelresult = UploadFile(excelPath, path, initreportCode + ".xlsx", true);
                    if (!excelresult)
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, "Excel File Upload Fail");


                    bool jsonresult = UploadFile(jsonPath, path, initreportCode + ".json", true);

                    if (!jsonresult)
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, "Report UploadFail");


                    bool dsresult = UploadFile(datasetPath, path, initreportCode + ".ds", true);

                    if (!dsresult)
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, "DataSet UploadFail");


                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug, "SaveAs Server Upload End");
                    MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Debug, string.Format("SaveAs End : isrunning:{0},IsNew:{1}", this.IsRunning.ToString(), this.IsNew.ToString()));
                    // Success is shown only when all three uploads returned true. Any single
                    // failure shows the generic failure message, with an empty argument for its
                    // placeholder.
                    if (excelresult && jsonresult != false && dsresult)
                        ShowMessageBox(MATRIX.MultiLanguagePack.LanguageManager.SaveComplete, "", MessageBoxButton.OK, MessageBoxImage.None, "");
                    else
                        ShowMessageBox(string.Format(MATRIX.MultiLanguagePack.LanguageManager.MSG_CLIENT_OP_01_09, ""), "", MessageBoxButton.OK, MessageBoxImage.None, "");

                }


                // Runs on both the macro-error branch and the upload branch. Clearing it
                // afterwards makes the callback fire once per save request.
                if (this.SaveAfterAction!= null)
                {
                    this.SaveAfterAction();
                    this.SaveAfterAction = null;
                }

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, "IGridviewModel.SaveAs : " + ex.ToString());
                ShowMessageBox(string.Format(MATRIX.MultiLanguagePack.LanguageManager.MSG_CLIENT_OP_01_09, ""), "", MessageBoxButton.OK, MessageBoxImage.None, "");
                // The callback is cleared before it is invoked, so it is not kept for the next
                // save even if it throws.
                var afterAction = this.SaveAfterAction;
                this.SaveAfterAction = null;
                if (afterAction != null)
                    afterAction();
            }


        }

        /// <summary>
        /// Ignores both arguments and always opens the custom add-in `igridmodule.xlam`.
        /// </summary>
        public override void OpenCommonModule(enCommonModule commonModule, string moduleName = "")
        {
            base.OpenCommonModule(enCommonModule.moduleCustom, "igridmodule.xlam");
        }
    }

    #region iGrid

    /// <summary>
    /// `MTXSQLModel.Serialize` writes every property as an attribute of `ReportInfo`, except
    /// `Title` and `Description`, which become child elements.
    /// </summary>
    public class ReportInfo
    {
        public string ReportCode { get; set; }
        public string FolderCode { get; set; }
        public string SavePath { get; set; }
        public string ModuleCode { get; set; }
        public int FileSize { get; set; }
        public string UserCode { get; set; }
        public string Mode { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Each property becomes an attribute of one `Column` element.
    /// </summary>
    public class Column
    {
        public string Name { get; set; }
        public string ColumnType { get; set; }
    }

    /// <summary>
    /// Neither `Serialize` nor `DeSerialize` here reads or sets `Params`. `Columns` is a public
    /// field that stays null unless set, and then no `Columns` element is written.
    /// </summary>
    public class Data
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string Location { get; set; }
        public string ConnectionCode { get; set; }
        public string SqlText { get; set; }
        public string MetaView { get; set; }
        public string Params { get; set; }

        /// <summary>
        /// `DeSerialize` never fills this field, so data sources built from book XML write no
        /// `Columns` element.
        /// </summary>
        public List<Column> Columns;

    }

    /// <summary>
    /// `DeSerialize` fills only `Code`, so `SheetName` and `ControlName` are written as null.
    /// </summary>
    public class UsedMeta
    {
        public string Code { get; set; }
        public string SheetName { get; set; }
        public string ControlName { get; set; }
    }

    /// <summary>
    /// Groups one report's header, data sources and meta codes for export as XML.
    /// </summary>
    public class MTXSQLModel
    {
        public ReportInfo reportInfo { get; set; }
        public List<Data> DS { get; set; }
        public List<UsedMeta> UsedMeta { get; set; }


        /// <summary>
        /// Writes the sections into the writer's currently open element, so the caller must open
        /// and close an enclosing element. `reportInfo` must be set. `DS` and `UsedMeta` are
        /// skipped when null, while an empty list still writes an empty section element.
        /// </summary>
        public void Serialize(XmlWriter writer)
        {

            writer.WriteStartElement("ReportInfo");

            writer.WriteAttributeString("ReportCode", this.reportInfo.ReportCode);
            writer.WriteAttributeString("FolderCode", this.reportInfo.FolderCode);
            writer.WriteAttributeString("SavePath", this.reportInfo.SavePath);
            writer.WriteAttributeString("ModuleCode", this.reportInfo.ModuleCode);
            writer.WriteAttributeString("FileSize", this.reportInfo.FileSize.ToString());
            writer.WriteAttributeString("UserCode", this.reportInfo.UserCode);
            writer.WriteAttributeString("Mode", this.reportInfo.Mode);

            writer.WriteElementString("Title", this.reportInfo.Title);
            writer.WriteElementString("Description", this.reportInfo.Description);

            writer.WriteEndElement();


            if (DS != null)
            {
                writer.WriteStartElement("DataSources");

                for (int i = 0; i < this.DS.Count; i++)
                {
                    writer.WriteStartElement("Data");

                    writer.WriteAttributeString("Code", this.DS[i].Code);
                    writer.WriteAttributeString("Name", this.DS[i].Name);
                    writer.WriteAttributeString("Type", this.DS[i].Type);
                    writer.WriteAttributeString("Location", this.DS[i].Location);
                    writer.WriteAttributeString("ConnectionCode", this.DS[i].ConnectionCode);

                    // `SqlText` and `MetaView` are written as CDATA, so SQL and XML text keep
                    // characters like `<` and `&` unescaped.
                    writer.WriteStartElement("SqlText");
                    writer.WriteCData(this.DS[i].SqlText);
                    writer.WriteEndElement();

                    writer.WriteStartElement("MetaView");
                    writer.WriteCData(this.DS[i].MetaView);
                    writer.WriteEndElement();


                    if (DS[i].Columns != null)
                    {
                        writer.WriteStartElement("Columns");

                        for (int j = 0; j < this.DS[i].Columns.Count; j++)
                        {
                            writer.WriteStartElement("Column");

                            writer.WriteAttributeString("Name", this.DS[i].Columns[j].Name);
                            writer.WriteAttributeString("ColumnType", this.DS[i].Columns[j].ColumnType);

                            writer.WriteEndElement();

                        }

                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();

                }
                writer.WriteEndElement();
            }


            if (this.UsedMeta != null)
            {
                writer.WriteStartElement("UsedMeta");

                foreach (UsedMeta item in this.UsedMeta)
                {
                    writer.WriteStartElement("Meta");

                    writer.WriteAttributeString("Code", item.Code);
                    writer.WriteAttributeString("SheetName", item.SheetName);
                    writer.WriteAttributeString("ControlName", item.ControlName);
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Wraps the sections in a `Document` root and writes them into a memory stream. The stream
        /// is rewound and read back as a string. Default writer settings leave the stream open when
        /// the writer closes, which is why it can still be read.
        /// </summary>
        public string Serialize()
        {

            using (MemoryStream ms = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(ms))
                {
                    writer.WriteStartElement("Document");

                    this.Serialize(writer);

                    writer.WriteEndElement();
                    writer.Flush();
                    writer.Close();

                    ms.Position = 0;
                }

                using (StreamReader streamReader = new StreamReader(ms))
                {
                    return streamReader.ReadToEnd();
                }
            }

        }


        /// <summary>
        /// Scans every element, acting on `MatrixBook` (report info) and `DataSets` (data sources
        /// and meta codes). Any exception is logged, and the partly filled model is returned. `DS`
        /// stays null if no `DataSets` element was read.
        /// </summary>
        public static MTXSQLModel DeSerialize(string xmlText, MatrixProperty Property, FileUploadTag uploadTag = null)
        {
            MTXSQLModel ep = new MTXSQLModel();
            ep.reportInfo = new ReportInfo();
            ep.UsedMeta = new List<UsedMeta>();
            try
            {


                StringReader sw = new StringReader(xmlText.Trim());
                XmlReader xr = XmlReader.Create(sw);

                while (xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element)
                    {
                        if (xr.Name == "MatrixBook")
                        {
                            ep.reportInfo.ReportCode = xr.GetAttribute("Code");
                            ep.reportInfo.FolderCode = xr.GetAttribute("FolderCode");
                            // With `FolderCode` "F1" and `SaveReportName` "sales.mtzb", `SavePath`
                            // is "F1/sales.mtzb". `ModuleCode` is always "D0", and `Mode` follows
                            // `uploadTag.IsUpdate`.
                            ep.reportInfo.SavePath = string.Format("{0}/{1}", ep.reportInfo.FolderCode, uploadTag.SaveReportName);
                            ep.reportInfo.ModuleCode = "D0";
                            ep.reportInfo.FileSize = (int)uploadTag.FileSize;
                            ep.reportInfo.UserCode = uploadTag.UserCode;
                            if (uploadTag.IsUpdate)
                                ep.reportInfo.Mode = "Update";
                            else
                                ep.reportInfo.Mode = "Insert";
                            // The title is the book's `Name` attribute passed through
                            // `GetBookNameWithoutExtention`. `Description` is copied unchanged.
                            ep.reportInfo.Title = Property.GetBookNameWithoutExtention(xr.GetAttribute("Name"));
                            ep.reportInfo.Description = xr.GetAttribute("Description");
                        }

                        if (xr.Name == "DataSets")
                        {
                            // `DatasetCollection.Deserialize` reads the datasets from the reader
                            // at its current `DataSets` position.
                            DatasetCollection dc = DatasetCollection.Deserialize(xr);

                            ep.DS = new List<Data>();
                            foreach (KeyValuePair<string, DatasetModel> item in (Dictionary<string, DatasetModel>)dc)
                            {
                                Data d = new Data();
                                d.Code = item.Value.Code;
                                d.Name = item.Value.Name;
                                // The type depends only on whether a `MetaLayout` exists. Both
                                // kinds carry `SourceSQL`, and only "Meta" also gets `MetaView`.
                                if (item.Value.MetaLayout == null)
                                {
                                    d.Type = "SQLText";
                                    d.SqlText = item.Value.SourceSQL;
                                }
                                else
                                {
                                    d.Type = "Meta";
                                    d.SqlText = item.Value.SourceSQL;
                                    d.MetaView = item.Value.MetaLayout.Serialize(true);
                                    // Only this exact utf-16 declaration string is replaced with
                                    // the UTF-8 one. Any other spelling is left as it is.
                                    d.MetaView = d.MetaView.Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>");
                                    
                                }
                                // Every data source is marked with `Location` "Report".
                                d.Location = "Report";
                                d.ConnectionCode = item.Value.ConnectionCode;
                                

                                ep.DS.Add(d);
                            }

                            // A second pass collects meta codes. A single-view layout adds its own
                            // `MetaCode`, while any other view type adds one entry per view whose
                            // `MetaCode` is not "".
                            foreach (KeyValuePair<string, DatasetModel> item in (Dictionary<string, DatasetModel>)dc)
                            {
                                if (item.Value.MetaLayout != null)
                                {
                                    if (item.Value.MetaLayout.MetaViewType == iMETA.enMetaViewType.SingleView)
                                    {

                                        UsedMeta m = new UsedMeta();
                                        m.Code = item.Value.MetaLayout.MetaCode;
                                        ep.UsedMeta.Add(m);
                                    }
                                    else
                                    {
                                        for (int j = 0; j < item.Value.MetaLayout.Views.Count(); j++)
                                        {
                                            iMETA.MetaLayoutArgs args = item.Value.MetaLayout.Views[j];

                                            // The check compares only against "", so a null
                                            // `MetaCode` is still added.
                                            if (args.MetaCode != "")
                                            {
                                                UsedMeta m = new UsedMeta();
                                                m.Code = args.MetaCode;
                                                ep.UsedMeta.Add(m);
                                            }
                                        }
                                    }
                                }
                            }


                            ep.UsedMeta = ep.UsedMeta.Distinct().ToList<UsedMeta>();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
            }

            return ep;
        }
    }


    #endregion
}
