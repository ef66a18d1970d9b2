/*
 * WPF control that puts a RadioButton inside a Border and a TextBlock inside the button. Check
 * state, group and tab order go to the RadioButton, while text and font go to the TextBlock.
 * OnCheckValueChanged is raised with true whenever the button becomes checked. The element can
 * carry a RadioButtonModel for the model side to reach.
 */
using System.Windows.Controls;
using MCV.Model;
using System;
using System.Windows;

namespace MCV.Controls
{
    public class RadioButtonEx : System.Windows.Controls.Border, IBaseControl
    {
        public event EventHandler<CheckValueChangeArgs> OnCheckValueChanged;
        private System.Windows.Controls.RadioButton mRadioButton;
        private TextBlock mBlock;
        /// <summary>
        /// Backing value for TabIndex, kept here and forwarded to the inner RadioButton.
        /// </summary>
        private int mTapIndex;
        private string mText;
        private RadioButtonModel mModel;
        /// <summary>
        /// Both inner elements are created here and never replaced, so members below use them
        /// without null checks. The button is placed center-left within the border by default.
        /// </summary>
        public RadioButtonEx()
        {
            mRadioButton = new RadioButton();
            this.Child = mRadioButton;
            mBlock = new TextBlock();
            mRadioButton.Content = mBlock;
            mRadioButton.VerticalAlignment = VerticalAlignment.Center;
            mRadioButton.HorizontalAlignment = HorizontalAlignment.Left;
            mRadioButton.Checked += new System.Windows.RoutedEventHandler(mRadioButton_Checked);
        }

        /// <summary>
        /// Only the Checked event is handled. A button unchecked by another in its group, or by
        /// code, raises nothing.
        /// </summary>
        void mRadioButton_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (OnCheckValueChanged != null)
            {
                OnCheckValueChanged(this, new CheckValueChangeArgs(true));
            }
        }

        /// <summary>
        /// Any model that is not a RadioButtonModel is ignored, leaving Model null.
        /// </summary>
        public RadioButtonEx(BaseControlModel model)
            : this()
        {
            if (model != null && model is RadioButtonModel)
            {
                mModel = model as RadioButtonModel;
            }
        }

        /// <summary>
        /// A null (indeterminate) inner state reads as false.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return mRadioButton.IsChecked == true;
            }
            set
            {
                mRadioButton.IsChecked = value;
            }
        }

        public string GroupName
        {
            get
            {
                return mRadioButton.GroupName;
            }
            set
            {
                mRadioButton.GroupName = value;
            }
        }

        public int TabIndex
        {
            get
            {
                return mTapIndex;
            }
            set
            {
                mTapIndex = value;
                if (mRadioButton != null)
                {
                    mRadioButton.TabIndex = mTapIndex;
                }
            }
        }

        public string Text
        {
            get
            {
                return mText;
            }
            // Null is normalized to "", so the getter never returns null.
            set
            {
                mText = value == null? "":value ;
                mBlock.Text = mText;
            }
        }

        /// <summary>
        /// This moves the whole radio button within the border, not the text within the TextBlock.
        /// </summary>
        public HorizontalAlignment TextHorizontalAlignment
        {
            set
            {
                mRadioButton.HorizontalAlignment = value;
            }
            get
            {
                return mRadioButton.HorizontalAlignment;
            }
        }

        public System.Windows.VerticalAlignment TextVerticalAlignment
        {
            set
            {
                mRadioButton.VerticalAlignment = value;
            }
            get
            {
                return mRadioButton.VerticalAlignment;
            }
        }

        public bool UnderLine
        {
            get;
            set;
        }

        public bool StrikeLine
        {
            get;
            set;
        }
        /// <summary>
        /// A null style is ignored. Decorations are rebuilt from scratch each time, so clearing
        /// UnderLine in the style removes the underline. The two flags are kept so getFontStyle can
        /// report them without inspecting the decoration collection.
        /// </summary>
        public void setFontStyle(FontStyleEx style)
        {
            if (style != null)
            {
                mBlock.FontWeight = style.FontWeight;
                mBlock.FontFamily = style.FontFamily;
                mBlock.FontSize = style.FontSize;
                mBlock.FontStyle = style.FontStyle;
                var texts = new System.Windows.TextDecorationCollection();
                if (style.StrikeLine) texts.Add(System.Windows.TextDecorations.Strikethrough);
                if (style.UnderLine) texts.Add(System.Windows.TextDecorations.Underline);
                UnderLine = style.UnderLine;
                StrikeLine = style.StrikeLine;
                mBlock.TextDecorations = texts;
                mBlock.Foreground = new System.Windows.Media.SolidColorBrush(style.Color.Color);
            }
        }

        /// <summary>
        /// Builds a new FontStyleEx from the TextBlock. The color is left at its default when the
        /// foreground is not a solid brush. Bold is true only for exactly Bold weight, so SemiBold
        /// reads as not bold.
        /// </summary>
        public FontStyleEx getFontStyle()
        {
            FontStyleEx mFontStyle = new FontStyleEx();

            if (mBlock.Foreground is System.Windows.Media.SolidColorBrush)
            {
                mFontStyle.Color  = new ColorEx((mBlock.Foreground as System.Windows.Media.SolidColorBrush).Color) ;
            }

            mFontStyle.Bold = mBlock.FontWeight == System.Windows.FontWeights.Bold;
            mFontStyle.FontName = mBlock.FontFamily.Source;
            mFontStyle.FontSize = mBlock.FontSize;
            mFontStyle.Italic = mBlock.FontStyle == System.Windows.FontStyles.Italic;
            mFontStyle.UnderLine = UnderLine;
            mFontStyle.StrikeLine = StrikeLine;

            return mFontStyle;
        }
     
        public BaseControlModel Model
        {
            get
            {
                return mModel;
            }

        }

        /// <summary>
        /// Only the model reference is dropped. The inner elements and any OnCheckValueChanged
        /// subscribers remain.
        /// </summary>
        public void Release()
        {
           
            mModel = null;
        }
    }
    /// <summary>
    /// Event data for OnCheckValueChanged. RadioButtonEx always passes true, since it raises the
    /// event only on Checked.
    /// </summary>
    public class CheckValueChangeArgs : EventArgs
    {
        public CheckValueChangeArgs()
        {

        }
        public CheckValueChangeArgs(bool ischecked)
        {
            IsChecked = ischecked;
        }
        public bool IsChecked { get; set; }
    }
}
