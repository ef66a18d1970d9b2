/*
 * Hosts one query tab: a WinForms syntax editor from the shared factory inside winFormsHost, a
 * renamable header and a result list, with state in the view model kept as the "viewModel"
 * resource. The constructor wires editor events to the main frame's edit toolbar and edit menu, so
 * EditorManager.Instance.MainFrame must exist before a tab is created. Renaming takes two steps:
 * pressing the header saves the current name in headerText.Tag, and losing focus runs
 * CheckHeaderText against that saved name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ActiproSoftware.SyntaxEditor;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.WPF.Common.Others;
using IXRIRIA.WPF.QueryEditor.Managers;
using IXRIRIA.WPF.QueryEditor.Others;
using IXRIRIA.WPF.QueryEditor.ViewModels;
using Button = System.Windows.Controls.Button;
using Clipboard = System.Windows.Clipboard;
using Media = System.Windows.Media;

namespace IXRIRIA.WPF.QueryEditor.Views
{
    /// <summary>
    /// QueryEditorTabItem.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class QueryEditorTabItem : TabItem
    {
        private SyntaxEditor editor = null;

        public QueryEditorTabItem()
        {
            InitializeComponent();
            // The factory result is cast with as, so a product that is not a SyntaxEditor leaves
            // editor null.
            editor =
                Common.Factories.EditorFactory.Instance.CreateProduct() as SyntaxEditor;
            editor.PrintSettings.DocumentTitle = "";

            EditorXMLLoader.LoadXMLForMainFrame(editor, QueryXMLLoader.GetXMLDirectoryPath());

            // Both the toolbar and the menu Edit entries listen, so their undo/redo states stay in
            // step.
            editor.DocumentUndoRedoStateChanged +=
                EditorManager.Instance.MainFrame.menuToolBar.tbEdit.RefreshToolBarStatusForUnRedo;
            editor.DocumentUndoRedoStateChanged +=
                EditorManager.Instance.MainFrame.mainMenu.miEdit.RefreshToolBarStatusForUnRedo;
            // Every text change raises the shared IsTextUpdate flag; this class never clears it.
            editor.DocumentTextChanged += ChangedEditorText;

            winFormsHost.Child = editor;
        }

        public QueryEditorTabItemViewModel ViewModel
        {
            get { return Resources["viewModel"] as QueryEditorTabItemViewModel; }
        }

        public void ChangeHeaderColor(Media.Color color)
        {
            headerPanel.Background = new Media.SolidColorBrush(color);
        }


        public void CloseConnection()
        {
            // Cancel runs before Close, and the reference is then cleared, so a repeat call finds
            // null and does nothing.
            if (ViewModel.Connection != null)
            {
                ViewModel.Connection.Cancel();
                ViewModel.Connection.Close();
                ViewModel.Connection = null;
            }
        }

        /// <summary>
        /// Only Visible means loading; Hidden and Collapsed both re-enable the grid and editor. The
        /// paste handler is attached when loading starts and detached when it ends, so calls should
        /// alternate.
        /// </summary>
        public void ChangeLoadingPanelVisibility(Visibility visibility)
        {
            if (visibility == Visibility.Visible)
            {
                resultGridView.IsEnabled = false;
                editor.Enabled = false;
                editor.PasteDragDrop += PasteDragDropOnEditor;
            }
            else
            {
                resultGridView.IsEnabled = true;
                editor.Enabled = true;
                editor.PasteDragDrop -= PasteDragDropOnEditor;
            }
        }

        public void SetEditorContextMenu(Views.SubForms.ContextMenuForEditor editorContextMenu)
        {
            editor.ContextMenu = editorContextMenu;
        }

        /// <summary>
        /// Loops only while both the view model and EditorManager report the name as taken and the
        /// original text holds a parenthesised number, rewriting that number as 1, 2, 3 in turn.
        /// Example: "Query (5)" taken becomes "Query (1)", and if that is also taken, "Query (2)".
        /// A taken name without such a number is left as typed, selected and focused.
        /// </summary>
        public void CheckHeaderText()
        {
            int count = 1;
            string originalText = headerText.Text;
            while (true)
            {
                string oldTabHeaderText = originalText;
                // Tag holds the name saved on header press; without it the original text serves as
                // the old name.
                if (headerText.Tag != null)
                {
                    oldTabHeaderText = headerText.Tag.ToString();
                }
                bool hasAlreadyHeaderText =
                    (Resources["viewModel"] as QueryEditorTabItemViewModel).HasAlreadyHeaderText(
                        oldTabHeaderText, headerText.Text);
                bool hasAlreadyMatrixDataSourceName =
                    EditorManager.Instance.HasAlreadyMatrixDataSourceName(oldTabHeaderText, headerText.Text);
                if (hasAlreadyHeaderText && hasAlreadyMatrixDataSourceName)
                {
                    headerText.SelectAll();
                    headerText.Focus();

                    System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"\([0-9]+\)");
                    System.Text.RegularExpressions.Match m = reg.Match(originalText);
                    if (m.Success)
                    {
                        // Replace changes every occurrence of the matched text, and count
                        // increments after use, so the first retry is (1).
                        string text = originalText.Replace(m.Value, string.Format("({0})", count++));
                        headerText.Text = text;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Picks text in priority order: a Run, then an enclosing column header's caption, then a
        /// plain TextBlock, and inserts it via EditorManager. The event is marked handled even when
        /// nothing is found; exceptions are logged, not rethrown.
        /// </summary>
        private void MouseDoubleClickOnListView(object sender, MouseButtonEventArgs e)
        {
            try
            {
                string targetText = null;

                if (e.OriginalSource is Run)
                    targetText = (e.OriginalSource as Run).Text;
                else
                {
                    GridViewColumnHeader header = (e.OriginalSource as DependencyObject).GetVisualAncestor<GridViewColumnHeader>();
                    if (header != null)
                        targetText = (header.Content as TextBlock).Text;
                    else
                    {
                        if (e.OriginalSource is TextBlock)
                            targetText = (e.OriginalSource as TextBlock).Text;
                    }
                }

                if (!(targetText is null))
                    EditorManager.Instance.InsertText(targetText);

                e.Handled = true;
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog("QueryEditorTabItem_MouseDoubleClickOnListView", MTXTrace.enDebugType.PROGRAM_TRACE,
                          ExceptionBuilder.Instance.BuildErrorMessage(ex)
                          );
            }
        }

        private void PreviewMouseDownOnHeader(object sender, MouseButtonEventArgs e)
        {
            headerText.Tag = headerText.Text;
            IsSelected = true;
        }

        private void PasteDragDropOnEditor(object sender, PasteDragDropEventArgs e)
        {
            // While loading disables the editor, incoming paste or drop text is replaced by the
            // current selection.
            if (!editor.Enabled)
                e.Text = editor.SelectedView.SelectedText;
        }

        /// <summary>
        /// Selecting with the left button held starts dragging the tab itself; DoDragDrop blocks
        /// until the drag ends, and base.OnSelected runs afterwards.
        /// </summary>
        protected override void OnSelected(RoutedEventArgs e)
        {
            TabItem tabItem = this;
            if (tabItem == null)
                return;

            if (Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed)
            {
                DragDrop.DoDragDrop(tabItem, tabItem, DragDropEffects.All);
            }
            e.Handled = false;
            base.OnSelected(e);
        }

        private void ClickOnCloseButton(object sender, MouseButtonEventArgs e)
        {
            (Resources["viewModel"] as QueryEditorTabItemViewModel).ClickOnCloseButton(this);
        }

        private void MouseEnterOnCloseButton(object sender, MouseEventArgs e)
        {
            (Resources["viewModel"] as QueryEditorTabItemViewModel).MouseEnterOnCloseButton(sender as Border, Resources);
        }

        private void MouseLeaveOnCloseButton(object sender, MouseEventArgs e)
        {
            (Resources["viewModel"] as QueryEditorTabItemViewModel).MouseLeaveOnCloseButton(sender as Border, Resources);
        }

        private void LostKeyboardFocusOnHeaderText(object sender, KeyboardFocusChangedEventArgs e)
        {
            CheckHeaderText();
        }

        private void ChangedEditorText(object sender, DocumentModificationEventArgs e)
        {
            EditorManager.Instance.IsTextUpdate = true;
        }

        /// <summary>
        /// In the tunnelling phase a close-button press goes straight to the view model's close
        /// handler and stops there, before the header's own press handling runs; ClickOnCloseButton
        /// ignores its null arguments.
        /// </summary>
        private void TabItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource == closeButton)
            {
                e.Handled = true;

                ClickOnCloseButton(null, null);
            }
        }
    }
}
