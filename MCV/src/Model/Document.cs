/*
 * Keeps an editable workbook of worksheets, each holding control models, and turns it into XML and
 * back with XmlSerializer. Open closes the current sheets and deserializes the text into a
 * temporary Document. It takes that instance's sheet collection and links every sheet back through
 * Parent, raising OnWorkSheetCreated and drawing design-time elements into WorkBookView. It then
 * picks the active sheet and rebuilds LinkedControlList. A successful Open also arms
 * _loadCompletedFlag, so the next parameterless NotifyOnRefreshComplete runs the default actions
 * of linked controls once. Other methods add, rename, remove, clone and activate sheets, save and
 * restore user conditions as JSON, and push localized label texts into controls.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Collection;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;
using System.IO;
using MCV.Common;

namespace MCV.Model
{

    // XmlSerializer only accepts a derived type in place of its declared base when the type is
    // listed here, so a new control model must be added to this list before documents containing
    // it can be saved or opened.
    [Serializable]
    [XmlInclude(typeof(KeyValueItem)),
        XmlInclude(typeof(WorkSheet)),
        XmlInclude(typeof(DataSource)),
        XmlInclude(typeof(DataSourceColumn)),
        XmlInclude(typeof(DataSourceParam))
    ]
    [XmlInclude(typeof(BaseControlModel)),
     XmlInclude(typeof(BaseStyleControlModel)),
     XmlInclude(typeof(MCV.Controls.ButtonExModel)),
     XmlInclude(typeof(MCV.Controls.CheckBoxModel)),
     XmlInclude(typeof(MCV.Controls.ComboBoxBaseModel)),
        XmlInclude(typeof(MCV.Controls.MultiComboBoxModel)),
        XmlInclude(typeof(MCV.Controls.SelectComboBoxModel)),
    			XmlInclude(typeof(MCV.Controls.DatePickerBaseModel)),
        XmlInclude(typeof(MCV.Controls.DatePickerBetweenModel)),
        XmlInclude(typeof(MCV.Controls.DatePickerModel)),
        XmlInclude(typeof(MCV.Controls.MDatePickerBetweenModel)),
        XmlInclude(typeof(MCV.Controls.MDatePickerModel)),
    		XmlInclude(typeof(MCV.Controls.ImageModel)),
     XmlInclude(typeof(MCV.Controls.LabelControlModel)),
     XmlInclude(typeof(MCV.Controls.RadioButtonModel)),
     XmlInclude(typeof(MCV.Controls.BaseInputControlModel)),
     XmlInclude(typeof(MCV.Controls.TextBoxExModel)),
     XmlInclude(typeof(MCV.Controls.NumberBoxModel)),
     XmlInclude(typeof(MCV.Controls.MaskBoxModel)),
     XmlInclude(typeof(MCV.Controls.MaskBoxExModel)),
		XmlInclude(typeof(MCV.Controls.RichTextBoxExModel)),
		XmlInclude(typeof(MCV.Controls.CommonPopupModel)),
     XmlInclude(typeof(DataSourceControlModel)),
		XmlInclude(typeof(MCV.Controls.TreeComboBoxModel)),
		XmlInclude(typeof(MCV.Controls.PickListModel)),
    XmlInclude(typeof(MCV.Controls.WeekDatePickerModel)),
    XmlInclude(typeof(MCV.Controls.WeekDatePickerBetweenModel)),
    XmlInclude(typeof(MCV.Controls.YearDatePickerModel)),
    XmlInclude(typeof(MCV.Controls.YearDatePickerBetweenModel)),
    XmlInclude(typeof(MCV.Controls.YearDatePickerBetweenModel))
    ]
    [XmlTypeAttribute]
    public class Document : IDisposable
    {
        // Cached active sheet, written by the ActiveSheet getter, Open and SetActiveWorkSheet; it
        // can hold a sheet even when no sheet currently reports IsActive.
        WorkSheet mActiveSheet;
        bool mIsDesignMode;

        // Reused buffer: every read of Controls clears and refills this same list instance, so a
        // list obtained earlier changes under its holder on the next read.
        List<MCV.Model.BaseControlModel> _controls;

        /// <summary>
        /// get all control in active sheet
        /// </summary>
        [XmlIgnore]
        public List<MCV.Model.BaseControlModel> Controls
        {
            get
            {
                try
                {
                    // The list is created once and then only cleared, so callers always receive
                    // the same object.
                    if (_controls == null)
                        _controls = new List<MCV.Model.BaseControlModel>();
                    else
                        _controls.Clear();
                    // When ActiveSheet is null this dereference throws, and the catch below turns
                    // that into a null result.
                    foreach (MCV.Model.BaseControlModel item in this.ActiveSheet.Controls)
                    {
                        _controls.Add(item);
                    }
                    return _controls;
                }
                catch
                {
                    // Any failure while copying, including a missing active sheet, yields null
                    // rather than an empty list, so callers must check for null.
                    return null;
                }
            }
        }
        // Same reuse rule as _controls: one list instance, cleared and refilled on every read of
        // AllControls.
        List<MCV.Model.BaseControlModel> _allControls;
        /// <summary>
        /// get all control in workbench
        /// </summary>
        public List<MCV.Model.BaseControlModel> AllControls
        {
            get
            {
                try
                {
                    if (_allControls == null)
                        _allControls = new List<MCV.Model.BaseControlModel>();
                    else
                        _allControls.Clear();
                    // Controls are appended sheet by sheet in collection order, and within a sheet
                    // in that sheet's own order.
                    foreach (WorkSheet sh in WorkSheets)
                    {
                        foreach (MCV.Model.BaseControlModel item in sh.Controls)
                        {
                            _allControls.Add(item);
                        }
                    }
                    return _allControls;
                }
                catch
                {
                    // A null WorkSheets collection or a failing sheet makes the whole result null,
                    // not a partial list.
                    return null;
                }
            }
        }
        // Starts with an empty sheet collection and default settings, so Serialize, Close and
        // AddWorkSheet work before any Open.
        public Document()
        {
            this.WorkSheets = new KeyValueCollection();
            this.Setting = new OptionSetting();
        }

        /// <summary>
        ///  for draw mode
        /// </summary>
        /// <param name="wb"></param>
        public Document(IWorkBookView wb)
            : this()
        {
            // Sets the field directly instead of the IsDesignMode setter; there are no sheets yet
            // and OnDocumentModeChanged is not raised.
            this.mIsDesignMode = true;
            this.WorkBookView = wb;
        }
        [XmlIgnore]
        public IWorkBookView WorkBookView { get; set; }
        // Sheets are written as an XML array; Open copies only this collection from the
        // deserialized instance into the live document.
        [XmlArray]
        public KeyValueCollection WorkSheets { get; set; }

        [XmlIgnore]
        public WorkSheet ActiveSheet
        {
            // Scans every sheet and keeps the last one that reports IsActive; when none does, the
            // previously cached sheet is returned unchanged.
            get
            {
                foreach (WorkSheet sheet in this.WorkSheets)
                {
                    if (sheet.IsActive)
                        this.mActiveSheet = sheet;
                }
                return this.mActiveSheet;
            }
        }

        /// <summary>
        /// design mode of the document and all its sheets
        /// </summary>
        [XmlIgnore]
        public bool IsDesignMode
        {
            get { return this.mIsDesignMode; }
            // Stores the flag, pushes it to every sheet, then raises OnDocumentModeChanged
            // carrying the new value.
            set
            {
                this.mIsDesignMode = value;
                foreach (WorkSheet sheet in this.WorkSheets)
                {
                    sheet.IsDesignMode = value;
                }
                if (this.OnDocumentModeChanged != null)
                {
                    this.OnDocumentModeChanged(this, new DocumentModeChangeArgs(this.mIsDesignMode));
                }
            }
        }

        // Set to true by sheet and control operations and reset to false by Close and on every
        // exit from Open.
        [XmlIgnore]
        public bool IsModified { get; set; }

        // Defaults to "1.0" and is written as an attribute; Open does not copy a loaded Version
        // into this instance.
        string mVersion = "1.0";
        [XmlAttribute]
        public string Version
        {
            get { return this.mVersion; }
            set { this.mVersion = value; }
        }

        /// <summary>
        /// get work sheet by xml
        /// </summary>
        /// <param name="xml"></param>
        public void AddWorkSheetByXML(string xml)
        {

            // The XML describes a single sheet; a null result from WorkSheet.DeSerialize leaves
            // the document untouched.
            WorkSheet sheet = WorkSheet.DeSerialize(xml);
            if (sheet != null)
            {
                //if sheet name already exists,remove origin sheet
                if (this.WorkSheets.ContainsKey(sheet.Key))
                {
                    // A sheet with the same key is only taken out of the collection here; it is
                    // not released and no delete event is raised for it.
                    this.WorkSheets.RemoveKey(sheet.Key);
                }
                //add current sheet to worksheets
                this.WorkSheets.Add(sheet);
                // Parent must be set before the created event and WriteToElement so handlers and
                // the view see a sheet linked to this document.
                sheet.Parent = this;
                if (this.OnWorkSheetCreated != null)
                {
                    this.OnWorkSheetCreated(this, new WorkSheetCreatedArgs(sheet));
                }

                // create designtime element
                {
                    sheet.WriteToElement(this.WorkBookView, sheet.WorkSheetView);
                }

                // Activation comes last, after the view elements exist, and marks the document as
                // modified.
                this.SetActiveWorkSheet(sheet);
            }

        }

        /// <summary>
        /// Serialize
        /// </summary>
        /// <returns></returns>
        public string Serialize()
        {
            try
            {
                // With no sheets the result is an empty string, not an XML document with an empty
                // array.
                if (this.WorkSheets.Count == 0)
                    return string.Empty;
                XmlSerializer s = new XmlSerializer(typeof(Document));
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.Encoding = Encoding.UTF8;
                StringBuilder sb = new StringBuilder();
                // The writer targets the StringBuilder, so the returned text is the indented XML
                // of this instance and its sheets.
                XmlWriter writer = XmlWriter.Create(sb, settings);
                s.Serialize(writer, this);
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Any serialization error is rethrown as a plain Exception whose message starts
                // with "SaveDocument" followed by the full original exception text.
                throw new Exception("SaveDocument\n" + ex.ToString());
            }
        }
        /// <summary>
        /// DeSerialize
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static Document DeSerialize(string xml)
        {
            try
            {
                // Static so it can be used without a live document, as CloneWorkSheet does for its
                // temporary copy.
                Document document = null;
                XmlSerializer s = new XmlSerializer(typeof(Document));
                using (System.IO.StringReader sr = new System.IO.StringReader(xml))
                {
                    using (System.Xml.XmlReader xor = XmlReader.Create(sr))
                    {
                        document = (Document)s.Deserialize(xor);
                    }
                }
                // Every successful parse resets the static PrevSheetName shared by all Document
                // instances.
                PrevSheetName = "";
                return document;
            }
            catch (Exception ex)
            {
                // On failure both the exception and the non-empty input XML are logged and null is
                // returned; callers such as Open must test for null.
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
                if (!string.IsNullOrEmpty(xml)) MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, xml);
                return null;
            }
        }

        // Rebuilt by Open from this document and read by ExecuteDefaultActionLinkedControl when
        // default actions run.
        [XmlIgnore]
        public LinkedControlCollection LinkedControlList { get; set; }

        public void Open(string xml)
        {
            try
            {
                // Closing first means an empty or unreadable XML still leaves the document with no
                // sheets; the finally block also runs on the early returns below.
                this.Close();

                // An empty string returns without arming _loadCompletedFlag and without raising
                // OnModelUpdated.
                if (string.IsNullOrEmpty(xml))
                    return;
                Document document = DeSerialize(xml);
                if (document == null)
                {
                    // Unreadable XML is logged as a trace, listeners get a refresh-complete
                    // notice, and the document stays empty.
                    MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Trace, "Open model null");
                    this.NotifyOnRefreshComplete();
                    return;
                }

                // The live document adopts the parsed sheet collection; the temporary Document is
                // not used afterwards.
                this.WorkSheets = document.WorkSheets;

                // Guarantees at least one sheet: an empty or missing collection is replaced by a
                // single active sheet keyed "WS0" named "Sheet1".
                if (this.WorkSheets == null || this.WorkSheets.Count < 1)
                {
                    global::MCV.Model.WorkSheet sheet = new WorkSheet("WS0", "Sheet1", this.WorkBookView);
                    sheet.IsActive = true;
                    this.WorkSheets = new KeyValueCollection();
                    this.WorkSheets.Add(sheet);
                }
                // Every sheet is prepared in the same order as AddWorkSheetByXML: unique name,
                // parent link, created event, design-time elements.
                foreach (global::MCV.Model.WorkSheet sheet in this.WorkSheets)
                {
                    sheet.CreateSheetUniqueName();
                    sheet.Parent = this;
                    if (this.OnWorkSheetCreated != null)
                    {
                        this.OnWorkSheetCreated(this, new WorkSheetCreatedArgs(sheet));
                    }
                    // create designtime element
                    {
                        sheet.WriteToElement(this.WorkBookView, sheet.WorkSheetView);
                    }
                    // A stored size of 0 is recomputed from the sheet's controls with
                    // getSheetSize.
                    if (sheet.Size == 0)
                        sheet.Size = this.getSheetSize(sheet);
                }

                // This scan keeps the first active sheet, unlike the ActiveSheet getter, which
                // keeps the last.
                mActiveSheet = null;
                foreach (WorkSheet sheet in this.WorkSheets)
                {
                    // Assigns each sheet directly instead of going through the document setter, so
                    // OnDocumentModeChanged is not raised during Open.
                    sheet.IsDesignMode = this.IsDesignMode;
                    if (sheet.IsActive && this.mActiveSheet == null)
                    {
                        this.mActiveSheet = sheet;
                    }
                }
                // The linked-control graph is built only after every sheet has its parent and
                // controls in place.
                this.LinkedControlList = new LinkedControlCollection(this);
                this.NotifyOnModelUpdated();
            }
            catch (Exception ex)
            {
                // On error the exception is logged and OnModelUpdated is still raised, then a new
                // exception prefixed "OpenDocument" is thrown; the throw skips the flag assignment
                // below.
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
                this.NotifyOnModelUpdated();
                throw new Exception("OpenDocument\n" + ex.ToString());
            }
            finally
            {
                // Runs on success, early return and exception alike, so a freshly opened document
                // never reports unsaved changes.
                this.IsModified = false;
            }
            // Reached only when Open finishes normally; the flag is consumed by the next
            // parameterless NotifyOnRefreshComplete.
            _loadCompletedFlag = true;
        }
        // Takes the control with the greatest Top, keeping the first one on ties, adds its Height
        // and a 10 unit margin. Example: controls at Top 20 height 30 and Top 50 height 25 give 50
        // + 25 + 10 = 85; an empty list gives 10 and a null list gives 0.
        public double getSheetSize(global::MCV.Model.WorkSheet sheet)
        {
            if (sheet.Controls == null)
                return 0;
            else
            {
                double top = 0; double h = 0;
                foreach (BaseControlModel item in sheet.Controls)
                {
                    if (item.Top > top)
                    {
                        top = item.Top;
                        h = item.Height;
                    }
                }
                return top + h + 10;
            }
        }
        // Each control appends its own text to one shared builder, covering all sheets in
        // collection order; 4000 is only the initial capacity.
        public string getC1SheetString()
        {
            StringBuilder sb = new StringBuilder(4000);
            try
            {
                foreach (WorkSheet sheet in this.WorkSheets)
                {

                    foreach (BaseControlModel item in sheet.Controls)
                    {
                        item.WriteC1Document(sb);
                    }

                }
                return sb.ToString();
            }
            catch (Exception)
            {
                // Any exception discards whatever was already written and returns an empty string.
                return string.Empty;
            }
        }

        /// <summary>
        /// create a document
        /// </summary>
        public void CreateDocument()
        {
            // Close releases existing sheets and raises their delete events before the default
            // sheet is added.
            this.Close();

            WorkSheet sheet = new WorkSheet("WS0", "Sheet1", this.WorkBookView);
            //add current sheet to worksheets
            this.WorkSheets.Add(sheet);
            //notify to open-window[undo,redo stack clear]
            this.NotifyOnModelUpdated();
            // OnModelUpdated is raised before activation, so listeners see the new model before
            // OnWorkSheetActivate; activation also sets IsModified to true.
            this.SetActiveWorkSheet(sheet);

        }

        /// <summary>
        /// close the document
        /// </summary>
        public void Close()
        {
            // Each sheet is released and then announced through OnWorkSheetDeleted before the
            // collection is emptied.
            if (this.WorkSheets != null)
            {
                foreach (WorkSheet sheet in this.WorkSheets)
                {
                    sheet.Release();
                    if (this.OnWorkSheetDeleted != null)
                    {
                        this.OnWorkSheetDeleted(this, new WorkSheetDeletedArgs(sheet));
                    }
                }
                this.WorkSheets.Clear();
            }
            // mActiveSheet is not touched here; only the sheet collection and the modified flag
            // are reset.
            this.IsModified = false;
        }

        /// <summary>
        /// worksheet active
        /// </summary>
        /// <param name="sheet"></param>
        public void SetActiveWorkSheet(WorkSheet sheet,bool isLoad = false)
        {
            try
            {
                // A null sheet deactivates the cached active sheet, clears the cache and raises
                // the refresh-complete notice, which may run the linked-control default actions
                // armed by Open.
                if (sheet == null)
                {
                    if (this.mActiveSheet != null)
                    {
                        this.mActiveSheet.SetActivate(false);
                    }
                    this.mActiveSheet = null;
                    // notify to selection-window
                    this.NotifyOnRefreshComplete();
                    return;
                }
                // With a null collection nothing happens; otherwise the first sheet reporting
                // IsActive is deactivated, the loop stops, and the target is activated.
                if (this.WorkSheets != null)
                {
                    this.mActiveSheet = sheet;
                    foreach (WorkSheet s in this.WorkSheets)
                    {
                        if (s.IsActive)
                        {
                            s.SetActivate(false);
                            break;
                        }
                    }
                    // When the target was already active it is first deactivated by the loop and
                    // then reactivated here.
                    sheet.SetActivate(true);
                    this.mActiveSheet = sheet;
                    if (this.OnWorkSheetActivate != null)
                    {
                        WorkSheetActivateArgs args = new WorkSheetActivateArgs(this.mActiveSheet);
                        this.OnWorkSheetActivate(this, args);
                    }

                    // Every successful activation, including the one at the end of CreateDocument,
                    // marks the document as modified.
                    this.IsModified = true;
                }
            }
            catch (Exception ex)
            {
                // Errors from SetActivate or event handlers are logged and not rethrown, so
                // callers cannot tell activation failed.
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        public void SetActiveWorkSheet(string code, string name, bool isLoad = false)
        {
            try
            {
                // Looks up by name first and by key second; when nothing matches, the null sheet
                // takes the deactivate-all branch.
                WorkSheet sheet = this.getWorkSheet(code, name);
                this.SetActiveWorkSheet(sheet, isLoad);
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        /// <summary>
        /// Add a new sheet and change active sheet
        /// </summary>
        public WorkSheet AddWorkSheet(string code, string name, bool active)
        {
            // Creates the collection on demand so sheets can be added to a document that never
            // went through the constructor.
            if (this.WorkSheets == null)
            {
                this.WorkSheets = new KeyValueCollection();
            }
            string key = code;
            if (string.IsNullOrEmpty(key))
            {
                // An empty code gets a generated key built from the "WS" prefix by the collection.
                key = this.WorkSheets.GetUniqueKey("WS");
            }
            if (string.IsNullOrEmpty(name))
            {
                name = "Sheet";
            }
            // An empty name becomes "Sheet", and the collection then adjusts it so it does not
            // collide with existing names.
            name = this.WorkSheets.GetUniqueValue(name, false);
            WorkSheet sheet = new WorkSheet(key, name, this.WorkBookView);
            //add current sheet to worksheets
            this.WorkSheets.Add(sheet);
            // The created event fires before activation, so handlers can prepare the sheet view
            // before OnWorkSheetActivate.
            if (this.OnWorkSheetCreated != null)
            {
                this.OnWorkSheetCreated(this, new WorkSheetCreatedArgs(sheet));
            }
            if (active)
            {
                this.SetActiveWorkSheet(sheet);
            }
            // Marked modified even when the sheet is not activated.
            this.IsModified = true;
            return sheet;
        }
        /// <summary>
        /// Rename worksheet name
        /// </summary>
        public void RenameWorkSheet(string key, string name)
        {
            if (this.WorkSheets == null)
                return;
            if (string.IsNullOrEmpty(name))
                return;
            // Names containing any of : \ / ? * [ ] are rejected.
            string regstr = @"[:\\/?*\[\]]";
            if (System.Text.RegularExpressions.Regex.IsMatch(name, regstr))
            {
                // Each rejection switches tab dragging off, shows a localized message and leaves
                // the name unchanged.
                SetTabItemDragging(false);
                string SheetNameValidate = IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.MSG_SheetNameValidate;
                MessageBoxEx.Show(SheetNameValidate, IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.lblConditionWindow);
            }
            else if (name.Length > 31)
            {
                SetTabItemDragging(false);
                string SheetNameLengthCheck = IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.MSG_SheetNameLengthCheck;
                MessageBoxEx.Show(SheetNameLengthCheck, IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.lblConditionWindow);
            }
            else
            {
                // Duplicates are compared case-insensitively against every other sheet, so a sheet
                // may change only the casing of its own name. Example: renaming to "SALES" while
                // another sheet is named "Sales" is refused.
                foreach (WorkSheet sheet in this.WorkSheets.Where(x => x.Key != key))
                {
                    // Tab dragging is turned off on every pass, whenever at least one other sheet
                    // exists.
                    SetTabItemDragging(false);
                    if (sheet.Name.ToLower() == name.ToLower())
                    {
                        string SheetNameCheck = IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.MSG_SheetNameCheck;
                        MessageBoxEx.Show(SheetNameCheck, IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.lblConditionWindow);
                        return;
                    }

                }
                // An unknown key passes validation but changes nothing and shows no message.
                if (this.WorkSheets.ContainsKey(key))
                {
                    WorkSheet sheet = this.WorkSheets[key] as WorkSheet;
                    sheet.Name = name;
                }
            }
        }
        /// <summary>
        /// To Make sheet name change function inactivate
        /// </summary>
        /// <param name="isDragging"></param>
        private void SetTabItemDragging(bool isDragging)
        {
            // When WorkBookView is null or is not a WorkBookUI, the cast yields null and the
            // resulting exception is swallowed, so the call does nothing.
            try
            {
                (this.WorkBookView as MCV.UI.WorkBookUI).FTabPannel.Dragging = isDragging;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Remove WorkSheet
        /// </summary>
        public void RemoveWorkSheet(string name)
        {
            // The parameter is used as a key, not a display name, and an unknown key is ignored.
            if (this.WorkSheets == null)
                return;
            if (this.WorkSheets.ContainsKey(name))
            {
                // The position is captured before removal so a neighbour can be chosen afterwards.
                int index = this.WorkSheets.IndexOf(name);
                WorkSheet wSheet = this.WorkSheets[name] as WorkSheet;
                //delete from worksheets
                this.WorkSheets.RemoveKey(name);
                // The delete event fires after the sheet leaves the collection but before it is
                // released.
                if (this.OnWorkSheetDeleted != null)
                {
                    this.OnWorkSheetDeleted(this, new WorkSheetDeletedArgs(wSheet));
                }
                //delete controls in active sheet
                wSheet.Release();
                // Only removing the active sheet changes activation. Example: with sheets A, B, C,
                // removing B (index 1) activates A at index 0; removing A (index 0) activates B,
                // which has become index 0.
                if (wSheet.IsActive)
                {
                    if (this.WorkSheets.Count > 0)
                    {
                        if (index > 0)
                        {
                            wSheet = this.WorkSheets[index - 1] as WorkSheet;
                        }
                        else
                        {
                            wSheet = this.WorkSheets[0] as WorkSheet;
                        }
                        this.SetActiveWorkSheet(wSheet);
                    }
                }
                // Set only when a sheet was actually removed.
                this.IsModified = true;
            }
        }
        /// <summary>
        /// Copy worksheet
        /// </summary>
        /// <param name="sheet"></param>
        public void CloneWorkSheet(global::MCV.Model.WorkSheet sheet)
        {
            // Copies a sheet by an XML round trip, so the new sheet receives fresh control objects
            // instead of references to the source controls.
            try
            {
                global::MCV.Model.Document tempdoc = new Document();
                // The temporary sheet shares the source's control list; its key and value exist
                // only inside the temporary XML.
                global::MCV.Model.WorkSheet tempsheet = new WorkSheet();
                tempsheet.Key = this.WorkSheets.GetUniqueKey("WS");
                tempsheet.Value = this.WorkSheets.GetUniqueValue(sheet.Value, true);
                tempdoc.WorkSheets.Add(tempsheet);
                tempsheet.Controls = sheet.Controls;
                string xml = tempdoc.Serialize();
                // The real copy is added under a generated key, with the source's Value adjusted
                // by AddWorkSheet to be unique, and becomes the active sheet.
                tempsheet = this.AddWorkSheet(string.Empty, sheet.Value, true);
                // Parsing the temporary XML yields new control instances, which are gathered into
                // a list and added to the new sheet.
                tempdoc = global::MCV.Model.Document.DeSerialize(xml);
                List<global::MCV.Model.BaseControlModel> list = new List<global::MCV.Model.BaseControlModel>();
                foreach (BaseControlModel item in ((global::MCV.Model.WorkSheet)tempdoc.WorkSheets[0]).Controls)
                {
                    list.Add(item);
                }
                tempsheet.AddControl(list);
                this.IsModified = true;
                // The source size is copied after the controls are added.
                tempsheet.Size = sheet.Size;
            }
            catch (Exception ex)
            {
                // Errors are only logged; a failure after AddWorkSheet leaves the new, possibly
                // empty sheet in the document.
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        /// <summary>
        /// get work sheet size
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public double getWorkSheetSize(string name)
        {
            // Sheet names are compared exactly, including case, unlike the case-insensitive
            // getWorkSheet.
            if (string.IsNullOrEmpty(name))
                return 0;
            if (this.WorkSheets != null)
            {
                if (this.WorkSheets.Count == 0)
                    return 0;
                WorkSheet sheet = null;
                foreach (WorkSheet ws in this.WorkSheets)
                {
                    if (ws.Name == name)
                    {
                        sheet = ws;
                        break;
                    }
                }
                if (sheet != null)
                {
                    return sheet.Size;
                }
                // With no matching name the active sheet's size is returned; an empty name, null
                // collection or no sheets give 0.
                if (this.ActiveSheet != null)
                    return this.ActiveSheet.Size;
            }
            return 0;
        }


        /// <summary>
        /// Determine whether it has the worksheet
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool HasWorkSheet(string code, string name)
        {
            if (this.WorkSheets != null)
            {
                // True when code is an existing key or when any sheet name equals name ignoring
                // case.
                if (this.WorkSheets.ContainsKey(code))
                {
                    return true;
                }
                foreach (MCV.Model.WorkSheet sheet in this.WorkSheets)
                {
                    if (sheet.Name.ToLower() == name.ToLower())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public WorkSheet getWorkSheet(string name)
        {
            if (this.WorkSheets != null)
            {
                foreach (WorkSheet sheet in this.WorkSheets)
                {
                    // Returns the first sheet, in collection order, whose name equals name
                    // ignoring case, or null when none does.
                    if (sheet.Name.ToLower() == name.ToLower())
                    {
                        return sheet;
                    }
                }
            }
            return null;
        }

        public WorkSheet getWorkSheet(string code, string name)
        {
            if (this.WorkSheets != null)
            {
                // A name match wins over the key. Example: code "WS1" with name "Sheet2" returns
                // the sheet named "sheet2" even when WS1 is a different sheet.
                foreach (WorkSheet sheet in this.WorkSheets)
                {
                    if (sheet.Name.ToLower() == name.ToLower())
                    {
                        return sheet;
                    }
                }
                if (this.WorkSheets.ContainsKey(code))
                {
                    return this.WorkSheets[code] as WorkSheet;
                }
            }
            return null;
        }

        #region getControl
        /// <summary>
        /// get control by name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public BaseControlModel getControl(string name)
        {
            // Searches sheets in order and returns the first control whose Name equals name
            // exactly, including case.
            if (this.WorkSheets == null)
            {
                return null;
            }

            foreach (WorkSheet sheet in this.WorkSheets)
            {
                // A null sheet, a null control list or a null control entry ends the whole search
                // with null instead of moving on to the next one.
                if (sheet == null)
                {
                    return null;
                }

                if (sheet.Controls == null)
                {
                    return null;
                }

                foreach (BaseControlModel cm in sheet.Controls)
                {
                    if (cm == null)
                    {
                        return null;
                    }

                    if (cm.Name != null)
                    {
                        if (cm.Name.Equals(name))
                        {
                            return cm;
                        }
                    }
                }
            }

            return null;
        }
        #endregion
        #region getUniqueControlName
        /// <summary>
        /// Unique ControlName
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string getUniqueControlName(string name)
        {
            return getUniqueControlName(name, null);
        }
        // Gathers every control Value from all sheets into a KeyValueCollection and tests
        // candidates against it with ContainsKey.
        public string getUniqueControlName(string name, string existsName)
        {
            KeyValueCollection nameList = new KeyValueCollection();
            foreach (WorkSheet sh in WorkSheets)
            {
                foreach (KeyValueItem item in sh.Controls)
                {
                    if (item.Value != null)
                    {
                        nameList.Add(item.Value);
                    }
                }
            }
            // Dropping existsName lets a control keep its current name when that name is requested
            // again.
            if (!string.IsNullOrEmpty(existsName))
            {
                nameList.RemoveKey(existsName);
            }

            string newName = name;
            int i = 0;
            // Appends 1, 2, ... to the original base name until a free name is found. Example:
            // with "Label" and "Label1" taken, the result is "Label2".
            while (nameList.ContainsKey(newName))
            {
                i++;
                newName = name + i.ToString();
            }
            return newName;
        }
        #endregion
        #region getUniqueWorkSheetName
        /// <summary>
        /// Unique WorkSheetName
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string getUniqueWorkSheetName(string name, string existsName)
        {
            // Same numbering scheme as getUniqueControlName, applied to sheet Values instead of
            // control Values.
            KeyValueCollection nameList = new KeyValueCollection();
            foreach (WorkSheet sh in WorkSheets)
            {
                if (sh.Value != null)
                {
                    nameList.Add(sh.Value);
                }
            }
            if (!string.IsNullOrEmpty(existsName))
            {
                nameList.RemoveKey(existsName);
            }
            string newName = name;
            int i = 0;
            while (nameList.ContainsKey(newName))
            {
                i++;
                newName = name + i.ToString();
            }
            return newName;
        }
        #endregion
        /// <summary>
        /// CreateControl
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public BaseControlModel CreateControl(Type t)
        {
            // Targets the active sheet; when there is none the result is null.
            return CreateControl(t, this.ActiveSheet);
        }
        /// <summary>
        /// CreateControl
        /// </summary>
        /// <param name="t"></param>
        /// <param name="sheet"></param>
        /// <returns></returns>
        public BaseControlModel CreateControl(Type t, WorkSheet sheet)
        {
            // The document is marked modified before the sheet check, so even a call that creates
            // nothing sets IsModified.
            this.IsModified = true;
            if (sheet != null)
                return sheet.CreateControl(t);
            return null;
        }

        [XmlIgnore]
        [Browsable(false)]
        public OptionSetting Setting { get; set; }

        // Collects every control on every sheet that implements IDataSourceSupport, in sheet
        // order.
        public List<IDataSourceSupport> getDataSourceControlList()
        {
            List<IDataSourceSupport> t = new List<IDataSourceSupport>();
            foreach (WorkSheet sheet in this.WorkSheets)
            {
                foreach (BaseControlModel cm in sheet.Controls)
                {
                    if (cm is IDataSourceSupport)
                    {
                        t.Add(cm as IDataSourceSupport);
                    }
                }
            }
            return t;
        }
        /// <summary>
        /// rename datasource name
        /// </summary>
        /// <param name="name"></param>
        /// <param name="newName"></param>
        public void RenameDataSourceName(string name, string newName)
        {
            try
            {
                // Each control whose data source key equals name gets newName; a control without a
                // data source throws, and the controls after it are left unchanged.
                List<IDataSourceSupport> list = this.getDataSourceControlList();
                foreach (IDataSourceSupport control in list)
                {
                    if (control._DataSource.Key == name)
                    {
                        control._DataSource.Key = newName;
                    }
                }
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        #region IDisposable Support
        // Standard dispose pattern; the flag makes repeated Dispose calls return immediately.
        private bool disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
            }
            disposed = true;
        }
        #endregion


        /// <summary>
        /// Save template
        /// </summary>
        /// <returns></returns>
        public string getUserCondition()
        {
            // Covers only the active sheet; each control supplies its own condition model, and
            // null results are skipped.
            try
            {
                if (this.ActiveSheet == null)
                    return string.Empty;
                List<UserConditionModel> list = new List<UserConditionModel>();
                UserConditionModel model = null;
                foreach (BaseControlModel item in this.ActiveSheet.Controls)
                {
                    model = item.getUserCondition();
                    if (model != null)
                    {
                        list.Add(model);
                    }
                }
                UserConditionModel[] conditions = list.ToArray();
                // The conditions are written as a JSON array; a missing active sheet or any error
                // gives an empty string.
                return JsonHelper.JsonSerializer(conditions);
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
                return string.Empty;
            }
        }
        /// <summary>
        /// Open template
        /// </summary>
        /// <param name="json"></param>
        public void setUserCondition(string json)
        {
            try
            {
                BaseControlModel item;
                // Controls are looked up by NAME across all sheets, not just the active one, and
                // names without a matching control are skipped.
                UserConditionModel[] items = JsonHelper.JsonDeserialize<UserConditionModel[]>(json);
                if (items != null)
                {
                    foreach (UserConditionModel model in items)
                    {
                        item = this.getControl(model.NAME);
                        if (item != null)
                        {
                            item.setUserCondition(model);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unreadable JSON or a failing control is logged and stops processing of the
                // remaining entries.
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }


        #region ControlEvent



        // Each Notify and Raise method below checks for subscribers and invokes them synchronously
        // on the calling thread.
        public event EventHandler<ModelUpdatedArgs> OnModelUpdated;
        public void NotifyOnModelUpdated()
        {
            if (this.OnModelUpdated != null)
            {
                this.OnModelUpdated(this, new ModelUpdatedArgs());
            }
        }
        public event EventHandler<WorkSheetCreatedArgs> OnWorkSheetCreated;
        public event EventHandler<WorkSheetDeletedArgs> OnWorkSheetDeleted;

        public event EventHandler<WorkSheetActivateArgs> OnWorkSheetActivate;

        public event EventHandler<DocumentModeChangeArgs> OnDocumentModeChanged;

        public event EventHandler<ConditionControlLoadCompletedArgs> OnSheetActiveCompleted;

        public event EventHandler<ControlArgs> OnControlClick;
        public event EventHandler<ControlArgs> OnControlValueChange;
        public void RaiseOnControlClick(object sender, ControlArgs args)
        {
            if (this.OnControlClick != null)
                this.OnControlClick(sender, args);
        }
        public void RaiseOnControlValueChange(object sender, ControlArgs args)
        {
            if (this.OnControlValueChange != null)
                this.OnControlValueChange(sender, args);
        }

        public event EventHandler<SelectionChangeEventArgs> OnSelectionChanged;
        public void NotifyOnSelectionChanged(SelectionChangeEventArgs arg)
        {
            if (this.OnSelectionChanged != null)
            {
                this.OnSelectionChanged(this, arg);
            }
        }

        public event EventHandler<DataBindEndArgs> OnDataBindEnd;
        public void NotifyOnDataBindEnd(DataBindEndArgs arg)
        {
            if (arg.Control != null)
            {
                // Logs the control name and the record count with N0 formatting, e.g. 12345
                // appears as "12,345rows" under a culture that groups with commas.
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Trace, string.Format("{0},{1:N0}rows", arg.Control.Name, arg.RecordCount));
            }
            if (this.OnDataBindEnd != null)
            {
                this.OnDataBindEnd(this, arg);
            }
        }

        public event EventHandler<EventArgs> OnShowPropertyWindow;
        public void NotifyOnShowPropertyWindow()
        {
            if (this.OnShowPropertyWindow != null)
            {
                this.OnShowPropertyWindow(this, new EventArgs());
            }
        }

        public event EventHandler<RefreshCompleteEventArgs> OnRefreshComplete;
        // Logs the refresh source, success flag and message, then raises OnRefreshComplete; this
        // overload does not touch OnSheetActiveCompleted or the load flag.
        public void NotifyOnRefreshComplete(RefreshCompleteEventArgs arg)
        {
            IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Trace, string.Format("Type:{0}, Success:{1}, Error:{2}", arg.RefreshSource, arg.Success, arg.Message));
            if (this.OnRefreshComplete != null)
            {
                this.OnRefreshComplete(this, arg);
            }
        }
        public void NotifyOnRefreshComplete()
        {
            IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Trace, "OnConditionControlLoadCompleted");
            // Raises OnSheetActiveCompleted and, only on the first call after a successful Open,
            // runs the default actions of linked controls.
            if (this.OnSheetActiveCompleted != null)
            {
                this.OnSheetActiveCompleted(this, new ConditionControlLoadCompletedArgs());
            }

            if (_loadCompletedFlag)
            {
                ExecuteDefaultActionLinkedControl();
                // The flag is cleared after the actions finish, so later refresh notices do not
                // repeat them.
                _loadCompletedFlag = false;
            }
        }

        // Armed at the end of Open and cleared after the default actions run once.
        private bool _loadCompletedFlag = false;

        private void ExecuteDefaultActionLinkedControl()
        {
            try
            {
                // Only roots whose ControlValue is an empty string start a cascade; a root with a
                // value is skipped together with all of its descendants.
                List<LinkedControlModel> rootList = LinkedControlList.GetRootLinkedControls();

                foreach (var item in rootList)
                {
                    if(item.Control.ControlValue == "")ExecuteDefaultActionLinkedControl(item, true);
                }
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        // A node without children runs nothing, not even its own action when it is a root; a
        // child's action is run by its parent's loop.
        private void ExecuteDefaultActionLinkedControl(LinkedControlModel item, bool isRoot)
        {
            try
            {
                if (item.Childs == null) return;
                if (item.Childs.Count() == 0) return;

                if (isRoot) item.Control.ExcuteDefaultAction("");
                foreach (var child in item.Childs.Values)
                {
                    {
                        // Example: root R with child A, and A with child B, runs R, then A, then B
                        // from the recursive call for A.
                        child.Control.ExcuteDefaultAction("");
                        ExecuteDefaultActionLinkedControl(child, false);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the remaining siblings at this level only; the caller's loop
                // continues with its next child.
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public void OnSheetActiveComplete()
        {

        }

        #endregion


        // Native window handle of the property window, kept only at run time.
        [XmlIgnore]
        public IntPtr PropertyWindowHandle { get; set; }

        // Returns each distinct language code of the controls as a key with an empty string value,
        // which is the dictionary shape SetLabelText reads.
        public Dictionary<string, string> GetLabelLanguageCode()
        {
            Dictionary<string, string> labelLanguageCodeList = new Dictionary<string, string>();

            {
                if (WorkSheets != null)
                {
                    foreach (WorkSheet ws in this.WorkSheets)
                    {
                        if (ws.Controls == null) continue;
                        foreach (BaseControlModel control in ws.Controls)
                        {
                            if (control is ILanguageSupport)
                            {
                                try
                                {
                                    // A null language code makes ContainsKey throw; the exception
                                    // is swallowed and that control is skipped.
                                    if (!labelLanguageCodeList.ContainsKey(((ILanguageSupport)control).LanguageCode)) labelLanguageCodeList.Add(((ILanguageSupport)control).LanguageCode, "");
                                }
                                catch { }
                            }
                        }
                    }
                }
            }

            return labelLanguageCodeList;
        }

        // Copies a text into every language-aware control whose non-empty code appears in
        // Languages; controls with other codes keep their current text.
        public void SetLabelText(Dictionary<string, string> Languages)
        {

            if (WorkSheets != null)
            {
                foreach (WorkSheet ws in this.WorkSheets)
                {
                    if (ws.Controls == null) continue;
                    foreach (BaseControlModel control in ws.Controls)
                    {
                        try
                        {
                            ILanguageSupport label = control as ILanguageSupport;
                            if (label != null && !string.IsNullOrEmpty(label.LanguageCode))
                            {
                                if (Languages.ContainsKey(label.LanguageCode))
                                {
                                    label.LanguageText = Languages[label.LanguageCode];
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
        }

        // Static, so its value is shared by every Document instance and reset by each successful
        // DeSerialize, including the one inside CloneWorkSheet.
        public static string PrevSheetName = "";
    }
}
