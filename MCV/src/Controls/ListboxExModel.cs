/*
 * Keeps a list box's value column, display column and selected value in model fields, and passes
 * each change on to the attached ListBoxEx whenever one is set. A control gets attached by the
 * constructor, by CreateControl (which also subscribes to SelectionChanged) or by WriteToElement,
 * and Release detaches it. ReadFromElement goes the other way and copies the live control's state
 * back into the fields so it can be serialized. SetDataTable binds a DataTable's default view,
 * picks fallback columns when the configured ones are missing, then reports the row count up the
 * parent chain. Linked-cell and init-cell values all flow through the SelectedValue setter.
 */
using System;
using System.Collections.Generic;
using MCV.Model;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
using MCV.MATRIX;
using System.Windows;
using System.Windows.Media;
using System.Data;
using System.Windows.Controls;
using MCV.Common;

namespace MCV.Controls
{
    /// <summary>
    /// Model for ListBoxEx. It reuses the combo box base and keeps the selected value and column
    /// names so they survive serialization.
    /// </summary>
    [XmlType]
    public class ListBoxExModel : ComboBoxBaseModel
    {
        /// <summary>
        /// The attached control. It stays null until one is attached and becomes null again after
        /// Release, which is why every setter and On*Updated method checks it first.
        /// </summary>
        private ListBoxEx mListBox;
        /// <summary>
        /// The last known selection in string form. It is what SelectedValue serializes.
        /// </summary>
        private string mSelectedValue;
        private string mSelectedValuePath;
        private string mDisplayMemberPath;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ListBoxExModel()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="ctl"></param>
        public ListBoxExModel(WorkSheet ws, IBaseControl ctl)
            : base(ws, ctl)
        {
            // This is null when ctl is not a ListBoxEx. In that case the setters only update the
            // fields.
            mListBox = ctl as ListBoxEx;
        }

        /// <summary>
        /// 选中的值属性
        /// </summary>
        [Browsable(false)]
        [XmlAttribute]
        public string SelectedValue
        {
            get { return mSelectedValue ; }
            set 
            { 
                mSelectedValue = value;
                if (mListBox != null)
                {
                    // Null is pushed as an empty string, so a null value clears the selection
                    // unless some row's value is "".
                    mListBox.SelectedValue = mSelectedValue != null ? mSelectedValue : "";
                }
            }
        }

        /// <summary>
        /// The value column is stored here rather than in the base and becomes the control's
        /// SelectedValuePath. SetDataTable may put a fallback on the control without changing this
        /// field.
        /// </summary>
        [Category("Data")]
        [XmlAttribute]
        public override string ValueColumnName
        {
            get { return mSelectedValuePath; }
            set
            {
                mSelectedValuePath = value;
                if (mListBox != null)
                {
                    mListBox.SelectedValuePath = mSelectedValuePath;
                }
            }
        }

        /// <summary>
        /// The display column works the same way as ValueColumnName but maps to DisplayMemberPath.
        /// </summary>
        [Category("Data")]
        [XmlAttribute]
        public override string DisplayColumnName
        {
            get { return mDisplayMemberPath; }
            set
            {
                mDisplayMemberPath = value;
                if (mListBox != null)
                {
                    mListBox.DisplayMemberPath = mDisplayMemberPath;
                }
            }
        }

        public override void setInitCellValue(string value)
        {
            // Going through the setter caches the value and pushes it to the control before
            // UpdateExcelLinkedCellValue is called.
            SelectedValue = value;
            UpdateExcelLinkedCellValue();
        }

        public override void setLinkedCellValue(string value)
        {
            SelectedValue = value;
        }

        public override string getLinkedCellValue()
        {
            // This returns an empty string both when no control is attached and when nothing is
            // selected, so the two cases can't be told apart.
            if (mListBox != null && mListBox.SelectedValue != null)
            {
                // The value is returned in its string form, whatever the value column type.
                return mListBox.SelectedValue.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// ReadOnly is a plain stored flag that is hidden from the property grid and not
        /// serialized. Nothing here applies it to the control.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public override bool ReadOnly { get; set; }

        #region Visual

        protected override void OnBorderUpdated()
        {
            if (mListBox != null)
            {
                mListBox.BorderThickness = BorderStyle.Border;
                mListBox.BorderBrush = new SolidColorBrush(BorderStyle.Color.Color);
            }                
        }

        protected override void OnFontStyleUpdated()
        {
            if (mListBox != null)
            {
                mListBox.setFontStyle(FontStyle);
            }
        }

        protected override void OnBackgroundColorUpdated()
        {
            if (mListBox != null) mListBox.Background = new SolidColorBrush(BackColor.Color);
        }

        /// <summary>
        /// Unlike CheckBoxList, this uses the list box's content alignment, so the alignment
        /// applies to the item contents.
        /// </summary>
        protected override void OnContentAlignmentUpdated()
        {
            if (mListBox != null)
            {
                mListBox.HorizontalContentAlignment = this.HorizontalAlignment;
                mListBox.VerticalContentAlignment = this.VerticalAlignment;
            }
        }

        #endregion

        #region Data

        public override void SetDataTable(DataTable table, bool isSelectedAll=false)
        {       
            try
            {
                // A null table clears the items, and the control's column paths stay as they were.
                if (table == null)
                {
                    mListBox.ItemsSource = null;
                }
                else
                {
                    string selectValue = this.mSelectedValuePath;
                    string displayValue = this.mDisplayMemberPath;
                    // Fallbacks are written only to the control, not to the model fields, so a
                    // saved model keeps the paths it was configured with.
                    if (string.IsNullOrEmpty(selectValue) || !table.Columns.Contains(selectValue))
                    {
                        // For example, a table with columns Code, Name and Price and no configured
                        // paths gets value Code and display Name. A table with only Id uses Id for
                        // both. A table with no columns changes neither path.
                        if (table.Columns.Count >= 1)
                        {
                            mListBox.SelectedValuePath = table.Columns[0].ColumnName;
                        }
                    }
                    if (string.IsNullOrEmpty(displayValue) || !table.Columns.Contains(displayValue))
                    {
                        // A single column is used for both value and display. Otherwise column 1
                        // is displayed.
                        if (table.Columns.Count == 1)
                        {
                            mListBox.DisplayMemberPath = table.Columns[0].ColumnName;
                        }
                        else if (table.Columns.Count > 1)
                        {
                            mListBox.DisplayMemberPath = table.Columns[1].ColumnName;
                        }
                        
                    }
                    // When a configured path exists in the table, this method writes nothing to
                    // the control, so the path last pushed by the ValueColumnName or
                    // DisplayColumnName setter is used.
                    mListBox.ItemsSource = table.DefaultView;
                }

                if (table != null)
                {
                    // This requires a parent chain and runs only for non-null tables. Any failure
                    // is logged, not rethrown.
                    Parent.Parent.NotifyOnDataBindEnd(new DataBindEndArgs(this, table.Rows.Count));
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("ComboBoxEx.SetDataTable()", ex);
            }
        }

        #endregion

        public override string NameRule
        {
            get { return "ComboBox"; }
        }

        #region Methods

        /// <summary>
        /// This is the reverse of WriteToElement and pulls the live control's selection, columns,
        /// border, background, font and alignment into the model before it is saved.
        /// </summary>
        public override void ReadFromElement()
        {
            base.ReadFromElement();
            if (mListBox != null)
            {
                // The selected value is kept in its string form, as in getLinkedCellValue.
                mSelectedValue = mListBox.SelectedValue != null ? mListBox.SelectedValue.ToString() : null;
                mDisplayMemberPath = mListBox.DisplayMemberPath;
                mSelectedValuePath = mListBox.SelectedValuePath;
                if (mListBox.BorderBrush is SolidColorBrush)
                {
                    BorderStyle.Color = new ColorEx((mListBox.BorderBrush as SolidColorBrush).Color);
                }
                BorderStyle.Border = mListBox.BorderThickness;
                if (mListBox.Background is SolidColorBrush)
                {
                    BackColor = new ColorEx((mListBox.Background as SolidColorBrush).Color);
                }
                FontStyle = mListBox.getFontStyle();
                UpdateContentAlignment(mListBox.HorizontalContentAlignment, mListBox.VerticalContentAlignment);
            }
        }

        public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
        {
            mListBox = control as ListBoxEx;
            base.WriteToElement(wb, ws, control);

            // This must run after mListBox is assigned, otherwise the selection is not pushed to
            // the new control.
            SelectedValue = mSelectedValue;

            // Here the saved column paths are copied onto the control directly, bypassing the
            // property setters.
            mListBox.DisplayMemberPath = mDisplayMemberPath;
            mListBox.SelectedValuePath = mSelectedValuePath;
        }

        /// <summary>
        /// The base runs first. The control is built only when none exists yet, so the handler is
        /// subscribed once per model.
        /// </summary>
        public override IBaseControl CreateControl()
        {
            base.CreateControl();
            if (Control == null)
            {
                mListBox = new ListBoxEx(this);
                Control = mListBox;
                mListBox.SelectionChanged += new SelectionChangedEventHandler(mComBoBox_SelectionChanged);
            }
            return Control;
        }

        /// <summary>
        /// Any exception, including one from a missing parent chain, is logged instead of being
        /// thrown to WPF.
        /// </summary>
        void mComBoBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The selection is cached only when a linked cell is set. A null selection keeps
                // the previous mSelectedValue.
                if (!string.IsNullOrEmpty(LinkedCell))
                {
                    string item = "";
                    if (mListBox.SelectedValue != null)
                    {
                        item = mListBox.SelectedValue.ToString();
                        mSelectedValue = item;
                    }
                    List<IRangeValue> list = new List<IRangeValue>();
                    list.Add(new RangeValue(LinkedCell, item));
                    IWorkBookView worksheet = Parent.Parent.WorkBookView;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("ListBoxExModel.SelectionChanged", ex);
            }
        }

        #endregion

        #region 业务定制化

        public override UserConditionModel getUserCondition()
        {
            UserConditionModel model = new UserConditionModel();
            model.NAME = this.Name;
            model.CAPTION = this.Description;
            // DISPVALUE is never filled here; VALUES[0] holds the selected value.
            model.VALUES = new string[1];
            // This is an empty string when no control is attached or nothing is selected.
            model.VALUES[0] = getLinkedCellValue();
            return model;
        }

        public override void setUserCondition(UserConditionModel model)
        {
            if (mListBox != null)
            {
            }
        }

        #endregion

        /// <summary>
        /// Clearing mListBox after releasing it means later setter calls only update the model
        /// fields.
        /// </summary>
        public override void Release()
        {
            base.Release();
            if (mListBox != null) { mListBox.Release();mListBox = null; }
        }
    }
}
