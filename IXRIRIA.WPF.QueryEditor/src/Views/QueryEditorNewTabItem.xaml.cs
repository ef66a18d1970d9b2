using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.QueryEditor.Managers;
using IXRIRIA.WPF.QueryEditor.ViewModels;

namespace IXRIRIA.WPF.QueryEditor.Views
{
    /// <summary>
    /// The last tab of the editor: clicking it opens a new query tab (it is never selected itself).
    /// </summary>
    public partial class QueryEditorNewTabItem : TabItem, ILanguageControl
    {
        public QueryEditorNewTabItem()
        {
            InitializeComponent();
        }

        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            (Resources["viewModel"] as QueryEditorNewTabItemViewModel).SetLanguage(langDict);
        }

        private void ClickOnNewTabItem(object sender, MouseButtonEventArgs e)
        {
            EditorManager.Instance.MainFrame.AddTabItem();
            e.Handled = true;
        }
    }
}
