/*
 * Shows a single-year picker: a masked text box for typing a year, plus a drop-down calendar
 * locked to decade view for choosing one, kept in step with a YearDatePickerModel. Typed text is
 * committed through SetDate on Enter or lost focus, and a calendar choice goes through
 * Calendar1_SelectedDatesChanged. Both paths update SelectedYear and the text box and report the
 * year to the model's SelectionChanged. The calendar lives in the drop-down template, so it is
 * only found when the popup initializes, and anything set earlier is replayed then. Style setters
 * reach into nested templates for the toggle button's border, and the thread culture follows the
 * configured language while the drop-down is open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Common;
using MCV.Model;
using ComboBox = System.Windows.Controls.ComboBox;
using UserControl = System.Windows.Controls.UserControl;
using TextBox = System.Windows.Controls.TextBox;
using System.Windows.Media;
using System.Threading;
using System.Globalization;
using System.Windows.Controls;

namespace MCV.Controls
{
    public partial class YearDatePickerBox : UserControl, IBaseControl
    {
        /// <summary>
        /// Found in the drop-down template only when the popup initializes; until then it is null,
        /// and SetMinMaxDate does nothing.
        /// </summary>
        private System.Windows.Controls.Calendar YearCalendar;
        /// <summary>
        /// Null when the control was built without a YearDatePickerModel or after Release; most
        /// model calls check for this.
        /// </summary>
        YearDatePickerModel mModel;

        public BaseControlModel Model
        {
            get { return mModel; }
        }

        /// <summary>
        /// Last accepted year as text, or empty; Popup_Initialized replays it onto the calendar
        /// once that exists.
        /// </summary>
        public String SelectedYear = String.Empty;

        public YearDatePickerBox()
        {
            try
            {
                InitializeComponent();
                this.Loaded += YearDatePickerBox_Loaded;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public YearDatePickerBox(BaseControlModel model)
            : this()
        {
            try
            {
                // Any other model type leaves mModel null, and the view then works without
                // reporting selections.
                if (model != null && model is YearDatePickerModel)
                {
                    mModel = model as YearDatePickerModel;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void YearDatePickerBox_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Styling waits for Loaded because setBorderStyle and setBackGround look up parts
                // of templates that are not applied before then.
                setBorderStyle(new System.Windows.Media.SolidColorBrush(mModel.BorderStyle.Color.Color), mModel.BorderStyle.Border);
                setFontStyle(mModel.FontStyle);
                setBackGround(new System.Windows.Media.SolidColorBrush(mModel.BackColor.Color));
                setAlignmentUpdated(mModel.HorizontalAlignment, mModel.VerticalAlignment);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void Popup_Initialized(object sender, EventArgs e)
        {
            try
            {
                // The popup's language follows the configured language code, so month and day text
                // appears in that language.
                Language = XmlLanguage.GetLanguage(OptionSetting.LanguageCode);

                YearCalendar = (System.Windows.Controls.Calendar)YearDatePicker.Template.FindName("YearCalendar", YearDatePicker);

                if (YearCalendar != null)
                {
                    YearCalendar.Focusable = false;
                    // The CalendarTextBlockStyle resource is applied to every TextBlock inside the
                    // calendar.
                    YearCalendar.Resources.Add(typeof(TextBlock), FindResource("CalendarTextBlockStyle"));

                    // Decade mode shows years as the selectable units;
                    // Calendar1_DisplayModeChanged keeps it there.
                    YearCalendar.DisplayMode = System.Windows.Controls.CalendarMode.Decade;
                    YearCalendar.DisplayDate = DateTime.Now;

                    if (!String.IsNullOrEmpty(SelectedYear))
                    {
                        SetDate(SelectedYear);
                    }
                    SetMinMaxDate();
                }
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public void SetMinMaxDate()
        {
            if (YearCalendar == null) return;

            // Bounds are January 1 of the model's min and max years, so with MinDate 1900 and
            // MaxDate 2100 the calendar pages from 1900 to 2100.
            YearCalendar.DisplayDateStart = new DateTime(mModel.MinDate, 1, 1);
            YearCalendar.DisplayDateEnd = new DateTime(mModel.MaxDate, 1, 1);
        }

        public void SetDate(string date)
        {
            try
            {
                int selectDate = 1900;
                // Empty input clears the text, the stored year and the calendar selection, and
                // tells the model the value is now "".
                if (MaskTextBox != null && string.IsNullOrEmpty(date))
                {
                    SelectedYear = "";
                    MaskTextBox.MaskValue = "";
                    if (mModel != null)
                        mModel.SelectionChanged("");
                    YearCalendar.SelectedDate = null;
                    return;
                }

                try
                {
                    // Non-numeric text such as "20a1" is cleared the same way as empty input.
                    selectDate = int.Parse(date);
                }
                catch
                {
                    SelectedYear = "";
                    MaskTextBox.MaskValue = "";
                    if (mModel != null)
                        mModel.SelectionChanged("");
                    YearCalendar.SelectedDate = null;
                    
                    return;
                }

                // A parsed year outside MinDate..MaxDate also clears the text and reports "" to
                // the model. For example, 1850 with MinDate 1900 is rejected.
                if (mModel.MinDate > selectDate || mModel.MaxDate < selectDate)
                {
                    SelectedYear = "";
                    MaskTextBox.MaskValue = "";
                    if (mModel != null)
                        mModel.SelectionChanged("");
                    
                    return;
                }
                
                if(YearCalendar != null)
                {
                    // For "2023", the calendar selects and shows January 1, 2023; the handler is
                    // then called directly to update the text, notify the model and close the
                    // drop-down.
                    YearCalendar.SelectedDate = new DateTime(selectDate, 1, 1);
                    YearCalendar.DisplayDate = new DateTime(selectDate, 1, 1);

                    if (YearCalendar.SelectedDate != null && YearCalendar.SelectedDate.Value.Year == selectDate)
                        Calendar1_SelectedDatesChanged(YearCalendar, null);
                }

                // Stores the normalized number, so "0999" typed with a low enough MinDate is kept
                // as "999".
                SelectedYear = selectDate.ToString();
                MaskTextBox.MaskValue = selectDate.ToString();
            }
            catch(Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void txtDate_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    // Enter commits the typed year without leaving the box.
                    SetDate(MaskTextBox.MaskValue);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void txtDate_LostFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            try
            {
                SetDate(MaskTextBox.MaskValue);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void Combo_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                // Closing the drop-down resets the thread culture to en-us.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-us");
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }


        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            try
            {
                // While the drop-down is open, the thread culture and language pack follow the
                // configured language code.
                Thread.CurrentThread.CurrentCulture = LocalizationHelper.GetCultureInfo(OptionSetting.LanguageCode);
                LanguageManager.SetLanguage(OptionSetting.LanguageCode);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The close button shuts the drop-down and applies the configured language to the
                // thread culture and the language pack, as opening does.
                YearDatePicker.IsDropDownOpen = false;
                Thread.CurrentThread.CurrentCulture = LocalizationHelper.GetCultureInfo(OptionSetting.LanguageCode);
                LanguageManager.SetLanguage(OptionSetting.LanguageCode);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void Calendar1_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Button myControl = e.OriginalSource as Button;
                if (myControl == null)
                {

                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        private void Calendar1_DisplayModeChanged(object sender, System.Windows.Controls.CalendarModeChangedEventArgs e)
        {
            try
            {
                // Clicking a year in decade view drills down to year view. Switching straight back
                // and selecting the shown date turns that click into choosing the year.
                if (YearCalendar.DisplayMode == System.Windows.Controls.CalendarMode.Year)
                {
                    YearCalendar.DisplayMode = System.Windows.Controls.CalendarMode.Decade;
                    YearCalendar.SelectedDate = YearCalendar.DisplayDate;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        private void Calendar1_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Only the year of the selected date is kept, so any day in 2023 yields "2023".
                string seleted = YearCalendar.SelectedDate.Value.Year.ToString();

                MaskTextBox.Text = seleted;
                SelectedYear = seleted;
                if (mModel != null)
                    mModel.SelectionChanged(seleted);

                // A year choice closes the drop-down right away.
                YearDatePicker.IsDropDownOpen = false;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseUp(e);
            // If a CalendarItem has captured the mouse, relase the mouse
            if (Mouse.Captured is System.Windows.Controls.Primitives.CalendarItem)
            {
                Mouse.Capture(null);

                // The drop-down closes only when the release happens over the calendar.
                if (YearCalendar.IsMouseOver) YearDatePicker.IsDropDownOpen = false;
            }
        }

        #region IBaseControl 멤버

        public bool UnderLine { get; set; }
        public bool StrikeLine { get; set; }
        public Object ConstantsExcelModule { get; private set; }

        public void setFontStyle(FontStyleEx style)
        {
            try
            {
                if (style != null)
                {
                    if (MaskTextBox == null) return;

                    MaskTextBox.FontWeight = style.FontWeight;
                    MaskTextBox.FontFamily = style.FontFamily;
                    MaskTextBox.FontSize = style.FontSize;
                    MaskTextBox.FontStyle = style.FontStyle;

                    // The underline and strike-through flags are also stored in UnderLine and
                    // StrikeLine.
                    System.Windows.TextDecorationCollection decorations = new System.Windows.TextDecorationCollection();

                    if (style.StrikeLine)
                        decorations.Add(System.Windows.TextDecorations.Strikethrough);

                    if (style.UnderLine)
                        decorations.Add(System.Windows.TextDecorations.Underline);

                    UnderLine = style.UnderLine;
                    StrikeLine = style.StrikeLine;

                    MaskTextBox.Foreground = new SolidColorBrush(style.Color.Color);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public void setBorderStyle(Brush color, Thickness thickness)
        {
            try
            {
                // The border sits two templates deep, on the Border inside the drop-down's
                // ToggleButton template, so it can only be found after the templates are applied.
                System.Windows.Controls.Primitives.ToggleButton button = (System.Windows.Controls.Primitives.ToggleButton)YearDatePicker.Template.FindName("ToggleButton", YearDatePicker);
                if (button != null)
                {
                    Border border = (Border)button.Template.FindName("Border", button);
                    if (border != null)
                    {
                        border.BorderBrush = color;
                        border.BorderThickness = thickness;
                    }

                    // The text box gets the same brush and thickness so the box and the button
                    // look like one frame; it is skipped if the button is not found.
                    if(MaskTextBox != null)
                    {
                        MaskTextBox.BorderThickness = thickness;
                        MaskTextBox.BorderBrush = color;
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        public void setBackGround(Brush color)
        {
            try
            {
                // The background uses the same nested-template lookup as setBorderStyle and is
                // also applied to the text box.
                System.Windows.Controls.Primitives.ToggleButton button = (System.Windows.Controls.Primitives.ToggleButton)YearDatePicker.Template.FindName("ToggleButton", YearDatePicker);
                if (button != null)
                {
                    Border border = (Border)button.Template.FindName("Border", button);
                    if (border != null)
                    {
                        border.Background = color;
                    }

                    if (MaskTextBox != null)
                    {
                        MaskTextBox.Background = color;
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        public void setAlignmentUpdated(System.Windows.HorizontalAlignment horizon, System.Windows.VerticalAlignment vertical)
        {
            try
            {
                if (MaskTextBox == null) return;

                // Alignment applies only to the text box content, not to the drop-down button.
                MaskTextBox.HorizontalContentAlignment = horizon;
                MaskTextBox.VerticalContentAlignment = vertical;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }


        #endregion

        public void Release()
        {
            // Dropping the model reference makes later selection changes skip the model
            // notification behind the null checks.
            mModel = null;
        }
    }
}
