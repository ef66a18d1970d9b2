/*
 * Holds the persisted settings of a sheet button (caption, tooltip, tab order, macro,
 * authorization code, init cell, linked control, language code) and mirrors them onto a ButtonEx
 * when one is attached. Every property setter stores into a field first and pushes to mButton only
 * if it is non-null, so the model works with or without a live control. CreateControl or
 * WriteToElement binds the control, and WriteToElement re-applies the stored values to it. Release
 * detaches it again. A click runs the base default action only when the authorization check
 * passes.
 */
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Collection;
using MCV.Common;
using MCV.MATRIX;
using MCV.Model;
using MCV.Model.Converter;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Dynamic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace MCV.Controls
{
    [Serializable]
    [XmlType]
    public class ButtonExModel : BaseStyleControlModel, IInitCellSupport, IMacroCallSupport, IWorkSheetChangeSupport, IAuthorityCodeSupport,IAfterRefreshSupport, ILanguageSupport
    {
        private ButtonEx mButton;

        /// <summary>
        /// Designer defaults for a new button: 100x23, caption "Button", centred bold black text on
        /// a light grey background.
        /// </summary>
        public ButtonExModel()
            : base()
        {
            Width = 100;
            Height = 23;
            MinHeight = 0;
            MinWidth = 0;
            Text = "Button";
            ContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            BackColor = new ColorEx("#FFE4E4E4");
            FontStyle.Bold = true;
            FontStyle.Color = new ColorEx("Black");
        }

        public ButtonExModel(WorkSheet ws, IBaseControl ctl)
            : base(ws, ctl)
        {
            // If ctl is not a ButtonEx, mButton stays null and every setter below only updates its
            // field.
            mButton = ctl as ButtonEx;
        }

        public override string NameRule
        {
            get { return "Button"; }
        }

        #region IAuthorityCodeSupport Members

        private bool mHasAuthorization = false;

        [XmlIgnore]
        [Browsable(false)]
        public bool HasAuthorization
        {
            // An empty or null AuthorizationCode means no restriction, so the stored flag is
            // consulted only when a code is set.
            get { return string.IsNullOrEmpty(AuthorizationCode) ? true:mHasAuthorization; }
            // The setter acts on the raw field, not the getter, so assigning false disables the
            // button even when AuthorizationCode is empty. Assigning true re-enables it only if
            // the model's Enabled is also true.
            set
            {
                mHasAuthorization = value;

                if (mButton != null)
                {
                    if (!mHasAuthorization)
                    {
                        mButton.IsEnabled = false;

                    }
                    else if (Enabled)
                    {
                        mButton.IsEnabled = true;
                    }
                }
            }
        }

        [Category("Behavior")]
        [XmlAttribute]
        public string AuthorizationCode { get; set; }

        #endregion

        #region IMacroCallSupport Members

        private string mMacro;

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

        private bool mMacroSkipFlag = true;

        [XmlIgnore]
        [Browsable(false)]
        public bool MacroSkipFlag
        {
            get { return mMacroSkipFlag; }
            set { mMacroSkipFlag = value; }
        }

        #endregion

        private string mText;

        [Category("Data")]
        [XmlAttribute]
        public string Text
        {
            get { return mText; }
            set
            {
                // A null caption is ignored and the previous text kept, so LanguageText or
                // BindPropertyCollection can never clear it to null.
                if (value == null) return;
                mText = value;
                if (mButton != null)
                {
                    mButton.Text = mText;
                }
            }
        }

        #region IWorkSheetChangeSupport Members

        private string mWorkSheetName;

        [Category("Excel")]
        [Browsable(false)]
        [Editor(typeof(WorkSheetNameEditor), typeof(UITypeEditor))]
        [XmlAttribute]
        public string WorkSheetName {
            get { return mWorkSheetName; }
            set{mWorkSheetName = value; }
        }

        public void UpdateActiveWorkSheetName(string name)
        {
        }

        [Browsable(false)]
        [Category("Excel")]
        [XmlIgnore]
        public bool SheetChange
        {
            // Derived only from WorkSheetName: true exactly when a sheet name is set. The setter
            // discards its value.
            get { return !string.IsNullOrEmpty(mWorkSheetName); }
            set { }
        }

        #endregion

       
        #region IInitCellSupport Members

        private string mInitCell;

        [Category("Basic")]
        [Editor(typeof(ExcelInitCellAddressEditor), typeof(UITypeEditor))]
        [XmlAttribute]
        public string InitCell
        {
            get { return mInitCell; }
            set
            {                 
                mInitCell = value;
            }
        }

        /// <summary>
        /// Writes the init-cell value straight to the control's caption without updating mText, so
        /// ReadFromElement is what copies it back into the model.
        /// </summary>
        public void setInitCellValue(string value)
        {
            if (mButton != null)
            {
                mButton.Text = value;
            }
        }


        #endregion

        #region IAfterRefreshSupport Members

        private string mAfterRefresh;
        [Category("Behavior")]
        [Editor(typeof(AfterRefreshSelector), typeof(UITypeEditor))]
        [XmlAttribute]
        public string LinkedControl
        {
            get { return mAfterRefresh; }
            set { mAfterRefresh = value; }
        }

        #endregion

        private string mToolTip;
        [Category("Data")]
        [XmlAttribute]
        public string ToolTip
        {
            get { return mToolTip; }
            set {
                mToolTip = value;
                if (mButton != null)
                {
                    // An empty tooltip is mapped to null so the control shows no empty tooltip
                    // popup.
                    if (string.IsNullOrEmpty(mToolTip)) mButton.ToolTip = null;
                    else mButton.ToolTip = mToolTip;
                }
            }
        }

        private int mTapIndex = 0;
         [Category("Design")]
        [XmlAttribute]
        public int TabIndex
        {
            get { return mTapIndex; }
            set { mTapIndex = value;
            if (mButton != null)
            {
                mButton.TabIndex = mTapIndex;
            }
            }
        }

        protected override void OnBorderUpdated()
        {
            if (mButton != null)
            {
                mButton.BorderThickness = BorderStyle.Border;
                // A new brush is built on every border update from the current BorderStyle colour.
                mButton.BorderBrush = new System.Windows.Media.SolidColorBrush(BorderStyle.Color.Color);
            }
        }

        protected override void OnFontStyleUpdated()
        {
            if (mButton != null)
            {
                mButton.setFontStyle(FontStyle);
            }
        }

        protected override void OnBackgroundColorUpdated()
        {
            if (mButton != null) mButton.Background = new System.Windows.Media.SolidColorBrush(BackColor.Color);
        }

        protected override void OnContentAlignmentUpdated()
        {
            if (mButton != null)
            {
                mButton.HorizontalContentAlignment = HorizontalAlignment;
                mButton.VerticalContentAlignment = VerticalAlignment;
            }
        }

        public override void ReadFromElement()
        {
            base.ReadFromElement();

            if (mButton != null)
            {
                // Assigns the field directly, bypassing the Text setter's null check, so the model
                // takes whatever caption the control currently shows.
                mText = mButton.Text;
            }
        }

        /// <summary>
        /// A null control leaves the current binding untouched. A control that is not a ButtonEx
        /// sets mButton to null and skips everything else.
        /// </summary>
        public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
        {
            if (control != null)
            {

                mButton = control as ButtonEx;
                if (mButton != null)
                {
                    base.WriteToElement(wb, ws, control);
                    // Re-running the setters with their own fields pushes the stored caption,
                    // tooltip and tab index onto the newly bound control.
                    Text = mText;
                    ToolTip = mToolTip;
                    TabIndex = mTapIndex;
                }
            }
        }


        public override IBaseControl CreateControl()
        {
            base.CreateControl();
            // Click is subscribed only when the button is created here, so a repeated call returns
            // the existing control without a second subscription.
            if (Control == null) 
            {
                mButton = new ButtonEx(this);
                Control = mButton;
                mButton.Click += mButton_Click;
            }

            return Control;
        }

        private void mButton_Click(object sender, RoutedEventArgs e)
        {
            // Clicks are ignored until the model sits under a parent that itself has a parent.
            if (Parent != null && Parent.Parent != null)
			{
				if (!HasAuthorization)
				{
                    MessageBoxEx.Information(LanguageManager.MSG_NO_AUTHORITY);
				}
				else
				{
					// The button's caption becomes the control value, and the default action is
					// run with a null argument.
					this.ControlValue = Text;
					this.ExcuteDefaultAction(null);
				}
            }
        }

        public override void Release()
        {
            // Base release runs first. Dropping mButton afterwards makes later setters update
            // fields only.
            base.Release();

            if (mButton != null)
            {
                mButton.Release();
                mButton = null;
            }
        }

        public override void BindPropertyCollection(KeyValueCollection props, IControlHostView ControlHost = null)
        {
            // The host argument is not forwarded. Keys map as Caption to Text, AuthCode to
            // AuthorizationCode and AfterRefresh to LinkedControl, each defaulting to an empty
            // string when absent.
            base.BindPropertyCollection(props, null);
            SheetChange = props.getValue("SheetChange", "") == "y" ? true : false;
            Text = props.getValue("Caption", "");
            Macro = props.getValue("Macro", "");
            AuthorizationCode = props.getValue("AuthCode", "");
            InitCell = props.getValue("InitCell", "");
            LinkedControl = props.getValue("AfterRefresh", "");
        }

        public override void WriteC1Document(StringBuilder sbText)
        {
            base.WriteC1Document(sbText);

        }

        /// <summary>
        /// Buttons report no user condition.
        /// </summary>
        public override UserConditionModel getUserCondition()
        {
            return null;
        }

        public override void setUserCondition(UserConditionModel model)
        {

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
        /// Write-only: a translated caption goes through Text, so a null translation leaves the
        /// caption unchanged.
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
