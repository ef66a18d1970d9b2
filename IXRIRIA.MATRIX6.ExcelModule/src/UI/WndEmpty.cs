/*
 * Declares a WPF window whose constructor only loads its markup-defined content.
 */
#region Using Directives

using System.Windows;

#endregion

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    public partial class WndEmpty : Window
    {
        #region Constructors

        public WndEmpty()
        {
            InitializeComponent();
        }

        #endregion
    }
}
