/*
 * Pairs a week-range date picker control with the model that configures it and moves its value to
 * and from worksheet cells. The model stores format, range, tab, read-only and authorization
 * settings in fields and pushes each one to the control only when a control is attached, so
 * WriteToElement and ControlLoaded re-run the setters to reach a control created later.
 * CreateControl builds the control and wires its selection and load callbacks back into the model.
 * Cell values arrive as a start and end separated by ';', and selection changes update
 * ControlValue and run the default action.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using IXRIRIA.Control.UserControls;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Common;
using MCV.Collection;
using MCV.Controls.UserControls;
using MCV.MATRIX;
using MCV.Model;
using MCV.Model.Converter;
using MCV.Properties;


namespace MCV.Controls
{
    /// <summary>
    /// WeekDatePickerBetweenControl에 사용하는 구조 만들기
    /// </summary>
    public class WeeekDatePickerBetweenControl : WeekDatePicerBetween, IBaseControl
    {
        /// <summary>
        /// Set only by the model-taking constructor and cleared by Release; it stays null when the
        /// model passed in is not a WeekDatePickerBetweenModel, so Model then returns null.
        /// </summary>
        WeekDatePickerBetweenModel mModel;

        #region 생성자

        /// <summary>
        /// 생성자
        /// </summary>
        public WeeekDatePickerBetweenControl()
        {

        }


        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="model">모델</param>

        public WeeekDatePickerBetweenControl(BaseControlModel model) :
            this()
        {
            if (model != null && model is WeekDatePickerBetweenModel)
            {
                mModel = model as WeekDatePickerBetweenModel;
            }
        }
        #endregion

        /// <summary>
        /// IBaseControl 구현 모델
        /// </summary>
        public BaseControlModel Model
        {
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
    /// Model for a picker that selects a start week and an end week; it creates the control itself
    /// and works directly on its two text boxes and its calendar.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class WeekDatePickerBetweenModel : DatePickerBaseModel, IAuthorityCodeSupport
    {
        /// <summary>
        /// Null until CreateControl, WriteToElement or the worksheet constructor supplies a
        /// control; every setter and update handler checks it before touching the UI.
        /// </summary>
        private WeeekDatePickerBetweenControl mDatePickerControl;
        private int mTapIndex;
        bool mHasAuthorization;
        private bool mIsReadOnly;
        private string mViewFormat;
        private string mDataFormat;
        private string mMinDate;
        private string mMaxDate;

        /// <summary>
        /// The same index goes to both the start and end text boxes, and WriteToElement applies it
        /// again from mTapIndex.
        /// </summary>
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
                if (this.mDatePickerControl != null)
                {
                    this.mDatePickerControl.txtStartDate.TabIndex = this.mTapIndex;
                    this.mDatePickerControl.txtEndDate.TabIndex = this.mTapIndex;
                }
            }
        }

        /// <summary>
        /// 생성자
        /// </summary>
        public WeekDatePickerBetweenModel()
            : base()
        {
            // These assignments run through the property setters, but no control exists yet, so
            // they only fill the backing fields until one is attached.
            Width = 220;
            ContentAlignment = System.Drawing.ContentAlignment.TopLeft;
            ViewFormat = "yyyy-wwW";
            DataFormat = "yyyyww";
            MinDate = "1900-01-01";
        }


        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="ws">ws</param>
        /// <param name="ctl">ctl</param>
        public WeekDatePickerBetweenModel(WorkSheet ws, IBaseControl ctl)
            : base(ws, ctl)
        {
            // A control of any other type gives null here and leaves the model detached.
            this.mDatePickerControl = (ctl as WeeekDatePickerBetweenControl);
        }

        /// <summary>
        /// Expects "start;end". With fewer than two parts after splitting on ';' it returns without
        /// changing the control, so "202401;202405" sets start "202401" and end "202405" while
        /// "202401" alone is ignored. Parts after the second are not used. Unlike
        /// setLinkedCellValue there is no start-before-end check and no SelectionChanged call, and
        /// any exception is logged and swallowed.
        /// </summary>
        public override void setInitCellValue(string value)
        {
            try
            {
                if (this.mDatePickerControl != null)
                {
                    string[] values = value.Split(';');

                    if (values.Length <= 1)
                        return;
                    this.mDatePickerControl.setLinkedCellValue(values[0], values[1]);

                    // Runs only after the control holds the new range, which means only when the
                    // split gave at least two parts.
                    UpdateExcelLinkedCellValue();
                }
            }
            catch (Exception e)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ESError, e.ToString());
            }

        }

        /// <summary>
        /// linked cell값 셋팅
        /// </summary>
        /// <param name="value">값</param>

        public override void setLinkedCellValue(string value)
        {
            // Accepts one week, "start;end", or an empty value; errors such as non-numeric parts
            // are logged and leave the control unchanged.
            try
            {
                if (this.mDatePickerControl != null)
                {
                    IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.MethodCall, "WeekDataPickerBetweenModel setLinkedCellValue value : " + value);
                    // These empty strings reach the control when value is null or empty, so that
                    // case clears both ends and still calls SelectionChanged.
                    string startstr = "";
                    string endstr = "";
                    if (!string.IsNullOrEmpty(value))
                    {
                        string[] values = value.Split(';');
                        // A single part is used for both ends, so "202410" selects the range
                        // 202410 to 202410.
                        if (values.Length == 1)
                        {
                            startstr = values[0];
                            endstr = values[0];
                        }
                        else if (values.Length == 2)
                        {

                            startstr = values[0];
                            endstr = values[1];
                        }

                        // Three or more parts leave both strings empty, so int.Parse throws here
                        // and the catch logs it. For example, "202405;202401" parses to 202405 >
                        // 202401, so the method returns without updating the control.
                        int start = int.Parse(startstr);
                        int end = int.Parse(endstr);
                        // 시작과 끝 날짜비교하여 시작이 끝보다 작은 값이 들어갈수 있도록한다.
                        if (start > end)
                            return;
                    }

                    // The control gets the split strings, but SelectionChanged gets the original
                    // value, so a single-week input is reported as it was written.
                    this.mDatePickerControl.setLinkedCellValue(startstr, endstr);
                    SelectionChanged(value);
                }
            }
            catch (Exception e)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.ESError, e.ToString());
            }
        }

        /// <summary>
        /// linked cell값 가져오기
        /// </summary>
        /// <returns>값</returns>

        public override string getLinkedCellValue()
        {
            if (this.mDatePickerControl != null)
            {
                return this.mDatePickerControl.SelectFromToDate;
            }
            return string.Empty;
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool HasAuthorization
        {
            // Without an AuthorizationCode every user counts as authorized, whatever is stored in
            // mHasAuthorization.
            get
            {
                if (string.IsNullOrEmpty(AuthorizationCode))
                    return true;
                else
                    return mHasAuthorization;
            }
            set
            {
                mHasAuthorization = value;

                if (this.mDatePickerControl != null)
                {
                    // Losing authorization always disables the control. Regaining it re-enables
                    // the control only when the model itself is Enabled.
                    if (!mHasAuthorization)
                    {
                        this.mDatePickerControl.IsEnabled = false;
                    }
                    else if (this.Enabled)
                    {
                        this.mDatePickerControl.IsEnabled = true;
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

        /// <summary>
        /// 컴포넌트 이름을 기반으로 CrossTable에서 사용하는 IDH에서 사용하는 이름 Prefix
        /// </summary>
        public override string NameRule
        {
            get { return "WeekDatePickerBetween"; }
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
                if (this.mDatePickerControl != null)
                {
                    // The calendar becomes read-only and both text boxes are disabled together, so
                    // neither end can be typed into.
                    this.mDatePickerControl.BIDataPicker.IsReadOnly = this.mIsReadOnly;

                    if (value)
                    {
                        mDatePickerControl.txtStartDate.IsEnabled = false;
                        mDatePickerControl.txtEndDate.IsEnabled = false;
                    }
                    else
                    {
                        mDatePickerControl.txtStartDate.IsEnabled = true;
                        mDatePickerControl.txtEndDate.IsEnabled = true;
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
                // Only an upper-case "YYYY" is rewritten. Both text box masks come from
                // ChangeWeekFormat, while DisplayFormat gets the rewritten format itself.
                mViewFormat = value.Replace("YYYY", "yyyy");

                if (mDatePickerControl != null)
                {
                    string format = ChangeWeekFormat(mViewFormat);
                    mDatePickerControl.DisplayFormat = mViewFormat;
                    mDatePickerControl.txtStartDate.Mask = format;
                    mDatePickerControl.txtEndDate.Mask = format;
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
                // Only "YYYY" is rewritten here, as in ViewFormat; the result goes to the
                // control's ValueFormat.
                mDataFormat = value.Replace("YYYY", "yyyy");

                if (mDatePickerControl != null)
                {
                    mDatePickerControl.ValueFormat = mDataFormat;
                }
            }
        }

        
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
                mMinDate = value;

                if (this.mDatePickerControl != null)
                {
                    this.mDatePickerControl.SetMindate(value);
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

                if (this.mDatePickerControl != null)
                {
                    this.mDatePickerControl.SetMaxdate(value);
                }
            }
        }

        #region 리소스 라인업데이트
        protected override void OnBorderUpdated()
        {
            if (this.mDatePickerControl != null)
            {
                this.mDatePickerControl.setBorderStyle(new System.Windows.Media.SolidColorBrush(this.BorderStyle.Color.Color), this.BorderStyle.Border);
            }
        }

        protected override void OnFontStyleUpdated()
        {
            if (this.mDatePickerControl != null)
            {
                this.mDatePickerControl.setFontStyle(this.FontStyle);
            }
        }
        protected override void OnBackgroundColorUpdated()
        {
            // A null BackColor leaves the control's background as it is.
            if (this.mDatePickerControl != null && this.BackColor != null)
                this.mDatePickerControl.setBackGround(new System.Windows.Media.SolidColorBrush(this.BackColor.Color));

        }

        protected override void OnContentAlignmentUpdated()
        {
            if (this.mDatePickerControl != null)
            {
                this.mDatePickerControl.setAlignmentUpdated(this.HorizontalAlignment, this.VerticalAlignment);
            }
        }
        #endregion

        public override void ReadFromElement()
        {

            base.ReadFromElement();
        }

        /// <summary>
        /// The control argument is bound before base.WriteToElement runs. The self-assignments that
        /// follow re-run each setter so the stored read-only flag, formats, bounds and tab index
        /// reach that control. If they ran before the binding, mDatePickerControl could still be
        /// null and the setters would only store the values.
        /// </summary>
        public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
        {
            this.mDatePickerControl = (control as WeeekDatePickerBetweenControl);

            base.WriteToElement(wb, ws, control);

            this.ReadOnly = this.ReadOnly;
            this.ViewFormat = this.ViewFormat;
            this.DataFormat = this.DataFormat;
            this.MinDate = this.MinDate;
            this.MaxDate = this.MaxDate;
            TabIndex = mTapIndex;
            // Without a linked cell the default action runs at once with the control's current
            // range; with a linked cell MacroSkipFlag is set instead.
            if (String.IsNullOrEmpty(LinkedCell))
                ExcuteDefaultAction(this.getLinkedCellValue());
            else
                this.MacroSkipFlag = true;
        }

        /// <summary>
        /// base.CreateControl runs first. A new control is built only when Control is still null,
        /// so repeated calls return the existing one.
        /// </summary>
        public override IBaseControl CreateControl()
        {
            base.CreateControl();

            if (this.Control == null)
            {
                this.mDatePickerControl = new WeeekDatePickerBetweenControl(this);
                this.Control = this.mDatePickerControl;
                // 이벤트 핸들러 추가.
                mDatePickerControl.evtDataPickerSelect = new evtDataPickerBtSelectionChanged(SelectionChanged);

                // These are placeholder masks and empty values; the ViewFormat setter replaces the
                // masks when WriteToElement applies it again.
                mDatePickerControl.txtStartDate.Mask = "0000-00";
                mDatePickerControl.txtEndDate.Mask = "0000-00";

                mDatePickerControl.txtStartDate.MaskValue = "";
                mDatePickerControl.txtEndDate.MaskValue = "";

                mDatePickerControl.ControlLoaded = new evtDataPickerLoaded(ControlLoaded);
            }

            return this.Control;
        }

        /// <summary>
        /// The control calls this back through the ControlLoaded delegate. It reapplies border,
        /// font, background and alignment, then re-runs the MinDate and MaxDate setters against the
        /// loaded control.
        /// </summary>
        public void ControlLoaded()
        {
            OnBorderUpdated();
            OnFontStyleUpdated();
            OnBackgroundColorUpdated();
            OnContentAlignmentUpdated();

            this.MinDate = this.MinDate;
            this.MaxDate = this.MaxDate;
        }

        /// <summary>
        /// The control and setLinkedCellValue both call this. A changed result updates ControlValue
        /// and runs the default action. An empty result does the same even when ControlValue is
        /// already empty, so clearing the range always triggers the action, while repeating any
        /// other value does nothing.
        /// </summary>
        public void SelectionChanged(string result)
        {
            if (ControlValue != result)
            {
                ControlValue = result;
                ExcuteDefaultAction(result);
            }
            else if (result == "")
            {
                ControlValue = result;
                ExcuteDefaultAction(result);
            }
        }


        /// <summary>
        /// 릴리즈 함수
        /// </summary>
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
            // Marks the condition as a range; the whole range is carried as one string in
            // VALUES[0], which stays null without a control.
            model.FROMTO = true; // <LINE> => false, <RANGE, BETWEEN AND> => true

            model.VALUES = new string[1];
            if (this.mDatePickerControl != null)
            {
                model.VALUES[0] = this.mDatePickerControl.SelectFromToDate;
            }

            return model;
        }
        public override void setUserCondition(UserConditionModel model)
        {
            if (this.mDatePickerControl != null)
            {
                if (this.mDatePickerControl != null)
                {
                }
            }
        }
    }
}
