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
    /// Model for ComboBoxEx, a plain drop-down list filled from its data source. It keeps the
    /// selected value and column names so they survive serialization.
    /// </summary>
    [XmlType]
    public class ComboBoxExModel : ComboBoxBaseModel
    {
        private ComboBoxEx mComboBox;
        private string mSelectedValue;
        private string mSelectedValuePath;
        private string mDisplayMemberPath;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ComboBoxExModel()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="ctl"></param>
        public ComboBoxExModel(WorkSheet ws, IBaseControl ctl)
            : base(ws, ctl)
        {
            mComboBox = ctl as ComboBoxEx;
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
                if (mComboBox != null)
                {
                    // Null is pushed as an empty string, so a null value clears the selection
                    // unless some row's value is "".
                    mComboBox.SelectedValue = mSelectedValue != null ? mSelectedValue : "";
                }
            }
        }

        [Category("Data")]
        [XmlAttribute]
        public override string ValueColumnName
        {
            get { return mSelectedValuePath; }
            set
            {
                mSelectedValuePath = value;
                if (mComboBox != null)
                {
                    mComboBox.SelectedValuePath = mSelectedValuePath;
                }
            }
        }

        [Category("Data")]
        [XmlAttribute]
        public override string DisplayColumnName
        {
            get { return mDisplayMemberPath; }
            set
            {
                mDisplayMemberPath = value;
                if (mComboBox != null)
                {
                    mComboBox.DisplayMemberPath = mDisplayMemberPath;
                }
            }
        }

        public override void setInitCellValue(string value)
        {
            SelectedValue = value;
            UpdateExcelLinkedCellValue();
        }

        public override void setLinkedCellValue(string value)
        {
            SelectedValue = value;
        }

        public override string getLinkedCellValue()
        {
            if (mComboBox != null && mComboBox.SelectedValue != null)
            {
                // The value is returned in its string form, whatever the value column type.
                return mComboBox.SelectedValue.ToString();
            }
            return string.Empty;
        }

        [Browsable(false)]
        [XmlIgnore]
        public override bool ReadOnly { get; set; }

        #region Visual

        protected override void OnBorderUpdated()
        {
            if (mComboBox != null)
            {
                mComboBox.BorderThickness = BorderStyle.Border;
                mComboBox.BorderBrush = new SolidColorBrush(BorderStyle.Color.Color);
            }                
        }

        protected override void OnFontStyleUpdated()
        {
            if (mComboBox != null)
            {
                mComboBox.setFontStyle(FontStyle);
            }
        }

        protected override void OnBackgroundColorUpdated()
        {
            if (mComboBox != null) mComboBox.Background = new SolidColorBrush(BackColor.Color);
        }

        protected override void OnContentAlignmentUpdated()
        {
            if (mComboBox != null)
            {
                mComboBox.HorizontalContentAlignment = this.HorizontalAlignment;
                mComboBox.VerticalContentAlignment = this.VerticalAlignment;
            }
        }

        #endregion

        #region Data

        public override void SetDataTable(DataTable table, bool isSelectedAll=false)
        {       
            try
            {
                if (table == null)
                {
                    mComboBox.ItemsSource = null;
                }
                else
                {
                    string selectValue = this.mSelectedValuePath;
                    string displayValue = this.mDisplayMemberPath;
                    // Fallbacks are written only to the control, not to the model fields, so a
                    // saved model keeps the paths it was configured with.
                    if (string.IsNullOrEmpty(selectValue) || !table.Columns.Contains(selectValue))
                    {
                        if (table.Columns.Count >= 1)
                        {
                            mComboBox.SelectedValuePath = table.Columns[0].ColumnName;
                        }
                    }
                    if (string.IsNullOrEmpty(displayValue) || !table.Columns.Contains(displayValue))
                    {
                        // A single column is used for both value and display. Otherwise column 1
                        // is displayed.
                        if (table.Columns.Count == 1)
                        {
                            mComboBox.DisplayMemberPath = table.Columns[0].ColumnName;
                        }
                        else if (table.Columns.Count > 1)
                        {
                            mComboBox.DisplayMemberPath = table.Columns[1].ColumnName;
                        }
                        
                    }
                    mComboBox.ItemsSource = table.DefaultView;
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

        public override void ReadFromElement()
        {
            base.ReadFromElement();
            if (mComboBox != null)
            {
                // The selected value is kept in its string form, as in getLinkedCellValue.
                mSelectedValue = mComboBox.SelectedValue != null ? mComboBox.SelectedValue.ToString() : null;
                mDisplayMemberPath = mComboBox.DisplayMemberPath;
                mSelectedValuePath = mComboBox.SelectedValuePath;
                if (mComboBox.BorderBrush is SolidColorBrush)
                {
                    BorderStyle.Color = new ColorEx((mComboBox.BorderBrush as SolidColorBrush).Color);
                }
                BorderStyle.Border = mComboBox.BorderThickness;
                if (mComboBox.Background is SolidColorBrush)
                {
                    BackColor = new ColorEx((mComboBox.Background as SolidColorBrush).Color);
                }
                FontStyle = mComboBox.getFontStyle();
                UpdateContentAlignment(mComboBox.HorizontalContentAlignment, mComboBox.VerticalContentAlignment);
            }
        }

        public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
        {
            mComboBox = control as ComboBoxEx;
            base.WriteToElement(wb, ws, control);

            // This must run after mComboBox is assigned, otherwise the selection is not pushed to
            // the new control.
            SelectedValue = mSelectedValue;

            mComboBox.DisplayMemberPath = mDisplayMemberPath;
            mComboBox.SelectedValuePath = mSelectedValuePath;
        }

        public override IBaseControl CreateControl()
        {
            base.CreateControl();
            if (Control == null)
            {
                mComboBox = new ComboBoxEx(this);
                Control = mComboBox;
                mComboBox.SelectionChanged += new SelectionChangedEventHandler(mComBoBox_SelectionChanged);
            }
            return Control;
        }

        void mComBoBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A cleared selection keeps the previous value.
                if (mComboBox.SelectedValue != null)
                {
                    mSelectedValue = mComboBox.SelectedValue.ToString();
                    ControlValue = mSelectedValue;
                    ExcuteDefaultAction(mSelectedValue);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("ComboBoxExModel.SelectionChanged", ex);
            }
        }

        #endregion

        #region 业务定制化

        public override UserConditionModel getUserCondition()
        {
            UserConditionModel model = new UserConditionModel();
            model.NAME = this.Name;
            model.CAPTION = this.Description;
            model.DISPVALUE = getLinkedCellValue();
            model.VALUES = new string[] { model.DISPVALUE };
            return model;
        }

        public override void setUserCondition(UserConditionModel model)
        {
            if (mComboBox != null && model != null && model.VALUES.Length > 0)
            {
                SelectedValue = model.VALUES[0];
            }
        }

        #endregion

        public override void Release()
        {
            base.Release();
            if (mComboBox != null) { mComboBox.Release();mComboBox = null; }
        }
    }
}
