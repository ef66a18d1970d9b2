/*
 * Code-behind for a MahApps Metro progress window whose constructor only loads its XAML layout.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using MahApps.Metro.Controls;
using System.Windows;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI.Controls
{
    /// <summary>
    /// winProgress.xaml 的互動邏輯
    /// </summary>
    public partial class winProgress : MetroWindow
    {
        #region IView
        public winProgress()
        {
            InitializeComponent();
        }
        #endregion
    }
}
