/*
 * Holds the persisted settings of a pick-list control and pushes them to a PickListControl once
 * one is attached. CreateControl builds the control once, wires its selection event to
 * SelectionChanged and its load callback to UpdateStyle. WriteToElement reattaches an existing
 * control and re-applies its read-only state and tab index. Selections flow from the control into
 * ControlValue and the default action, while linked-cell and init-cell writes go the other way
 * through SetSelectItem. The DefineItems and DataRange setters each clear the other item sources
 * when given a non-empty value.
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
using MCV.Common;
using MCV.Model;
using MCV.Collection;

using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;


namespace MCV.Controls
{
    /// <summary>
    /// Provides the View Model implementation for the <see cref="MCViewer.Controls.PickList"/> control.
    /// </summary>
    [XmlTypeAttribute()]
    public class PickListModel : ComboBoxBaseModel
    {
        /// <summary>
        /// Provides reference to the control implementation.
        /// </summary>
        private PickListControl mPickList;
        private string mMacro = null;
        /// <summary>
        /// Provides display collections of List.
        /// </summary>
        public delegate void evtPickLisSelectionChanged(string result);

        /// <summary>
        /// Signature of the callback the control invokes when it has loaded; CreateControl binds it
        /// to UpdateStyle so that border, font, background and alignment are applied at that point.
        /// </summary>
        public delegate void evtPickListPopupInit();

        // Declare attributes of comboBox Control.

        /// <summary>
        /// Provides match expression for define items.
        /// </summary>
        private string _defineItems = null;
        /// <summary>
        /// Backing store for DataRange.
        /// </summary>
        private string _listFillRange = null;
        private string mInitCell = null;
        private string mSelectedValuePath = null;
        private string mDisplayMemberPath = null;
        /// <summary>
        /// Backing store for TabIndex, re-applied to the control by WriteToElement.
        /// </summary>
        private int mTapIndex = 0;
        private bool mEnableAllItems = false;
        private bool mIsReadOnly = false;

        #region Constructor ...

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PickListModel()
        {
            // Only the default constructor sets top-left alignment; the two-argument constructor
            // leaves alignment to the base.
            this.ContentAlignment = ContentAlignment.TopLeft;
        }

        /// <summary>
        /// Performs Initialize of the View Model.
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="ctl"></param>
        public PickListModel(WorkSheet ws, IBaseControl ctl)
            : base(ws, ctl)
        {
            // Null when ctl is not a PickListControl; members that use the control check for null
            // first.
            mPickList = ctl as PickListControl;
        }

        #endregion



        #region Common Properties (Overridable)

        /// <summary>
        /// This property is not using in this WorkSheetObject.
        /// </summary>
        [System.ComponentModel.Category("Filter Option")]
        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlAttribute]
        public override enFilterTargetOption FilterTarget { get; set; }

        /// <summary>
        /// This property is not using in this WorkSheetObject.
        /// </summary>
        [System.ComponentModel.Category("Filter Option")]
        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlAttribute]
        public override enFilterOption FilterOption { get; set; }

        /// <summary>
        /// This property is not using in this WorkSheetObject.
        /// </summary>
        [System.ComponentModel.Category("Filter Option")]
        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlAttribute]
        public override bool MatchCase { get; set; }

        public override string NameRule
        {
            get
            {
                return "PickList";
            }
        }


        /// <summary>
        /// Gets the caption of designated <see cref="System.Data.DataSet"/> in collection.
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Editor(typeof(MCV.Model.Converter.DataSourceEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.Xml.Serialization.XmlIgnoreAttribute]
        public string DataSourceName
        {
            get
            {
                if (this._DataSource != null)
                {
                    // Prefers the data source's description and falls back to its name; returns
                    // empty when no data source is set.
                    return string.IsNullOrEmpty(this._DataSource.Description) ? this._DataSource.Name : this._DataSource.Description;
                }
                else
                    return string.Empty;
            }
            set
            {
                // Only clearing is supported: a null or empty value drops the data source, and any
                // other value is ignored.
                if (string.IsNullOrEmpty(value))
                {
                    this._DataSource = null;
                }
            }
        }

        /// <summary>
        /// Provides identifier of current <see cref="System.Data.DataSet"/>
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Editor(typeof(MCV.Model.Converter.DataSourceEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlIgnoreAttribute]
        public override object DataSource
        {
            // Plain auto-property, separate from the _DataSource field that DataSourceName and the
            // item setters clear.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Macro program associated with this WorkSheetObject.
        /// </summary>
        [System.ComponentModel.Category("Basic")]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Editor(typeof(MCV.Model.Converter.MacroNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.Xml.Serialization.XmlAttribute]
        public string Macro
        {
            get
            {
                return mMacro;
            }
            set
            {
                mMacro = value;
            }
        }

        /// <summary>
        /// Gets or sets the items as tring type for combo-box.
        /// User can apply the condition with AND expressoion.
        /// ex) update-time > 2009-01-01 15:30:22
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.RefreshPropertiesAttribute(System.ComponentModel.RefreshProperties.All)]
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

                // A non-empty item list clears the data source and DataRange. DataRange receives
                // null here, so its own clearing branch does not run and DefineItems is not reset.
                if (_defineItems != null && _defineItems != string.Empty)
                {
                    this._DataSource = null;
                    this.DataSourceName =null;
                    this.DataRange = null;
                }
            }
        }

        /// <summary>
        /// Provides address of excel cell to achieve List values.
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Editor(typeof(MCV.Model.Converter.ExcelRangeNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.Xml.Serialization.XmlAttribute]
        public override string DataRange
        {
            get
            {
                return _listFillRange;
            }
            set
            {
                _listFillRange = value;

                // A non-empty range clears the data source and DefineItems. Passing null to
                // DefineItems skips that setter's clearing branch, so the two setters do not call
                // each other back.
                if (value != null && value != "")
                {
                    this._DataSource = null;
                    this.DataSourceName = null;
                    this.DefineItems = null;
                }
            }
        }



        /// <summary>
        /// Provides address of excel cell to set initaial List values.
        /// </summary>
        [System.ComponentModel.Category("Basic")]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Editor(typeof(MCV.Model.Converter.ExcelRangeNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.Xml.Serialization.XmlAttribute]
        public string InitCell
        {
            get
            {
                return mInitCell;
            }
            set
            {
                mInitCell = value;
            }
        }

        /// <summary>
        /// Provides real value of selected item in List.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlIgnoreAttribute]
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
        /// Provides display values of List to end users.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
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

        #endregion


        #region PickList only Properties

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

                // Before a control is attached only the field is stored; WriteToElement applies it
                // later.
                if (mPickList != null)
                {
                    mPickList.MainCombobox.TabIndex = mTapIndex;

                }
            }
        }

        /// <summary>
        /// Provides whether All item is display or not.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("Data")]
        [System.Xml.Serialization.XmlAttribute]
        public override bool DisplayAll
        {
            get
            {
                return mEnableAllItems;
            }
            set
            {
                mEnableAllItems = value;
            }
        }


        #endregion

        #region Override Const Property...
        /// <summary>
        /// Selects the initial value in the control and writes the selection back to the linked
        /// Excel cell; SelectionChanged is not raised, so the default action does not run here.
        /// </summary>
        public override void setInitCellValue(string value)
        {
            if (this.mPickList != null)
            {
                this.mPickList.SetSelectItem(value);
                this.UpdateExcelLinkedCellValue();
            }
        }

        /// <summary>
        /// Unlike setInitCellValue, this runs SelectionChanged with the given value, which updates
        /// ControlValue and runs the default action, and it does not write back to Excel.
        /// </summary>
        public override void setLinkedCellValue(string value)
        {
            if (this.mPickList != null)
            {
                this.mPickList.SetSelectItem(value);
                this.SelectionChanged(value);
                
            }
        }

        public override string getLinkedCellValue()
        {
            if (this.mPickList != null)
            {
                // Returns empty when no control exists.
                return this.mPickList.GetSelectItem();
            }
            else
                return string.Empty;
        }
        #endregion


        #region Behavior Properties ...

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

                // Applied to the control's inner combo when present; otherwise the value is kept
                // until WriteToElement re-assigns it.
                if (this.mPickList != null)
                {
                    this.mPickList.SelectCombo.IsReadOnly = mIsReadOnly;
                }
            }
        }


        #endregion

        #region Define Option Change..
        protected override void OnBorderUpdated()
        {
            if (mPickList != null)
            {
                // The control receives a WPF brush built from the model's border colour together
                // with the border setting.
                mPickList.setBorderStyle(new System.Windows.Media.SolidColorBrush(this.BorderStyle.Color.Color), this.BorderStyle.Border);
            }
        }

        protected override void OnFontStyleUpdated()
        {
            if (mPickList != null)
            {
                mPickList.setFontStyle(this.FontStyle);
            }
        }

        protected override void OnBackgroundColorUpdated()
        {
            // A null BackColor leaves the control's background as it is.
            if (mPickList != null && this.BackColor != null)
                mPickList.setBackGround(new System.Windows.Media.SolidColorBrush(this.BackColor.Color));
        }

        protected override void OnContentAlignmentUpdated()
        {
            if (mPickList != null)
            {
                mPickList.setAlignmentUpdated(this.HorizontalAlignment, this.VerticalAlignment);
            }
        }
        #endregion

        #region Call by View Model Method

        public override void SetDataTable(DataTable table, bool isSelectedAll = false)
        {
            try
            {
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public override void ReadFromElement()
        {
            base.ReadFromElement();
        }

        public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
        {
            // The control is attached before base.WriteToElement and before ReadOnly and TabIndex
            // are re-assigned, because those setters reach the control only when mPickList is set.
            mPickList = control as PickListControl;

            base.WriteToElement(wb, ws, control);
            // Self-assignment re-runs the setter to push the stored value to the newly attached
            // control.
            this.ReadOnly = ReadOnly;
            this.TabIndex = mTapIndex;
            // Without a linked cell the default action runs at once with the current selection;
            // with one, MacroSkipFlag is set instead.
            if (string.IsNullOrEmpty(this.LinkedCell))
                this.ExcuteDefaultAction(this.getLinkedCellValue());
            else
                this.MacroSkipFlag = true;
        }

        public override IBaseControl CreateControl()
        {
            base.CreateControl();
            // The control is created only once; later calls return the existing one without
            // rewiring any events.
            if (this.Control == null)
            {
                mPickList = new PickListControl(this);
                this.Control = mPickList;

                mPickList.evtSelectionChanged += new evtPickLisSelectionChanged(SelectionChanged);

                mPickList.ControlLoaded = new evtPickListPopupInit(this.UpdateStyle);

                // The tooltip is attached after the control has loaded, using the part looked up
                // by the name txtContent.
                mPickList.Loaded += (s, e) =>
                {
                    SetToolTip(mPickList.GetControl("txtContent") as System.Windows.Controls.Control, LanguageManager.MSG_ControlValidate);
                };
            }
            return this.Control;
        }

        /// <summary>
        /// Update Control Style.
        /// </summary>
        public void UpdateStyle()
        {
            // Re-applies all four visual settings in turn; the control invokes this through
            // ControlLoaded.
            this.OnBorderUpdated();
            this.OnFontStyleUpdated();
            this.OnBackgroundColorUpdated();
            this.OnContentAlignmentUpdated();
        }

        /// <summary>
        /// Every selection updates ControlValue and runs the default action, even when the value
        /// has not changed.
        /// </summary>
        public void SelectionChanged(string result)
        {
            this.ControlValue = result;
            this.ExcuteDefaultAction(result);
        }

        public override void Release()
        {
            base.Release();
        }

        #endregion

        #region User Condition
        public override MCV.Model.UserConditionModel getUserCondition()
        {
            // Pick lists contribute no user condition, and setUserCondition ignores its input.
            return null;
        }

        public override void setUserCondition(UserConditionModel model)
        {

        }
        #endregion
    }
}
