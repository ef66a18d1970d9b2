/*
 * Keeps the settings of a radio-button list control and mirrors them onto the live RadioButtonList
 * once one is attached. A control gets attached by the control-taking constructor, by
 * CreateControl or by WriteToElement. Until then the style hooks and the guarded setters do
 * nothing. ReadFromElement copies border, background, font and alignment back from the control
 * into the model. A selection change in the control runs the default action with the control's
 * current value string. SetDataTable binds rows and reports the row count two parents up. The
 * unguarded value methods need a control to be attached before they are called.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using MCV.Common;
using MCV.Collection;
using MCV.Model;
using MCV.Model.Converter;
using MCV.MATRIX;

namespace MCV.Controls
{
    /// <summary>
    /// 라디오버튼리스트컨트롤 모델 클래스
    /// </summary>
    [XmlType]
    public class RadioButtonListModel : DataSourceControlModel, IInitCellSupport, ILinkedCellSupport, IAfterRefreshSupport, IMacroCallSupport, IWorkSheetChangeSupport
    {
        #region 멤버변수
        /// <summary>
        /// The live control this model drives. The null checks throughout this class skip work
        /// while it is null; setInitCellValue, setLinkedCellValue, getLinkedCellValue,
        /// UpdateActiveWorkSheetName and SetDataTable call it without a check.
        /// </summary>
        private RadioButtonList mRadioButtonList;
        private string mInitCell;
        private string mLinkedCell;
        private string mWorkSheetName;
        private string mAfterRefresh;
        private string mMacro;
        #endregion

        /// <summary>
        /// Defaults for a new model: 100 by 23, black font, middle-left content, a 1-pixel
        /// dark-gray border and an item margin of 3,2,0,0, the same margin ItemMargin falls back to
        /// on null. No control is attached here.
        /// </summary>
        public RadioButtonListModel()
        {
            Width = 100;
            Height = 23;
            MinHeight = 0;
            MinWidth = 0;

            FontStyle.Color = new ColorEx(Colors.Black);

            this.ContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;

            BorderStyle.Border = new Thickness(1);
            BorderStyle.Color = new ColorEx(Colors.DarkGray);
            this.mItemMargin = new MCV.Model.Margin(3, 2, 0, 0);
        }

        /// <summary>
        /// The cast leaves the field null when ctl is not a RadioButtonList. This constructor calls
        /// the base one, not the parameterless one, so the defaults above are not applied here.
        /// </summary>
        public RadioButtonListModel(WorkSheet ws, IBaseControl ctl) : base(ws, ctl)
        {
            mRadioButtonList = ctl as RadioButtonList;
        }

        /// <summary>
        /// A new solid brush is built from the model colour on every border update.
        /// </summary>
        protected override void OnBorderUpdated()
        {
            if (mRadioButtonList != null)
            {
                mRadioButtonList.BorderThickness = this.BorderStyle.Border;
                mRadioButtonList.BorderBrush = new SolidColorBrush(BorderStyle.Color.Color);
            }
        }

        protected override void OnFontStyleUpdated()
        {
            if (mRadioButtonList != null)
                mRadioButtonList.setFontStyle(FontStyle);
        }

        protected override void OnBackgroundColorUpdated()
        {
            if (mRadioButtonList != null)
                mRadioButtonList.Background = new SolidColorBrush(BackColor.Color);
        }

        protected override void OnContentAlignmentUpdated()
        {
            if (mRadioButtonList != null)
            {
                mRadioButtonList.HorizonAlign = this.HorizontalAlignment;
                mRadioButtonList.VerticalAlign = this.VerticalAlignment;
            }
        }

        [Category("Basic")]
        [Editor(typeof(ExcelInitCellAddressEditor), typeof(UITypeEditor))]
        [XmlAttribute]
        public string InitCell { 
            get => mInitCell;
            set => mInitCell = value;
        }

        /// <summary>
        /// Unlike setLinkedCellValue, this also writes the resulting selection back to the linked
        /// cell, so the sheet matches what the control now shows.
        /// </summary>
        public void setInitCellValue(string value)
        {
            mRadioButtonList.setValues(value);
            UpdateExcelLinkedCellValue();
        }

        [Category("Basic")]
        [Editor(typeof(ExcelLinkedCellAddressEditor), typeof(UITypeEditor))]
        [XmlAttribute]
        public string LinkedCell { 
            get => mLinkedCell;
            set => mLinkedCell = value;
        }

        public void setLinkedCellValue(string value)
        {
            mRadioButtonList.setValues(value);
        }

        /// <summary>
        /// The control's value string serves as the linked-cell value, the worksheet name when
        /// SheetChange is on, the default-action argument and the user-condition value.
        /// </summary>
        public string getLinkedCellValue()
        {
            return mRadioButtonList.getValues();
        }

        [Category("Data")]
        [Editor(typeof(DataSourceEditor), typeof(UITypeEditor))]
        [Browsable(false)]
        [XmlIgnore()]
        public string DataSourceName
        {
            get
            {
                // Prefers the data source's Description and falls back to its Name. Returns an
                // empty string when no source is set.
                if (_DataSource != null)
                {
                    return String.IsNullOrEmpty(_DataSource.Description) ? _DataSource.Name : _DataSource.Description;
                }
                else return String.Empty;
            }
            set
            {
                // Only null or empty clears the data source; any other value is ignored.
                if (String.IsNullOrEmpty(value))
                {
                    _DataSource = null;
                }
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public string WorkSheetName { 
            get
            {
                // With SheetChange on, the selected value doubles as the worksheet name. The
                // setter discards input.
                if (!this.SheetChange)
                    return string.Empty;

                return this.getLinkedCellValue();
            }
            set { }
        }

        /// <summary>
        /// When sheet switching is enabled, selects the item that matches the newly active sheet
        /// name. Otherwise it does nothing.
        /// </summary>
        public void UpdateActiveWorkSheetName(string name)
        {
            if (!this.SheetChange)
                return;

            mRadioButtonList.setValues(name);
        }

        [Category("Excel")]
        [Browsable(false)]
        [XmlAttribute]
        public bool SheetChange { get; set; }

        [Category("Behavior")]
        [Editor(typeof(AfterRefreshSelector), typeof(UITypeEditor))]
        [XmlAttribute]
        public string LinkedControl { 
            get => mAfterRefresh;
            set => mAfterRefresh = value;
        }

        [Category("Behavior")]
        [Editor(typeof(MacroNameEditor), typeof(UITypeEditor))]
        [XmlAttribute]
        public string Macro { 
            get => mMacro;
            set => mMacro = value;
        }

        private bool mMacroSkipFlag = false;
        [XmlIgnore()]
        [Browsable(false)]
        public bool MacroSkipFlag
        {
            get => mMacroSkipFlag;
            set => mMacroSkipFlag = value;
        }

        /// <summary>
        /// 라디오버튼 컨트롤에서 선택된 값의 필드명 
        /// </summary>
        private string mSelectedValuePath;
        [Category("Data"), Browsable(false)]
        [Editor(typeof(DataSourceColumnSelector), typeof(UITypeEditor))]
        [XmlAttribute]
        public string SelectedValuePath
        {
            get { return this.mSelectedValuePath; }
            // Stores the field used as each item's value and forwards it to an attached control.
            set
            {
                this.mSelectedValuePath = value;
                if (this.mRadioButtonList != null)
                {
                    this.mRadioButtonList.SelectedValuePath = value;
                }
            }
        }

        /// <summary>
        /// 라디오버튼 컨트롤에 표시할 필드명 
        /// </summary>
        private string mDisplayMemberPath;
        [Category("Data"), Browsable(false)]
        [Editor(typeof(DataSourceColumnSelector), typeof(UITypeEditor))]
        [XmlAttribute]
        public string DisplayMemberPath
        {
            get { return this.mDisplayMemberPath; }
            set
            {
                this.mDisplayMemberPath = value;
                if (this.mRadioButtonList != null)
                {
                    this.mRadioButtonList.DisplayMemberPath = value;
                }
            }
        }


        /// <summary>
        /// 전체 표시 여부
        /// </summary>
        [Category("Data"), Browsable(false)]
        [XmlAttribute]
        public override bool DisplayAll
        {
            get { return base.DisplayAll; }
            set { base.DisplayAll = value; }
        }

        private Model.Margin mItemMargin;
        [Category("Design")]
        [XmlElement]
        public MCV.Model.Margin ItemMargin { 
            get => mItemMargin;
            // A null margin still gives the control 3,2,0,0, matching the constructor default. The
            // control is only updated while one is attached.
            set
            {
                this.mItemMargin = value;
                if (this.mRadioButtonList != null)
                {
                    if (mItemMargin != null)
                    {
                        this.mRadioButtonList.ItemMargin = this.mItemMargin.getThickness();
                    }
                    else
                    {
                        this.mRadioButtonList.ItemMargin = new Thickness(3, 2, 0, 0);
                    }
                }
            }
        }

        public override string NameRule
        {
            get
            {
                return "RadioButtonList";
            }
        }

        /// <summary>
        /// The border and background colours are copied only when the control uses solid brushes.
        /// Any other brush leaves the model colours as they were.
        /// </summary>
        public override void ReadFromElement()
        {
            base.ReadFromElement();

            if(mRadioButtonList != null)
            {
                if (mRadioButtonList.BorderBrush is SolidColorBrush)
                {
                    this.BorderStyle.Color = new MCV.Model.ColorEx((mRadioButtonList.BorderBrush as SolidColorBrush).Color);
                }

                this.BorderStyle.Border = mRadioButtonList.BorderThickness;

                if (mRadioButtonList.Background is SolidColorBrush)
                {
                    this.BackColor = new MCV.Model.ColorEx((mRadioButtonList.Background as SolidColorBrush).Color);
                }

                FontStyle = mRadioButtonList.getFontStyle();
                this.UpdateContentAlignment
                    (
                        mRadioButtonList.HorizontalAlignment, mRadioButtonList.VerticalAlignment
                    );
            }
        }

        /// <summary>
        /// The control is attached before the base call so any override here that runs during that
        /// call sees it. Reassigning ItemMargin afterwards pushes the stored margin onto the new
        /// control.
        /// </summary>
        public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
        {
            mRadioButtonList = control as RadioButtonList;
            base.WriteToElement(wb, ws, control);

            ItemMargin = mItemMargin;
        }

        /// <summary>
        /// 컨트롤을 생성해서 반환 한다. 없으면 생성
        /// </summary>
        /// <returns></returns>
        public override IBaseControl CreateControl()
        {
            // A control is created and the value-change handler subscribed only when none exists
            // yet. Repeated calls return the same control without adding a second handler.
            base.CreateControl();

            if (this.Control == null)
            {
                mRadioButtonList = new RadioButtonList(this);
                this.Control = mRadioButtonList;

                mRadioButtonList.OnValueChanged += mCheckBoxList_OnValueChanged;
            }
            return Control;
        }

        /// <summary>
        /// Every selection change runs the default action with the full current value string.
        /// </summary>
        private void mCheckBoxList_OnValueChanged(object sender, EventArgs e)
        {
            ExcuteDefaultAction(this.getLinkedCellValue());
        }

        #region SQL GETTER/SETTER

        /// <summary>
        /// 라디오버튼리스트에 데이타테이블을 바인딩 시킨다
        /// </summary>
        /// <param name="table"></param>
        public override void SetDataTable(System.Data.DataTable table, bool isSelectedAll = false)
        {
            // The table goes to the control even when null. The bind-end notification, with the
            // row count, is raised only for a non-null table.
            mRadioButtonList.SetDataTable(table);
            if (table != null)
            {
                this.Parent.Parent.NotifyOnDataBindEnd(new DataBindEndArgs(this, table.Rows.Count));
            }
        }

        #endregion

        /// <summary>
        /// After release the reference is dropped, so later style hooks and guarded setters become
        /// no-ops.
        /// </summary>
        public override void Release()
        {
            base.Release();
            if (mRadioButtonList != null)
            {
                mRadioButtonList.Release();
                mRadioButtonList = null;
            }
        }

        /// <summary>
        /// Missing keys read as empty strings. LinkedControl is read from the "AfterRefresh" key.
        /// SheetChange is true only for an exact lowercase "y", so "Y" gives false.
        /// </summary>
        public override void BindPropertyCollection(KeyValueCollection props, IControlHostView ControlHost = null)
        {
            base.BindPropertyCollection(props, null);
            InitCell = props.getValue("InitCell", "");
            LinkedCell = props.getValue("LinkedCell", "");
            LinkedControl = props.getValue("AfterRefresh", "");
            Macro = props.getValue("Macro", "");

            LinkedControl = props.getValue("AfterRefresh", "");
            SheetChange = props.getValue("SheetChange", "") == "y";
        }

        /// <summary>
        /// DISPVALUE keeps its default when no control is attached. VALUES always holds exactly one
        /// element, equal to DISPVALUE.
        /// </summary>
        public override UserConditionModel getUserCondition()
        {
            UserConditionModel m = new UserConditionModel();
            m.NAME = this.Name;
            m.CAPTION = this.Description;

            if (mRadioButtonList != null)
                m.DISPVALUE = this.mRadioButtonList.getValues();

            m.VALUES = new string[1];
            m.VALUES[0] = m.DISPVALUE;

            return m;
        }

        /// <summary>
        /// Ignored when no control is attached. Otherwise it applies the stored value and runs the
        /// default action with it.
        /// </summary>
        public override void setUserCondition(UserConditionModel model)
        {
            if (mRadioButtonList != null)
            {
                this.mRadioButtonList.setValues(model.DISPVALUE);
                ExcuteDefaultAction(model.DISPVALUE);
            }
        }
    }
}
