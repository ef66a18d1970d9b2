/*
 * A WPF button whose content is a centred TextBlock, so the text and font settings go to that
 * block rather than to the button itself. The constructor merges a resource dictionary from this
 * assembly and applies a named style. It then sets click-on-release. The optional model is kept
 * only when it is a ButtonExModel. setFontStyle and getFontStyle move font settings between the
 * text block and a FontStyleEx.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;

using MCV.Model;


namespace MCV.Controls
{
    public class ButtonEx : System.Windows.Controls.Button, IBaseControl
    {
        /// <summary>
        /// Created in the constructor before anything else, so Text and the font methods can rely
        /// on it being set.
        /// </summary>
        private TextBlock mBlock;
        private ButtonExModel mModel;

        public ButtonEx()
        {
            mBlock = new TextBlock();
            mBlock.HorizontalAlignment = HorizontalAlignment.Center;
            mBlock.VerticalAlignment = VerticalAlignment.Center;
            this.Content = mBlock;
            // If loading the dictionary or finding the style fails, the failure is swallowed and
            // the button keeps its default look.
            try
            {
                // Register
                ResourceDictionary FHCResources = new ResourceDictionary();
                // The full assembly display name goes before ";component" to address the XAML file
                // inside this assembly.
                string ns = Assembly.GetExecutingAssembly().GetName().ToString();
                FHCResources.Source = new Uri("/" + ns + ";component/Resources/ResourceTemplate.xaml", UriKind.RelativeOrAbsolute);
                this.Resources.MergedDictionaries.Add(FHCResources);
                this.Style = (Style)this.FindResource("ConditonButtonStyle");
            }
            catch
            { 

            }finally
            {
                // Runs whether or not styling succeeded, so Click always fires on mouse release.
                this.ClickMode = System.Windows.Controls.ClickMode.Release;
            }
        }

        public ButtonEx(BaseControlModel model)
            : this()
        {
            // A null model or any other model type leaves mModel null, so Model returns null.
            if (model != null && model is ButtonExModel)
            {
                mModel = model as ButtonExModel;
            }
        }
        
        public BaseControlModel Model
        {
            get
            {
                return mModel;
            }
        }
        public string Text
        {
            get
            {
                return mBlock.Text;
            }
            set
            {
                // Null is stored as an empty string.
                mBlock.Text = value == null ? "" : value;
            }
        }
        public bool UnderLine { get; set; }

        public bool StrikeLine { get; set; }

        /// <summary>
        /// Does nothing for a null style. The decoration collection is rebuilt from scratch, so
        /// decorations set earlier are dropped. UnderLine and StrikeLine are recorded because
        /// getFontStyle reports those flags rather than reading the decorations back.
        /// </summary>
        public void setFontStyle(FontStyleEx style)
        {
            if (mBlock != null)
            {
                if (style != null)
                {
                    mBlock.FontWeight = style.FontWeight;
                    mBlock.FontFamily = style.FontFamily;
                    mBlock.FontSize = style.FontSize;
                    mBlock.FontStyle = style.FontStyle;
                    TextDecorationCollection tdc = new TextDecorationCollection();
                    if (style.StrikeLine)
                        tdc.Add(TextDecorations.Strikethrough);
                    if (style.UnderLine)
                        tdc.Add(TextDecorations.Underline);
                    UnderLine = style.UnderLine;
                    StrikeLine = style.StrikeLine;
                    mBlock.TextDecorations = tdc;
                    mBlock.Foreground = new SolidColorBrush(style.Color.Color);
                }
            }
        }

        /// <summary>
        /// Bold and Italic are true only on an exact match with FontWeights.Bold and
        /// FontStyles.Italic, so SemiBold reads as not bold. The colour comes from the button's own
        /// Foreground, and only when that is a SolidColorBrush.
        /// </summary>
        public FontStyleEx getFontStyle()
        {
            FontStyleEx style = new FontStyleEx();
            if (this.Foreground is SolidColorBrush)
            {
                style.Color = new ColorEx((this.Foreground as SolidColorBrush).Color);
            }
            style.Bold = mBlock.FontWeight == FontWeights.Bold;
            style.FontName = mBlock.FontFamily.Source;
            style.FontSize = mBlock.FontSize;
            style.Italic = mBlock.FontStyle == FontStyles.Italic;
            style.UnderLine = this.UnderLine;
            style.StrikeLine = this.StrikeLine;
            return style;
        }
        /// <summary>
        /// Drops the model reference, so Model returns null afterwards.
        /// </summary>
        public void Release()
        {
            mModel = null;
        }
    }

}
