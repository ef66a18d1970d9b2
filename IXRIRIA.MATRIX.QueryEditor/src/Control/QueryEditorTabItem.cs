using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using IXRIRIA.MATRIX.QueryEditor.Common;
using IXRIRIA.MATRIX.QueryEditor.Helper;
using IXRIRIA.MATRIX.QueryEditor.Helper.ActiproSyntaxEditor;
using IXRIRIA.MATRIX.QueryEditor.Helper.Parser;
using IXRIRIA.MATRIX.QueryEditor.Model;
using IXRIRIA.MATRIX.QueryEditor.ViewModels;
using IXRIRIA.MATRIX.QueryEditor.ViewModels.Model;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Data.SimpleDatasetModel;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX.QueryEditor.Control
{
    /// <summary>
    /// An editor tab of a query dataset: its SQL (bound to the dataset's QueryString) in the syntax
    /// editor, with table/column completion from the schema tree, and the rows of a preview below.
    /// F5 previews the selection, or the whole query. The last tab of the editor panel is the "+" tab,
    /// which adds a query dataset.
    /// </summary>
    public class QueryEditorTabItem : TabItem
    {
        /// <summary>Rows a preview fetches.</summary>
        public const int PREVIEW_ROW_COUNT = 100;

        public event EventHandler OnClosed;

        public Grid EditArea { get; } = new Grid();
        public StackPanel DSTab { get; } = new StackPanel { Orientation = Orientation.Horizontal };
        public Border AddTab { get; } = new Border { Child = new TextBlock { Text = "+", Margin = new Thickness(4, 0, 4, 0) } };
        public SyntaxEditor queryEditor { get; } = new SyntaxEditor();
        public DataGrid queryResultView { get; } = new DataGrid { IsReadOnly = true };

        private QueryEditorMainFrameViewModel mainViewModel;
        private DataSourceBase connection;

        /// <summary>The "+" tab.</summary>
        public QueryEditorTabItem()
        {
            StackPanel header = new StackPanel { Orientation = Orientation.Horizontal };
            header.Children.Add(DSTab);
            header.Children.Add(AddTab);
            Header = header;
            AddTab.MouseLeftButtonUp += (s, e) => MainViewModel.DatasetPanel.AddDataset(enDataType.Query);
            EditArea.RowDefinitions.Add(new RowDefinition());
            EditArea.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });
            EditArea.RowDefinitions.Add(new RowDefinition { Height = new GridLength(150) });
            Grid.SetRow(queryEditor, 0);
            Grid.SetRow(queryResultView, 2);
            EditArea.Children.Add(queryEditor);
            GridSplitter splitter = new GridSplitter { HorizontalAlignment = HorizontalAlignment.Stretch, Height = 5 };
            Grid.SetRow(splitter, 1);
            EditArea.Children.Add(splitter);
            EditArea.Children.Add(queryResultView);
            Content = EditArea;
        }

        /// <summary>The tab of a dataset.</summary>
        public QueryEditorTabItem(SimpleDataset dataset, string languageCode) : this()
        {
            DataContext = dataset;
            AddTab.Visibility = Visibility.Collapsed;
            TextBlock name = new TextBlock { Margin = new Thickness(0, 0, 6, 0) };
            name.SetBinding(TextBlock.TextProperty, new Binding("Name"));
            Button close = new Button { Content = "x", Padding = new Thickness(3, 0, 3, 0) };
            close.Click += (s, e) => OnClosed?.Invoke(this, EventArgs.Empty);
            DSTab.Children.Add(name);
            DSTab.Children.Add(close);
            queryEditor.SetBinding(TextBox.TextProperty, new Binding("QueryString") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            queryEditor.KeyDown += (s, e) =>
            {
                if (e.Key == Key.F5)
                    DataPreveal(string.IsNullOrEmpty(queryEditor.SelectedText) ? queryEditor.Text : queryEditor.SelectedText);
            };
        }

        /// <summary>
        /// The frame's view model; the editor's language completes the tables and columns of its schema tree.
        /// </summary>
        public QueryEditorMainFrameViewModel MainViewModel
        {
            get { return mainViewModel; }
            set
            {
                mainViewModel = value;
                SQLSyntaxLanguage language = new SQLSyntaxLanguage();
                language.RegisterService<ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.ICompletionProvider>(new TableCompletionProvider(value));
                queryEditor.Document.Language = language;
            }
        }

        private SimpleDataset Dataset
        {
            get { return DataContext as SimpleDataset; }
        }

        /// <summary>
        /// Inserts text at the caret.
        /// </summary>
        public void AddTextForEditor(string text)
        {
            queryEditor.SelectedText = text;
            queryEditor.CaretIndex += text.Length;
            queryEditor.SelectionLength = 0;
            queryEditor.Focus();
        }

        /// <summary>
        /// Runs the query on the dataset's connection and shows its first rows: the host first gives the
        /// values of its variables (":NAME") and may refuse it (privacy check); the run goes to the query
        /// history and to the host's query monitor.
        /// </summary>
        public void DataPreveal(string query)
        {
            SimpleDataset dataset = Dataset;
            if (dataset == null || string.IsNullOrEmpty(query) || string.IsNullOrEmpty(dataset.DBMSCode))
                return;
            try
            {
                ObservableCollection<Variable> variables = SQLParser.GetNameDefineVariables(query);
                if (variables != null && variables.Count > 0)
                    MainViewModel.CheckNameDefineVariablesCallback(ref variables);
                string sql = SQLParser.GetNameDefineVariablesBindSQL(query, variables);
                if (!MainViewModel.PrivacyCheckCallback(sql))
                    return;

                if (connection == null)
                {
                    connection = DataSourceFactory.getConnection(MainViewModel.DBRepositoryProperty.ServerURL);
                    connection.UserCode = MainViewModel.UserCode;
                    connection.ExecuteCompleted += CompletedDataPreveal;
                    connection.Open(MainViewModel.DBRepositoryProperty.ServerURL);
                }
                dataset.IsRunning = true;
                connection.Execute(dataset.DBMSCode, sql, dataset, PREVIEW_ROW_COUNT, enModuleType.Query, enLogType.Query);
                QueryHistorySerializable.QHSerializable(new QueryHistoryInfo
                {
                    QueryString = sql,
                    ExcuteDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    ConnectionName = dataset.DBMSName,
                    ServerURL = MainViewModel.DBRepositoryProperty.ServerURL,
                });
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Constant.MODULE_NAME, MTXTrace.enDebugType.ERROR, string.Format("QueryEditorTabItem::DataPreveal::{0}", ex));
            }
        }

        private void CompletedDataPreveal(object sender, RequestArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                SimpleDataset dataset = e.Tag as SimpleDataset;
                if (dataset != null)
                    dataset.IsRunning = false;
                if (e.Status.Code != enErrorCode.OK)
                {
                    MessageBoxEx.Show(e.Status.ErrorMessage, MessageBoxButton.OK, MainViewModel.Owner);
                    return;
                }
                queryResultView.ItemsSource = e.DataTable == null ? null : e.DataTable.DefaultView;
                MainViewModel.AddQueryMonitorCallback(dataset, e);
            }));
        }
    }
}
