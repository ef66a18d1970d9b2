/*
 * A WPF user control that pairs a masked text box with a DatePicker popup calendar and keeps the
 * typed text, the calendar selection and the SelectedDate string in step. Typed text is parsed by
 * SetInputDate in DisplayFormat and stored in ValueFormat. A calendar pick goes through
 * Calendar_SelectedDatesChanged, which writes the display form to the text box and the value form
 * to SelectedDate. SetDate pushes a stored string back into the text box and the calendar. The
 * Calendar field is filled only when the popup template initializes, so each calendar step checks
 * it for null first. Changes are reported through evtDataPickerSelect, and DateType switches
 * between day picking and year-month picking.
 */
#region using

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Controls;
using MCV.Model;
using MCV.Common;
using IXRIRIA.MATRIX.MultiLanguagePack;
using Calendar = System.Windows.Controls.Calendar;
using CalendarMode = System.Windows.Controls.CalendarMode;
using CalendarModeChangedEventArgs = System.Windows.Controls.CalendarModeChangedEventArgs;

#endregion using

namespace IXRIRIA.Control.UserControls
{
    /// <summary>
    /// Interaction logic for DatePickerBox.xaml
    /// </summary>

    public partial class DatePickerBox : UserControl
    {
        bool changedDate = false;
        /// <summary>
        /// Shape of the text shown in the mask text box; it also serves as the mask and as the
        /// exact pattern SetInputDate parses with.
        /// </summary>
        public string DisplayFormat = "yyyy-MM-dd";
        /// <summary>
        /// Shape of the string stored in SelectedDate and passed to evtDataPickerSelect, for
        /// example eight digits with no separators.
        /// </summary>
        public string ValueFormat = "yyyyMMdd";
        /// <summary>
        /// Called with the ValueFormat string after a pick or a valid entry, or with an empty
        /// string when the entry is cleared or rejected; SetInputDate changes SelectedDate only
        /// while this is set.
        /// </summary>
        public evtDataPickerSelectionChanged evtDataPickerSelect = null;
        /// <summary>
        /// Invoked by DataPickerLoded; any exception it throws is logged rather than propagated.
        /// </summary>
        public DataPickerLoaded ControlLoaded = null;
        public DatePickerBox()
        {
            InitializeComponent();
            MaskTextBox.Mask = DisplayFormat;
            // Every change of the masked value is re-parsed, so typing, Enter and losing focus all
            // end in SetInputDate.
            MaskTextBox.OnValueChanged += new EventHandler<EventArgs>(MaskTextBox_OnValueChanged);
            // Keeps the inner DatePicker out of keyboard focus, so text entry goes through
            // MaskTextBox.
            this.BIDataPicker.Focusable = false;
            // Month and day names in the control follow the application's language code rather
            // than the system language.
            this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(OptionSetting.LanguageCode);
        }

        private void DataPickerLoded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ControlLoaded != null)
                {
                    ControlLoaded();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        private void Popup_Initialized(object sender, EventArgs e)
        {
            // The calendar exists only inside the DatePicker template's popup, so the reference is
            // taken here. Until this runs, Calendar is null, and SetMindate and SetMaxdate do
            // nothing.
            this.Calendar = (System.Windows.Controls.Calendar)GetControl("Calendar1");
            this.Calendar.DisplayModeChanged += new EventHandler<CalendarModeChangedEventArgs>(ChangeDisplayMode);

            if (DateType == enumMode.YM)
            {
                this.Calendar.DisplayMode = CalendarMode.Year;
                // In year-month mode a TextBlock style from resources is applied to every
                // TextBlock inside the calendar.
                this.Calendar.Resources.Add(typeof(TextBlock), this.FindResource("CalendarTextBlockStyle") as Style);
            }
            else if (DateType == enumMode.YMD)
            {
                this.Calendar.DisplayMode = CalendarMode.Month;
            }
            // Brings the newly created calendar in line with whatever SelectedDate was stored
            // before the popup existed.
            SetDate();
        }

        private void SetCalenderMode()
        {
            if (this.Calendar != null)
            {
                if (DateType == enumMode.YM)
                {
                    this.Calendar.DisplayMode = CalendarMode.Year;
                }
                else
                {
                    this.Calendar.DisplayMode = CalendarMode.Month;
                }
            }
        }
        private void SetMaskTextBoxMode()
        {
            // Rebuilds the text from the calendar selection in DisplayFormat; it yields an empty
            // string while the calendar does not exist or has no selection.
            this.MaskTextBox.MaskValue = this.ConvertSelectDateDateToString("V");
        }

        /// <summary>
        /// In year-month mode, clicking a month makes the Calendar drill down to Month view. This
        /// handler takes that month (DisplayDate) as the selection and returns to Year view, so one
        /// click picks a month. Setting SelectedDate raises the calendar's selection-changed event.
        /// </summary>
        private void ChangeDisplayMode(Object sender, CalendarModeChangedEventArgs arg)
        {
            if (DateType == enumMode.YM)
            {
                if (this.Calendar.DisplayMode == CalendarMode.Month)
                {
                    this.Calendar.SelectedDate = this.Calendar.DisplayDate;
                    this.Calendar.DisplayMode = CalendarMode.Year;
                }
            }
        }

        /// <summary>
        /// A plain string, not a dependency property, so bindings get no change notice. It holds a
        /// ValueFormat string after a pick or a typed entry, but a value from SetInitDate or
        /// setUserCondition is kept exactly as passed in.
        /// </summary>
        public String SelectedDate { get; set; }


        // DateType
        public enumMode DateType
        {
            get
            {
                return (enumMode)GetValue(TypeProperty);
            }

            // Only assignments made through this wrapper refresh the text and the calendar mode; a
            // XAML or binding value set on TypeProperty goes straight to SetValue and skips both
            // calls.
            set
            {
                this.SetValue(TypeProperty, value);
                SetMaskTextBoxMode();
                SetCalenderMode();
            }
        }

        /// <summary>
        /// Defaults to YMD (day picking) when nothing sets DateType.
        /// </summary>
        public static readonly DependencyProperty TypeProperty =
            DependencyProperty.Register("DateType", typeof(enumMode), typeof(DatePickerBox), new UIPropertyMetadata(enumMode.YMD));

        public void setUserCondition(string value)
        {
            this.SelectedDate = value;
            SetDate();
        }

        public void SetInitDate(string value)
        {
            try
            {
                this.SelectedDate = value;
                SetDate();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }

        public void SetDate()
        {
            try
            {
                if (this.MaskTextBox == null)
                    return;

                DateTime selected;

                string temp = "";
                string dispFormat;

                CultureInfo provider = CultureInfo.InvariantCulture;

                // Dashes, slashes and dots are removed, so input such as yyyy-MM-dd or yyyy/MM/dd
                // reaches the converter as yyyyMMdd. A null SelectedDate throws here and falls
                // into the catch, which empties the text box.
                temp = this.SelectedDate.Replace("-", "").Replace("/", "").Replace(".", "");
                dispFormat = this.DisplayFormat;
                if (String.IsNullOrEmpty(temp))
                {
                    if (this.Calendar != null)
                    {
                        this.Calendar.SelectedDate = null;
                        // SelectedDate is nulled only when the calendar exists; otherwise the
                        // empty string stays as it is.
                        this.SelectedDate = null;
                    }
                    this.MaskTextBox.MaskValue = "";
                    return;
                }
                else
                {

                    selected = DatePickerBaseModel.ConvertStringToDateTime(temp);

                    if (this.Calendar != null)
                    {
                        this.Calendar.SelectedDate = selected;
                        this.Calendar.DisplayDate = selected;
                    }
                    // Only the text box is rewritten in DisplayFormat; SelectedDate keeps the
                    // caller's original string.
                    this.MaskTextBox.MaskValue = selected.ToString(this.DisplayFormat);

                }


            }
            catch (Exception ex)
            {
                if (this.MaskTextBox != null)
                {
                    this.MaskTextBox.MaskValue = "";
                }
            }


        }
        public string GetValue()
        {
            return SelectedDate;
        }

        /// <summary>
        /// Type "D" selects ValueFormat and any other value selects DisplayFormat. For example, "D"
        /// gives the eight-digit form and "V" gives the dashed form. en-US formatting keeps the
        /// output independent of the thread culture, which the dropdown handlers switch back and
        /// forth.
        /// </summary>
        private string ConvertSelectDateDateToString(String type)
        {
            try
            {
                string format = this.DisplayFormat;
                format = type == "D" ? this.ValueFormat : this.DisplayFormat;
                if (this.Calendar != null)
                {
                    if (this.Calendar.SelectedDate.HasValue)
                    {
                        return this.Calendar.SelectedDate.Value.ToString(format, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "";
                }

            }
            catch (Exception ex)
            {

                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
                if (DateType == enumMode.YM)
                {
                    return "";
                }
                return "";
            }
        }


        private void Combo_DropDownClosed(object sender, EventArgs e)
        {
            // When the popup closes, the thread culture returns to en-US; DropDownOpened switches
            // it to the application language while the popup is open.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-us");
        }



        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = LocalizationHelper.GetCultureInfo(MCV.Model.OptionSetting.LanguageCode);
            try
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.DEBUG, "DatePicker Combo_DropDownOpened Start");

                if (this.Calendar != null)
                {
                    // The display mode is reset on each open, so the popup always starts on Month
                    // view for YMD and on Year view for YM.
                    if (DateType == enumMode.YMD)
                    {
                        this.Calendar.DisplayMode = CalendarMode.Month;
                    }
                    else
                    {
                        this.Calendar.DisplayMode = CalendarMode.Year;
                    }

                }

                this.BIDataPicker.Focus();
                // A read-only picker lets the popup open and then closes it at once, so no date
                // can be picked.
                if (this.BIDataPicker.IsReadOnly)
                {
                    this.BIDataPicker.IsDropDownOpen = false;
                    return;
                }
                LanguageManager.SetLanguage(OptionSetting.LanguageCode);
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.DEBUG, "DatePicker Combo_DropDownOpened End");
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }


        private void Calendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.DEBUG, "DatePicker Calendar_SelectedDatesChanged");
                string showFormat = ConvertSelectDateDateToString("V");
                // The text box shows DisplayFormat while the stored value and the listener get
                // ValueFormat, so the same pick appears as yyyy-MM-dd and is reported as yyyyMMdd.
                MaskTextBox.MaskValue = showFormat;
                string valueFormat = ConvertSelectDateDateToString("D");
                // SelectedDate is stored in ValueFormat, like the text box, whether or not a
                // listener is attached.
                this.SelectedDate = valueFormat;
                if (evtDataPickerSelect != null)
                {
                    evtDataPickerSelect(valueFormat);
                }
                // Closing the popup here means one click on a date both selects it and dismisses
                // the calendar.
                this.BIDataPicker.IsDropDownOpen = false;
            }
            catch (Exception ex)
            {

                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.ERROR, ex.ToString());
            }
            // These lines run outside the try, so the culture and language are restored even when
            // the selection handling throws.
            System.Threading.Thread.CurrentThread.CurrentCulture = LocalizationHelper.GetCultureInfo(MCV.Model.OptionSetting.LanguageCode);
            LanguageManager.SetLanguage(OptionSetting.LanguageCode);

        }





        private void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Closes the popup without changing the selection and restores the application
            // culture, as a pick does.
            BIDataPicker.IsDropDownOpen = false;
            System.Threading.Thread.CurrentThread.CurrentCulture = LocalizationHelper.GetCultureInfo(MCV.Model.OptionSetting.LanguageCode);
            LanguageManager.SetLanguage(OptionSetting.LanguageCode);
        }



        bool toggleflag = false;

        private void txtDate_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits the typed text immediately, without waiting for focus to leave.
            if (e.Key == Key.Enter)
            {
                SetInputDate();
            }
            toggleflag = false;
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
        /// Parses the text box exactly in DisplayFormat with the invariant culture. Empty or
        /// malformed text, such as a month of 13, throws and takes the catch path, which clears the
        /// text, the selection and SelectedDate and reports an empty string. With no
        /// evtDataPickerSelect attached, none of these updates happen and SelectedDate is left
        /// unchanged.
        /// </summary>
        private void SetInputDate()
        {
            string temp, dispFormat;
            DateTime selected;
            CultureInfo provider = CultureInfo.InvariantCulture;
            temp = MaskTextBox.MaskValue;
            dispFormat = this.DisplayFormat;
            changedDate = true;
            try
            {
                selected = DateTime.ParseExact(temp, dispFormat, provider);

                // A missing DisplayDateStart or DisplayDateEnd is null, and comparing a nullable
                // DateTime with null gives false, so an unset bound never rejects a date. A date
                // outside a set bound is cleared rather than clamped.
                if (this.Calendar != null && (
                    Calendar.DisplayDateStart > selected ||
                    Calendar.DisplayDateEnd < selected))
                {
                    if (evtDataPickerSelect != null)
                    {
                        this.SelectedDate = string.Empty;
                        evtDataPickerSelect(this.SelectedDate);
                        if (this.MaskTextBox != null) this.MaskTextBox.MaskValue = "";
                    }

                    return;
                }

                if (evtDataPickerSelect != null)
                {

                    if (this.Calendar != null)
                    {
                        // DisplayDate is set before SelectedDate, so the calendar first scrolls to
                        // the month that holds the typed date.
                        Calendar.DisplayDate = selected;
                        Calendar.SelectedDate = selected;
                    }
                    this.SelectedDate = selected.ToString(this.ValueFormat);
                    evtDataPickerSelect(this.SelectedDate);
                }


            }
            catch (Exception ex)
            {
                if (evtDataPickerSelect != null)
                {
                    this.SelectedDate = string.Empty;
                    evtDataPickerSelect(this.SelectedDate);
                    if (this.MaskTextBox != null) this.MaskTextBox.MaskValue = "";
                    if (this.Calendar != null) this.Calendar.SelectedDate = null;
                }
            }



        }


        /// <summary>
        /// ToggleButton用クリックイベント
        /// トグルボタンをクリックしたら、テキストボックスからカーソルを外す
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            Keyboard.ClearFocus();
        }

        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseUp(e);
            // Clicking inside the calendar leaves the mouse captured by a CalendarItem; releasing
            // it lets the next click elsewhere reach its own target.
            if (Mouse.Captured is System.Windows.Controls.Primitives.CalendarItem)
            {
                Mouse.Capture(null);
            }
        }

        private Calendar Calendar;

        /// <summary>
        /// A non-empty value becomes the calendar's earliest date, and an earlier current selection
        /// is raised to it. An empty value removes the bound. Before the popup exists nothing is
        /// stored, so the call has no effect.
        /// </summary>
        public void SetMindate(string mindate)
        {
            try
            {
                if (this.Calendar != null)
                {
                    DateTime mindateSelected;

                    string temp;
                    string dispFormat;

                    CultureInfo provider = CultureInfo.InvariantCulture;

                    if (!String.IsNullOrEmpty(mindate))
                    {
                        temp = mindate.Replace("-", "").Replace("/", "").Replace(".", "");
                        dispFormat = this.DisplayFormat;

                        mindateSelected = DatePickerBaseModel.ConvertStringToDateTime(temp);

                        // A null selection compares as false here, so an empty calendar stays
                        // empty.
                        if (this.Calendar.SelectedDate < mindateSelected)
                            this.Calendar.SelectedDate = mindateSelected;

                        this.Calendar.DisplayDateStart = mindateSelected;
                    }
                    else
                        this.Calendar.DisplayDateStart = DateTime.MinValue;
                }

            }
            catch
            {
                this.Calendar.DisplayDateStart = DateTime.MinValue;
            }

        }
        public void SetMaxdate(string maxdate)
        {
            try
            {
                if (this.Calendar != null)
                {
                    DateTime maxdateSelected;

                    string temp;
                    string dispFormat;

                    CultureInfo provider = CultureInfo.InvariantCulture;

                    if (!String.IsNullOrEmpty(maxdate))
                    {
                        temp = maxdate.Replace("-", "").Replace("/", "").Replace(".", "");
                        dispFormat = this.DisplayFormat;

                        maxdateSelected = DatePickerBaseModel.ConvertStringToDateTime(temp);

                        // A converter result of DateTime.MinValue is treated as no upper limit,
                        // and DateTime.MaxValue is set instead of a bound at the start of time.
                        if (maxdateSelected == DateTime.MinValue)
                        {
                            maxdateSelected = DateTime.MaxValue;
                            this.Calendar.DisplayDateEnd = maxdateSelected;
                        }
                        else
                        {
                            // A selection later than the new maximum is lowered to it before the
                            // range is narrowed, so the selection stays inside the range.
                            if (this.Calendar.SelectedDate > maxdateSelected)
                                this.Calendar.SelectedDate = maxdateSelected;

                            this.Calendar.DisplayDateEnd = maxdateSelected;
                        }

                    }
                    else
                        this.Calendar.DisplayDateEnd = DateTime.MaxValue;
                }

            }
            catch
            {
                this.Calendar.DisplayDateEnd = DateTime.MaxValue;
            }

        }

        #region set DataPicker Format
        public bool UnderLine { get; set; }
        public bool StrikeLine { get; set; }
        public object ConstantsExcelModule { get; private set; }

        /// <summary>
        /// Set Format DataPicker
        /// </summary>
        /// <param name="style"></param>
        public void setFontStyle(MCV.Model.FontStyleEx style)
        {
            // A null style or a missing text box leaves the control unchanged. The font, the
            // foreground and the UnderLine and StrikeLine flags are copied from the style.
            if (style != null)
            {
                if (this.MaskTextBox != null)
                {
                    this.MaskTextBox.FontWeight = style.FontWeight;
                    this.MaskTextBox.FontFamily = style.FontFamily;
                    this.MaskTextBox.FontSize = style.FontSize;
                    this.MaskTextBox.FontStyle = style.FontStyle;
                    TextDecorationCollection collection = new TextDecorationCollection();
                    if (style.StrikeLine)
                        collection.Add(System.Windows.TextDecorations.Strikethrough);
                    if (style.UnderLine)
                        collection.Add(System.Windows.TextDecorations.Underline);
                    this.UnderLine = style.UnderLine;
                    this.StrikeLine = style.StrikeLine;
                    this.MaskTextBox.Foreground = new SolidColorBrush(style.Color.Color);
                }

            }
        }


        /// <summary>
        /// Set Border DataPicker 
        /// </summary>
        /// <param name="color"></param>
        /// <param name="thickness"></param>
        public void setBorderStyle(Brush color, Thickness thickness)
        {
            // The border sits inside the toggle button's template. If the toggle button is not
            // found, neither the border nor the text box is restyled.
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
        /// Set BackGround DataPicker
        /// </summary>
        /// <param name="color"></param>
        public void setBackGround(Brush color)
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
        /// Set Alignment DataPicker
        /// </summary>
        /// <param name="horizon"></param>
        /// <param name="vertical"></param>
        public void setAlignmentUpdated(HorizontalAlignment horizon, VerticalAlignment vertical)
        {
            if (this.MaskTextBox == null)
                return;
            this.MaskTextBox.HorizontalContentAlignment = horizon;
            this.MaskTextBox.VerticalContentAlignment = vertical;
        }

        /// <summary>
        /// Get Control DataPicker
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        public object GetControl(string strName)
        {
            // Looks up a named element in the DatePicker's applied template; a name that is not
            // there gives null, which callers check for.
            return BIDataPicker.Template.FindName(strName, BIDataPicker);
        }
        #endregion set DataPicker Format
    }
}
