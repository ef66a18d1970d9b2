using System.Collections.Generic;
using System.Windows.Controls;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.ViewModels;

namespace IXRIRIA.WPF.Common.Views.SubForms
{
    /// <summary>
    /// The cut/copy/paste menu of the editor's text boxes.
    /// </summary>
    public partial class BaseContextMenu : ContextMenu, ILanguageControl
    {
        public BaseContextMenu()
        {
            InitializeComponent();
        }

        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            (Resources["viewModel"] as BaseContextMenuViewModel).SetLanguage(langDict);
        }
    }
}
