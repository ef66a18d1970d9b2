/*
 * Lets the user pick a whole week on a WPF Calendar and reports it as formatted year-and-week
 * strings. A date click runs WeekCalendar_SelectedDatesChanged. It numbers the week with GetWeek
 * and formats it twice with ToFormatString, using ViewFormat for display and DataFormat for
 * storage. It passes both strings to EventSelectedWeekCalendarValue, snaps the selection to the
 * week's Monday and, after a short timer, highlights the matching label in WeekGrid.
 * SetDate(string, string) runs the other way: it parses a year-week string and selects that week's
 * Monday, which raises the same handler. Numbering depends on the static CalendarWeeklyDefineDay,
 * shared by every instance and by the static helpers that WeekNumber also calls.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using MCV.Controls.UserControls;
using IXRIRIA.ZENRELIO.Core.Util;

namespace MCV.Controls.DatePicker
{
    /// <summary>
    /// ucWeekCalendar.xaml 的互動邏輯
    /// </summary>
    public partial class ucWeekCalendar : UserControl
    {
        /// <summary>
        /// Callback signature: the first string is the week formatted with ViewFormat, the second
        /// the one formatted with DataFormat.
        /// </summary>
        public delegate void SelectedWeekCalendarValue(string viewValue, string Value);

        /// <summary>
        /// Static, so every instance shares it; PART_MonthView_Loaded overwrites it with the month
        /// grid of whichever control loaded last.
        /// </summary>
        public static Grid DayGrid;
        /// <summary>
        /// Grid holding the week labels, captured in WeekGrid_Loaded; SelectedWeek dereferences it,
        /// so it must be loaded before a selection can be highlighted.
        /// </summary>
        private Grid WeekGrid;

        /// <summary>
        /// Patterns read by ToFormatString: runs of y become the year and runs of w the two-digit
        /// week; ViewFormat feeds the displayed string and DataFormat the stored one.
        /// </summary>
        public string ViewFormat { get; set; }
        public string DataFormat { get; set; }

        /// <summary>
        /// Week rule read by checkDefalutDay, GetWeek and the selection handler. With 1, the week
        /// holding 1 January is week 1 when that day falls Sunday to Thursday; with 0, Sunday to
        /// Wednesday. Static, so a change made through one instance changes numbering for all of
        /// them.
        /// </summary>
        public static int CalendarWeeklyDefineDay { get; set; }

        /// <summary>
        /// Invoked through CalendarSeletedChange with the display and data strings; while null,
        /// nothing is sent.
        /// </summary>
        public ucWeekCalendar.SelectedWeekCalendarValue EventSelectedWeekCalendarValue = null;
        public WeekDatePicerBetween.evtDateCheck evtDateCheck = null;

        /// <summary>
        /// Hooks the selection handler after InitializeComponent, then copies the week rule from
        /// the global viewer when one exists; otherwise CalendarWeeklyDefineDay keeps its last
        /// value, 0 by default. Exceptions are logged so the control still constructs.
        /// </summary>
        public ucWeekCalendar()
        {
            try
            {
                InitializeComponent();
                this.WeekCalendar.SelectedDatesChanged += WeekCalendar_SelectedDatesChanged;
                if (Viewer.GlobalMATRIXViewer != null) ucWeekCalendar.CalendarWeeklyDefineDay = Viewer.GlobalMATRIXViewer.GetCalendarWeeklyDefineDay;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Turns any clicked date into a whole-week selection. The week number comes from the
        /// clicked date before any adjustment, and dt keeps that date's year without its time part.
        /// </summary>
        void WeekCalendar_SelectedDatesChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                var calendar = sender as System.Windows.Controls.Calendar;
                // SelectedDate.Value throws when the selection has been cleared; the catch below
                // logs that.
                var currentDate = calendar.SelectedDate.Value;
                DateTime dt = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day);
                int weekOfDate = GetWeek(currentDate);
                // Under rule 1 a Sunday moves back six days to the Monday that opens its week, so
                // the snap below lands on that Monday instead of the following one.
                if (ucWeekCalendar.CalendarWeeklyDefineDay == 1 && currentDate.DayOfWeek == DayOfWeek.Sunday)             //若判斷為歸屬上週，而判斷出當日為0週
                {
                    currentDate = currentDate.AddDays(-6);                                                                  //則起始日為禮拜一
                }
                // When the week's Monday is in December but the week holds a qualifying 1 January,
                // it is week 1 of the next year, so the formatted year is moved forward by one.
                if (this.isFirstYearInWeek(GetSundayOfFirstWeek(currentDate).AddDays(1))) dt = dt.AddYears(1);
                string viewValue = ToFormatString(dt, this.ViewFormat, weekOfDate.ToString());
                string value = ToFormatString(dt, this.DataFormat, weekOfDate.ToString());

                this.CalendarSeletedChange(viewValue, value);
                // Selects the Monday after the Sunday on or before currentDate; when that differs
                // from the clicked date, the handler runs again starting from the Monday.
                this.WeekCalendar.SelectedDate = GetSundayOfFirstWeek(currentDate).AddDays(1);

                //延遲變更SelectWeek避免畫面更新延遲
                System.Timers.Timer nTimer = new System.Timers.Timer(300);
                // System.Timers.Timer fires on a pool thread, so SelectedWeek marshals to the UI
                // dispatcher. Stopping the timer inside its own handler makes it fire once, and an
                // exception in the highlight is caught and ignored.
                nTimer.Elapsed += new System.Timers.ElapsedEventHandler((object s, System.Timers.ElapsedEventArgs e2) =>
                {
                    try
                    {
                        nTimer.Stop();
                        // Labels are matched by text, so this unpadded number must equal the Text
                        // that WeekNumber sets, which also comes from GetWeek without padding.
                        this.SelectedWeek(weekOfDate.ToString());
                    }
                    catch (Exception){ }
                });
                nTimer.Start();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 檢查是否為預設幾天後為此週
        /// </summary>
        private static Boolean checkDefalutDay(DateTime date)
        {
            Boolean checkDefalutDay = false;
            try
            {
                // Decides from a weekday, used with 1 January, whether its week is week 1. Under
                // rule 1, Sunday through Thursday give true; Sunday passes through the second
                // branch. Under rule 0, Sunday through Wednesday give true. Any other rule value
                // leaves only Sunday true.
                if (ucWeekCalendar.CalendarWeeklyDefineDay == 1 && (int)date.DayOfWeek <= (int)DayOfWeek.Thursday && date.DayOfWeek != DayOfWeek.Sunday)
                {
                    checkDefalutDay = true;
                }
                else if ((ucWeekCalendar.CalendarWeeklyDefineDay == 0 && (int)date.DayOfWeek <= (int)DayOfWeek.Wednesday) || date.DayOfWeek == DayOfWeek.Sunday)
                {
                    checkDefalutDay = true;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
            return checkDefalutDay;
        }

        /// <summary>
        /// 檢查是否為跨年月份
        /// </summary>
        private bool isFirstYearInWeek(DateTime date)
        {
            Boolean isFirstYearInWeek = false;
            try
            {
                // Only December dates can belong to the next year's first week; every other month
                // returns false at once.
                if (!(date.Month == 12)) return false;

                DateTime dd = GetSundayOfFirstWeek(date);
                //12月檢查該週是否有跨年，若有跨年為新的一年的第1週
                for (int i = 1; i <= 6; i++)
                {
                    // Examines Monday through Saturday of the date's Sunday-start week for 1
                    // January; the Sunday itself (i = 0) is not tested.
                    if (dd.AddDays(i).Month == 1 && dd.AddDays(i).Day == 1)
                    {
                        if (checkDefalutDay(dd.AddDays(i)))
                        {
                            isFirstYearInWeek = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                isFirstYearInWeek = false;
                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
            return isFirstYearInWeek;
        }

        public static DateTime GetSundayOfFirstWeek(DateTime firstDate)
        {
            DayOfWeek sun = DayOfWeek.Sunday;
            // DayOfWeek runs from Sunday = 0 to Saturday = 6, so a Wednesday adds -3 days and a
            // Sunday adds 0; .Date drops the time. Callers add one day to reach the Monday that
            // opens a display week.
            return firstDate.AddDays(sun - firstDate.DayOfWeek).Date;
        }

        /// <summary>
        /// 依選擇時間計算，若為12-01月則先計算是否為第1週，其餘週則+1
        /// </summary>
        private static Boolean SetFirstWeek(DateTime selectedDate, ref int week)
        {
            Boolean isFirst = false;
            try
            {
                // Like isFirstYearInWeek but also accepts January, so a week starting in late
                // December or early January that holds a qualifying 1 January is forced to week 1.
                // A true return tells GetWeek to skip its increment.
                if (!(selectedDate.Month == 12 || selectedDate.Month == 1)) return false;

                DateTime dd = GetSundayOfFirstWeek(selectedDate);
                //12月/1月檢查該週是否有跨年，若有跨年為新的一年的第1週
                for (int i = 1; i <= 6; i++)
                {
                    if (dd.AddDays(i).Month == 1 && dd.AddDays(i).Day == 1)
                    {
                        if (checkDefalutDay(dd.AddDays(i)))
                        {
                            week = 1;
                            isFirst = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
            return isFirst;
        }

        /// <summary>
        /// 取得該日期為一年中的第幾週
        /// </summary>
        /// <param name="selectedDate">日期</param>
        /// <returns>週</returns>
        public static int GetWeek(DateTime selectedDate)
        {
            Int32 week = 0;

            try
            {
                // Everything is measured from the Monday of the date's Sunday-start week.
                // firstDayOfYear is 1 January of that Monday's year, so a week whose Monday is in
                // December counts against the old year unless SetFirstWeek forces it to 1.
                DateTime firstDayOfMonth = GetSundayOfFirstWeek(selectedDate).AddDays(1);
                DateTime firstDayOfYear = new DateTime(firstDayOfMonth.Year, 1, 1);
                DateTime firstDayOfMonth2 = new DateTime(firstDayOfMonth.Year, firstDayOfMonth.Month, 1);
                DayOfWeek dayNum = firstDayOfYear.DayOfWeek;			 //  得到這天是星期幾
                DateTime sunOfMonth = GetSundayOfFirstWeek(firstDayOfMonth);
                DateTime sunX = GetSundayOfFirstWeek(firstDayOfYear);
                // Counts whole weeks from the Sunday on or before 1 January to the Monday; the gap
                // is always 7k + 1 days. Example with rule 0, 1 January on a Wednesday and the
                // Thursday 15 days later: the Monday is 12 days after 1 January and sunX 3 days
                // before it. That gives 15 / 7 = 2, and since no 1 January falls in that week, the
                // increment makes it 3.
                week = (int)(firstDayOfMonth - sunX).TotalDays / 7;		 //取得週次陣列順位

                // When SetFirstWeek forces 1 the increment is skipped; otherwise the zero-based
                // index becomes a one-based week.
                if (!SetFirstWeek(firstDayOfMonth, ref week)) week++;	 //如果是12月檢查是否為第1次

                //如果選擇歸屬下週，且一月第一天為5,6,0  則陣列順位減一 [第一週直接為1]
                //如果選擇歸屬上週，且一月第一天為4,5,6,0  則陣列順位減一 [第一週直接為1]
                if ((ucWeekCalendar.CalendarWeeklyDefineDay == 1 && (int)firstDayOfYear.DayOfWeek >= (int)DayOfWeek.Friday)
                    || (ucWeekCalendar.CalendarWeeklyDefineDay == 0 && (int)firstDayOfYear.DayOfWeek >= (int)DayOfWeek.Thursday))
                {
                    // A 1 January on these weekdays does not make its week week 1, so every later
                    // week shifts down by one. These ranges never overlap those for which
                    // SetFirstWeek returns true, so a forced 1 is never lowered to 0.
                    week--;		 //	依彈性月+週彈性設定規則修正
                }

                // A Sunday is numbered as the Saturday before it, so Sundays close the preceding
                // week; the value computed above is discarded in that case.
                if (selectedDate.DayOfWeek == DayOfWeek.Sunday)
                {
                    return GetWeek(selectedDate.AddDays(-1));						 //如果是特殊狀況 週日 則需要減1日
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
            // After a logged exception, the value reached so far is returned, or 0 if none was.
            return week;
        }

        /// <summary>
        /// 依年/週設定日曆
        /// </summary>
        private void SetDate(int year, int week)
        {
            try
            {
                // Inverse of GetWeek: starts from the Monday of the Sunday-start week holding 1
                // January and adds week * 7 days, less one week when that first week is already
                // week 1. Example with rule 0 and 1 January on a Wednesday: checkDefalutDay is
                // true, so week 3 gives 21 - 7 = 14 days after that Monday, the Monday of week 3.
                // Exceptions are logged and rethrown.
                DateTime fisrtDayOfMonth = new DateTime(year, 1, 1);
                DateTime sundayOfMonth = GetSundayOfFirstWeek(fisrtDayOfMonth).AddDays(1);
                int day = week * 7;                                                                              //計算目前日期
                if (checkDefalutDay(fisrtDayOfMonth))
                {
                    day -= 7;                                                                                   //如果本週有到7日後 要減一週的時間
                }
                DateTime dateGo = sundayOfMonth.AddDays(day);
                // Setting SelectedDate raises SelectedDatesChanged, which formats the week and
                // notifies listeners; DisplayDate brings that month into view.
                this.WeekCalendar.SelectedDate = dateGo;
                this.WeekCalendar.DisplayDate = dateGo;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
                throw ex;
            }
        }

        /// <summary>
        /// 設定選擇
        /// </summary>
        private void SelectedWeek(string value)
        {
            // Runs on the grid's dispatcher because the timer calls it from another thread. Only
            // labels named txtWeek* whose text equals value turn light blue; every other TextBlock
            // in the grid is cleared to transparent.
            this.WeekGrid.Dispatcher.BeginInvoke(new Action(() =>
            {
                foreach (object obj in this.WeekGrid.Children)                                      //設定背景清除
                {
                    TextBlock textBlock = obj as TextBlock;
                    if (textBlock != null)
                    {
                        if (textBlock.Name.StartsWith("txtWeek") && textBlock.Text == value)        //選擇週別反白顯示
                        {
                            textBlock.Background = Brushes.LightBlue;
                        }
                        else
                            textBlock.Background = Brushes.Transparent;
                    }
                }
            }));
        }

        /// <summary>
        /// 週歷改變事件
        /// </summary>
        /// <param name="viewValue">顯示值</param>
        /// <param name="value">實際值</param>
        private void CalendarSeletedChange(string viewValue, string value)
        {
            if (this.EventSelectedWeekCalendarValue != null) EventSelectedWeekCalendarValue(viewValue, value);
        }

        private void WeekNumber_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TextBlock text = sender as TextBlock;

                //取得要改變的年與週數
                int year = this.WeekCalendar.DisplayDate.Year;
                // Tag holds the plain week number set by WeekNumber, and a missing Tag throws and
                // is logged. The year is taken from the displayed month, moved to the adjacent year
                // for a row that spans the turn of the year.
                int week = int.Parse(text.Tag.ToString());
                // Example: with December displayed, a row labelled 1 belongs to the next year;
                // with January displayed, a row labelled above 6, such as 52, belongs to the
                // previous one.
                if (this.WeekCalendar.DisplayDate.Month == 12 && week == 1) year++;
                else if (this.WeekCalendar.DisplayDate.Month == 1 && week > 6) year--;
                this.SetDate(year, week);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void WeekGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Keeps the week-label grid from its Loaded event for SelectedWeek.
            this.WeekGrid = sender as Grid;
        }

        /// <summary>
        /// 計算日期是當年第幾週
        /// </summary>
        public int GetWeekOfYear(DateTime sourceDate, System.Globalization.CultureInfo cultureInfo)
        {
            // Uses the culture's own week rule and first weekday instead of
            // CalendarWeeklyDefineDay, so its result can differ from GetWeek; a null culture falls
            // back to the current culture.
            if (cultureInfo == null)
            {
                cultureInfo = System.Globalization.CultureInfo.CurrentCulture;
            }
            System.Globalization.CalendarWeekRule cwr = cultureInfo.DateTimeFormat.CalendarWeekRule;
            DayOfWeek firstDayOfWeek = cultureInfo.DateTimeFormat.FirstDayOfWeek;
            return cultureInfo.Calendar.GetWeekOfYear(sourceDate, cwr, firstDayOfWeek);
        }

        private void PART_MonthView_Loaded(object sender, RoutedEventArgs e)
        {
            ucWeekCalendar.DayGrid = sender as Grid;
        }

        #region ToDateString

        /// <summary>
        /// 轉成DateString
        /// </summary>
        public static string ToFormatString(DateTime date, string fmt, string weekNumber)
        {
            try
            {
                // The counts only decide which substitutions run: the year is filled when any y or
                // Y appears, the week when any lowercase w appears. Month and day letters are
                // counted and turned into B and C, but no value is put in their place.
                int yearCount = 0;
                int monthCount = 0;
                int dayCount = 0;
                int weekCount = 0;

                char[] chars = fmt.ToCharArray();
                //計算yyyy-mm-dd各自有幾個
                foreach (char ch in chars)
                {
                    switch (ch.ToString())
                    {
                        case "y":
                        case "Y":
                            yearCount++;
                            break;
                        case "m":
                        case "M":
                            monthCount++;
                            break;
                        case "d":
                        case "D":
                            dayCount++;
                            break;
                        case "w":
                            weekCount++;
                            break;
                    }
                }

                //避免因為數字相同造成問題,重新設定格式里的數值
                fmt = fmt.Replace("yyyy", "A");
                fmt = fmt.Replace("yyy", "A");
                fmt = fmt.Replace("yy", "A");
                fmt = fmt.Replace("y", "A");
                fmt = fmt.Replace("mm", "B");
                fmt = fmt.Replace("m", "B");
                fmt = fmt.Replace("dd", "C");
                fmt = fmt.Replace("d", "C");
                fmt = fmt.Replace("ww", "D");
                fmt = fmt.Replace("w", "D");

                if (yearCount > 0)
                {
                    string strYear = date.Year.ToString();
                    fmt = fmt.Replace("A", strYear);
                }

                if (weekCount > 0)
                {
                    // The week is padded to two digits; a non-numeric weekNumber or a null fmt
                    // lands in the catch, which returns an empty string.
                    fmt = fmt.Replace("D", String.Format("{0:00}", int.Parse(weekNumber)));
                }

                return fmt;
            }
            catch
            {
                return "";
            }
        }

        #endregion

        #region SetDate

        /// <summary>
        /// 依輸入值(yyyy-ww)來設定日歷
        /// </summary>
        public void SetDate(string value, string fmt)
        {
            try
            {
                // Pairs format letters with value characters after '-', '/' and '.' are removed.
                // Each y or Y moves the next character into the year and each w into the week;
                // other format characters consume nothing. Example: '2031-07' with 'yyyy-ww'
                // becomes '203107', giving year 2031 and week 7.
                char[] fmts = fmt.ToCharArray();
                char[] values = value.Replace("-", "").Replace("/", "").Replace(".", "").ToCharArray();
                StringBuilder yearBuf = new StringBuilder();
                StringBuilder weekBuf = new StringBuilder();
                int i = 0;

                //依格式取得為年週的值
                for (int j = 0; j < fmts.Length; j++)
                {
                    string f = fmts[j].ToString();
                    string v = string.Empty;
                    if (values.Length > i) v = values[i].ToString();

                    switch (f)
                    {
                        case "y":
                        case "Y":
                            yearBuf.Append(v);
                            i++;
                            break;
                        case "w":
                            weekBuf.Append(v);
                            i++;
                            break;
                    }
                }
                // An empty value skips the date change and sends empty strings to listeners; a
                // null value has already failed at Replace. Parse failures are logged and rethrown
                // to the caller.
                if (string.IsNullOrEmpty(value)) this.CalendarSeletedChange(value, value);
                else this.SetDate(int.Parse(yearBuf.ToString()), int.Parse(weekBuf.ToString()));
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
                throw ex;
            }
        }

        #endregion

        #region ConvertWeekString

        /// <summary>
        /// 效驗參考來源格式是否與來源住符是否相符
        /// </summary>
        public static string ConvertWeekString(string value, string fmt)
        {
            try
            {
                // Rebuilds value in the layout of fmt: each y, Y or w slot takes the next stripped
                // value character and any other format character is copied as is. An empty value
                // yields a mask, so 'yyyy-ww' gives '____-__'; a value shorter than the slots
                // leaves the rest empty. Failures return an empty string.
                char[] fmts = fmt.ToCharArray();
                char[] values = value.Replace("-", "").Replace("/", "").Replace(".", "").ToCharArray();
                StringBuilder reVal = new StringBuilder();
                int i = 0;

                //依格式取得為年週的值
                for (int j = 0; j < fmts.Length; j++)
                {
                    string f = fmts[j].ToString();
                    string v = string.Empty;
                    if (values.Length == 0) v = "_";
                    else if (values.Length > i) v = values[i].ToString();

                    switch (f)
                    {
                        case "y":
                        case "Y":
                            reVal.Append(v);
                            i++;
                            break;
                        case "w":
                            reVal.Append(v);
                            i++;
                            break;
                        default:
                            reVal.Append(f);
                            break;
                    }
                }

                return reVal.ToString();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
                return "";
            }
        }

        #endregion
    }
}
