using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MCV.Model;

namespace MCV.Controls
{
    /// <summary>
    /// Single-select drop-down of the select combo: its items are value/label pairs, the label is
    /// shown, the value is what the model links. With CanFindAll a button asks for the whole list
    /// (OnFindAll).
    /// </summary>
    public class SelectComboBox : UserControl
    {
        private readonly Button mFindAll;
        private Dictionary<string, object> mItemsSource;
        private bool mUpdating;

        public SelectComboBox()
        {
            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            SelectCombox = new ComboBox();
            SelectCombox.IsEditable = true;
            SelectCombox.DisplayMemberPath = "Value";
            SelectCombox.SelectedValuePath = "Key";
            SelectCombox.SelectionChanged += SelectCombox_SelectionChanged;
            SelectCombox.DropDownOpened += (s, e) => { if (evtDropDownOpen != null) evtDropDownOpen(); };
            SelectCombox.Loaded += (s, e) => { if (UpdateStyle != null) UpdateStyle(); };
            grid.Children.Add(SelectCombox);
            mFindAll = new Button { Content = "...", Width = 20, Visibility = Visibility.Collapsed };
            mFindAll.Click += (s, e) => { if (OnFindAll != null) OnFindAll(this, EventArgs.Empty); };
            Grid.SetColumn(mFindAll, 1);
            grid.Children.Add(mFindAll);
            Content = grid;
        }

        public ComboBox SelectCombox { get; private set; }

        public SelectComboBoxModel BaseModel { get; set; }

        public event EventHandler<EventArgs> OnFindAll;

        public SelectComboBoxModel.evtComboSelectionChanged evtSelectionChanged;

        public SelectComboBoxModel.evtComboPopupInit UpdateStyle;

        public SelectComboBoxModel.evtSelectComboDropDownOpen evtDropDownOpen;

        public bool CanFindAll
        {
            get { return mFindAll.Visibility == Visibility.Visible; }
            set { mFindAll.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// The items as value and label; null clears the list.
        /// </summary>
        public Dictionary<string, object> ItemsSource
        {
            get { return mItemsSource; }
            set
            {
                mItemsSource = value;
                mUpdating = true;
                SelectCombox.ItemsSource = value == null ? null : value.ToList();
                mUpdating = false;
            }
        }

        /// <summary>
        /// The value kept for the selection (also when it is not in the list yet).
        /// </summary>
        public string strSelectedItem { get; set; }

        /// <summary>
        /// The label shown for the selection.
        /// </summary>
        public string strSelectedText
        {
            get { return SelectCombox.Text; }
        }

        public string Text
        {
            get { return SelectCombox.Text; }
            set { SelectCombox.Text = value; }
        }

        /// <summary>
        /// Fills the list and keeps the selected value when it is still in it; otherwise the first
        /// item (the "All" item when isSelectedAll) is selected.
        /// </summary>
        public void InitItemSource(Dictionary<string, object> items, bool isSelectedAll = false)
        {
            string selected = strSelectedItem;
            ItemsSource = items;
            if (items == null || items.Count == 0) return;
            if (!isSelectedAll && !string.IsNullOrEmpty(selected) && items.ContainsKey(selected))
            {
                Select(selected, false);
            }
            else
            {
                SelectFirstElement();
            }
            RaiseSelectionChanged(true);
        }

        public void ClearData()
        {
            ItemsSource = null;
            strSelectedItem = "";
            Text = "";
        }

        /// <summary>
        /// Selects the item with this value and returns the value. Before the list is loaded the
        /// value is kept and linkedText is shown.
        /// </summary>
        public string setInitCellValue(string value, string linkedText)
        {
            if (mItemsSource == null || mItemsSource.Count == 0)
            {
                strSelectedItem = value;
                mUpdating = true;
                Text = string.IsNullOrEmpty(linkedText) ? value : linkedText;
                mUpdating = false;
                return value;
            }
            if (value != null && mItemsSource.ContainsKey(value))
            {
                Select(value, false);
                return value;
            }
            Select(null, false);
            return "";
        }

        public string SelectFirstElement()
        {
            if (mItemsSource == null || mItemsSource.Count == 0) return "";
            string value = mItemsSource.Keys.First();
            Select(value, false);
            return value;
        }

        public string SelectLastElement()
        {
            if (mItemsSource == null || mItemsSource.Count == 0) return "";
            string value = mItemsSource.Keys.Last();
            Select(value, false);
            return value;
        }

        /// <summary>
        /// The value of the selection.
        /// </summary>
        public string GetSelectItem()
        {
            return strSelectedItem ?? "";
        }

        private void Select(string value, bool notify)
        {
            mUpdating = !notify;
            SelectCombox.SelectedValue = value;
            strSelectedItem = value ?? "";
            mUpdating = false;
        }

        private void SelectCombox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (mUpdating || SelectCombox.SelectedValue == null) return;
            strSelectedItem = SelectCombox.SelectedValue.ToString();
            RaiseSelectionChanged(false);
        }

        private void RaiseSelectionChanged(bool isLoad)
        {
            if (evtSelectionChanged == null) return;
            object label;
            string text = mItemsSource != null && mItemsSource.TryGetValue(GetSelectItem(), out label) ? Convert.ToString(label) : "";
            evtSelectionChanged(GetSelectItem(), text, false, isLoad);
        }

        public bool UnderLine { get; set; }

        public bool StrikeLine { get; set; }

        public void setFontStyle(FontStyleEx style)
        {
            if (style == null) return;
            SelectCombox.FontWeight = style.FontWeight;
            SelectCombox.FontFamily = style.FontFamily;
            SelectCombox.FontSize = style.FontSize;
            SelectCombox.FontStyle = style.FontStyle;
            UnderLine = style.UnderLine;
            StrikeLine = style.StrikeLine;
            SelectCombox.Foreground = new SolidColorBrush(style.Color.Color);
        }

        public void setBorderStyle(Brush color, Thickness thickness)
        {
            SelectCombox.BorderBrush = color;
            SelectCombox.BorderThickness = thickness;
        }

        public void setBackGround(Brush color)
        {
            SelectCombox.Background = color;
        }

        public void setAlignmentUpdated(HorizontalAlignment horizon, VerticalAlignment vertical)
        {
            SelectCombox.HorizontalContentAlignment = horizon;
            SelectCombox.VerticalContentAlignment = vertical;
        }
    }
}
