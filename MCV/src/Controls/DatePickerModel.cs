/*
 * Pairs a single-date picker control with a serialisable model that keeps the picker's settings
 * and exchanges its value with worksheet cells. The model stores each setting in its own fields
 * and pushes it to the control only once mCalendarControl is set, which happens in CreateControl,
 * the (WorkSheet, IBaseControl) constructor or WriteToElement. WriteToElement and ControlLoaded
 * then assign properties to themselves so the stored values reach the new control. Cell text
 * enters through setInitCellValue and setLinkedCellValue, where it is parsed with DataFormat and
 * checked against MinDate and MaxDate before the control shows it. User picks come back through
 * the control's evtDataPickerSelect callback into SelectionChanged, which updates ControlValue and
 * runs the default action when the value changed.
 */
using IXRIRIA.Control.UserControls;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Collection;
using MCV.Common;
using MCV.MATRIX;
using MCV.Model;
using MCV.Model.Converter;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;

namespace MCV.Controls
{
    /// <summary>
    /// Picker control that holds a back-reference to its model; the reference is kept only when the
    /// given model is a DatePickerModel, so any other model type or null leaves Model returning
    /// null.
    /// </summary>
    public class DatePickerControl : DatePickerBox, IBaseControl
    {
        private DatePickerModel mModel;
        public DatePickerControl()
            : base()
        {
        }

        public DatePickerControl(BaseControlModel model)
            : this()
        {
            if (model != null && model is DatePickerModel)
            {
                mModel = model as DatePickerModel;
            }
        }

        public BaseControlModel Model
        {
            get { return mModel; }
        }

        /// <summary>
        /// Drops only the model reference; the control's own state is left as it is.
        /// </summary>
        public void Release()
        {
            mModel = null;
        }
    }

    #region Calendar Model
    /// <summary>
    /// Model for a year-month-day picker; its XmlAttribute properties are what gets serialised,
    /// while HasAuthorization is excluded and derived from AuthorizationCode and the stored flag.
    /// </summary>
    [XmlType]
    public class DatePickerModel : DatePickerBaseModel, IAuthorityCodeSupport
    {
        /// <summary>
        /// Null in design mode, so every setter below only records its value until a control is
        /// attached.
        /// </summary>
        private DatePickerControl mCalendarControl;

        private bool mIsReadOnly = false;
        private string mViewFormat = null;
        private string mDataFormat = null;
        private string mMinDate;
        private string mMaxDate;
        private int mTapIndex = 0;
        /// <summary>
        /// Consulted only when AuthorizationCode is non-empty.
        /// </summary>
        private bool mHasAuthorization = false;


        #region Properties
        [Category("Behavior")]
        [XmlAttribute]
        public override bool ReadOnly
        {
            get { return mIsReadOnly; }
            set
            {
                mIsReadOnly = value;
                // Before a control is attached the value is only stored; WriteToElement reapplies
                // it later.
                if (mCalendarControl != null)
                {
                    mCalendarControl.BIDataPicker.IsReadOnly = mIsReadOnly;
                    // Read-only also disables the mask text box, so typing is blocked as well as
                    // picking.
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

        [Category("Data")]
        [Editor(typeof(CalendarFormatEditor), typeof(UITypeEditor))]
        [XmlAttribute]
        public string ViewFormat
        {
            get { return mViewFormat; }
            set
            {
                // The validated result is only tested for emptiness; when it is non-empty the
                // caller's own value is kept and normalised below.
                string valideFormat = CalendarFormatEditor.ValidateFormat(value);
                if (string.IsNullOrEmpty(valideFormat))
                {
                    value = "yyyy-MM-dd";
                }
                // Uppercase year and day tokens and lowercase month tokens are rewritten to .NET
                // date patterns, so "YYYY/mm/DD" becomes "yyyy/MM/dd".
                mViewFormat = value.Replace("YYYY", "yyyy").Replace("mm", "MM").Replace("DD", "dd");
                if (mCalendarControl != null)
                {
                    // The mask comes from ChangeFormat, so "yyyy-MM-dd" gives "0000-00-00", while
                    // DisplayFormat receives the pattern itself.
                    string vf = ChangeFormat(mViewFormat);
                    // The control and the mask both receive the normalised format.
                    mCalendarControl.DisplayFormat = mViewFormat;
                    mCalendarControl.MaskTextBox.Mask = vf;

                }
            }
        }
        [Category("Data")]
        [Editor(typeof(CalendarFormatEditor), typeof(UITypeEditor))]
        [XmlAttribute]
        public string DataFormat
        {
            get { return mDataFormat; }
            set
            {
                // No validation is done here, and value must not be null since Replace is called
                // on it; the same three tokens as in ViewFormat are rewritten.
                mDataFormat = value.Replace("YYYY", "yyyy").Replace("mm", "MM").Replace("DD", "dd");
                if (mCalendarControl != null)
                {
                    mCalendarControl.ValueFormat = mDataFormat;
                }
            }
        }

        /// <summary>
        /// Builds an input mask from a date pattern by turning letters into '0' and keeping
        /// separators, so "yyyy/MM/dd" gives "0000/00/00". A pattern lacking any of yyyy, MM or dd
        /// gives "0000-00-00", and so does a null text, which throws inside Contains and is caught.
        /// </summary>
        public string ChangeFormat(string text)
        {
            try
            {
                if (text.Contains("yyyy") && text.Contains("MM") && text.Contains("dd"))
                {
                    if (string.IsNullOrEmpty(text)) return "0000-00-00";
                    char[] ch = text.ToCharArray();
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < ch.Length; i++)
                    {
                        // Both bounds are exclusive, so only characters strictly between them are
                        // replaced; digits, '-', '/' and spaces are copied unchanged.
                        if ((ch[i] > 'a' && ch[i] < 'z') ||
                            (ch[i] > 'A' && ch[i] < 'Z'))
                        {
                            ch[i] = '0';
                        }
                    }
                    return new string(ch);
                }
                return "0000-00-00";
            }
            catch
            {
                return "0000-00-00";
            }
        }

        /// <summary>
        /// Kept as a string in the form given, e.g. the default "1900-01-01"; it feeds both the
        /// control's SetMindate and CheckMinAndMaxDate when cell values arrive.
        /// </summary>
        [Category("Data")]
        [XmlAttribute]
        public string MinDate
        {
            get
            {
                return mMinDate;
            }
            set
            {
                mMinDate = value;
                if (mCalendarControl != null)
                {
                    mCalendarControl.SetMindate(value);
                }
            }
        }

        /// <summary>
        /// No default is assigned, so MaxDate starts null and is passed as such to SetMaxdate and
        /// CheckMinAndMaxDate.
        /// </summary>
        [Category("Data")]
        [XmlAttribute]
        public string MaxDate
        {
            get
            {
                return mMaxDate;
            }
            set
            {
                mMaxDate = value;
                if (mCalendarControl != null)
                {
                    mCalendarControl.SetMaxdate(value);
                }
            }
        }
        /// <summary>
        /// Applied to the mask text box, the focusable part of the picker.
        /// </summary>
        [Category("Design")]
        [XmlAttribute]
        public int TabIndex
        {
            get { return mTapIndex; }
            set
            {
                mTapIndex = value;
                if (mCalendarControl != null)
                {
                    mCalendarControl.MaskTextBox.TabIndex = mTapIndex;
                }
            }
        }
        #endregion
        #region IAuthorityCodeSupport Members
        /// <summary>
        /// With an empty AuthorizationCode the getter reports true whatever was stored, so the flag
        /// only restricts controls that carry a code.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public bool HasAuthorization
        {
            get
            {
                if (string.IsNullOrEmpty(AuthorizationCode))
                    return true;
                return mHasAuthorization;
            }
            set
            {
                mHasAuthorization = value;
                if (mCalendarControl != null)
                {
                    // Losing authorization disables the control; regaining it re-enables the
                    // control only when the model is Enabled, otherwise the current state is left
                    // alone.
                    if (!mHasAuthorization)
                    {
                        mCalendarControl.IsEnabled = false;
                    }
                    else if (this.Enabled)
                    {
                        mCalendarControl.IsEnabled = true;
                    }
                }
            }
        }

        [Category("Behavior")]
        [XmlAttribute]
        public string AuthorizationCode { get; set; }
        #endregion
        #region MACRO
        /// <summary>
        /// Design-mode defaults; no control is attached yet, so the setters only fill the fields.
        /// DataFormat "yyyyMMdd" is the form used for cell values, and MaxDate is left unset.
        /// </summary>
        public DatePickerModel()
            : base()
        {
            //Design Mode
            Width = 120d;
            ContentAlignment = System.Drawing.ContentAlignment.TopLeft;
            ViewFormat = "yyyy-MM-dd";
            DataFormat = "yyyyMMdd";
            MinDate = "1900-01-01";
        }
        /// <summary>
        /// Runtime constructor; the control is taken only if ctl is a DatePickerControl, otherwise
        /// the model stays detached and every push to the control is skipped.
        /// </summary>
        public DatePickerModel(WorkSheet ws, IBaseControl ctl)
            : base(ws, ctl)
        {
            mCalendarControl = ctl as DatePickerControl;
        }

        /// <summary>
        /// Parses the cell text with DataFormat; on success the date goes through
        /// CheckMinAndMaxDate with MinDate and MaxDate and is re-rendered in DataFormat before
        /// SetInitDate. Text that does not parse leaves the control unchanged, but
        /// UpdateExcelLinkedCellValue still runs. No default action fires here.
        /// </summary>
        public override void setInitCellValue(string value)
        {
            if (mCalendarControl != null)
            {
                var date = Utility.getDateWithFunction(value, DataFormat);
                // ValueFormat is set before SetInitDate so the control reads the text in the
                // current DataFormat.
                mCalendarControl.ValueFormat = DataFormat;
                if (date.HasValue)
                {
                    if (!string.IsNullOrEmpty(value))
                        value = DatePickerBaseModel.CheckMinAndMaxDate(MinDate, MaxDate, date.Value).ToString(DataFormat);
                    mCalendarControl.SetInitDate(value);
                }
                UpdateExcelLinkedCellValue();
            }
        }

        /// <summary>
        /// Same parsing and range check as setInitCellValue, but the result also goes through
        /// SelectionChanged, so ControlValue is updated and the default action runs when the value
        /// differs; UpdateExcelLinkedCellValue is not called here.
        /// </summary>
        public override void setLinkedCellValue(string value)
        {
            if (mCalendarControl != null)
            {
                var date = Utility.getDateWithFunction(value, DataFormat);
                mCalendarControl.ValueFormat = DataFormat;
                if (date.HasValue)
                {
                    if (!string.IsNullOrEmpty(value))
                        value = DatePickerBaseModel.CheckMinAndMaxDate(MinDate, MaxDate, date.Value).ToString(DataFormat);
                    mCalendarControl.SetInitDate(value);
                    SelectionChanged(value);
                }
            }
        }

        /// <summary>
        /// Returns the control's own value, or an empty string before a control exists.
        /// </summary>
        public override string getLinkedCellValue()
        {
            if (mCalendarControl != null)
            {
                return mCalendarControl.GetValue();
            }
            else
                return string.Empty;
        }
        #endregion
        #region Style Update
        /// <summary>
        /// Each style hook is a no-op until a control is attached; ControlLoaded calls all four so
        /// styles set earlier reach the control once it has loaded.
        /// </summary>
        protected override void OnBorderUpdated()
        {
            if (mCalendarControl != null)
            {
                mCalendarControl.setBorderStyle(new SolidColorBrush(BorderStyle.Color.Color), BorderStyle.Border);
            }
        }
        protected override void OnFontStyleUpdated()
        {
            if (mCalendarControl != null)
            {
                mCalendarControl.setFontStyle(FontStyle);
            }
        }
        protected override void OnBackgroundColorUpdated()
        {
            // A null BackColor leaves the control's background untouched.
            if (mCalendarControl != null && this.BackColor != null)
                mCalendarControl.setBackGround(new SolidColorBrush(BackColor.Color));
        }
        protected override void OnContentAlignmentUpdated()
        {
            if (mCalendarControl != null)
            {
                mCalendarControl.setAlignmentUpdated(HorizontalAlignment, VerticalAlignment);
            }
        }
        #endregion

        public override void ReadFromElement()
        {
            base.ReadFromElement();
        }

        public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
        {
            // The control is attached before anything else so the self-assignments below go
            // through the setters and push each stored setting to it, in the order read-only,
            // formats, date limits, tab index.
            mCalendarControl = control as DatePickerControl;
            base.WriteToElement(wb, ws, control);
            ReadOnly = this.ReadOnly;
            ViewFormat = this.ViewFormat;
            DataFormat = this.DataFormat;
            MinDate = MinDate;
            MaxDate = MaxDate;
            TabIndex = mTapIndex;
            // Without a linked cell the default action runs at once with the control's current
            // value; with one, MacroSkipFlag is set instead.
            if (string.IsNullOrEmpty(LinkedCell))
                ExcuteDefaultAction(getLinkedCellValue());
            else
                MacroSkipFlag = true;
        }

        /// <summary>
        /// 컨트롤 정의(ADD)
        /// </summary>
        /// <returns></returns>
        public override IBaseControl CreateControl()
        {
            // Builds the control only when none is held; later calls return the existing Control.
            base.CreateControl();
            if (mCalendarControl == null)
            {
                mCalendarControl = new DatePickerControl(this);
                Control = mCalendarControl;
                // User picks flow back through this callback into SelectionChanged.
                mCalendarControl.evtDataPickerSelect = SelectionChanged;
                // The starting mask equals ChangeFormat("yyyy-MM-dd") and is replaced whenever
                // ViewFormat is next set with a control attached.
                mCalendarControl.MaskTextBox.Mask = "0000-00-00";
                mCalendarControl.MaskTextBox.MaskValue = "";
                mCalendarControl.DateType = enumMode.YMD;
                // The control calls ControlLoaded once it has loaded, which applies the styles and
                // date limits.
                mCalendarControl.ControlLoaded = ControlLoaded;
            }
            return Control;
        }

        /// <summary>
        /// MinDate and MaxDate are assigned to themselves so their setters resend the limits to the
        /// loaded control.
        /// </summary>
        public void ControlLoaded()
        {
            OnBorderUpdated();
            OnFontStyleUpdated();
            OnBackgroundColorUpdated();
            OnContentAlignmentUpdated();
            MinDate = MinDate;
            MaxDate = MaxDate;
        }

        /// <summary>
        /// Runs the default action only on a real change: picking the value already held in
        /// ControlValue does nothing.
        /// </summary>
        public void SelectionChanged(string result)
        {
            if (ControlValue != result)
            {
                ControlValue = result;
                ExcuteDefaultAction(result);
            }
        }


        public override void Release()
        {
            base.Release();
        }
        /// <summary>
        /// Reads cell bindings and formats from the property collection. "Format" holds
        /// "view;data", so "yyyy-MM-dd;yyyyMMdd" sets ViewFormat "yyyy-MM-dd" and DataFormat
        /// "yyyyMMdd"; a single part is used for both, and parts after the second are ignored. A
        /// missing "Format" key leaves the current formats.
        /// </summary>
        public override void BindPropertyCollection(KeyValueCollection props, IControlHostView ControlHost = null)
        {
            try
            {
                base.BindPropertyCollection(props);
                InitCell = props.getValue("InitCell", "");
                LinkedCell = props.getValue("LinkedCell", "");
                // The "AfterRefresh" key fills LinkedControl.
                LinkedControl = props.getValue("AfterRefresh", "");
                string format = props.getValue("Format", "");
                if (!string.IsNullOrEmpty(format))
                {
                    string[] vals = format.Split(';');
                    if (vals.Length > 1)
                    {
                        ViewFormat = vals[0];
                        DataFormat = vals[1];
                    }
                    else if (vals.Length == 1)
                    {
                        ViewFormat = vals[0];
                        DataFormat = vals[0];
                    }
                }
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.MID, "BindPropertyCollection viewformat : " + ViewFormat + " dataformat : " + DataFormat);

            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed, so properties after the failing step keep
                // their earlier values.
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.EXCEPTION, ex.ToString());
            }

        }

        /// <summary>
        /// Restores a saved condition. The stored value goes to the control, ControlValue takes the
        /// control's value in DataFormat, and the action always runs with it.
        /// </summary>
        public override void setUserCondition(UserConditionModel model)
        {
            if (mCalendarControl != null)
            {
                if (mCalendarControl != null)
                {
                    // Only the first entry of VALUES is used; model and VALUES must be non-null
                    // with at least one entry, since nothing here catches a failure.
                    mCalendarControl.setUserCondition(model.VALUES[0]);
                    ControlValue = mCalendarControl.GetValue();
                    ExcuteDefaultAction(ControlValue);
                }
            }
        }

        /// <summary>
        /// Builds a single-value condition: FROMTO is false, CAPTION falls back to Name when
        /// Description is empty, VALUES[0] holds the control's value and DISPVALUE the mask text as
        /// shown. Without a control VALUES[0] stays null and DISPVALUE is not set.
        /// </summary>
        public override UserConditionModel getUserCondition()
        {
            UserConditionModel Model = new UserConditionModel();
            Model.NAME = Name;
            Model.CAPTION = string.IsNullOrEmpty(Description) ? Name : Description;
            Model.EDITABLE = true;
            Model.FROMTO = false;
            Model.VALUES = new string[1];
            if (mCalendarControl != null)
            {
                Model.DISPVALUE = mCalendarControl.MaskTextBox.Text;
                Model.VALUES[0] = mCalendarControl.GetValue();
            }
            return Model;
        }
    }


    #endregion
}
