using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using IXRIRIA.ZENRELIO.Core.Util;

namespace MCV.Controls.DatePicker
{
    /// <summary>
    /// Stores a value for the week number item; reacts to the Calendar.
    /// </summary>
    public class WeekNumber : TextBlock
    {
        /// <summary>
        /// Constructor of the WeekNumber class.  
        /// </summary>
        public WeekNumber()
        {
        }

        /// <summary>
        /// Identifies the Calendar property.
        /// </summary>
        public static readonly DependencyProperty CalendarProperty = DependencyProperty.Register(
            "Calendar", typeof(Calendar), typeof(WeekNumber),
            new FrameworkPropertyMetadata(OnCalendarChanged));

        #region Dependency Property

        /// <summary>
        /// Gets or sets the associated Calendar control.
        /// </summary>
        public Calendar Calendar
        {
            get { return (Calendar)GetValue(CalendarProperty); }
            set { SetValue(CalendarProperty, value); }
        }

        #endregion

        #region Events

        /// <summary>
        /// Handles changes to the Calendar dependency
        /// property.
        /// </summary>
        private static void OnCalendarChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as WeekNumber).OnCalendarChanged(args);
        }

        /// <summary>
        /// Handles changes to the Calendar dependency
        /// property.
        /// </summary>
        private void OnCalendarChanged(DependencyPropertyChangedEventArgs args)
        {
            // remove existing events
            if (args.OldValue != null)
            {
                (args.OldValue as Calendar).DisplayModeChanged -= OnCalendarDisplayModeChanged;
                (args.OldValue as Calendar).DisplayDateChanged -= OnCalendarDisplayDateChanged;
                // Unhooked so the old calendar no longer rewrites this text.
                this.Text = "";
            }
            // defined new events
            if (args.NewValue != null)
            {
                (args.NewValue as Calendar).DisplayModeChanged += OnCalendarDisplayModeChanged;
                (args.NewValue as Calendar).DisplayDateChanged += OnCalendarDisplayDateChanged;
                // Fills the text at once. From then on it follows display-date and display-mode
                // changes.
                this.SetText();
            }
        }

        /// <summary>
        /// Event handler for the Calendar's DisplayModeChanged
        /// event.
        /// </summary>
        private void OnCalendarDisplayModeChanged(object sender, CalendarModeChangedEventArgs args)
        {
            this.SetText();
        }

        /// <summary>
        /// Event handler for the Calendar's DisplayDateChanged
        /// event.
        /// </summary>
        private void OnCalendarDisplayDateChanged(object sender, CalendarDateChangedEventArgs args)
        {
            this.SetText();
        }

        private void SetText()
        {
            try
            {
                // Relies on the calendar template: this block sits in a Grid inside a StackPanel
                // whose second child is the day grid. Any other layout throws here, and the error
                // is logged while the old text stays.
                Grid parentGrid = this.Parent as Grid;
                StackPanel parentStackPanel = parentGrid.Parent as StackPanel;
                Grid weekGrid = parentStackPanel.Children[1] as Grid;

                int row = (int)this.GetValue(Grid.RowProperty);
                System.Windows.Controls.UIElementCollection elecollection = weekGrid.Children;
                // Row r maps to child index 7*r+1, so row 2 maps to 15. That child must be a
                // CalendarDayButton whose DataContext is a DateTime.
                int col = 7 * row + 1;

                //取出星期日的DateTime
                UIElement element = elecollection[col];
                CalendarDayButton calendarDayButton = element as CalendarDayButton;
                DateTime? sun = calendarDayButton.DataContext as DateTime?;

                // GetWeek counts a Sunday in the week of the Saturday before it.
                this.Text = ucWeekCalendar.GetWeek(sun.Value).ToString();

                // The click handler parses Tag as the week number, so Tag must stay the plain
                // integer text.
                this.Tag = this.Text;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        #endregion
    }
}
