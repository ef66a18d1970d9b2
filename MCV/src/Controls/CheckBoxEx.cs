/*
 * Wraps a WPF CheckBox in a Border whose label is a separate TextBlock, so border, background and
 * font can be styled independently of the check glyph. The inner CheckBox's Checked and Unchecked
 * events are turned into a single OnCheckValueChanged event carrying the new state. Text,
 * alignment, tab index and font settings are forwarded to the inner CheckBox or TextBlock.
 * getFontStyle reads the TextBlock back into a FontStyleEx. The owning CheckBoxModel is kept only
 * for the Model property and is cleared by Release.
 */
using MCV.Model;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MCV.Controls
{
    public class CheckBoxEx : Border, IBaseControl
    {
        private CheckBox mCheckBox;

        private TextBlock mBlock;

        /// <summary>
        /// The CheckBox starts vertically centred and left aligned inside the border.
        /// </summary>
        public CheckBoxEx()
        {
            mCheckBox = new CheckBox();
            this.Child = mCheckBox;
            mBlock = new TextBlock();
            mCheckBox.Content = mBlock;
            mCheckBox.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            mCheckBox.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            mCheckBox.Checked += mRadioButton_Checked;
            mCheckBox.Unchecked += mRadioButton_Unchecked;


        }

        /// <summary>
        /// Raised as false whenever the box is unchecked, including changes made from code.
        /// </summary>
        void mRadioButton_Unchecked(object sender, RoutedEventArgs e)
        {
            if (OnCheckValueChanged != null)
            {
                OnCheckValueChanged(this, new CheckValueChangeArgs(false));
            }
        }

        void mRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (OnCheckValueChanged != null)
            {
                OnCheckValueChanged(this, new CheckValueChangeArgs(true));
            }
        }

        public CheckBoxEx(BaseControlModel model)
            : this()
        {
            // Only a CheckBoxModel is kept. Any other model leaves Model null.
            if (model != null && model is CheckBoxModel)
            {
                mModel = model as CheckBoxModel;
            }

        }

        private int mTapIndex;

        /// <summary>
        /// Forwards to the inner CheckBox, which is the element that actually takes keyboard focus.
        /// </summary>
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

        public bool IsChecked
        {
            get
            {
                if (mCheckBox != null)
                {
                    // The nullable IsChecked is compared with true, so an indeterminate (null)
                    // state reads as unchecked.
                    return true == mCheckBox.IsChecked;
                }
                else
                {
                    return false;
                }
            }

            set
            {
                if (mCheckBox != null)
                {
                    mCheckBox.IsChecked = value;
                }
            }
        }

        private string mText;

        public string Text
        {
            get { return mText; }
            set
            {
                // Null is stored as an empty string, so Text never returns null after being set.
                mText = value==null?"":value;
                if (mBlock != null) mBlock.Text = mText;
            }
        }

        public System.Windows.HorizontalAlignment TextHorizontalAlignment
        {
            get
            {
                if (mCheckBox != null) return mCheckBox.HorizontalAlignment;
                // Falls back to the constructor's defaults only when no inner CheckBox exists.
                return System.Windows.HorizontalAlignment.Left;
            }
            set { if (mCheckBox != null) mCheckBox.HorizontalAlignment = value; }
        }

        public System.Windows.VerticalAlignment TextVerticalAlignment
        {
            get
            {
                if (mCheckBox != null) return mCheckBox.VerticalAlignment;
                return System.Windows.VerticalAlignment.Top;
            }
            set { if (mCheckBox != null) mCheckBox.VerticalAlignment = value; }
        }

        /// <summary>
        /// These flags remember the decoration settings so getFontStyle can report them without
        /// inspecting the TextBlock's decoration collection.
        /// </summary>
        public bool UnderLine { get; set; }

        public bool StrikeLine { get; set; }

        public void setFontStyle(FontStyleEx style)
        {
            if (style != null)
            {
                if (mBlock == null) return;

                mBlock.FontWeight = style.FontWeight;
                mBlock.FontFamily = style.FontFamily;
                mBlock.FontSize = style.FontSize;
                mBlock.FontStyle = style.FontStyle;

                // A fresh collection replaces any earlier decorations, so clearing UnderLine or
                // StrikeLine in the style really removes them.
                System.Windows.TextDecorationCollection td = new TextDecorationCollection();
                if (style.StrikeLine) td.Add(System.Windows.TextDecorations.Strikethrough);
                if (style.UnderLine) td.Add(System.Windows.TextDecorations.Underline);
                UnderLine = style.UnderLine;
                StrikeLine = style.StrikeLine;

                mBlock.TextDecorations = td;
                mBlock.Foreground = new System.Windows.Media.SolidColorBrush(style.Color.Color);
            }
        }

        public FontStyleEx getFontStyle()
        {
            if (mBlock == null) return null;
            FontStyleEx f = new FontStyleEx();


            // Only a solid brush can be turned back into a colour. Any other brush leaves
            // FontStyleEx's default colour.
            if (mBlock.Foreground is System.Windows.Media.SolidColorBrush)
            {
                f.Color = new ColorEx((mBlock.Foreground as System.Windows.Media.SolidColorBrush).Color);
            }
            
            f.Bold = mBlock.FontWeight == System.Windows.FontWeights.Bold;
            f.FontName = mBlock.FontFamily.Source;
            f.FontSize = mBlock.FontSize;
            f.Italic = mBlock.FontStyle == FontStyles.Italic;
            f.UnderLine = UnderLine;
            f.StrikeLine = StrikeLine;
            
            return f;
        }

        private CheckBoxModel mModel;

        public BaseControlModel Model
        {
            get { return mModel; }
        }


        #region IBaseControl Members

        public event EventHandler<CheckValueChangeArgs> OnCheckValueChanged;

        #endregion

        #region IBaseControl Members


        /// <summary>
        /// Only the model reference is dropped. The event subscribers and inner controls are left
        /// as they are.
        /// </summary>
        public void Release()
        {
            mModel = null;
        }

        #endregion
    }
}
