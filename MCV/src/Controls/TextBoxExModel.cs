using System;
using System.ComponentModel;
using System.Windows.Media;
using System.Xml.Serialization;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Collection;
using MCV.Common;
using MCV.Model;

namespace MCV.Controls
{
    /// <summary>
    /// Model of a text input: its text is the control value, written to the linked cell when the
    /// user commits it. The number, mask and text-area models shape the same box.
    /// </summary>
    [XmlType]
    public class TextBoxExModel : BaseInputControlModel, IMacroCallSupport, INotNullSupport
    {
        protected TextBoxEx mTextBox;
        private bool mReadOnly;
        private int mTabIndex;

        public TextBoxExModel()
            : base()
        {
            BackColor = new ColorEx(Colors.White);
        }

        [Category("Design")]
        [XmlAttribute]
        public override bool ReadOnly
        {
            get { return mReadOnly; }
            set
            {
                mReadOnly = value;
                if (mTextBox != null) mTextBox.IsReadOnly = value;
            }
        }

        [Category("Design")]
        [XmlAttribute]
        public int TabIndex
        {
            get { return mTabIndex; }
            set
            {
                mTabIndex = value;
                if (mTextBox != null) mTextBox.TabIndex = value;
            }
        }

        [Category("Behavior")]
        [XmlAttribute]
        public string Macro { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public bool MacroSkipFlag { get; set; } = true;

        [Category("Basic")]
        [XmlAttribute]
        public bool NotNull { get; set; }

        public override string NameRule
        {
            get { return "TextBox"; }
        }

        public bool CheckNotNull()
        {
            return !NotNull || !string.IsNullOrEmpty(getLinkedCellValue());
        }

        /// <summary>
        /// Shapes a new box for this kind of input; the text box takes it as it is.
        /// </summary>
        protected virtual void SetupTextBox(TextBoxEx box)
        {
        }

        public override IBaseControl CreateControl()
        {
            base.CreateControl();
            if (Control == null)
            {
                mTextBox = new TextBoxEx(this);
                SetupTextBox(mTextBox);
                Control = mTextBox;
                mTextBox.OnValueChanged += mTextBox_OnValueChanged;
            }
            return Control;
        }

        private void mTextBox_OnValueChanged(object sender, EventArgs e)
        {
            ControlValue = getLinkedCellValue();
            ExcuteDefaultAction(ControlValue);
        }

        public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
        {
            mTextBox = control as TextBoxEx;
            if (mTextBox != null)
            {
                base.WriteToElement(wb, ws, control);
                mTextBox.MaskValue = ControlValue;
                ReadOnly = mReadOnly;
                TabIndex = mTabIndex;
            }
        }

        public override void ReadFromElement()
        {
            base.ReadFromElement();
            if (mTextBox != null)
            {
                ControlValue = getLinkedCellValue();
                if (mTextBox.BorderBrush is SolidColorBrush)
                {
                    BorderStyle.Color = new ColorEx((mTextBox.BorderBrush as SolidColorBrush).Color);
                }
                BorderStyle.Border = mTextBox.BorderThickness;
                if (mTextBox.Background is SolidColorBrush)
                {
                    BackColor = new ColorEx((mTextBox.Background as SolidColorBrush).Color);
                }
                FontStyle = mTextBox.getFontStyle();
                UpdateContentAlignment(mTextBox.HorizontalContentAlignment, mTextBox.VerticalContentAlignment);
            }
        }

        public override void setInitCellValue(string value)
        {
            setLinkedCellValue(value);
            UpdateExcelLinkedCellValue();
        }

        public override void setLinkedCellValue(string value)
        {
            ControlValue = value;
            if (mTextBox != null) mTextBox.MaskValue = value;
        }

        public override string getLinkedCellValue()
        {
            return mTextBox != null ? mTextBox.MaskValue : ControlValue;
        }

        protected override void OnBorderUpdated()
        {
            if (mTextBox != null)
            {
                mTextBox.BorderThickness = BorderStyle.Border;
                mTextBox.BorderBrush = new SolidColorBrush(BorderStyle.Color.Color);
            }
        }

        protected override void OnFontStyleUpdated()
        {
            if (mTextBox != null) mTextBox.setFontStyle(FontStyle);
        }

        protected override void OnBackgroundColorUpdated()
        {
            if (mTextBox != null) mTextBox.Background = new SolidColorBrush(BackColor.Color);
        }

        protected override void OnContentAlignmentUpdated()
        {
            if (mTextBox != null)
            {
                mTextBox.HorizontalContentAlignment = HorizontalAlignment;
                mTextBox.VerticalContentAlignment = VerticalAlignment;
            }
        }

        public override void BindPropertyCollection(KeyValueCollection props, MATRIX.IControlHostView ControlHost = null)
        {
            base.BindPropertyCollection(props, ControlHost);
            NotNull = props.getValue("NotNull", "") == "y";
            ReadOnly = props.getValue("ReadOnly", "") == "y";
        }

        public override UserConditionModel getUserCondition()
        {
            UserConditionModel model = new UserConditionModel();
            model.NAME = Name;
            model.CAPTION = string.IsNullOrEmpty(Description) ? Name : Description;
            model.DISPVALUE = getLinkedCellValue();
            model.VALUES = new string[] { model.DISPVALUE };
            return model;
        }

        public override void setUserCondition(UserConditionModel model)
        {
            try
            {
                string value = model.VALUES.Length > 0 ? model.VALUES[0] : model.DISPVALUE;
                setLinkedCellValue(value);
                ExcuteDefaultAction(value);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public override void Release()
        {
            base.Release();
            if (mTextBox != null)
            {
                mTextBox.OnValueChanged -= mTextBox_OnValueChanged;
                mTextBox.Release();
                mTextBox = null;
            }
        }
    }
}
