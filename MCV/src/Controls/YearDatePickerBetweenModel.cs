/*
 * Backs a design-time model for a control that selects a range of years, from a start year to an
 * end year, and mirrors its settings onto a bound YearDatePickerBetween view. The view is either
 * created by CreateControl or attached by WriteToElement, and every setter that touches it first
 * checks that one is bound, so the model can be configured before any view exists. Linked-cell
 * text such as "2019;2021" is parsed into the two years and pushed to the view, and
 * SelectionChanged turns a new value into the default action. MinDate and MaxDate keep the year
 * bounds ordered, so the order in which they are assigned can change the stored result.
 */
using System;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Model;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Media;
using MCV.Common;

namespace MCV.Controls
{
    public class YearDatePickerBetweenModel : DatePickerBaseModel, IAuthorityCodeSupport
    {
        /// <summary>
        /// The bound view; stays null until CreateControl or WriteToElement supplies it, and every
        /// view update is skipped while it is null.
        /// </summary>
        private YearDatePickerBetween mDatePickerControl = null;
        /// <summary>
        /// Backing value for TabIndex, kept so it can be re-applied when a view is bound later.
        /// </summary>
        private int mTapIndex;
        
        private bool mHasAuthorization = false;
        private bool mIsReadOnly;

        /// <summary>
        /// Year bounds start at 1 and 9999, the year range of DateTime, so no year is excluded
        /// until MinDate or MaxDate is set.
        /// </summary>
        private int mMinDate;
        private int mMaxDate;

        public YearDatePickerBetweenModel() : base()
        {
            mMinDate = System.DateTime.MinValue.Year;
            mMaxDate = System.DateTime.MaxValue.Year;

            // A new designer instance starts 220 wide and top-left aligned; the other constructor
            // leaves these to the base model.
            this.Width = 220;
            this.ContentAlignment = ContentAlignment.TopLeft;
        }

        public YearDatePickerBetweenModel(WorkSheet ws, IBaseControl ctl)
            : base(ws, ctl)
        {
            mMinDate = System.DateTime.MinValue.Year;
            mMaxDate = System.DateTime.MaxValue.Year;

            // The cast yields null if the control is not a YearDatePickerBetween, leaving the
            // model unbound.
            this.mDatePickerControl = ctl as YearDatePickerBetween;
        }

        #region Properties

        public override string NameRule
        {
            get
            {
                return "YearDatePickerBetween";
            }
        }
        
        [Category("Design"), XmlAttribute]
        public int TabIndex
        {
            get
            {
                return mTapIndex;
            }
            set
            {
                // Both year text boxes get the same tab index, so they share one position in the
                // tab order.
                mTapIndex = value;
                if (mDatePickerControl != null)
                {
                    mDatePickerControl.txtStartDate.TabIndex = mTapIndex;
                    mDatePickerControl.txtEndDate.TabIndex = mTapIndex;
                }
            }
        }

        #endregion

        public override void setInitCellValue(string value)
        {
            try
            {
                if (mDatePickerControl != null)
                {
                    MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Detail, "DataPickerBetweenModel setInitCellValue value : " + value);   
                    // The incoming value is only logged here; the linked cell is refreshed from
                    // the control's current state instead.
                    UpdateExcelLinkedCellValue();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public override void setLinkedCellValue(string value)
        {
            try
            {
                if (mDatePickerControl != null)
                {
                    MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Detail, "YearDataPickerBetweenModel setLinkedCellValue value : " + value);
                    string start = "";
                    string end = "";

                    // An empty value skips parsing, so SetDate gets two empty strings and the view
                    // is cleared.
                    if (!string.IsNullOrEmpty(value))
                    {
                        // "2020" gives start and end both 2020, while "2019;2021" gives start 2019
                        // and end 2021. Three or more parts leave start empty, so int.Parse throws
                        // and the catch below logs it without touching the view.
                        string[] split = value.Split(';');
                        if (split.Length == 1)
                        {
                            start = split[0];
                            end = split[0];
                        }
                        else if (split.Length == 2)
                        {
                            start = split[0];
                            end = split[1];
                        }
                        int startInt = int.Parse(start);
                        int endInt = int.Parse(end);

                        // A reversed range such as "2021;2019" is dropped, so neither the view nor
                        // ControlValue changes.
                        if (startInt > endInt)
                            return;
                    }
                    mDatePickerControl.SetDate(start, end);

                    // The raw value is passed on, so ControlValue stays "2020" rather than
                    // "2020;2020".
                    SelectionChanged(value);
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, e.ToString());
            }
        }

      

        public override string getLinkedCellValue()
        {
            if (mDatePickerControl != null)
            {
                // The view decides the text format of the current range; without a view the result
                // is an empty string.
                return mDatePickerControl.GetSelectedValue();
            }
            return string.Empty;
        }

        [Browsable(false), XmlIgnore]
        public bool HasAuthorization { 
            get {
                // With no authorization code, access is always granted, whatever the stored flag
                // says.
                if(string.IsNullOrEmpty(AuthorizationCode))
                    return true;
                
                return mHasAuthorization;
            }
            set
            {
                mHasAuthorization = value;

                if (mDatePickerControl != null)
                {
                    // Losing authorization always disables the view, but regaining it only
                    // re-enables the view when the model itself is enabled.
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
        [Category("Behavior"), XmlAttribute]
        public string AuthorizationCode { set; get; }

        [Category("Behavior"), XmlAttribute]
        public override bool ReadOnly
        {
            get
            {
                return mIsReadOnly;
            }
            set
            {
                mIsReadOnly = value;

                if (mDatePickerControl != null)
                {
                    // Read-only also disables both year text boxes, so neither typing nor focus
                    // can change the range.
                    mDatePickerControl.YearBetWeenDatePicker.IsReadOnly = value;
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

        [Category("Data"), XmlAttribute]
        public int MinDate
        {
            get
            {
                return mMinDate;
            }
            set
            {
                // Years below 1900 are raised to 1900, and the result is then capped at MaxDate.
                // For example, 1800 becomes 1900, and 3000 with MaxDate 2500 becomes 2500.
                if (value < 1900)
                {
                    mMinDate = 1900;
                }
                else
                {
                    mMinDate = value;
                }

                if (mMinDate > MaxDate)
                {
                    mMinDate = MaxDate;
                }
            }
        }

        [Category("Data"), XmlAttribute]
        public int MaxDate
        {
            get
            {
                return mMaxDate;
            }
            set
            {
                // MaxDate is never below MinDate; with MinDate 2000, setting 1990 stores 2000, so
                // assigning MinDate before MaxDate keeps both values as given.
                if (MinDate > value)
                {
                    mMaxDate = MinDate;
                }
                else
                {
                    mMaxDate = value;
                }
            }
        }

        protected override void OnBorderUpdated()
        {
            if (mDatePickerControl != null)
            {
                mDatePickerControl.setBorderStyle(new System.Windows.Media.SolidColorBrush(this.BorderStyle.Color.Color), this.BorderStyle.Border);
            }
        }
        protected override void OnFontStyleUpdated()
        {
            if (mDatePickerControl != null)
            {
                mDatePickerControl.setFontStyle(this.FontStyle);
            }
        }
        protected override void OnBackgroundColorUpdated()
        {
            // A null BackColor leaves the view's background unchanged.
            if (mDatePickerControl != null && this.BackColor != null)
            {
                mDatePickerControl.setBackGround(new System.Windows.Media.SolidColorBrush(this.BackColor.Color));
            }
        }
        protected override void OnContentAlignmentUpdated()
        {
            if (mDatePickerControl != null)
            {
                mDatePickerControl.setAlignmentUpdated(HorizontalAlignment, VerticalAlignment);
            }
        }

        public override void ReadFromElement()
        {
            base.ReadFromElement();
        }

        public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
        {
            try
            {
                // The view must be bound before the base call and before the property
                // re-assignments below, so that their setters reach it.
                mDatePickerControl = control as YearDatePickerBetween;

                base.WriteToElement(wb, ws, control);

                // Self-assignment runs the setters again, pushing the stored read-only state and
                // tab index onto the newly bound view.
                ReadOnly = ReadOnly;
                TabIndex = mTapIndex;
                
                // Without a linked cell, the current selection runs the default action at once;
                // with one, MacroSkipFlag is set instead of running it here.
                if (string.IsNullOrEmpty(LinkedCell))
                    ExcuteDefaultAction(this.getLinkedCellValue());
                else
                    MacroSkipFlag = true;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }

        }

        public override IBaseControl CreateControl()
        {
            try
            {
                base.CreateControl();

                // The view is built only once; later calls return the existing Control.
                if (Control == null)
                {
                    mDatePickerControl = new YearDatePickerBetween(this);

                    Control = mDatePickerControl;

                    // The "0000" mask limits each box to four digits, one year, and both boxes
                    // start empty.
                    mDatePickerControl.txtStartDate.Mask = "0000";
                    mDatePickerControl.txtEndDate.Mask = "0000";

                    mDatePickerControl.txtStartDate.MaskValue = "";
                    mDatePickerControl.txtEndDate.MaskValue = "";
                }
                return Control;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
                // On failure, callers get null rather than an exception.
                return null;
            }
        }

        public void SelectionChanged(string result)
        {
            // The default action runs only when the value differs from ControlValue, so repeated
            // notifications of the same selection do not fire it again.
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

        public override UserConditionModel getUserCondition()
        {
            // Contributes no user condition, and setUserCondition below ignores its argument.
            return null;
        }


        public override void setUserCondition(UserConditionModel model)
        {

        }
    }
}
