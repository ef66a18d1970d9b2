using MCV.Model;
using MCV.Model.Converter;
using System;
using System.Windows;
using System.Drawing.Design;
using System.ComponentModel;
using System.Xml.Serialization;
using IXRIRIA.ZENRELIO.Core.Util;

namespace MCV.Controls
{
    /// <summary>
    /// Model for a radio button: radio buttons with the same GroupName exclude each other, and the
    /// linked-cell value is CheckValue while the button is checked (UnCheckValue when not).
    /// </summary>
    [XmlType]
    public class RadioButtonModel : BaseInputControlModel, IMacroCallSupport, ILanguageSupport
    {
        private RadioButtonEx mRadioButton;

        /// <summary>
        /// Set while the model changes the control itself.
        /// </summary>
        private bool _updating;

        public RadioButtonModel()
            : base()
        {
            Width = 100;
            
            Height = 23;
            
            MinHeight = 0;
            
            MinWidth = 0;

            FontStyle.Color = new ColorEx(System.Windows.Media.Colors.Black);
            
            ContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;

            Text = "RadioButton";

            BorderStyle.Border = new Thickness(0);
            
            BorderStyle.Color = new ColorEx(System.Windows.Media.Colors.DarkGray);

            BackColor = new ColorEx(System.Windows.Media.Colors.Transparent);
        }

        public RadioButtonModel(WorkSheet ws, IBaseControl ctl)
            : base(ws, ctl)
        {
            mRadioButton = ctl as RadioButtonEx;
        }

        /// <summary>
        /// Unhooks the change handler so programmatic state changes do not run the default action
        /// or macros; must be paired with EndValueChange.
        /// </summary>
        private void BeginValueChange()
        {
            _updating = true;
            if (mRadioButton != null)
            {
                mRadioButton.OnCheckValueChanged -= mRadioButtonEx_OnCheckValueChanged;
            }
        }

        private void EndValueChange()
        {
            _updating = false;
            if (mRadioButton != null)
            {
                // Re-subscribes unconditionally; calling this without a matching Begin would
                // attach the handler twice and fire it twice per click.
                mRadioButton.OnCheckValueChanged += mRadioButtonEx_OnCheckValueChanged;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override bool ReadOnly { get; set; }

        #region Properties

        [Category("Data")]
        [XmlAttribute]
        public string Text
        {
            get { return mText; }
            set
            {
                mText = value;

                if (mRadioButton != null)
                {
                    mRadioButton.Text = (mText == null ? "" : mText);
                }
            }
        }

        private string mText;

        [Category("Data")]
        [XmlAttribute]
        public string GroupName
        {
            get { return mGroupName; }
            set
            {
                mGroupName = value;
                if (mRadioButton != null)
                {
                    mRadioButton.GroupName = mGroupName;
                }
            }
        }

        private string mGroupName;

        [Category("Data")]
        [Browsable(false)]
        [XmlAttribute]
        public bool Checked
        {
            get { return mChecked; }
            set
            {
                mChecked = value;
                if (mRadioButton != null)
                {
                    // The control is updated with events suppressed, so setting Checked never
                    // triggers the default action.
                    BeginValueChange();
                    mRadioButton.IsChecked = value;
                    EndValueChange();
                }
            }
        }

        private bool mChecked;

        [Category("Data")]
        [XmlAttribute]
        public string CheckValue
        {
            get { return mCheckValue; }
            set 
            {
                mCheckValue = value;
            }
        }
        private string mCheckValue;

        [Category("Data")]
        [XmlAttribute]
        public string UnCheckValue
        {
            get { return mUnCheckValue; }
            set { 
                mUnCheckValue = value;
            }
        }
        private string mUnCheckValue;

        private int mTapIndex = 0;
        [Category("Design")]
        [XmlAttribute]
        public int TabIndex
        {
            get { return mTapIndex; }
            set
            {
                mTapIndex = value;
                if (mRadioButton != null)
                {
                    mRadioButton.TabIndex = mTapIndex;
                }
            }
        }

        #endregion

        protected override void OnBorderUpdated()
        {
            if (mRadioButton != null)
            {
                mRadioButton.BorderThickness = BorderStyle.Border;
                mRadioButton.BorderBrush = new System.Windows.Media.SolidColorBrush(BorderStyle.Color.Color);
            }
        }

        protected override void OnFontStyleUpdated()
        {
            if (mRadioButton != null)
            {
                mRadioButton.setFontStyle(FontStyle);
            }
        }

        protected override void OnBackgroundColorUpdated()
        {
            if (mRadioButton != null) mRadioButton.Background = new System.Windows.Media.SolidColorBrush(BackColor.Color);
        }

        protected override void OnContentAlignmentUpdated()
        {
            if (mRadioButton != null)
            {
                mRadioButton.TextHorizontalAlignment = HorizontalAlignment;
                mRadioButton.TextVerticalAlignment = VerticalAlignment;
            }
        }

        public override void setInitCellValue(string value)
        {
            if (mRadioButton != null)
            {
                BeginValueChange();
                // Checked only when the value equals CheckValue exactly (ordinal, case-sensitive);
                // any other value, including UnCheckValue or null, unchecks.
                mRadioButton.IsChecked = value == mCheckValue;
                EndValueChange();

                // Unlike setLinkedCellValue, the init path writes the resulting value back to the
                // linked cell.
                UpdateExcelLinkedCellValue();
            }
        }

        public override void setLinkedCellValue(string value)
        {
            if (mRadioButton != null)
            {
                BeginValueChange();
                mRadioButton.IsChecked = value == mCheckValue;
                EndValueChange();
            }
        }

        public override string getLinkedCellValue()
        {    
            // Falls back to the stored flag when no control is attached; the control's state wins
            // otherwise.
            bool ret = Checked;
            if (mRadioButton != null)
            {
                ret = mRadioButton.IsChecked; 
            }
            // Either value may be null if not configured.
            return ret ? mCheckValue : mUnCheckValue;
        }

        public override string NameRule
        {
            get { return "RadioButton"; }
        }

        public override void ReadFromElement()
        {
            base.ReadFromElement();

            if (mRadioButton != null)
            {
                mText = mRadioButton.Text;
                if (mRadioButton.BorderBrush is System.Windows.Media.SolidColorBrush)
                {
                    BorderStyle.Color = new ColorEx((mRadioButton.BorderBrush as System.Windows.Media.SolidColorBrush).Color);
                }

                BorderStyle.Border = mRadioButton.BorderThickness;

                if (mRadioButton.Background is System.Windows.Media.SolidColorBrush)
                {
                    BackColor = new ColorEx((mRadioButton.Background as System.Windows.Media.SolidColorBrush).Color);
                }

                FontStyle = mRadioButton.getFontStyle();

                // Sets the field directly to avoid the Checked setter pushing the value back into
                // the control.
                mChecked = mRadioButton.IsChecked;
                UpdateContentAlignment(mRadioButton.TextHorizontalAlignment,mRadioButton.TextVerticalAlignment);
            }
        }

        public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
        {
            mRadioButton = control as RadioButtonEx;
            if (mRadioButton != null)
            {
                base.WriteToElement(wb, ws, control);
                Text = mText;
                GroupName = mGroupName;
                // Self-assignment is intentional in effect: it runs the setter to push mChecked
                // into the newly attached control with events suppressed.
                Checked = Checked;
                TabIndex = mTapIndex;
            }
        }

        [Category("Behavior")]
        [Editor(typeof(MacroNameEditor), typeof(UITypeEditor))]
        [XmlAttribute]
        public string Macro
        {
            get { return mMacro; }
            set
            {
                mMacro = value;
            }
        }
        private string mMacro;

        [XmlIgnore]
        [Browsable(false)]
        public bool MacroSkipFlag
        {
            get { return mMacroSkipFlag; }
            set { mMacroSkipFlag = value; }
        }
        private bool mMacroSkipFlag = true;

        public override IBaseControl CreateControl()
        {
            base.CreateControl();
            // Subscribes only when the control is first created, so repeated calls add no
            // duplicate handler.
            if (Control == null)
            {
                mRadioButton = new RadioButtonEx(this);
                Control = mRadioButton;
                mRadioButton.OnCheckValueChanged += mRadioButtonEx_OnCheckValueChanged;
            }

            return Control;
        }

        void mRadioButtonEx_OnCheckValueChanged(object sender, CheckValueChangeArgs e)
        {

            // Both read the current mapped value; e.g. with CheckValue "Y" and UnCheckValue "N",
            // ticking the box passes "Y".
            ControlValue = this.getLinkedCellValue();
            ExcuteDefaultAction(this.getLinkedCellValue());
        }

        public override void Release()
        {
            base.Release();

            if (mRadioButton != null)
            {
                mRadioButton.Release();
                mRadioButton = null;
            }
        }

        public override UserConditionModel getUserCondition()
        {
            UserConditionModel model = new UserConditionModel();
            model.NAME = this.Name;

            model.CAPTION = string.IsNullOrEmpty(this.Description) ? this.Name : this.Description;

            // DISPVALUE stays unset when there is no control; VALUES then holds that unset value.
            if (mRadioButton != null) model.DISPVALUE = mRadioButton.IsChecked.ToString();
            model.VALUES = new string[] { model.DISPVALUE };

            return model;
        }

        public override void setUserCondition(UserConditionModel model)
        {
            try
            {
                if (mRadioButton != null)
                {
                    // Wrapped in Begin/EndValueChange, so only the explicit default action below
                    // runs, with the mapped value.
                    bool isChecked = bool.Parse(model.DISPVALUE);
                    BeginValueChange();
                    mRadioButton.IsChecked = isChecked;
                    EndValueChange();
                    ControlValue = this.getLinkedCellValue();
                    ExcuteDefaultAction(this.getLinkedCellValue());
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
            }
        }



        #region ILanguageSupport Members

        private string mLanguageCode;
        [Category("Behavior")]
        [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(UITypeEditor))]
        [XmlAttribute]
        public string LanguageCode
        {
            get { return mLanguageCode; }
            set
            {
                mLanguageCode = value;
            }
        }

        public string LanguageText
        {
            set
            {
                Text = value;
            }
        }

        #endregion
    }
}
