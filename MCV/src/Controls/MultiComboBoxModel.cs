/*
 * Model behind the multi-select combo, working in both directions with MultiComboBoxControl. Data
 * enters through SetDataTable, which picks fallback columns, collapses rows with ConvertData and
 * hands the result to the control's InitItemSource. Selections leave through SelectionChanged,
 * which the control calls back and which updates ControlValue and LinkedCellValue2 and runs the
 * default action. Cell values come in through setLinkedCellValue and setInitCellValue, which pass
 * them to the control's SetInitCellItems. The control reference can be set by the constructor,
 * CreateControl or WriteToElement, and most members do nothing without it. SheetChange gates
 * WorkSheetName and UpdateActiveWorkSheetName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using MCV.Collection;
using MCV.Common;
using MCV.Model;
using MCV.Model.Converter;
using MCV.MATRIX;
using IXRIRIA.ZENRELIO.Core.Util;
using System.Windows.Interop;

namespace MCV.Controls
{
    /// <summary>
    /// Model of the multi-select combo. It keeps selection, linked cells and column names, and
    /// hands the chosen values to cells and macros.
    /// </summary>
    [XmlType()]
    public class MultiComboBoxModel : ComboBoxBaseModel, IWorkSheetChangeSupport, ILinkedCellTextSupport
    {
        /// <summary>
        /// SelectionChanged takes the same parameters as evtSelectionChanged: the result string and
        /// the second linked value.
        /// </summary>
        public delegate void evtComboPopupInit();
        public delegate void evtSelectionChanged(string result, string linkCellValue2);
        public delegate void evtMultiComboDropDownOpen();

        /// <summary>
        /// Control this model drives, or null. Members that reach the view first check it.
        /// </summary>
        private MultiComboBoxControl mMultiComboBox;

        /// <summary>
        /// Last value given to SelectedValue. It is not refreshed when the user picks items;
        /// getLinkedCellValue asks the control instead.
        /// </summary>
        private string mSelectedValue;
        private string mSelectedValuePath;
        private string mDisplayMemberPath;
        /// <summary>
        /// Backing field for TabIndex. It is kept so WriteToElement can push it into a control
        /// attached later.
        /// </summary>
        private int mTapIndex;
        private bool mEnableAllItems;
        private string mAllItems;
        /// <summary>
        /// Backing field for ReadOnly, reapplied by WriteToElement in the same way as the tab
        /// index.
        /// </summary>
        private bool mIsReadOnly;

        private string _defineItems;

        private string mWorkSheetName;

        /// <summary>
        /// Second linked value as last received from the control, with semicolons turned into
        /// commas by SelectionChanged.
        /// </summary>
        private string mLinkedCellValue2;

        private string mLinkedCellText;

        public MultiComboBoxModel()
        {
        }

        public MultiComboBoxModel(WorkSheet ws, MCV.Model.IBaseControl ctl)
            : base(ws, ctl)
        {
            // Stays null when ctl is another control type, so the control-facing members do
            // nothing.
            this.mMultiComboBox = ctl as MultiComboBoxControl;
        }

        public override string NameRule
        {
            get { return "MultiComboBox"; }
        }

        #region 프로퍼티

        [Browsable(false)]
        [XmlAttribute]
        public string SelectedValue
        {
            get { return this.mSelectedValue; }
            // SheetChange is turned off while the control reselects items, so WorkSheetName
            // returns empty during the update; a null value selects nothing.
            set
            {
                this.mSelectedValue = value;
                if (mMultiComboBox != null)
                {
                    SheetChange = false;
                    this.mMultiComboBox.strSelectItems = mSelectedValue != null ? this.mSelectedValue : "";
                    this.mMultiComboBox.SetSelectedItems();
                    // SheetChange always ends true after this update, whatever it was before.
                    SheetChange = true;
                }
            }
        }

        [Category("Data"), Editor(typeof(DataSourceColumnSelector), typeof(UITypeEditor))]
        [XmlAttribute]
        public override string ValueColumnName
        {
            get { return this.mSelectedValuePath; }
            set { this.mSelectedValuePath = value; }
        }

        [Category("Data"), Editor(typeof(DataSourceColumnSelector), typeof(UITypeEditor))]
        [XmlAttribute]
        public override string DisplayColumnName
        {
            get { return this.mDisplayMemberPath; }
            set { this.mDisplayMemberPath = value; }
        }

        [Category("Design"), XmlAttribute]
        public int TabIndex
        {
            get { return mTapIndex; }
            set
            {
                mTapIndex = value;
                if (mMultiComboBox != null)
                {
                    // The tab index goes to the inner combo returned by MainComboBox, not to the
                    // outer user control.
                    mMultiComboBox.MainComboBox.TabIndex = this.mTapIndex;
                }
            }
        }

        [Category("Data"), XmlAttribute, Browsable(false)]
        public override bool DisplayAll
        {
            get { return mEnableAllItems; }
            set { mEnableAllItems = value; }
        }

        [Category("Data"), XmlAttribute]
        public string AllItem
        {
            // Text that stands for the selection when every item is picked, used by
            // getLinkedCellValue and SelectionChanged.
            get { return mAllItems; }
            set { mAllItems = value; }
        }

        [Category("Behavior"), XmlAttribute]
        public override bool ReadOnly
        {
            get { return mIsReadOnly; }
            set { mIsReadOnly = value;
                if (mMultiComboBox != null)
                {
                    // Read-only state is applied to the inner MultiSelectCombo.
                    mMultiComboBox.MultiSelectCombo.IsReadOnly = value;

                }
            }
        }

        [Category("Data"), RefreshProperties(RefreshProperties.All), Browsable(false), XmlAttribute]
        public override string DefineItems
        {
            // Setting a non-empty item list drops every data source and range, so the fixed list
            // and a data source never apply together.
            set
            {
                this._defineItems = value;

                // Setting null or empty only stores the value and leaves the current data source
                // and range as they are.
                if ((this._defineItems != null) && (this._defineItems != string.Empty))
                {
                    this._DataSource = null;
                    this.DataSource = null;
                    this.DataRange = null;
                }
            }
            get
            {
                return this._defineItems;
            }
        }

        [Category("Excel"), XmlAttribute, Browsable(false)]
        public bool SheetChange
        {
            get;
            set;
        }

        /// <summary>
        /// Reads the current selection only while SheetChange is on; setting it does nothing.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public string WorkSheetName
        {
            get
            {
                if (SheetChange) return getLinkedCellValue();
                return string.Empty;
            }
            set
            {
            }
        }


        [Category("Basic"), Browsable(false), XmlAttribute]
        public string LinkedCellValue2
        {
            get { return mLinkedCellValue2; }
            set { mLinkedCellValue2 = value; }
        }

        [Category("Basic"), Editor(typeof(ExcelLinkedCellTextAddressEditor), typeof(UITypeEditor)), XmlAttribute]
        public string LinkedCellText
        {
            get { return mLinkedCellText; }
            set { mLinkedCellText = value; }
        }

        #endregion

        #region 컨트롤, MCE Binding


        /// <summary>
        /// Unlike setLinkedCellValue, this also writes the linked cell before raising the selection
        /// change. Errors are logged, not rethrown.
        /// </summary>
        public override void setInitCellValue(string value)
        {
            try
            {
                // Starts as the raw value; once a control exists it is replaced by the selection
                // string the control reports.
                string strSelectItems = value;
                string name = string.Empty;
                if (this.Name == null)
                    name = "";
                else
                    name = this.Name;

                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.Trace, "MultiComboBoxModel setInitCellValue value : " + value+ "[ControlName] : " + name);
                if (mMultiComboBox != null)
                {
                    // SetInitCellItems returns the resulting selection, and SelectionChanged
                    // compares that string with ControlValue.
                    strSelectItems = mMultiComboBox.SetInitCellItems(value, LinkedCellValue2);
                    UpdateExcelLinkedCellValue();
                    SelectionChanged(strSelectItems, LinkedCellValue2);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public override void setLinkedCellValue(string value)
        {
            try
            {
                string strSelectItems = value;
                string name = string.Empty;
                if (this.Name == null)
                    name = "";
                else
                    name = this.Name;

                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.Trace, "MultiComboBoxModel setLinkedCellValue value : " + value + "[ControlName] : " + name);
                if (mMultiComboBox != null)
                {
                    // The control's returned selection, not the raw cell text, is what
                    // SelectionChanged sees. Example: the cell holds "A;B" and the control returns
                    // the string it actually selected.
                    strSelectItems = mMultiComboBox.SetInitCellItems(value, LinkedCellValue2);
                    SelectionChanged(strSelectItems, LinkedCellValue2);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Returns the selected values, or AllItem when everything is selected and AllItem is set;
        /// empty without a control or on error.
        /// </summary>
        public override string getLinkedCellValue()
        {
            try
            {
                string name = string.Empty;
                if (this.Name == null)
                    name = "";
                else
                    name = this.Name;

                if (mMultiComboBox != null)
                {
                    string result = mMultiComboBox.GetSelectItems();
                    // Example with AllItem "ALL": 3 of 3 items selected returns "ALL"; 2 of 3
                    // returns the control's selected-values string.
                    if (mMultiComboBox.IsAllItems() && !string.IsNullOrEmpty(AllItem))
                        result = AllItem;

                    MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.Trace, "MultiComboBoxModel getLinkedCellValue value : " + result + "[ControlName] : " + name);
                    return result;
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
                return string.Empty;
            }
        }

        protected override void OnBorderUpdated()
        {
            if (mMultiComboBox != null)
            {
                // A new brush is built from the border colour on each call; the thickness is
                // passed as it stands.
                mMultiComboBox.setBorderStyle(new SolidColorBrush(BorderStyle.Color.Color), BorderStyle.Border);
            }
        }

        protected override void OnFontStyleUpdated()
        {
            if (mMultiComboBox != null)
            {
                mMultiComboBox.setFontStyle(FontStyle);
            }

        }

        protected override void OnBackgroundColorUpdated()
        {
            // With no BackColor the control keeps its current background.
            if (mMultiComboBox != null && BackColor != null)
                mMultiComboBox.setBackGround(new SolidColorBrush(this.BackColor.Color));
        }

        protected override void OnContentAlignmentUpdated()
        {
            if (mMultiComboBox != null)
            {
                mMultiComboBox.setAlignmentUpdated(HorizontalAlignment, VerticalAlignment);
            }
        }

        /// <summary>
        /// A null table clears the items and skips the data-bind notice. Missing or unknown column
        /// names fall back: value to column 0, display to column 1, or column 0 when the table has
        /// one column.
        /// </summary>
        public override void SetDataTable(DataTable table, bool isSelectedAll = false)
        {
            try
            {
                if (table == null)
                {
                    // A null table empties the list. The data-bind notice further down is skipped
                    // for it.
                    mMultiComboBox.ItemsSource = null;
                }
                else
                {
                    string sValue = this.mSelectedValuePath;
                    string sDisplay = this.mDisplayMemberPath;

                    // sValue and sDisplay hold the names from before any fallback. Example:
                    // columns CODE and NAME with value column "ID" gives CODE as the value column
                    // and NAME as the display column.
                    if (string.IsNullOrEmpty(sValue) || !table.Columns.Contains(sValue))
                    {
                        if (table.Columns.Count > 0)
                        {
                            // The fallback is written through the property, so it stays for later
                            // tables until WriteToElement clears it.
                            this.ValueColumnName = table.Columns[0].ColumnName;
                        }
                    }

                    if (string.IsNullOrEmpty(sDisplay) || !table.Columns.Contains(sDisplay))
                    {
                        // A one-column table uses that column for both value and display.
                        if (table.Columns.Count == 1)
                        {
                            this.DisplayColumnName = table.Columns[0].ColumnName;
                        }
                        else if (table.Columns.Count > 1)
                        {
                            this.DisplayColumnName = table.Columns[1].ColumnName;
                        }
                    }

                    // ConvertData reads the column names after the fallback above has run.
                    mMultiComboBox.InitItemSource(ConvertData(table), isSelectedAll);
                }

                // The reported count is the table's row count, not the item count. Example: a meta
                // source with 1500 distinct rows reports 1500 while showing 1000 items.
                if (table != null) Parent.Parent.NotifyOnDataBindEnd(new DataBindEndArgs(this, table.Rows.Count));
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }


        /// <summary>
        /// Builds value-to-display pairs keyed by the value text; a repeated value keeps its first
        /// row. Meta sources stop after 1000 distinct values, so 1500 distinct rows give 1000
        /// items.
        /// </summary>
        private Dictionary<string, object> ConvertData(DataTable table)
        {
            Dictionary<string, object> dt = new Dictionary<string, object>();

            if (table == null)
            {
                return dt;
            }
            int count = 0;

            for (int i = 0; i < table.Rows.Count; i++)
            {
                // The key is the cell's text; a DBNull cell gives an empty string, so all such
                // rows share one key.
                if (!dt.ContainsKey(table.Rows[i][this.ValueColumnName].ToString()))
                {
                    if (_DataSource != null)
                    {
                        if (_DataSource.DataSourceType == enDataSourceType.MetaSource)
                        {
                            // The cap is checked only before adding a new key. The loop stops on
                            // the 1001st distinct value, and repeats seen before that point are
                            // skipped without counting.
                            if (count == 1000)
                            {
                                break;
                            }
                        }
                    }

                    // The display cell is stored as its text, boxed as object.
                    dt.Add(table.Rows[i][this.ValueColumnName].ToString(), table.Rows[i][this.DisplayColumnName].ToString());
                    ++count;
                }
            }
            return dt;
        }
        #endregion

        #region IBaseModel

        public override void ReadFromElement()
        {
            base.ReadFromElement();
        }

        /// <summary>
        /// Column names are cleared after writing so SetDataTable picks them again from the next
        /// table. Without a linked cell the default action runs now; otherwise macros are skipped.
        /// </summary>
        public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
        {
            // A null ControlValue is stored as an empty string before the base write.
            ControlValue = string.IsNullOrEmpty(ControlValue) ? "" : ControlValue;
            // The control reference is taken before the base write, so the ReadOnly, TabIndex and
            // getLinkedCellValue steps below reach this control.
            this.mMultiComboBox = control as MultiComboBoxControl;

            base.WriteToElement(wb, ws, control);
            ValueColumnName = null;
            DisplayColumnName = null;
            // Reassigning through the setters pushes the stored read-only flag and tab index into
            // the newly attached control.
            ReadOnly = this.mIsReadOnly;
            TabIndex = this.mTapIndex;

            if (string.IsNullOrEmpty(LinkedCell))
                ExcuteDefaultAction(getLinkedCellValue());
            else
                MacroSkipFlag = true;
        }

        public override IBaseControl CreateControl()
        {
            // The base call may already supply Control; a new control is built and wired only when
            // it did not.
            base.CreateControl();
            if (Control == null)
            {
                mMultiComboBox = new MultiComboBoxControl(this);
                Control = mMultiComboBox;
                // Wiring: selection changes go to SelectionChanged, style requests to UpdateStyle,
                // and drop-down opening to mComBoBox_DropDownOpened.
                mMultiComboBox.evtSelectChanged = SelectionChanged;
                mMultiComboBox.UpdateStyle = UpdateStyle;
                mMultiComboBox.evtDropDownOpen = mComBoBox_DropDownOpened;
            }
            return Control;
        }

        /// <summary>
        /// On open, reload only when click refresh applies. With recycling on, the data is
        /// refetched only when the list is empty. Errors from the refresh are ignored.
        /// </summary>
        public void mComBoBox_DropDownOpened()
        {
            try
            {
                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.Trace, "MultiComboBoxModel.mComBoBox_DropDownOpened");

                if (CheckClickRefresh())
                {
                    if (mMultiComboBox != null)
                    {
                        try
                        {
                            if (!OptionSetting.UseComboBoxRecycleRefresh)
                            {
                                // Items are cleared before the refresh, so stale entries do not
                                // show while the new data loads.
                                mMultiComboBox.ClearData();
                                WorkBookView.doRefresh(Name);
                            }
                            else
                            {
                                // With recycling, an existing list of 20 items is kept as is; a
                                // null or zero-count source triggers the refresh.
                                if (mMultiComboBox.ItemsSource == null || (mMultiComboBox.ItemsSource != null && mMultiComboBox.ItemsSource.Count == 0))
                                    WorkBookView.doRefresh(Name);
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only failures outside the refresh reach this log, for example from
                // CheckClickRefresh, because the inner catch drops refresh errors silently.
                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public void UpdateStyle()
        {
            // Reapplies border, font, background and alignment in that order. Each step checks the
            // control itself.
            OnBorderUpdated();
            OnFontStyleUpdated();
            OnBackgroundColorUpdated();
            OnContentAlignmentUpdated();
        }

        /// <summary>
        /// Fires the default action only when the value really changes; the second linked value is
        /// stored comma-separated instead of semicolon-separated.
        /// </summary>
        public void SelectionChanged(string result, string linkCellValue2)
        {
            // The substitution happens before the comparison. Example: ControlValue already "ALL"
            // and every item selected again gives "ALL", so no action runs.
            if (mMultiComboBox.IsAllItems() && !string.IsNullOrEmpty(AllItem))
                result = AllItem;

            if (ControlValue != result)
            {
                ControlValue = result;
                // A null second value keeps the previous LinkedCellValue2. Example: "A;B" is
                // stored as "A,B".
                if (linkCellValue2 != null)
                LinkedCellValue2 = linkCellValue2.Replace(";", ",");


                // The default action gets the possibly substituted result, matching what was just
                // stored in ControlValue.
                ExcuteDefaultAction(result);
            }
        }



        public override void Release()
        {

            // Only the base release runs; this model keeps its control reference.
            base.Release();
        }


        #endregion

        #region 컨트롤 바인딩

        public override void BindPropertyCollection(KeyValueCollection props, MCV.MATRIX.IControlHostView ControlHost = null)
        {
            base.BindPropertyCollection(props, null);

            // SheetChange is on only for the exact text "y".
            this.SheetChange = props.getValue("SheetChange", "") == "y" ? true : false;
            // TreeOption is parsed as simple JSON; its VALUE and LABEL keys become the value and
            // display column names.
            String treeOption = props.getValue("TreeOption");
            KeyValueCollection tree = Common.Utility.getSimpleJsonCollection(treeOption);
            if (tree != null)
            {
                ValueColumnName = tree.getValue("VALUE", "");
                // A missing key yields an empty name, which SetDataTable treats as unset and
                // replaces with its column fallback.
                DisplayColumnName = tree.getValue("LABEL", "");
            }

            // For layouts of C1 version 1 the width gets 25 added, so 100 becomes 125, when it is
            // positive.
            if (BaseControlModel.getC1Version(props) == 1)
            {
                // The width from the old-version properties replaces any width the base binding
                // set.
                this.Width = BaseControlModel.getControlWidthFromC1OldVersion(props);
                if (this.Width > 0)
                {
                    this.Width += 25d;
                }
            }
        }

        public override UserConditionModel getUserCondition()
        {
            UserConditionModel model = new UserConditionModel();
            model.NAME = this.Name;
            // The caption falls back to Name when Description is null or empty.
            model.CAPTION = string.IsNullOrEmpty(this.Description) ? this.Name : this.Description;

            if (mMultiComboBox != null)
            {
                if (mMultiComboBox.ItemsSource != null)
                {
                    // VALUES holds one element with the whole selection string, and DISPVALUE
                    // repeats that string rather than display text.
                    model.VALUES = new string[] { mMultiComboBox.GetSelectItems() };
                    model.DISPVALUE = mMultiComboBox.GetSelectItems();
                }
            }
            else
                model.DISPVALUE = string.Empty;
            // When a control exists but has no items, VALUES and DISPVALUE keep whatever
            // UserConditionModel starts with.
            return model;
        }

        /// <summary>
        /// Uses only the first entry of VALUES and runs the default action without going through
        /// SelectionChanged.
        /// </summary>
        public override void setUserCondition(UserConditionModel model)
        {
            if(mMultiComboBox != null)
            {
                // The second linked value is passed as empty here.
                mMultiComboBox.SetInitCellItems(model.VALUES[0], "");
                ExcuteDefaultAction(model.VALUES[0]);
            }
        }

        public void UpdateActiveWorkSheetName(string name)
        {
            // With SheetChange off the name is ignored; with it on, the SelectedValue setter
            // reselects items in the control.
            if (SheetChange)
            {
                SelectedValue = name;
            }
        }

        public override void InitDataSet()
        {
            try
            {
                // Clears the items, both selection strings and the shown text. ControlValue and
                // LinkedCellValue2 keep their values, and errors are only logged.
                mMultiComboBox.ItemsSource = null;
                mMultiComboBox.strSelectDisplayItems = "";
                mMultiComboBox.strSelectItems = "";
                mMultiComboBox.Text = "";
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        #endregion
    }
}
