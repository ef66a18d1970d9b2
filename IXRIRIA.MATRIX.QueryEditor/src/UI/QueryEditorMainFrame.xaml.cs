using System.Windows;
using System.Windows.Controls;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.MATRIX.QueryEditor.ViewModels;
using IXRIRIA.WPF.Common.Managers;
using IXRIRIA.ZENRELIO.Core.Data;

namespace IXRIRIA.MATRIX.QueryEditor.UI
{
    /// <summary>
    /// The dataset manager's query editor: the datasets, the editor tabs of the query datasets and the
    /// schema tree of the selected dataset's connection, over one QueryEditorMainFrameViewModel (its
    /// DataContext). OK and Cancel are handed to the host through ButtonCliecked.
    /// </summary>
    public partial class QueryEditorMainFrame : UserControl
    {
        public delegate void ButtonClickedHandler(bool bCancel = false);

        public event ButtonClickedHandler ButtonCliecked;

        public QueryEditorMainFrame()
        {
            InitializeComponent();
            QueryEditorMainFrameViewModel viewModel = new QueryEditorMainFrameViewModel();
            viewModel.DatasetPanel = datasetPanel;
            viewModel.EditorPanel = editorPanel;
            viewModel.SchemaPanel = schemaPanel;
            DataContext = viewModel;
            btnOK.Content = LanguageManager.lblOK;
            btnCancel.Content = LanguageManager.lblCancel;
        }

        public QueryEditorMainFrameViewModel ViewModel
        {
            get { return DataContext as QueryEditorMainFrameViewModel; }
        }

        /// <summary>
        /// The host's repository (server, user, repository DBMS). The frame becomes the common
        /// library's editor state, so the connection dialog lists this repository's connections.
        /// </summary>
        public RepositoryProperty Property
        {
            get { return ViewModel.DBRepositoryProperty; }
            set
            {
                ViewModel.DBRepositoryProperty = value;
                QueryManagerStore.Instance.QueryManager = ViewModel;
            }
        }

        private void ClickOnOKButton(object sender, RoutedEventArgs e)
        {
            ButtonCliecked?.Invoke(false);
        }

        private void ClickOnCancelButton(object sender, RoutedEventArgs e)
        {
            ButtonCliecked?.Invoke(true);
        }
    }
}
