/*
 * Models one Excel workbook as a report definition: its sheets, datasets, dataset references,
 * condition XML, action plan and execute-plan list, all kept in one object. The model is filled
 * either from a live interop Workbook in the constructor or from MatrixBook XML in DeSerialize.
 * Serialize writes it back to that XML, and GetReportPropertySQL turns its datasets into a
 * delete-then-insert script for MTX_PROPERTY. Dispose disposes the child collections and then
 * releases the workbook COM object. The same namespace also holds module-wide constants, CUDModel,
 * which builds TransPacket XML for table writes, and Field, which describes one column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Runtime.InteropServices;

using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;

using MCV;
using MCV.MATRIX;
using MCV.Model;

using Microsoft.Office.Interop.Excel;
using ExecutePlanList = IXRIRIA.MATRIX6.DesignerModule.Model.CRUD.ExecutePlanList;
using ExecutePlan = IXRIRIA.MATRIX6.DesignerModule.Model.CRUD.ExecutePlan;
using ActionPlanModel = IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan.ActionPlanModel;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    [Serializable]
    [ComVisible(true)]
    [DataContract]
    public partial class BookModel : IDisposable, IBookModel
    {
        private string _name;
        private SheetCollection _sheets = new SheetCollection();
        private DatasetCollection _DataSets = new DatasetCollection();
        private DatasetReference _dsrefs = new DatasetReference();
        /// <summary>
        /// Holds the live COM workbook. Dispose releases it with FinalReleaseComObject and sets it
        /// to null, so nothing may use it after Dispose.
        /// </summary>
        private Workbook _bookObject;
        private string _fullname;
        /// <summary>
        /// Created on the first GetControlSheet call and reused after that. Serialize prefers this
        /// viewer's document XML over ConditionInfoXML when it exists.
        /// </summary>
        private Viewer _controlViewer;
        private bool _enableCache;

        #region serializable property
        [DataMember]
        public string Code { get; set; }
        [DataMember]
        public enWindowState WinState { get; set; }
        [DataMember]
        public string Name
        {
            // The stored name keeps "(MTX)", but readers see "[MTX]". For example,
            // "Sales(MTX).xlsx" reads back as "Sales[MTX].xlsx". Null or empty names pass through
            // unchanged.
            get
            {
                string retName = _name;
                if (!string.IsNullOrEmpty(_name) && _name.Contains("(MTX)"))
                    retName = _name.Replace("(MTX)", "[MTX]");
                return retName;
            }
            set
            {
                _name = value;
            }
        }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string Password { get; set; }
        [DataMember]
        public string FullName
        {
            get
            {
                return _fullname;
            }
            set
            {
                // Turns square brackets into parentheses, which is the reverse of the Name getter.
                // For example, "C:\r\[MTX]a.xlsx" is stored as "C:\r\(MTX)a.xlsx". Null and empty
                // values are stored as given.
                if (!string.IsNullOrEmpty(value)) _fullname = value.Replace('[', '(').Replace(']', ')');
                else _fullname = value;
            }
        }
        [DataMember]
        public string FolderCode { get; set; }
        [DataMember]
        public DateTime LastModifyDate { get; set; }
        [DataMember]
        public string ActiveSheetName { get; set; }
        [DataMember]
        public string RefreshSheetName { get; set; }
        #endregion

        #region not serializable properties
        /// <summary>
        /// Returns an empty string when no workbook is attached. Otherwise it asks Excel for the
        /// live name and falls back to the raw _name field, not the bracketed Name, when Excel
        /// returns nothing.
        /// </summary>
        public string BookName
        {
            get
            {
                string retval = "";

                if (_bookObject != null)
                {
                    retval = (string)InvokeHelper.GetPropertyValue(_bookObject, "Name");
                    if (string.IsNullOrEmpty(retval)) retval = _name;
                }

                return retval;
            }
        }
        public Workbook BookObject
        {
            get
            {
                return _bookObject;
            }
            set
            {
                CommonAction.TryCachAction(delegate
                {                   
                    _bookObject = value;
                }, ConstantsDesignerModule.ModuleName);                        
            }
        }
        
        /// <summary>The Excel application that holds the book (null when none is attached).</summary>
        public Microsoft.Office.Interop.Excel.Application Application
        {
            get { return _bookObject == null ? null : _bookObject.Application; }
        }

        // for OLE
        public IntPtr hWnd { get; set; }

        [DataMember]
        public WinAPI.Win32Rect rcNormal = new WinAPI.Win32Rect();

        public bool IsAttached { get; set; }

        [DataMember]
        public SheetCollection Sheets
        {
            get
            {
                return _sheets;
            }
        }

        [DataMember]
        public DatasetCollection DataSets
        {
            get
            {
                return _DataSets;
            }
            set
            {
                _DataSets = value;
            }
        }

        [DataMember]
        public DatasetReference DatasetRefs
        {
            get
            {
                return _dsrefs;
            }
        }

        /// <summary>
        /// Builds "&lt;AssemblyDirectory&gt;\&lt;today as yyyy-MM-dd&gt;\&lt;Name&gt;", so the file
        /// name carries "[MTX]" rather than "(MTX)". If the path cannot be built, the error is
        /// logged and an empty string is returned.
        /// </summary>
        public string BackupFileName
        {
            get
            {
                string fullname = "";
                try
                {
                    fullname = string.Format("{0}\\{1}\\{2}", MatrixProperty.AssemblyDirectory, DateTime.Now.ToString("yyyy-MM-dd"), Name);
                }
                catch (Exception e)
                {
                    MTXTrace.WriteLog(ConstantsDesignerModule.ModuleName, MTXTrace.enDebugType.Error, e.ToString());
                }
                return fullname;
            }
        }

        [DataMember]
        public bool EnableCache
        {
            get
            {
                return _enableCache;
            }
            set
            {
                // The value is copied into BookInfo only when BookInfo already exists. A BookInfo
                // assigned later does not pick up a value that was set earlier.
                _enableCache = value;
                if (BookInfo != null) BookInfo.IsEnableCache = value;
            }
        }

        [DataMember]
        public int CacheOption { get; set; }

        public DateTime UpdateDate { get; set; }

        public HyperLinkCollection HyperLinks { get; set; }

        public ActionPlanModel ActionModel
        {
            get;
            set;
        }
        public ExecutePlan ExecutePlanModel
        {
            get;
            set;
        }
        public ExecutePlanList ExecutePlanListModel
        {
            get;
            set;
        }

        [DataMember]
        public double DocumentVersion { get; set; }

        [DataMember]
        public enControlSheetState HidePrevSheetConditionControl { get; set; }

        public string ConditionInfo { get; set; }

        public Viewer ControlViewer
        {
            get
            {
                return _controlViewer;
            }
            set
            {
                _controlViewer = value;
            }
        }

        public bool ConditionLoaded { get; set; }

        public bool IsConditionCreate { get; set; }

        public string ConditionInfoXML { get; set; }

        public BookInfoModel BookInfo { get; set; }
        public bool IsTemplateFile { get; set; } //is from template

        public long Size { get; set; }

        #endregion

        /// <summary>
        /// wbObj may be null, as DeSerialize does. If a step throws, the error is logged and every
        /// later step in the try block is skipped, so properties such as BookInfo or
        /// ExecutePlanModel can stay null.
        /// </summary>
        public BookModel(Workbook wbObj, MatrixModel model = null)
        {
            BookObject = wbObj;
            object actSheet = null;
            try
            {
                Code = MTXEncoder.GetUniqueKey("REP");
                Name = (string)InvokeHelper.GetPropertyValue(wbObj, "Name");
                FullName = (string)InvokeHelper.GetPropertyValue(wbObj, "FullName");
                actSheet = InvokeHelper.GetPropertyValue(wbObj, "ActiveSheet");
                ActiveSheetName = (string)InvokeHelper.GetPropertyValue(actSheet, "Name");
                UpdateDate = DateTime.MaxValue;
                // ActionModel is built here only for a live workbook. DeSerialize fills it from
                // XML or builds it from the book afterwards.
                if (wbObj != null)
                    ActionModel = new ActionPlanModel(model);
                ExecutePlanModel = new ExecutePlan();
                ExecutePlanListModel = new ExecutePlanList();
                BookInfo = new BookInfoModel();
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog(ConstantsDesignerModule.ModuleName, MTXTrace.enDebugType.Error, e.ToString());
            }
            finally
            {
                // ActiveSheet handed back a separate COM reference, which is released here even
                // when reading its name failed.
                if (actSheet != null) Marshal.ReleaseComObject(actSheet);
            }
        }

        /// <summary>
        /// Disposes the action plan, datasets, references and sheets before the workbook is
        /// released. Any exception goes to CommonAction.TryCachAction instead of escaping Dispose.
        /// </summary>
        public void Dispose()
        {
            CommonAction.TryCachAction(delegate
            {
                if (ActionModel != null) ActionModel.Dispose();
                DataSets.Dispose();
                DatasetRefs.Dispose();
                Sheets.Dispose();
                if (BookObject != null) 
                {
                    // FinalReleaseComObject drops every runtime-callable-wrapper reference at
                    // once, so other holders of the same Workbook wrapper lose it as well.
                    Marshal.FinalReleaseComObject(_bookObject);
                    _bookObject = null;
                }
            }, ConstantsDesignerModule.ModuleName);
        }

        public MatrixFileArgs GetFileArgs()
        {
            MatrixFileArgs fileargs = new MatrixFileArgs(this);

            return fileargs;
        }

        /// <summary>
        /// Looks the worksheet up in Sheets and creates a SheetModel for it only when none is
        /// found. That SheetModel gets this book as Parent and is added to Sheets, so repeated
        /// calls return the same model. If creation fails, the error is logged and null is
        /// returned.
        /// </summary>
        public SheetModel GetSheet(Worksheet shobj)
        {
            SheetModel sheet = Sheets[shobj];
            try
            {
                if (sheet == null)
                {
                    sheet = new SheetModel(shobj);
                    sheet.Parent = this;
                    Sheets.Add(sheet);
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog(ConstantsDesignerModule.ModuleName, MTXTrace.enDebugType.Error, e.ToString());
            }
            return sheet;
        }

        public List<string> GetVariables()
        {
            List<string> variables = new List<string>();

            // dataset
            foreach (KeyValuePair<string, DatasetModel> kvp in DataSets)
            {
                // Each dataset's SourceSQL is scanned on its own, so a variable used in two
                // datasets appears twice in the result.
                KeyValueCollection vars = DatasetModel.GetVariables(kvp.Value.SourceSQL);
                foreach (KeyValueItem item in vars)
                {
                    variables.Add(item.Key);
                }
            }

            return variables;
        }

        /// <summary>
        /// Behaves exactly like GetSheet: it adds a sheet only when the worksheet is not yet known.
        /// </summary>
        public SheetModel AddSheet(Worksheet shobj)
        {
            SheetModel sheet = GetSheet(shobj);

            return sheet;
        }

        /// <summary>
        /// Only the first call configures the viewer. Later calls return the cached one and ignore
        /// the property and viewer arguments. If configuration throws partway, the error is logged
        /// and the partly set viewer stays cached.
        /// </summary>
        public Viewer GetControlSheet(MatrixProperty property, IControlHostView viewer)
        {
            try
            {
                if (_controlViewer == null)
                {
                    _controlViewer = new Viewer();
                    _controlViewer.MATRIXViewer = viewer;

                    // setting
                    _controlViewer.Setting.UserCode = property.UserCode;
                    _controlViewer.Setting.OrgCode = property.OrgPath;
                    _controlViewer.Setting.ServiceURL = property.ServerURL;
                    OptionSetting.LanguageCode = property.LanguageCode;
                    _controlViewer.Setting.MATRIXViewer = viewer;
                    _controlViewer.Setting.ReportCode = Code;
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog(ConstantsDesignerModule.ModuleName, MTXTrace.enDebugType.Error, e.ToString());
            }
            return _controlViewer;
        }

        /// <summary>
        /// Replaces the whole dataset collection. Any DatasetModel objects held from the old
        /// collection are no longer part of this book.
        /// </summary>
        public void SetDataSets(string xmlText)
        {
            this._DataSets = DatasetCollection.Deserialize(xmlText, null);
        }

        public string GetDataSets()
        {
            string xmlText = DataSets.Serialize();

            return xmlText;
        }

        /// <summary>
        /// Names that already contain "!" are returned unchanged. Otherwise the quoted book name is
        /// added in front, so "Run" in "Sales.xlsm" becomes "'Sales.xlsm'!Run". A null name throws
        /// inside the try, is logged, and comes back as null.
        /// </summary>
        public string GetMacroName(string macroname)
        {
            string text = macroname;
            try
            {
                if (macroname.IndexOf("!") < 0)
                    text = string.Format("'{0}'!{1}", BookName, macroname);
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog(ConstantsDesignerModule.ModuleName, MTXTrace.enDebugType.Error, e.ToString());
            }
            return text;
        }

        #region  XML Serialize/Deserialize ...

        /// <summary>
        /// Reads the XML forward once, dispatching on element names. Sheets, DataSets and
        /// DatasetReference hand the same reader to their collection deserializers. Any failure is
        /// logged, and the book filled so far is returned rather than an exception.
        /// </summary>
        public static BookModel DeSerialize(string xmlText, MatrixModel model = null)
        {
            BookModel wb = new BookModel(null, model);

            try
            {
                StringReader rdr = new StringReader(xmlText.Trim());
                XmlReader reader = XmlReader.Create(rdr);
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "MatrixBook")
                        {
                            wb.Code = reader.GetAttribute("Code");
                            wb.Name = reader.GetAttribute("Name");
                            wb.Description = reader.GetAttribute("Description");
                            wb.FolderCode = reader.GetAttribute("FolderCode");
                            try
                            {
                                // A missing or unparsable LastModifyDate falls back to the current
                                // time instead of failing the load.
                                wb.LastModifyDate = DateTime.Parse(reader.GetAttribute("LastModifyDate"));
                            }
                            catch
                            {
                                wb.LastModifyDate = DateTime.Now;
                            }
                            // A missing attribute gives null, which Convert.ToBoolean turns into
                            // false and Convert.ToInt32 turns into 0.
                            wb.EnableCache = Convert.ToBoolean(reader.GetAttribute("EnableCache"));
                            wb.CacheOption = Convert.ToInt32(reader.GetAttribute("CacheOption"));
                            // These two attributes have their own empty catch, so a bad value
                            // leaves the earlier fields in place and the load carries on.
                            try
                            {
                                wb.DocumentVersion = Convert.ToDouble(reader.GetAttribute("DocumentVersion"));
                                wb.HidePrevSheetConditionControl = (enControlSheetState)Convert.ToInt32(reader.GetAttribute("HidePrevSheetConditionControl"));
                            }
                            catch { }
                        }
                        // These deserializers move the shared reader forward, so the element
                        // checks that follow test the name of the node the reader now sits on.
                        if (reader.Name == "Sheets") wb._sheets = SheetCollection.DeSerialize(reader);
                        if (reader.Name == "DataSets") wb._DataSets = DatasetCollection.Deserialize(reader, model);
                        if (reader.Name == "DatasetReference") wb._dsrefs = DatasetReference.Deserialize(reader);
                        if (reader.Name == "ConditionInfo")
                        {
                            wb.ConditionInfoXML = GetCDataXML(reader);
                        }
                        if (reader.Name == "ActionPlanInfo")
                        {
                            string actionPlanXML = GetCDataXML(reader);
                            wb.ActionModel = Global.DeSerializeXML<IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan.ActionPlanModel>(actionPlanXML);
                        }
                        if (reader.Name == "ExecutePlanListInfo")
                        {
                            string exectList = GetCDataXML(reader);
                            wb.ExecutePlanListModel = Global.DeSerializeXML<IXRIRIA.MATRIX6.DesignerModule.Model.CRUD.ExecutePlanList>(exectList);
                        }
                    }
                }
                // Runs after every element has been read, so references are checked against the
                // final DataSets collection.
                RemoveDatasetRefs(wb);
                // Used when the XML has no ActionPlanInfo or it deserialized to null. The plan is
                // then built from the loaded book itself.
                if (wb.ActionModel == null)
                    wb.ActionModel = ActionPlanModel.Deserialize(wb, model);

                // The workflow model is kept or built only when the host property enables
                // workflow. Otherwise any loaded workflow model is dropped.
                if (model != null)
                {
                    wb.ActionModel.Property = model.Property;
                    if (model.Property.UseWorkFlow)
                    {
                        if (wb.ActionModel.WorkflowModel == null)
                            WorkFlow.Model.ActionModelConverter.Convert(wb.ActionModel);
                    }
                    else
                    {
                        wb.ActionModel.WorkflowModel = null;
                    }
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog(ConstantsDesignerModule.ModuleName, MTXTrace.enDebugType.Error, e.ToString());
            }

            return wb;
        }

        /// <summary>
        /// Takes the element's inner XML and cuts off the CDATA wrapper by its length: 9 characters
        /// at the front and 3 at the end. For example, "&lt;![CDATA[abc]]&gt;" (15 characters)
        /// gives Substring(9, 3) = "abc". A null or empty inner XML gives null.
        /// </summary>
        public static string GetCDataXML(XmlReader reader)
        {
            string retval = null;
            string xmldata = reader.ReadInnerXml();
            int iStart = "<![CDATA[".Length;
            int iEnd = "]]>".Length;
            if (!string.IsNullOrEmpty(xmldata) && iEnd <= xmldata.Length)
            {
                retval = xmldata.Substring(iStart, xmldata.Length - (iStart + iEnd));
                // When XmlWriter.WriteCData meets "]]>" in the text, it splits the CDATA into two
                // sections joined by "]]]]><![CDATA[>". This line joins them back into the
                // original "]]>".
                retval = retval.Replace("]]]]><![CDATA[>", "]]>");
            }
            return retval;
        }

        /// <summary>
        /// Drops every dataset-reference entry whose key has no matching dataset in DataSets.
        /// Errors are logged and not thrown.
        /// </summary>
        public static void RemoveDatasetRefs(BookModel wb)
        {
            try
            {
                // Keys are gathered first and removed in a second loop, because removing from a
                // Dictionary while enumerating it throws.
                Dictionary<string, string> delkeys = new Dictionary<string, string>();
                foreach (KeyValuePair<string, DatasetRefCollection> kvp in wb.DatasetRefs.DatasetRefs)
                {
                    if (!wb.DataSets.ContainsKey(kvp.Key)) //! has dataset reference
                    {
                        if (!delkeys.ContainsKey(kvp.Key)) delkeys.Add(kvp.Key, kvp.Key);
                    }
                }
                foreach (KeyValuePair<string, string> kvp in delkeys)
                {
                    wb.DatasetRefs.DatasetRefs.Remove(kvp.Value);
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog(ConstantsDesignerModule.ModuleName, MTXTrace.enDebugType.Error, e.ToString());
            }
        }

        /// <summary>
        /// Returns 6.2 when at least one action is an ActiveConditionAction, and 0 otherwise,
        /// including when there is no action plan or an error occurs.
        /// </summary>
        public double GetDocumentVersion()
        {
            double version = 0;
            try
            {
                if (ActionModel != null)
                {
                    List<IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan.ActionItem> allactlist = ActionModel.GetAllActions();
                    foreach (IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan.ActionItem ai in allactlist)
                    {
                        // The exact type is compared, so a class derived from
                        // ActiveConditionAction does not set the version.
                        if (ai.GetType() == typeof(IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan.ActiveConditionAction))
                            version = 6.2;
                    }
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog(ConstantsDesignerModule.ModuleName, MTXTrace.enDebugType.Error, e.ToString());
            }
            return version;
        }

        /// <summary>
        /// Writes the MatrixBook root with its attributes, then the Sheets, DataSets and
        /// DatasetReference sections, then the condition, action-plan and execute-plan XML wrapped
        /// in CDATA. Errors are logged, and whatever text was built is returned.
        /// </summary>
        public string Serialize()
        {
            // Stale references are removed before writing, so the saved XML matches DataSets.
            RemoveDatasetRefs(this);
            // A stored version above 0 is kept. Only an unset version is worked out from the
            // action plan.
            if (DocumentVersion <= 0) DocumentVersion = GetDocumentVersion();

            StringBuilder sb = new StringBuilder();
            try
            {
                XmlWriterSettings xws = new XmlWriterSettings();
                xws.Encoding = new UTF8Encoding(false);
                xws.ConformanceLevel = ConformanceLevel.Document;
                xws.Indent = true;
                XmlWriter writer = XmlWriter.Create(sb, xws);
                writer.WriteStartElement("MatrixBook");
                writer.WriteAttributeString("Code", Code);
                writer.WriteAttributeString("Name", Name);
                writer.WriteAttributeString("Description", Description);
                writer.WriteAttributeString("FullName", FullName);
                writer.WriteAttributeString("FolderCode", FolderCode);
                writer.WriteAttributeString("LastModifyDate", LastModifyDate.ToString("yyyy-MM-dd HH:mm:ss"));
                writer.WriteAttributeString("EnableCache", EnableCache.ToString());
                writer.WriteAttributeString("CacheOption", CacheOption.ToString());
                writer.WriteAttributeString("DocumentVersion", DocumentVersion.ToString());
                writer.WriteAttributeString("HidePrevSheetConditionControl", ((int)HidePrevSheetConditionControl).ToString());

                Sheets.Serialize(writer);
                DataSets.Serialize(writer);
                DatasetRefs.Serialize(writer);

                writer.WriteStartElement("ConditionInfo");
                // The element is written even when empty. When ConditionInfoXML has content, the
                // live viewer's current document is written in its place if a viewer exists.
                if (!string.IsNullOrEmpty(ConditionInfoXML))
                {
                    if (_controlViewer != null) writer.WriteCData(_controlViewer.getDocumentXML());
                    else writer.WriteCData(ConditionInfoXML);
                }
                writer.WriteEndElement();

                // action plan
                writer.WriteStartElement("ActionPlanInfo");
                if (ActionModel != null)
                {
                    writer.WriteCData(Global.SerializeXML<ActionPlanModel>(ActionModel));
                }
                writer.WriteEndElement();

                // execute plan
                writer.WriteStartElement("ExecutePlanListInfo");
                // The list model is written only when one is present.
                if (ExecutePlanListModel != null)
                    writer.WriteCData(Global.SerializeXML<ExecutePlanList>(ExecutePlanListModel));
                writer.WriteEndElement();

                writer.WriteEndElement();
                writer.Close();              

                // An XmlWriter writing into a StringBuilder declares utf-16 whatever Encoding is
                // set to, so the declaration is rewritten to UTF-8 in the text.
                sb.Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>");
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog(ConstantsDesignerModule.ModuleName, MTXTrace.enDebugType.Error, e.ToString());
            }

            return sb.ToString();
        }


        /// <summary>
        /// Returns true when the name contains any character from Path.GetInvalidFileNameChars, and
        /// false for null, empty or acceptable names. The two extra array slots keep the default
        /// '\0' character.
        /// </summary>
        public static bool IsInValidFilename(string name)
        {
            bool bvalid = false;
            try
            {
                if (!string.IsNullOrEmpty(name))
                {
                    char[] charList = Path.GetInvalidFileNameChars();
                    char[] invarCH = new char[charList.Length + 2];
                    for (int i = 0; i < charList.Length; i++)
                    {
                        invarCH[i] = charList[i];
                    }
                    if (name.IndexOfAny(invarCH) >= 0) bvalid = true;
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog(ConstantsDesignerModule.ModuleName, MTXTrace.enDebugType.Error, e.ToString());
            }

            return bvalid;
        }
        /// <summary>
        /// True only when the path has a directory part and that directory exists. A bare name such
        /// as "report.mtz" has an empty directory part and gives false. Exceptions are logged and
        /// give false.
        /// </summary>
        public static bool IsLocalFile(string code)
        {
            bool bsExist = false;
            try
            {
                if (!string.IsNullOrEmpty(Path.GetDirectoryName(code)))
                {
                    string filePath = Path.GetDirectoryName(code);
                    bsExist = Directory.Exists(filePath);
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog(ConstantsDesignerModule.ModuleName, MTXTrace.enDebugType.Error, e.ToString());
            }
            return bsExist;
        }
        public string GetReportPropertySQL(enDBType dbType)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                // first delete
                sb.AppendFormat("DELETE FROM MTX_PROPERTY WHERE REPORT_CODE = '{0}'", EscapeSqlLiteral(Code));

                foreach (KeyValuePair<string, DatasetModel> kvp in DataSets)
                {
                    DatasetModel vds = kvp.Value;
                    sb.AppendLine("<@r@>");
                    sb.AppendLine("INSERT INTO MTX_PROPERTY (REPORT_CODE, SHEET_CODE, DBMS_CODE, SHEET_NAME, SQL_TEXT, XML_TEXT, SQL_START_TIME, SQL_END_TIME, EXEC_TIME, CREATE_DATE, MODIFY_DATE)");
                    // SQL_TEXT and XML_TEXT are "?" placeholders. Their raw values follow the
                    // statement, each after a "<@t@>" marker, in placeholder order. The four date
                    // columns use the database's date function, and EXEC_TIME is 0.
                    sb.AppendFormat("VALUES ('{0}', '{1}', '{2}', '{3}', ?, ?, {4}, {5}, {6}, {7}, {8})<@t@>{9}<@t@>{10}"
                        , EscapeSqlLiteral(Code), EscapeSqlLiteral(vds.Code), EscapeSqlLiteral(vds.ConnectionCode), EscapeSqlLiteral(vds.Name), ReservedSQLHelper.GetDateFunction(dbType, ""), ReservedSQLHelper.GetDateFunction(dbType, ""), 0, ReservedSQLHelper.GetDateFunction(dbType, ""), ReservedSQLHelper.GetDateFunction(dbType, ""), vds.SourceSQL, vds.SourceXML);
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog(ConstantsDesignerModule.ModuleName, MTXTrace.enDebugType.Error, e.ToString());
            }

            return sb.ToString();
        }

        /// <summary>
        /// Doubles single quotes for use inside a quoted SQL literal, so "O'Neil" becomes
        /// "O''Neil". A null value stays null, and AppendFormat writes it as an empty string.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            if (value == null) return null;
            return value.Replace("'", "''");
        }

        #endregion

        #region Data Set

        /// <summary>
        /// Only builds a query dataset. The caller must pass it to AddDataset to make it part of
        /// the book.
        /// </summary>
        public DatasetModel CreateDataset(string code, string name)
        {
            DatasetModel ds = new DatasetModel();
            ds.Code = code;
            ds.Name = name;
            ds.SourceType = enDataSourceType.Query;
            return ds;
        }

        public DatasetModel GetDataset(string name)
        {
            return _DataSets.GetDataSet(name);
        }

        /// <summary>
        /// A null dataset is ignored. Otherwise it is stored under its Code.
        /// </summary>
        public void AddDataset(DatasetModel ds)
        {
            if (ds != null)
                _DataSets.Add(ds.Code, ds);
        }

        /// <summary>
        /// Returns the datasets for the group at dsgroups[index]. The "*" entry means all datasets
        /// in alldatasets except those belonging to any named group. An index outside the array is
        /// logged and gives null.
        /// </summary>
        public static DatasetCollection GetDatasets(DatasetCollection alldatasets, string[] dsgroups, BookModel wb, int index)
        {
            DatasetCollection retval = null;
            try
            {
                string str = dsgroups[index];
                if (str == "*")
                {
                    foreach (string group in dsgroups)
                    {
                        if (group == "*") continue;
                        DatasetCollection dss = wb.DataSets.GetDataSets(group);

                        // This removes entries from the caller's alldatasets collection itself,
                        // and that same collection is returned. For example, with groups {"A","*"}
                        // and index 1, alldatasets loses A's datasets.
                        foreach (KeyValuePair<string, DatasetModel> kvp in dss) alldatasets.Remove(kvp.Key);
                    }
                    retval = alldatasets;
                }
                else retval = wb.DataSets.GetDataSets(dsgroups[index]);
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog(ConstantsDesignerModule.ModuleName, MTXTrace.enDebugType.Error, e.ToString());
            }
            return retval;
        }
        #endregion
    }

    /*
      * for addin <-> designer Module
     */
    public class ConstantsDesignerModule
    {
        public const string ModuleName = "i-MATRIX.DesignerModule";
        public const string XLModuleProgID = "belveLia6.ExcelModule";
        public const string XLModuleClsid = "FB171952-C83A-4BCD-8230-1722F683D5BA";

        public const string DesignerModuleCode = "D0";
        public const string ViewerModuleCode = "V0";

        public const string MatrixPivotName = "MP_";
        public const string RefError = "#REF!";
        public const string ColSeperator = "<@c@>";// field
        public const string RowSeperator = "<@r@>";// record
        public const string EmptyValue = "<@e@>";
        public const string BlankValue = "<@b@>";
        public const string DatasetGroupSeperator = "@";

        public const string RegistrySubKey = @"Software\IXRIRIA\belveLia";
        public const string BookPropertyName = "iMTXBookProperty";
        public const string BookPropertyCnt = "iMTXPropCnt";
        public const string ConditionImageName = "iMTXCondition";
        public const string PrintTitleName = "iMTXPrintTitle";
        public const string PreviewFolderName = "iMTXPreview";
        public const string ReportFileExt = "mtz";
        public const string ConditionName = "_c_";
        public const string DeleteAreaName = "_d_";
        public const string DeleteAreaName1 = "EXPORT_CLEAR";
        public const string ValueAreaName = "_v_";
        public const string ValueAreaName1 = "EXPORT_VALUE";
        public const string ExportSheetName = "EXPORT_SHEET";

        #region  for add-in <-> Documenter
        /// <summary>
        /// These message numbers fall in the WM_USER range (0x0400–0x7FFF), which Windows leaves
        /// for private messages of a window class.
        /// </summary>
        public const int WM_ATTACHAPP = 0x4001;
        public const int WM_CAPTUREAPP = 0x4002;
        public const int WM_PARENT_PAINT = 0x4003;

        /// <summary>
        /// In named-pipe naming, "." means the local machine.
        /// </summary>
        public const string LOCAL_PIPE_SERVER = ".";
        public const string LOCAL_PIPE_NAME = "P_PLUGINHOST";
        public const int DEFAULT_PIPE_TIME_OUT = 5000;

        public const long CRUDBufferSize = 10000;
        #endregion
        #region for caching spark targetsheetrec
        public const string BasePoint = "_basepoint_";
        public const string ConditionInfoSheet = "C1";
        public const string ParamSheet = "P1";
        public const string NamePrintCondition = "MTX_PRINT_CONDITION";
        #endregion       

        #region IPC
        public const int DEFAULT_IPC_PORT = 7883;
        #endregion
    }

    /// <summary>
    /// Describes one table write: the table layout, an optional query, and the user, which
    /// MakeServiceXML wraps into a TransPacket.
    /// </summary>
    public class CUDModel
    {
        #region properties
        public string UserCode { get; set; }
        public string DataFileName { get; set; }
        public CRUD.enExecutionType CRUDType { get; set; }
        public string SQLText { get; set; }
        public TableInfo TableInfo { get; set; }
        #endregion

        #region constructors
        public CUDModel()
        {
            TableInfo = new TableInfo();
            CRUDType = CRUD.enExecutionType.Table;
        }
        #endregion

        #region methods

        /// <summary>
        /// Writes one DataTable element. TableInfo.Name is used as the Name, the Caption and the
        /// TargetTable, and each field becomes a Column element.
        /// </summary>
        public void Serialize(XmlWriter writer)
        {

            writer.WriteStartElement("DataTable");
            writer.WriteAttributeString("Name", TableInfo.Name);
            writer.WriteAttributeString("Caption", TableInfo.Name);
            writer.WriteAttributeString("TargetTable", TableInfo.Name);
            writer.WriteAttributeString("ConnectionCode", TableInfo.ConnectionCode);
            writer.WriteAttributeString("Flag", TableInfo.CRUDFlag);
            writer.WriteAttributeString("FileName", TableInfo.FileName);

            writer.WriteStartElement("Columns");

            foreach (Field item in TableInfo.Fields)
            {
                writer.WriteStartElement("Column");
                writer.WriteAttributeString("Caption", item.Name);
                writer.WriteAttributeString("Name", item.Name);
                writer.WriteAttributeString("DataType", item.DataTypeDesc);
                writer.WriteAttributeString("Constraint", item.Constraint);
                writer.WriteAttributeString("UpdateFlag", item.UpdateFlag);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteStartElement("Rows");
            // With a query, the rows come from the SQL in CDATA. Without one, the rows come from a
            // file whose column 0 holds the row index and column 1 the row state.
            if (!string.IsNullOrEmpty(SQLText))
            {
                writer.WriteAttributeString("TextType", "QUERY");
                writer.WriteCData(SQLText);
            }
            else
            {
                writer.WriteAttributeString("TextType", "FILE");
                writer.WriteAttributeString("RowIndexCol", "0");
                writer.WriteAttributeString("RowStateCol", "1");
            }
            writer.WriteEndElement();

            writer.WriteEndElement();//<DataTable>
        }

        /// <summary>
        /// Wraps this single model in a one-item list, so the packet takes its user and connection
        /// from this model.
        /// </summary>
        public string MakeServiceXML()
        {
            List<CUDModel> items = new List<CUDModel>();
            items.Add(this);
            return MakeServiceXML(items);
        }

        /// <summary>
        /// The AuthInfo user and ExecuteInfo connection come from the first item only, while every
        /// item adds its own DataTable. An empty list throws on items[0].
        /// </summary>
        public static string MakeServiceXML(List<CUDModel> items)
        {
            CUDModel item = items[0];

            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(true);
            settings.ConformanceLevel = ConformanceLevel.Document;
            settings.Indent = true;

            XmlWriter writer = XmlWriter.Create(sb, settings);

            writer.WriteStartElement("TransPacket");
            writer.WriteStartElement("AuthInfo");
            writer.WriteAttributeString("UserCode", item.UserCode);
            writer.WriteEndElement();
            writer.WriteStartElement("ExecuteInfo");
            writer.WriteAttributeString("ConnectionCode", item.TableInfo.ConnectionCode);
            writer.WriteAttributeString("ExecuteType", "N");
            writer.WriteEndElement();
            writer.WriteStartElement("DataSet");
            writer.WriteStartElement("DataTables");

            foreach (CUDModel cud in items) cud.Serialize(writer);

            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.Close();
            // The StringBuilder-backed writer declares utf-16, and that declaration is removed so
            // the text starts at TransPacket.
            return sb.ToString().Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", "");
        }

        /// <summary>
        /// Maps a .NET type to a one-letter type code: string to "C", DateTime to "S", and the
        /// listed numeric types to "N". Any other type, for example float or long, falls back to
        /// "C".
        /// </summary>
        public static string GetCUDDataType(Type type)
        {
            string retval = "C";

            if (type == typeof(string)) retval = "C";
            else if (type == typeof(DateTime)) retval = "S";
            else if (type == typeof(double) || type == typeof(decimal) || type == typeof(int) || type == typeof(double)) retval = "N";

            return retval;
        }

        #endregion
    }

    /// <summary>
    /// Describes one column of a dataset or table: its type, its positions, and the flags CUDModel
    /// writes into Column elements.
    /// </summary>
    [Serializable]
    public class Field
    {
        #region property
        public int Index { get; set; }
        public bool IsEnabled { get; set; }
        public string Icon
        {
            get
            {
                // Picks the m_field image when DataType is string. Every other type, including a
                // null DataType, gets n_field.
                string retstr = "";
                if (DataType == typeof(string))
                    retstr = @"/IXRIRIA.Zenrelio;component/Resources/image/m_field.png";
                else
                    retstr = @"/IXRIRIA.Zenrelio;component/Resources/image/n_field.png";

                return retstr;
            }
        }
        public string Name { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public Type DataType { get; set; }
        public string DataTypeDesc { get; set; }
        public int Position { get; set; }
        public int PKPosition { get; set; }
        public bool IsNull { get; set; }
        public string UpdateFlag { get; set; }
        public string Constraint { get; set; }
        public DatasetModel Parent { get; set; }
        #endregion
    }
}
