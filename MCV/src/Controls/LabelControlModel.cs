/*
 * Model behind a label control. It holds caption text, macro, sheet name, authorization code,
 * tooltip, padding, corner radius, cursor, init cell, linked control and language code. When a
 * LabelControl is attached, most setters also push the new value onto it. CreateControl builds the
 * control and wires its click handler, and WriteToElement attaches an existing control and pushes
 * the stored values. ReadFromElement copies values back from the control. BindPropertyCollection
 * loads a key/value property set and turns a leading caption character into alignment. A
 * left-button release runs the default action only when authorization passes.
 */
using IXRIRIA.MATRIX.MultiLanguagePack;
using MCV.Collection;
using MCV.Common;
using MCV.MATRIX;
using MCV.Model;
using MCV.Model.Converter;
using System;
using System.ComponentModel;
using System.Data.OleDb;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml.Serialization;
using IXRIRIA.MATRIX6.Core;
using LanguageManager = IXRIRIA.MATRIX.MultiLanguagePack.LanguageManager;

namespace MCV.Controls
{
    [XmlType]
    public class LabelControlModel : BaseStyleControlModel, IInitCellSupport, IMacroCallSupport, IWorkSheetChangeSupport, IAuthorityCodeSupport,IAfterRefreshSupport, ILanguageSupport
    {
        /// <summary>
        /// Null until CreateControl, WriteToElement or the (ws, ctl) constructor attaches a
        /// LabelControl, and reset to null by Release; every setter that pushes to the control
        /// checks it first.
        /// </summary>
        private LabelControl mLabelCtl;

        private string mText;                           
        private bool mMacroSkipFlag = false;            
        private string mMacro;                          
        private string mWorkSheetName;                  
        private bool mHasAuthorization;                 
        private string mToolTip;                        
        private Thickness mPadding;                     
        private CornerRadius mCornerRadius;             
        private System.Windows.Input.Cursor mCursor;    
        private string mInitCell;                       
        private string mAfterRefresh;                   
        private string mLanguageCode;                  
        public LabelControlModel()
        {
            Width = 100;
            Height = 23;
            MinHeight = 0;
            MinWidth = 0;
            Text = @"Label";
            FontStyle.Color = new ColorEx(System.Windows.Media.Colors.Black);
            ContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            mCornerRadius = new CornerRadius(0);
            mPadding = new Thickness(2);
            BorderStyle.Border = new Thickness(0);
            BorderStyle.Color = new ColorEx(System.Windows.Media.Colors.DarkGray);
            BackColor = new ColorEx("Transparent");
            FontStyle.Bold = true;
        }
        public LabelControlModel(WorkSheet ws, IBaseControl ctl)
            : base(ws, ctl)
        {
            mLabelCtl = ctl as LabelControl;
        }


        #region Excel
        [Category("Data"), Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlAttribute]
        public string Text
        {
            get
            {
                return mText;
            }
            // The value is always stored, but text starting with "=" is not shown. For example,
            // "=A1" is kept in mText while the label keeps its previous text. Null is passed
            // through.
            set
            {
                mText = value;
                if (mLabelCtl != null)
                {
                    if (value == null || !value.StartsWith("="))
                    {
                        mLabelCtl.Text = mText;
                    }
                    
                }
            }
        }

        [Category("Behavior"), Browsable(false),Editor(typeof(MacroNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlAttribute]
        public string Macro
        {
            set
            {
                mMacro = value;
            }
            get
            {
                return mMacro;
            }
        }

        [XmlIgnore,Browsable(false)]
        public bool MacroSkipFlag
        {
            get
            {
                return mMacroSkipFlag;
            }
            set
            {
                mMacroSkipFlag = value;
            }
        }
        /// <summary>
        /// 动作工作表内容
        /// </summary>
        [Category("Excel"), Browsable(false), Editor(typeof(WorkSheetNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlAttribute]
        public string WorkSheetName
        {
            set
            {
                mWorkSheetName = value;
            }
            get
            {
                return mWorkSheetName;
            }
        }
        public void UpdateActiveWorkSheetName(string name)
        {
        }
        [Browsable(false), Category("Excel"),XmlIgnore]
        public bool SheetChange
        {
            get
            {
                return !String.IsNullOrEmpty(mWorkSheetName);
            }
            set
            {

            }
        }
        #endregion

        /// <summary>
        /// 是否有操作权限
        /// </summary>
        [XmlIgnore,Browsable(false)]
        public bool HasAuthorization
        {
            // An empty or null AuthorizationCode means no restriction, so this returns true
            // whatever flag was stored.
            get
            {
                if (string.IsNullOrEmpty(AuthorizationCode)) return true;
                return mHasAuthorization;
            }
            // Losing authorization always disables the control. Regaining it re-enables the
            // control only if Enabled is also true, so a control disabled for other reasons stays
            // disabled.
            set
            {
                mHasAuthorization = value;
                if (mLabelCtl != null)
                {
                    if (!mHasAuthorization)
                    {
                        mLabelCtl.IsEnabled = false;
                    }
                    else
                    {
                        if(Enabled)
                            mLabelCtl.IsEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// 权限代码，用于动作控制，请参考产品配置文档
        /// </summary>
        [Category("Behavior")]
        [XmlAttribute]
        public string AuthorizationCode { get; set; }

        [Category("Data")]
        [XmlAttribute]
        public string ToolTip
        {
            // An empty string is mapped to null so the control gets no tooltip at all rather than
            // an empty one.
            set
            {
                mToolTip = value;
                if (mLabelCtl != null)
                {
                    if (string.IsNullOrEmpty(mToolTip)) mLabelCtl.ToolTip = null;
                    else
                        mLabelCtl.ToolTip = mToolTip;
                }
            }
            get
            {
                return mToolTip;
            }
        }

        [Category("Design")]
        [XmlElement]
        public Thickness Padding
        {
            set
            {
                mPadding = value;
                if (mLabelCtl != null)
                {
                    mLabelCtl.Padding = mPadding;
                }
            }
            get
            {
                return mPadding;
            }
        }

        [Category("Design")]
        [XmlElement]
        public CornerRadius CornerRadius
        {
            set
            {
                mCornerRadius = value;
                if (mLabelCtl != null)
                {
                    mLabelCtl.CornerRadius = mCornerRadius;
                }
            }
            get
            {
                return mCornerRadius;
            }
        }

        [Browsable(false)]
        [XmlAttribute]
        public string CursorName
        {
            // Converts the name through Utility.getCursor and stores it without touching the
            // control; the cursor reaches the control on the next WriteToElement. The getter
            // returns "" when no cursor is set.
            set
            {
                mCursor = Utility.getCursor(value);
            }
            get
            {
                return mCursor != null ? mCursor.ToString() : "";
            }
        }

        [Category("Design"), Browsable(false), XmlIgnore]
        public System.Windows.Input.Cursor Cursor
        {
            // A null cursor is stored but not pushed, so the control keeps whatever cursor it
            // already had.
            set
            {
                mCursor = value;
                if (mCursor != null)
                {
                    if (mLabelCtl != null)
                    {
                        mLabelCtl.Cursor = mCursor;
                    }
                }
            }
            get
            {
                return mCursor;
            }
        }

        /// <summary>
        /// Write-only entry for translated text; it goes through Text, so the "=" rule applies to
        /// it too.
        /// </summary>
        public string LanguageText
        {
            set
            {
                Text = value;
            }
          
        }

      
        [Category("Basic"), Editor(typeof(ExcelInitCellAddressEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlAttribute]
        public string InitCell
        {
            get
            {
                return mInitCell;
            }
            set
            {
                mInitCell = value;
            }
        }


        /// <summary>
        /// Writes straight to the control and leaves mText unchanged, so the cell value is shown
        /// without becoming the stored caption. Nothing happens when no control is attached.
        /// </summary>
        public void setInitCellValue(string value)
        {
            if (mLabelCtl != null)
            {
                mLabelCtl.Text = value;
            }
        }
        /// <summary>
        /// Backed by mAfterRefresh and loaded from the "AfterRefresh" key in
        /// BindPropertyCollection.
        /// </summary>
        [Category("Behavior"), Editor(typeof(AfterRefreshSelector), typeof(System.Drawing.Design.UITypeEditor)),Browsable(false)]
        [XmlAttribute]
        public string LinkedControl
        {
            get
            {
                return mAfterRefresh;
            }
            set
            {
                mAfterRefresh = value;
            }
        }

        [Category("Behavior"), Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlAttribute]
        public string LanguageCode
        {
            get
            {
                return mLanguageCode;
            }
            set
            {
                mLanguageCode = value;
            }
        }
        protected override void OnBorderUpdated()
        {
            if (mLabelCtl != null)
            {
                mLabelCtl.BorderThickness = BorderStyle.Border;
                mLabelCtl.BorderBrush = new System.Windows.Media.SolidColorBrush(BorderStyle.Color.Color);
            }
        }

        protected override void OnFontStyleUpdated()
        {
            if (mLabelCtl != null)
            {
                mLabelCtl.setFontStyle(FontStyle);
            }
        }

        protected override void OnBackgroundColorUpdated()
        {
            if (mLabelCtl != null)
                mLabelCtl.Background = new System.Windows.Media.SolidColorBrush(BackColor.Color);
        }

        /// <summary>
        /// Copies the base class's HorizontalAlignment and VerticalAlignment onto the control's
        /// text alignment.
        /// </summary>
        protected override void OnContentAlignmentUpdated()
        {
            if (mLabelCtl != null)
            {
                mLabelCtl.TextHorizontalAlignment = HorizontalAlignment;
                mLabelCtl.TextVerticalAlignment = VerticalAlignment;
            }
        }

        public override string NameRule
        {
            get
            {
                return "Label";
            }
        }

        /// <summary>
        /// Pulls the control's current state into the model after the base read. The tooltip is
        /// copied only when it is a plain string, and the border and background colors only when
        /// they are solid brushes. Otherwise the model keeps its previous values.
        /// </summary>
        public override void ReadFromElement()
        {
            base.ReadFromElement();
            if (mLabelCtl != null)
            {
                mText = mLabelCtl.Text;
                mCornerRadius = mLabelCtl.CornerRadius;
                mPadding = mLabelCtl.Padding;
                mCursor = mLabelCtl.Cursor;
                if (mLabelCtl.ToolTip != null && mLabelCtl.ToolTip.GetType().Equals(typeof(string)))
                {
                    mToolTip = (string)mLabelCtl.ToolTip;
                }
   
                if (mLabelCtl.BorderBrush is System.Windows.Media.SolidColorBrush)
                {
                    BorderStyle.Color = new ColorEx((mLabelCtl.BorderBrush as System.Windows.Media.SolidColorBrush).Color);
                }
                BorderStyle.Border = mLabelCtl.BorderThickness;

                if (mLabelCtl.Background is System.Windows.Media.SolidColorBrush)
                {
                    BackColor = new ColorEx((mLabelCtl.Background as System.Windows.Media.SolidColorBrush).Color);
                }

                FontStyle = mLabelCtl.getFontStyle();

                UpdateContentAlignment(mLabelCtl.TextHorizontalAlignment, mLabelCtl.TextVerticalAlignment);
            }
        }

        /// <summary>
        /// The control is assigned before anything else so that the setters below reach it. The
        /// precondition is that control is a LabelControl. Otherwise mLabelCtl is null and the
        /// direct assignments after the base call throw.
        /// </summary>
        public override void WriteToElement(IWorkBookView wb, IWorkSheetView ws, IBaseControl control)
        {
            mLabelCtl = control as LabelControl;
            base.WriteToElement(wb, ws, control);
            // Re-running the setter applies the "=" rule. ControlValue receives the raw text,
            // including any leading "=".
            Text = mText;
            ControlValue = mText;
            mLabelCtl.Cursor = mCursor;
            mLabelCtl.CornerRadius = CornerRadius;
            mLabelCtl.Padding = Padding;

            mLabelCtl.ToolTip = mToolTip;
        }

        /// <summary>
        /// Creates the control only once. The click handler is attached at creation, so later calls
        /// return the same control without adding handlers again.
        /// </summary>
        public override IBaseControl CreateControl()
        {
       
            base.CreateControl();
            if (Control == null)
            {
                mLabelCtl = new LabelControl(this);
                Control = mLabelCtl;
                mLabelCtl.MouseLeftButtonUp += mLabelCtl_MouseLeftButtonUp;
            }
            return Control;
        }

        /// <summary>
        /// Without authorization a message is shown and no action runs; otherwise the default
        /// action runs with a null argument.
        /// </summary>
        private void mLabelCtl_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!HasAuthorization)
            {
                MessageBoxEx.Information(LanguageManager.MSG_NO_AUTHORITY);
            }
            else ExcuteDefaultAction(null);
        }

        /// <summary>
        /// After the control is released the reference is cleared, so later setters no longer push
        /// to it.
        /// </summary>
        public override void Release()
        {
            base.Release();
            if (mLabelCtl != null)
            {
                mLabelCtl.Release();
                mLabelCtl = null;
            }
        }




        public override void BindPropertyCollection(KeyValueCollection props, MATRIX.IControlHostView ControlHost = null)
        {
            base.BindPropertyCollection(props);

            // Only the exact value "y" counts as true.
            SheetChange = props.getValue("SheetChange", "") == "y" ? true : false;

            ContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;

            Text = props.getValue("Caption", "");
            Macro = props.getValue("Macro", "");
            AuthorizationCode = props.getValue("AuthCode", "");
            InitCell = props.getValue("InitCell", "");
            LinkedControl = props.getValue("AfterRefresh", "");

            // A leading "<", ">" or "^" in the caption sets left, right or center alignment and is
            // stripped. For example, ">Total" becomes "Total" aligned middle-right. Any other
            // caption is centered, so the middle-left set above survives only when Text is null.
            if (Text != null)
            {
                if (Text.StartsWith("<"))
                {
                    ContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
                    Text = Text.Substring(1);
                }
                else if (Text.StartsWith(">"))
                {
                    ContentAlignment = System.Drawing.ContentAlignment.MiddleRight;
                    Text = Text.Substring(1);
                }
                else if (Text.StartsWith("^"))
                {
                    ContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
                    Text = Text.Substring(1);
                }
                else
                {
                    ContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
                }
            }
        }
        /// <summary>
        /// A label carries no user condition, so reading gives null and setting does nothing.
        /// </summary>
        public override UserConditionModel getUserCondition()
        {
            return  null;
        }

        public override void setUserCondition(UserConditionModel model)
        {
          
        }
      
    }
}
