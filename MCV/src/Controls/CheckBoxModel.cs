/*
 * Models a sheet checkbox whose checked state maps to two configurable strings: CheckValue when
 * checked and UnCheckValue when not. These strings are read from and written to linked or init
 * cells. CreateControl builds a CheckBoxEx and subscribes to its change event. A user toggle then
 * sets ControlValue to the mapped string and runs the default action. Every change made from code
 * goes through BeginValueChange/EndValueChange, which detach the handler around the change so no
 * default action fires. setUserCondition is the exception: it runs the action explicitly
 * afterwards.
 */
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
    [XmlType]
    public class CheckBoxModel : BaseInputControlModel, IMacroCallSupport, ILanguageSupport
    {
        private CheckBoxEx mCheckBox;

        private bool _updating;

        /// <summary>
        /// Defaults give a 100x23 borderless, transparent checkbox with black, middle-left aligned
        /// text.
        /// </summary>
        public CheckBoxModel()
            : base()
        {
            Width = 100;
            
            Height = 23;
            
            MinHeight = 0;
            
            MinWidth = 0;

            FontStyle.Color = new ColorEx(System.Windows.Media.Colors.Black);
            
            ContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;

            Text = "CheckBox";

            BorderStyle.Border = new Thickness(0);
            
            BorderStyle.Color = new ColorEx(System.Windows.Media.Colors.DarkGray);

            BackColor = new ColorEx(System.Windows.Media.Colors.Transparent);
        }

        public CheckBoxModel(WorkSheet ws, IBaseControl ctl)
            : base(ws, ctl)
        {
            mCheckBox = ctl as CheckBoxEx;
        }

        /// <summary>
        /// Because -= on an absent handler does nothing and EndValueChange always adds it back, a
        /// Begin/End pair leaves the handler attached exactly once. This holds even when it was not
        /// attached before, as after WriteToElement binds a new control.
        /// </summary>
        private void BeginValueChange()
        {
            _updating = true;
            if (mCheckBox != null)
            {
                mCheckBox.OnCheckValueChanged -= mRadioButton_OnCheckValueChanged;
            }
        }

        private void EndValueChange()
        {
            _updating = false;
            if (mCheckBox != null)
            {
                mCheckBox.OnCheckValueChanged += mRadioButton_OnCheckValueChanged;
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
                // The field keeps null, while the control is shown an empty string.
                mText = value;

                if (mCheckBox != null)
                {
                    mCheckBox.Text = (mText == null ? "" : mText);
                }
            }
        }

        private string mText;

        [Category("Data")]
        [Browsable(false)]
        [XmlAttribute]
        public bool Checked
        {
            get { return mChecked; }
            set
            {
                // The field is updated even without a control. Pushing to the control happens with
                // the change handler detached, so no default action runs.
                mChecked = value;
                if (mCheckBox != null)
                {
                    BeginValueChange();
                    mCheckBox.IsChecked = value;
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
                if (mCheckBox != null)
                {
                    mCheckBox.TabIndex = mTapIndex;
                }
            }
        }

        #endregion

        protected override void OnBorderUpdated()
        {
            if (mCheckBox != null)
            {
                mCheckBox.BorderThickness = BorderStyle.Border;
                mCheckBox.BorderBrush = new System.Windows.Media.SolidColorBrush(BorderStyle.Color.Color);
            }
        }

        protected override void OnFontStyleUpdated()
        {
            if (mCheckBox != null)
            {
                mCheckBox.setFontStyle(FontStyle);
            }
        }

        protected override void OnBackgroundColorUpdated()
        {
            if (mCheckBox != null) mCheckBox.Background = new System.Windows.Media.SolidColorBrush(BackColor.Color);
        }

        protected override void OnContentAlignmentUpdated()
        {
            if (mCheckBox != null)
            {
                mCheckBox.TextHorizontalAlignment = HorizontalAlignment;
                mCheckBox.TextVerticalAlignment = VerticalAlignment;
            }
        }

        /// <summary>
        /// Same mapping as setLinkedCellValue, followed by UpdateExcelLinkedCellValue.
        /// </summary>
        public override void setInitCellValue(string value)
        {
            if (mCheckBox != null)
            {
                BeginValueChange();
                mCheckBox.IsChecked = value == mCheckValue;
                EndValueChange();

                UpdateExcelLinkedCellValue();
            }
        }

        public override void setLinkedCellValue(string value)
        {
            if (mCheckBox != null)
            {
                BeginValueChange();
                // Case-sensitive exact match. With CheckValue "1", "1" checks and "0", "01", null
                // or UnCheckValue all uncheck.
                mCheckBox.IsChecked = value == mCheckValue;
                EndValueChange();
            }
        }

        /// <summary>
        /// Live control state wins over the stored Checked field. With CheckValue "Y" and
        /// UnCheckValue "N", a ticked box returns "Y".
        /// </summary>
        public override string getLinkedCellValue()
        {    
            bool ret = Checked;
            if (mCheckBox != null)
            {
                ret = mCheckBox.IsChecked; 
            }
            return ret ? mCheckValue : mUnCheckValue;
        }

        public override string NameRule
        {
            get { return "CheckBox"; }
        }

        public override void ReadFromElement()
        {
            base.ReadFromElement();

            if (mCheckBox != null)
            {
                mText = mCheckBox.Text;
                if (mCheckBox.BorderBrush is System.Windows.Media.SolidColorBrush)
                {
                    BorderStyle.Color = new ColorEx((mCheckBox.BorderBrush as System.Windows.Media.SolidColorBrush).Color);
                }

                BorderStyle.Border = mCheckBox.BorderThickness;

                if (mCheckBox.Background is System.Windows.Media.SolidColorBrush)
                {
                    BackColor = new ColorEx((mCheckBox.Background as System.Windows.Media.SolidColorBrush).Color);
                }

                FontStyle = mCheckBox.getFontStyle();

                // The field is set directly so that reading state back does not push it to the
                // control again.
                mChecked = mCheckBox.IsChecked;
                UpdateContentAlignment(mCheckBox.TextHorizontalAlignment,mCheckBox.TextVerticalAlignment);
            }
        }

        public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
        {
            // Unlike the button model, the reference is replaced even by null or a non-CheckBoxEx,
            // which unbinds the previous control.
            mCheckBox = control as CheckBoxEx;
            if (mCheckBox != null)
            {
                base.WriteToElement(wb, ws, control);
                Text = mText;
                // Self-assignment re-runs the setter. This pushes the stored state to the new
                // control and, through EndValueChange, attaches the change handler to it.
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
            // The handler is subscribed only when the control is created here, so repeated calls
            // do not double-subscribe.
            if (Control == null)
            {
                mCheckBox = new CheckBoxEx(this);
                Control = mCheckBox;
                mCheckBox.OnCheckValueChanged += mRadioButton_OnCheckValueChanged;
            }

            return Control;
        }

        /// <summary>
        /// The event's own flag is ignored. The mapped string is recomputed from the control and
        /// used for both ControlValue and the action.
        /// </summary>
        void mRadioButton_OnCheckValueChanged(object sender, CheckValueChangeArgs e)
        {

            ControlValue = this.getLinkedCellValue();
            ExcuteDefaultAction(this.getLinkedCellValue());
        }

        public override void Release()
        {
            base.Release();

            if (mCheckBox != null)
            {
                mCheckBox.Release();
                mCheckBox = null;
            }
        }

        public override UserConditionModel getUserCondition()
        {
            UserConditionModel model = new UserConditionModel();
            model.NAME = this.Name;

            // The caption falls back to Name when Description is empty.
            model.CAPTION = string.IsNullOrEmpty(this.Description) ? this.Name : this.Description;

            // DISPVALUE holds "True" or "False" from bool.ToString and is left unset when no
            // control exists. VALUES always has that single entry.
            if (mCheckBox != null) model.DISPVALUE = mCheckBox.IsChecked.ToString();
            model.VALUES = new string[] { model.DISPVALUE };

            return model;
        }

        public override void setUserCondition(UserConditionModel model)
        {
            // bool.Parse accepts "True" or "False" in any case. Anything else, including null,
            // throws before the checkbox is touched, and the catch only logs it.
            try
            {
                if (mCheckBox != null)
                {
                    // Wrapped in Begin/EndValueChange, so only the explicit default action below
                    // runs, with the mapped value.
                    bool isChecked = bool.Parse(model.DISPVALUE);
                    BeginValueChange();
                    mCheckBox.IsChecked = isChecked;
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

        /// <summary>
        /// Write-only: a translated label goes through Text.
        /// </summary>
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
