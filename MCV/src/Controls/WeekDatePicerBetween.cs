using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IXRIRIA.Control.UserControls;
using MCV.Model;

namespace MCV.Controls
{
    /// <summary>
    /// Week range picker: two week pickers, from and to. Its value is "from;to" in ValueFormat.
    /// </summary>
    public class WeekDatePicerBetween : UserControl
    {
        /// <summary>Check a week picked in the calendar.</summary>
        public delegate void evtDateCheck();

        private readonly WeekDatePickerBox mFrom = new WeekDatePickerBox();
        private readonly WeekDatePickerBox mTo = new WeekDatePickerBox();

        public evtDataPickerBtSelectionChanged evtDataPickerSelect = null;
        public evtDataPickerLoaded ControlLoaded = null;

        public WeekDatePicerBetween()
        {
            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            TextBlock tilde = new TextBlock { Text = "~", Margin = new Thickness(2, 0, 2, 0), VerticalAlignment = VerticalAlignment.Center };
            Grid.SetColumn(tilde, 1);
            Grid.SetColumn(mTo, 2);
            grid.Children.Add(mFrom);
            grid.Children.Add(tilde);
            grid.Children.Add(mTo);
            Content = grid;

            mFrom.evtDataPickerSelect = value => RaiseSelectionChanged();
            mTo.evtDataPickerSelect = value => RaiseSelectionChanged();
            Loaded += (s, e) => { if (ControlLoaded != null) ControlLoaded(); };
        }

        public MaskTextBox txtStartDate
        {
            get { return mFrom.MaskTextBox; }
        }

        public MaskTextBox txtEndDate
        {
            get { return mTo.MaskTextBox; }
        }

        /// <summary>
        /// The drop-down of the from picker (the to picker follows it).
        /// </summary>
        public ComboBox BIDataPicker
        {
            get { return mFrom.BIDataPicker; }
        }

        public string DisplayFormat
        {
            get { return mFrom.DisplayFormat; }
            set { mFrom.DisplayFormat = mTo.DisplayFormat = value; }
        }

        public string ValueFormat
        {
            get { return mFrom.ValueFormat; }
            set { mFrom.ValueFormat = mTo.ValueFormat = value; }
        }

        /// <summary>
        /// "from;to" in ValueFormat.
        /// </summary>
        public string SelectFromToDate
        {
            get { return (mFrom.SelectedDate ?? "") + ";" + (mTo.SelectedDate ?? ""); }
        }

        public void setLinkedCellValue(string from, string to)
        {
            mFrom.setLinkedCellValue(from);
            mTo.setLinkedCellValue(to);
        }

        public void SetMindate(string mindate)
        {
            mFrom.SetMindate(mindate);
            mTo.SetMindate(mindate);
        }

        public void SetMaxdate(string maxdate)
        {
            mFrom.SetMaxdate(maxdate);
            mTo.SetMaxdate(maxdate);
        }

        private void RaiseSelectionChanged()
        {
            mTo.BIDataPicker.IsReadOnly = mFrom.BIDataPicker.IsReadOnly;
            if (evtDataPickerSelect != null) evtDataPickerSelect(SelectFromToDate);
        }

        public void setFontStyle(FontStyleEx style)
        {
            mFrom.setFontStyle(style);
            mTo.setFontStyle(style);
        }

        public void setBorderStyle(Brush color, Thickness thickness)
        {
            mFrom.setBorderStyle(color, thickness);
            mTo.setBorderStyle(color, thickness);
        }

        public void setBackGround(Brush color)
        {
            mFrom.setBackGround(color);
            mTo.setBackGround(color);
        }

        public void setAlignmentUpdated(HorizontalAlignment horizon, VerticalAlignment vertical)
        {
            mFrom.setAlignmentUpdated(horizon, vertical);
            mTo.setAlignmentUpdated(horizon, vertical);
        }
    }
}
