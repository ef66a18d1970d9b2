/*
 * Wraps a ListBox as an IBaseControl that keeps a reference to its ListBoxExModel. It converts
 * between FontStyleEx and the list's own font properties: setFontStyle copies weight, family,
 * size, style and color and stores the underline and strikethrough flags. getFontStyle reads those
 * back, together with the current font, into a new FontStyleEx.
 */
using System.Windows.Controls;
using MCV.Model;
using System.Windows;
using System.Windows.Media;
using IXRIRIA.MATRIX.MultiLanguagePack;

namespace MCV.Controls
{
    public class ListBoxEx : ListBox, IBaseControl
    {
        ListBoxExModel mModel;

        public ListBoxEx()
            : base()
        {
        }

        private DataTemplate initTemplate()
        {
            return new DataTemplate();
        }

        public ListBoxEx(BaseControlModel model)
            : this()
        {
            if (model != null && model is ListBoxExModel)
            {
                mModel = model as ListBoxExModel;
            }
        }

        /// <summary>
        /// 是否显示下划线
        /// </summary>
        public bool UnderLine { get; set; }

        /// <summary>
        /// 是否显示删除线
        /// </summary>
        public bool StrikeLine { get; set; }

        public void setFontStyle(FontStyleEx style)
        {
            // A null style is ignored and the current font is kept.
            if (style != null)
            {
                this.FontWeight = style.FontWeight;
                this.FontFamily = style.FontFamily;
                this.FontSize = style.FontSize;
                this.FontStyle = style.FontStyle;
                TextDecorationCollection decorations = new TextDecorationCollection();

                if (style.StrikeLine)
                    decorations.Add(System.Windows.TextDecorations.Strikethrough);
                if (style.UnderLine)
                    decorations.Add(System.Windows.TextDecorations.Underline);

                // Kept as flags so that getFontStyle can report them.
                this.UnderLine = style.UnderLine;
                this.StrikeLine = style.StrikeLine;
                this.Foreground = new SolidColorBrush(style.Color.Color);

            }
        }

        /// <summary>
        /// Builds a new object on each call. Bold and Italic are true only for exactly
        /// FontWeights.Bold and FontStyles.Italic, and the color is read only from a solid brush,
        /// otherwise staying at FontStyleEx's default.
        /// </summary>
        public FontStyleEx getFontStyle()
        {
            FontStyleEx style = new FontStyleEx();
            if (this.Foreground is SolidColorBrush)
            {
                style.Color = new ColorEx((this.Foreground as SolidColorBrush).Color);
            }
            style.Bold = this.FontWeight == System.Windows.FontWeights.Bold;
            style.FontName = this.FontFamily.Source;
            style.FontSize = this.FontSize;
            style.Italic = this.FontStyle == System.Windows.FontStyles.Italic;
            style.UnderLine = UnderLine;
            style.StrikeLine = StrikeLine;

            return style;
        }

        #region IBaseControl Members

        public BaseControlModel Model
        {
            get { return mModel; }
        }

        /// <summary>
        /// Only the model reference is dropped.
        /// </summary>
        public void Release()
        {
            mModel = null;
        }

        #endregion
    }
}
