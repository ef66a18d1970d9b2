/*
 * A WPF drop-down control that turns the keys of a string-to-object dictionary into checkable
 * ConditionDropDownModel nodes and shows them in a list box inside the MultiSelectCombo template.
 * Assigning ItemsSource rebuilds the nodes. Assigning SelectedItems marks the nodes whose titles
 * match its keys. SetSelectedItems goes the other way, copying the checked nodes and their
 * ItemsSource values back into SelectedItems and a comma-joined string. Template parts such as the
 * list box, search box and toggle image are found by name through GetControl. Clicking a node
 * label hands its filter to the document and closes the drop-down.
 */
using IXRIRIA.Common;
using MCV.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace MCV.Controls.UserControls
{
    public partial class ConditionDropDownList : UserControl
    {
        #region inner class of enum
        private enum enumSort:int
        {
            none = 0,
            Sort = 1,
            DescendSort =2
        }
        #endregion

        /// <summary>
        /// Holds one node per ItemsSource key, or per matching key while searching. It is created
        /// once and the list box is bound to this same instance, so Clear and Add show up in the
        /// list directly.
        /// </summary>
        public ObservableCollection<ConditionDropDownModel> _nodeList;

        #region Property

        #region ItemsSource

        /// <summary>
        /// Any new dictionary assigned here rebuilds every node through OnItemsSourceChanged, so
        /// check marks on earlier nodes are dropped.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
         DependencyProperty.Register("ItemsSource", typeof(Dictionary<string, object>), typeof(ConditionDropDownList),
         new FrameworkPropertyMetadata(null, OnItemsSourceChanged));

        public Dictionary<string, object> ItemsSource
        {
            get { return (Dictionary<string, object>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        #endregion

        /// <summary>
        /// This property is write-only. It sets image1 inside the ToggleButton template part and
        /// does nothing if either part is not found.
        /// </summary>
        public ImageSource ImageSource
        {
            set
            {
                ToggleButton ico = (ToggleButton)GetControl("ToggleButton");
                if (ico != null)
                {
                    Image iconImage = (Image)ico.Template.FindName("image1", ico);
                    if (iconImage != null)
                    {
                        iconImage.Source = value;
                    }
                }
            }
        }


        #region SelectedItems

        /// <summary>
        /// Assigning a new dictionary re-marks the nodes. Changing the existing dictionary in
        /// place, as SetSelectedItems does, does not raise the callback.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty =
         DependencyProperty.Register("SelectedItems", typeof(Dictionary<string, object>), typeof(ConditionDropDownList),
         new FrameworkPropertyMetadata(null, OnSelectedItemsChanged));

        public Dictionary<string, object> SelectedItems
        {
            get { return (Dictionary<string, object>)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        #endregion

        #region Text

        public static readonly DependencyProperty TextProperty =
         DependencyProperty.Register("Text", typeof(string), typeof(ConditionDropDownList),
         new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// *NB* This property is IGNORED internally.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        #endregion

        public MCV.Model.Document document { get; set; }
        #endregion

        #region Constructors

        public ConditionDropDownList()
        {
            InitializeComponent();
            _nodeList = new ObservableCollection<ConditionDropDownModel>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// confronting with the ItemsSource changes, this will call DisplayInControl()
        /// </summary>
        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MCV.Controls.UserControls.ConditionDropDownList report = (MCV.Controls.UserControls.ConditionDropDownList)d;
            // Builds the full, unfiltered node list. The existing SelectedItems are not applied
            // again here, so the new nodes start unchecked until SelectedItems is reassigned.
            report.DisplayInControl(false, "", true);
        }

        /// <summary>
        /// confronting with the SelectedItems changes
        /// </summary>
        private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MCV.Controls.UserControls.ConditionDropDownList report = (MCV.Controls.UserControls.ConditionDropDownList)d;
            // Nodes are unchecked only when a previous dictionary existed. On the first
            // assignment, the new marks are added on top of any checks already made.
            if (e.OldValue != null)
            {
                foreach (ConditionDropDownModel node in report._nodeList)
                {
                    node.IsSelected = false;
                }
            }
            // SelectNodes only sets marks and never clears them, which is why the clearing step
            // above has to run first.
            report.SelectNodes();
            report.SetText();
        }

        /// <summary>
        /// control nodes check status
        /// </summary>
        public void SetCheckValue(string value, bool check)
        {
            // Nothing happens while ItemsSource is null, even if nodes are present. Every node
            // whose title matches is set.
            if (this.ItemsSource != null)
            {
                foreach (ConditionDropDownModel node in _nodeList)
                {
                    if (node.Title == value)
                    {
                        node.IsSelected = check;
                    }
                }
            }
        }

        /// <summary>
        /// cancel action;
        /// </summary>
        private void Button_Click_Cancle(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// ok action;
        /// </summary>
        private void Button_Click_OK(object sender, RoutedEventArgs e)
        {
        }


        /// <summary>
        /// 当值在listboxSelect发生变化时，反应到列表中
        /// </summary>
        private void SelectNodes()
        {
            if (this.SelectedItems == null) return;
            foreach (KeyValuePair<string, object> keyValue in this.SelectedItems)
            {
                // Matches are by exact title. For example, with SelectedItems {"A":1,"Z":2} and
                // nodes A and B, only A is checked and "Z" is skipped.
                ConditionDropDownModel node = _nodeList.FirstOrDefault(i => i.Title == keyValue.Key);
                if (node != null) node.IsSelected = true;
            }
        }

        public string strSelectItems { get; set; }

        public void SetSelectedItems()
        {
            string str = string.Empty;
            // Assigning a new dictionary raises OnSelectedItemsChanged with a null old value. The
            // new dictionary is empty, so no marks change.
            if (SelectedItems == null) SelectedItems = new Dictionary<string, object>();
            // The dictionary is rebuilt in place, so any caller holding a reference to it sees the
            // new contents.
            SelectedItems.Clear();
            foreach (ConditionDropDownModel node in _nodeList)
            {
                if (node.IsSelected)
                {
                    if (ItemsSource.Count > 0)
                    {
                        // Each value is looked up in ItemsSource by the node title, so node titles
                        // must still be keys of the current ItemsSource. Checked nodes {A,C} give
                        // SelectedItems {A,C} and str "A,C,".
                        SelectedItems.Add(node.Title, ItemsSource[node.Title]);
                        str = str + node.Title + ",";
                    }
                }
            }
            if (evtSelectChanged != null)
            {
                // The trailing comma is trimmed, so "A,C," becomes "A,C". The string is only
                // refreshed while evtSelectChanged is assigned; otherwise it keeps its previous
                // value.
                strSelectItems = str.TrimEnd(',');
            }
        }

        /// <summary>
        /// 初始化ItemSource
        /// </summary>
        /// <param name="list"></param>
        public void SetItemSource(ObservableCollection<ConditionDropDownModel> list)
        {
            // This replaces what the list box shows without touching _nodeList. SelectNodes,
            // SetCheckValue and SetSelectedItems still work on _nodeList and not on the list
            // passed in.
            ListBox leftListBox = (ListBox)GetControl("ItemsConLeft");
            if (leftListBox != null)
            {
                leftListBox.ItemsSource = list;
            }
        }

        /// <summary>
        /// 获取选定值
        /// </summary>
        /// <returns></returns>
        public string GetSelectItems()
        {
            // Returns the string last stored by SetSelectedItems, which is null until that has run
            // with evtSelectChanged set.
            return strSelectItems;
        }

        /// <summary>
        /// update ItemsSource;
        /// </summary>
        private void DisplayInControl(bool bSearch, string strText = "", bool bReset = true)
        {
            // The flags choose the mode. A search (bSearch true) keeps only keys containing
            // strText, using case-sensitive ordinal matching. With bSearch and bReset both false,
            // nothing is added and the list stays as it was. For example, keys "Apple", "Grape",
            // "Pear" with text "ap" leave only "Grape".
            if (bReset)
                _nodeList.Clear();

            if (ItemsSource != null)
            {
                foreach (KeyValuePair<string, object> node in this.ItemsSource)
                {
                    if (bSearch)
                    {
                        if (node.Key.Contains(strText))
                        {
                            // Search results are new node objects, so earlier check marks are not
                            // carried over.
                            ConditionDropDownModel model = new ConditionDropDownModel(node.Key);
                            _nodeList.Add(model);
                        }
                    }
                    else
                    {
                        if (bReset)
                        {
                            ConditionDropDownModel model = new ConditionDropDownModel(node.Key);
                            _nodeList.Add(model);
                        }
                    }
                }
                // The list box is re-pointed at _nodeList each time, which undoes any list given
                // to SetItemSource. When ItemsSource is null the nodes are cleared but the list
                // box is left alone.
                ListBox leftListBox = (ListBox)GetControl("ItemsConLeft");
                if (leftListBox != null)
                {
                    leftListBox.ItemsSource = _nodeList;
                }
            }
        }

        /// <summary>
        /// 根据名称查找模板中的控件
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        public object GetControl(string strName)
        {
            // Names are resolved in the control template of MultiSelectCombo, not in the
            // UserControl's own name scope.
            return this.MultiSelectCombo.Template.FindName(strName, this.MultiSelectCombo);
        }

        /// <summary>
        /// update text on control
        /// </summary>
        private void SetText()
        {
        }

        #endregion

        #region Events

        private void MultiSelectCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            // Turns hit testing back on for the combo box whenever its selection changes.
            combo.IsHitTestVisible = true;
        }

        public event EventHandler<EventArgs> OnDropDownOpenning;

        /// <summary>
        /// 打开控制时触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MultiSelectCombo_DropDownOpened(object sender, EventArgs e)
        {
            // Raises the event with this control as sender instead of the inner combo box.
            if (OnDropDownOpenning != null)
                OnDropDownOpenning(this, e);
        }

        private void MultiSelectCombo_DropDownClosed(object sender, EventArgs e)
        {
        }

        private void SetLeftCheckAllButton()
        {
        }

        /// <summary>
        /// 设置text
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Popup_Initialized(object sender, EventArgs e)
        {
            SetText();
        }

        #region 查询
        /// <summary>
        /// 左边查询节点
        /// </summary>
        private void SearchLeft()
        {
            // An empty search box restores the full list. Any other text filters the list by
            // substring, and either way the nodes are rebuilt.
            TextBox txsearch = (TextBox)GetControl("txSearch");
            string strText = txsearch.Text;
            if (strText != "")
            {
                DisplayInControl(true, strText, true);
            }
            else
            {
                DisplayInControl(false, "", true);
            }
        }
        #endregion


        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Image img = sender as Image;
            if (img != null)
            {
                // The image's Tag carries its node, and the node's Code goes to
                // DeleteReportUserOption, but only if a handler has been assigned.
                ConditionDropDownModel model = img.Tag as ConditionDropDownModel;
                if (DeleteReportUserOption != null)
                {
                    DeleteReportUserOption(model.Code);
                }
            }
        }

        #endregion

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Opens a modal dialog for the current document and blocks until it is closed.
            MCV.PortalPage.popupUserCondition win = new MCV.PortalPage.popupUserCondition(this.document);
            win.ShowDialog();
        }

        /// <summary>
        /// SetSelectedItems only checks whether this is null, and the result decides whether
        /// strSelectItems is updated.
        /// </summary>
        public MultiComboBoxModel.evtSelectionChanged evtSelectChanged = null;

        public PortalTitleBar.evtDeleteReportUserOption DeleteReportUserOption = null;

        public PortalTitleBar.evtDropDownSelected evtDropDownSelected = null;

        private bool _FirstDropDown = true;

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // Closes the drop-down without changing any selection.
            MultiSelectCombo.IsDropDownOpen = false;
        }

        private void Label_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            Label report = sender as Label;
            if (report != null)
            {
                ConditionDropDownModel model = report.Tag as ConditionDropDownModel;
                // Applies the clicked node's FilterInfo to the document before closing the
                // drop-down, so document must be set by this point.
                document.setUserCondition(model.FilterInfo);
                MultiSelectCombo.IsDropDownOpen = false;
            }
        }
    }
}
