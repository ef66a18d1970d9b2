/*
 * Holds the serializable settings of a check box list and drives the CheckBoxList control built
 * from them. CreateControl, WriteToElement or the two-argument constructor attach the control.
 * After that, property setters and the OnXxxUpdated overrides push border, font, background,
 * alignment, column paths and item margin into it, while ReadFromElement copies the control's
 * visual state back. A user toggle on the control runs ExcuteDefaultAction with the ';'-joined
 * checked values. setInitCellValue, setLinkedCellValue and SetDataTable use the control without a
 * null check, so a control must be attached before they are called.
 */
using System;
using System.Xml.Serialization;
using MCV.Model;
using System.ComponentModel;
using System.Data;
using MCV.MATRIX;
using System.Windows;
using MCV.Collection;
using System.Windows.Media;
using System.Drawing.Design;
using MCV.Common;

namespace MCV.Controls
{
   [XmlType]
    public class CheckBoxListModel : DataSourceControlModel, IInitCellSupport, ILinkedCellSupport, IAfterRefreshSupport, IMacroCallSupport
    {
        /// <summary>
        /// The attached control; it stays null until CreateControl, WriteToElement or the
        /// two-argument constructor sets it, and Release clears it.
        /// </summary>
        CheckBoxList mCheckBoxList;

        private string mInitCell;
        private string mLinkedCell;
        private string mAfterRefresh;
        private string mMacro;
        private bool mMacroSkipFlag = false;

        private string mSelectedValuePath;
        private string mDisplayMemberPath;
        /// <summary>
        /// Saved as an XML element and turned into a Thickness when pushed to the control.
        /// </summary>
        private Margin mItemMargin;
        
        /// <summary>
        /// 构造函数
        /// </summary>
        public CheckBoxListModel()
        {
            // Defaults for a new control: 100 by 23, black text aligned middle-left and a one-unit
            // dark gray border. The item margin matches the control's own default of 3,2,0,0.
            Width = 100;
            Height = 23;
            MinHeight = 0;
            MinWidth = 0;

            FontStyle.Color = new ColorEx(Colors.Black);
            this.ContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;

            BorderStyle.Border = new Thickness(1);
            BorderStyle.Color = new ColorEx(Colors.DarkGray);

            mItemMargin = new Margin(3, 2, 0, 0);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="ctl"></param>
        public CheckBoxListModel(WorkSheet ws, IBaseControl ctl)
            : base(ws, ctl)
        {
             // A control of another type leaves the field null, so the update hooks below do
             // nothing.
             mCheckBoxList= ctl as CheckBoxList;
        }

        /// <summary>
        /// 重新设置控件的边框属性
        /// </summary>
        protected override void OnBorderUpdated()
        {
            if (mCheckBoxList != null)
            {
                mCheckBoxList.BorderThickness = BorderStyle.Border;
                mCheckBoxList.BorderBrush = new SolidColorBrush(BorderStyle.Color.Color);
            }
        }

        protected override void OnFontStyleUpdated()
        {
            if (mCheckBoxList != null)
            {
                mCheckBoxList.setFontStyle(FontStyle);
            }
        }

        protected override void OnBackgroundColorUpdated()
        {
            if (mCheckBoxList != null) mCheckBoxList.Background = new SolidColorBrush(BackColor.Color);
        }

        protected override void OnContentAlignmentUpdated()
        {
            if (mCheckBoxList != null)
            {
                mCheckBoxList.HorizonAlign = this.HorizontalAlignment;
                mCheckBoxList.VerticalAlign = this.VerticalAlignment;
            }
        }

        #region Properties

        /// <summary>
        /// 绑定数据源名称
        /// </summary>
        [Category("Data")]
        [Editor(typeof(MCV.Model.Converter.DataSourceEditor), typeof(UITypeEditor))]
        [Browsable(false)]
        [XmlIgnore]
        public string DataSourceName
        {
            get
            {
                // Shows the data source's Description, falling back to its Name; it is empty when
                // no source is bound.
                if (this._DataSource != null)
                {
                    return (string.IsNullOrEmpty(this._DataSource.Description) ? this._DataSource.Name : this._DataSource.Description);
                }
                return string.Empty;
            }
            set
            {
                // Only a null or empty value has an effect, which unbinds the data source; any
                // other value is ignored.
                if (string.IsNullOrEmpty(value))
                {
                    this._DataSource = null;
                }
            }
        }

        /// <summary>
        /// 初始值设定位置
        /// </summary>
        [Category("Basic")]
        [Editor(typeof(MCV.Model.Converter.ExcelRangeNameEditor), typeof(UITypeEditor))]
        [XmlAttribute]
        public string InitCell
        {
            get { return mInitCell; }
            set { mInitCell = value; }
        }

        /// <summary>
        /// 初始化ControlSet,将对应的Value值设置到指定的L值
        /// </summary>
        /// <param name="value"></param>
        public void setInitCellValue(string value)
        {
            // Checks the items named in the ';'-separated value, then writes the result to the
            // linked cell here, because setValues raises no change event.
            mCheckBoxList.setValues(value);
            UpdateExcelLinkedCellValue();
        }

        /// <summary>
        /// 关联的单元格
        /// </summary>
        [Category("Basic")]
        [Editor(typeof(MCV.Model.Converter.ExcelLinkedCellAddressEditor), typeof(UITypeEditor))]
        [XmlAttribute]
        public string LinkedCell
        {
            get { return mLinkedCell; }
            set { mLinkedCell = value; }
        }

        public void setLinkedCellValue(string value)
        {
            // Neither writes back nor runs the default action, since setValues raises no change
            // event.
            mCheckBoxList.setValues(value);
        }

        public string getLinkedCellValue()
        {
            return mCheckBoxList.getValues();
        }

        /// <summary>
        /// 关联的需要重新计算的元素名称
        /// </summary>
        [Category("Behavior")]
        [Editor(typeof(MCV.Model.Converter.AfterRefreshSelector), typeof(UITypeEditor))]
        [XmlAttribute]
        public string LinkedControl
        {
            get { return mAfterRefresh; }
            set { mAfterRefresh = value; }
        }

        /// <summary>
        /// 关联的宏代码
        /// </summary>
        [Category("Behavior")]
        [Editor(typeof(MCV.Model.Converter.MacroNameEditor), typeof(UITypeEditor))]
        [XmlAttribute]
        public string Macro
        {
            get { return mMacro; }
            set { mMacro = value; }
        }

        /// <summary>
        /// 宏命令执行过程中跳过该控件的AutoSet功能
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool MacroSkipFlag
        {
            // A runtime-only flag: XmlIgnore keeps it out of the saved layout and Browsable(false)
            // keeps it out of the property grid.
            get { return mMacroSkipFlag; }
            set { mMacroSkipFlag = value; }
        }

        [Browsable(false)]
        [Category("Data")]
        [Editor(typeof(MCV.Model.Converter.DataSourceColumnSelector),typeof(UITypeEditor))]
        [XmlAttribute]
        public string SelectedValuePath
        {
            get { return mSelectedValuePath; }
            set 
            { 
                // The value is stored even when no control exists and is pushed when one does. The
                // control's SetDataTable may replace its own copy when the column is missing, and
                // that does not update this field.
                mSelectedValuePath = value;
                if (mCheckBoxList != null)
                {
                    mCheckBoxList.SelectedValuePath = mSelectedValuePath;
                }
            }
        }

        [Category("Data")]
        [Browsable(false)]
        [Editor(typeof(MCV.Model.Converter.DataSourceColumnSelector), typeof(UITypeEditor))]
        [XmlAttribute]
        public string DisplayMemberPath
        {
            get { return mDisplayMemberPath; }
            set 
            { 
                mDisplayMemberPath = value;
                if (mCheckBoxList != null)
                {
                    mCheckBoxList.DisplayMemberPath = mDisplayMemberPath;
                }
            }
        }

        [Category("Data")]
        [Browsable(false)]
        [XmlAttribute]
        public override bool DisplayAll
        {
             // Overridden only to attach Browsable, Category and XmlAttribute; both accessors
             // defer to the base.
             get
            {
                return base.DisplayAll;
            }
            set
            {
                 base.DisplayAll = value;
            }
        }

        /// <summary>
        /// 复选框的属性
        /// </summary>
        [Category("Design")]
        [XmlElement]
        public Margin ItemMargin
        {
            get { return mItemMargin; }
            set 
            { 
                mItemMargin = value;
                if (mCheckBoxList != null)
                {
                    // Null falls back to the control's default margin of 3,2,0,0. The new margin
                    // reaches only items built by the next SetDataTable.
                    if (mItemMargin != null)
                    {
                        mCheckBoxList.ItemMargin = mItemMargin.getThickness();
                    }
                    else
                    {
                        mCheckBoxList.ItemMargin = new Thickness(3,2,0,0);
                    }
                }
            }
        }

        

        public override string NameRule
        {
            get { return "CheckBoxList"; }
        }
        #endregion

        #region Methods

        public override void ReadFromElement()
        {
            base.ReadFromElement();
            if (mCheckBoxList != null)
            {
                // Colors are read back only from solid brushes; other brush types leave the
                // model's colors unchanged.
                if (mCheckBoxList.BorderBrush is SolidColorBrush)
                {
                    BorderStyle.Color = new ColorEx((mCheckBoxList.BorderBrush as SolidColorBrush).Color);
                }
                BorderStyle.Border = mCheckBoxList.BorderThickness;
                if (mCheckBoxList.Background is SolidColorBrush)
                {
                    BackColor = new ColorEx((mCheckBoxList.Background as SolidColorBrush).Color);
                }
                // Takes the control's style object by reference, so the model and the control then
                // share one FontStyleEx.
                FontStyle = mCheckBoxList.getFontStyle();

                UpdateContentAlignment(mCheckBoxList.HorizonAlign, mCheckBoxList.VerticalAlign);
            }
        }

        public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
        {
            // Assigned before anything else so that the ItemMargin setter below, and any update
            // hook run in between, target this control.
            mCheckBoxList = control as CheckBoxList;
            base.WriteToElement(wb, ws, control);

            // Assigning the property to itself runs the setter again, which pushes the stored
            // margin into the newly attached control.
            this.ItemMargin = mItemMargin;
        }

        public override IBaseControl CreateControl()
        {
            // A control created by the base is kept. Only when none exists is a CheckBoxList built
            // and its change event wired, so the subscription is made once per control built here.
            base.CreateControl();
            if (Control == null)
            {
                mCheckBoxList = new CheckBoxList(this);
                Control = mCheckBoxList;
                mCheckBoxList.OnValueChanged += new EventHandler<EventArgs>(mCheckBoxList_OnValueChanged);
            }
            return Control;
        }

        void mCheckBoxList_OnValueChanged(object sender, EventArgs e)
        {
            // User toggles arrive here; the argument is the ';'-joined checked values.
            this.ExcuteDefaultAction(this.getLinkedCellValue());
        }

        /// <summary>
        /// 绑定数据源
        /// </summary>
        /// <param name="table"></param>
        public override void SetDataTable(DataTable table, bool isSelectedAll = false)
        {
            // Rebinding discards the previous items, and their checked states are not carried
            // over.
            mCheckBoxList.SetDataTable(table);
            if (table != null)
            {
                // The bind-end notice carries table.Rows.Count, the full row count; no notice is
                // sent for a null table.
                Parent.Parent.NotifyOnDataBindEnd(new DataBindEndArgs(this, table.Rows.Count));
            }
        }

        public override void Release()
        {
            base.Release();
            if (mCheckBoxList != null)
            {
                mCheckBoxList.Release();
                mCheckBoxList = null;
            }
        }

        #endregion

        #region 业务定制化

        public override void BindPropertyCollection(KeyValueCollection props, MCV.MATRIX.IControlHostView ControlHost=null)
        {
            // Missing keys default to empty strings, and LinkedControl is read from the
            // "AfterRefresh" key.
            base.BindPropertyCollection(props, null);
            InitCell = props.getValue("InitCell", "");
            LinkedCell = props.getValue("LinkedCell", "");
            this.LinkedControl = props.getValue("AfterRefresh", "");
            this.Macro = props.getValue("Macro", "");
            this.LinkedControl = props.getValue("AfterRefresh", "");
        }

        public override UserConditionModel getUserCondition()
        {
            UserConditionModel model = new UserConditionModel();
            model.NAME = this.Name;
            model.CAPTION = this.Description;
            // DISPVALUE and the single VALUES entry hold the same ';'-joined string, for example
            // "A;C". Without a control, DISPVALUE keeps whatever value the new model starts with.
            if (mCheckBoxList != null) model.DISPVALUE = this.mCheckBoxList.getValues();
            model.VALUES = new string[1];
            model.VALUES[0] = model.DISPVALUE;
            return model;
        }

        public override void setUserCondition(UserConditionModel model)
        {
            if (mCheckBoxList != null)
            {
                // setValues raises no change event, so the default action is run here with the
                // restored value; nothing happens when no control is attached.
                this.mCheckBoxList.setValues(model.DISPVALUE);
                this.ExcuteDefaultAction(model.DISPVALUE);
            }
        }

        #endregion
    }
}
