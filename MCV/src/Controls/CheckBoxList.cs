/*
 * Renders a set of check boxes, one per row of a DataTable, inside a bordered WrapPanel. It
 * exposes which boxes are checked as a ';'-separated string of item values. SetDataTable rebuilds
 * the items from the table's default view, choosing a value column and a display column; setValues
 * and getValues convert between that string and each item's IsChecked flag. Each CheckBoxItem
 * raises its own OnValueChanged when the user toggles it, and the list raises the event again with
 * itself as sender; changes made in code through IsChecked or setValues raise nothing. Every item
 * built from the font style object keeps a reference to it, so later property changes on that
 * object restyle those items.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Windows.Controls;
using System.Xml.Serialization;
using MCV.Model;
using MCV.Collection;
using System.Windows;
using System.ComponentModel;
using System.Windows.Media;

namespace MCV.Controls
{
    public class CheckBoxList : Border, IBaseControl
    {
        /// <summary>
        /// Holds the generated check boxes; it is the Border's only child and SetDataTable clears
        /// it each time.
        /// </summary>
        WrapPanel mPannel;
        /// <summary>
        /// SetDataTable hands this style to each item it builds, by reference; it defaults to black
        /// text.
        /// </summary>
        FontStyleEx mFontStyle;
        private HorizontalAlignment mHorizontalAlignment;
        private VerticalAlignment mVerticalAlignment;
        private CheckBoxListModel mModel;

        public CheckBoxList()
            : base()
        {
            mPannel = new WrapPanel();
            this.Child = mPannel;

            mFontStyle = new FontStyleEx();
            mFontStyle.Color = new ColorEx(Colors.Black);
            
            // Default spacing for each check box. SetDataTable copies it only into items it
            // creates, so a change reaches the boxes only after the next rebind.
            ItemMargin = new Thickness(3, 2, 0, 0);
            Items = new List<CheckBoxItem>();
        }

        /// <summary>
        /// The model is kept only when it is a CheckBoxListModel; any other model leaves Model
        /// returning null.
        /// </summary>
        public CheckBoxList(BaseControlModel model)
            : this()
        {
            if (model != null && model is CheckBoxListModel)
            {
                mModel = model as CheckBoxListModel;
            }
        }

        /// <summary>
        /// 设置按钮的字体显示属性
        /// </summary>
        public void setFontStyle(FontStyleEx style)
        {
            // Only the reference is replaced. Items already built stay bound to the previous style
            // object, and the new style reaches only items created by the next SetDataTable.
            mFontStyle = style;
        }

        /// <summary>
        /// 获取按钮的字体显示属性
        /// </summary>
        /// <returns></returns>
        public FontStyleEx getFontStyle()
        {
            return mFontStyle;
        }

        /// <summary>
        /// 设置按钮的选中状态
        /// </summary>
        /// <param name="value">Value属性值，多项使用;分割</param>
        public void setValues(string value)
        {
            // Null or empty input unchecks every item.
            if (string.IsNullOrEmpty(value))
            {
                foreach (CheckBoxItem item in Items)
                {
                    item.IsChecked = false;
                }
            }
            else
            {
                KeyValueCollection values = new KeyValueCollection();
                // Each ';'-separated part names a value to check. For items A, B and C and the
                // input "A;C", A and C become checked and B unchecked. Matching uses the item's
                // Value, not its displayed text.
                string[] list = value.Split(new char[]{';'});
                foreach (string val in list)
                {
                    values.Add(val);
                }
                // Goes through IsChecked, which suppresses the item events, so no OnValueChanged
                // is raised here.
                foreach (CheckBoxItem item in this.Items)
                {
                    item.IsChecked = values.ContainsKey(item.Value);
                }
            }
        }

        /// <summary>
        /// 获取按钮的选中状态
        /// </summary>
        public string getValues()
        {
            // Joins the checked values in item order with ';', so the result can be fed back to
            // setValues. With A and C checked it returns "A;C"; with none checked it returns an
            // empty string.
            List<string> list = getValuesList();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0) sb.Append(";");
                sb.Append(list[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 获取选中的项目列表
        /// </summary>
        /// <returns></returns>
        public List<string> getValuesList()
        {
            // Returns null, not an empty list, when Items has been set to null; otherwise it
            // returns the values of the checked items in Items order.
            if (Items == null) return null;
            List<string> list = new List<string>();
            foreach (CheckBoxItem item in Items)
            {
                if (item.IsChecked)
                {
                    list.Add(item.Value);
                }
            }
            return list; ;
        }

        /// <summary>
        /// 所有复选框项目
        /// </summary>
        public List<CheckBoxItem> Items { get; set; }

        /// <summary>
        /// 绑定数据源
        /// </summary>
        /// <param name="table"></param>
        public void SetDataTable(DataTable table)
        {
            /// Border使用Visibility的目的是为了避免View闪烁
            try
            {
                // The old items and their check boxes are discarded first, so a null table leaves
                // the control empty.
                Items = new List<CheckBoxItem>();
                mPannel.Children.Clear();
                
                // The early return still runs the finally block, so the control becomes visible
                // again.
                if (table == null) return;
                // A configured path is kept only if the table has that column. Otherwise a single
                // column serves as both value and text; with two or more, column 0 gives the value
                // and column 1 the text. For columns (CODE, NAME) and no paths set, values come
                // from CODE and labels from NAME. A table with no columns leaves the paths
                // unchanged.
                if (table.Columns.Count == 1)
                {
                    if (string.IsNullOrEmpty(SelectedValuePath) || !table.Columns.Contains(SelectedValuePath))
                    {
                        this.SelectedValuePath = table.Columns[0].ColumnName;
                    }
                    if (string.IsNullOrEmpty(DisplayMemberPath) || !table.Columns.Contains(DisplayMemberPath))
                    {
                        this.DisplayMemberPath = table.Columns[0].ColumnName;
                    }
                }
                else if (table.Columns.Count >= 2)
                {
                    if (string.IsNullOrEmpty(SelectedValuePath) || !table.Columns.Contains(SelectedValuePath))
                    {
                        this.SelectedValuePath = table.Columns[0].ColumnName;
                    }
                    if (string.IsNullOrEmpty(DisplayMemberPath) || !table.Columns.Contains(DisplayMemberPath))
                    {
                        this.DisplayMemberPath = table.Columns[1].ColumnName;
                    }
                }
                this.Visibility = Visibility.Hidden;
                CheckBoxItem nItem = null;
                // Walks DefaultView, so the view's sort order and row filter decide which rows
                // become items and in what order.
                foreach (DataRowView row in table.DefaultView)
                {
                    // Convert.ToString turns DBNull cells into empty strings.
                    nItem = new CheckBoxItem(Convert.ToString(row[this.SelectedValuePath]),
                                            Convert.ToString(row[this.DisplayMemberPath]),
                                            this.mFontStyle,
                                            ItemMargin);
                    // Each item's change is passed on through nItem_OnValueChanged, so subscribers
                    // only need to listen to the list.
                    nItem.OnValueChanged += new EventHandler<EventArgs>(nItem_OnValueChanged);

                    Items.Add(nItem);
                    mPannel.Children.Add(nItem.CheckBox);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed; items added before the failure stay in place.
                MCV.Common.LogManager.WriteLog("CheckBoxList.SetDataTable", ex);
            }
            finally
            {
                // Runs after success, early return and failure alike, so the control is not left
                // hidden.
                this.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Raises the item's change again with the list as sender and fresh EventArgs; the item
        /// that changed is not passed on.
        /// </summary>
        void nItem_OnValueChanged(object sender, EventArgs e)
        {
            if (OnValueChanged != null)
            {
                OnValueChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// 注意，这个属性很重要对应字段的名字
        /// </summary>
        public string SelectedValuePath { get; set; }

        /// <summary>
        /// 显示的项目信息
        /// </summary>
        public string DisplayMemberPath { get; set; }

        /// <summary>
        /// 水平对齐属性
        /// </summary>
        public HorizontalAlignment HorizonAlign
        {
            get { return mHorizontalAlignment; }
            set
            {
                // Aligns the inner WrapPanel within the border; the field only backs the getter.
                mHorizontalAlignment = value;
                if (this.mPannel != null)
                {
                    mPannel.HorizontalAlignment = value;
                }
            }
        }

        /// <summary>
        /// 垂直对齐属性
        /// </summary>
        public VerticalAlignment VerticalAlign
        {
            get { return mVerticalAlignment; }
            set
            {
                mVerticalAlignment = value;
                if (this.mPannel != null)
                {
                    mPannel.VerticalAlignment = value;
                }
            }
        }

        /// <summary>
        /// 复选框的属性
        /// </summary>
        public Thickness ItemMargin { get; set; }

        /// <summary>
        /// 选中的值发生变化事件
        /// </summary>
        public event EventHandler<EventArgs> OnValueChanged;

        public BaseControlModel Model
        {
            get { return mModel; }
        }

        /// <summary>
        /// Drops only the model reference; the items, the panel and the event subscriptions are
        /// kept.
        /// </summary>
        public void Release()
        {
            mModel = null;
        }
    }

    /// <summary>
    /// Wraps one CheckBox whose content is a TextBlock. It pairs a stored Value with a displayed
    /// Header and applies a shared FontStyleEx to the text.
    /// </summary>
    public class CheckBoxItem
    {
        private FontStyleEx mFontStyle;
        private TextBlock mBlock;
        private CheckBox mCheckBox;

        public CheckBoxItem(string value, string text, FontStyleEx style, Thickness margin)
        {
            // The check box and the text block must exist before Value and Header are set, because
            // Header writes straight into the TextBlock.
            this.CheckBox = new CheckBox();
            this.CheckBox.Margin = margin;
            this.mBlock = new TextBlock();
            this.CheckBox.Content = this.mBlock;
            this.mFontStyle = style;

            Value = value;
            Header = text;

            // Checked and Unchecked both feed one handler, so each user toggle raises
            // OnValueChanged once.
            this.CheckBox.Checked += new System.Windows.RoutedEventHandler(CheckBox_CheckStatusChange);
            this.CheckBox.Unchecked += new System.Windows.RoutedEventHandler(CheckBox_CheckStatusChange);

            // With a null style the text keeps the TextBlock defaults and no style changes are
            // tracked.
            if (this.mFontStyle != null)
            {
                // Subscribes to the shared style, which then keeps a reference to this item for as
                // long as the style lives.
                mFontStyle.PropertyChanged += new PropertyChangedEventHandler(mFontStyle_PropertyChanged);
                setFontStyle();
                mBlock.Foreground = new SolidColorBrush(mFontStyle.Color.Color);
            }
            
        }

        void mFontStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only "Color" and "Font" notifications matter; other property names are ignored.
            switch (e.PropertyName)
            {
                case "Color":
                    mBlock.Foreground = new SolidColorBrush(mFontStyle.Color.Color);
                    break;
                case "Font":
                    setFontStyle();
                    break;
            }
        }

        private void setFontStyle()
        {
            mBlock.FontWeight = mFontStyle.FontWeight;
            mBlock.FontFamily = mFontStyle.FontFamily;
            mBlock.FontSize = mFontStyle.FontSize;
            mBlock.FontStyle = mFontStyle.FontStyle;
            // A new collection is built each time, so clearing both flags removes earlier
            // decorations; strikethrough and underline can both apply.
            TextDecorationCollection decorations = new TextDecorationCollection();

            if (mFontStyle.StrikeLine)
                decorations.Add(System.Windows.TextDecorations.Strikethrough);
            if (mFontStyle.UnderLine)
                decorations.Add(System.Windows.TextDecorations.Underline);

            mBlock.TextDecorations = decorations;
        }

        void CheckBox_CheckStatusChange(object sender, RoutedEventArgs e)
        {
            if (OnValueChanged != null)
            {
                OnValueChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// 复选框的值
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// 复选框的标题
        /// </summary>
        public string Header
        {
            get { return this.mBlock.Text; }
            set
            {
                // Null becomes an empty string, so Header never returns null.
                this.mBlock.Text = value == null ? "" : value;
            }
        }

        /// <summary>
        /// 获取或设置复选框是否选中
        /// </summary>
        public bool IsChecked
        {
            // An indeterminate (null) check state reads as false.
            get { return this.mCheckBox.IsChecked == true; }
            set
            {
                // The handlers are detached around the assignment so that changes made in code,
                // such as by setValues, raise no OnValueChanged. Removing them with new delegates
                // works because delegates to the same method on the same instance compare equal.
                this.CheckBox.Checked -= new System.Windows.RoutedEventHandler(CheckBox_CheckStatusChange);
                this.CheckBox.Unchecked -= new System.Windows.RoutedEventHandler(CheckBox_CheckStatusChange);
                
                this.mCheckBox.IsChecked = value;

                this.CheckBox.Checked += new System.Windows.RoutedEventHandler(CheckBox_CheckStatusChange);
                this.CheckBox.Unchecked += new System.Windows.RoutedEventHandler(CheckBox_CheckStatusChange);
            }
        }

        /// <summary>
        /// 字体显示属性
        /// </summary>
        public FontStyleEx FontStyle
        {
            get { return mFontStyle; }
            // Replacing the style here neither restyles the text nor moves the PropertyChanged
            // subscription, which stays on the style given to the constructor.
            set { mFontStyle = value; }
        }

        /// <summary>
        /// 复选框实例
        /// </summary>
        public CheckBox CheckBox
        {
            get { return mCheckBox; }
            set { mCheckBox = value; }
        }

        /// <summary>
        /// 选中的数据发生变化
        /// </summary>
        public event EventHandler<EventArgs> OnValueChanged;
    }
}
