/*
 * A clickable tab-strip element that, on a left-button release, asks its Document to add a new
 * work sheet and then clears the designer's active sheet code and name.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MCV.Model;

namespace MCV.UI.Tab
{
    /// <summary>
    /// AddTabItem.xaml 的交互逻辑
    /// </summary>
    public partial class AddTabItem : UserControl
    {
        public AddTabItem()
        {
            InitializeComponent();

            FBorder.MouseLeftButtonUp += AddTabItem_MouseLeftButtonUp;
            FBorder.Cursor = Cursors.Hand;
        }

        private void AddTabItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Does nothing until Model has been assigned.
            if (Model != null)
            {
                Model.AddWorkSheet("", "",true);
                MCV.ucDesigner.ActiveSheetCode = "";
                MCV.ucDesigner.ActiveSheetName = "";
            }
        }

        public Document Model
        {
            get;
            set;
        }
    }
}
