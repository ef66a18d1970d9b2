/*
 * Provides the model for a from/to date range control whose value is a "start;end" string in
 * DataFormat. Each setting (formats, min and max date, tab order, read-only, authorization) is
 * stored in a field and pushed into the attached DatePickerBetweenControl whenever one exists.
 * CreateControl builds that control and wires its selection and load callbacks back to this model.
 * WriteToElement attaches a control and re-runs each setter so stored values reach it. Incoming
 * cell values are parsed, clamped to MinDate/MaxDate and reformatted before being shown, and user
 * selections update ControlValue and run the default action.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using IXRIRIA.Control.UserControls;
using MCV.MATRIX;
using MCV.Model;
using MCV.Common;
using System.Drawing.Design;
using System.ComponentModel;
using MCV.Model.Converter;
using MCV.Collection;
using IXRIRIA.ZENRELIO.Core.Util;

namespace MCV.Controls
{
    /// <summary>
    /// DatePickerBetweenModel类
    /// </summary>
    [XmlType]
    public class DatePickerBetweenModel : DatePickerBaseModel, IAuthorityCodeSupport
    {
        #region "attr"

        /// <summary>
        /// Attached control; null until the (ws, ctl) constructor, WriteToElement or CreateControl
        /// assigns one, and every setter checks it before touching the UI.
        /// </summary>
        private DatePickerBetweenControl mDatePickerControl;

        /// <summary>
        /// Backing field for TabIndex; WriteToElement reassigns TabIndex from it to push the value
        /// into the text boxes.
        /// </summary>
        private int mTapIndex;

        private bool mHasAuthorization;

        private bool mIsReadOnly;

        private string mViewFormat;

        private string mDataFormat;

        private string mMinDate;

        private string mMaxDate;
        #endregion

        #region "property"

        [Category("Design")]
        [XmlAttribute]
        public int TabIndex
        {
            get
            {
                return (mTapIndex);
            }
            // Both text boxes get the same TabIndex, so their order within the control is left to
            // the control's own layout.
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
        #endregion

        #region "init"
        /// <summary>
        /// 构造函数
        /// </summary>
        public DatePickerBetweenModel()
        {
			// The control does not exist yet here, so the setters called below only store their
			// values; WriteToElement pushes them later.
			Width = 220;
            ContentAlignment = System.Drawing.ContentAlignment.TopLeft;
            ViewFormat = "yyyy-MM-dd";
            DataFormat = "yyyyMMdd";
            MinDate = "1900-01-01";
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ws">工作表</param>
        /// <param name="ctl">开始表格对象</param>
        public DatePickerBetweenModel(WorkSheet ws, IBaseControl ctl)
            : base(ws, ctl)
        { 
            // If ctl is not a DatePickerBetweenControl the field stays null and all control
            // updates are skipped.
            mDatePickerControl = ctl as DatePickerBetweenControl;
         }
        #endregion

        #region "接口实现"
        /// <summary>
        /// 给活性化控件赋值
        /// 1.销售报告
        /// 2.数量计算书 UAT-G079
        /// </summary>
        /// <param name="value"></param>
        public override void setInitCellValue(string value)
        {
            // Any exception, including a null value failing at Split, is logged and swallowed.
            try
            {
                if (mDatePickerControl != null)
                {
                    // 2012/08/09 UAT-G079 Start
                    DateTime? iniStart;
                    DateTime? iniEnd;
                    MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Debug, "DataPickerBetweenModel setInitCellValue value : " + value);

                    // Needs at least two semicolon-separated parts; with fewer, both dates stay
                    // null, the control is not updated, and only the linked-cell update below
                    // runs.
                    string[] values = value.Split(';');
                    iniStart = null;
                    iniEnd = null;
                    if (values.Length > 1)
                    {
                        iniStart = Utility.getDateWithFunction(values[0],DataFormat);
                        iniEnd = Utility.getDateWithFunction(values[1], DataFormat);
                    }

                    // Each date is clamped to MinDate/MaxDate and re-rendered in DataFormat, e.g.
                    // with DataFormat yyyyMMdd a start before MinDate becomes MinDate in yyyyMMdd
                    // form.
                    if (iniStart.HasValue && iniEnd.HasValue)
                    {
                         value = CheckMinAndMaxDate(MinDate, MaxDate, iniStart.Value).ToString(DataFormat);
                         value = value + ";" + CheckMinAndMaxDate(MinDate, MaxDate, iniEnd.Value).ToString(DataFormat);
                         // The order check uses the unclamped dates; a reversed range sends an
                         // empty string to the control, clearing it.
                         if (iniStart > iniEnd)
                             value = "";
                         mDatePickerControl.SetInitDate(value);
                    }
                   // 2012/08/09 UAT-G079 End

                    UpdateExcelLinkedCellValue();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 在用户操作确认时和InitCell相关联单元格发生变化时被调用
        /// 2012/08/10 UAT-G079
        /// </summary>
        /// <param name="value"></param>
        public override void setLinkedCellValue(string value)
        {
            // Errors are logged and swallowed, leaving the control and ControlValue as they were
            // at the point of failure.
            try
            {
                if (mDatePickerControl != null)
                {
                    // 2012/08/10 UAT-G079 Start
                    MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Debug, "DataPickerBetweenModel setLinkedCellValue value : " + value);

                    string[] values = value.Split(';');
                    DateTime? iniStart = null;
                    DateTime? iniEnd = null;
                    if (values.Length > 1)
                    {
                        // A range with one empty half bypasses parsing: the raw text goes to the
                        // control, and SelectionChanged updates ControlValue and runs the default
                        // action only if the text differs from the current value.
                        if (string.IsNullOrEmpty(values[0]) || string.IsNullOrEmpty(values[1]))
                        {
                            mDatePickerControl.SetInitDate(value);
                            SelectionChanged(value);
                            return;
                        }

                        iniStart = Utility.getDateWithFunction(values[0], DataFormat);
                        iniEnd = Utility.getDateWithFunction(values[1], DataFormat);
                        // A reversed range is ignored entirely. If either date failed to parse,
                        // the nullable comparison is false and execution continues.
                        if (iniStart > iniEnd)
                            return;
                    }

                    // When both dates parsed, the value is rebuilt as clamped "start;end" in
                    // DataFormat; otherwise the raw text, including any single-part value, is
                    // passed through unchanged.
                    if (iniStart.HasValue && iniEnd.HasValue)
                    {
                        value = CheckMinAndMaxDate(MinDate, MaxDate, iniStart.Value).ToString(DataFormat);
                        value = value + ";" + CheckMinAndMaxDate(MinDate, MaxDate, iniEnd.Value).ToString(DataFormat);
                    }
                    else
                    {
                        //以Excel工作单上的初始值为准
                        ControlValue = value;
                    }
                    // 2012/08/10 UAT-G079 End

                    mDatePickerControl.SetInitDate(value);

                    //以Excel工作单上的初始值为准
                    ControlValue = value;

                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        /// <summary>
        /// 返回控件值,以日期格式："yyyyMMdd;yyyyMMdd"
        /// </summary>
        /// <returns></returns>
        public override string getLinkedCellValue()
        {
            if (mDatePickerControl != null)
            {
                // CheckNotNull in the base class reads this, so with no control attached it
                // returns empty and the not-null check fails.
                return mDatePickerControl.SelectFromToDate;
            }
            else
                return string.Empty;
        }

        #endregion

        #region "Authorization"

        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public bool HasAuthorization
        {
            get
            {
                // An empty AuthorizationCode always reports authorized, ignoring any stored flag.
                if (string.IsNullOrEmpty(AuthorizationCode))
                    return true;
                else
                    return mHasAuthorization;
            }
            set
            {
                mHasAuthorization = value;
                if (mDatePickerControl != null)
                {
                    // Revoking always disables the control, but granting re-enables it only when
                    // Enabled is true; otherwise IsEnabled is left unchanged.
                    if (!mHasAuthorization)
                    {
                        mDatePickerControl.IsEnabled = false;
                    }
                    else if (Enabled)
                    {
                        mDatePickerControl.IsEnabled = true;
                    }
                }
            }
        }
        [Category("Behavior")]
        [XmlAttribute]
        public string AuthorizationCode
        {
            get;
            set;
        }

        //Z00009040 新增活性控件1.1 
        public override string NameRule
        {
            get
            {
                return "DatePickerBetween";
            }
        }
        #endregion



        [Category("Behavior")]
        [XmlAttribute]
        public override bool ReadOnly
        {
            get
            {
                 return (mIsReadOnly);
            }
            set
            {
                mIsReadOnly = value;
                
                if (mDatePickerControl != null)
                {
                    // Sets the picker to read-only and also disables both text boxes, so typed
                    // input is blocked as well.
                    mDatePickerControl.BIDataPicker.IsReadOnly = value;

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

        /// <summary>
        /// 显示格式
        /// </summary>
        [Category("Data")]
        [Editor(typeof(MCV.Model.Converter.CalendarFormatEditor), typeof(UITypeEditor))]
        [XmlAttribute]
        public string  ViewFormat
        {
            get { return (mViewFormat); }
            set 
            {
                // When the validator returns an empty message the given format is discarded and
                // yyyy-MM-dd is stored instead.
                string retmsg = CalendarFormatEditor.ValidateFormat(value);
                if (string.IsNullOrEmpty(retmsg))
                {
                    value  = "yyyy-MM-dd";
                }
                // Normalizes case so the format reads as day parts, e.g. "YYYY/mm/DD" becomes
                // "yyyy/MM/dd"; because mm always becomes MM, a minutes field cannot be expressed.
                mViewFormat = value.Replace("YYYY", "yyyy").Replace("mm", "MM").Replace("DD", "dd");
                if (mDatePickerControl != null)
                {
                    // The mask is derived from the display format, e.g. "yyyy/MM/dd" gives
                    // "0000/00/00" for both text boxes.
                    string mask0 = ChangeFormat(mViewFormat);
                    mDatePickerControl.DisplayFormat = mViewFormat;
                    mDatePickerControl.txtStartDate.Mask = mask0;
                    mDatePickerControl.txtEndDate.Mask = mask0;
                }
            }
        }

        [Category("Data")]
        [Editor(typeof(MCV.Model.Converter.CalendarFormatEditor), typeof(UITypeEditor))]
        [XmlAttribute]
        public string DataFormat
        {
            get { return (mDataFormat); }
            set 
            {
                // Same case normalization as ViewFormat but without validation; the result is also
                // used by setInitCellValue and setLinkedCellValue to parse and render dates.
                mDataFormat = value.Replace("YYYY", "yyyy").Replace("mm", "MM").Replace("DD", "dd");
                if (mDatePickerControl != null)
                {
                    mDatePickerControl.ValueFormat = mDataFormat;
                }
            }
        }
        public string ChangeFormat(string text)
        {
            try
            {
                // Formats lacking any of yyyy, MM or dd fall back to the "0000-00-00" mask.
                // Otherwise each letter becomes '0' and separators are kept; the comparisons are
                // exclusive, so a, z, A and Z are left as they are.
                if (text.Contains("yyyy") && text.Contains("MM") && text.Contains("dd"))
                {
                    if (string.IsNullOrEmpty(text))
                        return "0000-00-00";
                    char[] ar = text.ToCharArray();
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < ar.Length; i++)
                    {
                        if ((ar[i] > 'a' && ar[i] < 'z') || (ar[i] > 'A' && ar[i] < 'Z'))
                        {
                            ar[i] = '0';
                        }
                    }
                    return new string(ar);
                }
                else
                    return "0000-00-00";
            }
            catch
            {
                return "0000-00-00";
            }
        }




        [Category("Data")]
        [XmlAttribute]
        public string MinDate
        {
            get { return (mMinDate); }
            set  
            {
                // Stored as text and parsed later through ConvertStringToDateTime when values are
                // clamped; the control receives the same raw string.
                mMinDate = value;
                if (mDatePickerControl != null)
                {
                    mDatePickerControl.SetMindate(value);
                }
            }
        }
        [Category("Data")]
        [XmlAttribute]
        public string MaxDate
        {
            get { return (mMaxDate); }
            set 
            {
                mMaxDate = value;
                if (mDatePickerControl != null)
                {
                    mDatePickerControl.SetMaxdate(value);
                }
            }
        }


        /// <summary>
        /// These four handlers translate model styles into the control's brushes and alignment.
        /// They do nothing before a control exists, which is why ControlLoaded calls them all
        /// again.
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
            // 背景
            if (mDatePickerControl != null && BackColor != null)
                mDatePickerControl.setBackGround(new SolidColorBrush(BackColor.Color));
        }

        protected override void OnContentAlignmentUpdated()
        {
            if (mDatePickerControl != null)
            {
                mDatePickerControl.setAlignmentUpdated(HorizontalAlignment, VerticalAlignment);
            }
        }

        #region "Method"
        /// <summary>
        /// 从对象中读取属性，初始化本对象
        /// </summary>
        public override void ReadFromElement()
        {
            base.ReadFromElement();
        }

        /// <summary>
        /// 写入绑定信息,配置控件
        /// </summary>
        /// <param name="wb"></param>
        /// <param name="ws"></param>
        /// <param name="control"></param>
        public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
        {
            // The control must be attached before the self-assignments below, since each setter
            // only pushes its stored value into the UI when mDatePickerControl is non-null.
            mDatePickerControl = control as DatePickerBetweenControl;

            base.WriteToElement(wb, ws, control);
            ReadOnly = ReadOnly;

            ViewFormat = ViewFormat;           
            DataFormat = DataFormat;
            MinDate = MinDate;
            MaxDate = MaxDate;
            TabIndex = mTapIndex;
            // Without a LinkedCell, the default action runs right away with the control's current
            // range; with one, MacroSkipFlag is set instead.
            if (string.IsNullOrEmpty(LinkedCell))
                ExcuteDefaultAction(getLinkedCellValue());
            else
                MacroSkipFlag = true;
        }
        
        /// <summary>
        /// 初始化创建,更新Control
        /// </summary>
        /// <returns></returns>
        public override IBaseControl CreateControl()
        {
            // 生成Control 
            base.CreateControl();

            // A control already created by the base call is kept as is; only a new one gets the
            // callbacks and the default masks.
            if (Control == null)
            {
                mDatePickerControl = new DatePickerBetweenControl(this);
                Control = mDatePickerControl;
                

                // User selections flow back through SelectionChanged, which updates ControlValue
                // and runs the default action.
                mDatePickerControl.evtDataPickerSelect = SelectionChanged;


                // Generic year-month-day masks; the mask derived from ViewFormat replaces them
                // when WriteToElement re-runs the ViewFormat setter.
                mDatePickerControl.txtStartDate.Mask = "0000-00-00";
                mDatePickerControl.txtEndDate.Mask = "0000-00-00";

                mDatePickerControl.DateType = enumMode.YMD;
                mDatePickerControl.txtStartDate.MaskValue = "";
                mDatePickerControl.txtEndDate.MaskValue = "";

                mDatePickerControl.ControlLoaded = ControlLoaded;
            }


            return Control;
        }

        /// <summary>
        /// Called by the control once loaded, so style settings made before loading reach it;
        /// min/max are re-sent only while no value is set.
        /// </summary>
        public void ControlLoaded()
        {
            OnBorderUpdated();
            OnFontStyleUpdated();
            OnBackgroundColorUpdated();
            OnContentAlignmentUpdated();
            if (string.IsNullOrEmpty(ControlValue))
            {
                MinDate = MinDate;
                MaxDate = MaxDate;
            }
        }


        public void SelectionChanged(string result)
        {
            // Skipping an unchanged value keeps the default action from running twice for the same
            // range.
            if (ControlValue != result)
            {
                this.ControlValue = result;
                ExcuteDefaultAction(result);
            }
        }

        /// <summary>
        /// 释放Control 空间
        /// </summary>
        public override void Release()
        {
            base.Release();
        }
        /// <summary>
        /// 获取条件
        /// </summary>
        /// <returns></returns>
        public override UserConditionModel getUserCondition()
        {
            UserConditionModel ret = new UserConditionModel();
            ret.NAME = this.Name;
            // Caption falls back to the Name when Description is empty; the range travels as one
            // "start;end" string in VALUES[0], which is null when no control is attached.
            ret.CAPTION = string.IsNullOrEmpty(this.Description) ? this.Name : this.Description;
            ret.EDITABLE = true;
            ret.FROMTO = true;
            ret.VALUES = new string[1];
            if (mDatePickerControl != null)
            {
                ret.VALUES[0] = mDatePickerControl.SelectFromToDate;
            }
            return ret;
        }
        
        public override void BindPropertyCollection(KeyValueCollection props, IControlHostView ControlHost = null)
        {
            try
            {
                // Runs the base binding first, including its width adjustment, then re-reads the
                // cell links.
                base.BindPropertyCollection(props);
                InitCell = props.getValue("InitCell", "");
                LinkedCell = props.getValue("LinkedCell", "");
                LinkedControl = props.getValue("AfterRefresh", "");

                // Format holds "view;data", e.g. "yyyy/MM/dd;yyyyMMdd"; a single entry is used for
                // both, and an empty one keeps the current formats.
                string formatstr = props.getValue("Format", "");
                if (!string.IsNullOrEmpty(formatstr))
                {
                    //2012/08/14 UAT-G087日付型活性控件默认值格式区分Excel,Data
                    string[] formats = formatstr.Split(';');
                    if (formats.Length > 1)
                    {
                        this.ViewFormat = formats[0];
                        this.DataFormat = formats[1];
                    }
                    else if (formats.Length == 1)
                    {
                        this.ViewFormat = formats[0];
                        this.DataFormat = formats[0];
                    }
                }

                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Debug,
                    "BindPropertyCollection viewformat : " + ViewFormat + " dataformat : " + DataFormat);
            }
            catch (Exception ex)
            {
                // Binding errors are logged and swallowed, so properties set before the failure
                // keep their new values.
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        /// <summary>
        /// 结果再现
        /// </summary>
        /// <param name="model"></param>
        public override void setUserCondition(UserConditionModel model)
        {
                if (mDatePickerControl != null)
                {
                    //2012/08/13 UAT-G087日付型活性控件默认值格式区分Excel,Data
                    if (mDatePickerControl != null)
                    {
                        // Restores the saved range into the control and runs the default action;
                        // ControlValue is not updated here, and nothing happens without a control.
                        mDatePickerControl.SetInitDate(model.VALUES[0]);
                        ExcuteDefaultAction(model.VALUES[0]);//执行after refresh
                    }

                }
        }
        #endregion
    }
}
