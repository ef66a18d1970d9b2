/*
 * Shows one header column and its child links inside the drop-down menu. On load, the control
 * sizes itself and stores itself on its item model as ItemControl. Clicking a child copies the
 * model into a ShellItem, opens it in a new tab and closes the popup through the shared view
 * model.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

using IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket;
using IXRIRIA.ZENRELIO.Core.Shell;
using IXRIRIA.ZENRELIO.Core.Util;
using System.Windows;
using IXRIRIA.MATRIX6.DesignerModule.Common;


namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    /// <summary>
    /// ucDropDownHeaderMenuLev2Item.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucDropDownHeaderMenuLev2Item : UserControl
    {
        public ucDropDownHeaderMenuLev2Item()
        {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(ucDropDownHeaderMenuItem_Loaded);
        }

        /// <summary>
        /// Sizing happens before ItemControl is stored, and only a DataContext that is an item
        /// model stores the control.
        /// </summary>
        private void ucDropDownHeaderMenuItem_Loaded(object sender, RoutedEventArgs e)
        {
            ItemResize();
            DropDownHeaderMenuLev2ItemModel model = DataContext as DropDownHeaderMenuLev2ItemModel;
            if (model != null)
            {
                model.ItemControl = this;
            }
        }
        /// <summary>
        /// Widens in steps of 190 when the children need more columns. With a SubMenuCount of 7, 15
        /// items give 2 extra columns and a width of 570, 14 give 380, and 7 give 190.
        /// </summary>
        public void ItemResize()
        {
            Width = 190;
            int colCount = (double)childList.Items.Count / ucDropDownHeaderMenu.SubMenuCount > 1 ? childList.Items.Count / ucDropDownHeaderMenu.SubMenuCount : 0;
            if (colCount > 0)
            {
                if (childList.Items.Count % ucDropDownHeaderMenu.SubMenuCount == 0) colCount--;
                Width *= (colCount+1);
            }
        }

        private void TextBlock_MouseEnter(object sender, MouseEventArgs e)
        {
            var textBlock = sender as TextBlock;
            textBlock.Foreground = Brushes.LightBlue;
        }

        /// <summary>
        /// Also resets borLine's background, which MouseEnter here does not change.
        /// </summary>
        private void TextBlock_MouseLeave(object sender, MouseEventArgs e)
        {
            var textBlock = sender as TextBlock;
            textBlock.Foreground = Brushes.Black;
            borLine.Background = new SolidColorBrush(ConverterColor.ConvertStringToColor("#FFE8E9E5"));
        }

        /// <summary>
        /// The clicked element's DataContext must be an item model; otherwise nothing opens. The
        /// tab opens before the popup closes.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DropDownHeaderMenuLev2ItemModel model = (sender as FrameworkElement).DataContext as DropDownHeaderMenuLev2ItemModel;

                if (model == null) return;

                ShellItem item = new ShellItem();
                item.Code = model.Code;
                item.Name = model.Name;
                item.FullPath = model.FullPath;
                item.ItemType = model.ItemType;
                item.TypeName = model.Type;
                item.CreateDate = model.CreateDate;
                item.ModifyDate = model.ModifyDate;
                item.Description = model.Desc;
                model.WidgetViewModel.ActiveWindow.OpenFileItemAddTab(item);
                model.ViewModel.SetPopupOpen(false);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Exception, ex.ToString());
            }
        }
    }
}
