/*
 * Binds a single-week picker control to a worksheet model. The model keeps the format, limits, tab
 * order, read-only and authorization state, and pushes each value to the control whenever a
 * control is attached. CreateControl builds the control and wires its selection and loaded
 * callbacks. WriteToElement then re-runs the read-only, format, limit and tab setters, so values
 * read before the control existed reach it. Selections from the control flow through
 * SelectionChanged into ControlValue and the default action, while linked-cell writes go straight
 * to the control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using IXRIRIA.Control.UserControls;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Collection;
using MCV.Common;
using MCV.MATRIX;
using MCV.Model;
using MCV.Model.Converter;

namespace MCV.Controls
{
    /// <summary>
    /// WeekDatePickerControl에 사용하는 구조 만들기
    /// </summary>
    public class WeekDatePickerControl : WeekDatePickerBox, IBaseControl
    {
        /// <summary>
        /// Owning model. It is set only when the constructor receives a WeekDatePickerModel, and
        /// Release clears it.
        /// </summary>
        WeekDatePickerModel mModel;

        #region 생성자
        /// <summary>
        /// 생성자
        /// </summary>
        public WeekDatePickerControl()
        {

        }

        /// <summary>
        /// 생성자
        /// </summary>

        public WeekDatePickerControl(BaseControlModel model) :
            this()
        {
            // A model of any other type, or null, leaves mModel null, so Model returns null
            // instead of throwing.
            if (model != null && model is WeekDatePickerModel)
            {
                mModel = model as WeekDatePickerModel;
            }
        }
        #endregion

        /// <summary>
        /// IBaseControl 구현 모델
        /// </summary>
        public BaseControlModel Model
        {
            // After Release this returns null, even for a control built with a valid model.
            get { return mModel; }
        }

        /// <summary>
        /// 릴리즈 함수
        /// </summary>
        public void Release()
        {
            mModel = null;
        }

    }

    /// <summary>
    /// Single-week picker model; same structure as the month picker but with week formats and no
    /// clamping in the model.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class WeekDatePickerModel : DatePickerBaseModel, IAuthorityCodeSupport
    {
        /// <summary>
        /// Control this model drives. It is set by the (ws, ctl) constructor, by CreateControl or
        /// by WriteToElement. Each setter checks it for null and, while it is null, only stores the
        /// value.
        /// </summary>
        private WeekDatePickerControl mCalendarControl;
        /// <summary>
        /// Kept even with no control, so WriteToElement can apply it once one exists.
        /// </summary>
        private int mTapIndex;
        private bool mIsReadOnly;
        private string mViewFormat;
        private string mDataFormat;
        bool mHasAuthorization;
        private string mMinDate;
        private string mMaxDate;

        [Category("Design")]
        [XmlAttribute()]
        public int TabIndex
        {
            get
            {
                return this.mTapIndex;
            }
            set
            {

                this.mTapIndex = value;
                if (this.mCalendarControl != null)
                {
                    // The tab order is applied to the inner mask box, not to the picker control
                    // itself.
                    this.mCalendarControl.MaskTextBox.TabIndex = this.mTapIndex;
                }
            }
        }

        public WeekDatePickerModel()
            : base()
        {
            // No MinDate default here, so the control gets no lower bound unless one is set.
            Width = 120;
            ContentAlignment = System.Drawing.ContentAlignment.TopLeft;
            ViewFormat = "yyyy-wwW";
            DataFormat = "yyyyww";
        }

        public WeekDatePickerModel(WorkSheet ws, IBaseControl ctl)
            : base(ws, ctl)
        {
            // The as cast gives null for any other control type, so CreateControl will later build
            // a fresh WeekDatePickerControl.
            this.mCalendarControl = (ctl as WeekDatePickerControl);
        }

        /// <summary>
        /// Passes the raw value to the control without parsing or clamping, then writes the result
        /// back to the linked cell.
        /// </summary>
        public override void setInitCellValue(string value)
        {
            // With no control the value is dropped, and UpdateExcelLinkedCellValue is not called.
            if (this.mCalendarControl != null)
            {
                this.mCalendarControl.setLinkedCellValue(value);

                UpdateExcelLinkedCellValue();

            }
        }

        /// <summary>
        /// Unlike the month picker this does not call SelectionChanged, so a cell-driven change
        /// here runs no default action.
        /// </summary>
        public override void setLinkedCellValue(string value)
        {
            try
            {
                if (this.mCalendarControl != null)
                {
                    // Exceptions thrown by the control while parsing the value are logged and
                    // swallowed, so the caller never sees them.
                    this.mCalendarControl.setLinkedCellValue(value);
                }
            }
            catch (Exception e)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ESError, e.ToString());
            }
        }

        public override string getLinkedCellValue()
        {
            if (this.mCalendarControl != null)
            {
                // Before a control exists this returns an empty string, which WriteToElement can
                // pass on as the default-action value.
                return this.mCalendarControl.GetValue();
            }
            return string.Empty;
        }
        /// <summary>
        /// 컴포넌트 이름을 기반으로 CrossTable에서 사용하는 IDH에서 사용하는 이름 Prefix
        /// </summary>
        public override string NameRule
        {
            get { return "WeekDatePicker"; }
        }

        [System.ComponentModel.Category("Behavior")]
        [System.Xml.Serialization.XmlAttribute()]
        public override bool ReadOnly
        {
            get
            {
                return this.mIsReadOnly;
            }

            set
            {
                this.mIsReadOnly = value;
                if (this.mCalendarControl != null)
                {
                    // Read-only is passed to the picker and also disables the mask box, so the
                    // text cannot be edited while the flag is set.
                    this.mCalendarControl.BIDataPicker.IsReadOnly = this.mIsReadOnly;

                    if (value)
                    {
                        mCalendarControl.MaskTextBox.IsEnabled = false;
                    }
                    else
                    {
                        mCalendarControl.MaskTextBox.IsEnabled = true;
                    }
                }
            }
        }

        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Editor(typeof(WCalendarFormatEditor), typeof(UITypeEditor))]
        [System.Xml.Serialization.XmlAttribute()]
        public string ViewFormat
        {
            get
            {
                return mViewFormat;
            }
            set
            {
                // Only uppercase "YYYY" is rewritten, so "YYYY-wwW" becomes "yyyy-wwW". A null
                // value throws here, because Replace is called on it.
                mViewFormat = value.Replace("YYYY", "yyyy");
                
                if (mCalendarControl != null)
                {
                    // The display format keeps the raw pattern, while the mask box gets the mask
                    // derived from it by ChangeWeekFormat.
                    string format = ChangeWeekFormat(mViewFormat);
                    mCalendarControl.DisplayFormat = mViewFormat;
                    mCalendarControl.MaskTextBox.Mask = format;
                }
            }
        }

        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Editor(typeof(WCalendarFormatEditor), typeof(UITypeEditor))]
        [System.Xml.Serialization.XmlAttribute()]
        public string DataFormat
        {
            get
            {
                return mDataFormat;
            }
            set
            {
                // The data format decides the form GetValue returns, which is what the linked cell
                // and user condition store.
                mDataFormat = value.Replace("YYYY", "yyyy");

                if (mCalendarControl != null)
                {
                    mCalendarControl.ValueFormat = mDataFormat;
                }
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool HasAuthorization
        {
            get
            {
                // An empty or null AuthorizationCode means authorized regardless of the stored
                // flag.
                if (string.IsNullOrEmpty(AuthorizationCode))
                    return true;
                else
                    return mHasAuthorization;
            }
            set
            {
                mHasAuthorization = value;

                if (this.mCalendarControl != null)
                {
                    // Losing authorization disables the whole control. Regaining it re-enables the
                    // control only when the model is Enabled, so a disabled model stays disabled.
                    if (!mHasAuthorization)
                    {
                        this.mCalendarControl.IsEnabled = false;
                    }
                    else if (this.Enabled)
                    {
                        this.mCalendarControl.IsEnabled = true;
                    }
                }
            }
        }

        [Category("Behavior")]
        [XmlAttribute()]
        public string AuthorizationCode
        {
            get;
            set;
        }

        #region MaxDate,MinDate
        [System.ComponentModel.Category("Data")]
        [System.Xml.Serialization.XmlAttribute()]
        public string MinDate
        {
            get
            {
                return mMinDate;
            }
            set
            {
                // The value is stored and forwarded unparsed. Any checking or clamping happens in
                // the control's SetMindate.
                mMinDate = value;

                if (this.mCalendarControl != null)
                {
                    this.mCalendarControl.SetMindate(value);
                }
            }
        }


        [System.ComponentModel.Category("Data")]
        [System.Xml.Serialization.XmlAttribute()]
        public string MaxDate
        {
            get
            {
                return mMaxDate;
            }
            set
            {
                mMaxDate = value;

                if (this.mCalendarControl != null)
                {
                    this.mCalendarControl.SetMaxdate(value);
                }
            }
        }
        #endregion

        #region 라인업데이트
        /// <summary>
        /// The model's colour is wrapped in a WPF SolidColorBrush before it is handed to the
        /// control.
        /// </summary>
        protected override void OnBorderUpdated()
        {
            if (this.mCalendarControl != null)
            {
                this.mCalendarControl.setBorderStyle(new System.Windows.Media.SolidColorBrush(this.BorderStyle.Color.Color), this.BorderStyle.Border);
            }
        }

        protected override void OnFontStyleUpdated()
        {
            if (this.mCalendarControl != null)
            {
                this.mCalendarControl.setFontStyle(this.FontStyle);
            }
        }
        protected override void OnBackgroundColorUpdated()
        {
            // A null BackColor leaves the control's background as it was.
            if (this.mCalendarControl != null && this.BackColor != null)
                this.mCalendarControl.setBackGround(new System.Windows.Media.SolidColorBrush(this.BackColor.Color));

        }

        protected override void OnContentAlignmentUpdated()
        {
            if (this.mCalendarControl != null)
            {
                this.mCalendarControl.setAlignmentUpdated(this.HorizontalAlignment, this.VerticalAlignment);
            }
        }
        #endregion

        public override void ReadFromElement()
        {

            base.ReadFromElement();

        }

        public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
        {
            // A control of another type makes the field null, so the setters below then only store
            // their values.
            this.mCalendarControl = (control as WeekDatePickerControl);
            base.WriteToElement(wb, ws, control);

            // Each self-assignment re-runs its setter so that values deserialized before the
            // control existed are pushed to it. These run after base.WriteToElement.
            this.ReadOnly = this.ReadOnly;
            this.ViewFormat = this.ViewFormat;
            this.DataFormat = this.DataFormat;
            this.MinDate = this.MinDate;
            this.MaxDate = this.MaxDate;
            TabIndex = mTapIndex;
            // With no linked cell, the control's current value runs the default action at once.
            // With a linked cell, only MacroSkipFlag is set.
            if (String.IsNullOrEmpty(LinkedCell))
                ExcuteDefaultAction(this.getLinkedCellValue());
            else
                this.MacroSkipFlag = true;
        }
        public override IBaseControl CreateControl()

        {
            base.CreateControl();

            // Checks the field rather than this.Control, so a model built with a control through
            // the (ws, ctl) constructor never creates a new one.
            if (this.mCalendarControl == null)
            {
                this.mCalendarControl = new WeekDatePickerControl(this);
                this.Control = this.mCalendarControl;

                // 이벤트 핸들러 추가.
                mCalendarControl.evtDataPickerSelect = new evtDataPickerSelectionChanged(SelectionChanged);


                // Start-up mask for year, week and a literal 'W'; replaced by the ViewFormat mask
                // on WriteToElement.
                mCalendarControl.MaskTextBox.Mask = "0000-00W";
                // An empty MaskValue starts the picker with no week selected.
                mCalendarControl.MaskTextBox.MaskValue = "";


                // Styling and limits are applied again once the control reports that it has
                // loaded.
                mCalendarControl.ControlLoaded = new DataPickerLoaded(ControlLoaded);
            }

            return this.Control;

        }

        public void ControlLoaded()
        {
            OnBorderUpdated();
            OnFontStyleUpdated();
            OnBackgroundColorUpdated();
            OnContentAlignmentUpdated();

            // Re-sends the stored limits after load. A null limit is forwarded as null.
            this.MinDate = this.MinDate;
            this.MaxDate = this.MaxDate;

        }

        public void SelectionChanged(string result)
        {
            // Only a changed value updates ControlValue and runs the default action. Picking
            // "202405" twice runs it once, and a repeated empty value runs nothing.
            if (ControlValue != result)
            {
                ControlValue = result;
                ExcuteDefaultAction(result);
            }
        }
        // -- 릴리즈
        public override void Release()
        {

            base.Release();
        }

        // -- 사용자조건
        public override UserConditionModel getUserCondition()
        {
            UserConditionModel model = new UserConditionModel();
            model.NAME = this.Name;
            model.CAPTION = string.IsNullOrEmpty(this.Description) ? this.Name : this.Description;
            model.EDITABLE = true;
            // A single week is a plain value, not a start/end range.
            model.FROMTO = false; // <LINE> => false, <RANGE, BETWEEN AND> => true

            model.VALUES = new string[1];
            if (this.mCalendarControl != null)
            {
                // DISPVALUE takes the masked text as shown, while VALUES[0] takes GetValue's
                // result in the data format.
                model.DISPVALUE = this.mCalendarControl.MaskTextBox.Text;
                model.VALUES[0] = this.mCalendarControl.GetValue();
            }

            return model;
        }
        public override void setUserCondition(UserConditionModel model)
        {
            if (this.mCalendarControl != null)
            {
                if (this.mCalendarControl != null)
                {
                    // Reads only the first entry of VALUES, so the model must carry at least one
                    // value.
                    this.mCalendarControl.setUserCondition(model.VALUES[0]);
                    // The default action gets the stored value, as in the month picker, so its
                    // format follows DataFormat.
                    ExcuteDefaultAction(this.mCalendarControl.GetValue());
                }
            }
        }
    }

}
