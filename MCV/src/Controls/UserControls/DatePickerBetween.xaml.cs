/*
 * Implements a date-range picker: two masked text boxes show the start and end dates, and a
 * dropdown whose template holds two calendars lets the user pick both at once. The calendars, the
 * summary text block and the toggle border are parts of BIDataPicker's template, so they are
 * looked up when its popup initializes and stay null before that; most methods check for this. The
 * range is kept as one string, start and end joined by ';' in ValueFormat, and either side may be
 * empty. When a callback is attached, the OK button and typed input rebuild that string and pass
 * it to evtDataPickerSelect. DateType switches the whole control between picking days (YMD) and
 * picking months (YM).
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using IXRIRIA.Control.UserControls;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Model;
using MCV.Common;
using System.Windows.Resources;
using System.Windows.Markup;
using System.Threading;
using System.Globalization;
using Calendar = System.Windows.Controls.Calendar;
using CalendarMode = System.Windows.Controls.CalendarMode;
using CalendarModeChangedEventArgs = System.Windows.Controls.CalendarModeChangedEventArgs;
using CalendarItem = System.Windows.Controls.Primitives.CalendarItem;

namespace MCV.Controls.UserControls
{
    /// <summary>
    /// DatePicerBetween.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DatePicerBetween : UserControl
    {
        /// <summary>
        /// The popup from BIDataPicker's template, captured from the sender of Popup_Initialized.
        /// </summary>
        private Popup _popup;
        /// <summary>
        /// Start and end calendars taken from the template. They stay null until Popup_Initialized
        /// runs, so calls made earlier, such as SetInitDate, only reach the text boxes, and
        /// SetMindate and SetMaxdate do nothing.
        /// </summary>
        private Calendar CalenderFrom;
        private Calendar CalenderTo;
        private TextBlock _tbDate;
        /// <summary>
        /// Summary strings shown in tbDate as "start ~ end". The selection handlers fill them with
        /// '/' separators, whatever DisplayFormat says.
        /// </summary>
        private string SeletedDateFrom;
        private string SelectedDateTo;

        /// <summary>
        /// Current range as "start;end" in ValueFormat, for example "yyyyMMdd;yyyyMMdd" filled with
        /// digits. Either half may be empty ("X;" or ";Y"), and an empty string means no range.
        /// InitDate and getValues read it, and SetInitDate and the commit paths rewrite it.
        /// </summary>
        public string SelectFromToDate { get; set; }
        /// <summary>
        /// Chooses the granularity: YMD picks days in Month view, and YM picks months by keeping
        /// the calendars in Year view.
        /// </summary>
        public enumMode DateType
        {
            get { return (enumMode)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        /// <summary>
        /// The default metadata makes YMD the value until a host sets DateType.
        /// </summary>
        public static readonly DependencyProperty TypeProperty =
            DependencyProperty.Register("DateType", //DependencyProperty Name!!!!!
                                        typeof(enumMode),
                                            typeof(DatePicerBetween),
                                            new UIPropertyMetadata(enumMode.YMD));

        /// <summary>
        /// Receives the new "start;end" string after a commit. The typed-input and OK paths only
        /// rewrite SelectFromToDate while this is set.
        /// </summary>
        public evtDataPickerBtSelectionChanged evtDataPickerSelect = null;
        public evtDataPickerLoaded ControlLoaded = null;
        /// <summary>
        /// DisplayFormat is used for the text box masks, for parsing typed text and for the text
        /// written back into the boxes. ValueFormat is used for the halves stored in
        /// SelectFromToDate.
        /// </summary>
        public String DisplayFormat = "yyyy-MM-dd";
        public String ValueFormat = "yyyyMMdd";

        #region DatePicker CustomControl 셋팅 및 Calendar Mode초기화

        public DatePicerBetween()
        {
            InitializeComponent();
            SelectFromToDate = string.Empty;
            // The masks are copied from DisplayFormat only once, here, while the parsing methods
            // read DisplayFormat on every call, so the two have to match for typed dates to parse.
            txtStartDate.Mask = DisplayFormat;
            txtEndDate.Mask = DisplayFormat;
            // With these hooks every value change in either box goes through SetStartInputDate or
            // SetEndInputDate, in addition to Enter and focus loss, so the callback can fire
            // several times during one edit.
            txtStartDate.OnValueChanged +=new EventHandler<EventArgs>(txtStartDate_OnValueChanged);
            txtEndDate.OnValueChanged += new EventHandler<EventArgs>(txtEndDate_OnValueChanged);
            BIDataPicker.Focusable = true;
        }

       

        /// <summary>
        /// Forwards the Loaded event to the host's ControlLoaded callback. Any exception it throws
        /// is logged and goes no further.
        /// </summary>
        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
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
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.DebugException, ex.ToString());
            }
        }
        #endregion

        #region DatePicker CustomControl 셋팅 이벤트 핸들러들
        /// <summary>
        /// Runs when the popup inside the template initializes, which is the first point where the
        /// calendar parts can be found. It wires up the calendars, sets their view for DateType and
        /// then loads the stored range through InitDate.
        /// </summary>
        private void Popup_Initialized(object sender, EventArgs e)
        {
            this._popup = (Popup)sender;
            CalenderFrom = (Calendar)GetControl("CalendarFrom");
            CalenderTo = (Calendar)GetControl("CalendarTo");
          
            _tbDate = (TextBlock)GetControl("tbDate");
            // The mode-change handlers keep YM pickers at month level (see ChangeDisplayMode).
            CalenderFrom.DisplayModeChanged += new EventHandler<CalendarModeChangedEventArgs>(ChangeDisplayMode);
            CalenderTo.DisplayModeChanged += new EventHandler<CalendarModeChangedEventArgs>(ChangeDisplayMode_To);

            if (this.DateType == enumMode.YM)
            {
                CalenderFrom.DisplayMode = CalendarMode.Year;
                CalenderTo.DisplayMode = CalendarMode.Year;

                // An implicit TextBlock style added to each calendar's resources applies to every
                // TextBlock inside that calendar in YM mode.
                CalenderFrom.Resources.Add(typeof(TextBlock), this.FindResource("CalendarTextBlockStyle"));
                CalenderTo.Resources.Add(typeof(TextBlock), this.FindResource("CalendarTextBlockStyle"));
            }
            else if(this.DateType == enumMode.YMD)
            {
                CalenderFrom.DisplayMode = CalendarMode.Month;
                CalenderTo.DisplayMode = CalendarMode.Month;
            }

            // Both calendars first select today. InitDate, run at the end, then replaces this with
            // the stored range, or clears both calendars when SelectFromToDate holds no pair.
            CalenderFrom.SelectedDate = DateTime.Now;
            CalenderTo.SelectedDate = DateTime.Now;
            _tbDate.Text = string.Format("{0} ~ {1}", SeletedDateFrom, SelectedDateTo);

            // In read-only mode typing is locked here, and Combo_DropDownOpened closes the
            // dropdown at once.
            if (BIDataPicker.IsReadOnly)
            {
                txtStartDate.IsEnabled = false;
                txtEndDate.IsEnabled = false;
            }

            InitDate();
        }

        /// <summary>
        /// Applies the same view choice as Combo_DropDownOpened: Year view for YM and Month view
        /// otherwise. It does nothing before the calendars exist.
        /// </summary>
        private void SetCalenderMode()
        {
            if (CalenderFrom != null && CalenderTo != null)
            {
                if (this.DateType == enumMode.YM)
                {
                    CalenderFrom.DisplayMode = CalendarMode.Year;
                    CalenderTo.DisplayMode = CalendarMode.Year;
                }
                else
                {
                    CalenderFrom.DisplayMode = CalendarMode.Month;
                    CalenderTo.DisplayMode = CalendarMode.Month;
                }
            }
        }

        /// <summary>
        /// In YM mode, clicking a month in Year view drills into Month view and raises this event.
        /// The handler takes the month now shown as the selection and returns to Year view, so the
        /// start calendar never shows days.
        /// </summary>
        private void ChangeDisplayMode(object sender, CalendarModeChangedEventArgs arg)
        {
            if (this.DateType == enumMode.YM)
            {
                if (CalenderFrom.DisplayMode == CalendarMode.Month)
                {
                    CalenderFrom.SelectedDate = CalenderFrom.DisplayDate;
                    CalenderFrom.DisplayMode = CalendarMode.Year;
                }
            }
        }

        /// <summary>
        /// Refreshes the start half of the summary and keeps the end calendar from falling before
        /// the start.
        /// </summary>
        private void Calendar_SelectedDatesChangedFrom(object sender, SelectionChangedEventArgs e)
        {
            DateTime? selectedDate = CalenderFrom.SelectedDate;

            if (selectedDate != null)
            {
                if (this.DateType == enumMode.YMD)
                {
                    // D4 and D2 pad with zeros: year 7 becomes "0007" and month 3 becomes "03", so
                    // the summary always has fixed width.
                    SeletedDateFrom = string.Format("{0}/{1}/{2}", selectedDate.Value.Year.ToString("D4"), selectedDate.Value.Month.ToString("D2"), selectedDate.Value.Day.ToString("D2"));
                }
                else
                {
                    SeletedDateFrom = string.Format("{0}/{1}", selectedDate.Value.Year.ToString("D4"), selectedDate.Value.Month.ToString("D2"));
                }

                // A nullable comparison is false when either selection is null, so the end date is
                // only pushed forward when both dates exist. It is raised before DisplayDateStart
                // is moved, so the end selection is already inside its new range.
                if (CalenderFrom.SelectedDate > CalenderTo.SelectedDate)
                {
                    CalenderTo.SelectedDate = selectedDate.Value;
                }

                // The end calendar cannot show dates earlier than the chosen start.
                CalenderTo.DisplayDateStart = selectedDate.Value;

                _tbDate.Text = string.Format("{0} ~ {1}", SeletedDateFrom, SelectedDateTo);
                                       
                // After each selection the thread culture and the UI language are set again from
                // OptionSetting.LanguageCode. The same pair of calls appears in the other dropdown
                // handlers.
                Thread.CurrentThread.CurrentCulture = LocalizationHelper.GetCultureInfo(OptionSetting.LanguageCode);

                LanguageManager.SetLanguage(OptionSetting.LanguageCode);
            }
        }

        /// <summary>
        /// Refreshes the end half of the summary. It places no limit on the start calendar.
        /// </summary>
        private void Calendar_SelectedDatesChangedTo(object sender, SelectionChangedEventArgs e)
        {
            DateTime? selectedDate = CalenderTo.SelectedDate;

            if (selectedDate != null)
            {

                if (this.DateType == enumMode.YMD)
                {
                    SelectedDateTo = string.Format("{0}/{1}/{2}", selectedDate.Value.Year.ToString("D4"), selectedDate.Value.Month.ToString("D2"), selectedDate.Value.Day.ToString("D2"));
                }
                else
                {
                    SelectedDateTo = string.Format("{0}/{1}", selectedDate.Value.Year.ToString("D4"), selectedDate.Value.Month.ToString("D2"));
                }

                _tbDate.Text = string.Format("{0} ~ {1}", SeletedDateFrom, SelectedDateTo);
                                
                Thread.CurrentThread.CurrentCulture = LocalizationHelper.GetCultureInfo(OptionSetting.LanguageCode);

                LanguageManager.SetLanguage(OptionSetting.LanguageCode);
            }
        }

        /// <summary>
        /// Does for the end calendar what ChangeDisplayMode does for the start calendar.
        /// </summary>
        private void ChangeDisplayMode_To(object sender, CalendarModeChangedEventArgs arg)
        {
            if (this.DateType == enumMode.YM)
            {
                if (CalenderTo.DisplayMode == CalendarMode.Month)
                {
                    CalenderTo.SelectedDate = CalenderTo.DisplayDate;
                    CalenderTo.DisplayMode = CalendarMode.Year;
                }
            }
        }

        /// <summary>
        /// Sets the thread culture and the UI language again from OptionSetting.LanguageCode when
        /// the dropdown closes.
        /// </summary>
        private void Combo_DropDownClosed(object sender, EventArgs e)
        { 
            Thread.CurrentThread.CurrentCulture = LocalizationHelper.GetCultureInfo(OptionSetting.LanguageCode);

            LanguageManager.SetLanguage(OptionSetting.LanguageCode);
        }

        /// <summary>
        /// Prepares the calendars each time the dropdown opens: it resets their view for DateType
        /// and loads the dates currently typed in the text boxes.
        /// </summary>
        private void Combo_DropDownOpened(object sender, EventArgs e)
        {

            if (CalenderFrom != null && CalenderTo != null)
            {
                if (this.DateType == enumMode.YMD)
                {
                    CalenderFrom.DisplayMode = CalendarMode.Month;
                    CalenderTo.DisplayMode = CalendarMode.Month;
                }
                else
                {
                    CalenderFrom.DisplayMode = CalendarMode.Year;
                    CalenderTo.DisplayMode = CalendarMode.Year;
                }
            }

            // A read-only picker closes again as soon as it opens.
            if (BIDataPicker.IsReadOnly)
            {
                BIDataPicker.IsDropDownOpen = false;
            }

            else
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.DebugInformation,
                      string.Format("DatePickerBetween DropOpen Start CurrentCulture : {0}",
                          Thread.CurrentThread.CurrentCulture.Name));

                LanguageManager.SetLanguage(OptionSetting.LanguageCode);

                string startD = this.txtStartDate.Text;
                string endD = this.txtEndDate.Text;
                string vFormat = DisplayFormat;

                DateTime startDate;
                DateTime endDate;

                CultureInfo provider = CultureInfo.InvariantCulture;// 숫자를 변환할때 사용하는 Provider..
                // A mask that still contains '_' counts as incomplete and is replaced by today's
                // date in DisplayFormat, so the calendar opens on today. If parsing fails, the
                // empty catch leaves both calendars as they were.
                try
                {
                    // 월이 비어있으면 현재 월 입력..
                    if (startD.Contains("_"))
                        startD = DateTime.Now.ToString(vFormat);

                    if (endD.Contains("_"))
                        endD = DateTime.Now.ToString(vFormat);



                    // ParseExact with the invariant culture requires the text to match
                    // DisplayFormat exactly; for yyyy-MM-dd that means dashes and a two-digit
                    // month and day.
                    startDate = DateTime.ParseExact(startD, vFormat, provider);
                    endDate = DateTime.ParseExact(endD, vFormat, provider);

                    // DisplayDate moves the visible month to the date before the date is selected.
                    CalenderFrom.DisplayDate = startDate;
                    CalenderTo.DisplayDate = endDate;

                    CalenderFrom.SelectedDate = startDate;
                    CalenderTo.SelectedDate = endDate;
                }
                catch
                {

                }


                Thread.CurrentThread.CurrentCulture = LocalizationHelper.GetCultureInfo(OptionSetting.LanguageCode);

                LanguageManager.SetLanguage(OptionSetting.LanguageCode);

                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Info,
                    string.Format("DatePickerBetween DropOpen End CurrentCulture : {0}",
                        Thread.CurrentThread.CurrentCulture.Name));
            }
        }

        /// <summary>
        /// Formats a calendar's selection: "D" chooses ValueFormat, and any other type ("V" in the
        /// callers) chooses DisplayFormat. If the calendar is null or has no selection, today's
        /// date is used instead.
        /// </summary>
        private string ConvertDateToString(Calendar _calendar, string type)
        {
            try
            {
                string resultDate = DisplayFormat;
                resultDate = type == "D" ? ValueFormat : DisplayFormat;



                if (_calendar != null)
                {
                    if (_calendar.SelectedDate != null)
                    {

                        var d = _calendar.SelectedDate.Value;

                        return d.ToString(resultDate);
                    }
                    else
                    {
                        var d = DateTime.Now;
                        return d.ToString(resultDate);
                    }
                }
                else
                {
                    var d = DateTime.Now;
                    return d.ToString(resultDate);
                }

            }
            catch (Exception)
            {
                // If formatting throws, today's date comes back in a fixed format that fits
                // DateType: yyyyMM for YM, yyyyMMdd otherwise.
                if (this.DateType == enumMode.YM)
                {
                    var d = DateTime.Now;
                    return d.ToString("yyyyMM");
                }
                else
                {
                    var d = DateTime.Now;
                    return d.ToString("yyyyMMdd");
                }
            }
        }



        /// <summary>
        /// Same format choice and fallback as the calendar overload, applied to a date that is
        /// already known.
        /// </summary>
        private string ConvertDateToString(DateTime date, string type)
        {
            try
            {
                string resultDate = DisplayFormat;
                resultDate = type == "D" ? ValueFormat : DisplayFormat;

                var d = (DateTime?)date;

                return d.Value.ToString(resultDate);
            }
            catch (Exception)
            {
                if (this.DateType == enumMode.YM)
                {
                    var d = DateTime.Now;
                    return d.ToString("yyyyMM");
                }
                else
                {
                    var d = DateTime.Now;
                    return d.ToString("yyyyMMdd");
                }
            }
        }

        #endregion

        #region 멤버 펑션

        /// <summary>
        /// Loads a "start;end" string from the host. The raw value is stored in SelectFromToDate
        /// before any parsing, so it stays stored even if the parsing below fails.
        /// </summary>
        public void SetInitDate(string value)
        {
            try
            {

                SelectFromToDate = value;
                string[] items = value.Split(';');
                if (items.Length > 1)
                {
                    // If either half is empty, both halves go straight to SetDate, which clears
                    // the empty side and parses the other side itself, without
                    // getDateWithFunction.
                    if (String.IsNullOrEmpty(items[0]) || String.IsNullOrEmpty(items[1]))
                    {
                        SetDate(txtStartDate, CalenderFrom, items[0]);
                        SetDate(txtEndDate, CalenderTo, items[1]);
                        return;
                    }

                    // Each half is parsed with ValueFormat. A null result makes .Value throw,
                    // which sends control to the catch block and clears both boxes.
                    var dateFrom = Utility.getDateWithFunction(items[0], ValueFormat);
                    var dateTo = Utility.getDateWithFunction(items[1], ValueFormat);

                    // Both dates are formatted back into ValueFormat before SetDate parses them
                    // again.
                    string from = dateFrom.Value.ToString(ValueFormat);  
                    string to = dateTo.Value.ToString(ValueFormat);

                    SetDate(txtStartDate, CalenderFrom, from);
                    SetDate(txtEndDate, CalenderTo, to);
                }
                else if (items.Length == 1)
                {
                    // A single value with no ';' sets only the start date, and the end box is
                    // emptied.
                    var target = Utility.getDateWithFunction(items[0], ValueFormat);
                    string from = target.Value.ToString(ValueFormat);
                    SetDate(txtStartDate, CalenderFrom, from);

                    if (txtEndDate != null)
                        txtEndDate.MaskValue = "";
                }
                else
                {
                    if (txtStartDate != null && txtEndDate != null)
                    {
                        txtStartDate.MaskValue = "";
                        txtEndDate.MaskValue = "";
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure the error is logged and both masks are cleared. The calendars
                // keep whatever SetDate had already set.
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.DebugException, ex.ToString());

                if (txtStartDate != null && txtEndDate != null)
                {
                    txtStartDate.MaskValue = "";
                    txtEndDate.MaskValue = "";
                }
            }

        }

        /// <summary>
        /// Puts one date string into a text box and its calendar. The calendar may be null before
        /// the popup exists, and then only the box is updated.
        /// </summary>
        public void SetDate(MaskTextBox MaskTextBox, Calendar _calendar, string SelectValue)
        {
            try
            {
                var selectedDate = new DateTime();
                string Value = "";

                if (MaskTextBox != null)
                {
                    // The value is written to Text and read back, so the mask's handling of the
                    // text decides what gets parsed. If the read-back is empty, the calendar
                    // selection and the box are both cleared.
                    MaskTextBox.Text = SelectValue;
                    Value = MaskTextBox.Text;
                }
                if (string.IsNullOrEmpty(Value))
                {
                    if (_calendar != null) _calendar.SelectedDate = null;
                    if (MaskTextBox != null) MaskTextBox.Text = "";
                    return;
                }

                // 값을 가저와서 문자열 검사후 String To DateTime Convert..
                selectedDate = DatePickerBaseModel.ConvertStringToDateTime(Value);

                // The date is both selected and scrolled into view.
                if (_calendar != null)
                {
                    _calendar.SelectedDate = selectedDate;
                    _calendar.DisplayDate = selectedDate;
                }

                if (MaskTextBox != null)
                {
                    // The box is rewritten in DisplayFormat through the "V" format.
                    MaskTextBox.MaskValue = this.ConvertDateToString(selectedDate, "V");
                }
            }
            catch (Exception)
            {
                // If conversion fails, the box is emptied and the calendar keeps its previous
                // state, since the calendar is only set after a successful conversion.
                if (MaskTextBox != null)
                {
                    MaskTextBox.Text = "";
                }
            }
        }

        /// <summary>
        /// Copies SelectFromToDate into both calendars and both masks. It does nothing until the
        /// calendars and text boxes all exist, and Popup_Initialized runs it at that point.
        /// </summary>
        public void InitDate()
        {
            try
            {
                if (CalenderFrom != null && CalenderTo != null && txtStartDate != null && txtEndDate != null)
                {
                    string[] day = SelectFromToDate.Split(';');

                    if (day.Length > 1)
                    {

                        // The separators '-', '/' and '.' are removed, so a value in display or
                        // summary form is reduced to digits before DatePickerBaseModel converts
                        // it.
                        string fromDay = day[0].Replace("-", "").Replace("/", "").Replace(".", "");

                        if (string.IsNullOrEmpty(fromDay))
                        {
                            CalenderFrom.SelectedDate = null;
                            txtStartDate.MaskValue = "";
                        }
                        else
                        {
                            var sDate = DatePickerBaseModel.ConvertStringToDateTime(fromDay);
                            CalenderFrom.SelectedDate = sDate;

                            if (!string.IsNullOrEmpty(fromDay)) txtStartDate.MaskValue = sDate.ToString(DisplayFormat);
                            else txtStartDate.MaskValue = "";
                        }

                        string toDay = day[1].Replace("-", "").Replace("/", "").Replace(".", "");

                        if (string.IsNullOrEmpty(toDay))
                        {
                            CalenderTo.SelectedDate = null;
                            txtEndDate.MaskValue = "";
                        }
                        else
                        {
                            var eDate = DatePickerBaseModel.ConvertStringToDateTime(toDay);
                            CalenderTo.SelectedDate = eDate;

                            if (!string.IsNullOrEmpty(toDay)) txtEndDate.MaskValue = eDate.ToString(DisplayFormat);
                            else txtEndDate.MaskValue = "";
                        }
                    }
                    else
                    {
                        // With fewer than two parts both sides are cleared. A lone value without
                        // ';' is dropped here, whereas SetInitDate keeps it as the start date.
                        CalenderFrom.SelectedDate = null;
                        txtStartDate.MaskValue = "";
                        CalenderTo.SelectedDate = null;
                        txtEndDate.MaskValue = "";
                    }
                }
            }
            catch (Exception)
            {
                // If conversion fails, only the masks are cleared; a calendar that was already set
                // keeps its selection.
                if (txtStartDate != null && txtEndDate != null)
                {
                    txtStartDate.MaskValue = "";
                    txtEndDate.MaskValue = "";
                }
            }
        }

        /// <summary>
        /// Returns the stored range exactly as it was last written by SetInitDate or a commit path.
        /// </summary>
        public string getValues()
        {
            return SelectFromToDate;
        }
        #endregion

        #region Button Click 이벤트 핸들러
        /// <summary>
        /// Closes the dropdown without changing any dates.
        /// </summary>
        private void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            BIDataPicker.IsDropDownOpen = false;
            LanguageManager.SetLanguage(OptionSetting.LanguageCode);
        }

        /// <summary>
        /// Commits the range chosen in the calendars. The dates are written to the text boxes in
        /// DisplayFormat, the dropdown is closed, and when a callback is attached the stored range
        /// is rebuilt in ValueFormat and passed to it.
        /// </summary>
        private void btnOk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // In YM mode the month shown on each calendar is taken as its selection.
                if (this.DateType == enumMode.YM)
                {
                    CalenderFrom.SelectedDate = CalenderFrom.DisplayDate;
                    CalenderTo.SelectedDate = CalenderTo.DisplayDate;
                }

                string dateValue = this.ConvertDateToString(CalenderFrom, "V");

                txtStartDate.MaskValue = dateValue;

                dateValue = this.ConvertDateToString(CalenderTo, "V");

                txtEndDate.MaskValue = dateValue;

                BIDataPicker.IsDropDownOpen = false;
               
                // Without a callback, SelectFromToDate keeps its old value even though the text
                // boxes now show the new dates.
                if (this.evtDataPickerSelect != null)
                {
                    SelectFromToDate = this.ConvertDateToString(CalenderFrom, "D") + ";" + this.ConvertDateToString(CalenderTo, "D");
                    this.evtDataPickerSelect(SelectFromToDate);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.DebugException, ex.ToString());
            }

            // The language is applied again whether or not the commit threw.
            LanguageManager.SetLanguage(OptionSetting.LanguageCode);


        }

        #endregion

        /// <summary>
        /// A click on the border opens or closes the dropdown.
        /// </summary>
        private void Border_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            BIDataPicker.IsDropDownOpen = !BIDataPicker.IsDropDownOpen;
        }

        /// <summary>
        /// Enter commits the typed start date through the same path as a value change.
        /// </summary>
        private void txtStartDate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                
                SetStartInputDate();               
            }
        }

        private void txtEndDate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {                
                SetEndInputDate();
            }
        }

        /// <summary>
        /// Focus loss commits the start date, and any exception is only logged.
        /// </summary>
        private void txtStartDate_LostFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            try
            {
                SetStartInputDate();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.DebugException, ex.ToString());
            }
        }

        private void txtEndDate_LostFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            try
            {
                SetEndInputDate();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.DebugException, ex.ToString());
            }
        }

        private void txtEndDate_OnValueChanged(object sender, EventArgs e)
        {
            SetEndInputDate();
        }
        
        private void txtStartDate_OnValueChanged(object sender, EventArgs e)
        {
            SetStartInputDate();
        }

        #region 사용자 입력시 선택값 셋팅..
        /// <summary>
        /// Validates the typed end date and stores it in the end half of the range while keeping
        /// the start half. Invalid input goes to the catch block, which drops the end half.
        /// </summary>
        private void SetEndInputDate()
        {
            if (txtEndDate == null) return;

            string tDate = txtEndDate.Text;
            var sFormat = DisplayFormat;
            CultureInfo provider = CultureInfo.InvariantCulture;// 숫자를 변환할때 사용하는 Provider..

            try
            {
                // The text must match DisplayFormat exactly; a mask that still holds '_' fails
                // here and is handled as invalid.
                DateTime eDate = DateTime.ParseExact(tDate, sFormat, provider);

                // The date is rejected if it lies outside the end calendar's displayable range or
                // before the selected start. Comparisons with a null bound or a null start are
                // false, so those cases do not reject it. The throw routes rejection through the
                // same clearing branch as a parse failure.
                if (CalenderTo.DisplayDateStart > eDate || CalenderTo.DisplayDateEnd < eDate || CalenderFrom.SelectedDate > eDate)
                    throw new ArgumentException("", "");

                CalenderTo.SelectedDate = eDate;

                if (evtDataPickerSelect != null)
                {
                    if (SelectFromToDate == null) SelectFromToDate = string.Empty;

                    string sD = string.Empty;
                    sD = eDate.ToString(ValueFormat);

                    // The start half is kept: a stored "A;B" with new end C becomes "A;C", and an
                    // empty stored value (one part after Split) becomes ";C".
                    if (SelectFromToDate.Split(';').Length == 1)
                    {
                        SelectFromToDate = ";" + sD;
                        this.evtDataPickerSelect(";" + sD);
                    }
                    else if (SelectFromToDate.Split(';').Length == 2)
                    {
                        if (SelectFromToDate.Split(';')[0] == "")
                        {
                            SelectFromToDate = ";" + sD;
                            this.evtDataPickerSelect(";" + sD);
                        }
                        else
                        {
                            SelectFromToDate = SelectFromToDate.Split(';')[0] + ";" + sD;
                            this.evtDataPickerSelect(SelectFromToDate.Split(';')[0] + ";" + sD);
                        }
                    }
                    else {
                        SelectFromToDate = sD + ";";
                        this.evtDataPickerSelect(sD + ";");
                    }
                }
            }
            catch (Exception)
            {
                // The end half is dropped: "A;B" becomes "A;" and ";B" becomes "". The box and the
                // calendar are only cleared while a callback is attached.
                if (evtDataPickerSelect != null)
                {

                    if (SelectFromToDate.Split(';').Length == 1)
                    {
                        SelectFromToDate = "";
                        this.evtDataPickerSelect("");

                    }
                    else if (SelectFromToDate.Split(';').Length == 2)
                    {
                        if (SelectFromToDate.Split(';')[0] == "")
                        {
                            SelectFromToDate = "";
                            this.evtDataPickerSelect("");
                        }
                        else
                        {
                            SelectFromToDate = SelectFromToDate.Split(';')[0] + ";";
                            this.evtDataPickerSelect(SelectFromToDate.Split(';')[0] + ";");
                        }
                    }
                    else
                    {
                        SelectFromToDate = "";
                        this.evtDataPickerSelect("");
                    }


                    if (txtEndDate != null) txtEndDate.MaskValue = "";
                    CalenderTo.SelectedDate = null;
                }
            }
        }

        /// <summary>
        /// Validates the typed start date and stores it in the start half of the range while
        /// keeping the end half. Invalid input goes to the catch block, which drops the start half.
        /// </summary>
        private void SetStartInputDate()
        {
            if (txtStartDate == null) return;

            string fDate = txtStartDate.Text;
            var sFormat = DisplayFormat;
            CultureInfo provider = CultureInfo.InvariantCulture;// 숫자를 변환할때 사용하는 Provider..

            try
            {
                DateTime sDate = DateTime.ParseExact(fDate, sFormat, provider);

                // The date is only checked against the start calendar's displayable range, not
                // against the end date.
                if (CalenderFrom.DisplayDateStart > sDate || CalenderFrom.DisplayDateEnd < sDate)
                    throw new ArgumentException("", "");

                if (evtDataPickerSelect != null)
                {
                    if (SelectFromToDate == null) SelectFromToDate = string.Empty;

                    string sD = string.Empty;
                    sD = sDate.ToString(ValueFormat);

                    // The end half is kept: a stored "A;B" with new start C becomes "C;B", and an
                    // empty stored value becomes "C;".
                    if (SelectFromToDate.Split(';').Length == 1)
                    {
                        SelectFromToDate = sD + ";";
                        this.evtDataPickerSelect(sD + ";");
                    }
                    else if (SelectFromToDate.Split(';').Length == 2)
                    {
                        if (SelectFromToDate.Split(';')[1] == "")
                        {
                            SelectFromToDate = sD + ";";
                            this.evtDataPickerSelect(sD + ";");
                        }
                        else
                        {
                            SelectFromToDate = sD + ";" + SelectFromToDate.Split(';')[1];
                            this.evtDataPickerSelect(sD + ";" + SelectFromToDate.Split(';')[1]);
                        }
                    }
                    else
                    {
                        SelectFromToDate = sD + ";";
                        this.evtDataPickerSelect(sD + ";");
                    }

                    // The start calendar's selection is only updated inside the callback branch.
                    CalenderFrom.SelectedDate = sDate;
                }
            }
            catch (Exception)
            {
                // The start half is dropped: "A;B" becomes ";B" and "A;" becomes "".
                if (evtDataPickerSelect != null)
                {

                    if (SelectFromToDate.Split(';').Length == 1)
                    {
                        SelectFromToDate = "";
                        this.evtDataPickerSelect("");
                    }
                    else if (SelectFromToDate.Split(';').Length == 2)
                    {
                        if (SelectFromToDate.Split(';')[1] == "")
                        {
                            SelectFromToDate = "";
                            this.evtDataPickerSelect("");
                        }
                        else
                        {
                            SelectFromToDate = ";" + SelectFromToDate.Split(';')[1];
                            this.evtDataPickerSelect(";" + SelectFromToDate.Split(';')[1]);
                        }
                    }
                    else
                    {
                        SelectFromToDate = "";
                        this.evtDataPickerSelect("");
                    }

                    if (txtStartDate != null) txtStartDate.MaskValue = "";
                    CalenderFrom.SelectedDate = null;
                }
            }
        }
        #endregion

        #region Date의 Demin, Max를 세팅하는함수..

        /// <summary>
        /// Sets the earliest date both calendars can show. It does nothing before the calendars
        /// exist or without a start text box.
        /// </summary>
        public void SetMindate(string mindate)
        {
            try
            {

                if (CalenderFrom != null && CalenderTo != null)
                {
                    if (txtStartDate == null) return;


                    if (!string.IsNullOrEmpty(mindate))
                    {

                        // Separators are removed as in InitDate before conversion.
                        string tDate = mindate.Replace("-", "").Replace("/", "").Replace(".", "");

                        DateTime eDate = DatePickerBaseModel.ConvertStringToDateTime(tDate);

                        CalenderFrom.DisplayDateStart = eDate;
                        CalenderTo.DisplayDateStart = eDate;
                    }
                    else
                    {
                        // An empty value removes the lower limit by going back to
                        // DateTime.MinValue.
                        CalenderFrom.DisplayDateStart = DateTime.MinValue;
                        CalenderTo.DisplayDateStart = DateTime.MinValue;
                    }
                }

            }
            catch
            {
                // A value that fails to convert also removes the lower limit.
                CalenderFrom.DisplayDateStart = DateTime.MinValue;
                CalenderTo.DisplayDateStart = DateTime.MinValue;
            }
        }

        /// <summary>
        /// Sets the latest date both calendars can show. It does nothing before the calendars exist
        /// or without an end text box.
        /// </summary>
        public void SetMaxdate(string maxdate)
        {
            try
            {

                if (CalenderFrom != null && CalenderTo != null)
                {
                    if (txtEndDate == null) return;


                    if (!string.IsNullOrEmpty(maxdate))
                    {
                        string tDate = maxdate.Replace("-", "").Replace("/", "").Replace(".", "");

                        DateTime eDate = DatePickerBaseModel.ConvertStringToDateTime(tDate);

                        // A converted DateTime.MinValue is taken to mean no upper limit.
                        if (eDate == DateTime.MinValue)
                        {
                            eDate = DateTime.MaxValue;

                            CalenderFrom.DisplayDateEnd = eDate;
                            CalenderTo.DisplayDateEnd = eDate;
                        }
                        else
                        {
                            // Selections later than the limit are pulled back to it before the
                            // limit is applied. A null selection compares as false and is left
                            // alone.
                            if (CalenderFrom.SelectedDate > eDate) CalenderFrom.SelectedDate = eDate;
                            if (CalenderTo.SelectedDate > eDate) CalenderTo.SelectedDate = eDate;

                            CalenderFrom.DisplayDateEnd = eDate;
                            CalenderTo.DisplayDateEnd = eDate;
                        }
                    }
                    else
                    {
                        // An empty value removes the upper limit; a value that fails to convert
                        // does the same in the catch block.
                        CalenderFrom.DisplayDateEnd = DateTime.MaxValue;
                        CalenderTo.DisplayDateEnd = DateTime.MaxValue;
                    }
                }
            }
            catch
            {
                CalenderFrom.DisplayDateEnd = DateTime.MaxValue;
                CalenderTo.DisplayDateEnd = DateTime.MaxValue;
            }
        }

        #endregion

        #region 폰트스타일 설정
        public bool UnderLine { get; set; }
        public bool StrikeLine { get; set; }

        /// <summary>
        /// Copies the font settings of a style to both text boxes. A null style changes nothing.
        /// </summary>
        public void setFontStyle(FontStyleEx style)
        {
            if (style != null)
            {
                this.txtStartDate.FontWeight = style.FontWeight;
                this.txtStartDate.FontFamily = style.FontFamily;
                this.txtStartDate.FontSize = style.FontSize;
                this.txtStartDate.FontStyle = style.FontStyle;
            }

            if (style != null)
            {
                this.txtEndDate.FontWeight = style.FontWeight;
                this.txtEndDate.FontFamily = style.FontFamily;
                this.txtEndDate.FontSize = style.FontSize;
                this.txtEndDate.FontStyle = style.FontStyle;

                var textForm = new TextDecorationCollection();

                if (style.StrikeLine) textForm.Add(TextDecorations.Strikethrough);
                if (style.UnderLine) textForm.Add(TextDecorations.Underline);

                this.UnderLine = style.UnderLine;
                this.StrikeLine = style.StrikeLine;

                // Each box gets its own new brush made from the style's color.
                this.txtStartDate.Foreground = new SolidColorBrush(style.Color.Color);
                this.txtEndDate.Foreground = new SolidColorBrush(style.Color.Color);
            }
        }
        #endregion

        #region 보더스타일

        /// <summary>
        /// The outer border belongs to the ToggleButton template part. If that part is not found,
        /// nothing changes, including the text boxes.
        /// </summary>
        public void setBorderStyle(Brush color, Thickness thickness)
        {
            var toggle = (ToggleButton)this.GetControl("ToggleButton");

            if (toggle != null)
            {
                var border = (Border)toggle.Template.FindName("Border", toggle);

                if (border != null)
                {
                    border.BorderBrush = color;
                    border.BorderThickness = thickness;
                }

                if (this.txtStartDate != null && this.txtEndDate != null)
                {
                    this.txtStartDate.BorderThickness = thickness;
                    this.txtStartDate.BorderBrush = color;

                    this.txtEndDate.BorderThickness = thickness;
                    this.txtEndDate.BorderBrush = color;
                }
            }
        }

        #endregion

        #region

        /// <summary>
        /// Uses the same lookup as setBorderStyle, so the background only changes when the
        /// ToggleButton part is found.
        /// </summary>
        public void setBackGround(Brush color)
        {
            var toggle = (ToggleButton)this.GetControl("ToggleButton");

            if (toggle != null)
            {
                var border = (Border)toggle.Template.FindName("Border", toggle);

                if (border != null)
                {
                    border.Background = color;
                }

                if (this.txtStartDate != null && this.txtEndDate != null)
                {
                    this.txtStartDate.Background = color;
                    this.txtEndDate.Background = color;
                }
            }
        }

        #endregion

        #region 인풋타입창도 동일하게 정렬 시키고 업데이트 시키자 - 2015/11/19

        /// <summary>
        /// Gives both text boxes the same horizontal and vertical content alignment.
        /// </summary>
        public void setAlignmentUpdated(HorizontalAlignment horizon, VerticalAlignment vertical)
        {        

            if (this.txtStartDate != null && this.txtEndDate != null)
            {
                this.txtStartDate.HorizontalContentAlignment = horizon;
                this.txtEndDate.VerticalContentAlignment = vertical;

                this.txtStartDate.VerticalContentAlignment = vertical;
                this.txtEndDate.HorizontalContentAlignment = horizon;
            }
        }

        #endregion

        /// <summary>
        /// Looks up a named element in BIDataPicker's template and returns null when no element has
        /// that name.
        /// </summary>
        public object GetControl(string strName)
        {
            var obj = BIDataPicker.Template.FindName(strName, BIDataPicker);

            return obj;
        }

        #region 캘린더 닫기 안되는 이슈 -

        /// <summary>
        /// Handles calendar clicks that should finish the picking.
        /// </summary>
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseUp(e);

            // If a CalendarItem still holds mouse capture when the button is released, the capture
            // is released here so later clicks go to their own targets.
            if (Mouse.Captured is CalendarItem)
            {
                Mouse.Capture(null);
                // A release over the end calendar in its picking view (Month for YMD, Year for YM,
                // which ChangeDisplayMode_To restores) commits at once, as the OK button does.
                if (CalenderTo.IsMouseOver)
                {
                    if (this.DateType == enumMode.YMD && CalenderTo.DisplayMode == CalendarMode.Month)
                        btnOk_MouseLeftButtonDown(null, null);
                    if (this.DateType == enumMode.YM && CalenderTo.DisplayMode == CalendarMode.Year)
                        btnOk_MouseLeftButtonDown(null, null);
                }
            }
        }

        #endregion

    }
}
