/*
 * Combines a masked text box with a drop-down whose template holds a week calendar, and keeps the
 * typed text, the calendar and SelectedDate in step. Picking a week in the calendar goes through
 * Calendar_SelectedDatesChanged, which fills the text, stores the value, notifies
 * evtDataPickerSelect and closes the drop-down. Typed input goes the other way through
 * SetInputDate, which hands the mask text to the calendar and clears everything when that fails.
 * The calendar reference exists only after the popup is initialized, so methods that use it depend
 * on that having happened. Opening the drop-down switches the thread culture to the configured
 * language, and closing it switches to en-us.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using MCV.Common;
using System.Windows.Markup;
using IXRIRIA.MATRIX.MultiLanguagePack;
using MCV.Model;

namespace IXRIRIA.Control.UserControls
{
    public partial class WeekDatePickerBox : UserControl
    {
        /// <summary>
        /// The mask and the calendar's view format. It is copied into the mask only in the
        /// constructor, so changing it afterwards does not change the mask.
        /// </summary>
        public string DisplayFormat = "yyyy-wwW";
        /// <summary>
        /// The separator-free form handed to the calendar as its data format when the popup is
        /// initialized.
        /// </summary>
        public string ValueFormat = "yyyywwW";
        /// <summary>
        /// A calendar pick stores the value string here, not the displayed one. SetInputDate leaves
        /// it unchanged unless the calendar call fails.
        /// </summary>
        public string SelectedDate { get; set; }
        /// <summary>
        /// Told of each new selection, including an empty string after failed input. While it is
        /// null, SetInputDate does not touch the calendar at all.
        /// </summary>
        public MCV.Controls.evtDataPickerSelectionChanged evtDataPickerSelect = null;
        public MCV.Controls.DataPickerLoaded ControlLoaded = null;
        /// <summary>
        /// Stays null until Popup_Initialized finds Calendar1 in the drop-down template.
        /// </summary>
        MCV.Controls.DatePicker.ucWeekCalendar Calendar = null;

        public WeekDatePickerBox()
        {
            InitializeComponent();
            MaskTextBox.Mask = DisplayFormat;
            MaskTextBox.OnValueChanged += new EventHandler<EventArgs>(MaskTextBox_OnValueChanged);
            BIDataPicker.Focusable = false;
            this.Language = XmlLanguage.GetLanguage(OptionSetting.LanguageCode);
        }

        /// <summary>
        /// Runs the ControlLoaded callback first, then makes loss of keyboard focus in the mask
        /// commit typed text via SetInputDate. Errors from either are logged, not thrown.
        /// </summary>
        void DataPickerLoded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (null != ControlLoaded)
                {
                    ControlLoaded();
                }
                MaskTextBox.LostKeyboardFocus += (ss, ee) =>
                {
                    try
                    {
                        SetInputDate();
                    }
                    catch (Exception eee)
                    { IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, eee.ToString()); }
                }; ;
            }
            catch (Exception ee)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ee.ToString());
            }
        }

        /// <summary>
        /// Wires the calendar's pick event to Calendar_SelectedDatesChanged and gives it both
        /// formats. If Calendar1 is absent, nothing is wired and picks never reach this control.
        /// </summary>
        void Popup_Initialized(object sender, EventArgs e)
        {
            try
            {
                Calendar = (MCV.Controls.DatePicker.ucWeekCalendar)GetControl("Calendar1");

                if (Calendar != null)
                {
                    Calendar.EventSelectedWeekCalendarValue =
                        new MCV.Controls.DatePicker.ucWeekCalendar.SelectedWeekCalendarValue(Calendar_SelectedDatesChanged);
                    Calendar.ViewFormat = this.DisplayFormat;
                    Calendar.DataFormat = this.ValueFormat;
                }
            }
            catch (Exception ee)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ee.ToString());
            }
        }

        private void SetCalenderMode()
        {
        }

        private void SetMaskTextBoxMode()
        {
        }

        private void ChangeDisplayMode(object sender, System.Windows.Controls.CalendarModeChangedEventArgs arg)
        {
        }

        /// <summary>
        /// Unlike SetInitDate, this has no null check or catch, so calling it before the popup
        /// exists throws after SelectedDate has already been set.
        /// </summary>
        public void setUserCondition(string value)
        {
            this.SelectedDate = value;
            Calendar.SetDate(value, this.DisplayFormat);
        }
        /// <summary>
        /// Only the calendar's shown date changes here, not SelectedDate. Failures, including a
        /// still-null Calendar, are logged.
        /// </summary>
        public void SetInitDate(string value)
        {
            try
            {
                Calendar.SetDate(value, DisplayFormat);
            }
            catch (Exception ee)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ee.ToString());
            }
        }
        public string GetValue()
        {
            return SelectedDate;
        }

        /// <summary>
        /// Closing puts the thread culture back to en-us; the opened handler replaces it with the
        /// configured language.
        /// </summary>
        private void Combo_DropDownClosed(object sender, EventArgs e)
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-us");
        }

        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            // The culture is switched before anything else so that the calendar shown below uses
            // the configured language.
            System.Threading.Thread.CurrentThread.CurrentCulture = LocalizationHelper.GetCultureInfo(OptionSetting.LanguageCode);
            
            try
            {
                BIDataPicker.Focus();
                // A read-only picker refuses to open by shutting the drop-down again straight
                // away.
                if (this.BIDataPicker.IsReadOnly)
                {
                    this.BIDataPicker.IsDropDownOpen = false;
                    return;
                }

                if (Calendar != null)
                {
                    // Each opening resets the calendar to month view and re-shows SelectedDate, so
                    // any year or decade navigation left from last time is discarded.
                    this.Calendar.WeekCalendar.DisplayMode = System.Windows.Controls.CalendarMode.Month;
                    this.Calendar.SetDate(SelectedDate, this.DisplayFormat);
                }
                LanguageManager.SetLanguage(OptionSetting.LanguageCode);
                
            }
            catch (Exception ee)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ee.ToString());
            }
        }

        private void Calendar_SelectedDatesChanged(string viewValue, string Value)
        {
            try
            {
                // The text and SelectedDate always take the picked week; listeners are told when
                // one is set.
                this.MaskTextBox.MaskValue = viewValue;
                this.SelectedDate = Value;
                if (null != evtDataPickerSelect)
                {
                    evtDataPickerSelect(this.SelectedDate);
                }
                BIDataPicker.IsDropDownOpen = false;

            }
            catch (Exception ee)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, ee.ToString());
            }
            // These run after the try even when the pick failed, so the thread always ends on the
            // configured culture and language.
            System.Threading.Thread.CurrentThread.CurrentCulture = LocalizationHelper.GetCultureInfo(OptionSetting.LanguageCode);
            LanguageManager.SetLanguage(OptionSetting.LanguageCode);
        }

        /// <summary>
        /// Closes the drop-down without committing anything, so the selection stays as it was.
        /// </summary>
        private void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            BIDataPicker.IsDropDownOpen = false;
            LanguageManager.SetLanguage(OptionSetting.LanguageCode);
        }

        private void txtDate_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Return commits typed text; other keys pass through untouched.
            if (e.Key == Key.Return)
            {
                SetInputDate();
            }
        }

        private void txtDate_LostFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            SetInputDate();
        }

        void MaskTextBox_OnValueChanged(object sender, EventArgs e)
        {
            SetInputDate();
        }

        /// <summary>
        /// The calendar is synced only when it exists, and the text only for non-empty input. For
        /// example, an empty value clears SelectedDate but leaves the old text showing. If
        /// ConvertWeekString throws, SelectedDate keeps its previous value and nothing is logged.
        /// </summary>
        public void setLinkedCellValue(string value)
        {
            try
            {
                if (Calendar != null) Calendar.SetDate(value, DisplayFormat);
                if (!String.IsNullOrEmpty(value)) MaskTextBox.Text = MCV.Controls.DatePicker.ucWeekCalendar.ConvertWeekString(value, DisplayFormat);
                this.SelectedDate = value;
            }
            catch (Exception)
            {

            }
        }

        private void SetInputDate()
        {
            // The drop-down is opened and shut at once before Calendar is read. If Calendar is
            // still null, the call below throws and lands in the catch, which clears the value.
            BIDataPicker.IsDropDownOpen = true;
            BIDataPicker.IsDropDownOpen = false;

            try
            {
                if (null != evtDataPickerSelect)
                {
                    Calendar.SetDate(this.MaskTextBox.MaskValue, DisplayFormat);
                }
            }
            catch (Exception)
            {
                // Any failure, such as text the calendar cannot parse, resets SelectedDate to
                // empty, tells the listener so, and blanks the text. Without a listener the bad
                // text stays.
                if (null != evtDataPickerSelect)
                {
                    this.SelectedDate = string.Empty;
                    evtDataPickerSelect(this.SelectedDate);
                    if (MaskTextBox != null) this.MaskTextBox.MaskValue = "";
                }
            }
        }

        /// <summary>
        /// Strips '-', '/' and '.', so that for example 2020-01-05 becomes 20200105 before it is
        /// parsed. A null or unparsable date falls back to a start of 1 January 1970. With no
        /// Calendar, nothing happens.
        /// </summary>
        public void SetMindate(string mindate)
        {
            try
            {
                if (Calendar != null)
                {
                    System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;
                    string xml = mindate.Replace("-", "").Replace("/", "").Replace(".", "");
                    DateTime xmlDt = MCV.Controls.DatePickerBaseModel.ConvertStringToDateTime(xml);
                    Calendar.WeekCalendar.DisplayDateStart = xmlDt;
                }
            }
            catch
            {
                this.Calendar.WeekCalendar.DisplayDateStart = new DateTime(1970, 1, 1);
            }
        }

        /// <summary>
        /// Cleans the text the same way as SetMindate. A null or unparsable date falls back to an
        /// end of 1 January 2999.
        /// </summary>
        public void SetMaxdate(string maxdate)
        {
            try
            {
                if (Calendar != null)
                {
                    System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;
                    string xml = maxdate.Replace("-", "").Replace("/", "").Replace(".", "");
                    DateTime xmlDt = MCV.Controls.DatePickerBaseModel.ConvertStringToDateTime(xml);
                    Calendar.WeekCalendar.DisplayDateEnd = xmlDt;
                }
            }
            catch
            {
                this.Calendar.WeekCalendar.DisplayDateEnd = new DateTime(2999, 1, 1);
            }
        }

        public bool UnderLine
        {
            get;
            set;
        }
        public bool StrikeLine
        {
            get;
            set;
        }
        /// <summary>
        /// Copies weight, family, size, style and colour from style onto MaskTextBox and records
        /// its underline and strike flags in UnderLine and StrikeLine. A null style or a missing
        /// MaskTextBox leaves everything unchanged.
        /// </summary>
        public void setFontStyle(MCV.Model.FontStyleEx style)
        {
            if (style != null)
            {
                if (this.MaskTextBox == null) return;

                this.MaskTextBox.FontWeight = style.FontWeight;
                this.MaskTextBox.FontFamily = style.FontFamily;
                this.MaskTextBox.FontSize = style.FontSize;
                this.MaskTextBox.FontStyle = style.FontStyle;
                TextDecorationCollection textDecorations = new TextDecorationCollection();
                if (style.StrikeLine) textDecorations.Add(System.Windows.TextDecorations.Strikethrough);
                if (style.UnderLine) textDecorations.Add(System.Windows.TextDecorations.Underline);
                this.UnderLine = style.UnderLine;
                this.StrikeLine = style.StrikeLine;
                this.MaskTextBox.Foreground = new System.Windows.Media.SolidColorBrush(style.Color.Color);
            }
        }
        /// <summary>
        /// The same brush and thickness go to the Border inside the template's ToggleButton and to
        /// the mask box, so both outlines match. If the ToggleButton is not found, neither is
        /// changed.
        /// </summary>
        public void setBorderStyle(System.Windows.Media.Brush color, Thickness thickness)
        {
            ToggleButton toggleButton = (ToggleButton)GetControl("ToggleButton");
            if (toggleButton != null)
            {
                Border border = (Border)toggleButton.Template.FindName("Border", toggleButton);
                if (border != null)
                {
                    border.BorderBrush = color;
                    border.BorderThickness = thickness;
                }
                if (this.MaskTextBox != null)
                {
                    this.MaskTextBox.BorderThickness = thickness;
                    this.MaskTextBox.BorderBrush = color;
                }
            }
        }
        /// <summary>
        /// Paints the toggle's Border and the mask box alike, under the same rule: if there is no
        /// ToggleButton, nothing changes.
        /// </summary>
        public void setBackGround(System.Windows.Media.Brush color)
        {
            ToggleButton toggleButton = (ToggleButton)GetControl("ToggleButton");
            if (toggleButton != null)
            {
                Border border = (Border)toggleButton.Template.FindName("Border", toggleButton);
                if (border != null)
                {
                    border.Background = color;
                }
                if (this.MaskTextBox != null)
                {
                    this.MaskTextBox.Background = color;
                }
            }
        }
        /// <summary>
		/// 정렬 설정 변경
		/// </summary>
		/// <param name="horizon"></param>
		/// <param name="vertical"></param>
		public void setAlignmentUpdated(System.Windows.HorizontalAlignment horizon, System.Windows.VerticalAlignment vertical)
        {
            // The alignment applies to the text inside MaskTextBox, not to where the control
            // itself sits.
            if (this.MaskTextBox == null) return;
            this.MaskTextBox.HorizontalContentAlignment = horizon;
            this.MaskTextBox.VerticalContentAlignment = vertical;
        }

        /// <summary>
        /// Looks a name up in the drop-down's applied template and returns null when it isn't
        /// there. Callers cast the result directly.
        /// </summary>
        public object GetControl(string strName)
        {
            Object obj;
            obj = this.BIDataPicker.Template.FindName(strName, this.BIDataPicker);
            return obj;
        }

    }
}
