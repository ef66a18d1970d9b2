/*
 * Configures a month picker and moves its value between the control and worksheet cells, using the
 * formats held on the model. Settings are stored in fields and pushed to the DatePickerControl
 * only once one is attached, which is why WriteToElement and ControlLoaded re-run the setters.
 * ChangeFormat turns the view format into the text box mask. Incoming cell values are parsed with
 * DataFormat, passed through CheckMinAndMaxDate and rendered again in DataFormat before they reach
 * the control. User selections come back through SelectionChanged, which updates ControlValue and
 * runs the default action.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Text;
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
    [System.Xml.Serialization.XmlTypeAttribute()]
    public class MDatePickerModel : DatePickerBaseModel, IAuthorityCodeSupport 
    {
        /// <summary>
        /// Null until CreateControl, WriteToElement or the worksheet constructor provides a
        /// DatePickerControl; while it is null the setters only store values.
        /// </summary>
        private DatePickerControl mCalendarControl;
        private int mTapIndex;
        private bool mIsReadOnly;
        private string mViewFormat;
        private string mDataFormat;
        private string mMinDate;
        private string mMaxDate;


        bool mHasAuthorization;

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
                    // Only the mask text box receives the tab index.
                    this.mCalendarControl.MaskTextBox.TabIndex = this.mTapIndex;
                }
            }
        }
        [Category("Behavior")]
        [XmlAttribute()]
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
        [System.ComponentModel.Editor(typeof(MCalendarFormatEditor), typeof(UITypeEditor))]
        [XmlAttribute()]
        public string ViewFormat
        {
            get
            {
                return mViewFormat;
            }
            set
            {
                // When ValidateFormat returns an empty result, the format falls back to "yyyy-MM"
                // before it is rewritten.
                string result = MCalendarFormatEditor.ValidateFormat(value);
                if (string.IsNullOrEmpty(result))
                {
                    value = "yyyy-MM";
                }

                // Lower-case "mm" is rewritten to "MM", so it is treated as the month pattern:
                // "yyyy-mm" becomes "yyyy-MM".
                mViewFormat = value.Replace("YYYY", "yyyy").Replace("mm", "MM");

                if (mCalendarControl != null)
                {
                    // The mask and DisplayFormat both come from the normalised format.
                    string format = ChangeFormat(mViewFormat);
                    mCalendarControl.DisplayFormat = mViewFormat;
                    mCalendarControl.MaskTextBox.Mask = format;
                }
            }
        }

        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Editor(typeof(MCalendarFormatEditor), typeof(UITypeEditor))]
        [XmlAttribute()]
        public string DataFormat
        {
            get
            {
                return mDataFormat;
            }
            set
            {
                // Same rewriting as ViewFormat but without validation or fallback; only
                // ValueFormat reaches the control.
                mDataFormat = value.Replace("YYYY", "yyyy").Replace("mm", "MM");

                if (mCalendarControl != null)
                {
                    string format = ChangeFormat(mDataFormat);
                    mCalendarControl.ValueFormat = mDataFormat;
                }
            }
        }

        [System.ComponentModel.Category("Data")]
        [XmlAttribute()]
        public string MinDate
        {
            get
            {
                return mMinDate;
            }
            set
            {
                mMinDate = value;

                if (this.mCalendarControl != null)
                {
                    this.mCalendarControl.SetMindate(value);
                }
            }
        }

        [System.ComponentModel.Category("Data")]
        [XmlAttribute()]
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

        public MDatePickerModel()
                : base()
        {
            // Defaults for a year-month picker. With no control yet they only fill the fields, and
            // MinDate uses the year-month layout "1900-01".
            Width = 100;
            ContentAlignment = System.Drawing.ContentAlignment.TopLeft;
            ViewFormat = "yyyy-MM";
            DataFormat = "yyyyMM";
            MinDate = "1900-01";
        }

        public MDatePickerModel(WorkSheet ws, IBaseControl ctl)
            : base(ws, ctl)
        {
            // A control of another type leaves the model detached.
            this.mCalendarControl = (ctl as DatePickerControl);
        }

        /// <summary>
        /// Parses value with DataFormat. On success the date goes through CheckMinAndMaxDate with
        /// the stored bounds and is rendered again in DataFormat, so with "yyyyMM" an input
        /// "202403" reaches SetInitDate as "202403" unless the bounds change it. An unparseable
        /// value leaves the control's date unchanged, but UpdateExcelLinkedCellValue still runs.
        /// </summary>
        public override void setInitCellValue(string value)
        {
            if (this.mCalendarControl != null)
            {
                DateTime? resultDate = Common.Utility.getDateWithFunction(value, DataFormat);
                // ValueFormat is synced to DataFormat before any date is set, even when parsing
                // fails.
                this.mCalendarControl.ValueFormat = DataFormat;
                if (resultDate != null)
                {
                    if (!string.IsNullOrEmpty(value))
                        value = CheckMinAndMaxDate(MinDate, MaxDate, resultDate.Value).ToString(DataFormat);

                    this.mCalendarControl.SetInitDate(value);
                }

                UpdateExcelLinkedCellValue();
            }
        }

        /// <summary>
        /// Uses the same parse and range step as setInitCellValue. An unparseable value is ignored
        /// entirely, and a parsed one is reported through SelectionChanged instead of updating the
        /// Excel cell.
        /// </summary>
        public override void setLinkedCellValue(string value)
        {
            if (this.mCalendarControl != null)
            {
                DateTime? resultDate = Common.Utility.getDateWithFunction(value, DataFormat);
                this.mCalendarControl.ValueFormat = DataFormat;
                if (resultDate != null)
                {
                    if (!string.IsNullOrEmpty(value))
                        value = CheckMinAndMaxDate(MinDate, MaxDate, resultDate.Value).ToString(DataFormat);

                    this.mCalendarControl.SetInitDate(value);

                    SelectionChanged(value);
                }
            }
        }

        public override string getLinkedCellValue()
        {
            if (this.mCalendarControl != null)
            {
                return this.mCalendarControl.GetValue();
            }
            return string.Empty;
        }
        [Browsable(false)]
        [XmlIgnore]
        public bool HasAuthorization
        {
            get
            {
                // Without an AuthorizationCode the check always passes.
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
                    // Losing authorization disables the control; regaining it re-enables the
                    // control only when the model is Enabled.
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

        /// <summary>
        /// Builds a mask from a date format by turning letters into '0' and keeping separators, so
        /// "yyyy-MM" gives "0000-00". The comparisons are strict, so 'a', 'z', 'A' and 'Z'
        /// themselves are kept. A format without "yyyy" or "MM" yields "0000-00". So does a null
        /// text, because its Contains call throws into the catch.
        /// </summary>
        public string ChangeFormat(string text)
        {
            try
            {
                if (text.Contains("yyyy") && text.Contains("MM"))
                {
                    if (string.IsNullOrEmpty(text)) return "0000-00";

                    char[] c = text.ToCharArray();

                    StringBuilder sb = new StringBuilder();

                    for (int i = 0; i < c.Length; i++)
                    {
                        if ((c[i] > 'a' && c[i] < 'z') || (c[i] > 'A' && c[i] < 'Z'))
                        {
                            c[i] = '0';
                        }
                    }

                    return new string(c);
                }
                else
                {
                    return "0000-00";
                }
            }
            catch
            {
                return "0000-00";
            }
        }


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

            // A null BackColor leaves the background untouched.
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


        public override void ReadFromElement()
        {

            base.ReadFromElement();

        }

        /// <summary>
        /// Takes the control from this.Control, not from the control argument, and lets
        /// base.WriteToElement run. The self-assignments then re-run each setter so the stored
        /// read-only flag, formats, bounds and tab index reach the control.
        /// </summary>
        public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
        {
            this.mCalendarControl = (this.Control as DatePickerControl);
            base.WriteToElement(wb, ws, control);

            this.ReadOnly = this.ReadOnly;
            this.ViewFormat = this.ViewFormat;
            this.DataFormat = this.DataFormat;
            this.MinDate = this.MinDate;
            this.MaxDate = this.MaxDate;
            TabIndex = mTapIndex;

            // With no linked cell the default action runs at once on the control's current value;
            // otherwise MacroSkipFlag is set.
            if (String.IsNullOrEmpty(LinkedCell))
                ExcuteDefaultAction(this.getLinkedCellValue());
            else
                this.MacroSkipFlag = true;
        }
        /// <summary>
        /// base.CreateControl runs first, and a control is built only when Control is still null,
        /// so repeated calls reuse it.
        /// </summary>
        public override IBaseControl CreateControl()
        {
            base.CreateControl();

            if (this.Control == null)
            {
                this.mCalendarControl = new DatePickerControl(this);
                this.Control = this.mCalendarControl;

                // 이벤트 핸들러 추가.
                mCalendarControl.evtDataPickerSelect = new evtDataPickerSelectionChanged(SelectionChanged);


                // Placeholder mask and empty value in year-month mode; the ViewFormat setter later
                // applies the real mask.
                mCalendarControl.MaskTextBox.Mask = "0000-00";
                mCalendarControl.DateType = IXRIRIA.Control.UserControls.enumMode.YM;
                mCalendarControl.MaskTextBox.MaskValue = "";

                mCalendarControl.ControlLoaded = new DataPickerLoaded(ControlLoaded);
            }

            return this.Control;
        }

        /// <summary>
        /// The control calls this back through the ControlLoaded delegate. It reapplies the four
        /// style updates and re-runs the MinDate and MaxDate setters.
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
        /// Only a result that differs from ControlValue updates it and runs the default action.
        /// Unlike the week-range model, a repeated empty result is ignored.
        /// </summary>
        public void SelectionChanged(string result)
        {
            if (ControlValue != result)
            {
                ControlValue = result;
                ExcuteDefaultAction(result);
            }
        }
        public override void BindPropertyCollection(KeyValueCollection props, IControlHostView ControlHost = null)
        {

            try
            {
                // The base receives props but not ControlHost.
                base.BindPropertyCollection(props);

                InitCell = props.getValue("InitCell", "");
                LinkedCell = props.getValue("LinkedCell", "");
                // The "AfterRefresh" property fills LinkedControl.
                LinkedControl = props.getValue("AfterRefresh", "");
                // Format holds "view;data". "yyyy-MM;yyyyMM" sets ViewFormat to "yyyy-MM" and
                // DataFormat to "yyyyMM". A single part is used for both, further parts are
                // ignored, and an empty value keeps the current formats.
                string formatValue = props.getValue("Format", "");

                if (!string.IsNullOrEmpty(formatValue))
                {
                    string[] list = formatValue.Split(';');
                    if (list.Length > 1)
                    {
                        ViewFormat = list[0];
                        DataFormat = list[1];
                    }
                    else if (list.Length == 1)
                    {
                        ViewFormat = list[0];
                        DataFormat = list[0];
                    }
                }

                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.MethodCall, "BindPropertyCollection viewformat : " + ViewFormat + " dataformat : " + DataFormat);


            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed; properties assigned before the failure keep
                // their new values.
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ESError, ex.ToString());
            }

        }
        // -- 사용자조건
        public override UserConditionModel getUserCondition()
        {
            UserConditionModel model = new UserConditionModel();
            model.NAME = this.Name;
            model.CAPTION = string.IsNullOrEmpty(this.Description) ? this.Name : this.Description;
            model.EDITABLE = true;
            // A single month, not a range.
            model.FROMTO = false; // <LINE> => false, <RANGE, BETWEEN AND> => true

            model.VALUES = new string[1];
            if (this.mCalendarControl != null)
            {
                // DISPVALUE takes the masked text as displayed and VALUES[0] the value from
                // GetValue; both stay unset without a control.
                model.DISPVALUE = this.mCalendarControl.MaskTextBox.Text;
                model.VALUES[0] = this.mCalendarControl.GetValue();
            }

            return model;
        }
        /// <summary>
        /// Expects at least one entry in VALUES. The first entry is handed to the control and then
        /// used to run the default action directly, bypassing the change check in SelectionChanged.
        /// </summary>
        public override void setUserCondition(UserConditionModel model)
        {
            if (this.mCalendarControl != null)
            {
                if (this.mCalendarControl != null)
                {
                    this.mCalendarControl.setUserCondition(model.VALUES[0]);
                    ExcuteDefaultAction(model.VALUES[0]);
                }
            }
        }

        public override void Release()
        {
            base.Release();


        }
    }

}
