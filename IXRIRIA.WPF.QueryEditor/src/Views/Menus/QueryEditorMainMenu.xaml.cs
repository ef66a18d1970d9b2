/*
 * Acts as the top-level menu that fans each shared operation out to its child items: language
 * changes, status refreshes and key-gesture binding. It holds no view model of its own and relies
 * on the items declared in its XAML to implement the matching interfaces. When the mouse enters
 * the menu, a refresh runs so that command states are current before any item is shown.
 */
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.Managers;

using IXRIRIA.WPF.QueryEditor.Views.Menus;
using IXRIRIA.WPF.QueryEditor.Managers;


using System.Windows.Interop;

using IXRIRIA.WPF.QueryEditor.Views.SubForms;
using IXRIRIA.WPF.QueryEditor.Views;

namespace IXRIRIA.WPF.QueryEditor.Views.Menus
{
    /// <summary>
    /// QueryEditorMainMenu.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class QueryEditorMainMenu : Menu, ILanguageControl,IStatusRefreshControl
    {
        public QueryEditorMainMenu()
        {
            InitializeComponent();

        }

        #region 공통

        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            // The explicit type in foreach casts each item, so an item that does not implement
            // ILanguageControl throws InvalidCastException and stops the loop partway through.
            foreach (ILanguageControl menuItem in this.Items)
            {
                menuItem.SetLanguage(langDict);
            }
        }

        public void RefreshToolBarStatus()
        {
            // Same cast rule as above: every item must implement IStatusRefreshControl, or the
            // loop throws at the first one that does not.
            foreach (IStatusRefreshControl menuItem in Items)
            {
                menuItem.RefreshToolBarStatus();
            }
        }
        #endregion

        #region 이벤트

        /// <summary>
        /// 메뉴에 마우스 진입하면
        /// 상태 새로고침
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseEnterOnMenu(object sender, MouseEventArgs e)
        {
            // Refreshing on mouse entry means enabled and disabled states reflect the editor's
            // state at the moment the user reaches for the menu.
            RefreshToolBarStatus();
        }
        #endregion

        /// <summary>
        /// The only overload here takes an explicit window, so a caller must supply one. Each item
        /// then binds its own shortcuts to the key target that EditorManager picks for that window.
        /// </summary>
        public void BindingKeyGesture(Window window)
        {
            foreach (IKeyGestureControl menuItem in this.Items)
            {
                menuItem.BindingKeyGesture(window);
            }
        }
    }
}
