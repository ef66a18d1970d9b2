/*
 * Provides an editing panel for a database data source. The panel has a SQL editor, a connection
 * picker, a parameter grid and a result grid. ReadDataSource copies the bound DataSource into the
 * controls, and UpdateDataSource writes them back, so DataSource and Model must be set before
 * either runs or the connection changes. Running a query passes the text through getExecuteSQL,
 * which strips comments, merges parameter values from the grid and binds them with bindQueryParam.
 * The SQL then goes to a service connection, and ExecuteCompleted brings results back to the UI
 * thread. Result cells can be turned into WHERE conditions or copied as column names, and most
 * menu commands are handed to the inner SQLEditor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using iCanvasDesigner.Models.API;
using iCANVAS.Module.Data;
using iCANVAS.Common;
using iCANVAS.Dialog;
using iCanvasDesigner.Models;
using System.Data;
using System.Windows.Resources;
using iCANVAS.Localization;

namespace iCanvasDesigner.Component.Editor
{
    /// <summary>
    /// DataBaseEditor.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DataBaseEditor : UserControl, IMenuCommandSupport
    {
        /// <summary>
        /// Read by FConnection_SelectionChanged, which calls UpdateCurrentConnectionCode on it, so
        /// Model must be assigned before the connection combo changes selection.
        /// </summary>
        DesignerModel mModel;
        public DataBaseEditor()
        {
            InitializeComponent();
            // The position of each entry is what is stored as MetaSQLExecuteType (Default = 0,
            // i-META = 1, DataSource = 2), so the order of these entries must stay fixed.
            List<String> lData = new List<string>();
            lData.Add("Default");
            lData.Add("i-META");
            lData.Add("DataSource");
            FMetaServiceType.ItemsSource = lData;
            FConnection.ItemsSource = DialogSetting.DBMSList.Values ;
            // The handler is attached after ItemsSource is set. It writes into DataSource, which
            // is still unset while the constructor runs.
            FConnection.SelectionChanged+= new SelectionChangedEventHandler(FConnection_SelectionChanged);
            // The inner editor is a Windows Forms control, so its key events use the WinForms key
            // types rather than WPF ones.
            FEditor.Editor.KeyDown +=new System.Windows.Forms.KeyEventHandler(Editor_KeyDown);
            // The first call creates and opens the service connection. Every later call, including
            // the one at the start of each ExecuteQuery, goes to the other branch of Connect.
            Connect();
            FUseCache.Content = LocalizationHelper.getString("USE_CACHE_LABEL", "Enable Cache");
            FColName.Header = LocalizationHelper.getString("QUERY_PARAM_NAME", "Name");
            FColValue.Header = LocalizationHelper.getString("QUERY_PARAM_VALUE", "Value");
            // Row 2 stays collapsed here. ReadDataSource sets it to 25 pixels only for data
            // sources with UseMeta set.
            FOptionGrid.RowDefinitions[2].Height = new System.Windows.GridLength(0, GridUnitType.Pixel);
            FEditor.Editor.Document.ReadOnly = false;
            FEditor.SupportConvertScript = true;
            FOutputList.AutoGeneratingColumn += new EventHandler<DataGridAutoGeneratingColumnEventArgs>(FOutputList_AutoGeneratingColumn);
        }

        void FOutputList_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            try
            {
                // A TextBlock header shows the column name as plain text. SortMemberPath is set to
                // the data column name because the filter and copy menu handlers read it back to
                // look up the column in each row.
                TextBlock tb = new TextBlock();
                tb.Text = e.PropertyName;
                e.Column.Header = tb;
                e.Column.SortMemberPath = e.PropertyName;
                
            }
            catch
            {
            }

        }
        void Editor_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // F5 always runs the query. Tab and Enter run it only when Ctrl is held. Other keys
            // pass through to the editor untouched.
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Space:
                    break;

                case System.Windows.Forms.Keys.F5:
                    ExecuteQuery();
                    break;
                case System.Windows.Forms.Keys.Tab:
                case System.Windows.Forms.Keys.Return:
                    if ((e.Modifiers & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control)
                    {
                        ExecuteQuery();
                        // Marking the key handled keeps Ctrl+Enter or Ctrl+Tab from also inserting
                        // a line break or tab into the SQL text.
                        e.Handled = true;
                    }
                    else
                    {
                        // The returned SQL is not kept. The call re-parses the text so the
                        // parameter grid picks up parameters as they are typed.
                        getExecuteSQL(this.Editor.DocumentText);
                    }
                    break;
            }
        }

        /// <summary>
        /// Every read, update, query run and connection change dereferences this property, so it
        /// must be assigned before ReadDataSource is called.
        /// </summary>
        public DataSourceElement DataSource { get; set; }
        public DesignerModel Model
        {
            get
            {
                return mModel;
            }
            set
            {
                mModel = value;
            }
        }
        /// <summary>
        /// Fills the editor, connection combo, meta options, cache box and parameter grid from
        /// DataSource. Any exception is logged and the remaining controls keep their earlier
        /// values.
        /// </summary>
        public void ReadDataSource()
        {
            try {
                FEditor.DocumentText = DataSource.SQL;
                DBMSInfo Dbms = null;
                if (DialogSetting.DBMSList.ContainsKey(DataSource.ConnectionCode))
                {
                    Dbms = DialogSetting.DBMSList[DataSource.ConnectionCode];
                }
                else
                {
                    // The stored connection code is not in DBMSList, so a placeholder entry named
                    // after the code is added to a new item list. This lets the combo still show
                    // it. CanExecute refuses Query Builder for such a placeholder.
                    Dbms = new DBMSInfo();
                    Dbms.Code = DataSource.ConnectionCode;
                    Dbms.Name = DataSource.ConnectionCode;
                    Dbms.DBMS_SID = "";
                    List<object> lItems = new List<object>(DialogSetting.DBMSList.Values.Cast<object>());
                    lItems.Add(Dbms);
                    FConnection.ItemsSource = lItems;
                }
                // Setting the selection raises FConnection_SelectionChanged when the item differs.
                // That handler writes the code back into DataSource and the model.
                FConnection.SelectedItem = Dbms;
                if(DataSource.UseMeta)
                {
                    FOptionGrid.RowDefinitions[2].Height = new System.Windows.GridLength(25, GridUnitType.Pixel);
                    FMetaServiceType.SelectedIndex = DataSource.MetaSQLExecuteType;
                    // Meta data sources keep their SQL elsewhere, so the text is shown read-only.
                    // UpdateDataSource also skips writing SQL in this mode.
                    FEditor.Editor.Document.ReadOnly  = true;
                }
                else
                {
                    FOptionGrid.RowDefinitions[2].Height = new System.Windows.GridLength(0, GridUnitType.Pixel);
                    FEditor.Editor.Document.ReadOnly  = false;
                    FMetaServiceType.SelectedIndex = DataSource.MetaSQLExecuteType;
                }
                FUseCache.IsChecked = DataSource.UseCache;
                // Rebuilds the parameter grid from DataSource.Params.
                readParams();
            }
            catch (System.Exception e)
            {
                LogManager.WriteLog("DataBaseEditor.ReadDataSource", e);
            }
        }
        /// <summary>
        /// Writes the controls back into DataSource. For meta sources only the cache flag and
        /// execute type are stored. Otherwise it stores the SQL, the connection, column types taken
        /// from the last result, and the parameter values, then calls DataSource.Update.
        /// </summary>
        public void UpdateDataSource()
        {
            try
            {
                DataSource.UseCache = FUseCache.IsChecked == true;
                if (DataSource.UseMeta)
                {
                    DataSource.MetaSQLExecuteType = FMetaServiceType.SelectedIndex ;
                }
                else
                {
                    DataSource.SQL = FEditor.DocumentText;

                    DBMSInfo dbInfo =  FConnection.SelectedItem as DBMSInfo;
                    if(dbInfo != null)
                    {
                         DataSource.ConnectionCode = dbInfo.Code;
                    }
                    // Columns are replaced only when the grid holds a DataView with at least one
                    // column. After an empty or cleared grid, the earlier column list is kept.
                    DataView dv = FOutputList.ItemsSource as DataView;
                    if (dv != null)
                    {
                        if(dv.Table.Columns.Count > 0)
                        {
                            DataSource.Columns = new KeyValueCollection();
                            foreach (DataColumn col in dv.Table.Columns)
                            {
                                // Only double, Int64 and Int32 count as Numeric. For example, a
                                // decimal AMOUNT column and an Int16 column are both recorded as
                                // String.
                                if (col.DataType.Equals(typeof(double))
                                    || col.DataType.Equals(typeof(Int64))
                                    || col.DataType.Equals(typeof(Int32))
                                    )
                                {
                                    DataSource.Columns.Add(col.ColumnName, "Numeric");
                                }
                                else
                                {
                                    DataSource.Columns.Add(col.ColumnName, "String");
                                }
                            }
                        }
                    }
                    // Copies edited values from the parameter grid into the matching
                    // DataSource.Params items before the save.
                    updateParams();

                    DataSource.Update();
                }
            }
            catch (System.Exception e)
            {
                LogManager.WriteLog("DataBaseEditor.ReadDataSource", e);
            }
        }
        /// <summary>
        /// ExecuteQuery, the key handler and the menu handlers all go through this property, so
        /// assigning a different SQLEditor changes which editor they read and write.
        /// </summary>
        public SQLEditor Editor
        {
            get
            {
                return FEditor;
            }
            set
            {
                FEditor = value;
            }
        }
        /// <summary>
        /// Holds the single service connection for this editor, created by Connect and reused for
        /// every Execute and Cancel.
        /// </summary>
        IXRIRIA.ZENRELIO.Core.Data.DataSourceBase mConnection = null;
        /// <summary>
        /// On the first call it obtains a connection for DialogSetting.ServiceURL, tags it with the
        /// user code and module name, subscribes to ExecuteCompleted, and opens it. When a
        /// connection already exists, it is closed and flagged as canceled instead, and the same
        /// object is kept.
        /// </summary>
        private void Connect()
        {
            if (mConnection == null)
            {
                mConnection = IXRIRIA.ZENRELIO.Core.Data.DataSourceFactory.getConnection(DialogSetting.ServiceURL);
                mConnection.IsCanceled = false;
                mConnection.UserCode = DialogSetting.UserCode;
                mConnection.ModuleName = "i-CANVAS";
                mConnection.ExecuteCompleted += mConnection_ExecuteCompleted;
                mConnection.Open(DialogSetting.ServiceURL);
                
            }
            else
            {
                mConnection.Close();
                mConnection.IsCanceled = true;
            }
        }

        /// <summary>
        /// Raised by the connection, possibly off the UI thread, so all grid work is queued through
        /// the Dispatcher.
        /// </summary>
        void mConnection_ExecuteCompleted(object sender, IXRIRIA.ZENRELIO.Core.Data.RequestArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // ExecuteQuery passes this editor as the request tag, so completions carrying any
                // other tag are ignored.
                if (e.Tag == this)
                {
                    try
                    {
                        FStopButton.IsEnabled = false;
                        FPlayButton.IsEnabled = true;

                        // Any status other than success is treated as an error. The message is
                        // shown in a single tall "ERROR" cell that fills the grid.
                        if (e.Status.Code != IXRIRIA.ZENRELIO.Core.enErrorCode.Success)
                        {
                            DataTable dt = new DataTable();
                            dt.Columns.Add("ERROR", typeof(String));
                            dt.Rows.Add(e.Status.ErrorMessage);
                            FOutputList.ItemsSource = dt.DefaultView;
                            // The single error row is made at least 100 pixels tall, or the full
                            // grid height if that is larger, and the star width lets the message
                            // span the grid.
                            FOutputList.RowHeight = Math.Max(100, FOutputList.ActualHeight);
                            FOutputList.Columns[0].Width = new DataGridLength(100, DataGridLengthUnitType.Star);
                            FOutputList.Columns[0].Header = "   ";

                            return;
                        }
                        else
                        {
                            // Restores the normal row height after a previous error view. Columns
                            // are cleared before binding so the grid regenerates columns for the
                            // new result schema.
                            FOutputList.RowHeight = 23;
                            FOutputList.ItemsSource = null;
                            FOutputList.Columns.Clear();
                            FOutputList.ItemsSource = e.DataTable.DefaultView;
                        }

                    }
                    catch (System.Exception ex)
                    {
                        LogManager.WriteLog("", ex);
                    }
                }
            }
            ));
        }

        /// <summary>
        /// Every change of connection is pushed straight into DataSource and the model, and
        /// re-enables the run button.
        /// </summary>
        private void FConnection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (FConnection.SelectedItem != null)
            {
                DBMSInfo Dbms = FConnection.SelectedItem as DBMSInfo;
                if (Dbms != null)
                {
                   DataSource.ConnectionCode = Dbms.Code;
                   mModel.UpdateCurrentConnectionCode(Dbms.Code);
                   FPlayButton.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Runs the selected text or the whole document after parameter binding, using the chosen
        /// connection. Results arrive later through mConnection_ExecuteCompleted.
        /// </summary>
        private void ExecuteQuery()
        {
            Connect();
            string sql = this.Editor.DocumentText;
            // Only a selection longer than ten characters is run on its own. For example,
            // selecting "SELECT 1" (8 characters) still runs the whole document.
            if (this.Editor.Editor.SelectedView.SelectedText != null &&
                this.Editor.Editor.SelectedView.SelectedText.Length > 10)
            { 
                sql = getExecuteSQL(this.Editor.Editor.SelectedView.SelectedText);
            }
            // getExecuteSQL is applied once, to the selection or to the whole text.
            else
            {
                sql = getExecuteSQL(sql);
            }

            DBMSInfo Dbms = null; 
            if(FConnection.SelectedItem != null)
            {
                Dbms = FConnection.SelectedItem as DBMSInfo;
            }
            else
            {
                // Without a chosen connection nothing is sent, and the grid and buttons keep their
                // state.
                MessageBoxEx.Show("MSG_DATABASE_NOT_SELECTED");
                return;
            } 
            // Clearing the grid before sending makes the old result disappear while the request is
            // pending.
            FOutputList.Columns.Clear();
            FOutputList.ItemsSource = null;
            // The editor itself is the tag that the completion handler compares against. The row
            // limit comes from ConfigManager.DefaultMaxRecordCount.
            mConnection.Execute(Dbms.Code
                                , sql 
                                , this
                                , ConfigManager.DefaultMaxRecordCount
                                , IXRIRIA.ZENRELIO.Core.enCacheOption.UseCache
                                , IXRIRIA.ZENRELIO.Core.enDBType.Schematic);

            // The buttons stay in the running state until the completion handler or the stop
            // button swaps them back.
            FStopButton.IsEnabled = true;
            FPlayButton.IsEnabled = false;
        }

        /// <summary>
        /// Sorts parameters by key length, longest first, so a longer key such as "DEPT_ID" is
        /// bound before a shorter key such as "DEPT" that it contains. A null key is replaced by an
        /// empty string on the item itself and sorts last.
        /// </summary>
        public static int StringLengthCompare(QueryParamItem a,  QueryParamItem b)
        {
            if (a.Key == null) a.Key = "";
            if (b.Key == null) b.Key = "";
            
            return b.Key.Length.CompareTo(a.Key.Length);
        }

        /// <summary>
        /// Rebuilds the grid from scratch as a three-column table. With no Params the grid shows an
        /// empty table, and updateParams later reads the grid by the same column names.
        /// </summary>
        private void readParams()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Key", typeof(System.String));
            dt.Columns.Add("Value", typeof(System.String));
            dt.Columns.Add("IsNumeric", typeof(System.Boolean)); 
            if(DataSource.Params != null)
            {                  
                foreach (QueryParamItem item in DataSource.Params)
                {
                    dt.Rows.Add(item.Key, item.Value, item.IsNumber);
                }
            }
            FParamGrid.ItemsSource = dt.DefaultView;
        }
        /// <summary>
        /// Copies Value and IsNumeric from each grid row into the DataSource.Params item with the
        /// same key. Rows whose key is not in Params are ignored, and any exception is logged.
        /// </summary>
        private void updateParams()
        {
            try
            {
                if (FParamGrid.ItemsSource == null) return;
                DataView dv = FParamGrid.ItemsSource as DataView;
                string key;
                QueryParamItem item;

                foreach (DataRowView rX in dv)
                {
                    key = Utility.ToString(rX["Key"], "");
                    if (DataSource.Params.ContainsKey(key))
                    {
                        item = DataSource.Params[key] as QueryParamItem;
                        item.IsNumber = Utility.ToBool(rX["IsNumeric"], false);
                        item.Value = Utility.ToString(rX["Value"], "");
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("DataBaseEditor.updateParams", ex);
            }
        }
        /// <summary>
        /// Strips comments, parses the parameters in the text, and keeps earlier values for keys
        /// that still appear. It then binds values in two passes and refreshes the grid. On any
        /// exception it returns the text as far as it got.
        /// </summary>
        private string getExecuteSQL(string sql)
        {
            try
            {
                sql = SQLParsor.removeQueryComment(sql);
                KeyValueCollection Params = SQLParsor.parseParameters(sql);

                if (DataSource.Params == null) DataSource.Params = new KeyValueCollection();
                // Grid edits are saved into the old Params first, so values typed since the last
                // parse are not lost when Params is replaced below.
                updateParams();

                foreach (QueryParamItem item in Params)
                {
                    if (DataSource.Params.ContainsKey(item.Key))
                    {
                        item.Value = DataSource.Params[item.Key].Value;
                        item.IsNumber = (DataSource.Params[item.Key] as QueryParamItem).IsNumber;
                    }
                }
                // Replacing the collection drops parameters that no longer appear in the text.
                DataSource.Params = Params;
                
                //1차a
                 List<QueryParamItem> lDataX = new List<QueryParamItem>();
                 foreach (QueryParamItem itemx in Params)
                 {
                     lDataX.Add(itemx);
                 }
                    // Longest keys are bound first (see StringLengthCompare). This first pass
                    // skips function parameters.
                    lDataX.Sort(StringLengthCompare);
                    foreach (QueryParamItem itemx in lDataX)
                    {
                        if (itemx.IsFunction())
                        {
                        }
                        else
                            sql = bindQueryParam(sql, itemx.Key, itemx.Value,  itemx.ParamType);
                    }
                // The text is parsed again after the first pass, so function parameters are bound
                // against SQL that already holds the plain values.
                Params = SQLParsor.parseParameters(sql);
                //2차 함수일때는 다시 파서
                lDataX = new List<QueryParamItem>();
                foreach (QueryParamItem itemx in Params)
                {
                    lDataX.Add(itemx);
                }
                lDataX.Sort(StringLengthCompare);
                foreach (QueryParamItem itemx in lDataX)
                {
                    if (itemx.IsFunction())
                    {
                        sql = bindQueryParam(sql, itemx.Key, itemx.Value, itemx.ParamType);
                    }
                     
                }
                // The grid now shows only the parameters found in this text, with their
                // carried-over values.
                readParams();
                return sql;
            }
            catch
            {
                // Returns the text as far as it was processed, possibly with comments removed and
                // some parameters bound.
                return sql;
            }
        }
        /// <summary>
        /// Replaces every occurrence of key in Query with pvalue. A '%' directly before or after
        /// the key becomes a LIKE wildcard inside the quotes, and an '@' before the key marks a
        /// line that is removed when the value is empty. Numeric values are inserted unquoted.
        /// String values are quoted, with single quotes doubled.
        /// </summary>
        private String bindQueryParam(String Query, String key, String pvalue, enQueryParamType type)
        {
            string Result = Query;
            int index = 0;
            string value = pvalue;
            string prevs = Result;
            while (true)
            {
                if (index >= Result.Length)
                {
                    break;
                }
                value = pvalue;
                // The search restarts after the last inserted value, so the loop walks left to
                // right over the text.
                index = Result.IndexOf(key, index);
                if (index < 0)
                {
                    break;
                }
                prevs = Result;
                bool isFreeString = false;
                bool isSufxie = false;
                bool isPresufix = false;
                try
                {
                    // Checks the characters around the match. For "x LIKE @%KEY%", the '%' before
                    // KEY sets the prefix flag, the '@' before that sets the free-string flag, and
                    // the trailing '%' sets the suffix flag.
                    if (index > 0)
                    {
                        isPresufix = Result.Substring(index - 1, 1) == "%";
                        if (isPresufix)
                        {
                            if (index > 1) isFreeString = Result.Substring(index - 2, 1) == "@";
                        }
                        else isFreeString = Result.Substring(index - 1, 1) == "@";
                    }
                    else isFreeString = false;
                    if (Result.Length > (index + key.Length))
                    {
                        if (Result.Substring(index + key.Length, 1) == "%") isSufxie = true;
                    }
                }
                catch
                {
                }
                int findex = 0;
                int sindex = 0;
                if (isPresufix) findex++;
                if (isFreeString) findex++;
                if (isSufxie) sindex++;
                // The marker characters are cut out along with the key. In "x = @%KEY%" the '@'
                // and both '%' are dropped, so only the value built below remains between way and
                // last.
                String way = Result.Substring(0, index - findex);
                string last = Result.Substring(index + key.Length + sindex);

                if (String.IsNullOrEmpty(value) || value.Equals("''"))
                {
                    if (isFreeString)
                    {
                        // With an empty value and an '@' marker, the whole line holding the key is
                        // removed. For "A\n AND X=@KEY\nB", way becomes "A" and last becomes
                        // "\nB", giving "A\nB". With no line break on either side, everything
                        // before or after is dropped.
                        int li = Math.Max(way.LastIndexOf("\n"), way.LastIndexOf("\r"));
                        if (li >= 0)
                        {
                            way = way.Substring(0, li);
                            index = li;
                        }
                        else way = "";
                        li = -1;
                        int lfIndex = last.IndexOf("\n", 0);
                        int crIndex = last.IndexOf("\r", 0);
                        if (lfIndex >= 0) li = lfIndex;
                        if (crIndex >= 0)
                        {
                            if (li >= 0) li = Math.Min(li, crIndex); else li = crIndex;
                        }
                        if (li >= 0) last = last.Substring(li); else last = "";
                        Result = way + last;
                    }
                    else
                    {
                        // The literal value '' keeps an empty string, with wildcards kept: %KEY%
                        // gives '%%'.
                        if (value.Equals("''"))
                        {
                            value = "'";
                            if (isPresufix) value += "%";
                            if (isSufxie) value += "%";
                            value += "'";
                            Result = way + value  + last;

                        }
                        else
                        {
                            // An empty numeric value leaves nothing in place of the key. An empty
                            // string value becomes '', wrapped with any wildcards.
                            if (type == enQueryParamType.Numeric) // 숫자형 인경우
                                Result = way + value + last;
                            else
                            {
                                if (isPresufix) value = "%"+value;
                                if (isSufxie) value +="%";
                                Result = way + "'" + value + "'" + last;
                            }
                        }
                    }
                }
                else
                {
                    if (type == enQueryParamType.Numeric) // 숫자형 인경우
                        Result = way + value + last;
                    else
                    {
                        // Doubling single quotes keeps a value such as O'Brien inside the literal:
                        // "'O''Brien'". With %KEY it becomes "'%O''Brien'".
                        value = value.Replace("'", "''");
                        if (isPresufix) value = "%" + value;
                        if (isSufxie) value += "%";

                            Result = way + "'" + value + "'" + last;
                    }
                }


                // The next IndexOf starts after the inserted value, so a value that contains its
                // own key is not bound again. The loop also ends once a pass leaves the text
                // unchanged.
                index = Result.Length - last.Length;
                // A pass that leaves the text unchanged ends the loop.
                if (prevs.Equals(Result))
                {
                    break;
                }
            }
            return Result;
        }
        
       
       
        /// <summary>
        /// The final Handled value comes from the editor's read-only flag, so the context menu is
        /// suppressed whenever the SQL is read-only, as in meta mode.
        /// </summary>
        private void FOutputList_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (FOutputList.SelectedCells == null || FOutputList.SelectedCells.Count < 1)
            {
                e.Handled = true;
            }
            e.Handled = FEditor.Editor.Document.ReadOnly;
        }
        /// <summary>
        /// Groups the distinct filter values picked for one result column. Key holds the column
        /// name, and each value is stored as a key in Values.
        /// </summary>
        class FilterItem : KeyValueItem
        {
            public FilterItem(String name):base(name, "")
            {
                Values = new KeyValueCollection(); 
            }
            public KeyValueCollection Values { get; set; }
        }
        /// <summary>
        /// Appends WHERE conditions built from the selected result cells to the SQL text. Cells are
        /// grouped by column in the order the columns are first met. Empty values and repeats are
        /// skipped, and nothing happens in read-only mode.
        /// </summary>
        private void MenuAddFilter_Click(object sender, RoutedEventArgs e)
        {
            if(FEditor.Editor.Document.ReadOnly) return;
            try
            {
                DataRowView dvr;
                DataColumn dc;
                string key; 
                KeyValueCollection Columns = new KeyValueCollection();
                FilterItem column;
                string val;
                
                foreach (DataGridCellInfo cell in FOutputList.SelectedCells)
                {
                    dvr = cell.Item as DataRowView;
                    if (dvr!=null)
                    {
                        // SortMemberPath holds the data column name, as set by
                        // FOutputList_AutoGeneratingColumn.
                        key = Utility.ToString(cell.Column.SortMemberPath, "");
                        val = Utility.ToString(dvr[key], "");
                        if (String.IsNullOrEmpty(val))
                        {
                            continue; 
                        }
                        if (!String.IsNullOrEmpty(key))
                        {
                            if (Columns.ContainsKey(key))
                            {
                                column = Columns[key] as FilterItem;
                            }
                            else
                            {
                                column = new FilterItem(key); 
                                Columns.Add(column);
                            }

                            dc = dvr.Row.Table.Columns[key];
                            // Numeric columns keep the raw text. Other values are quoted with
                            // doubled quotes, so Seoul becomes 'Seoul' and O'Neil becomes
                            // 'O''Neil'.
                            if (Utility.IsNumeric(dc.DataType))
                            {
                                if (!column.Values.ContainsKey(val))
                                {
                                    column.Values.Add(val);
                                }
                            }
                            else
                            {
                                val = "'" + val.Replace("'", "''") + "'";
                                if (!column.Values.ContainsKey(val))
                                {
                                    column.Values.Add(val);
                                }
                            }
                          
                        }
                    }
                }
                if (Columns.Count > 0)
                {
                    StringBuilder Code = new StringBuilder();
                    // The check is an exact text match. The anchor is appended only when "WHERE
                    // 1=1" is not already present, so later filters just add AND lines.
                    if (!this.Editor.DocumentText.Contains("WHERE 1=1"))
                    {
                        Code.AppendLine();
                        Code.AppendLine(" WHERE 1=1 ");
                    }
                    for (int i = 0; i < Columns.Count; i++)
                    {
                        column = Columns[i] as FilterItem ;
                        if (column.Values.Count > 0)
                        {
                            Code.Append("\t AND " + column.Key);
                            // One value gives "= v". Several give an IN list; for example, two
                            // CITY cells give "\t AND CITY IN ('Seoul','Busan') ".
                            if (column.Values.Count == 1)
                            {
                                Code.Append(" = " + column.Values[0].Key);
                            }
                            else
                            {
                                Code.Append(" IN (");
                                for (int x = 0; x < column.Values.Count; x++)
                                {
                                    if (x > 0) Code.Append(",");

                                    Code.Append(column.Values[x].Key);
                                }
                                Code.Append(") ");
                            }
                            Code.AppendLine();
                        }
                    }
                    // The conditions go at the end of the whole text, after any existing clauses.
                    this.Editor.DocumentText = this.Editor.DocumentText + Code.ToString();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("DataBaseEditor.AddFilter", ex);
            }
        }

        /// <summary>
        /// Copies the column names of the selected cells to the clipboard, comma-separated. With no
        /// cells selected it copies the current column's name, and it shows a confirmation only
        /// when something was copied.
        /// </summary>
        private void MenuColumnNameCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DataRowView drv;
                string key;
                KeyValueCollection Columns = new KeyValueCollection();
                StringBuilder Content = new StringBuilder();
                if (FOutputList.SelectedCells.Count > 0)
                {
                    foreach (DataGridCellInfo cell in FOutputList.SelectedCells)
                    {
                        drv = cell.Item as DataRowView;
                        if (drv != null)
                        {
                            key = Utility.ToString(cell.Column.SortMemberPath, "");
                            Columns.Add(key);
                        }
                    }
                    foreach (KeyValueItem item in Columns)
                    {
                        if (Content.Length > 0) Content.Append(",");
                        Content.Append(item.Key);
                    }
                }
                else if (FOutputList.CurrentColumn != null)
                {
                    Content.Append(FOutputList.CurrentColumn.SortMemberPath);

                }
                if (Content.Length > 0)
                {
                    Clipboard.SetText(Content.ToString());
                    MessageBoxEx.Show("MSG_SQL_CLIPBOARD_COPY");
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("MenuColumnNameCopy_Click.AddFilter", ex);
            }
        } 

        /// <summary>
        /// Editing commands ask the inner SQLEditor. Query Builder is allowed only for non-meta
        /// sources whose selected connection is a registered DBMS, which excludes the placeholder
        /// entry added by ReadDataSource. Any other command also falls through to the editor.
        /// </summary>
        public bool CanExecute(enMenuCommandType t)
        {
            switch (t)
            {
                case enMenuCommandType.Save:
                case enMenuCommandType.SaveAs:
                case enMenuCommandType.Close:
                case enMenuCommandType.Copy:
                case enMenuCommandType.Cut:
                case enMenuCommandType.Paste:
                case enMenuCommandType.Delete:
                case enMenuCommandType.Undo:
                case enMenuCommandType.Redo:
                case enMenuCommandType.Find:
                case enMenuCommandType.Indent:
                case enMenuCommandType.Outdent:
                case enMenuCommandType.LineComment:
               case enMenuCommandType.LineUnComment:
                   return Editor.CanExecute(t);
                case enMenuCommandType.QueryBuilder:{
                   if(DataSource.UseMeta)
                   {
                       return false;
                   }
                   DBMSInfo dbInfo =  FConnection.SelectedItem as DBMSInfo;
                   if(dbInfo == null) return false;
                   if(!DialogSetting.DBMSList.ContainsKey(dbInfo.Code)) {
                       return false; 
                   }
                   return true;
                }
            }

            return Editor.CanExecute(t);

        }

        /// <summary>
        /// Lists the commands this panel answers. Any command outside the list returns false.
        /// </summary>
        public bool SupportExecute(enMenuCommandType t )
        {
            switch(t)
            {
           
                case enMenuCommandType.Save:
                case enMenuCommandType.SaveAs:
                case enMenuCommandType.Close:
                case enMenuCommandType.Copy:
                case enMenuCommandType.Cut:
                case enMenuCommandType.Paste:
                case enMenuCommandType.Delete:
                case enMenuCommandType.Undo:
                case enMenuCommandType.Redo:
                case enMenuCommandType.Find:
                case enMenuCommandType.QueryBuilder:
                case enMenuCommandType.Indent:
                case enMenuCommandType.Outdent:
                case enMenuCommandType.LineComment:
                case enMenuCommandType.LineUnComment:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Only QueryBuilder is handled here. Every other case breaks out and is passed to the
        /// inner editor's Execute.
        /// </summary>
        public bool Execute(enMenuCommandType t)
        {
            switch (t)
            {
                case enMenuCommandType.Save: break;
                case enMenuCommandType.SaveAs: break;
                case enMenuCommandType.Close: break;
                case enMenuCommandType.Copy: break;
                case enMenuCommandType.Cut: break;
                case enMenuCommandType.Paste: break;
                case enMenuCommandType.Delete: break;
                case enMenuCommandType.Undo: break;
                case enMenuCommandType.Redo: break;
                case enMenuCommandType.Find: break;
                case enMenuCommandType.Edit: break;
                case enMenuCommandType.QueryBuilder:
                    {
                        showQueryBuilder();

                        return true;
                    }
                case enMenuCommandType.iGridHelper: break;
                case enMenuCommandType.Indent: break;
                case enMenuCommandType.Outdent: break;
                case enMenuCommandType.LineComment: break;
                case enMenuCommandType.LineUnComment: break;
            }

            return this.Editor.Execute(  t );
        }

        /// <summary>
        /// Holds the diagram from the last Query Builder save. It is kept only in this instance and
        /// reloaded the next time the builder opens, so the same diagram reappears.
        /// </summary>
        String mQueryBuilderXML;
        /// <summary>
        /// Opens the Query Builder for the selected connection as a modal dialog. Saving replaces
        /// the whole SQL text with the builder's SQL. Exceptions are swallowed, and without a
        /// selected DBMSInfo nothing opens.
        /// </summary>
        private void showQueryBuilder()
        {
            try
            {
                QueryBuilderControl.MainForm frm = new QueryBuilderControl.MainForm();

                DBMSInfo dbinfo = FConnection.SelectedItem as DBMSInfo;
                if(dbinfo == null )
                {
                    return; 
                }
                String code = dbinfo.Code;
                frm.ConnectionSetting = new QueryBuilderControl.ConnectionSetting();
                frm.ConnectionSetting.DBMSCODE = code;
                frm.ConnectionSetting.DBMSSID = dbinfo.DBMS_SID;
                frm.ConnectionSetting.DBMSNAME = dbinfo.Name;
                frm.ConnectionSetting.DBType = dbinfo.DbType;
                frm.ConnectionSetting.LanguageCode = "en";
                frm.ConnectionSetting.RepositoryProperty = new IXRIRIA.ZENRELIO.Core.Data.RepositoryProperty();
                frm.ConnectionSetting.RepositoryProperty.UserID = DialogSetting.UserCode;
                
                // For schema method V1 the department path is passed as is. Otherwise it is split
                // on commas (character 44) and the first entry is used with quotes stripped, so
                // "'D01','D02'" gives D01.
                switch (DialogSetting.SchemaType)
                {
                    case IXRIRIA.ZENRELIO.Core.enSchemaMethod.V1:
                        frm.ConnectionSetting.RepositoryProperty.OrgCode = DialogSetting.DeptPath;
                        break;
                    default:
                        string[] pathArray = DialogSetting.DeptPath.Split(new char[] { Convert.ToChar(44) }, StringSplitOptions.RemoveEmptyEntries);
                        frm.ConnectionSetting.RepositoryProperty.OrgCode = pathArray[0].Replace("'", "");
                        break;
                }

                frm.ConnectionSetting.RepositoryProperty.ServerURL = DialogSetting.ServiceURL;
                frm.ConnectionSetting.RepositoryProperty.DBType = DialogSetting.RepositoryDbType;
                // SchemaServiceType is static, so this setting applies to every builder form, not
                // just this one.
                QueryBuilderControl.ConnectionSetting.SchemaServiceType = DialogSetting.SchemaType;
                // The save handler stores the diagram for the next opening, writes the generated
                // SQL into the editor and closes the dialog.
                frm.OnQueryBuilderSaveClick += (object sender2, QueryBuilderControl.OnQueryBuilderSaveEventArgs e2) =>
                {
                    mQueryBuilderXML = e2.DiagramXML;

                    this.Editor.DocumentText = e2.SQL;
                    frm.Close();
                    frm = null;
                };

                if (!String.IsNullOrEmpty(mQueryBuilderXML))
                {
                    frm.setDiagramXML(mQueryBuilderXML);
                }
                
                frm.ShowDialog();
            }
            catch (Exception)
            {
            }
        }

        private void FPlayButton_Click(object sender, RoutedEventArgs e)
        {
            ExecuteQuery();
        }

        /// <summary>
        /// Cancels the pending request, if any, and restores the buttons without waiting for a
        /// completion.
        /// </summary>
        private void FStopButton_Click(object sender, RoutedEventArgs e)
        {
            if (mConnection != null) mConnection.Cancel();
            FStopButton.IsEnabled = false;
            FPlayButton.IsEnabled = true;
        }
    }
}
