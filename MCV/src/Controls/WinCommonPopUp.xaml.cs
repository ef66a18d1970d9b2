/*
 * Shows a selection popup whose columns and query come from a stored SQL definition looked up by
 * SQLCode. On the first Loaded event it requests that definition with the tag "INIT". The shared
 * completion handler builds the grid columns from it, keeps the SQL text, DBMS code and module
 * type, and then calls Filter. Filter binds the search keyword and user code into the SQL text and
 * runs it with the tag "DATA"; that result becomes the grid's data source. Results are marshalled
 * onto the UI thread. In multi-select mode a boolean flag column is added to both the grid and the
 * result table, and getSelectedValues reads the checked rows; otherwise it reads the current row.
 */
using System;
using QueryParamItem = IxriRia.Meta.Util.QueryParamItem;
using SQLParsor = IxriRia.Meta.Util.SQLParsor;
using enQueryParamType = IxriRia.Meta.Util.enQueryParamType;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data;
using System.Windows.Input;

using System.Windows.Forms.Integration;

using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.MATRIX.MultiLanguagePack;

using MCV.Common;
using System.Windows.Forms;
using MCV.Model;

namespace MCV.Controls
{
    /// <summary>
    /// WinCommonPopUp.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class WinCommonPopUp : Window
    {
        /// <summary>
        /// A WinForms grid placed in FGridPannel. Only the Document constructor creates it.
        /// </summary>
        private DataGridViewEx DataGrid;

        /// <summary>
        /// Key of the stored SQL definition requested on load. It is also shown in the not-found
        /// message, so it must be set before the window loads.
        /// </summary>
        public string SQLCode { get; set; }
        /// <summary>
        /// Written into the search box before the first query, so the first Filter call searches
        /// for it.
        /// </summary>
        public string BaseKeyWord { get; set; }

        /// <summary>
        /// One connection serves both requests. Its completion handler tells them apart by the tag
        /// passed to Execute.
        /// </summary>
        private DataSourceBase mConnection = null;

        /// <summary>
        /// These are filled from the first row of the INIT result and stay null until it arrives.
        /// Filter uses the SQL text and DBMS code, and IsMultiSelect uses the module type.
        /// </summary>
        private string mSQL_TEXT;
        private string mSQL_NAME;
        private string mSQL_DESC;
        private string mDBMS_CODE;
        private string mMODULE_TYPE;
        private Document mDocument;

        public WinCommonPopUp()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets up the grid and wires every handler. Enter in the search box reruns the query, Tab
        /// moves focus into the grid, and clicking the filter image also reruns the query. OK and
        /// Cancel set DialogResult, which closes a window shown with ShowDialog.
        /// </summary>
        public WinCommonPopUp(Document doc)
        :this()
        {
            DataGrid = new DataGridViewEx();
            DataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            FGridPannel.Child = DataGrid;
            mDocument = doc;

            mConnection = mDocument.Setting.CreateConnection();
            mConnection.ExecuteCompleted += mConnection_ExecuteCompleted;

            FButtonOk.Click += delegate
            {
                this.DialogResult = true;
            };
            FButtonClose.Click += delegate
            {
                this.DialogResult = false;
            };

            txtSearch.KeyDown += delegate(object sender, System.Windows.Input.KeyEventArgs e)
            {
                if (e.Key == Key.Enter)
                {
                    Filter();
                }
                else if (e.Key == Key.Tab)
                {
                    this.DataGrid.Focus();
                }
            };
            FImgFilter.MouseLeftButtonUp += delegate
            {
                Filter();
            };

            DataGrid.KeyDown += DataGrid_KeyDown;
            DataGrid.CellDoubleClick += DataGrid_CellDoubleClick;
            DataGrid.CellClick += DataGrid_CellClick;

            FCheckAll.Checked += FCheckAll_Checked;
            FCheckAll.Unchecked += FCheckAll_Unchecked;

            Loaded += WinCommonPopUp_Loaded;

            FButtonOk.Content = LanguageManager.lblOK;
            FButtonClose.Content = LanguageManager.lblCancel;
        }

        public enCommonPopUpSelectionMode SelectionMode { get; set; }

        /// <summary>
        /// The boolean column added to the result table in multi-select mode. The grid's checkbox
        /// column binds to it by this same name.
        /// </summary>
        const string CHECK_BOX_COLUMN = "_CHECK_ROW_FLAG_";
        /// <summary>
        /// In multi-select mode it walks the bound view, skipping rows whose flag is null or false
        /// and values that are null or DBNull. An empty fldName reads the first column. For
        /// example, rows A checked, B unchecked and C checked with a DBNull value give ["A"]. In
        /// single mode only the current row's field is read. Any exception is logged and the values
        /// gathered so far are returned.
        /// </summary>
        public List<string> getSelectedValues(string fldName)
        {
            List<string> rst = new List<string>();

            try
            {
                if (IsMultiSelect())
                {
                    DataView dv = DataGrid.DataSource as DataView;

                    foreach (DataRowView row in dv)
                    {
                        if (row[CHECK_BOX_COLUMN] == null || row[CHECK_BOX_COLUMN] is DBNull)
                        {
                            continue;
                        }
                        else
                        {
                            if(Convert.ToBoolean(row[CHECK_BOX_COLUMN]))
                            {
                                if(string.IsNullOrEmpty(fldName))
                                {
                                    if (row[0] == null || row[0] is DBNull)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        rst.Add(row[0].ToString());
                                    }
                                }
                                else
                                {
                                    if (row[fldName] == null || row[fldName] is DBNull)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        rst.Add(row[fldName].ToString());
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (DataGrid.CurrentRow != null)
                    {
                        DataRowView row = DataGrid.CurrentRow.DataBoundItem as DataRowView;
                        if (row != null)
                        {
                            if (row[fldName] == null || row[fldName] is DBNull)
                            {
                            }
                            else
                            {
                                rst.Add(row[fldName].ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("WinCommonPopUp.FCheckAll_Checked", ex);
            }

            return rst;
        }

        /// <summary>
        /// Stops a second Loaded event from rerunning the INIT request and rebuilding the columns.
        /// </summary>
        bool _loaded = false;
        private void WinCommonPopUp_Loaded(object sender, RoutedEventArgs e)
        {
            if (_loaded) return;
            _loaded = true;

            if(!String.IsNullOrEmpty(BaseKeyWord))
            {
                this.txtSearch.Text = BaseKeyWord;
            }

            // Requests the definition rows for SQLCode through the query that matches the
            // document's database type. The reply arrives later in mConnection_ExecuteCompleted
            // with the tag "INIT".
            mConnection.Execute("MTXRPTY",
                                DataBaseFactory.Create(mDocument.Setting.DBType).getSQLModelQuery(SQLCode),
                                "INIT", 0);
        }

        /// <summary>
        /// Clears the flag on every row of the view. Before any data is bound the source is null,
        /// and the resulting exception is logged.
        /// </summary>
        private void FCheckAll_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                DataView dv = DataGrid.DataSource as DataView;
                foreach (DataRowView row in dv)
                {
                    row[CHECK_BOX_COLUMN] = false;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("WinCommonPopUp.FCheckAll_Unchecked", ex);
            }
        }

        /// <summary>
        /// Sets the flag on every row of the view; with no data bound yet the exception is logged.
        /// </summary>
        private void FCheckAll_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                DataView dv = DataGrid.DataSource as DataView;
                foreach (DataRowView row in dv)
                {
                    row[CHECK_BOX_COLUMN] = true;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("WinCommonPopUp.FCheckAll_Checked", ex);
            }
        }

        private void DataGrid_CellDoubleClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// In single-select mode Enter confirms the dialog. In multi-select mode the key is left to
        /// the grid.
        /// </summary>
        private void DataGrid_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                if (!IsMultiSelect())
                {
                    e.Handled = true;
                    this.DialogResult = true;
                }
            }
        }

        /// <summary>
        /// The checkbox column is read-only, so the grid never toggles it itself; this handler
        /// flips the bound flag instead. A DBNull or unconvertible flag counts as unchecked, so the
        /// first click sets it to true. Header clicks give negative indexes, and the resulting
        /// exception is logged.
        /// </summary>
        private void DataGrid_CellClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            try
            {
                if (IsMultiSelect())
                {
                    System.Windows.Forms.DataGridViewColumn col = DataGrid.Columns[e.ColumnIndex];

                    if (col.DataPropertyName == CHECK_BOX_COLUMN)
                    {
                        DataRowView row = DataGrid.Rows[e.RowIndex].DataBoundItem as DataRowView;
                        if (row != null)
                        {
                            bool isChecked = false;
                            try
                            {
                                if (row[CHECK_BOX_COLUMN] is DBNull) isChecked = false;
                                else isChecked = Convert.ToBoolean(row[CHECK_BOX_COLUMN]);
                            }
                            catch { isChecked = false; }
                            row[CHECK_BOX_COLUMN] = !isChecked;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("WinCommomPopup", ex);
            }
        }

        private void mConnection_ExecuteCompleted(object sender, RequestArgs e)
        {
            // The completion can arrive off the UI thread, so all grid and window work is queued
            // to the dispatcher. Replies without a tag are ignored.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (e.Tag == null) return;

                // A failed request empties the grid and logs the error message.
                if (e.Status.Code != IXRIRIA.ZENRELIO.Core.enErrorCode.errNone)
                {
                    DataGrid.DataSource = null;
                    LogManager.WriteLog(enDebugType.Error, "WinCommonPopup", e.Status.ErrorMessage);
                }
                else
                {
                    if (e.Tag.ToString().Equals("INIT"))
                    {
                        // Without definition rows it reports the missing code and stops, so no
                        // columns are built and no data query runs.
                        if(e.DataTable == null || e.DataTable.Rows.Count < 1)
                        {
                            MessageBoxEx.Error(String.Format(LanguageManager.MSG_SQL_CODE_NOT_FOUND, SQLCode));
                            return;
                        }

                        // The header values come from the first row only. Each row then
                        // contributes one grid column.
                        mSQL_TEXT = Convert.ToString(e.DataTable.Rows[0]["SQL_TEXT"]);
                        mSQL_NAME = Convert.ToString(e.DataTable.Rows[0]["SQL_NAME"]);
                        mSQL_DESC = Convert.ToString(e.DataTable.Rows[0]["SQL_DESC"]);
                        mDBMS_CODE = Convert.ToString(e.DataTable.Rows[0]["DBMS_CODE"]);
                        mMODULE_TYPE = Convert.ToString(e.DataTable.Rows[0]["MODULE_TYPE"]);

                        this.Title = mSQL_NAME;

                        string colName;
                        string caption;
                        string dataType;
                        string visible;
                        string width;
                        // True only while the first row is handled, so the checkbox column is
                        // added once, leftmost. The search header's first column is resized to 25
                        // or 0 so it lines up with it.
                        bool b = true;

                        foreach (DataRowView row in e.DataTable.DefaultView)
                        {
                            colName = Convert.ToString(row["COLUMN_NAME"]);
                            caption = Convert.ToString(row["COLUMN_DESC"]);
                            dataType = Convert.ToString(row["DATA_TYPE"]);
                            visible = Convert.ToString(row["ATTRIBUTE1"]);
                            width = Convert.ToString(row["ATTRIBUTE3"]);
                            if (visible == null) visible = "y";

                            if (b)
                            {
                                b = false;
                                if (IsMultiSelect())
                                {
                                    DataGridViewCheckBoxColumn col = new DataGridViewCheckBoxColumn();
                                    col.Width = 25;
                                    col.Resizable = System.Windows.Forms.DataGridViewTriState.False;
                                    col.DataPropertyName = CHECK_BOX_COLUMN;
                                    col.ReadOnly = true;
                                    DataGrid.Columns.Add(col);

                                    this.FSearchTitle.ColumnDefinitions[0].Width = new GridLength(25, GridUnitType.Pixel);
                                }
                                else
                                {
                                    this.FSearchTitle.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Pixel);
                                }
                            }

                            DataGridViewColumn gridCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
                            gridCol.DataPropertyName = colName;
                            gridCol.HeaderText = caption;
                            gridCol.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
                            gridCol.Resizable = System.Windows.Forms.DataGridViewTriState.True;
                            // No width means the column auto-sizes to its displayed cells. "80*"
                            // gives width 80 in Fill mode, and "120" a fixed 120. getDoubleValue
                            // gets 90 as its second argument, and the cast truncates, so "80.7"
                            // becomes 80.
                            if (string.IsNullOrEmpty(width))
                            {
                                gridCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
                            }
                            else
                            {
                                if(width.EndsWith("*"))
                                {
                                    gridCol.Width = (int)Utility.getDoubleValue(width.Replace("*", ""), 90);
                                    gridCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
                                }
                                else
                                {
                                    gridCol.Width = (int)Utility.getDoubleValue(width, 90);
                                    gridCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
                                }
                            }

                            // Only "n", in either case, hides a column; an empty or any other
                            // value leaves it visible.
                            if (visible.ToLower().Equals("n"))
                            {
                                gridCol.Visible = false;
                            }
                            // Every column is read-only, so the grid is used only for picking
                            // rows.
                            gridCol.ReadOnly = true;

                            DataGrid.Columns.Add(gridCol);
                        }

                        DataGrid.AllowUserToDeleteRows = false;
                        DataGrid.AllowUserToAddRows = false;
                        DataGrid.AllowUserToResizeColumns = true;
                        DataGrid.AllowUserToResizeRows = false;
                        this.txtSearch.Focus();

                        // Once the columns exist, the first data query runs with the current
                        // search text, which may be BaseKeyWord.
                        Filter();
                    }
                    else if (e.Tag.ToString().Equals("DATA"))
                    {
                        try
                        {
                            if (IsMultiSelect())
                            {
                                // The flag column is added to each new result table before
                                // binding. Its cells start as DBNull, which the selection code and
                                // click handler treat as unchecked.
                                e.DataTable.Columns.Add(CHECK_BOX_COLUMN, typeof(bool));
                            }

                            // Binding the default view means getSelectedValues enumerates the rows
                            // through that same view.
                            DataGrid.DataSource = e.DataTable.DefaultView;
                            this.txtSearch.Focus();
                            txtSearch.SelectAll();
                        }
                        catch(Exception ex)
                        {
                            LogManager.WriteLog("WinCommonPopUp", ex);
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// An explicit Single or Multiple mode wins. Any other value falls back to the definition's
        /// module type, which must equal "PM" for multi-select. Before the INIT result arrives the
        /// module type is null, so this returns false.
        /// </summary>
        private bool IsMultiSelect()
        {
            switch (this.SelectionMode)
            {
                case enCommonPopUpSelectionMode.Multiple:
                    return true;
                case enCommonPopUpSelectionMode.Single:
                    return false;
                default:
                    break;
            }

            return "PM".Equals(this.mMODULE_TYPE);
        }

        /// <summary>
        /// Each call substitutes the trimmed keyword and the user code into the stored SQL, so "
        /// abc " binds as "abc". It passes the result through the control host's getBindSQL and
        /// sends it on the definition's DBMS code. Both SQL forms are logged, and the reply
        /// replaces the grid's data source. Errors are logged, not thrown.
        /// </summary>
        private void Filter()
        {
            try
            {
                List<QueryParamItem> bind_list = new List<QueryParamItem>();

                bind_list.Add(new QueryParamItem(":VS_KEYWORD", this.txtSearch.Text.Trim(), enQueryParamType.String));
                bind_list.Add(new QueryParamItem(":VS_USERCODE", this.mDocument.Setting.UserCode, enQueryParamType.String));
                var sql = SQLParsor.getExecuteSQL(this.mSQL_TEXT, bind_list);

                // The host-bound form is what actually runs; the unbound form is only logged.
                var sqlbind = mDocument.WorkBookView.ControlHost.getBindSQL(sql);

                // The result comes back with tag "DATA" (the data client takes no per-request
                // timeout).
                mConnection.Execute(this.mDBMS_CODE, sqlbind, "DATA", 0);

                LogManager.WriteLog(MCV.Common.enDebugType.SQL, "WinCommonPopUp.Execute", "\n\n" + sql + "\n\n");
                LogManager.WriteLog(MCV.Common.enDebugType.SQL, "WinCommonPopUp.Execute", "\n\n" + sqlbind + "\n\n");
            }
            catch(Exception ex)
            {
                LogManager.WriteLog("WinCommonPopUp.Filter()", ex);
            }
        }
    }
}
