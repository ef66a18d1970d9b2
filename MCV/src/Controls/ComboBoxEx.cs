/*
 * Wraps the WPF ComboBox with a virtualizing item panel, an optional ComboBoxExModel, and
 * font-style transfer through FontStyleEx. setFontStyle copies font, colour and line flags onto
 * the control, and getFontStyle rebuilds a FontStyleEx from the control's current state. Release
 * drops the model.
 */
using System.Windows;
using MCV.Model;

namespace MCV.Controls
{
    public class ComboBoxEx : System.Windows.Controls.ComboBox, IBaseControl
    {
        #region 对象模型

        //数据模型
        private ComboBoxExModel mModel;

        #endregion

        public ComboBoxEx()
        {
            // Replaces the default items panel with a VirtualizingStackPanel so item containers
            // are created as the list scrolls instead of all at once.
            this.ItemsPanel = new System.Windows.Controls.ItemsPanelTemplate();
            System.Windows.FrameworkElementFactory panelFactory = new System.Windows.FrameworkElementFactory(typeof(System.Windows.Controls.VirtualizingStackPanel));
            this.ItemsPanel.VisualTree = panelFactory;
        }

        //构造函数
        public ComboBoxEx(BaseControlModel model)
            : this()
        {
            // A null model or any other model type leaves mModel null, so Model returns null.
            if (model != null && model is ComboBoxExModel)
            {
                this.mModel = model as ComboBoxExModel;
            }
        }


        #region 下划线与删除线

        /// <summary>
        /// This is a stored flag only: setFontStyle writes it and getFontStyle reads it back.
        /// </summary>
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


        public void setFontStyle(FontStyleEx style)
        {
            // A null style leaves every property unchanged.
            if (style != null)
            {
                this.FontWeight = style.FontWeight;
                this.FontFamily = style.FontFamily;
                this.FontSize = style.FontSize;
                this.FontStyle = style.FontStyle;

                System.Windows.TextDecorationCollection textDecorations = new System.Windows.TextDecorationCollection();
                if (style.StrikeLine)
                    textDecorations.Add(System.Windows.TextDecorations.Strikethrough);
                if (style.UnderLine)
                    textDecorations.Add(System.Windows.TextDecorations.Underline);


                // These are kept so getFontStyle can report the line settings later.
                UnderLine = style.UnderLine;
                StrikeLine = style.StrikeLine;

                this.Foreground = new System.Windows.Media.SolidColorBrush(style.Color.Color);
            }
        }

        public FontStyleEx getFontStyle()
        {
            FontStyleEx style = new FontStyleEx();

            // Colour is read only from a solid brush; for any other brush, style.Color keeps
            // whatever value a new FontStyleEx starts with.
            if (this.Foreground is System.Windows.Media.SolidColorBrush)
            {
                style.Color = new ColorEx((this.Foreground as System.Windows.Media.SolidColorBrush).Color);
            }
            // These need exact matches, so SemiBold gives Bold false and Oblique gives Italic
            // false.
            style.Bold = this.FontWeight == FontWeights.Bold;
            style.FontName = this.FontFamily.Source;
            style.FontSize = this.FontSize;
            style.Italic = this.FontStyle == System.Windows.FontStyles.Italic;
            style.UnderLine = UnderLine;
            style.StrikeLine = StrikeLine;

            return style;
        }
        #endregion

        #region IBaseControl 成员

        public BaseControlModel Model
        {
            get { return this.mModel; }
        }

        #endregion

        //释放资源
        public void Release()
        {
            // After this, Model returns null.
            this.mModel = null;
        }
    }
}
