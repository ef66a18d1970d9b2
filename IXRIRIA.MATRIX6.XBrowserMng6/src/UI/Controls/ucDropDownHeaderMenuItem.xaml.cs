/*
 * Code-behind for a top-level drop-down header menu item that lays its children out in columns and
 * opens a chosen entry as a tab. On load it widens itself to fit its child list and gives its view
 * model a reference to itself as ItemControl. Its hover handlers use fixed colours, not view-model
 * colours. A click copies the clicked entry's model into a ShellItem, opens it in the active
 * window and closes the popup.
 */
using IXRIRIA.MATRIX6.DesignerModule.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI.Controls
{
    /// <summary>
    /// ucDropDownHeaderMenuItem.xaml 的互動邏輯
    /// </summary>
    public partial class ucDropDownHeaderMenuItem : UserControl
    {
        public ucDropDownHeaderMenuItem()
        {
            try
            {
                InitializeComponent();

                this.Loaded += ucDropDownHeaderMenuItem_Loaded;
                // A fixed height set in code after InitializeComponent, so it overrides any height
                // given in the XAML.
                this.Height = 200;
            }
            catch (Exception Ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(GetType().Assembly.GetName().Name, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, Ex.ToString());
            }
        }

        void ucDropDownHeaderMenuItem_Loaded(object sender, RoutedEventArgs e)
        {
            // Sizing runs from the children that childList holds when the control loads.
            ItemResize();

            DropDownHeaderMenuItemModel viewModel = this.DataContext as DropDownHeaderMenuItemModel;
            if (viewModel != null)
            {
                viewModel.ItemControl = this;
            }
        }

        /// <summary>
        /// The width is 190 per column, with ceil(items / SubMenuCount) columns and at least one
        /// column.
        /// </summary>
        public void ItemResize()
        {
            this.Width = 190;

            // For example, with SubMenuCount 5: 11 items gives 11/5 = 2.2 > 1, so 2; a ratio of
            // exactly 1 or less (up to 5 items) gives 0 extra columns and 190 wide.
            int multipleCols = ((double)childList.Items.Count / (double)ucDropDownHeaderMenu.SubMenuCount) > 1 ? (childList.Items.Count / ucDropDownHeaderMenu.SubMenuCount) : 0;
            if (multipleCols > 0)
            {
                // An exact multiple needs no partial column, so 10 items with SubMenuCount 5 drops
                // from 2 to 1 and ends at 380, while 11 items stays at 2 and ends at 570.
                if(((double)childList.Items.Count % (double)ucDropDownHeaderMenu.SubMenuCount) == 0)
                    multipleCols = multipleCols - 1;

                this.Width = this.Width * (multipleCols + 1);
            }
                
            
        }


        #region Header UI Effect
        private void TextBlock_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBlock txt = sender as TextBlock;
            // Hover colours are fixed here, while the child item control reads its colours from
            // its view model.
            txt.Foreground = Brushes.LightBlue;
            borLine.Background = Brushes.Red;
        }


        private void TextBlock_MouseLeave(object sender, MouseEventArgs e)
        {
            TextBlock txt = sender as TextBlock;
            txt.Foreground = Brushes.Black;
            borLine.Background = new SolidColorBrush(ConverterColor.ConvertStringToColor("#FFE8E9E5"));


        }
        #endregion

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reads the DataContext of the clicked element, which is that entry's own model,
                // not this control's.
                DropDownHeaderMenuItemModel data = (sender as FrameworkElement).DataContext as DropDownHeaderMenuItemModel;

                if (data == null)
                    return;

                IXRIRIA.ZENRELIO.Core.Shell.ShellItem file = new IXRIRIA.ZENRELIO.Core.Shell.ShellItem();
                file.Code = data.Code;
                file.Name = data.Name;
                file.FullPath = data.FullPath;
                file.ItemType = data.ItemType;
                file.TypeName = data.Type;
                file.CreateDate = data.CreateDate;
                file.ModifyDate = data.ModifyDate;
                file.Description = data.Desc;

                // Opens the copied item as a new tab in the active window of the entry's widget
                // view model.
                data.WidgetViewModel.ActiveWindow.OpenFileItemAddTab(file);

                // The popup is only closed after the tab opens; if anything above throws, the
                // error is logged and the popup stays open.
                data.ViewModel.SetPopupOpen(false, null);

            }
            catch (Exception Ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(GetType().Assembly.GetName().Name, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Error, Ex.ToString());
            }
        }
    }
}
