/*
 * Pairs a from-to picker with two text boxes and a serialisable model for year-month ranges whose
 * values travel as two DataFormat dates joined by ';'. As with the single picker, the model keeps
 * each setting in fields and pushes it to mDatePickerControl only once that is set by
 * CreateControl, the (WorkSheet, IBaseControl) constructor or WriteToElement, after which
 * WriteToElement and ControlLoaded reassign properties to themselves. setInitCellValue and
 * setLinkedCellValue split incoming cell text on ';', parse each end with DataFormat, drop
 * reversed ranges and check each end against MinDate and MaxDate. User picks return through
 * evtDataPickerSelect into SelectionChanged, and saved conditions carry the whole from-to string
 * as one value.
 */
using IXRIRIA.Control.UserControls;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Common;
using MCV.Collection;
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
    #region MDatePickerBetween Model
    /// <summary>
    /// Model for a year-month range picker; XmlAttribute properties are serialised,
    /// HasAuthorization is excluded and derived from AuthorizationCode and the stored flag.
    /// </summary>
    [XmlType]
    public class MDatePickerBetweenModel : DatePickerBaseModel, IAuthorityCodeSupport
    {
        /// <summary>
        /// Null in design mode, so every setter only stores its value until a control is attached.
        /// </summary>
        private DatePickerBetweenControl mDatePickerControl;

        private int mTapIndex = 0;
        private bool mHasAuthorization = false;
        private bool mIsReadOnly = false;
        private string mViewFormat;
        private string mDataFormat;
        private string mMinDate;
        private string mMaxDate;
        /// <summary>
        /// Both text boxes receive the same tab index.
        /// </summary>
        [Category("Design")]
        [XmlAttribute]
        public int TabIndex
        {
            get { return mTapIndex; }
            set
            {
                mTapIndex = value;
                if (mDatePickerControl != null)
                {
                    mDatePickerControl.txtStartDate.TabIndex = mTapIndex;
                    mDatePickerControl.txtEndDate.TabIndex = mTapIndex;
                }
            }
        }
        #region Construct
        /// <summary>
        /// Design-mode defaults for month ranges; no control is attached, so these only fill
        /// fields, and MaxDate stays null.
        /// </summary>
        public MDatePickerBetweenModel()
            : base()
        {
            //Design Mode
            Width = 220d;
            ContentAlignment = System.Drawing.ContentAlignment.TopLeft;
            ViewFormat = "yyyy-MM";
            DataFormat = "yyyyMM";
            MinDate = "1900-01";
        }

        /// <summary>
        /// The control is taken only if ctl is a DatePickerBetweenControl; otherwise the model
        /// stays detached.
        /// </summary>
        public MDatePickerBetweenModel(WorkSheet ws, IBaseControl ctl)
            : base(ws, ctl)
        {
            mDatePickerControl = ctl as DatePickerBetweenControl;
        }
        #endregion 
        #region Override Base Functions
        /// <summary>
        /// Expects "from;to". With fewer than two parts, or an end that does not parse, the control
        /// is left unchanged but UpdateExcelLinkedCellValue still runs. When both ends parse and
        /// from is later than to, the method returns before that update.
        /// </summary>
        public override void setInitCellValue(string value)
        {
            try
            {
                if (mDatePickerControl != null)
                {
                    MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.MID, "M DataPickerBetweenModel setInitCellValue value : " + value);
                    var values = value.Split(';');
                    DateTime? lfrom = null;
                    DateTime? lTo = null;
                    if (values.Length > 1)
                    {
                        lfrom = Utility.getDateWithFunction(values[0], this.DataFormat);
                        lTo = Utility.getDateWithFunction(values[1], this.DataFormat);
                        // A null on either side makes the lifted comparison false, so the method
                        // goes on and the HasValue test below skips the control.
                        if (lfrom > lTo)
                            return;
                    }
                    if (lfrom.HasValue && lTo.HasValue)
                    {
                        // Each end is checked against MinDate and MaxDate on its own, re-rendered
                        // in DataFormat and rejoined with ';'.
                        value = DatePickerBaseModel.CheckMinAndMaxDate(MinDate, MaxDate, lfrom.Value).ToString(DataFormat);
                        value = value + ";" + DatePickerBaseModel.CheckMinAndMaxDate(MinDate, MaxDate, lTo.Value).ToString(DataFormat);
                        mDatePickerControl.SetInitDate(value);
                    }
                    UpdateExcelLinkedCellValue();
                }
            }
            catch (Exception ex)
            {
                // Failures, such as a null value reaching Split, are logged and swallowed.
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.EXCEPTION, ex.ToString());
            }
        }

        /// <summary>
        /// Like setInitCellValue but also records ControlValue and passes text it cannot parse to
        /// the control as given; it never calls UpdateExcelLinkedCellValue.
        /// </summary>
        public override void setLinkedCellValue(string value)
        {
            try
            {
                if (mDatePickerControl != null)
                {
                    MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.MID, "M DataPickerBetweenModel setLinkedCellValue value : " + value);
                    var values = value.Split(';');
                    DateTime? lfrom = null;
                    DateTime? lTo = null;
                    if (values.Length > 1)
                    {
                        // A range with an empty end, e.g. ";202412", is stored and shown as given
                        // without parsing or range checks.
                        if (string.IsNullOrEmpty(values[0]) || string.IsNullOrEmpty(values[1]))
                        {
                            ControlValue = value;
                            mDatePickerControl.SetInitDate(value);
                            SelectionChanged(value);
                            return;
                        }
                        lfrom = Utility.getDateWithFunction(values[0], this.DataFormat);
                        lTo = Utility.getDateWithFunction(values[1], this.DataFormat);
                        // A reversed range is dropped: neither the control nor ControlValue
                        // changes.
                        if (lfrom > lTo)
                            return;
                    }
                    // Both ends parsed means both are checked and rejoined; if either failed, the
                    // raw text is kept, e.g. a one-part "202401" goes to the control unchanged.
                    if (lfrom.HasValue && lTo.HasValue)
                    {
                        value = DatePickerBaseModel.CheckMinAndMaxDate(MinDate, MaxDate, lfrom.Value).ToString(DataFormat);
                        value = value + ";" + DatePickerBaseModel.CheckMinAndMaxDate(MinDate, MaxDate, lTo.Value).ToString(DataFormat);
                    }
                    else
                        ControlValue = value;
                    // On every path that reaches here the control and ControlValue end up holding
                    // the same string.
                    mDatePickerControl.SetInitDate(value);
                    ControlValue = value;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.EXCEPTION, ex.ToString());
            }
        }

        /// <summary>
        /// Returns the control's combined from-to string, or an empty string before a control
        /// exists.
        /// </summary>
        public override string getLinkedCellValue()
        {
            if (mDatePickerControl != null)
            {
                return mDatePickerControl.SelectFromToDate;
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Constant returned as the NameRule for this model type.
        /// </summary>
        public override string NameRule
        {
            get
            {
                return "MDatePickerBetween";
            }
        }

        #endregion
        #region IAuthorityCodeSupport Members
        [Browsable(false)]
        [XmlIgnore]
        public bool HasAuthorization
        {
            // An empty AuthorizationCode means authorized regardless of the stored flag.
            get
            {
                if (string.IsNullOrEmpty(AuthorizationCode))
                    return true;
                return mHasAuthorization;
            }
            set
            {
                mHasAuthorization = value;
                if (mDatePickerControl != null)
                {
                    // Revoking disables the whole range control; granting re-enables it only while
                    // the model is Enabled.
                    if (!mHasAuthorization)
                    {
                        mDatePickerControl.IsEnabled = false;
                    }
                    else if (this.Enabled)
                    {
                        mDatePickerControl.IsEnabled = true;
                    }
                }
            }
        }

        [Category("Behavior")]
        [XmlAttribute]
        public string AuthorizationCode { get; set; }
        #endregion
        #region Properties
        [Category("Behavior")]
        [XmlAttribute]
        public override bool ReadOnly
        {
            get { return mIsReadOnly; }
            set
            {
                mIsReadOnly = value;
                if (mDatePickerControl != null)
                {
                    // Read-only marks the picker read-only and disables both text boxes, so
                    // neither end can be typed.
                    mDatePickerControl.BIDataPicker.IsReadOnly = mIsReadOnly;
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

        [Category("Data")]
        [Editor(typeof(MCalendarFormatEditor), typeof(UITypeEditor))]
        [XmlAttribute]
        public string ViewFormat
        {
            get { return mViewFormat; }
            set
            {
                // Only the emptiness of the validated result is used; the fallback is the
                // month-level "yyyy-MM".
                string valideFormat = MCalendarFormatEditor.ValidateFormat(value);
                if (string.IsNullOrEmpty(valideFormat))
                {
                    value = "yyyy-MM";
                }

                // Only year and month tokens are rewritten, so "YYYY/mm" becomes "yyyy/MM".
                mViewFormat = value.Replace("YYYY", "yyyy").Replace("mm", "MM");
                if (mDatePickerControl != null)
                {
                    // Both text boxes get the same mask, e.g. "yyyy-MM" gives "0000-00", while
                    // DisplayFormat takes the pattern itself.
                    string vf = ChangeFormat(mViewFormat);
                    // The control and the mask both receive the normalised format.
                    mDatePickerControl.DisplayFormat = mViewFormat;

                    mDatePickerControl.txtStartDate.Mask = vf;
                    mDatePickerControl.txtEndDate.Mask = vf;
                }
            }
        }
        [Category("Data")]
        [Editor(typeof(MCalendarFormatEditor), typeof(UITypeEditor))]
        [XmlAttribute]
        public string DataFormat
        {
            get { return mDataFormat; }
            set
            {
                // value must not be null since Replace is called on it; no validation is done.
                mDataFormat = value.Replace("YYYY", "yyyy").Replace("mm", "MM");
                if (mDatePickerControl != null)
                {
                    mDatePickerControl.ValueFormat = mDataFormat;
                }
            }
        }

        /// <summary>
        /// Same masking as the single picker, but only yyyy and MM are required: "yyyy.MM" gives
        /// "0000.00", while any other pattern, or a null text caught after Contains throws, gives
        /// "0000-00".
        /// </summary>
        public string ChangeFormat(string text)
        {
            try
            {
                if (text.Contains("yyyy") && text.Contains("MM"))
                {
                    if (string.IsNullOrEmpty(text)) return "0000-00";
                    char[] ch = text.ToCharArray();
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < ch.Length; i++)
                    {
                        if ((ch[i] > 'a' && ch[i] < 'z') ||
                            (ch[i] > 'A' && ch[i] < 'Z'))
                        {
                            ch[i] = '0';
                        }
                    }
                    return new string(ch);
                }
                return "0000-00";
            }
            catch
            {
                return "0000-00";
            }
        }

        /// <summary>
        /// String limit in month form, e.g. "1900-01"; used by the control's SetMindate and by
        /// CheckMinAndMaxDate for both ends of a range.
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
                if (mDatePickerControl != null)
                {
                    mDatePickerControl.SetMindate(value);
                }
            }
        }

        /// <summary>
        /// Starts null, as no default is assigned, and is passed as such to SetMaxdate and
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
                if (mDatePickerControl != null)
                {
                    mDatePickerControl.SetMaxdate(value);
                }
            }
        }


        #endregion
        #region Style Update
        /// <summary>
        /// Each style hook is a no-op until a control exists; ControlLoaded calls all four once the
        /// control has loaded.
        /// </summary>
        protected override void OnBorderUpdated()
        {
            if (mDatePickerControl != null)
            {
                mDatePickerControl.setBorderStyle(new SolidColorBrush(BorderStyle.Color.Color), BorderStyle.Border);
            }
        }
        protected override void OnFontStyleUpdated()
        {
            if (mDatePickerControl != null)
            {
                mDatePickerControl.setFontStyle(FontStyle);
            }
        
        }
        protected override void OnBackgroundColorUpdated()
        {
            // A null BackColor leaves the background untouched.
            if (mDatePickerControl != null && this.BackColor != null)
                mDatePickerControl.setBackGround(new SolidColorBrush(BackColor.Color));
        }

        protected override void OnContentAlignmentUpdated()
        {
            if (mDatePickerControl != null)
            {
                mDatePickerControl.setAlignmentUpdated(HorizontalAlignment, VerticalAlignment);
            }
        }

        #endregion
        #region IO
        public override void ReadFromElement()
        {
            base.ReadFromElement();
        }

        public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
        {
            // The control is attached first so each self-assignment below pushes its stored
            // setting through the setter.
            mDatePickerControl = control as DatePickerBetweenControl;
            base.WriteToElement(wb, ws, control);
            ReadOnly = this.ReadOnly;
            ViewFormat = this.ViewFormat;
            DataFormat = this.DataFormat;
            MinDate = MinDate;
            MaxDate = MaxDate;
            TabIndex = mTapIndex;
            // Without a linked cell the default action runs at once with the current from-to
            // string; otherwise MacroSkipFlag is set instead.
            if (string.IsNullOrEmpty(LinkedCell))
                ExcuteDefaultAction(getLinkedCellValue());
            else
                MacroSkipFlag = true;
        }

        /// <summary>
        /// Control Component
        /// </summary>
        /// <returns></returns>
        public override IBaseControl CreateControl()
        {
            base.CreateControl();
            // Builds only when Control is still null, so an existing Control is returned as is.
            if (Control == null)
            {
                mDatePickerControl = new DatePickerBetweenControl(this);
                Control = mDatePickerControl;
                mDatePickerControl.evtDataPickerSelect = SelectionChanged;
                mDatePickerControl.txtStartDate.Mask = "0000-00";
                mDatePickerControl.txtEndDate.Mask = "0000-00";       
                // YM mode with "0000-00" masks matches the default ViewFormat "yyyy-MM".
                mDatePickerControl.DateType = enumMode.YM;
                mDatePickerControl.txtStartDate.MaskValue = "";
                mDatePickerControl.txtEndDate.MaskValue = "";
                // The control calls ControlLoaded once loaded, which applies styles and, when no
                // value is held, the limits.
                mDatePickerControl.ControlLoaded = ControlLoaded;
            }
            return Control;
        }

        public void ControlLoaded()
        {
            OnBorderUpdated();
            OnFontStyleUpdated();
            OnBackgroundColorUpdated();
            OnContentAlignmentUpdated();
            // Date limits are resent only while ControlValue is empty; once a range is held they
            // are left as the control has them.
            if (string.IsNullOrEmpty(ControlValue))
            {
                MinDate = MinDate;
                MaxDate = MaxDate;
            }
        }

        /// <summary>
        /// Runs the default action only when the from-to string differs from ControlValue.
        /// </summary>
        public void SelectionChanged(string result)
        {
            if (ControlValue != result)
            {
                ControlValue = result;
                ExcuteDefaultAction(result);
            }
        }
        #endregion
        #region Control member
        /// <summary>
        /// Reads bindings and formats; "Format" holds "view;data", so "yyyy-MM;yyyyMM" sets
        /// ViewFormat "yyyy-MM" and DataFormat "yyyyMM", while a single part serves as both.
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
                // Exceptions are logged and swallowed, leaving later properties at their earlier
                // values.
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.EXCEPTION, ex.ToString());
            }
        }

        public override void Release()
        {
            base.Release();
        }
        #endregion
        #region Condition Call
        /// <summary>
        /// FROMTO is true, yet VALUES holds a single entry: the whole from-to string from the
        /// control. DISPVALUE is never set, and without a control VALUES[0] stays null.
        /// </summary>
        public override UserConditionModel getUserCondition()
        {
            UserConditionModel Model = new UserConditionModel();
            Model.NAME = Name;
            Model.CAPTION = string.IsNullOrEmpty(Description) ? Name : Description;
            Model.EDITABLE = true;
            Model.FROMTO = true;
            Model.VALUES = new string[1];
            if (mDatePickerControl != null)
            {
                Model.VALUES[0] = mDatePickerControl.SelectFromToDate;
            }
            return Model;
        }
        /// <summary>
        /// Passes the stored from-to string to the control and runs the default action with it
        /// unparsed and unchecked; this method itself does not assign ControlValue, and it needs
        /// model.VALUES to have at least one entry.
        /// </summary>
        public override void setUserCondition(UserConditionModel model)
        {
            if (mDatePickerControl != null)
            {
                if (mDatePickerControl != null)
                {
                    mDatePickerControl.SetInitDate(model.VALUES[0]);
                    ExcuteDefaultAction(model.VALUES[0]);
                }
            }
        }
        #endregion
    }
    #endregion
}
