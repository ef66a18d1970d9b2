/*
 * Lets the user pick a data source from two tabs: report data sources taken from the document's
 * workbook view, and server queries fetched through an asynchronous connection. The Document
 * constructor wires the search boxes, buttons and lists, starts the loads allowed by the support
 * type and hides the other tab. Server calls go through mConnection.Execute with a tag, and
 * mConnection_ExecuteCompleted moves the reply to the UI thread, filling the server list for
 * "LIST" or building a DataSource for "GETMODEL". The result sits in SelectedDataSource. The
 * button handlers raise OnSelectedDataSource, OnClear and OnCancel directly, so the owner has to
 * subscribe to all three.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Data;

using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;

using MCV.Common;
using MCV.Collection;


namespace MCV.Model.Converter
{
    public partial class ucWinCommonDataSource : UserControl
    {
        #region Fileld

        /// <summary>
        /// Created from the document settings; every server list and model query, and its reply,
        /// goes through this one connection.
        /// </summary>
        DataSourceBase mConnection = null;
        /// <summary>
        /// Expiry time in ticks for the double-click check; a system double click on the same item
        /// before this time is accepted.
        /// </summary>
        long mBeforeClickTime = 0;
        /// <summary>
        /// Element of the previous click; a double click counts only when both clicks come from the
        /// same element.
        /// </summary>
        FrameworkElement mBeforeClickItem = null;
        /// <summary>
        /// Key of the current selection on either tab; GETMODEL queries it and the not-found
        /// message shows it.
        /// </summary>
        string mSelectedSQLCode;
        /// <summary>
        /// Decides which lists are loaded and which tab stays visible.
        /// </summary>
        enDataSourceSupprtType mDataSourceSupprtType;
        Document mDocument;
        #endregion

        #region Property
        /// <summary>
        /// Set at once by a report-tab selection, but only after GETMODEL returns for the server
        /// tab.
        /// </summary>
        public DataSource SelectedDataSource { get; set; }
        public IntPtr OwnerHandle { get; set; }
        /// <summary>
        /// Pixel height computed by setHeight for the host to use; this control only writes it.
        /// </summary>
        public int ListHeight { get; set; }
        #endregion

        #region Event
        public event EventHandler OnSelectedDataSource;
        public event EventHandler OnClear;
        public event EventHandler OnCancel;
        #endregion

        #region Constructor

        /// <summary>
        /// Only builds the XAML and localizes the menu; mDocument and mConnection stay null here,
        /// so any querying needs the Document constructor.
        /// </summary>
        public ucWinCommonDataSource()
        {
            InitializeComponent();

            mNew.Header = LanguageManager.Menu_New;
            mModified.Header = LanguageManager.lblModify;
        }

        private void UcWinCommonDataSource_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName,
                                        MTXTrace.enDebugType.ERROR, ex.ToString());
            }
        }
        public ucWinCommonDataSource(Document doc, enDataSourceSupprtType sourceType)
            : this()
        {
            mDocument = doc;
            mConnection = mDocument.Setting.CreateConnection();
            // Subscribed before the first doFilterServer call below, so the initial LIST reply
            // reaches the handler.
            mConnection.ExecuteCompleted += new EventHandler<RequestArgs>(mConnection_ExecuteCompleted);
            mDataSourceSupprtType = sourceType;

            // Marking Return handled in the tunneling preview keeps the key from reaching the
            // child controls.
            this.PreviewKeyDown += (s, e) =>
            {
                if (e.Key == Key.Return)
                    e.Handled = true;
            };

            #region Send Event
            //Server filter Event
            txtSearchServer.KeyUp += ((sender, e) =>
            {
                // Each key release re-queries the server with the current text; results come back
                // later through the LIST branch.
                doFilterServer();
            });
            FImgFilterServer.MouseLeftButtonDown += ((sender, e) =>
            {
                doFilterServer();
            });
            //Report filter Event
            txtSearchReport.KeyUp += ((sender, e) =>
            {
                // Filtering of report sources is synchronous, against the workbook's list.
                doFilterReport();
            });
            FImgFilterReport.MouseLeftButtonDown += ((sender, e) =>
            {
                doFilterReport();
            });

            // For the server tab, OK only starts a request; OnSelectedDataSource fires when
            // GETMODEL returns.
            btnOK.Click += ((sender, e) =>
            {
                doButtonOkClick();

                // On the report tab doButtonOkClick does nothing, and SelectedDataSource was
                // already set by the selection handler, so the event is raised right away.
                if (tabPageReport.IsSelected)
                    OnSelectedDataSource(null, null);
            });
            btnClear.Click += ((s, e) =>
            {
                OnClear(null, null);
            });
            btnCancel.Click += ((sender, e) =>
            {
                OnCancel(null, null);
            });

            FSQLListReport.SelectionChanged += FSQLListReport_SelectionChanged;
            FSQLListServer.SelectionChanged += FSQLListServer_SelectionChanged;

            #endregion

            this.Width = 200;
            this.Height = 300;

            // Subscribed before the switch below, so selecting a tab there already runs
            // tabControl_SelectionChanged.
            tabControl.SelectionChanged += new SelectionChangedEventHandler(tabControl_SelectionChanged);

            // Both loads both lists and keeps the XAML tab choice; each single-source type loads
            // one list, selects its tab and collapses the other.
            switch (mDataSourceSupprtType)
            {
                case enDataSourceSupprtType.Both:
                    doFilterServer();
                    doFilterReport();
                    break;
                case enDataSourceSupprtType.ReportOnly:
                    doFilterReport();
                    tabPageReport.IsSelected = true;
                    tabPageServer.Visibility = Visibility.Collapsed;
                    break;
                case enDataSourceSupprtType.ServerOnly:
                    doFilterServer();
                    tabPageServer.IsSelected = true;
                    tabPageReport.Visibility = Visibility.Collapsed;
                    break;
            }

            //Multi Language
            tabPageReport.Header = LanguageManager.MSG_ReportQuery;
            tabPageServer.Header = LanguageManager.MSG_ServerQuery;
            btnOK.Content = LanguageManager.lblOK;
            btnCancel.Content = LanguageManager.lblCancel;

            // At this point only the report list is filled; the server list is still empty until
            // LIST returns, when setHeight runs again.
            setHeight();
        }

        /// <summary>
        /// Uses the longer list's count, or 10 when both are empty or equal, with at least 3 rows
        /// of 27 pixels plus 94; report 2 and server 0 gives 3 rows, 175, while server 12 and
        /// report 5 gives 418.
        /// </summary>
        private void setHeight()
        {
            int height = 10;
            if (0 < FSQLListServer.Items.Count && FSQLListReport.Items.Count < FSQLListServer.Items.Count)
                height = FSQLListServer.Items.Count;
            else if (0 < FSQLListReport.Items.Count && FSQLListServer.Items.Count < FSQLListReport.Items.Count)
                height = FSQLListReport.Items.Count;

            height = height < 3 ? 3 : height;

            ListHeight = (height * 27) + 94;
        }

        /// <summary>
        /// Re-runs the visible tab's selection handler, so the OK state and mSelectedSQLCode follow
        /// the tab now shown.
        /// </summary>
        void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tabControl.SelectedItem == tabPageServer)
            {
                FSQLListServer_SelectionChanged(FSQLListServer, null);
            }
            else
            {
                FSQLListReport_SelectionChanged(FSQLListReport, null);
            }
        }
        /// <summary>
        /// OK is enabled only while the report list has a selection; the selected DataSource is
        /// stored at once, and any exception is ignored.
        /// </summary>
        void FSQLListReport_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                btnOK.IsEnabled = FSQLListReport.SelectedValue != null;
                DataSource ds = null;
                if (FSQLListReport.SelectedItem != null)
                {
                    ds = FSQLListReport.SelectedItem as DataSource;
                    if (ds != null)
                    {
                        SelectedDataSource = ds;
                        mSelectedSQLCode = ds.Key;
                    }
                }
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Rows here are DataRowView from the LIST table; only SQL_ID is kept, and the full
        /// DataSource is built later from GETMODEL.
        /// </summary>
        void FSQLListServer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                btnOK.IsEnabled = FSQLListServer.SelectedValue != null;
                DataRowView item = null;
                if (FSQLListServer.SelectedItem != null) 
                {
                    item = FSQLListServer.SelectedItem as DataRowView;
                    if (item != null)
                    {
                        mSelectedSQLCode = Convert.ToString(item["SQL_ID"]);
                    }
                }
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// doButtonOkClick
        /// </summary>
        void doButtonOkClick()
        {
            if (tabPageReport.IsSelected)
            {
            }
            else if (tabPageServer.IsSelected)
            {
                // The model query for the stored code comes from a factory chosen by the
                // document's database type; the "GETMODEL" tag routes its reply.
                string sql = DataBaseFactory.Create(mDocument.Setting.DBType).getSQLModelQuery(mSelectedSQLCode);
                mConnection.Execute("MTXRPTY", sql, "GETMODEL", 0);
            }
        }

        /// <summary>
        /// doFilterServer
        /// </summary>
        void doFilterServer()
        {
            // The reply is handled asynchronously by the LIST branch of
            // mConnection_ExecuteCompleted.
            mConnection.Execute("MTXRPTY",
                DataBaseFactory.Create(mDocument.Setting.DBType).getCommonDataSourceListSQL(txtSearchServer.Text), "LIST", 0);
        }

        /// <summary>
        /// doFilterReport
        /// </summary>
        void doFilterReport()
        {
            try
            {
                // Keeps items whose Value contains the trimmed search text, ignoring case, so
                // "sales" keeps "Monthly Sales"; empty text keeps all, and a null list leaves the
                // current items untouched.
                KeyValueCollection rts = mDocument.WorkBookView.getDataSourceList();
                if (rts != null)
                {
                    string text = txtSearchReport.Text.Trim().ToLower();
                    List<DataSource> tempList = new List<DataSource>();
                    foreach (DataSource item in rts)
                    {
                        if (!string.IsNullOrEmpty(text))
                        {
                            if (!item.Value.ToLower().Contains(text))
                            {
                                continue;
                            }
                        }

                        tempList.Add(item);
                    }

                    FSQLListReport.ItemsSource = tempList;
                }
            }
            catch (System.Exception ex)
            {
            }
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// mConnection_ExecuteCompleted
        /// </summary>
        void mConnection_ExecuteCompleted(object sender, RequestArgs e)
        {
            // Posting to the Dispatcher runs the list updates and message boxes on the control's
            // UI thread.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Failures are only logged; the lists and SelectedDataSource stay as they were and
                // no event is raised.
                if (e.Status.Code != IXRIRIA.ZENRELIO.Core.enErrorCode.errNone)
                {
                    MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName,
                                             MTXTrace.enDebugType.ERROR, "WinCommonDataSource_ExecuteError!! : " + e.Status.ErrorMessage);
                }
                else
                {
                    if (e.Tag == null)
                        return;

                    // The tag passed to Execute picks the branch; any other tag is ignored.
                    if ("LIST".Equals(e.Tag))
                    {
                        // Only replies of request type Auto refresh the server list.
                        if (e.RequestType == enRequestType.Auto)
                        {
                            FSQLListServer.ItemsSource = e.DataTable.DefaultView;
                            setHeight();
                        }
                    }
                    else if ("GETMODEL".Equals(e.Tag))
                    {
                        // No rows means the code was not found: the user sees it, and no event is
                        // raised.
                        if (e.DataTable == null || e.DataTable.Rows.Count < 1)
                        {
                            MCV.Common.MessageBoxEx.Error(string.Format(LanguageManager.MSG_SQL_CODE_NOT_FOUND
                                , mSelectedSQLCode));
                        }
                        else
                        {
                            // Header fields come from the first row, and every row adds one
                            // column, so three rows yield three columns sharing the same SQL_ID
                            // and SQL_TEXT.
                            DataSource ds = new DataSource();
                            ds.DataSourceType = enDataSourceType.ServerSource;
                            ds.Key = Convert.ToString(e.DataTable.Rows[0]["SQL_ID"]);
                            ds.Value = Convert.ToString(e.DataTable.Rows[0]["SQL_NAME"]);
                            ds.SQL = Convert.ToString(e.DataTable.Rows[0]["SQL_TEXT"]);
                            ds.ConnectionCode = Convert.ToString(e.DataTable.Rows[0]["DBMS_CODE"]);
                            ds.CommonSourceType = Convert.ToString(e.DataTable.Rows[0]["MODULE_TYPE"]);

                            ds.Columns = new KeyValueCollection();
                            string colName, colDesc, dataType;
                            foreach (DataRowView row in e.DataTable.DefaultView)
                            {
                                colName = Convert.ToString(row["COLUMN_NAME"]);
                                colDesc = Convert.ToString(row["COLUMN_DESC"]);
                                dataType = Convert.ToString(row["DATA_TYPE"]);

                                ds.AddColumn(colName, colDesc);
                            }
                            // Assigned before raising the event so the owner's handler can read
                            // it.
                            SelectedDataSource = ds;
                            OnSelectedDataSource(null, null);
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// A double click on the same report item within the expiry time selects it.
        /// </summary>
        private void FSQLListReport_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (mBeforeClickItem != null && (sender as FrameworkElement) == mBeforeClickItem)
                {
                    // ClickCount over one marks a system double click; the stored item and time
                    // still belong to the previous click, since they are updated only below.
                    if (e.ClickCount > 1 && this.mBeforeClickTime > DateTime.Now.Ticks)
                    {
                        doButtonOkClick();
                        OnSelectedDataSource(null, null);
                    }
                }

                // Sets the expiry 300 seconds ahead; a repeat click on the same item within that
                // time counts only when the system reports it as a double click.
                this.mBeforeClickTime = DateTime.Now.AddSeconds(300).Ticks;
                this.mBeforeClickItem = sender as FrameworkElement;
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Same check as the report list, but a double click only starts GETMODEL; the event comes
        /// from mConnection_ExecuteCompleted.
        /// </summary>
        private void FSQLListServer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (mBeforeClickItem != null && (sender as FrameworkElement) == mBeforeClickItem)
                {
                    if (e.ClickCount > 1 && this.mBeforeClickTime > DateTime.Now.Ticks)
                    {
                        doButtonOkClick();
                    }
                }

                // Shares mBeforeClickItem with the report handler, so clicks split across the two
                // lists never count as a double click.
                this.mBeforeClickTime = DateTime.Now.AddSeconds(300).Ticks;
                this.mBeforeClickItem = sender as FrameworkElement;
            }
            catch (System.Exception ex)
            {
            }
        }
        #endregion

        /// <summary>
        /// Opens the workbook's query editor, then raises OnSelectedDataSource with the menu's
        /// sender and args while SelectedDataSource keeps its current value.
        /// </summary>
        private void New_Click(object sender, RoutedEventArgs e)
        {
            mDocument.WorkBookView.ControlHost.ShowQueryEditor();
            OnSelectedDataSource(sender, e);
        }

        private void Modified_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Modify depends on the report list alone; a server-list selection leaves it disabled.
        /// </summary>
        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (FSQLListReport.SelectedItem!=null)
            {
                mModified.IsEnabled = true;
            }else
            {
                mModified.IsEnabled = false;
            }
        }

        /// <summary>
        /// The add button does the same thing as the New menu entry.
        /// </summary>
        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            New_Click(sender, e);
        }
    }
}
