/*
 * A filterable list of key/value items shown inside a drop-down panel. Clicking an item stores its
 * Value in SelectedValue and raises OnSelectedItem. The add button raises OnExcelRange. Both
 * events are raised with a null sender and null arguments, so handlers read SelectedValue instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using MCV.Collection;

namespace MCV.Model.Converter
{
    /// <summary>
    /// Interaction logic for ucPropertyComboList.xaml
    /// </summary>
    public partial class ucPropertyComboList : UserControl
    {
        public event EventHandler OnSelectedItem;
        public event EventHandler OnExcelRange;

        public int ListHeight = 200;
        public string SelectedValue = string.Empty;

        List<KeyValueItem> itemList;
        public ucPropertyComboList(List<KeyValueItem> list)
        {
            InitializeComponent();
            // The full list is kept so every filter runs against all items, not against the last
            // filtered result.
            itemList = list;
            lbList.ItemsSource = itemList;
        }

        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            OnExcelRange(null,null);
        }

        private void Search_Click(object sender, MouseButtonEventArgs e)
        {
            // Case-insensitive substring match on Value, so "tot" matches "VS_Total". An empty
            // filter shows every item.
            lbList.ItemsSource = itemList.Where(x => x.Value.ToUpper().Contains(txtFilter.Text.ToUpper()));
        }

        private void TxtFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            Search_Click(null, null);
        }

        private void LbList_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A click with no selected item throws inside the try and is ignored, so nothing
                // is raised.
                SelectedValue = (lbList.SelectedItem as KeyValueItem).Value;
                OnSelectedItem(null, null);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
