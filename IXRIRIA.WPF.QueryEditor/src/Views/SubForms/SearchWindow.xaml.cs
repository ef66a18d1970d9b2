/*
 * Code-behind for a WPF window that passes a UI text dictionary to the view model and context menu
 * held in its resources, so both switch language together.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.QueryEditor.ViewModels;

namespace IXRIRIA.WPF.QueryEditor.Views.SubForms
{
    public partial class SearchWindow :  Window, ILanguageControl
    {
        public SearchWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both objects are looked up by resource key; if either key is absent or holds another
        /// type, the as cast gives null and the call throws.
        /// </summary>
        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            (Resources["viewModel"] as SearchViewModel).SetLanguage(langDict);
            (Resources["baseContextMenu"] as Common.Views.SubForms.BaseContextMenu).SetLanguage(langDict);
        }
    }
}
