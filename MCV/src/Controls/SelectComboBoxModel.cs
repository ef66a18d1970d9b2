/*
 * Holds the settings of a single-selection combo box and mediates between its ComboBoxControl, the
 * data source and Excel linked cells. Data arrives through SetDataTable, which picks value and
 * display columns, converts rows into a deduplicated value-to-label dictionary and notifies the
 * workbook. ControlValue and LinkedCellValue2 then track the selection that SelectionChanged
 * receives from the control or from linked-cell and init-cell writes. The keywords MX_FIRST,
 * MX_LAST and MX_ALL select by position rather than by value. SheetChange ties the selection to
 * the active worksheet name, and opening the drop-down can trigger a refresh through the workbook
 * view.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using System.Web.UI;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using IXRIRIA.ZENRELIO.Core.Util;

using MCV.Common;
using MCV.Model;
using MCV.Collection;

using IXRIRIA.MATRIX.MultiLanguagePack;


namespace MCV.Controls
{
    /// <summary>
    /// Provides the View Model implementation for the <see cref="MCViewer.Controls.SelectComboBox"/> control.
    /// </summary>
    [XmlTypeAttribute()]
    public class SelectComboBoxModel : ComboBoxBaseModel,
        MCV.Model.IWorkSheetChangeSupport, MCV.Model.ILinkedCellTextSupport
    {
        /// <summary>
        /// Provides display collections of combobox.
        /// </summary>
        public delegate void evtComboSelectionChanged(string result, string linkCellValue2, bool isKeyword = false, bool isLoad = false);
        /// <summary>
        /// Callbacks the control invokes: popup initialisation is bound to UpdateStyle and
        /// drop-down opening to mComBoBox_DropDownOpened, both wired in CreateControl.
        /// </summary>
        public delegate void evtComboPopupInit();
        public delegate void evtSelectComboDropDownOpen();

        /// <summary>
        /// Provides reference to the control implementation.
        /// </summary>
        private ComboBoxControl mComboBox;

        // Declare attributes of comboBox Control.

        /// <summary>
        /// Connect sheet with ComboBox's choosing option.
        /// </summary>
        private string mWorkSheetName = null;
        /// <summary>
        /// Backing store for SelectedValue, written directly or by UpdateActiveWorkSheetName when
        /// the active sheet changes.
        /// </summary>
        private string mSelectedValue = null;

        /// <summary>
        /// Secondary value paired with the selection. It is passed to the control's
        /// setInitCellValue and carried through SelectionChanged.
        /// </summary>
        private string mLinkedCellValue2 = null;
        private string mLinkedCellText = null;
        /// <summary>
        /// Replaces the All entry's value in getLinkedCellValue and serves as that entry's key in
        /// ConvertData.
        /// </summary>
        private string mAllItems = null;

        private string mSelectedValuePath = null;
        private string mDisplayMemberPath = null;
        private int mTapIndex = 0;
        private string _defineItems = null;
        private bool mIsReadOnly = false;



        #region Constructor ...

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SelectComboBoxModel()
        {
        }

        /// <summary>
        /// Performs Initialize of the View Model.
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="ctl"></param>
        public SelectComboBoxModel(WorkSheet ws, IBaseControl ctl) : base(ws, ctl)
        {
            // Null when ctl is not a ComboBoxControl; SetDataTable and InitDataSet use the control
            // without checking.
            mComboBox = ctl as ComboBoxControl;
        }
        #endregion

        #region Common Properties ...
        /// <summary>
        /// Name Rule 
        /// </summary>
        public override string NameRule
        {
            get
            {
                return "SelectComboBox";
            }
        }
        #endregion

        /// <summary>
        /// Gets or sets to operate Excel's WorkSheetChanged Event with ComboBox operation.
        /// </summary>
        [XmlAttribute]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("Excel")]
        public bool SheetChange { get; set;}

        /// <summary>
        /// Gets or sets WorkSheet name to connect with ComboBox item selection.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlIgnoreAttribute]
        public string WorkSheetName
        {
            get
            {
                // With SheetChange on, the worksheet name is the current selection; otherwise it
                // is empty. The setter discards its value.
                if (SheetChange)
                    return this.getLinkedCellValue();
                else
                    return string.Empty;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets selected value to approch excel worksheet changed event.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlAttribute]
        public string SelectedValue
        {
            get
            {
                return mSelectedValue;
            }
            set
            {
                mSelectedValue = value;

                if (mComboBox != null)
                {
                    // SheetChange is turned off while the control is updated and set to true
                    // afterwards, whatever its earlier value.
                    SheetChange = false;
                    // Null is sent to the control as an empty string.
                    string resultVal = mSelectedValue != null ? mSelectedValue : "";

                    mComboBox.setInitCellValue(resultVal, "");
                    SheetChange = true;
                }
            }
        }

        [System.ComponentModel.Category("Basic")]
        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlAttribute]
        public string LinkedCellValue2
        {
            get { return mLinkedCellValue2; }
            set { mLinkedCellValue2 = value; }
        }

        [System.ComponentModel.Category("Basic")]
        [System.ComponentModel.Editor(typeof(MCV.Model.Converter.ExcelLinkedCellTextAddressEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.Xml.Serialization.XmlAttribute]
        public string LinkedCellText
        {
            get { return mLinkedCellText; }
            set
            {
                mLinkedCellText = value;
            }
        }

        [System.ComponentModel.Category("Data")]
        [System.Xml.Serialization.XmlAttribute]
        public string AllItem
        {
            get { return mAllItems; }
            set { mAllItems = value; }
        }

        /// <summary>
        /// 액티브 시트 체인지 이벤트에 대한 대처함수.
        /// </summary>
        /// <param name="name"></param>
        public void UpdateActiveWorkSheetName(string name)
        {
                // Follows the active worksheet only while SheetChange is on; SelectedValue then
                // pushes the name into the control.
                if (SheetChange == true)
                {
                    SelectedValue = name;
                }
        }

        /// <summary>
        /// Provides real value of selected item in ComboBox.
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Editor(typeof(MCV.Model.Converter.DataSourceColumnSelector), typeof(System.Drawing.Design.UITypeEditor))]
        [System.Xml.Serialization.XmlAttribute]
        public override string ValueColumnName
        {
            get
            {
                return mSelectedValuePath;
            }
            set
            {
                mSelectedValuePath = value;
            }
        }

        /// <summary>
        /// Provides display values of ComboBox to end users.
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Editor(typeof(MCV.Model.Converter.DataSourceColumnSelector), typeof(System.Drawing.Design.UITypeEditor))]
        [System.Xml.Serialization.XmlAttribute]
        public override string DisplayColumnName
        {
            get
            {
                return mDisplayMemberPath;
            }
            set
            {
                mDisplayMemberPath = value;
            }
        }

        /// <summary>
        /// Gets or sets the tab index of the control.
        /// </summary>
        [System.ComponentModel.Category("Design")]
        [System.Xml.Serialization.XmlAttribute]
        public int TabIndex
        {
            get
            {
                return mTapIndex;
            }
            set
            {
                mTapIndex = value;

                // Before a control is attached only the field is stored; WriteToElement re-applies
                // it.
                if (mComboBox != null)
                {
                    mComboBox.MainComboBox.TabIndex = mTapIndex;
                }
            }
        }

        #region ComboBox only Properties..

        /// <summary>
        /// Gets or sets the items as tring type for combo-box.
        /// User can apply the condition with AND expressoion.
        /// ex) update-time > 2009-01-01 15:30:22
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.RefreshPropertiesAttribute(System.ComponentModel.RefreshProperties.All)]
        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlAttribute]
        public override string DefineItems
        {
            get
            {
                return _defineItems;
            }
            set
            {
                _defineItems = value;

                // A non-empty item list clears _DataSource, DataSource and DataRange so the
                // defined items take effect on their own.
                if (_defineItems != null && _defineItems != string.Empty)
                {
                    this._DataSource = null;
                    this.DataSource = null;
                    this.DataRange = null;
                }
            }
        }

        /// <summary>
        /// Provides whether this item is editable or not in run-time mode.
        /// </summary>
        [System.ComponentModel.Category("Behavior")]
        [System.Xml.Serialization.XmlAttribute]
        public override bool ReadOnly
        {
            get
            {
                return mIsReadOnly;
            }
            set
            {
                mIsReadOnly = value;

                // Applied to the inner SelectCombox when a control is attached; WriteToElement
                // re-assigns it after attaching.
                if (this.mComboBox != null)
                {
                    this.mComboBox.SelectCombox.IsReadOnly = mIsReadOnly;
                }
            }
        }


       
        #endregion

        #region Override Const Property...
        public override void setInitCellValue(string value)
        {
            try
            {
                string mName = string.Empty;
                String  resultVal = value;
                // Name is used only in the log line, with null shown as empty.
                if (this.Name == null) mName = ""; else mName = this.Name;
                if (mComboBox != null)
                {
                    MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Message, "SelectComboBoxModel setInitCellValue : " + value + "[ControlName] : " + mName);
                    bool isKeyWord = false;
                    // MX_FIRST and MX_LAST select by position and mark the result as a keyword, so
                    // SelectionChanged always runs the default action for them. MX_ALL selects the
                    // first element only when DisplayAll is on; otherwise resultVal stays the
                    // literal MX_ALL and is not marked as a keyword.
                    if (!string.IsNullOrEmpty(value))
                    {
                        switch (value)
                        {
                            case "MX_FIRST":
                                resultVal = mComboBox.SelectFirstElement();
                                isKeyWord = true;
                                break;
                            case "MX_LAST":
                                resultVal = mComboBox.SelectLastElement();
                                isKeyWord = true;
                                break;
                            case "MX_ALL":
                                if (DisplayAll)
                                    resultVal = mComboBox.SelectFirstElement();
                                break;
                            default:
                                // Any other value is looked up by the control together with
                                // LinkedCellValue2, and the control's returned value is what gets
                                // reported.
                                resultVal = mComboBox.setInitCellValue(value, LinkedCellValue2);
                                break;
                        }
                    }
                    else
                    {
                        // Empty input clears the selection with no secondary value.
                        resultVal = mComboBox.setInitCellValue(value, "");
                    }
                    // The linked Excel cell is written before SelectionChanged runs;
                    // setLinkedCellValue does not perform this write.
                    UpdateExcelLinkedCellValue();
                    this.SelectionChanged(resultVal, LinkedCellValue2, isKeyWord);
                }
            }
            catch( Exception ex )
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Uses the same keyword handling as setInitCellValue, but does not write back to the Excel
        /// linked cell.
        /// </summary>
        public override void setLinkedCellValue(string value)
        {
            try
            {
                string resultVal = value;
                string mName = string.Empty;
                if (this.Name == null) mName = ""; else mName = this.Name;
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Message, "SelectComboBoxModel setLinkedCellValue : " + value + "[ControlName] : " + mName);
                bool isKeyWord = false;
                if (mComboBox != null)
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        switch (value)
                        {
                            case "MX_FIRST":
                                resultVal = mComboBox.SelectFirstElement();
                                isKeyWord = true;
                                break;
                            case "MX_LAST":
                                resultVal = mComboBox.SelectLastElement();
                                isKeyWord = true;
                                break;
                            case "MX_ALL":
                                if (DisplayAll)
                                    resultVal = mComboBox.SelectFirstElement();
                                break;
                            default:
                                resultVal = mComboBox.setInitCellValue(value, LinkedCellValue2);
                                break;
                        }
                    }
                    else
                    {
                        // For empty input the control's return value is discarded, so
                        // SelectionChanged receives the empty input itself.
                        mComboBox.setInitCellValue(value, "");
                    }

                    this.SelectionChanged(resultVal, LinkedCellValue2, isKeyWord);
                }
            }
            catch( Exception ex )
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public override string getLinkedCellValue()
        {
            if (this.mComboBox != null)
            {
                string result = mComboBox.GetSelectItem();
                //All 아이템이 선택된 경우 AllItem 값으로 치환
                if (mComboBox.strSelectedText == LanguageManager.MSG_All && !string.IsNullOrEmpty(AllItem))
                {
                    result = AllItem;
                }
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Message, "SelectComboBoxModel getLinkedCellValue : " + result);

                return result;
            }
            else
                return string.Empty;
        }
        #endregion



        #region Define Option Change..
        protected override void OnBorderUpdated()
        {
            if (mComboBox != null)
            {
                // The control receives a WPF brush built from the model's border colour together
                // with the border setting.
                mComboBox.setBorderStyle(new System.Windows.Media.SolidColorBrush(this.BorderStyle.Color.Color), this.BorderStyle.Border);
            }
        }

        protected override void OnFontStyleUpdated()
        {
            if (mComboBox != null)
            {
                mComboBox.setFontStyle(this.FontStyle);
            }
        }

        protected override void OnBackgroundColorUpdated()
        {
            // A null BackColor leaves the control's background unchanged.
            if ( mComboBox != null && this.BackColor != null )
                mComboBox.setBackGround(new System.Windows.Media.SolidColorBrush(this.BackColor.Color));
        }

        protected override void OnContentAlignmentUpdated()
        {
            if (mComboBox != null)
            {
                mComboBox.setAlignmentUpdated(this.HorizontalAlignment, this.VerticalAlignment);
            }
        }
        #endregion

        #region Single Combobox..

        public override void SetDataTable(DataTable table, bool isSelectedAll = false)
        {
            try
            {
                string resultStr = this.Name != null ? this.Name : "null" ;
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Message, "single combo name = " + resultStr);
                // A null table clears the items and sends no DataBindEnd notification.
                if (table == null)
                {
                    mComboBox.ItemsSource = null;

                    MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Message, "single combo table = null");
                }
                else
                {
                    MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Message, "single combo table not null");
                    string valuePath = mSelectedValuePath;
                    string displyPath = mDisplayMemberPath;

                    // A missing or unknown value column falls back to column 0, stored through
                    // ValueColumnName. A table with no columns keeps the stored name.
                    if (string.IsNullOrEmpty(valuePath) || !table.Columns.Contains(valuePath))
                    {
                        if (table.Columns.Count == 1)
                        {
                            this.ValueColumnName = table.Columns[0].ColumnName;
                        }
                        else if (table.Columns.Count > 1)
                        {
                            this.ValueColumnName = table.Columns[0].ColumnName;
                        }
                    }

                    // A missing or unknown display column falls back to column 1 when the table
                    // has two or more columns, otherwise to column 0. With columns CODE and NAME
                    // and no settings, CODE becomes the value and NAME the label; a single column
                    // CODE serves as both.
                    if (string.IsNullOrEmpty(displyPath) || !table.Columns.Contains(displyPath))
                    {
                        if (table.Columns.Count == 1)
                        {
                            this.DisplayColumnName = table.Columns[0].ColumnName;
                        }
                        else if (table.Columns.Count > 1)
                        {
                            this.DisplayColumnName = table.Columns[1].ColumnName;
                        }
                    }



                    // isSelectedAll is passed to the control unchanged along with the converted
                    // items.
                    mComboBox.InitItemSource(ConvertData(table), isSelectedAll);
                    
                }


                // Reports the table's full row count, including rows ConvertData dropped as
                // duplicates or over its cap.
                if (table != null)
                    this.Parent.Parent.NotifyOnDataBindEnd(new MCV.Model.DataBindEndArgs(this, table.Rows.Count));
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Converts the table into value/display pairs for the combo box.
        /// </summary>
        /// <param name="table"></param>
        private Dictionary<string, object> ConvertData(DataTable table)
        {
            // Keys are item values and values are labels; when several rows share a value, only
            // the first row is kept.
            Dictionary<string, object> dt = new Dictionary<string, object>();

            if (table == null)
            {
                return dt;
            }
            else
            {
                // With DisplayAll on, the All entry is added first, keyed by AllItem or, when that
                // is empty, by the inherited mUseAllString.
                if (DisplayAll)
                {
                    //All 문자열 변경 (2014/05/14)
                    if (string.IsNullOrEmpty(AllItem))
                        dt.Add(mUseAllString, LanguageManager.MSG_All);
                    else
                        dt.Add(AllItem, LanguageManager.MSG_All);
                }
                int rowCount = 0;
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    // Rows whose value is already a key are skipped, including a value equal to
                    // the All entry's key.
                    if (!dt.ContainsKey(table.Rows[i][ValueColumnName].ToString()))
                    {
                        // For MetaSource data the list stops at 1000 distinct values. Because the
                        // check comes before the add, exactly 1000 are kept, plus any All entry.
                        // Other source types have no cap.
                        if (_DataSource != null && _DataSource.DataSourceType == enDataSourceType.MetaSource
                            && rowCount == 1000)
                        {
                            break;
                        }
                        dt.Add(table.Rows[i][ValueColumnName].ToString(), table.Rows[i][DisplayColumnName].ToString());
                        rowCount++;
                    }
                }
                return dt;
            }
        }

        public override void BindPropertyCollection(KeyValueCollection props, MCV.MATRIX.IControlHostView ControlHost = null)
        {
            base.BindPropertyCollection(props, null);

            // Only the exact string y turns SheetChange on; a missing key reads as empty and turns
            // it off.
            SheetChange = props.getValue("SheetChange", "") == "y" ? true : false;
            
            string treeOption = props.getValue("TreeOption");

            // TreeOption carries the VALUE and LABEL column names. When it yields a collection,
            // each name is replaced, becoming empty if its key is missing.
            KeyValueCollection element = Common.Utility.getSimpleJsonCollection(treeOption);
            if (element != null)
            {
                this.ValueColumnName = element.getValue("VALUE", "");
                this.DisplayColumnName = element.getValue("LABEL", "");
            }

            // Version 1 layouts take their width from the old format and add 25 to any positive
            // width, so 100 becomes 125; zero or negative widths stay as read.
            if (BaseControlModel.getC1Version(props) == 1)
            {
                this.Width = BaseControlModel.getControlWidthFromC1OldVersion(props);
                if (this.Width > 0)
                {
                    this.Width = this.Width + 25;
                }
                
            }
        }

        #region User Condition
        public override MCV.Model.UserConditionModel getUserCondition()
        {
            // ComboBox
            //User Condition Setting에 대한 코드..
            MCV.Model.UserConditionModel model = new MCV.Model.UserConditionModel();

            model.NAME = this.Name;
            // The caption falls back to Name when there is no description.
            model.CAPTION = string.IsNullOrEmpty(this.Description) ? this.Name : this.Description;
            if( this.mComboBox != null )
            {
                // VALUES and DISPVALUE are filled only when items are loaded. Both come from
                // GetSelectItem, so the display value equals the selected value.
                if (this.mComboBox.ItemsSource != null && this.mComboBox.ItemsSource.Count > 0)
                {
                    model.VALUES = new string[1];
                    model.VALUES[0] = this.mComboBox.GetSelectItem();
                    model.DISPVALUE = this.mComboBox.GetSelectItem();
                }
            }
            return model;
        }

        public override void setUserCondition(UserConditionModel model)
        {
            // Only the first value is applied. The control selects it and the default action runs
            // with that value directly, so ControlValue is not updated here.
            if (this.mComboBox != null && model != null && model.VALUES != null && model.VALUES.Length > 0)
            {
                this.mComboBox.setInitCellValue(model.VALUES[0], "");
                ExcuteDefaultAction(model.VALUES[0]);
            }
        }
        #endregion

        public override void ReadFromElement()
        {
            base.ReadFromElement();
        }

        public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
        {
            // The control is attached first so that the ReadOnly and TabIndex re-assignments below
            // reach it.
            mComboBox = control as ComboBoxControl;
            base.WriteToElement(wb, ws, control);

            this.ReadOnly = ReadOnly;
            // Clearing both column names discards any stored names, so the next SetDataTable picks
            // its columns from the table.
            this.ValueColumnName = null;
            this.DisplayColumnName = null;

            this.TabIndex = mTapIndex;
            // Without a linked cell the default action runs at once with the current selection;
            // with one, MacroSkipFlag is set instead.
            if (string.IsNullOrEmpty(this.LinkedCell))
                this.ExcuteDefaultAction(getLinkedCellValue());
            else
                MacroSkipFlag = true;
        }

        public override IBaseControl CreateControl()
        {
            base.CreateControl();
            // The control is created only once; later calls return the existing one without
            // rewiring its delegates.
            if (this.Control == null)
            {
                mComboBox = new ComboBoxControl(this);
                this.Control = mComboBox;

                mComboBox.evtSelectionChanged = new evtComboSelectionChanged(this.SelectionChanged);

                mComboBox.UpdateStyle = new evtComboPopupInit(this.UpdateStyle);

                mComboBox.evtDropDownOpen = new evtSelectComboDropDownOpen(this.mComBoBox_DropDownOpened);
            }
            return this.Control;
        }

        public void mComBoBox_DropDownOpened()
        {
            // A refresh on drop-down happens only when CheckClickRefresh allows it.
            if (CheckClickRefresh())
            {
                if (mComboBox != null)
                {
                    try
                    {
                        //Autorefresh 가능여부 (2014/04/10)
                        if (!OptionSetting.UseComboBoxRecycleRefresh)
                        {
                            if (mComboBox.ItemsSource != null)
                                mComboBox.ClearData();

                            WorkBookView.doRefresh(Name);
                        }
                        else
                        {
                            if (mComboBox.ItemsSource == null || (mComboBox.ItemsSource != null && mComboBox.ItemsSource.Count == 0))
                                WorkBookView.doRefresh(Name);
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
                    }
                }
            }
        }

        public void SelectionChanged(string result, string linkCellValue2, bool isKeyWord = false, bool isLoad = false)
        {
            try
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Message, "SelecteComboBoxModel.SelectionChanged value = " + result +" keyword = " + isKeyWord.ToString());
                // Keywords always update the state and run the default action, and other values do
                // so only when they differ from ControlValue. An unchanged value with isLoad
                // updates ControlValue, LinkedCellValue2 and the linked-cell text without running
                // the action. Selecting A twice runs the action once, while MX_FIRST resolving to
                // A twice runs it both times.
                if (isKeyWord)
                {
                    this.ControlValue = result;
                    this.LinkedCellValue2 = linkCellValue2;
                    this.ExcuteDefaultAction(result);
                }
                else if (ControlValue != result)
                {
                    this.ControlValue = result;
                    this.LinkedCellValue2 = linkCellValue2;
                    this.ExcuteDefaultAction(result);
                }
                else if (isLoad)
                { 
                    this.ControlValue = result;
                    this.LinkedCellValue2 = linkCellValue2;
                    this.UpdateLinkedCellText(linkCellValue2);
                }
            }
            catch( Exception ex )
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public override void InitDataSet()
        {
            try
            {
                // Clears the items, the selected item and the text. With no control attached, the
                // null dereference is caught and logged.
                mComboBox.ItemsSource = null;
                mComboBox.strSelectedItem = "";
                mComboBox.Text = "";
            }
            catch( Exception ex )
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Update Control Style.
        /// </summary>
        public void UpdateStyle()
        {
            // Re-applies all four visual settings; the control invokes this through its
            // UpdateStyle callback.
            this.OnBorderUpdated();
            this.OnFontStyleUpdated();
            this.OnBackgroundColorUpdated();
            this.OnContentAlignmentUpdated();

        }
        #endregion

        public override void Release()
        {
            base.Release();
        }
    }
}
