/*
 * Serves as the context menu for the tree, backed by a TreeContextMenuViewModel stored in its
 * resources under "viewModel". It exposes that view model and forwards language changes and status
 * refreshes to it, letting the menu take part in the same ILanguageControl and
 * IStatusRefreshControl passes as the main menu items.
 */
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;

using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Managers;
using IXRIRIA.WPF.Common.Models;


using IXRIRIA.WPF.QueryEditor.ViewModels;


namespace IXRIRIA.WPF.QueryEditor.Views.SubForms
{
    /// <summary>
    /// TreeContextMenu.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class TreeContextMenu : ContextMenu, ILanguageControl, IStatusRefreshControl
    {
        #region 생성자

        public TreeContextMenu()
        {
            InitializeComponent();
        }

        #endregion



        #region IStatusRefreshControl 구현

        /// <summary>
        /// ViewModel 속성
        /// </summary>
        public TreeContextMenuViewModel ViewModel
        {
            get
            {
                // Gives null when the resource is absent or of another type.
                return Resources["viewModel"] as TreeContextMenuViewModel;
            }
        }

        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            (Resources["viewModel"] as TreeContextMenuViewModel).SetLanguage(langDict);
        }

        /// <summary>
        /// Calls the view model's RefreshToolBarStatus, unlike the menu items, which call
        /// RefreshCommandStatus on their view models.
        /// </summary>
        public void RefreshToolBarStatus()
        {
            (Resources["viewModel"] as TreeContextMenuViewModel).RefreshToolBarStatus();
        }
        #endregion
    }
}
