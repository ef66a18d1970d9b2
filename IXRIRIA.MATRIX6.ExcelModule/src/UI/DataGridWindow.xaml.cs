/*
 * Shows tabular data in a list view and lets the user pick one row, which the caller reads from
 * Result after the window closes. The data comes either from an Excel range whose first row gives
 * the column names, or from a query run asynchronously through the module's connection. Both paths
 * set the view model's DefaultView and rebuild the grid columns with clickable headers that sort
 * the view. The window stays offscreen until it loads and is then centred over the Excel window.
 * The OK button and a double-click both end in the same command that sets Result.
 */
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using Microsoft.Office.Interop.Excel;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Documents;
using System.Windows.Media;
using AddinExpress.XL;
using MahApps.Metro.Controls;
using System.Timers;
using IXRIRIA.WPF.Common.Others;


namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// DataGridWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DataGridWindow : MetroWindow
    {
        #region -- 멤버 변수 --
        /// <summary>
        /// 사용자가 선택한 요소
        /// </summary>
        public DataItem Result { get; set; }

        /// <summary>
        /// 뷰 엔진
        /// </summary>
        public DataGridViewModel ViewModel { get; set; }

        /// <summary>
        /// Current sort state: the header last clicked and its adorner. Both are null until the
        /// first header click and are always replaced together.
        /// </summary>
        private GridViewColumnHeader listViewSortCol = null;
        private SortAdorner listViewSortAdorner = null;

        private bool _skipDblclick;

        // 모듈
        private AddinModule _module = null;
        #endregion

        #region -- 생성자 --
        /// <summary>
        /// Only loads the XAML. The other constructors chain here so that grdView and lvData exist
        /// before they are filled.
        /// </summary>
        public DataGridWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Row one of the range gives the column names and every later row becomes a data row. For
        /// A1:C4, that is three columns and three rows. If the header cell is empty, or the range
        /// is a single cell (Value is then not an array), the exception is logged and the grid
        /// stays empty.
        /// </summary>
        public DataGridWindow(AddinModule module, BookModel book, Microsoft.Office.Interop.Excel.Range rngData, int Width, int Height) : this()
        {
            _module = module;
            ViewModel = new DataGridViewModel();
            DataContext = ViewModel;

            this.Width = Width;
            this.Height = Height;

            try
            {
                Workbook workbook = book.BookObject;
                // Only hooks Loaded. The real positioning happens once the window is shown.
                SetCenterWindow();

                // 기존 데이터 세팅
                DataTable dt = new DataTable();
                // Excel returns a 1-based array, so the loops use the array bounds instead of
                // starting at 0.
                object[,] data = (object[,])rngData.Value;

                // 칼럼 추가
                int nRowsMin = data.GetLowerBound(0);
                int nColMin = data.GetLowerBound(1);
                int nRowsMax = data.GetUpperBound(0);
                int nColMax = data.GetUpperBound(1);

                for (int iCol = nColMin; iCol <= nColMax; iCol++)
                {
                    dt.Columns.Add(data[nRowsMin, iCol].ToString());
                }

                // 값 할당
                for (int iRow = nRowsMin + 1; iRow <= nRowsMax; iRow++)
                {
                    DataRow row = dt.NewRow();
                    for (int iCol = nColMin; iCol <= nColMax; iCol++)
                    {
                        // Shifts the 1-based Excel column to the 0-based DataTable column, for
                        // example iCol 1 to column 0.
                        row[iCol - nColMin] = data[iRow, iCol];
                    }
                    dt.Rows.Add(row);
                }

                // Header sorting works on the items view built over this DataView, so the table
                // itself is never reordered.
                ViewModel.DefaultView = dt.DefaultView;
                grdView.Columns.Clear();

                // 칼럼 추가
                foreach (DataColumn item in dt.Columns)
                {
                    GridViewColumn col = new GridViewColumn();
                    col.DisplayMemberBinding = new System.Windows.Data.Binding(item.ColumnName);

                    GridViewColumnHeader header = new GridViewColumnHeader();
                    header.Content = item.ColumnName;
                    // The header text equals the column name, so the click handler can use it
                    // directly as the sort property.
                    header.Click += lvDataColumnHeader_Click;

                    col.Header = header;
                    grdView.Columns.Add(col);
                }

                // Preselecting the first row lets OK return a row without any user selection.
                if (0 < dt.Rows.Count)
                    lvData.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Fills the grid from the dataset's query instead of a range. The completion handler is
        /// attached before Execute is called. A non-success status is turned into an exception,
        /// which is shown in a message box and logged.
        /// </summary>
        public DataGridWindow(AddinModule module, BookModel book, DatasetModel ds, int Width, int Height) : this()
        {
            _module = module;
            ViewModel = new DataGridViewModel();
            DataContext = ViewModel;

            this.Width = Width;
            this.Height = Height;

            try
            {
                var connetion = _module.Property.GetConnection("");
                connetion.ExecuteCompleted += (s, e) =>
                {
                    try
                    {
                        if (e.Status.Code != enErrorCode.errNone)
                        {
                            throw new Exception(e.Status.ErrorMessage);
                        }

                        // Queues the grid rebuild on the window's dispatcher, whichever thread
                        // raises ExecuteCompleted, because grdView and lvData may only be touched
                        // there.
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            ViewModel.DefaultView = e.DataTable.DefaultView;
                            grdView.Columns.Clear();

                            // 칼럼 추가
                            foreach (DataColumn item in e.DataTable.Columns)
                            {
                                GridViewColumn col = new GridViewColumn();
                                col.DisplayMemberBinding = new System.Windows.Data.Binding(item.ColumnName);

                                GridViewColumnHeader header = new GridViewColumnHeader();
                                header.Content = item.ColumnName;
                                header.Click += lvDataColumnHeader_Click;

                                col.Header = header;
                                grdView.Columns.Add(col);
                            }

                            if (0 < e.DataTable.Rows.Count)
                                lvData.SelectedIndex = 0;
                        }));
                    }
                    catch (Exception ex)
                    {
                        _module.ViewModel.ShowMessageBox(ex.Message);
                        MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
                    }
                    finally
                    {
                    }
                };

                Workbook workbook = book.BookObject;
                SetCenterWindow();

                // Builds the final SQL text from the dataset's SourceSQL with the workbook and its
                // MetaLayout. The result arrives through the handler above.
                string strSQL = _module.ViewModel.BindSQLText(ds.SourceSQL, workbook, ds.MetaLayout, false, false, ds.IsNVarchar);

                connetion.Execute(ds.ConnectionCode, strSQL, this, 0, enCacheOption.NoCache, ds.DBType);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// 창을 모니터 중앙좌표로 이동시킨다.
        /// </summary>
        void SetCenterWindow()
        {
            // Parks the window far offscreen so it is not seen at its default spot before the
            // Loaded handler moves it.
            Left = -10000;
            Top = -10000;

            Loaded += (s, e) =>
            {
                try
                {
                    // Reads Excel's main window handle through a late-bound property.
                    // GetWindowRect then gives its bounds in physical pixels.
                    int hwnd = (int)InvokeHelper.GetPropertyValue(_module.ExcelApp, "hwnd");
                    WinAPI.Win32Rect parentRect = new WinAPI.Win32Rect();
                    WinAPI.GetWindowRect(new IntPtr(hwnd), ref parentRect);

                    // 실제 다이얼로그가 보여질 스크린 DPI - 100%일 경우에는 96
                    var dpi = GetCurrentDpi(this);
                    var dpiFactor = new System.Drawing.SizeF();
                    // Turns the DPI into a scale factor, for example 144 / 96 = 1.5. Only the
                    // horizontal factor is used below, for both axes.
                    dpiFactor.Width = dpi.Width / 96;
                    dpiFactor.Height = dpi.Height / 96;
                    double rDpiWidth = dpiFactor.Width;

                    // Converts the Excel bounds to device-independent units and centres the window
                    // on them. Example: Left 300 and Width 1800 at factor 1.5 give 200 + 600 −
                    // ActualWidth/2, so 600 for a 400-wide window.
                    this.Left = (parentRect.Left / rDpiWidth) + ((parentRect.Width / rDpiWidth) / 2) - (ActualWidth / 2);
                    this.Top = (parentRect.Top / rDpiWidth) + ((parentRect.Height / rDpiWidth) / 2) - (ActualHeight / 2);
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                }
            };
        }

        public static System.Drawing.SizeF GetCurrentDpi(Visual visual)
        {
            var dpiFactor = new System.Drawing.SizeF();

            try
            {
                var source = PresentationSource.FromVisual(visual);

                if (source != null)
                {
                    // M11 and M22 are the DIP-to-pixel scale of the screen, so 96 times a scale of
                    // 1.25 gives 120 DPI.
                    dpiFactor = new System.Drawing.SizeF((float)(96.0 * source.CompositionTarget.TransformToDevice.M11),
                                                        (float)(96.0 * source.CompositionTarget.TransformToDevice.M22));
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }

            // Stays (0,0) when the visual has no presentation source or the lookup throws.
            return dpiFactor;
        }

        /// <summary>
        /// 이름 또는 인덱스로 칼럼을 찾아 DataColumn형식으로 반환
        /// </summary>
        private DataColumn GetDataColumn(DataTable dt, object name)
        {
            DataColumn retCol = null;
            try
            {
                // A string looks the column up by name, where an unknown name gives null. Any
                // other value is converted to an index, for example 2 for the third column. An
                // out-of-range index throws, which is logged and returns null.
                if(name.GetType() == typeof(string))
                    retCol = dt.Columns[name.ToString()];
                else
                    retCol = dt.Columns[Convert.ToInt32(name.ToString())];
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
            return retCol;
        }

        /// <summary>
        /// 데이터그리드 Sorting
        /// </summary>
        private void lvDataColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                GridViewColumnHeader column = (sender as GridViewColumnHeader);
                string sortBy = column.Content.ToString();
                // Removes the old arrow and clears the sort, so only one column is ever sorted at
                // a time.
                if (listViewSortCol != null)
                {
                    AdornerLayer.GetAdornerLayer(listViewSortCol).Remove(listViewSortAdorner);
                    lvData.Items.SortDescriptions.Clear();
                }

                ListSortDirection newDir = ListSortDirection.Ascending;
                // Clicking the same column while it is ascending switches to descending. Every
                // other click, including a third one, sorts ascending. The adorner is only read
                // when the column matches, so it is never null there.
                if (listViewSortCol == column && listViewSortAdorner.Direction == newDir)
                    newDir = ListSortDirection.Descending;

                listViewSortCol = column;
                listViewSortAdorner = new SortAdorner(listViewSortCol, newDir);
                AdornerLayer.GetAdornerLayer(listViewSortCol).Add(listViewSortAdorner);
                // Sorts the DataView by the column name through the list's item collection.
                lvData.Items.SortDescriptions.Add(new SortDescription(sortBy, newDir));
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        #region -- KeyEvent --
        private void cmd_Click(object sender, RoutedEventArgs e)
        {
            FrameworkElement btn = (FrameworkElement)sender;
            // The button's XAML Name picks the command, so the names must match the case labels in
            // ExecuteCommand.
            ExecuteCommand(btn.Name);
        }

        private void ExecuteCommand(string cmdName)
        {
            try
            {
                switch (cmdName)
                {
                    case "cmdCalcel":
                        this.Close();
                        break;

                    case "cmdOK":
                        // Result stays null unless a DataRowView is selected, so callers must
                        // check it after the window closes.
                        if (lvData.SelectedItem is DataRowView)
                        {
                            DataRow item = (lvData.SelectedItem as DataRowView).Row;
                            if (null != item)
                                Result = new DataItem(item);
                        }

                        this.Close();
                        break;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }
        #endregion

        private void Window_Activated(object sender, EventArgs e)
        {
            // Setting Topmost again on each activation keeps the dialog above the Excel window.
            this.Topmost = true;

            try
            {
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        protected void HandleDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _skipDblclick = true;
            // Waits 300 ms on a System.Timers.Timer. Elapsed fires on a pool thread, so the timer
            // stops and disposes itself, then hands OK to the UI thread at ApplicationIdle
            // priority. Each double-click starts its own timer.
            Timer tmr = new Timer(300);
            tmr.Elapsed += (s, arg) =>
            {
                tmr.Stop();
                tmr.Dispose();
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ExecuteCommand("cmdOK");
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle, null);
            };
            tmr.Start();
        }
    }
}
