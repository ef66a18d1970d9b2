using System;
using System.Windows;
using System.Windows.Media;
using MCV.Model;

namespace MCV.Controls
{
    /// <summary>
    /// Input box of the text, number, mask and text-area controls. It takes a mask like
    /// MaskTextBox; with NumberOnly it takes only a number; it tells a committed change through
    /// OnValueChanged.
    /// </summary>
    public class TextBoxEx : MaskTextBox, IBaseControl
    {
        private BaseControlModel mModel;

        public TextBoxEx()
        {
            VerticalContentAlignment = VerticalAlignment.Center;
            PreviewTextInput += (s, e) =>
            {
                if (!NumberOnly) return;
                string text = Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, e.Text);
                double number;
                e.Handled = text != "-" && !double.TryParse(text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out number);
            };
        }

        public TextBoxEx(BaseControlModel model)
            : this()
        {
            mModel = model as TextBoxExModel;
        }

        public bool NumberOnly { get; set; }

        public bool UnderLine { get; set; }

        public bool StrikeLine { get; set; }

        public BaseControlModel Model
        {
            get { return mModel; }
        }

        public void setFontStyle(FontStyleEx style)
        {
            if (style == null) return;
            FontWeight = style.FontWeight;
            FontFamily = style.FontFamily;
            FontSize = style.FontSize;
            FontStyle = style.FontStyle;
            TextDecorationCollection decorations = new TextDecorationCollection();
            if (style.StrikeLine) decorations.Add(System.Windows.TextDecorations.Strikethrough);
            if (style.UnderLine) decorations.Add(System.Windows.TextDecorations.Underline);
            TextDecorations = decorations;
            UnderLine = style.UnderLine;
            StrikeLine = style.StrikeLine;
            Foreground = new SolidColorBrush(style.Color.Color);
        }

        public FontStyleEx getFontStyle()
        {
            FontStyleEx style = new FontStyleEx();
            if (Foreground is SolidColorBrush)
            {
                style.Color = new ColorEx((Foreground as SolidColorBrush).Color);
            }
            style.Bold = FontWeight == FontWeights.Bold;
            style.FontName = FontFamily.Source;
            style.FontSize = FontSize;
            style.Italic = FontStyle == FontStyles.Italic;
            style.UnderLine = UnderLine;
            style.StrikeLine = StrikeLine;
            return style;
        }

        public void Release()
        {
            mModel = null;
        }
    }
}
