/*
 * Lists saved query history in a grid, previews the selected query, and copies it into the main
 * editor. InitGridView reads the history, reverses it, and turns it into a DataTable through
 * reflection. Selecting a row copies that row's query text into the preview editor that InitEditor
 * hosts. So InitEditor must run before InitGridView selects the first row. Copy and double-click
 * pass the preview text to InsertText, which writes to EditorManager's editor and closes the
 * window with DialogResult true.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.WPF.Common.Enumerations;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.Others;
using IXRIRIA.WPF.Common.Views;
using IXRIRIA.WPF.QueryEditor.Managers;
using IXRIRIA.WPF.QueryEditor.Views.SubForms;
using IXRIRIA.WPF.Common.Factories;
using IXRIRIA.WPF.QueryEditor.Others;

namespace IXRIRIA.WPF.QueryEditor.Views.SubForms
{
    public partial class QueryHistoryManagerWindow : Window
    {
        #region public QueryHistoryManagerWindow() 생성자
        public QueryHistoryManagerWindow()
        {
            this.InitializeComponent();
            // Double-click checks this same button state, so it gates both paths into InsertText.
            this.btnCopy.IsEnabled = EditorManager.Instance.IsEnabled;
        }
        #endregion

        #region Localization
        /// <summary>
        /// Prompt text for the Yes/No/Cancel box in InsertText; it stays empty unless the setter is
        /// called before the user copies.
        /// </summary>
        private string strAddQueryHistoryMessageText = string.Empty;
        
        public string AddQueryHistoryMessageText { set { strAddQueryHistoryMessageText = value; } }
        #endregion

        #region SetDataGridView 관련 이벤트 처리
        /// <summary>
        /// Wider date column for these languages, e.g. 160 instead of 120.
        /// </summary>
        private double GetExecuteDateColumnWidth()
        {
            double columnWidth = 120.0;
            LanguageCode langCode = EditorManager.Instance.LangCode;

            // Any other language keeps 120.
            if (langCode == LanguageCode.KR || langCode == LanguageCode.GR || langCode == LanguageCode.PL || langCode == LanguageCode.JP) columnWidth = 160.0;

            return columnWidth;
        }

        public void InitGridView(string[] columnVisualNames)
        {
            try
            {
                ResultGridView resultView = this.rgvQHMTotalView;
                // Widths go to columns by position and must line up with COLUMN_NAMES and
                // columnVisualNames. The second width is the date column, which gets the
                // QueryHistoryDateTime template for COLUMN_NAMES[1].
                double[] columnWidths = new double[] { 290, GetExecuteDateColumnWidth(), 110, 184 };
                // Reversed so the newest entry comes first, assuming ReadData returns entries
                // oldest first.
                List<QueryHistoryData> drivedData = QueryHistoryManager.Instance.ReadData();
                drivedData.Reverse();

                resultView.SetColumns(QueryHistoryManager.COLUMN_NAMES, columnVisualNames, columnWidths);

                // Column names come from QueryHistoryData's property names, so COLUMN_NAMES[0]
                // must be one of them for SelectionChangedOnResultGridView to read the query text
                // from the row.
                DataView view = BuildDataTable(drivedData).DefaultView;
                resultView.SetDataView(view);
                resultView.SetCellTemplate(QueryHistoryManager.COLUMN_NAMES[1], 1, typeof(QueryHistoryDateTime));

                // Selecting the first row fills the preview editor through
                // SelectionChangedOnResultGridView.
                if (resultView.Items.Count > 0) resultView.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                // Any failure is logged and the grid stays as far as setup got. This includes one
                // from the selection handler that runs when SelectedIndex is set.
                MTXTrace.WriteLog("QueryHistoryManagerWindow_InitGridView", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Turns a list into a table with one column per public property of T, in the same order as
        /// CreateTable. An empty list gives a table with columns and no rows.
        /// </summary>
        public static DataTable BuildDataTable<T>(IList<T> lst)
        {
            //创建表结构
            System.Data.DataTable tb = CreateTable<T>();
            Type entityType = typeof(T);
            // This is the same descriptor collection CreateTable used, so each prop.Name matches
            // an existing column.
            System.ComponentModel.PropertyDescriptorCollection properties = System.ComponentModel.TypeDescriptor.GetProperties(entityType);
            foreach (T item in lst)
            {
                //创建行
                DataRow row = tb.NewRow();
                foreach (System.ComponentModel.PropertyDescriptor prop in properties)
                {
                    //给行赋值
                    row[prop.Name] = prop.GetValue(item);
                }
                tb.Rows.Add(row);
            }
            return tb;
        }

        private static DataTable CreateTable<T>()
        {
            Type entityType = typeof(T);
            System.Data.DataTable tb = new System.Data.DataTable(entityType.Name);//创建表名为类名
            System.ComponentModel.PropertyDescriptorCollection properties = System.ComponentModel.TypeDescriptor.GetProperties(entityType);
            foreach (System.ComponentModel.PropertyDescriptor prop in properties)
            {
                //将类属性作为表头
                tb.Columns.Add(prop.Name, prop.PropertyType);
            }
            return tb;
        }
        #endregion

        #region Initialize Editor
        public void InitEditor()
        {
            try
            {
                // Every handler below reads the preview by casting this Child to SyntaxEditor, so
                // a missing or different control makes them throw.
                ActiproSoftware.SyntaxEditor.SyntaxEditor editor = EditorFactory.Instance.CreateProduct() as ActiproSoftware.SyntaxEditor.SyntaxEditor;
                EditorXMLLoader.LoadXMLForQueryHistory(editor, QueryXMLLoader.GetXMLDirectoryPath());
                this.wfhQHMSingleView.Child = editor;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("QueryHistoryManagerWindow_InitEditor", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }
        #endregion

        #region TotalListView 관련 이벤트 처리
        /// <summary>
        /// With an empty editor the text is copied straight in. Otherwise the user picks: Yes
        /// replaces the editor text, No inserts at the caret, Cancel leaves the editor and this
        /// window open.
        /// </summary>
        private void InsertText(string insertText)
        {
            MessageBoxResult result = MessageBoxResult.Cancel;

            // This checks the main editor's text, not the preview's.
            if (!string.IsNullOrEmpty(EditorManager.Instance.Editor.Text))
            {
                // Only Yes and No are handled, so Cancel or closing the box leaves DialogResult
                // unset and this window stays open.
                result = MessageBoxShower.ShowMessageBox(this.strAddQueryHistoryMessageText, MessageBoxButton.YesNoCancel);

                switch (result)
                {
                    case MessageBoxResult.Yes:
                        EditorManager.Instance.Editor.Text = insertText;
                        // Setting DialogResult closes the window, which WPF allows only when it
                        // was opened with ShowDialog.
                        this.DialogResult = true;
                        break;
                    case MessageBoxResult.No:
                        EditorManager.Instance.InsertText(insertText);
                        this.DialogResult = true;
                        break;
                }
            }
            else
            {
                // Reads the preview editor, which holds the same text as the argument in every
                // caller shown.
                EditorManager.Instance.Editor.Text = (this.wfhQHMSingleView.Child as ActiproSoftware.SyntaxEditor.SyntaxEditor).Document.Text;
                this.DialogResult = true;
            }
        }

        private void SelectionChangedOnResultGridView(object sender, SelectionChangedEventArgs e)
        {
            // SelectedValue is null when the selection is cleared, e.g. after Prev goes below the
            // first row, and the preview then keeps its last text.
            if ((sender as ResultGridView).SelectedValue != null)
                (this.wfhQHMSingleView.Child as ActiproSoftware.SyntaxEditor.SyntaxEditor).Document.Text = ((sender as ResultGridView).SelectedValue as DataRowView).Row[QueryHistoryManager.COLUMN_NAMES[0]].ToString();
        }

        public void MouseDoubleClickOnListView(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Double-clicks whose source is a text Run are ignored. Otherwise the click must
                // come from inside a GridViewRowPresenter, so headers and empty space do nothing.
                if (!(e.OriginalSource is System.Windows.Documents.Run))
                {
                    GridViewRowPresenter rowPresenter = (e.OriginalSource as DependencyObject).GetVisualAncestor<GridViewRowPresenter>();
                    if (rowPresenter != null)
                        if (this.btnCopy.IsEnabled) this.InsertText((this.wfhQHMSingleView.Child as ActiproSoftware.SyntaxEditor.SyntaxEditor).Document.Text);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("QueryHistoryManagerWindow_MouseDoubleClickOnListView", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }
        #endregion

        #region Button 관련 이벤트 처리
        private void ClickOnCopyButton(object sender, RoutedEventArgs e)
        {
            this.InsertText((this.wfhQHMSingleView.Child as ActiproSoftware.SyntaxEditor.SyntaxEditor).Document.Text);
        }

        private void ClickOnCancelButton(object sender, RoutedEventArgs e)
        {
            // Closes the window without touching the main editor.
            this.DialogResult = false;
        }

        private void ClickOnNextButton(object sender, RoutedEventArgs e)
        {
            // Moving past the last row leaves no selection rather than wrapping.
            this.rgvQHMTotalView.SelectedIndex += 1;
        }

        private void ClickOnPrevButton(object sender, RoutedEventArgs e)
        {
            // Prev stops at -1: from row 0 it clears the selection, and from -1 it does nothing.
            // Next then goes from -1 to row 0.
            if (this.rgvQHMTotalView.SelectedIndex >= 0) this.rgvQHMTotalView.SelectedIndex -= 1;
        }
        #endregion
    }
}
