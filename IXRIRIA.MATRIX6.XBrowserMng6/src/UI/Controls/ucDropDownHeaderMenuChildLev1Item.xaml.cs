/*
 * Code-behind for a level-one child entry of a drop-down header menu, whose hover look comes
 * entirely from its view model. On mouse enter, the hovered TextBlock and the borLine border take
 * the view model's hover colours and hover weight. On mouse leave they go back to the normal
 * colours and weight, so the two handlers must read matching property pairs. Colours arrive as
 * strings and are turned into brushes on every event.
 */
using IXRIRIA.MATRIX6.DesignerModule.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI.Controls
{
    /// <summary>
    /// ucDropDownHeaderMenuChildLev1Item.xaml 的互動邏輯
    /// </summary>
    public partial class ucDropDownHeaderMenuChildLev1Item : UserControl
    {
        public ucDropDownHeaderMenuChildLev1Item()
        {
            try
            {
                InitializeComponent();

                this.Loaded += ucDropDownHeaderMenuItem_Loaded;
            }
            catch (Exception Ex)
            {
                // Construction errors are logged instead of thrown, so the control is still
                // created even if its XAML failed to load.
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(GetType().Assembly.GetName().Name, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, Ex.ToString());
            }
        }

        void ucDropDownHeaderMenuItem_Loaded(object sender, RoutedEventArgs e)
        {
            ucDropDownHeaderMenuChildLev1ItemModel viewModel = this.DataContext as ucDropDownHeaderMenuChildLev1ItemModel;
            if (viewModel != null)
            {
            }
        }


        #region Header UI Effect
        private void TextBlock_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                // If the sender is not a TextBlock or the DataContext is not this view model, the
                // null reference thrown below is swallowed by the empty catch, and the styling
                // stays unchanged.
                TextBlock txtBlock = sender as TextBlock;
                ucDropDownHeaderMenuChildLev1ItemModel viewModel = this.DataContext as ucDropDownHeaderMenuChildLev1ItemModel;
                txtBlock.Foreground = new SolidColorBrush(ConverterColor.ConvertStringToColor(viewModel.ItemHoverForeground));
                borLine.Background = new SolidColorBrush(ConverterColor.ConvertStringToColor(viewModel.ItemHoverTitleLineColor)); ;

                // nameof yields the literal "Bold", so only that exact string makes the text bold;
                // any other value, including null, gives Normal.
                if (viewModel.IsHoverItemBold == nameof(FontWeights.Bold))
                {
                    txtBlock.FontWeight = FontWeights.Bold;
                }
                else 
                {
                    txtBlock.FontWeight = FontWeights.Normal;
                }
            }
            catch { }
        }

        private void TextBlock_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                TextBlock txtBlock = sender as TextBlock;
                ucDropDownHeaderMenuChildLev1ItemModel viewModel = this.DataContext as ucDropDownHeaderMenuChildLev1ItemModel;
                txtBlock.Foreground = new SolidColorBrush(ConverterColor.ConvertStringToColor(viewModel.ItemForeground));
                borLine.Background = new SolidColorBrush(ConverterColor.ConvertStringToColor(viewModel.ItemTitleLineColor));

                // Restores the resting weight from IsItemBold, mirroring the hover check above.
                if (viewModel.IsItemBold == nameof(FontWeights.Bold))
                {
                    txtBlock.FontWeight = FontWeights.Bold;
                }
                else
                {
                    txtBlock.FontWeight = FontWeights.Normal;
                }
            }
            catch { }

        }
        #endregion

    }
}
