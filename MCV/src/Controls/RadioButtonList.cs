/*
 * Shows a single-choice list of radio buttons built from the rows of a DataTable and reports the
 * chosen value as a string. SetDataTable turns each row into a RadioButtonItem, puts its
 * RadioButton in a WrapPanel and subscribes to its change event. All buttons in one load share one
 * group name, so checking one unchecks the others. Item changes are re-raised as the list's own
 * OnValueChanged, with the list as sender. The font style object is shared by reference with every
 * item, which restyles its text when that object reports a change.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MCV.Common;
using MCV.Model;

namespace MCV.Controls
{
    /// <summary>
    /// 项目选择列表
    /// </summary>
    public class RadioButtonList:Border,IBaseControl
    {
        #region Members
        /// <summary>
        /// Holds the generated buttons in order and wraps them onto new lines when space runs out;
        /// it is the Border's only child.
        /// </summary>
        private WrapPanel mPannel = null;
        /// <summary>
        /// Passed by reference to every item created afterwards, so edits to this object's Color or
        /// Font reach all those items.
        /// </summary>
        private FontStyleEx mFontStyle;
        private HorizontalAlignment mHorizontalAlignment;
        private VerticalAlignment mVerticalAlignment;
        #endregion

        #region Constructors
        public RadioButtonList()
        {
            this.mPannel = new WrapPanel();
            this.Child = this.mPannel;
            this.mFontStyle = new FontStyleEx();
            this.mFontStyle.Color = new ColorEx(Colors.Black);
            this.ItemMargin = new Thickness(3,2,0,0);
            this.Items=new System.Collections.Generic.List<RadioButtonItem>();
        }

        private RadioButtonListModel mModel;
        /// <summary>
        /// Only a RadioButtonListModel is kept; any other model type, or null, leaves Model
        /// returning null.
        /// </summary>
        public RadioButtonList(BaseControlModel model):this()
        {
            if (model != null && model is RadioButtonListModel)
            {
                mModel = model as RadioButtonListModel;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// 设置字体样式
        /// </summary>
        public void setFontStyle(FontStyleEx style)
        {
            // Replaces the reference only: items already built keep the old object, so a new style
            // shows only after the next SetDataTable.
            mFontStyle = style;
        }
        /// <summary>
        /// 获取字体样式
        /// </summary>
        public FontStyleEx getFontStyle()
        {
            return mFontStyle;
        }
        /// <summary>
        /// 设置选项值
        /// </summary>
        public void setValues(string value)
        {
            // Checks only the first item whose Value matches; the shared group name unchecks the
            // others. With no match nothing changes, so any earlier selection stays.
            foreach (var item in Items)
            {
                if (value == item.Value)
                {
                    item.IsChecked = true;
                    break;
                }
            }
        }
        /// <summary>
        /// Returns the first checked item's Value, or an empty string when none is checked or the
        /// list is empty.
        /// </summary>
        public string getValues()
        {
            foreach (var item in Items)
            {
                if (item.IsChecked)
                {
                    return item.Value;
                }
            }
            return string.Empty;
        }
        public System.Collections.Generic.List<RadioButtonItem> Items { get; set; }
        /// <summary>
        /// Rebuilds the list from scratch, so call it again whenever the data changes; old items
        /// and buttons are dropped first, even when the table is null.
        /// </summary>
        public void SetDataTable(DataTable table)
        {
            try
            {
                Items = new System.Collections.Generic.List<RadioButtonItem>();
                mPannel.Children.Clear();
                if (null == table)
                {
                    return;
                }

                // Column paths that are unset or absent from the table are chosen here: one column
                // serves as both value and text, while with two or more, column 0 is the value and
                // column 1 the text. For example, columns (Id, Name) with no paths set give value
                // Id and text Name.
                if (table.Columns.Count == 1)
                {
                    if (string.IsNullOrEmpty(this.SelectedValuePath) || !table.Columns.Contains(this.SelectedValuePath))
                    {
                        this.SelectedValuePath = table.Columns[0].ColumnName;
                    }
                    if (string.IsNullOrEmpty(this.DisplayMemberPath) || !table.Columns.Contains(this.DisplayMemberPath))
                    {
                        this.DisplayMemberPath = table.Columns[0].ColumnName;
                    }
                }
                else if (table.Columns.Count >= 2)
                {
                    if (string.IsNullOrEmpty(this.SelectedValuePath) || !table.Columns.Contains(this.SelectedValuePath))
                    {
                        this.SelectedValuePath = table.Columns[0].ColumnName;
                    }
                    if (string.IsNullOrEmpty(this.DisplayMemberPath) || !table.Columns.Contains(this.DisplayMemberPath))
                    {
                        this.DisplayMemberPath = table.Columns[1].ColumnName;
                    }
                }
                // Hidden during the build; the finally block always shows it again, including on
                // the early null return and after an exception.
                this.Visibility = Visibility.Hidden;
                RadioButtonItem radioItem;
                // A fresh key per load keeps these buttons in a separate group from any other list
                // on the same window.
                string groupName = Utility.getUniqueKey("GRP");
                // Walks DefaultView rather than Rows, so the view's sort and filter decide order
                // and membership.
                foreach (DataRowView row in table.DefaultView)
                {
                    radioItem = new RadioButtonItem(Convert.ToString(row[this.SelectedValuePath]), Convert.ToString(row[this.DisplayMemberPath]), mFontStyle, this.ItemMargin, groupName);
                    radioItem.OnValueChanged += new EventHandler<EventArgs>(nItem_OnValueChanged);
                    Items.Add(radioItem);
                    mPannel.Children.Add(radioItem.RadioButton);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so a failure mid-loop leaves the items added so
                // far in place.
                LogManager.WriteLog("RadioButtonList.SetDataTable", ex);
            }
            finally
            {
                this.Visibility = Visibility.Visible;
            }
        }

        private void nItem_OnValueChanged(object sender, EventArgs e)
        {
            if (OnValueChanged != null)
            {
                OnValueChanged(this, new EventArgs());
            }
        }

        public string SelectedValuePath { get; set; }

        public string DisplayMemberPath { get; set; }
        #endregion

        #region IBaseControl 成员

        public HorizontalAlignment HorizonAlign
        {
            get
            {
                return this.mHorizontalAlignment;
            }
            set
            {
                this.mHorizontalAlignment = value;
                // Aligns the panel of buttons inside the Border, not the Border itself.
                this.mPannel.HorizontalAlignment = value;
            }
        }

        public VerticalAlignment VerticalAlign
        {
            get
            {
                return this.mVerticalAlignment;
            }
            set
            {
                this.mVerticalAlignment = value;
                this.mPannel.VerticalAlignment = value;
            }
        }

        public Thickness ItemMargin
        {
            get; set;
        }

        public BaseControlModel Model
        {
            get
            {
                return this.mModel;
            }
        }
        public event EventHandler<EventArgs> OnValueChanged;
        #endregion

        #region Release

        /// <summary>
        /// Drops only the model reference; items and event handlers are left attached.
        /// </summary>
        public void Release()
        {
            this.mModel = null;
        }
        #endregion
    }

    /// <summary>
    /// 项目选择项目
    /// </summary>
    public class RadioButtonItem
    {
        #region Members
        private FontStyleEx mFontStyle;
        private TextBlock mBlock;
        private RadioButton mRadioButton;
        #endregion
        #region Constructors
        /// <summary>
        /// A RadioButton whose content is a TextBlock, so the font style can be applied to the text
        /// directly.
        /// </summary>
        public RadioButtonItem(string value, string text, FontStyleEx style, Thickness margin, string grpName)
        {
            this.RadioButton = new RadioButton();
            this.RadioButton.GroupName = grpName;
            this.RadioButton.Margin = margin;
            this.mBlock = new TextBlock();
            // mBlock must exist before Header is assigned, because Header writes straight into
            // mBlock.Text.
            this.RadioButton.Content = mBlock;
            this.mFontStyle = style;
            this.Value = value;
            this.Header = text;
            this.RadioButton.Checked += new RoutedEventHandler(CheckBox_CheckStatusChange);
            this.RadioButton.Unchecked += new RoutedEventHandler(CheckBox_CheckStatusChange);
            if (this.mFontStyle != null)
            {
                this.mFontStyle.PropertyChanged += new global::System.ComponentModel.PropertyChangedEventHandler(mFontStyle_PropertyChanged);
                this.setFontStyle();
                this.mBlock.Foreground = new SolidColorBrush(this.mFontStyle.Color.Color);
            }
        }

        private void mFontStyle_PropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {
            // "Color" swaps only the brush, "Font" reapplies all text settings, and any other
            // property name is ignored.
            switch (e.PropertyName)
            {
                case "Color":
                    this.mBlock.Foreground = new SolidColorBrush(this.mFontStyle.Color.Color);
                    break;
                case "Font":
                    this.setFontStyle();
                    break;
            }
        }
        private void setFontStyle()
        {
            this.mBlock.FontWeight = this.mFontStyle.FontWeight;
            this.mBlock.FontFamily = this.mFontStyle.FontFamily;
            this.mBlock.FontSize = this.mFontStyle.FontSize;
            this.mBlock.FontStyle = this.mFontStyle.FontStyle;
            // A new collection each time, so turning a flag off removes that decoration; both
            // lines can appear together.
            TextDecorationCollection tdc = new TextDecorationCollection();
            if (this.mFontStyle.StrikeLine == true)
                tdc.Add(TextDecorations.Strikethrough);
            if (this.mFontStyle.UnderLine == true)
                tdc.Add(TextDecorations.Underline);
            this.mBlock.TextDecorations = tdc;
        }

        private void CheckBox_CheckStatusChange(object sender, RoutedEventArgs e)
        {
            if (OnValueChanged != null)
            {
                OnValueChanged(this, new EventArgs());
            }
        }
        #endregion
        #region Properties

        public event EventHandler<EventArgs> OnValueChanged;
        public string Value { get; set; }
        /// <summary>
        /// Null is stored as an empty string.
        /// </summary>
        public string Header { get { return mBlock.Text; } set { mBlock.Text = null == value ? "" : value; } }
        public bool IsChecked
        {
            get
            {
                // Maps a null (indeterminate) IsChecked to false.
                return this.mRadioButton.IsChecked == true;
            }
            set
            {
                
                // Detaching this item's handlers around the assignment means setting IsChecked
                // from code raises no change event from this item.
                this.RadioButton.Checked -= new RoutedEventHandler(CheckBox_CheckStatusChange);
                this.RadioButton.Unchecked -= new RoutedEventHandler(CheckBox_CheckStatusChange);
                this.mRadioButton.IsChecked = value;
                this.RadioButton.Checked += new RoutedEventHandler(CheckBox_CheckStatusChange);
                this.RadioButton.Unchecked += new RoutedEventHandler(CheckBox_CheckStatusChange);
            }
        }
        public FontStyleEx FontStyle { get { return mFontStyle; } set { mFontStyle = value; } }
        public RadioButton RadioButton { get { return mRadioButton; } set { mRadioButton = value; } }
        #endregion
    }
}
