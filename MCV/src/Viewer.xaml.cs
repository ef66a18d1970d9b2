/*
 * Hosts a workbook document inside a WPF user control and gives callers ways to load document XML
 * or delimited sheet text, switch the active sheet, and read or write control properties by
 * control name. Lookups by control name walk every sheet of the Document held in WorkBook.Model
 * and then every control on each sheet, matching on Name. Property writes go through
 * SetPropertyDispatcher so they run on the UI thread, and compound names such as Docking.Left or
 * Border are folded into their owning style object first. Edits to the model, such as C1 sheet
 * text or condition controls, are serialized and fed back through LoadDocument, which reopens the
 * model and reinitializes the workbook view. A property window is created on demand and keeps its
 * selection in step with the model while it is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Resources;
using MCV.MATRIX;
using MCV.Common;
using MCV.UI;
using MCV.Model;
using MCV.Controls;
using MCV.Collection;
using System.Reflection;
using System.Xml.Serialization;
using ZENRELIO = IXRIRIA.ZENRELIO;


namespace MCV
{
    public partial class Viewer : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Signature of the command callback given to the drill bar in the constructor; OnCommand
        /// matches it and forwards every command to MATRIXViewer.
        /// </summary>
        public delegate void evtCommand(enCommandType commandType, object value);

        private System.Windows.Point _ptStart;
        /// <summary>
        /// SetActiveWorkSheet sets this to true when the BackSheetName sheet is shown in grid row
        /// 1, and to false after a normal sheet is activated.
        /// </summary>
        public bool IsBackSheetSelected { get; set; }
        /// <summary>
        /// Re-raised from WorkBook.OnControlEvent through the handler attached in the constructor,
        /// with the original sender kept.
        /// </summary>
        public event EventHandler<MCV.Model.ControlArgument> OnControlEvent;

        /// <summary>
        /// SetActiveWorkSheet treats this sheet name specially: it hides grid row 2 and shows row 1
        /// instead of activating a model sheet.
        /// </summary>
        public const string BackSheetName = "DetailSheet";
        /// <summary>
        /// Pixel height given to grid row 0 when the title is visible, and to row 1 when the back
        /// sheet is shown.
        /// </summary>
        public const int TitleHeight = 30;
        public const int BackSortHeight = 32;

        #region 公開メソッド プロパティ

        private string titleText;
        /// <summary>
        /// The value is only stored; setting it changes no layout, unlike TitleVisibility.
        /// </summary>
        public string TitleText
        {
            get { return titleText; }
            set { titleText = value; }
        }

        private bool titleVisibility;
        public bool TitleVisibility
        {
            get { return titleVisibility; }
            // True gives grid row 0 a fixed height of TitleHeight pixels, and false collapses it
            // to zero. The getter returns the last value set.
            set
            {
                titleVisibility = value;
                if (titleVisibility)
                {
                    GridExpand(0, TitleHeight, GridUnitType.Pixel);
                }
                else
                {
                    GridCollapsed(0, GridUnitType.Pixel);
                }
            }
        }

        public string UserCode { get; set; }

        public string ReportCode { get; set; }

        /// <summary>
        /// This is the same object as WorkBook.Model, and every lookup in this class reads sheets
        /// and controls through it.
        /// </summary>
        public Document Document
        {
            get
            {
                return WorkBook.Model;
            }
        }

        /// <summary>
        /// The getter also copies the workbook's control host into the static GlobalMATRIXViewer,
        /// so the static value follows the last instance whose getter ran. The setter does not
        /// update it.
        /// </summary>
        public IControlHostView MATRIXViewer
        {
            get
            {
                GlobalMATRIXViewer = WorkBook.ControlHost;
                return WorkBook.ControlHost;
            }
            set
            {
                WorkBook.ControlHost = value;
            }
        }
        /// <summary>
        /// Shared by all Viewer instances and assigned only by the MATRIXViewer getter.
        /// </summary>
        public static IControlHostView GlobalMATRIXViewer { get; set; }
        public BookInfoModel BookInfo { get; set; }
        /// <summary>
        /// 現在のシート上にある指定したコントロールを選択する
        /// </summary>
        public void ControlFocus(string id)
        {
            // Every control whose Name equals id gets focus, on every sheet, so when names repeat
            // the last match ends up holding focus. Any exception during the walk is logged
            // instead of being thrown.
            try
            {
                if (Document != null && Document.WorkSheets != null)
                {
                    foreach (WorkSheet sheet in Document.WorkSheets)
                    {
                        // Sheets without a control collection are skipped rather than treated as
                        // errors.
                        if (sheet.Controls == null) continue;
                        foreach (BaseControlModel control in sheet.Controls)
                        {
                            if(control.Name != null && control.Name == id)
                            {
                                control.UIElement.Focus();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.error, ex.ToString());

            }
        }
        /// <summary>
        /// Pushes a new linked-cell value into each ILinkedCellSupport control named id. When value
        /// is null, the value is read from MATRIXViewer at the control's LinkedCell range;
        /// otherwise the given string is used. No try/catch surrounds this walk, so errors reach
        /// the caller.
        /// </summary>
        public void UdpateLinkedValue(string id, string value =null)
        {
            if (Document != null && Document.WorkSheets != null)
            {
                foreach (WorkSheet sheet in Document.WorkSheets)
                {
                    if (sheet.Controls == null) continue;
                    foreach (BaseControlModel control in sheet.Controls)
                    {
                        if(control.Name != null && control.Name == id)
                        {
                            if(control is ILinkedCellSupport)
                            {
                                // The three combo model types have LinkedCellValue2 cleared to an
                                // empty string before the new value is set. Other linked-cell
                                // controls only get setLinkedCellValue.
                                if(control is SelectComboBoxModel)
                                {
                                    (control as SelectComboBoxModel).LinkedCellValue2 = "";
                                }
                                if (control is MultiComboBoxModel)
                                {
                                    (control as MultiComboBoxModel).LinkedCellValue2 = "";
                                }
                                if (control is TreeComboBoxModel)
                                {
                                    (control as TreeComboBoxModel).LinkedCellValue2 = "";
                                }
                                if (value == null)
                                    (control as ILinkedCellSupport).setLinkedCellValue(MATRIXViewer.getRangeValue((control as ILinkedCellSupport).LinkedCell));
                                else
                                    (control as ILinkedCellSupport).setLinkedCellValue(value);
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Delegates to the workbook, passing isSelectedAll through unchanged.
        /// </summary>
        public void RefreshData(string id,bool isSelectedAll =false)
        {
            WorkBook.ControlRefresh(id, isSelectedAll);
        }
        /// <summary>
        /// Sets a property by name through InvokeHelper on the UI thread. From another thread it
        /// queues the work with BeginInvoke and blocks on an AutoResetEvent until that work has
        /// run, so the call still behaves synchronously. On the UI thread it sets the value
        /// directly. Exceptions on the calling side are logged, not thrown.
        /// </summary>
        public void SetPropertyDispatcher(object obj, string name, object value)
        {
            try
            {
                // CheckAccess is false off the dispatcher thread. Waiting on the event from the UI
                // thread itself would block the dispatcher that must run the queued work, so that
                // case takes the direct branch below.
                if (!this.Dispatcher.CheckAccess())
                {
                    System.Threading.AutoResetEvent evt = new System.Threading.AutoResetEvent(false);
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            ZENRELIO.Core.Util.InvokeHelper.SetPropertyValue(obj, name, value);
                        }
                        finally
                        {
                            // The event is set once SetPropertyValue returns or throws. An
                            // exception thrown inside the lambda is still raised on the
                            // dispatcher thread.
                            evt.Set();
                        }
                    }));
                    // Blocks the caller until the queued lambda signals, so the property has been
                    // set before this method returns.
                    evt.WaitOne();
                }
                else
                    ZENRELIO.Core.Util.InvokeHelper.SetPropertyValue(obj, name, value);
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.error, ex.ToString());
            }
        }
        /// <summary>
        /// Finds the first worksheet whose Name equals sheetName and sets the named property on it
        /// through SetPropertyDispatcher. The loop stops at the first match.
        /// </summary>
        public void SetControlSheetProperty(string sheetName, string name, object value)
        {
            WorkSheet sheet = null;
            if (Document != null && Document.WorkSheets != null)
            {
                foreach (WorkSheet workSheet in Document.WorkSheets)
                {
                    if (workSheet.Name == sheetName)
                    {
                        sheet = workSheet;
                         
                        // Dispatched so that a caller on a worker thread still sets the sheet
                        // property on the UI thread.
                        SetPropertyDispatcher(sheet, name, value);
                        break;
                    }
                }
            }
            if(sheet == null)
            {
                SetPropertyDispatcher(sheet, name, value);
            }
        }

        /// <summary>
        /// Sets a property on the first control whose Name equals id, converting the incoming value
        /// first. Style controls also get the value applied to their FontStyle. Names that address
        /// part of a composite property (Border, BorderColor, Docking.*, Font, ForegroundColor)
        /// edit the control's current BorderStyle, Docking or FontStyle object, and that whole
        /// object is then written back under its own name. Enum-typed names are parsed from their
        /// string form.
        /// </summary>
        public void SetControlProperty(string id, string Name, object value)
        {
            if (Document != null && Document.WorkSheets != null)
            {
                foreach (WorkSheet sheet in Document.WorkSheets)
                {
                    if (sheet.Controls == null) continue;
                    foreach (BaseControlModel control in sheet.Controls)
                    {
                        if (control.Name != null && control.Name == id)
                        {
                            object objValue = null;
                            BaseStyleControlModel basePropertieStyle = control as BaseStyleControlModel;
                            if (basePropertieStyle != null)
                            {
                                // Any name containing "color", in any letter case, is treated as a
                                // color string and wrapped in ColorEx. For example, BorderColor
                                // matches, while Text passes through unchanged.
                                if (0 <= Name.ToLower().IndexOf("color"))
                                    objValue = new ColorEx((string)value);
                                else objValue = value;
                                SetPropertyDispatcher(basePropertieStyle.FontStyle, Name, objValue);
                                // Runs the FontStyle setter again with the same object after one
                                // of its members changed.
                                SetPropertyDispatcher(basePropertieStyle, "FontStyle", basePropertieStyle.FontStyle);
                            }
                            // Reset so the composite branches below start from no value.
                            objValue = null;
                            if (Name == "Border" || Name == "BorderColor")
                            {
							    // The existing BorderStyle object is fetched and edited in place,
							    // then written back as a whole by the generic set at the end.
							    objValue = ZENRELIO.Core.Util.InvokeHelper.GetPropertyValue(control, "BorderStyle");
                                switch (Name)
                                {
                                    case "Border":
                                        // A comma list gives the four sides in Thickness order:
                                        // left, top, right, bottom. For example, "1,2,1,2" gives
                                        // left 1, top 2, right 1, bottom 2, while a single number
                                        // such as "2" gives 2 on every side.
                                        if (value.ToString().Contains(","))
                                        {
                                            string[] aryValues = value.ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                                            ((BorderStyle)objValue).Border = new Thickness(Convert.ToDouble(aryValues[0]), Convert.ToDouble(aryValues[1]), Convert.ToDouble(aryValues[2]), Convert.ToDouble(aryValues[3]));
                                        }
                                        else
                                        {
                                            ((BorderStyle)objValue).Border = new Thickness(Convert.ToDouble(value));
                                        }
                                        break;
                                    case "BorderColor":
                                        ((BorderStyle)objValue).BorderColor = new ColorEx((string)value);
                                        break;
                                }
                                // From here on the call targets the BorderStyle property with the
                                // edited object.
                                value = objValue;
                                Name = "BorderStyle";
                            }
                            else if (Name == "ContentAlignment")
                            {
                                // The string must be a member name of
                                // System.Drawing.ContentAlignment, for example "MiddleLeft".
                                // Enum.Parse throws on anything else, and because this method has
                                // no catch, the exception reaches the caller.
                                value = (System.Drawing.ContentAlignment)Enum.Parse(typeof(System.Drawing.ContentAlignment), value.ToString());
                            }
                            else if (Name.Contains("Docking"))
                            {
                                objValue = ZENRELIO.Core.Util.InvokeHelper.GetPropertyValue(control, "Docking");
                                switch (Name)
                                {
                                    // The boolean sides need a real bool value; the cast
                                    // (bool)value throws when given a string such as "true".
                                    case "Docking.Bottom":
                                        ((Docking)objValue).Bottom = (bool)value;
                                        break;
                                    case "Docking.HoldSize":
                                        ((Docking)objValue).HoldSize = (bool)value;
                                        break;
                                    case "Docking.Left":
                                        ((Docking)objValue).Left = (bool)value;
                                        break;
                                    case "Docking.Margin":
                                        // Same comma-list or single-number rule as Border above.
                                        if (value.ToString().Contains(","))
                                        {
                                            string[] aryValues = value.ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                                            ((Docking)objValue).Margin = new Thickness(Convert.ToDouble(aryValues[0]), Convert.ToDouble(aryValues[1]), Convert.ToDouble(aryValues[2]), Convert.ToDouble(aryValues[3]));
                                        }
                                        else
                                        {
                                            ((Docking)objValue).Margin = new Thickness(Convert.ToDouble(value));
                                        }
                                        break;
                                    case "Docking.Right":
                                        ((Docking)objValue).Right = (bool)value;
                                        break;
                                    case "Docking.Top":
                                        ((Docking)objValue).Top = (bool)value;
                                        break;
                                }
                                value = objValue;
                                Name = "Docking";
                            }
                            else if (Name == "Font" || Name == "ForegroundColor")
                            {
                                // Font and ForegroundColor edit the control's existing
                                // FontStyleEx, which is then written back as FontStyle.
                                objValue = ZENRELIO.Core.Util.InvokeHelper.GetPropertyValue(control, "FontStyle");
                                switch (Name)
                                {
                                    case "Font":
                                        // Font takes comma-separated Key=Value parts. For example,
                                        // "Name=X,Size=12" sets FontName to X and FontSize to
                                        // 12.0. Parts are matched with Contains, the Name test
                                        // runs first, and any other part is ignored.
                                        string[] aryFont = value.ToString().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);                                        
                                        for (int i = 0, cnt = aryFont.Length; i < cnt; i++)
                                        {
                                            string strValue = null;
                                            if (aryFont[i].Contains("Name"))
                                            {
                                                // Everything after the first '=' is kept. When there
                                                // is no '=', IndexOf gives -1, the start becomes 0,
                                                // and the whole part is used.
                                                strValue = aryFont[i].Substring(aryFont[i].IndexOf("=") + 1);
                                                ((FontStyleEx)objValue).FontName = strValue;
                                            }
                                            else if (aryFont[i].Contains("Size"))
                                            {
                                                strValue = aryFont[i].Substring(aryFont[i].IndexOf("=") + 1);
                                                ((FontStyleEx)objValue).FontSize = Convert.ToDouble(strValue);
                                            }
                                        }
                                        break;
                                    case "ForegroundColor":
                                        
                                        ((FontStyleEx)objValue).Color = new ColorEx((string)value);
                                        break;
                                }
                                value = objValue;
                                Name = "FontStyle";
                            }
                            else if (Name == "FilterOption")
                            {
                                // Parsed the same way as ContentAlignment: the value must be a
                                // case-sensitive member name, or an exception is thrown.
                                value = (enFilterOption)Enum.Parse(typeof(enFilterOption), value.ToString());
                            }
                            else if (Name == "FilterTarget")
                            {
                                value = (enFilterTargetOption)Enum.Parse(typeof(enFilterTargetOption), value.ToString());
                            }
                            // One generic write serves every path; the branches above only turned
                            // Name and value into what this call needs.
                            SetPropertyDispatcher(control, Name, value);
                            // Only a direct Text write pushes the new text to the control's linked
                            // cell.
                            if (Name == "Text")
                            {
                                control.UpdateLinkedCell();
                            }

                            // Stops after the first control named id, even if a later sheet holds
                            // the same name.
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the named property of the first control whose Name equals id. It returns null
        /// when no control matches or the document has no sheets, so a null result doesn't
        /// distinguish a missing control from a null property value.
        /// </summary>
        public object GetControlProperty(string id, string Name)
        {            
            if (Document != null && Document.WorkSheets != null)
            {
                foreach (WorkSheet sheet in Document.WorkSheets)
                {
                    if (sheet.Controls == null) continue;
                    foreach (BaseControlModel control in sheet.Controls)
                    {
                        if (control.Name != null && control.Name == id)
                        {
                            return ZENRELIO.Core.Util.InvokeHelper.GetPropertyValue(control, Name);
                        }
                    }
                }
            }
            return null;
        }

        public object BookWindow { get; set; }
        #endregion

        /// <summary>
        /// Builds the control, switches the model to run mode, wires the drill bar and model
        /// events, and merges this assembly's resource template so ConditionStyle can be found. Any
        /// exception is logged and the constructor returns normally, leaving the later steps
        /// undone.
        /// </summary>
        public Viewer()
        {
            try
            {
                InitializeComponent();

                // Runs the model as a viewer, not a designer; LoadDocument sets this again after
                // each Open.
                WorkBook.Model.IsDesignMode = false;

                drilBar.evtCommand = new evtCommand(OnCommand);

                // Each time the control gets focus, the host is asked to refresh its sheet name.
                this.GotFocus += (s, e) =>
                {
                    WorkBook.ControlHost.SheetNameChange();
                };


                // At construction the field is still false, so this runs the setter once to
                // collapse the title row to zero height.
                if (!TitleVisibility)
                    TitleVisibility = false;

                ResourceDictionary resourceDictionary = new ResourceDictionary();
                // AssemblyName.ToString gives the full display name, which forms the assembly part
                // of the component URI.
                string queryString = Assembly.GetExecutingAssembly().GetName().ToString();
                resourceDictionary.Source = new Uri("/" + queryString + ";component/Resources/ResourceTemplate.xaml", UriKind.RelativeOrAbsolute);
                this.Resources.MergedDictionaries.Add(resourceDictionary);

                // FindResource throws if ConditionStyle is missing, and the catch below logs it.
                // This line must follow the merge above so the template's key can be found.
                this.Style = (Style)this.FindResource("ConditionStyle");

                WorkBook.Model.OnShowPropertyWindow += new EventHandler<EventArgs>(Model_OnShowPropertyWindow);
                WorkBook.Model.OnSelectionChanged += new EventHandler<Model.SelectionChangeEventArgs>(Model_OnSelectionChanged);
                // Forwards workbook control events to subscribers of this viewer's OnControlEvent;
                // nothing is raised when there are no subscribers.
                WorkBook.OnControlEvent += (s, e) =>
                {
                    if (OnControlEvent != null)
                        OnControlEvent(s, e);
                };
            }
            catch(Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.error, ex.ToString());
            }
            
        }


        private void Model_OnShowPropertyWindow(object sender, EventArgs e)
        {
            ShowPropertyWindow();
        }

        /// <summary>
        /// The property window follows the selection only in designer mode. Selected items are
        /// passed in as an array, and an empty selection shows the active sheet instead.
        /// </summary>
        private void Model_OnSelectionChanged(object sender, Model.SelectionChangeEventArgs e)
        {
            try
            {
                if (WorkBook.ControlHost.IsDesignerMode)
                {
                    if (e.SelectedItems.Count > 0)
                    {
                        object[] value = e.SelectedItems.ToArray();
                        setPropertieObject(value);
                    }
                    else
                    {
                        setPropertieObject(WorkBook.Model.ActiveSheet);
                    }
                }
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.error, ex.ToString());
            }
        }
        public PropertyWindow PropertyWindow
        {
            get { return mPropertyWin; }
        }
        /// <summary>
        /// Returns the current property window, or null before it has been opened and after it has
        /// been closed.
        /// </summary>
        public MCV.UI.PropertyWPFWindow PropertyWPFWindow
        {
            get { return mPropertyWPF; }
        }

        private MCV.UI.PropertyWindow mPropertyWin = null;
        private MCV.UI.PropertyWPFWindow mPropertyWPF = null;
        /// <summary>
        /// Holds a selection while no window is open. The PropertieObject and PropertieObjects
        /// setters keep at most one of these two fields non-null, and ShowPropertyWindow replays it
        /// when the window is created.
        /// </summary>
        private object mPropertieObject = null;
        private object[] mPropertieObjects = null;

        /// <summary>
        /// プロパティ画面表示
        /// </summary>
        public void ShowPropertyWindow(object selectedObject = null)
        {
            // Creates the window on the first call and otherwise activates the existing one. In
            // both cases all host menus are disabled; the window's Closed handler re-enables them
            // and clears the field, so the next call builds a new window.
            try
            {
                if (mPropertyWPF == null)
                {
                    mPropertyWPF = new MCV.UI.PropertyWPFWindow();
                    mPropertyWPF.Topmost = true;
                    // A selection picked in the window is pushed back to the document and to the
                    // active sheet view.
                    mPropertyWPF.hostProp.OnSelectedChange += (s, e) =>
                    {
                        Document.NotifyOnSelectionChanged(e);
                        Document.ActiveSheet.WorkSheetView.Select(e.SelectedItems);
                    };

                    // Only the Japanese language codes get a localized title; every other code
                    // keeps the window's default title.
                    if (Model.OptionSetting.LanguageCode == "jp" || Model.OptionSetting.LanguageCode == "ja")
                        mPropertyWPF.Title = "プロパティ";//lang
                    mPropertyWPF.Show();
                    // The window handle exists only after Show, so this line must come after it.
                    WorkBook.Model.PropertyWindowHandle = new System.Windows.Interop.WindowInteropHelper(mPropertyWPF).Handle;

                    mPropertyWPF.Closed += (sender, e) =>
                    {
                        mPropertyWPF = null;
                        Document.WorkBookView.ControlHost.EnableAllMenu(true);
                    };

                    // A selection stored while no window was open is applied now. Because the
                    // window field is set, setPropertieObject sends it straight to the host. At
                    // most one of the two stored fields is non-null.
                    if (mPropertieObject != null)
                    {
                        setPropertieObject(mPropertieObject);

                    }
                    if (mPropertieObjects != null)
                    {
                        setPropertieObject(mPropertieObjects);
                    }

                    mPropertyWPF.hostProp.ControlList = this.Document.Controls;
                    // An explicit selectedObject replaces any replayed selection because it is set
                    // last.
                    if (selectedObject != null)
                        mPropertyWPF.hostProp.SelectedObject = selectedObject;
                }
                else
                {
                    // Brings the existing window forward and refreshes its control list so it
                    // matches the current document's controls.
                    mPropertyWPF.Activate();
                    mPropertyWPF.Focus();
                    mPropertyWPF.hostProp.ControlList = this.Document.Controls;
                }
                Document.WorkBookView.ControlHost.EnableAllMenu(false);
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.error, ex.ToString());
            }
        }


        /// <summary>
        /// Setting a single object clears the array field, so whichever kind of selection was
        /// stored last is the one kept.
        /// </summary>
        private object PropertieObject
        {
            get { return mPropertieObject; }
            set
            {
                mPropertieObjects = null;
                mPropertieObject = value;
            }
        }

        private object[] PropertieObjects
        {
            set
            {
                mPropertieObject = null;
                mPropertieObjects = value;
            }
        }
        /// <summary>
        /// Sends the value to the open window, or keeps it for ShowPropertyWindow to replay when no
        /// window is open. The object[] overload is chosen only for an argument typed as an array,
        /// as in Model_OnSelectionChanged.
        /// </summary>
        public void setPropertieObject(object value)
        {
            if(mPropertyWPF != null)
            {
                mPropertyWPF.hostProp.SelectedObject = value;
            }
            else
            {
                PropertieObject = value;
            }
        }
        private void setPropertieObject(object[] value)
        {
            if (mPropertyWPF != null)
            {
                mPropertyWPF.hostProp.SelectedObjects = value;
            }
            else
            {
                PropertieObjects = value;
            }
        }
        /// <summary>
        /// アクティブシート表示
        /// </summary>
        public void SetActiveWorkSheet(string code, string name, bool isShow = true)
        {
            // Decides which sheet to show and switches grid rows: row 1 for the back sheet, or
            // star-sized row 2 for a model sheet. Before switching, the active sheet's name is
            // saved in PrevSheetName so an unknown name can fall back to it. Passing isShow as
            // false clears both PrevSheetName and the name before the model call.
            try
            {
                // The language is applied on every call, before any sheet logic runs.
                IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager.SetLanguage(Model.OptionSetting.LanguageCode);

                ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.debug, "[Viewer.xaml.cs] Call SetActiveWorkSheet(string name) name:" + name);
                ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.debug, "StackTrace :" + Environment.StackTrace);

                
                // On the first run-mode call, when no previous sheet is recorded yet, an unknown
                // name is replaced by the first sheet's Value unless the host hides the
                // previous-sheet condition control. For example, name "X" with sheets whose Values
                // are A and B becomes A. The back sheet name is never replaced.
                if (Document.IsDesignMode == false && string.IsNullOrEmpty(Document.PrevSheetName))
                {
                    if (!MATRIXViewer.HidePrevSheetConditionControl)
                    {
                        if (Document.WorkSheets.Count > 0 &&
                            Document.WorkSheets.Where(x => x.Value == name).Count() == 0 &&
                            name != BackSheetName)
                            name = Document.WorkSheets[0].Value;
                    }
                }
                // Showing the back sheet doesn't overwrite PrevSheetName, so it still holds the
                // sheet shown before. Only the first active sheet found is recorded.
                if (name != BackSheetName)
                {
                    foreach (WorkSheet sheet in Document.WorkSheets)
                    {
                        if (sheet.IsActive == true)
                        {
                            Document.PrevSheetName = sheet.Name;
                            break;
                        }
                    }
                }

                // A hidden request passes an empty name on to the model below instead of returning
                // early, because the empty-name return applies only when isShow is true.
                if (!isShow)
                {
                    Document.PrevSheetName = String.Empty;
                    name = String.Empty;
                }

                // A name still unknown to the document falls back to PrevSheetName. If that is
                // empty too, isShow becomes false and the model is called with an empty name
                // rather than the method returning.
                if (name != BackSheetName && !String.IsNullOrEmpty(name) && Document.getWorkSheet(name) == null)
                {
                    if (!MATRIXViewer.HidePrevSheetConditionControl)
                    {
                        if (!MATRIXViewer.HidePrevSheetConditionControl)
                        {
                            if (isShow == true)
                            {
                                name = Document.PrevSheetName;
                                isShow = !String.IsNullOrEmpty(Document.PrevSheetName);
                            }
                        }
                    }
                }

                // An empty name with isShow true means there is nothing to show, and the grid rows
                // are left as they are.
                if (String.IsNullOrEmpty(name) && isShow)
                    return;
                
                // The back sheet is only a layout change; the model's active sheet stays the same.
                if (name == BackSheetName)
                {
                    GridCollapsed(2, GridUnitType.Pixel);
                    GridExpand(1, TitleHeight, GridUnitType.Pixel);
                    IsBackSheetSelected = true;
                    return;
                }
                // The model switch happens before the layout change. If the model then holds no
                // sheet for code and name, both content rows collapse to zero height.
                WorkBook.Model.SetActiveWorkSheet(code ,name, isShow);
                GridCollapsed(1, GridUnitType.Pixel);
                GridExpand(2, 1, GridUnitType.Star);
                
                if(!HasWorkSheet(code, name))
                {              
                    GridCollapsed(1, GridUnitType.Pixel);
                    GridCollapsed(2, GridUnitType.Pixel);
                }
                IsBackSheetSelected = false;
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.error, ex.ToString());
            }
            // This is also logged after a caught exception, with whatever name had been worked out
            // so far; the early returns above skip it.
            ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.debug, "[Viewer.xaml.cs] Call SetActiveWorkSheet(string name) End name:" + name);
        }
        /// <summary>
        /// ドキュメント読み込み
        /// </summary>
        public void LoadDocument(string xml)
        {
            // Replaces the whole model from XML, forces run mode again after Open, and rebuilds
            // the workbook view. The other loaders in this class finish here after serializing
            // their edits. Failures are only logged, so the caller is not told if Open failed.
            try
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.debug, "LoadDocument START");
                ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.debug, "[Viewer.xaml.cs] Call LoadDocument(string xml) xml:" + xml);
                WorkBook.Model.Open(xml);
                // Set after Open so it overrides whatever Open left in IsDesignMode.
                WorkBook.Model.IsDesignMode = false;
                WorkBook.InitWorkBook();

                // Set font family
                switch(OptionSetting.LanguageCode)
                {
                    case "ja":
                    case "jp":
                        this.FontFamily = new System.Windows.Media.FontFamily("Meiryo UI");
                        break;
                    case "ko":
                        this.FontFamily = new System.Windows.Media.FontFamily("맑은 고딕");
                        break;
                    case "en":
                        this.FontFamily = new System.Windows.Media.FontFamily("Segoe UI");

                        break;
                    // These codes behave exactly like the default case.
                    case "ch":
                    case "pl":
                    case "pt":
                    case "ru":
                    case "uz":
                    default:
                        this.FontFamily = new System.Windows.Media.FontFamily("맑은 고딕");
                        break;
                }
                ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.debug, "LoadDocument END");
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.error, ex.ToString());
            }
        }

        /// <summary>
        /// Returns false as soon as one control flagged NotNull fails its own check, and true
        /// otherwise. An exception anywhere is logged and reported as true, as if every input were
        /// present.
        /// </summary>
        public bool CheckNotNull()
        {
            bool result = true;
            try
            {
                // ConvertAll with an as-cast turns controls that don't support INotNullSupport
                // into null, and Where then drops those together with controls whose NotNull is
                // false.
                var controls = Document.Controls.ConvertAll
                    <INotNullSupport>(x => x as INotNullSupport).Where(x => x != null && x.NotNull).ToList();
                foreach (var control in controls)
                {
                    // 未入力の場合はfalseとなる
                    if (!control.CheckNotNull())
                    {
                        result = false;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.error, ex.ToString());
                result = true;
            }
            return result;
        }

        public void LoadC1Sheet(string text)
        {
            ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.debug, "LoadC1Sheet xml : " + text);
            try
            {
                Document doc = new Document();
                // RemoveEmptyEntries drops empty rows, such as the one after a trailing <@n@>.
                string[] rows = text.Split(new string[] { "<@n@>" }, StringSplitOptions.RemoveEmptyEntries);
                string[] columns;
                KeyValueCollection kv = null;
                string key;

                WorkSheet sheet = null;
                BaseControlModel control;
                Dictionary<string, Common.RectangleEx> poss = new Dictionary<string, Common.RectangleEx>();
                Common.RectangleEx pos;

                foreach (string line in rows)
                {
                    try
                    {
                        columns = line.Split(new string[] { "<@r@>" }, StringSplitOptions.RemoveEmptyEntries);
                        kv = new KeyValueCollection();
                        foreach (string keyvalue in columns)
                        {
                            // Because empty parts are removed, "Key<@c@>" yields one part and gets
                            // a null value. A field containing more than one <@c@> yields three or
                            // more parts and is ignored.
                            string[] kvs = keyvalue.Split(new string[] { "<@c@>" }, StringSplitOptions.RemoveEmptyEntries);
                            if (kvs.Length == 1) // e.g) Key<@c@>
                            {
                                kv.Add(kvs[0].Trim(), null);
                            }
                            if (kvs.Length == 2)
                            {
                                kv.Add(kvs[0].Trim(), kvs[1]); // key と value 
                            }
                        }
                        if (kv.ContainsKey("SheetName"))
                        {
                            // A SheetName such as "S1;S2" puts the row into both sheets, building
                            // a separate control for each and advancing each sheet's own layout
                            // cursor.
                            string values = kv.getValue("SheetName", "");
                            if (values != null)
                            {
                                string[] sheetnames = values.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                                for (int count = 0; sheetnames.Length > count; count++)
                                {
                                    key = sheetnames[count].Trim();
                                    if (doc.WorkSheets.ContainsKey(key))
                                    {
                                        // exists
                                        sheet = doc.WorkSheets[key] as WorkSheet;
                                        // The cursor is kept per sheet in poss, so the next row
                                        // for that sheet continues where the last one ended.
                                        pos = poss[key];
                                    }
                                    else
                                    {
                                        // not exists WorkSheet
                                        sheet = new WorkSheet() { Name = key, Value = key, Key = key};
                                        // BackStyle is read only when a sheet is first created,
                                        // from the first row that names it; later rows don't
                                        // change it.
                                        if (kv.ContainsKey("BackStyle"))
                                        {
                                            System.Windows.Media.Color? color = Common.Utility.getColorValue(kv["BackStyle"].Value);
                                            if (color != null)
                                            {
                                                sheet.BackColor = new ColorEx((System.Windows.Media.Color)color);
                                            }
                                        }
                                        doc.WorkSheets.Add(sheet);
                                        // A new sheet starts its cursor at left 2, top 2, with
                                        // zero size.
                                        pos = new Common.RectangleEx(2, 2, 0, 0);
                                        poss.Add(key, pos);
                                    }

                                    // Version 1 rows are placed by this flow layout. Rows of other
                                    // versions are added as createModel builds them, without using
                                    // the cursor.
                                    if (BaseControlModel.getC1Version(kv) == 1)
                                    {
                                        // A NewLine row moves the cursor to the next line: left
                                        // goes back to 2 and top moves down 25, for example from 2
                                        // to 27.
                                        if (kv.getValue("Type") == "NewLine")
                                        {
                                            pos.Left = 2;
                                            pos.Top = pos.Top + 25;
                                        }
                                        else
                                        {
                                            // An optional caption label goes first, 3 to the right
                                            // of the cursor, and the control follows right after
                                            // it. For example, with the cursor at left 2 and a
                                            // label 50 wide, the label is placed at 5 and the
                                            // control at 55.
                                            control = checkLabelControl(kv);
                                            if(control != null)
                                            {
                                                control.Left = pos.Left + 3;
                                                control.Top = pos.Top;
                                                pos.Left = control.Left + control.Width;
                                                sheet.Controls.Add(control);
                                            }
                                            control = createModel(kv);
                                            if (control != null)
                                            {
                                                // The control is added before it is positioned; Left
                                                // and Top are then set on the instance already in
                                                // the collection.
                                                sheet.Controls.Add(control);
                                                control.Left = pos.Left;
                                                control.Top = pos.Top;
                                                pos.Left = control.Left + control.Width;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        control = createModel(kv);

                                        if (control != null)
                                        {
                                            sheet.Controls.Add(control);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {                        
                        ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.error, ex.ToString());
                        ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.error, line);
                    }
                }
                // The built document replaces the current one only through serialization and
                // LoadDocument, so the view is rebuilt from the XML.
                string output = doc.Serialize();
                LoadDocument(output);
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.error, ex.ToString());
            }
        }

        /// <summary>
        /// 条件指定シートの条件指定コントロールを追加する
        /// </summary>
        /// <param name="sheetCode">条件指定名</param>
        public void AddConditionControls(string sheetCode, List<BaseControlModel> controls , string metaCode)
        {
            // Adds controls to a condition sheet, creating the sheet if it is missing. First it
            // removes old controls that share a name with a new one or already carry metaCode.
            // Each new control is tagged with metaCode, and the document is then reloaded from its
            // own XML.
            WorkSheet sheet = null;
            // シート情報を取得する

            sheet = Document.getWorkSheet(sheetCode);
            if(sheet == null)
            {
                sheet = new WorkSheet() { Name = sheetCode, Value = sheetCode, Key = sheetCode };
                Document.WorkSheets.Add(sheet);
            }

            // 一意キーにより既存情報が更新
            List<string> removekeys = new List<string>();
            // The removal checks run inside the loop over new controls, so an empty controls list
            // removes nothing, not even old metaCode controls.
            foreach (var newControl in controls)
            {
                 foreach (BaseControlModel oldControl in sheet.Controls)
                 {
                    if (oldControl.Name == newControl.Name ||
                        (!String.IsNullOrEmpty(oldControl.MetaCode) && oldControl.MetaCode == metaCode))
                    { 
                        if(!removekeys.Contains(oldControl.Key))
                            removekeys.Add(oldControl.Key);
                    }
                 }
            }
            // 削除
            foreach (var key in removekeys)
                sheet.Controls.RemoveKey(key);

            foreach (var control in controls)
            {
                control.MetaCode = metaCode;
                sheet.Controls.Add(control);
            }

            // Serialize followed by LoadDocument reopens the model from its own edited state and
            // rebuilds the workbook view.
            LoadDocument(Document.Serialize());
        }

        /// <summary>
        /// 指定MetaCodeの条件を削除する
        /// </summary>
        public void ClearMetaConditionControls(string sheetCode, string metaCode)
        {
            // Removes every control tagged with metaCode from the sheet, then reloads the document
            // from its serialized form. A sheet left with no controls is removed from the
            // document, including one that was just created here for an unknown code.
            WorkSheet sheet = null;
            // シート情報を取得する
            List<string> removekeys = new List<string>();
            sheet = Document.getWorkSheet(sheetCode);
            if (sheet == null)
            {
                sheet = new WorkSheet() { Name = sheetCode, Value = sheetCode, Key = sheetCode };
                Document.WorkSheets.Add(sheet);
            }

            foreach (BaseControlModel oldControl in sheet.Controls)
            {
                // Controls with no MetaCode are never removed, even when metaCode is empty.
                if (!String.IsNullOrEmpty(oldControl.MetaCode) && oldControl.MetaCode == metaCode)
                {
                    if (!removekeys.Contains(oldControl.Key))
                        removekeys.Add(oldControl.Key);
                }
            }
            // 削除
            foreach (var key in removekeys)
                sheet.Controls.RemoveKey(key);
            if(sheet.Controls.Count == 0)
            {
                Document.RemoveWorkSheet(sheet.Name);
            }
            LoadDocument(Document.Serialize());
        }

        /// <summary>
        /// Maps the Type field, and for some types the SelectType field, to a new control model.
        /// Types that have no branch creating a model, such as CheckBox, RadioButton, TreeComboBox,
        /// CommonPopup or an unknown type, give null, which callers skip. Each created model gets a
        /// fresh unique key, and then the row's properties are bound to it.
        /// </summary>
        private BaseControlModel createModel(KeyValueCollection propperties)
        {
            try
            {
                string type = propperties.getValue("Type");
                if (String.IsNullOrEmpty(type))
                    return null;
                BaseControlModel control = null;
                switch (type)
                {
                    // InputBox
                    case "InputBox":
                        // SelectType defaults to Single here, which matches no case, so an
                        // InputBox row without Text, Number or Mask gives null.
                        switch (propperties.getValue("SelectType", "Single"))
                        {
                            case "Text":
                                control = new Controls.TextBoxExModel();
                                break;
                            case "Number":
                                control = new Controls.NumberBoxModel();
                                break;
                            case "Mask":
                                control = new Controls.MaskBoxExModel();
                                break;
                            default:
                                break;
                        }
                        break;
                    // MultiCombo
                    case "MultiCombo":
                        // MultiCombo becomes the single-select combo only for SingleRow or a
                        // missing SelectType; any other value gives the multi-select model.
                        string type_combo = propperties.getValue("SelectType", "SingleRow");
                        
                        if (type_combo == "SingleRow")
                        {
                            control = new Controls.SelectComboBoxModel();
                        }
                        else
                        {
                            control = new Controls.MultiComboBoxModel();
                        }
                        break;
                    // ComboBox
                    case "ComboBox":
                        switch (propperties.getValue("SelectType", "Single"))
                        {
                            case "Multi":
                                control = new Controls.MultiComboBoxModel();
                                break;
                            case "CommonPopup":
                                break;
                            case "Single":
                            default:
                                control = new Controls.SelectComboBoxModel();
                                break;
                        }
                        break;
                    // Calendar
                    case "Calendar":
                        // An unrecognized SelectType falls back to the single-date picker, the
                        // same as YMD.
                        switch (propperties.getValue("SelectType", "YMD"))
                        {
                            case "YM_FromTo":
                                control = new Controls.MDatePickerBetweenModel();
                                break;
                            case "YMD_FromTo":
                                control = new Controls.DatePickerBetweenModel();
                                break;
                            case "YMD":
                                control = new Controls.DatePickerModel();
                                break;
                            case "YM":
                                control = new Controls.MDatePickerModel();
                                break;
                            default:
                                control = new Controls.DatePickerModel();
                                break;
                        }
                        break;
                    case "CalendarFromTo":
                        control = new Controls.DatePickerBetweenModel();
                        break;
                    case "CalendarYM":
                        control = new Controls.MDatePickerModel();
                        break;
                    case "CalendarYM2":
                        control = new Controls.MDatePickerBetweenModel();
                        break;
                    case "Button":
                        control = new Controls.ButtonExModel();
                        break;
                    case "CheckBox":

                        break;
                    case "RadioButton":

                        break;
                    case "Image":                        
                        control = new Controls.ImageModel();
                        break;
                    case "Label":
                        control = new Controls.LabelControlModel();
                        break;
                    case "TextBox":                        
                        control = new Controls.TextBoxExModel();
                        break;
                    case "MaskTextBox":
                        control = new Controls.MaskBoxExModel();
                        break;
                    case "NumberBox":
                        control = new Controls.NumberBoxModel();
                        break;
                    case "TreeComboBox":

                        break;
                    case "PickList":
                        control = new Controls.PickListModel();
                        break;
                    default:
                        break;
                }
                if(control != null)
                {
                    // The key is generated here rather than taken from the row.
                    control.Key = Common.Utility.getUniqueKey("CTL");//固定 
                    // Binding receives MATRIXViewer, whose getter also updates GlobalMATRIXViewer.
                    control.BindPropertyCollection(propperties, MATRIXViewer);
                }
                return control;
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.error, ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// Builds the caption label placed before a control in the version 1 layout. It returns
        /// null for Button, Image and Label rows, and for rows with no Caption. Every other Type,
        /// listed or not, goes through the default branch.
        /// </summary>
        private BaseControlModel checkLabelControl(KeyValueCollection propperties)
        {
            try
            {
                string type = propperties.getValue("Type");
                if (String.IsNullOrEmpty(type))
                    return null;
                switch (type)
                {
                    case "Button":
                    case "Image":
                    case "Label":
                        return null;
                    case "InputBox":
                    case "ComboBox":
                    case "Calendar":
                    case "CheckBox":
                    case "RadioButton":
                    case "TextBox":
                    case "MaskTextBox":
                    case "NumberBox":
                    case "TreeComboBox":
                    case "PickList":
                    default:
                        Controls.LabelControlModel labelControl = null;
                        string caption = propperties.getValue("Caption", "");
                        if (!String.IsNullOrEmpty(caption))
                        {
                            labelControl = new Controls.LabelControlModel();
                            labelControl.Key = Common.Utility.getUniqueKey("CTL");
                            labelControl.Value = labelControl.Key;
                            // The height is fixed at 23. The width comes from the row's
                            // old-version label width, or, when that is 0, from the measured
                            // caption text plus 6; for example, text 40 wide gives 46. The caption
                            // is measured before any alignment marker is stripped.
                            labelControl.Height = 23;
                            labelControl.Width = BaseControlModel.getLabelWidthFromC1OldVersion(propperties);
                            if (labelControl.Width == 0)
                            {
                                labelControl.Width = Utility.GetTextSize(caption).Width + 6;
                            }
                                // The caption text always starts black, and the default styles
                                // below are applied whatever the row says.
                                labelControl.FontStyle.Color = new ColorEx(System.Windows.Media.Colors.Black);
                                labelControl.Text = caption;
                                // A leading marker sets the alignment and is then removed: '<' for
                                // left, '^' for center, '>' for right. For example, ">Total" shows
                                // Total right-aligned. Without a marker the text is kept as is and
                                // centered.
                                if (caption.StartsWith("<"))
                                {
                                    labelControl.ContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
                                    labelControl.Text = caption.Substring(1);
                                }
                                else if (caption.StartsWith("^"))
                                {
                                    labelControl.ContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
                                    labelControl.Text = caption.Substring(1);
                                }
                                else if (caption.StartsWith(">"))
                                {
                                    labelControl.ContentAlignment = System.Drawing.ContentAlignment.MiddleRight;
                                    labelControl.Text = caption.Substring(1);
                                }
                                else
                                {
                                    labelControl.ContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
                                }
                                labelControl.Padding = new Thickness(1);
                                labelControl.BorderStyle.Border = new Thickness(1);
                                labelControl.BorderStyle.Color = new ColorEx(System.Windows.Media.Colors.DarkGray);

                                // A framed label with a fixed background is the default. A caption
                                // that is just '~' after the marker is stripped and the text
                                // trimmed, such as "^~", gets no border and a transparent
                                // background instead.
                                labelControl.BackColor = new ColorEx("#D9E4D7");
                                if ("~".Equals(labelControl.Text.Trim()))
                                {
                                    labelControl.BorderStyle.Border = new Thickness(0);
                                    labelControl.BorderStyle.Color = new ColorEx(System.Windows.Media.Colors.DarkGray);
                                    labelControl.BackColor = new ColorEx(System.Windows.Media.Colors.Transparent);
                                }
                        }
                        return labelControl;
                }
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.error, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Fills a single sheet in the current document instead of building a new one. An existing
        /// sheet is cleared and activated and a missing one is added; each row's control from
        /// createModel is then appended, with no flow layout and no SheetName routing. The sheet is
        /// redrawn with WriteToElement rather than by reloading the whole document. Exceptions are
        /// caught only around the whole method, not per row.
        /// </summary>
        public void LoadC1Sheet(string text, string sheetName)
        {
            try
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.debug, "LoadC1Shee text:" + text + " \n sheetName : " + sheetName);
                WorkSheet sheet = Document.getWorkSheet(sheetName);
                if (sheet == null)
                {
                    sheet = Document.AddWorkSheet(sheetName, sheetName, true);
                }
                else
                {
                    // An existing sheet is kept; only its controls are discarded before the new
                    // rows are added.
                    sheet.ClearControls();
                    SetActiveWorkSheet("",sheetName);
                }
                string[] rows = text.Split(new string[] { "<@n@>" }, StringSplitOptions.RemoveEmptyEntries);
                string[] columns;
                KeyValueCollection kv = null;

                BaseControlModel control;

                foreach (string line in rows)
                {
                    columns = line.Split(new string[] { "<@r@>" }, StringSplitOptions.RemoveEmptyEntries);
                    kv = new KeyValueCollection();
                    foreach (string keyvalue in columns)
                    {
                        string[] kvs = keyvalue.Split(new string[] { "<@c@>" }, StringSplitOptions.RemoveEmptyEntries);
                        if (kvs.Length == 1) // e.g) Key<@c@>
                        {
                            kv.Add(kvs[0].Trim(), null);
                        }
                        if (kvs.Length == 2)
                        {
                            kv.Add(kvs[0].Trim(), kvs[1]); // key と value 
                        }
                    }
                    control = createModel(kv);
                    if (control != null)
                    {
                        sheet.Controls.Add(control);
                    }    
                }
                sheet.WriteToElement(Document.WorkBookView, sheet.WorkSheetView);
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.error, ex.ToString());
            }
        }
        /// <summary>
        /// ドキュメント書き込み
        /// </summary>
        public string getC1SheetString()
        {
            return Document.getC1SheetString();
        }
        /// <summary>
        /// ドキュメント書き込み
        /// </summary>
        public string getDocumentXML()
        {
            ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.debug, "getDocumentXML");
            // Serializes the current model, including edits made since the last load.
            return WorkBook.Model.Serialize();
        }
        /// <summary>
        /// Option設定
        /// </summary>
        public OptionSetting Setting
        {
            get { return WorkBook.Model.Setting; }
            set { WorkBook.Model.Setting = value; }
        }

        /// <summary>
        /// アクティブシートの高さを変更する
        /// </summary>
        public void UpdatActiveSheetSize(double size)
        {
            // Ignored when no sheet is active.
            if(WorkBook.Model.ActiveSheet != null)
                WorkBook.Model.ActiveSheet.Size = size;
        }
        /// <summary>
        /// 指定シートの高さを取得する
        /// </summary>
        public double getWorkSheetSize(string name)
        {
            return WorkBook.Model.getWorkSheetSize(name);
        }
        /// <summary>
        /// アクティプシートの高さを取得する
        /// </summary>
        public double getActiveSheetSize()
        {
            // With no sheets, or with no active sheet, the size is 0.
            if (WorkBook.Model.WorkSheets.Count == 0) return 0;

            if (WorkBook.Model.ActiveSheet != null)
                return WorkBook.Model.ActiveSheet.Size;
            return 0;
        }

        /// <summary>
        /// ワークシート名を取得する
        /// </summary>
        public bool HasWorkSheet(string code, string name)
        {
            return WorkBook.Model.HasWorkSheet(code, name);
        }

        public WorkSheet getWorkSheet(string code, string name)
        {
            return WorkBook.Model.getWorkSheet(code, name);
        }

        #region - Private Method -

        /// <summary>
        /// Sets a LayoutRoot row's height to zero. Indexes above 2 are ignored, and a negative
        /// index throws inside the try and is only logged.
        /// </summary>
        public void GridCollapsed(int index, GridUnitType gridunitype)
        {
            try
            {
                if (index > 2)
                    return;
                int rowindex = index;
                RowDefinition dRow = this.LayoutRoot.RowDefinitions[rowindex];
                dRow.Height = new GridLength(0, gridunitype);
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.error, ex.ToString());

            }
        }

        /// <summary>
        /// Gives the row at index a height of size in the given unit: TitleHeight pixels for rows 0
        /// and 1, or 1 star for row 2 so it takes the remaining space. Indexes are checked the same
        /// way as in GridCollapsed.
        /// </summary>
        public void GridExpand(int index, int size, GridUnitType gridunitype)
        {
            try
            {
                if (index > 2)
                    return;
                int rowindex = index;
                RowDefinition dRow = this.LayoutRoot.RowDefinitions[rowindex];
                dRow.Height = new GridLength(size, gridunitype);
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.error, ex.ToString());
            }
        }

        #endregion

        #region - OnEvent -

        /// <summary>
        /// Forwards drill bar commands to the host. The command type is logged at the error level
        /// on every call, so it appears in error logs even when nothing failed.
        /// </summary>
        public void OnCommand(enCommandType commandType, object value)
        {
            try
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.error, "[Viewer.xaml.cs] OnCommand(MCV.MATRIX.enCommandType commandType, object value) commandType:" + commandType.ToString()); 
                MATRIXViewer.OnCommand(commandType, value);
            }
            catch(Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.error, ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Reinitializes the data set of each combo model bound to dataSetName, on every sheet. A
        /// control must implement ILinkedCellSupport and derive from ComboBoxBaseModel, and the
        /// DataSource match uses exact, case-sensitive string equality.
        /// </summary>
        public void InitControlDataSet(string dataSetName)
        {
            try
            {
                if (Document != null && Document.WorkSheets != null)
                {
                    foreach (WorkSheet sheet in Document.WorkSheets)
                    {
                        if (sheet.Controls == null) continue;
                        foreach (BaseControlModel control in sheet.Controls)
                        {
                            if (control is ILinkedCellSupport)
                            {
                                if (control is ComboBoxBaseModel)
                                {
                                    if ((control as ComboBoxBaseModel).DataSource == dataSetName)
                                    {
                                        (control as ComboBoxBaseModel).InitDataSet();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.LogManager.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.error, ex.ToString());
            }
        }
    }
}
