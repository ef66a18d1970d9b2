/*
 * Backs one query editor tab: a view model that wraps a QueryEditorTabItemModel, exposes its
 * database fields as properties that raise change notifications, and handles the tab's close
 * button and the results of requests started from it. CompletedSelectQuery is the single callback
 * for a finished request; it sends data queries to CompletedExcuteQuery and every other request
 * type to CompletedExportQuery. Each handler acts only while Status still matches its request
 * kind. It then queues its UI work on the WPF dispatcher, where it updates Status, the toolbar,
 * the status bar and the sending tab, and closes and clears the shared connection field. Query
 * results are bound to the tab's result grid, and exports are downloaded to a local file.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Windows;
using System.Windows.Media;

using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.WPF.Common.Arguments;
using IXRIRIA.WPF.Common.Enumerations;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.Others;
using IXRIRIA.WPF.Common.Views;
using IXRIRIA.WPF.QueryEditor.Managers;
using IXRIRIA.WPF.QueryEditor.Models;
using IXRIRIA.WPF.QueryEditor.Views;

using ActiproSoftware.SyntaxEditor;
using IXRIRIA.WPF.Common.Managers;

#endregion

namespace IXRIRIA.WPF.QueryEditor.ViewModels
{
    public class QueryEditorTabItemViewModel : MenuViewModel, IDBBindingObject
    {
        /// <summary>
        /// Shared between the Connection property and both completion handlers: whichever handler
        /// finishes a request closes it and sets it back to null, so a later request needs a new
        /// connection assigned.
        /// </summary>
        private DataSourceBase connection = null;
        /// <summary>
        /// Model must be assigned first, because the DataSourceCode setter writes through Model.
        /// The code is a new GUID with hyphens removed and upper-cased, which gives 32 hex
        /// characters, and setting it also raises a change notification.
        /// </summary>
        public QueryEditorTabItemViewModel()
        {
            Model = new QueryEditorTabItemModel();
            DataSourceCode = Guid.NewGuid().ToString().Replace("-", "").ToUpper();
        }
        /// <summary>
        /// A plain accessor for the shared field, with no change notification.
        /// </summary>
        public DataSourceBase Connection
        {
            get
            {
                return connection;
            }
            set
            {
                connection = value;
            }
        }
        public string DBMSCode
        {
            get
            {
                // Every model-backed accessor casts Model with as; if Model held any other type
                // the cast would give null and the member access would throw.
                return (Model as QueryEditorTabItemModel).DBMSCode;
            }
            set
            {
                (Model as QueryEditorTabItemModel).DBMSCode = value;
                // The string passed must match the property name exactly, or bindings to this
                // property will not refresh.
                FirePropertyChanged("DBMSCode");
            }
        }
        public string DBMSName
        {
            get
            {
                return (Model as QueryEditorTabItemModel).DBMSName;
            }
            set
            {
                (Model as QueryEditorTabItemModel).DBMSName = value;
                FirePropertyChanged("DBMSName");
            }
        }
        public string DBMSOID
        {
            get
            {
                return (Model as QueryEditorTabItemModel).DBMSOID;
            }
            set
            {
                (Model as QueryEditorTabItemModel).DBMSOID = value;
                FirePropertyChanged("DBMSOID");
            }
        }
        public string DBMSSID
        {
            get
            {
                return (Model as QueryEditorTabItemModel).DBMSSID;
            }
            set
            {
                (Model as QueryEditorTabItemModel).DBMSSID = value;
                FirePropertyChanged("DBMSSID");
            }
        }
        public enDBType DBType
        {
            get
            {
                return (Model as QueryEditorTabItemModel).DBType;
            }
            set
            {
                (Model as QueryEditorTabItemModel).DBType = value;
                FirePropertyChanged("DBType");
            }
        }
        public string DataSourceCode
        {
            get
            {
                return (Model as QueryEditorTabItemModel).DataSourceCode;
            }
            set
            {
                (Model as QueryEditorTabItemModel).DataSourceCode = value;
                FirePropertyChanged("DataSourceCode");
            }
        }
        public string SelectedSchemaName
        {
            get
            {
                return (Model as QueryEditorTabItemModel).SelectedSchemaName;
            }
            set
            {
                (Model as QueryEditorTabItemModel).SelectedSchemaName = value;
                FirePropertyChanged("SelectedSchemaName");
            }
        }
        public QueryStatus Status
        {
            get
            {
                return (Model as QueryEditorTabItemModel).Status;
            }
            set
            {
                (Model as QueryEditorTabItemModel).Status = value;
                FirePropertyChanged("Status");
            }
        }
        /// <summary>
        /// Unlike the DBMS fields, this setter raises no notification, so replacing the list is not
        /// seen by bindings.
        /// </summary>
        public List<IntelliPromptMemberListItem> TableList
        {
            get
            {
                return (Model as QueryEditorTabItemModel).TableList;
            }
            set
            {
                (Model as QueryEditorTabItemModel).TableList = value;
            }
        }
        /// <summary>
        /// Worked out on every read from the global editor state: Collapsed in single-tab mode and
        /// Visible otherwise. No notification is raised when that mode changes.
        /// </summary>
        public Visibility IsSingleTab
        {
            get
            {
                return EditorManager.Instance.IsSingleTab ? Visibility.Collapsed : Visibility.Visible;
            }
        }
        /// <summary>
        /// Variables keyed by name, stored on the model with no change notification.
        /// </summary>
        public Dictionary<string, Variable> VarList
        {
            get
            {
                return (Model as QueryEditorTabItemModel).VarList;
            }
            set
            {
                (Model as QueryEditorTabItemModel).VarList = value;
            }
        }
        /// <summary>
        /// Filled by CompletedExcuteQuery with the result's columns, minus the record number
        /// column, and cleared at the start of each successful result.
        /// </summary>
        public List<Column> ColList
        {
            get
            {
                return (Model as QueryEditorTabItemModel).ColList;
            }
            set
            {
                (Model as QueryEditorTabItemModel).ColList = value;
            }
        }

        /// <summary>
        /// Scans the main tab control, skips items that are not query editor tabs, and compares
        /// headers ignoring case. It stops at the first header equal to newTabName and reports a
        /// clash only if that header is not currentTabName. Example: renaming "Query1" to "query1"
        /// finds the tab itself and returns false.
        /// </summary>
        public bool HasAlreadyHeaderText(string currentTabName, string newTabName)
        {
            bool hasAlreadyHeaderText = false;
            foreach (object item in EditorManager.Instance.MainTabControl.Items)
            {
                if (item is QueryEditorTabItem)
                {
                    QueryEditorTabItem qetItem = item as QueryEditorTabItem;
                    if (string.Compare(qetItem.headerText.Text, newTabName, true) == 0)
                    {
                        if (string.Compare(qetItem.headerText.Text, currentTabName, true) != 0)
                            hasAlreadyHeaderText = true;
                        break;
                    }
                }
            }
            return hasAlreadyHeaderText;
        }
        public void ClickOnCloseButton(QueryEditorTabItem tabItem)
        {
            // The confirmation text is built by replacing the template's first parameter token
            // with this tab's header. The tab is closed only if the user answers Yes.
            if (MessageBoxShower.ShowMessageBox(EditorManager.Instance.MainFrame.ConfirmTabClosingText.Text.Replace(EditorManager.Instance.MainFrame.ConfirmTabClosingText.ParamList[0], tabItem.headerText.Text), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // The connection is closed first, then the tab is removed, and last the
                // SyntaxEditor hosted in the tab's WinForms host is disposed.
                tabItem.CloseConnection();
                EditorManager.Instance.MainFrame.RemoveTabItem(tabItem);
                (tabItem.winFormsHost.Child as ActiproSoftware.SyntaxEditor.SyntaxEditor).Dispose();
            }
        }
        public void MouseEnterOnCloseButton(System.Windows.Controls.Border border, ResourceDictionary resource)
        {
            // Hover styling. Enter and Leave read paired brush keys from the given dictionary and
            // switch the cursor to Hand and back to Arrow.
            border.BorderBrush = resource["mouseEnterBorderBrush"] as SolidColorBrush;
            border.Cursor = System.Windows.Input.Cursors.Hand;
            border.Background = resource["mouseEnterBackground"] as SolidColorBrush;
        }
        public void MouseLeaveOnCloseButton(System.Windows.Controls.Border border, ResourceDictionary resource)
        {
            border.BorderBrush = resource["mouseLeaveBorderBrush"] as SolidColorBrush;
            border.Cursor = System.Windows.Input.Cursors.Arrow;
            border.Background = resource["mouseLeaveBackground"] as SolidColorBrush;
        }
        private void CompletedExcuteQuery(RequestArgs e)
        {
            // A result is ignored unless the view model is still in the ExecuteQuery state, so a
            // callback arriving after the state has changed does nothing.
            if (Status == QueryStatus.ExecuteQuery)
            {
                // The request tag carries the tab that sent the query, which need not be the tab
                // selected now, along with the query text.
                QuerySelectTagData tagData = e.Tag as QuerySelectTagData;
                QueryEditorTabItem targetTabItem = tagData.SelectedItem as QueryEditorTabItem;

                // All control updates are queued on the application dispatcher so they run on the
                // UI thread. This method returns before that work runs.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Stays 0 on success and becomes 100 on failure; it is passed on through
                        // QueryExecutedEventArgs.
                        int errorCode = 0;
                        QueryExecutedEventArgs args;
                        // 오류 발생
                        if (e.Status.Code != enErrorCode.SUCCESS)
                        {
                            // 서버 연결 끊기
                            if (connection != null)
                            {
                                // The failure path releases the connection before touching the UI.
                                connection.Close();
                                connection = null;
                            }

                            // The status bar text below is built from this value, so it must be
                            // set first.
                            Status = QueryStatus.QueryExecutionError;
                            EditorManager.Instance.MainFrame.menuToolBar.tbQuery.RefreshToolBarStatus();
                            // 로딩 패널 숨기기
                            targetTabItem.ChangeLoadingPanelVisibility(Visibility.Collapsed);
                            // 하단 상태 바에 상태값 표시
                            EditorManager.Instance.QueryStatusBar.Content = StatusManager.Instance.GetCurrentStatusText(Status);
                            // Brings the failed tab to the front so its error is visible.
                            targetTabItem.IsSelected = true;

                            // For BigQuery requests that are not iBigQuery, and only when a
                            // syntax-check URL is configured, the error is marked in the editor.
                            // Every other failure shows the server message in a message box.
                            if (EditorManager.Instance.DBType == enDBType.QueryBigQuery && !tagData.IsiBigQuery && !string.IsNullOrEmpty(EditorManager.Instance.RepoProperty.SQLSyntaxCheckURL))
                            {
                                // iBigquery가 아니면서 Bigquery이고 SQL 구문 오류 상세 조회 URL이 있을 때 실행
                                EditorManager.Instance.MainFrame.CheckErrorAreaInEditor(tagData);
                            }
                            else
                            {
                                MessageBoxShower.ShowMessageBox(e.Status.ErrorMessage, MessageBoxButton.OK);
                            }
                            errorCode = 100;
                        }
                        // 정상
                        else
                        {
                            // 결과 그리드 보이기
                            if ((targetTabItem.Content as System.Windows.Controls.Grid).RowDefinitions[2].Height.Value == 0)
                                (targetTabItem.Content as System.Windows.Controls.Grid).RowDefinitions[2].Height = (GridLength)targetTabItem.Resources["resultViewHeight"];
                            // 조회 결과 그리드
                            ResultGridView resultGridView = targetTabItem.resultGridView;

                            // 이벤트를 실행시킨 탭이 현재 활성화 탭이 아닐 때
                            if (!(EditorManager.Instance.MainTabControl.SelectedItem == targetTabItem))
                                targetTabItem.ChangeHeaderColor(Colors.LightGray);

                            // 로딩 패널 숨기기
                            targetTabItem.ChangeLoadingPanelVisibility(Visibility.Collapsed);
                            // History is recorded for each successful response, before the
                            // DataTable null check, using the global DBMS name and server URL
                            // rather than this tab's fields.
                            QueryHistoryManager.Instance.AddData(tagData.Query, DateTime.Now, EditorManager.Instance.DBMSName, EditorManager.Instance.ServerURL);

                            // A success status with a null table is handled below as an execution
                            // error.
                            DataTable dataTable = e.DataTable;
                            if (dataTable != null)
                            {
                                Status = QueryStatus.FinishedQueryExecution;
                                // Toolbar 상태 변경
                                EditorManager.Instance.MainFrame.menuToolBar.tbQuery.RefreshToolBarStatus();
                                // 하단 상태 바에 상태값 표시
                                EditorManager.Instance.QueryStatusBar.Content = StatusManager.Instance.GetCurrentStatusText(Status, MenuHeaderText, dataTable.Rows.Count.ToString());

                                // 결과 그리드에 RecordNo 열 삽입
                                DataColumn recordno = dataTable.Columns.Add(DatabaseManager.RECORD_NUM_NAME, typeof(string));
                                // The record number column is a string column moved to position 0
                                // and numbered from 1. Example: a three-row result gets "1", "2"
                                // and "3".
                                recordno.SetOrdinal(0);
                                int idx = 0;
                                foreach (DataRow row in dataTable.Rows)
                                    row[DatabaseManager.RECORD_NUM_NAME] = (++idx).ToString();

                                // 컬럼 너비 배열 초기화(처음 만들 때에는 -1대입 -> 내용과 헤더 중 큰 사이즈에 맞게 설정)
                                double[] widths = new double[dataTable.Columns.Count];
                                for (int i = 0; i < widths.Count(); i++)
                                    widths.SetValue(-1d, i);

                                // 리스트 초기화
                                ColList.Clear();
                                // 그리드 컬럼 정보들 설정
                                string[] headerNames = new string[dataTable.Columns.Count];
                                // headerNames keeps every column, including the record number
                                // column at index 0, while ColList drops it afterwards. Example: a
                                // two-column query gives three header names and two ColList
                                // entries.
                                for (int i = 0; i < dataTable.Columns.Count; i++)
                                {
                                    ColList.Add(new Column(dataTable.Columns[i]));
                                    headerNames[i] = dataTable.Columns[i].ColumnName;
                                }
                                ColList.RemoveAt(0); // 행번호 열(0번)은 index에서 제외하고, 컨트롤에서 별도 처리
                                // The same header array is passed as both of the first two
                                // arguments, together with the auto-size widths.
                                resultGridView.SetColumns(headerNames, headerNames, widths);
                                // The record number column is shown through the row header
                                // template at index 0 instead of as a regular column.
                                resultGridView.SetRowHeaderDataTemplate(DatabaseManager.RECORD_NUM_NAME, 0);

                                // DataBinding
                                resultGridView.ItemsSource = dataTable.DefaultView;
                            }
                            else
                            {
                                // Logged only: no message box is shown, but Status and the status
                                // bar still report an execution error.
                                MTXTrace.WriteLog("QueryEditorTabItemViewModel_CompletedQueryExecute_DataTableNullException", MTXTrace.enDebugType.Error, "DataTable is null");
                                Status = QueryStatus.QueryExecutionError;
                                EditorManager.Instance.MainFrame.menuToolBar.tbQuery.RefreshToolBarStatus();
                                // 하단 상태 바에 상태값 표시
                                EditorManager.Instance.QueryStatusBar.Content = StatusManager.Instance.GetCurrentStatusText(Status);
                            }

                            // 서버 연결 끊기
                            if (connection != null)
                            {
                                // On success the connection is released after the grid has been
                                // bound.
                                connection.Close();
                                connection = null;
                            }
                        }

                        // Built on both paths, so listeners of OnQueryExecutedEvent hear about
                        // failures as well as successes, told apart by ErrorCode.
                        args = new QueryExecutedEventArgs();
                        args.ErrorCode = errorCode;
                        // Holds the syntax error message when the response carries one, and is
                        // empty otherwise.
                        args.ErrorMessage = e.SyntaxError != null ? e.SyntaxError.ErrorMessage : string.Empty;
                        args.Page = 1;
                        // The query and its hash come from the current editor document in
                        // EditorManager, not from tagData.Query.
                        args.Query = EditorManager.Instance.Editor.Document.Text;
                        args.QueryHashCode = DataSourceBase.GetQueryHashCode(DBMSCode, EditorManager.Instance.Editor.Document.Text);
                        args.DBMSCode = DBMSCode;

                        EditorManager.Instance.MainFrame.OnQueryExecutedEvent(args);
                    }
                    catch (Exception ex)
                    {
                        // Any exception in the queued block is logged and not rethrown, so the UI
                        // may be left partly updated.
                        MTXTrace.WriteLog("QueryEditorTabItemViewModel_CompletedQueryExecute", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
                    }
                }));
            }
        }
        /// <summary>
        /// A synchronous WebClient download into filePath. Failures are logged and swallowed, so
        /// the caller cannot tell whether the file arrived.
        /// </summary>
        private void DownloadFile(string fileURL, string filePath)
        {
            try
            {
                using (WebClient wc = new WebClient())
                {
                    wc.DownloadFile(fileURL, filePath);
                }
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("QueryEditorTabItemViewModel_DownloadFile", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(e));
            }
        }
        private string GetFileURL(string param, string fileName)
        {
            // Produces DownloadURL?param&newname=encodedName. Only the file name is URL-encoded,
            // and param is appended as given. Example: param "a/b.csv" and name "r.csv" give
            // "...?a/b.csv&newname=r.csv".
            return string.Format("{0}?{1}&newname={2}", EditorManager.Instance.DownloadURL, param, HttpUtility.UrlEncode(fileName));
        }
        private void CompletedExportQuery(RequestArgs e)
        {
            // Export results are handled only while Status is still Export.
            if (Status == QueryStatus.Export)
            {
                QuerySelectTagData tagData = e.Tag as QuerySelectTagData;
                QueryEditorTabItem targetTabItem = tagData.SelectedItem as QueryEditorTabItem;

                // 오류 발생
                if (e.Status.Code != enErrorCode.SUCCESS)
                {
                    // The failure path mirrors the query failure handling but always shows the
                    // server message in a message box.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // 서버 연결 끊기
                        if (connection != null)
                        {
                            connection.Close();
                            connection = null;
                        }

                        Status = QueryStatus.QueryExecutionError;
                        EditorManager.Instance.MainFrame.menuToolBar.tbQuery.RefreshToolBarStatus();
                        // 로딩 패널 숨기기
                        targetTabItem.ChangeLoadingPanelVisibility(Visibility.Collapsed);
                        // 하단 상태 바에 상태값 표시
                        EditorManager.Instance.QueryStatusBar.Content = StatusManager.Instance.GetCurrentStatusText(Status);

                        MessageBoxShower.ShowMessageBox(e.Status.ErrorMessage, MessageBoxButton.OK);
                    }));
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            string filePath = string.Empty;
                            string fileURL = string.Empty;

                            // 이벤트를 실행시킨 탭이 현재 활성화 탭이 아닐 때
                            if (!(EditorManager.Instance.MainTabControl.SelectedItem == targetTabItem))
                                targetTabItem.ChangeHeaderColor(Colors.LightGray);

                            // 로딩 패널 숨기기
                            targetTabItem.ChangeLoadingPanelVisibility(Visibility.Collapsed);

                            // 파일이 생성된 경로(인터넷 경로)를 File URL으로 변환
                            filePath = (e.Tag as QuerySelectTagData).Tag.ToString();
                            // Backslashes in the server's response path become forward slashes for
                            // the URL. The new name is the local path from its last backslash
                            // onward, so "D:\out\r.csv" gives "\r.csv", with the backslash kept.
                            fileURL = GetFileURL(e.ResponseData.Replace('\\', '/'), filePath.Substring(filePath.LastIndexOf('\\')));
                            Status = QueryStatus.QueryExecutionError;
                            EditorManager.Instance.MainFrame.menuToolBar.tbQuery.RefreshToolBarStatus();
                            // 하단 상태 바에 상태값 표시
                            EditorManager.Instance.QueryStatusBar.Content = StatusManager.Instance.GetCurrentStatusText(Status);

                            // 서버 연결 끊기
                            if (connection != null)
                            {
                                // The connection is released before the download; the download
                                // uses its own WebClient.
                                connection.Close();
                                connection = null;
                            }
                            // Runs inside the dispatcher action, so the download blocks the UI
                            // thread until it finishes or fails.
                            DownloadFile(fileURL, filePath);
                            // Raised even when the download failed, because DownloadFile swallows
                            // errors. The event carries the global EditorManager database fields
                            // rather than this tab's own values.
                            QueryEventArgs args = new QueryEventArgs(QueryEventType.ExportingComplete, null, EditorManager.Instance.DBType, EditorManager.Instance.DBMSCODE, EditorManager.Instance.DBMSName, EditorManager.Instance.DBMSOID, EditorManager.Instance.DBMSSID);
                            EditorManager.Instance.MainFrame.OnEditorEvent(args);
                        }
                        catch (Exception ex)
                        {
                            MTXTrace.WriteLog("QueryEditorTabItemViewModel_CompletedExportQuery", MTXTrace.enDebugType.Error, ExceptionBuilder.Instance.BuildErrorMessage(ex));
                        }
                    }));
                }
            }
        }

        #region Method
        /// <summary>
        /// 쿼리 실행 콜백 
        /// </summary>
        /// <param name="sender">쿼리 실행 클래스</param>
        /// <param name="e">쿼리 실행 결과 매개변수 </param>

        public void CompletedSelectQuery(object sender, RequestArgs e)
        {
            // DataQuery requests go to the query handler; every other request type is treated as
            // an export.
            if (e.RequestType == enRequestType.DataQuery)
                CompletedExcuteQuery(e);
            else
                CompletedExportQuery(e);
        }
        #endregion
    }
}
