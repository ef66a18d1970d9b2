/*
 * Toolbar tray that fans language and status refresh calls out to its child toolbars; each call
 * reaches only toolbars implementing the matching interface, and the rest are skipped.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Models;

namespace IXRIRIA.WPF.QueryEditor.Views.ToolBars
{
    /// <summary>
    /// QueryEditorMenuToolBar.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class QueryEditorMenuToolBar : ToolBarTray, ILanguageControl, IStatusRefreshControl
    {
        public QueryEditorMenuToolBar()
        {
            InitializeComponent();
        }

        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            // Only toolbars in this tray's ToolBars collection are reached; controls nested inside
            // them are not searched.
            foreach (ToolBar toolBar in ToolBars)
                if (toolBar is ILanguageControl)
                    (toolBar as ILanguageControl).SetLanguage(langDict);
        }

        public void RefreshToolBarStatus()
        {
            foreach (ToolBar toolBar in ToolBars)
                if (toolBar is IStatusRefreshControl)
                    (toolBar as IStatusRefreshControl).RefreshToolBarStatus();
        }
    }
}
