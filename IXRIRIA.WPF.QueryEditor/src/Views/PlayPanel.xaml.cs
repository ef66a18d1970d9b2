/*
 * A WPF StackPanel that holds no state of its own and forwards language text, the play type and
 * the data-only flag to the PlayPanelViewModel stored in its XAML resources under "viewModel".
 * That resource must exist once InitializeComponent has run, before any member here is used.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using IXRIRIA.WPF.Common.Enumerations;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.QueryEditor.ViewModels;

namespace IXRIRIA.WPF.QueryEditor.Views
{
    /// <summary>
    /// Interaction logic for PlayPanel.xaml
    /// </summary>
    public partial class PlayPanel : StackPanel, ILanguageControl
    {
        public PlayPanel()
        {
            InitializeComponent();
        }

        #region ILanguageControl Members

        /// <summary>
        /// If "viewModel" is missing or is not a PlayPanelViewModel, the as-cast yields null and
        /// this call throws NullReferenceException.
        /// </summary>
        public void SetLanguage(Dictionary<string, UIText> langDict)
        {
            (Resources["viewModel"] as PlayPanelViewModel).SetLanguage(langDict);
        }

        #endregion

        #region Properties

        /// <summary>
        /// With no backing field, each get and set looks up the resource again, so the value lives
        /// only in the view model.
        /// </summary>
        public QueryEventType PlayType
        {
            set { (Resources["viewModel"] as PlayPanelViewModel).PlayType = value; }
            get { return (Resources["viewModel"] as PlayPanelViewModel).PlayType; }
        }

        public bool IsDataOnly
        {
            get { return (Resources["viewModel"] as PlayPanelViewModel).IsDataOnly; }
            set { (Resources["viewModel"] as PlayPanelViewModel).IsDataOnly = value; }
        }

        #endregion
    }
}
