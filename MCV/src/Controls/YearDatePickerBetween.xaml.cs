/*
 * A WPF control for picking a range of years, with two masked text boxes for the start and end
 * year and a drop-down that holds "CalendarFrom" and "CalendarTo" calendars in its template. Typed
 * years and calendar picks both end up in StartYear and EndYear, which are joined into
 * SelectedYearValue as "start;end" and passed to the model through SelectionChanged. Styling from
 * the model is applied on Loaded, but the calendars and summary text block are only found when the
 * popup initializes, so calendar syncing does nothing before that. The model must be supplied
 * through the constructor, since nearly every handler reads mModel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Globalization;
using System.Windows.Media.Effects;
using System.Threading;

using System.Windows.Controls;
using MCV.Model;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Common;
using IXRIRIA.MATRIX.MultiLanguagePack;

namespace MCV.Controls
{
	public partial class YearDatePickerBetween : UserControl, IBaseControl
	{
		/// <summary>
		/// Supplies the allowed MinDate/MaxDate years and the styling, and receives every selection
		/// change; Release sets it to null.
		/// </summary>
		YearDatePickerBetweenModel		mModel;

		/// <summary>
		/// Template text block that shows "start ~ end" while the popup calendars change; it stays
		/// null until the popup initializes.
		/// </summary>
		TextBlock						_tbDate;
		/// <summary>
		/// Both calendars come from the drop-down template in Popup_Initialized and stay null until
		/// then, which is why the year setters check them before use.
		/// </summary>
		System.Windows.Controls.Calendar	CalenderFrom;
		System.Windows.Controls.Calendar	CalenderTo;

		#region Properties
		#endregion

		public MCV.Model.BaseControlModel Model { get { return mModel; } }
		/// <summary>
		/// An empty string means the year is unset; the setters below store years as plain integer
		/// strings.
		/// </summary>
		public string StartYear { get; set; }
		public string EndYear { get; set; }
		/// <summary>
		/// Holds "start;end", for example "2001;2005". It is ";2005" or "2001;" when only one side
		/// is set, and "" when neither is.
		/// </summary>
		public string SelectedYearValue { get; set; }

		public YearDatePickerBetween() 
		{
			try
			{
				InitializeComponent(); 
				this.Loaded		+= YearDatePickerBetween_Loaded;
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
			}
		}

		/// <summary>
		/// A model of any other type is ignored, which leaves mModel null and makes the Loaded
		/// styling throw and only log.
		/// </summary>
		public YearDatePickerBetween(MCV.Model.BaseControlModel model)
			: this()
		{
			try {
				if (model != null && model is YearDatePickerBetweenModel)
				{
					mModel = model as YearDatePickerBetweenModel;
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
			}
		}

		/// <summary>
		/// Runs once the template is applied, so the ToggleButton and its Border can be found by
		/// name in the style setters.
		/// </summary>
		void YearDatePickerBetween_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				setBorderStyle(new SolidColorBrush(mModel.BorderStyle.Color.Color), mModel.BorderStyle.Border);
				setFontStyle(mModel.FontStyle);
				setBackGround(new SolidColorBrush(mModel.BackColor.Color));
				setAlignmentUpdated(mModel.HorizontalAlignment, mModel.VerticalAlignment);
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
			}
		}



		/// <summary>
		/// Applies the configured language to the control, finds the template parts, and gives both
		/// calendars the shared TextBlock style. It then bounds them to the model's years and, if a
		/// range was already chosen, pushes StartYear and EndYear back into the boxes and
		/// calendars.
		/// </summary>
		private void Popup_Initialized(object sender, EventArgs e)
		{

			try
			{
				this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(OptionSetting.LanguageCode);

				CalenderFrom				= (System.Windows.Controls.Calendar)YearBetWeenDatePicker.Template.FindName("CalendarFrom", YearBetWeenDatePicker);
				CalenderTo					= (System.Windows.Controls.Calendar)YearBetWeenDatePicker.Template.FindName("CalendarTo", YearBetWeenDatePicker);

				_tbDate						= (TextBlock)YearBetWeenDatePicker.Template.FindName("tbDate", YearBetWeenDatePicker);

				if (CalenderFrom != null)
				{
					CalenderFrom.Focusable = false;
					CalenderFrom.Resources.Add(typeof(TextBlock), this.FindResource("CalendarTextBlockStyle"));
				}

				if (CalenderTo != null)
				{
					CalenderTo.Focusable = false;
					CalenderTo.Resources.Add(typeof(TextBlock), this.FindResource("CalendarTextBlockStyle"));
				}

				// MinDate and MaxDate are year numbers, so the bounds become January 1 of each
				// year.
				SetMinMaxDate();

				// SetDate re-validates and re-clamps both stored years and notifies the model
				// again.
				if (!string.IsNullOrEmpty(SelectedYearValue))
				{
					SetDate(this.StartYear,this.EndYear);
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
			}
		}
		/// <summary>
		/// With MinDate 1990 and MaxDate 2030, both calendars span 1990-01-01 to 2030-01-01; in
		/// decade view every year from 1990 through 2030 stays pickable.
		/// </summary>
		public void SetMinMaxDate()
		{
			if (CalenderFrom != null)
			{
				CalenderFrom.DisplayDateStart = new DateTime(this.mModel.MinDate, 1, 1);
				CalenderFrom.DisplayDateEnd = new DateTime(this.mModel.MaxDate, 1, 1);
			}

			if (CalenderTo != null)
			{
				CalenderTo.DisplayDateStart = new DateTime(this.mModel.MinDate, 1, 1);
				CalenderTo.DisplayDateEnd = new DateTime(this.mModel.MaxDate, 1, 1);
			}
		}

		void Combo_DropDownOpened(object sender, EventArgs e)
		{

		}

		void Combo_DropDownClosed(object sender, EventArgs e)
		{
			try
			{
				// Sets the culture of the current UI thread, which affects later culture-sensitive
				// formatting and parsing on that thread, not just this control.
				Thread.CurrentThread.CurrentCulture = new CultureInfo("en-us");
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
			}
		}

		public string GetSelectedValue()
		{
			return SelectedYearValue;
		}

		/// <summary>
		/// Start goes first, and each setter clamps against the other side's stored value. With
		/// EndYear "2000", SetDate("2005","2010") first clamps start to 2000, then keeps end at
		/// 2010, giving "2000;2010".
		/// </summary>
		public void SetDate(string startYearString,string endYearString)
		{
			try
			{
				SetStartDate(startYearString);
				SetEndDate(endYearString);
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
			}
		}

		/// <summary>
		/// Enter commits the typed start year; the same value is committed again when the box loses
		/// focus.
		/// </summary>
		private void txtStartDate_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.Key == Key.Return)
				{
					MaskTextBox txt = sender as MaskTextBox;

					if (txt != null)
					{
						SetStartDate(txt.MaskValue);
					}
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
			}

		}

		/// <summary>
		/// Enter commits the typed end year, just as for the start box.
		/// </summary>
		private void txtEndDate_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.Key == Key.Return)
				{
					MaskTextBox txt = sender as MaskTextBox;

					if (txt != null)
					{
						SetEndDate(txt.MaskValue);
					}
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
			}
		}

		/// <summary>
		/// Leaving the box also commits, so typing and tabbing away updates the model without
		/// Enter.
		/// </summary>
		private void txtStartDate_LostFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			try
			{
				MaskTextBox txt = sender as MaskTextBox;

				if (txt != null)
				{
					SetStartDate(txt.MaskValue);
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
			
			}
		}
		/// <summary>
		/// An empty, non-numeric or out-of-range start clears the start side and sends ";end" (or
		/// "" if end is also unset). A valid start is capped at EndYear, then mirrored into the box
		/// and the From calendar before the model is notified. With MinDate 1990, MaxDate 2030 and
		/// EndYear "2010", "2015" becomes "2010;2010" and "1980" becomes ";2010".
		/// </summary>
		private void SetStartDate(string date)
		{
			try
			{
				// Every path that reaches the later uses first overwrites this value with the
				// parsed year.
				int year = 1900;


				// With no start box, nothing is stored and the model is not notified.
				if (txtStartDate != null)
				{
					if (string.IsNullOrEmpty(date))
					{
						txtStartDate.MaskValue = string.Empty;
						this.StartYear = string.Empty;
						SelectedYearValue = ";" + this.EndYear;
						if (string.IsNullOrEmpty(this.EndYear)) SelectedYearValue = "";
						mModel.SelectionChanged(SelectedYearValue);
						return;
					}

					try
					{
						year = Int32.Parse(date);
					}
					catch
					{
						txtStartDate.MaskValue = string.Empty;
						this.StartYear = string.Empty;
						SelectedYearValue = ";" + this.EndYear;
						if (string.IsNullOrEmpty(this.EndYear)) SelectedYearValue = "";
						mModel.SelectionChanged(SelectedYearValue);
						return;
					}
					// Both bounds are inclusive: MinDate and MaxDate themselves are accepted.
					if (mModel.MinDate > year || mModel.MaxDate < year)
					{
						txtStartDate.MaskValue = string.Empty;
						this.StartYear = string.Empty;
						SelectedYearValue = ";" + this.EndYear;
						if (string.IsNullOrEmpty(this.EndYear)) SelectedYearValue = "";
						mModel.SelectionChanged(SelectedYearValue);
						return;
					}

					// When EndYear is empty or not a number, Parse throws and the empty catch
					// skips the cap, so a lone start year is kept as typed.
					try
					{
						int freetoolendyear = Int32.Parse(this.EndYear);
						if (freetoolendyear < year) year = freetoolendyear;

					}
					catch
					{

					}

					this.StartYear = year.ToString();

					txtStartDate.MaskValue = year.ToString();

					// The calendar follows the box only after the popup has initialized.
					if (CalenderFrom != null)
					{
						CalenderFrom.SelectedDate = new DateTime(year, 1, 1);
						CalenderFrom.DisplayDate = new DateTime(year, 1, 1);
					}

					SelectedYearValue = this.StartYear + ";" + this.EndYear;
					mModel.SelectionChanged(SelectedYearValue);
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
			}
		
		}

		/// <summary>
		/// Leaving the end box commits its value through the same rules as Enter.
		/// </summary>
		private void txtEndDate_LostFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			try
			{
				MaskTextBox txt = sender as MaskTextBox;

				if (txt != null)
				{
					SetEndDate(txt.MaskValue);
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
			
			}
		}
		/// <summary>
		/// Mirrors SetStartDate, except that a valid end is raised to at least StartYear. With
		/// StartYear "2005", typing "2001" stores "2005;2005". Invalid input sends "start;" or "".
		/// </summary>
		private void SetEndDate(string date)
		{
			try
			{
				int year = 1900;

				if (txtEndDate != null)
				{
					if (string.IsNullOrEmpty(date))
					{
						txtEndDate.MaskValue = string.Empty;
						this.EndYear = string.Empty;
						SelectedYearValue = this.StartYear + ";";
						if (string.IsNullOrEmpty(this.StartYear)) SelectedYearValue = "";
						mModel.SelectionChanged(SelectedYearValue);
						return;
					}

					try
					{
						year = Int32.Parse(date);
					}
					catch
					{
						txtEndDate.MaskValue = string.Empty;
						this.EndYear = string.Empty;
						SelectedYearValue = this.StartYear + ";";
						if (string.IsNullOrEmpty(this.StartYear)) SelectedYearValue = "";
						mModel.SelectionChanged(SelectedYearValue);
						return;
					}

					if (mModel.MinDate > year || mModel.MaxDate < year)
					{
						txtEndDate.MaskValue = string.Empty;
						this.EndYear = string.Empty;
						SelectedYearValue = this.StartYear + ";";
						if (string.IsNullOrEmpty(this.StartYear)) SelectedYearValue = "";
						mModel.SelectionChanged(SelectedYearValue);
						return;

					}

					// An empty or non-numeric StartYear skips the floor, so the end year stays as
					// typed.
					try
					{
						int freefromtoyear = Int32.Parse(this.StartYear);
						if (freefromtoyear > year) year = freefromtoyear;

					}
					catch
					{

					}

					this.EndYear = year.ToString();

					txtEndDate.MaskValue = year.ToString();

					if( CalenderTo != null )
					{
						CalenderTo.SelectedDate = new DateTime(year, 1, 1);
						CalenderTo.DisplayDate = new DateTime(year, 1, 1);
					}
					SelectedYearValue = this.StartYear + ";" + this.EndYear;
					mModel.SelectionChanged(SelectedYearValue);


				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
			
			}

		}

		#region popup line move
		/// <summary>
		/// Clicking a year in decade view would open its months. This switches straight back to
		/// Decade, so only whole years can be chosen, and selects the calendar's DisplayDate, which
		/// fires the SelectedDatesChanged handlers below.
		/// </summary>
		private void Calendar_DisplayModeChanged(object sender, System.Windows.Controls.CalendarModeChangedEventArgs e)
		{
			try
			{
				System.Windows.Controls.Calendar cal = sender as System.Windows.Controls.Calendar;
				if (cal != null)
				{
					if (cal.DisplayMode == System.Windows.Controls.CalendarMode.Year)
					{
						cal.DisplayMode = System.Windows.Controls.CalendarMode.Decade;
						cal.SelectedDate = cal.DisplayDate;
					}
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
			}
		}

		private void Calendar_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			try
			{
				System.Windows.Controls.Calendar cal = sender as System.Windows.Controls.Calendar;
				System.Windows.Controls.Button button = e.OriginalSource as System.Windows.Controls.Button;

				if (button == null && cal != null)
				{
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
			}
		}
		#endregion

		#region Popup Button Event
		/// <summary>
		/// Closes the drop-down without committing; StartYear and EndYear keep whatever the
		/// calendars already set, and the language is reapplied.
		/// </summary>
		private void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			try
			{
				YearBetWeenDatePicker.IsDropDownOpen = false;
				LanguageManager.SetLanguage(OptionSetting.LanguageCode);
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
			}
		}

		/// <summary>
		/// The DisplayDate assignments fire the SelectedDatesChanged handlers, which update
		/// StartYear and EndYear first. They must run before SelectedYearValue is built, or the
		/// model would receive the previous years.
		/// </summary>
		private void btnOk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			try
			{
				CalenderFrom.SelectedDate = CalenderFrom.DisplayDate;
				CalenderTo.SelectedDate = CalenderTo.DisplayDate;

				SelectedYearValue = this.StartYear + ";" + this.EndYear;

				mModel.SelectionChanged(SelectedYearValue);
				// The boxes are written directly rather than through SetStartDate and SetEndDate,
				// so no range check or clamp runs here; the calendars' display bounds are the only
				// limit.
				txtStartDate.MaskValue	= this.StartYear;
				txtEndDate.MaskValue	= this.EndYear;

				YearBetWeenDatePicker.IsDropDownOpen = false;
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
			}
		}
		#endregion

		#region set Calendar selectedDatesChanged event
		/// <summary>
		/// Keeps the range ordered: a From year later than To pushes To up to it, and To's lower
		/// bound moves to the From date. With To at 2008, choosing From 2012 moves To to 2012 and
		/// keeps it from going earlier. If either date is null the comparison is false and To is
		/// left alone.
		/// </summary>
		private void CalendarFrom_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				System.Windows.Controls.Calendar Calender = sender as System.Windows.Controls.Calendar;

				if (Calender.SelectedDate > CalenderTo.SelectedDate)
				{
					CalenderTo.SelectedDate = Calender.SelectedDate.Value;
				}

				CalenderTo.DisplayDateStart = Calender.SelectedDate.Value;

				this.StartYear = Calender.SelectedDate.Value.Year.ToString();

				if (_tbDate != null) _tbDate.Text = string.Format("{0} ~ {1}", StartYear, EndYear);
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
			}
		}

		/// <summary>
		/// Only records the end year and refreshes the summary; ordering is enforced by the From
		/// handler and the DisplayDateStart it sets.
		/// </summary>
		private void CalendarTo_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				System.Windows.Controls.Calendar Calender = sender as System.Windows.Controls.Calendar;

				this.EndYear = Calender.SelectedDate.Value.Year.ToString();

				if (_tbDate != null) _tbDate.Text = string.Format("{0} ~ {1}", StartYear, EndYear);
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
			}
		}
		#endregion



		#region IBaseControl Members

		/// <summary>
		/// Records the flags from the last style passed to setFontStyle.
		/// </summary>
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
		/// Copies font family, size, weight, style and colour from the model's style onto both year
		/// boxes; a null style changes nothing.
		/// </summary>
		public void setFontStyle(FontStyleEx style)
		{
			try
			{
				if (style != null)
				{
					txtStartDate.FontWeight = style.FontWeight;
					txtStartDate.FontFamily = style.FontFamily;
					txtStartDate.FontSize = style.FontSize;
					txtStartDate.FontStyle = style.FontStyle;

					txtEndDate.FontWeight = style.FontWeight;
					txtEndDate.FontFamily = style.FontFamily;
					txtEndDate.FontSize = style.FontSize;
					txtEndDate.FontStyle = style.FontStyle;

					TextDecorationCollection textDecoration = new TextDecorationCollection();

					if (style.StrikeLine)
						textDecoration.Add(TextDecorations.Strikethrough);
					if (style.UnderLine)
						textDecoration.Add(TextDecorations.Underline);

					UnderLine = style.UnderLine;
					StrikeLine = style.StrikeLine;

					txtStartDate.Foreground = new SolidColorBrush(style.Color.Color);
					txtEndDate.Foreground = new SolidColorBrush(style.Color.Color);


				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
			
			}
		}

		/// <summary>
		/// The border lives inside the drop-down ToggleButton's own template, so the lookup needs
		/// the template already applied. The year boxes are only styled when that button is found
		/// and both boxes exist.
		/// </summary>
		public void setBorderStyle(Brush color, System.Windows.Thickness thickness)
		{
			try
			{
				ToggleButton cboButton = (ToggleButton)YearBetWeenDatePicker.Template.FindName("ToggleButton", YearBetWeenDatePicker);
				if (cboButton != null)
				{
					Border cboBorder = (Border)cboButton.Template.FindName("Border", cboButton);
					if (cboBorder != null)
					{
						cboBorder.BorderBrush = color;
						cboBorder.BorderThickness = thickness;
					}
					if (txtEndDate != null && txtStartDate != null)
					{
						txtStartDate.BorderThickness = thickness;
						txtStartDate.BorderBrush = color;
						txtEndDate.BorderThickness = thickness;
						txtEndDate.BorderBrush = color;
					}
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
			}
		}

		/// <summary>
		/// Uses the same template lookup as setBorderStyle, and has the same condition for painting
		/// the year boxes.
		/// </summary>
		public void setBackGround(Brush color)
		{
			try
			{
				ToggleButton cboButton = (ToggleButton)YearBetWeenDatePicker.Template.FindName("ToggleButton", YearBetWeenDatePicker);
				if (cboButton != null)
				{
					Border cboBorder = (Border)cboButton.Template.FindName("Border", cboButton);
					if (cboBorder != null)
					{
						cboBorder.Background = color;
					}
					if (txtEndDate != null && txtStartDate != null)
					{
						txtStartDate.Background = color;
						txtEndDate.Background = color;
					}
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
			
			}
		}

		/// <summary>
		/// Both boxes get the same horizontal and vertical content alignment.
		/// </summary>
		public void setAlignmentUpdated(HorizontalAlignment horizon, VerticalAlignment vertical)
		{
			try
			{
				if (txtEndDate != null && txtStartDate != null)
				{
					txtStartDate.HorizontalContentAlignment = horizon; 
					txtEndDate.VerticalContentAlignment = vertical;

					txtStartDate.VerticalContentAlignment = vertical;
					txtEndDate.HorizontalContentAlignment = horizon;
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
			
			}
		}

		#endregion

		/// <summary>
		/// After this, any handler that reads the model throws, and the exception is only logged.
		/// </summary>
		public void Release()
		{
			mModel = null;
		}

		/// <summary>
		/// A Calendar's CalendarItem keeps the mouse captured after a click. Releasing it lets the
		/// next click reach its real target. A release over the To calendar commits the range, so
		/// picking an end year confirms it like OK would.
		/// </summary>
		protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseUp(e);
			if (Mouse.Captured is System.Windows.Controls.Primitives.CalendarItem)
			{
				Mouse.Capture(null);

				if (CalenderTo.IsMouseOver == true)
					btnOk_MouseLeftButtonDown(null, null);
			}
		}
	}
}
