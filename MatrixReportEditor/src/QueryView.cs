/*
 * Edits the SQL of one report data source in a WinForms panel. The DataSource setter copies a
 * DataSourceElement into a SyntaxEditor, a connection combo, a cache checkbox, a meta type combo
 * and a parameter grid, and ReadElement writes them back. Before each run, getExecuteSQL strips
 * comments, reparses parameters, carries grid values over and substitutes them through
 * bindQueryParam. FBtnRefresh_Click then sends the SQL over a DataSourceBase connection, and the
 * replies are marshalled with BeginInvoke into mConnection_ExecuteCompleted, which fills the
 * result grid or, for a failed enDBType.ORACLE query, starts a syntax check on a second
 * connection. DocumentModel has to be assigned before DataSource, because the setter calls
 * Connect, which reads mDocumentModel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;



using QueryBuilderControl;
using MessageBoxEx = MatrixReportEditor.Common.MessageBoxEx;
using MatrixReportEditor.Common;

namespace MatrixReportEditor
{
    /// <summary>
    /// Holds the element being edited in mDataSource and mirrors it in the controls. The change
    /// handlers set IsModified only when a control differs from the element, and nothing in this
    /// class clears it again.
    /// </summary>
    public class QueryView : EditorBase
    {

        /// <summary>
        /// Resolves a connection code to its database type, SID and DBMS name. It is used by the
        /// query builder and by the failed-query path in mConnection_ExecuteCompleted. If it is
        /// null, those paths throw, and their catch blocks end the call.
        /// </summary>
        private DataLoader mDataLoader;
        public DataLoader DataLoader
        {
            get { return mDataLoader; }
            set { mDataLoader = value; }
        }

        /// <summary>
        /// ReadElement, readParams and getExecuteSQL all read this element directly. When it is
        /// null, their catch blocks end the call.
        /// </summary>
        private DataSourceElement mDataSource;
        public DataSourceElement DataSource
        {
            get { return mDataSource; }
            // Loads the source into the controls. Connect runs even when the value is null, so
            // mDocumentModel must already be set.
            set {
                // The field is assigned before the controls are filled, because filling them fires
                // their change handlers. Those handlers compare each control with this element, so
                // with the new element already in place they find no difference and leave
                // IsModified unset.
                mDataSource = value;
                if (mDataSource != null)
                {
                    FConnectionCode.SelectedValue = mDataSource.ConnectionCode;
                    FActivateCache.Checked = mDataSource.UseCache;
                    this.Editor.Document.Text = mDataSource.SQL;
                    // Meta and server-side sources keep their SQL elsewhere, so the editor is made
                    // read-only for them.
                    this.Editor.Document.ReadOnly = mDataSource.UseMeta || mDataSource.UseServerDataSource;
                    FMetaQueryTypeLabel.Visible = FMetaServiceType.Visible = mDataSource.UseMeta;
                    // The value is used as an index into the three designer items, so it has to be
                    // -1 or 0 to 2. Any other number makes the ComboBox setter throw.
                    FMetaServiceType.SelectedIndex = mDataSource.MetaSQLExecuteType;
                    bindParams();
                    // The builder and Execute buttons need a selected connection.
                    btnQueryBuilder.Enabled = FBtnRefresh.Enabled = FConnectionCode.SelectedIndex >= 0;
                }
                // The first assignment creates and opens mConnection. Because the field is never
                // reset, every later assignment takes the other branch of Connect.
                this.Connect();
            }
        }
        /// <summary>
        /// Supplies the connection table, ServiceURL, UserCode and RepositoryDbType. The property
        /// can only be written.
        /// </summary>
        private DocumentModel mDocumentModel;
        public DocumentModel DocumentModel
        {
            set
            {
                mDocumentModel = value;
                if (mDocumentModel != null)
                {
                    // The display and value members are set before DataSource, so the binding uses
                    // these columns from the start. Binding can select the first row and fire
                    // FConnectionCode_SelectedIndexChanged. With no element loaded yet, that
                    // handler only records LastAccessConnectionCode and updates the button states.
                    FConnectionCode.DisplayMember = "NAME";
                    FConnectionCode.ValueMember = "CODE";
                    // The combo shows NAME and stores CODE. SelectedValue is what is saved as the
                    // ConnectionCode.
                    FConnectionCode.DataSource = mDocumentModel.getConnectionTable();
                }
            }
        }
        /// <summary>
        /// Holds the diagram XML from the last builder save and hands it back when the builder
        /// opens again. It lives only in this instance and is never written into mDataSource.
        /// </summary>
        private string mQueryBuilderXML;

		/// <summary>
		/// Holds a DateTime tick value 0.3 s after the last Ctrl press, and 0 before any Ctrl
		/// press. For example, a press at tick T stores T + 3,000,000, because a tick is 100 ns.
		/// </summary>
		private long mBeforeControlKeyDownTime = 0;

        /// <summary>
        /// Created on the first call to Connect. It runs the queries and raises both the completion
        /// and the status events handled below.
        /// </summary>
        private DataSourceBase mConnection = null;
        /// <summary>
        /// Created only when a query on an enDBType.ORACLE connection fails and SQL_CHECK_URL is
        /// set.
        /// </summary>
        private DataSourceBase mSqlErrorConnection = null;

        /// <summary>
        /// The finalizer only drops the references to the model and the element.
        /// </summary>
        ~QueryView()
        {
            mDocumentModel = null;
            mDataSource = null;
        }

        /// <summary>
        /// Refills the parameter grid from mDataSource.Params, leaving out function parameters. It
        /// writes the columns in order: name, value, numeric flag.
        /// </summary>
        private void bindParams()
        {
            // The rows are cleared first so that repeated calls do not duplicate them. With no
            // element or no Params, the grid stays empty.
            FGridParams.Rows.Clear();
            if (mDataSource != null)
            {
                if (mDataSource.Params != null)
                {
                    foreach (QueryParamItem item in mDataSource.Params)
                    {
                        // Function parameters are left out of the grid, so they cannot be edited
                        // here. getExecuteSQL binds them in its second pass.
                        if (item.IsFunction()) continue;
                        // Rows.Add returns the index of the new row. SetValues fills the cells in
                        // column order, which is NAME, VALUE, then NUMERIC.
                        int nRow = FGridParams.Rows.Add();
                        FGridParams.Rows[nRow].SetValues(new object[] { item.Key, item.Value, item.IsNumber });
                    }
                }

            }
        }

        /// <summary>
        /// Copies grid edits back into matching parameters by name. Any failure ends the copy
        /// silently, so the rows already copied stay updated.
        /// </summary>
        private void readParams()
        {
            try
            {

                // The cells are looked up by the designer column names. A null NUMERIC cell or a
                // non-string VALUE makes the cast throw, and the copy stops at that row.
                foreach (DataGridViewRow dr in FGridParams.Rows)
                {
                    string name = (string)dr.Cells["NAME"].Value;
                    string val = (string)dr.Cells["VALUE"].Value;
                    bool number = (bool)dr.Cells["NUMERIC"].Value;
                    // The NAME cell can be edited, so a row whose name was changed matches no
                    // parameter, and its value is dropped.
                    if (mDataSource.Params.ContainsKey(name))
                    {
                        QueryParamItem item = mDataSource.Params[name] as QueryParamItem;
                        item.IsNumber = number;
                        item.Value = val;
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// This is a static field, so the last chosen connection is shared by every QueryView
        /// instance.
        /// </summary>
        public static string LastAccessConnectionCode
        {
            get { return QueryView.currentConnectionCode; }
            set { QueryView.currentConnectionCode = value; }
        }
        /// <summary>
        /// Written by FConnectionCode_SelectedIndexChanged whenever the combo has a value. It is
        /// read only through LastAccessConnectionCode.
        /// </summary>
        static        string currentConnectionCode;

        /// <summary>
        /// Writes the panel's state back into mDataSource. SQL, connection and columns are only
        /// taken when the source is neither meta nor server-side, which are the cases where the
        /// editor is read-only. Any exception is logged and not rethrown.
        /// </summary>
        public override void ReadElement()
        {
            try
            {

                // The cache flag and the meta execute type are written for every kind of source,
                // including meta and server-side ones.
                mDataSource.UseCache = FActivateCache.Checked;
                mDataSource.MetaSQLExecuteType = FMetaServiceType.SelectedIndex;

                if (!(mDataSource.UseMeta || mDataSource.UseServerDataSource))
                {
                    mDataSource.SQL = this.Editor.Document.Text;
                    mDataSource.ConnectionCode = (string)FConnectionCode.SelectedValue;
                    // This brace test is the same one getExecuteSQL makes. Text that passes it
                    // keeps its SQL and connection, but the parameter sync and the column typing
                    // are skipped.
                    string sTemp = mDataSource.SQL.Trim();
                    if (sTemp.StartsWith("{") && sTemp.EndsWith("}") && sTemp.IndexOf("WorkSheets") > 0 && sTemp.IndexOf("Ranges") > 0)
                    {

                    }
                    else
                    {
                        // The call is made for its side effect of syncing Params with the text,
                        // and the returned SQL is not used.
                        this.getExecuteSQL(this.Editor.Document.Text);
                        if (FGridResult.DataSource != null && FGridResult.DataSource is DataTable)
                        {
                            DataTable dt = FGridResult.DataSource as DataTable;

                            if (dt != null && dt.Columns.Count > 0)
                            {
                                // Column types come from the last result in the grid: double,
                                // Int64 and Int32 map to "Numeric", and all other types map to
                                // "String". Without a result, Columns keeps its previous value.
                                mDataSource.Columns = new KeyValueCollection();
                                foreach (DataColumn col in dt.Columns)
                                {
                                    // The test compares exact types, so a decimal or Int16 column
                                    // is saved as "String".
                                    if (
                                        col.DataType.Equals(typeof(double)) || col.DataType.Equals(typeof(Int64)) ||
                                        col.DataType.Equals(typeof(Int32)))
                                    {
                                        mDataSource.Columns.Add(col.ColumnName, "Numeric");
                                    }
                                    else
                                    {
                                        mDataSource.Columns.Add(col.ColumnName, "String");
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (System.Exception ex)
            {
                // Fields assigned before the failure keep their new values, because nothing is
                // rolled back.
                LogManager.WriteLog("QueryView.ReadElement()", ex);
            }

        }
		/// <summary>
		/// Sorts by key length, longest first, for use with List.Sort. A null key is set to "" on
		/// the item itself.
		/// </summary>
		public static int StringLengthCompare(QueryParamItem a, QueryParamItem b)
		{
            // A null key is replaced on the item itself, so the item keeps the "" afterwards.
            if (a.Key == null) a.Key = "";
            if (b.Key == null) b.Key = "";
            // With key lengths 3 for a and 2 for b, 2.CompareTo(3) gives -1, so a sorts first.
            // Keys of equal length compare as 0, and List.Sort is unstable, so their order is not
            // fixed.
            return b.Key.Length.CompareTo(a.Key.Length);
		}
        /// <summary>
        /// Builds the SQL that is sent for execution: comments are removed and parameters are
        /// bound. As a side effect, mDataSource.Params is rebuilt from the parameters found in the
        /// text, and the parameter grid is refreshed. If any step throws, the text as processed so
        /// far is returned.
        /// </summary>
        private string getExecuteSQL(string sql)
        {
            try
            {
                sql = sql.Trim();
                // Text wrapped in braces that mentions both WorkSheets and Ranges is not SQL, so
                // it is returned with nothing bound.
                if (sql.StartsWith("{") && sql.EndsWith("}") && sql.IndexOf("WorkSheets") > 0 && sql.IndexOf("Ranges") > 0)
                {
                    return sql;
                }
                // From here on, both the parsing and the binding work on the text as SQLParsor
                // returns it.
                sql = SQLParsor.removeQueryComment(sql);
                // This fresh collection becomes mDataSource.Params at the assignment below, so the
                // objects in it are the ones bound and then shown in the grid.
                KeyValueCollection list = SQLParsor.parseParameters(sql);
                // An empty collection is created when Params is null, so that readParams and the
                // backward loop have something to walk.
                if (mDataSource.Params == null) mDataSource.Params = new KeyValueCollection();
                // Values typed into the grid are copied into the current Params first, so they
                // carry over to the freshly parsed list below.
                readParams();
                // The loop walks backwards so RemoveAt does not shift the entries still to be
                // visited. Parameters no longer in the text are dropped. Kept ones pass their
                // value (null becomes "") and type to the new list.
                for (int i = mDataSource.Params.Count - 1; i >= 0; i--)
                {
                    QueryParamItem currentValue = mDataSource.Params[i] as QueryParamItem;

                    if (!list.ContainsKey(currentValue.Key))
                    {
                        mDataSource.Params.RemoveAt(i);
                    }
                    else
                    {
                        ((QueryParamItem)list[currentValue.Key]).Value = (currentValue.Value == null) ? "" : currentValue.Value;
                        ((QueryParamItem)list[currentValue.Key]).ParamType = currentValue.ParamType;
                    }
                }
                mDataSource.Params = list;
                // The items are copied into a List so that they can be sorted with
                // StringLengthCompare without changing the order of Params.
                List<QueryParamItem> iList = new List<QueryParamItem>();
                foreach (KeyValueItem kitem in list)
                {
                    QueryParamItem item = (QueryParamItem)kitem;
                    iList.Add(item);
                }
                // Longest keys are bound first, so a key that is a prefix of another one cannot
                // replace part of it. For example, "idx" is bound before "id".
                iList.Sort(QueryView.StringLengthCompare);
                foreach (QueryParamItem kitem in iList)
                {
                    QueryParamItem item = kitem;
                    // Function parameters are skipped here and handled after the text is parsed
                    // again.
                    if (item.IsFunction()) continue;
                    // Every occurrence of the key is replaced in a single call, so each key is
                    // passed only once.
                    sql = bindQueryParam(sql, item.Key, item.Value, item.ParamType);
                }
                // The text is parsed again after plain parameters are bound, and function
                // parameters are bound only now. This way they see the text with plain values
                // already in place.
                list = SQLParsor.parseParameters(sql);
                iList.Clear();
                foreach (KeyValueItem kitem in list)
                {
                    QueryParamItem item = (QueryParamItem)kitem;
                    iList.Add(item);
                }
                iList.Sort(QueryView.StringLengthCompare);
                foreach (QueryParamItem kitem in iList)
                {
                    QueryParamItem item = kitem;
                    // This second list is used only for binding, and mDataSource.Params keeps the
                    // first list. A function parameter is therefore bound with the value the
                    // parser gives it here, not with a value from the grid.
                    if (item.IsFunction())
                    {
                        sql = bindQueryParam(sql, item.Key, item.Value, item.ParamType);
                    }
                }
                // The grid is rebuilt from the new Params on every call, so it follows the text
                // whenever Space, Tab or Enter triggers this method.
                bindParams();
                return sql;
            }
            catch
            {
                // Params may already be partly rebuilt at this point, and the grid is not
                // refreshed.
                return sql;
            }

        }

        /// <summary>
        /// Replaces each match of key in Query with pvalue, scanning from left to right. The key is
        /// found by plain IndexOf, and a leading '@' is not needed for a match. The '@' and '%'
        /// checks only decide how much surrounding text is cut, how the value is wrapped and how an
        /// empty value is treated. Numeric values go in as they are, and other values are quoted.
        /// </summary>
        private string bindQueryParam(string Query, string key, string pvalue, enQueryParamType type)
        {
            int begin = 0;
            string val = pvalue;
            string sql = Query;
            while (begin < sql.Length)
            {
                // val is reset on each pass, because the previous pass may have wrapped it in '%'
                // or quotes.
                val = pvalue;
                begin = sql.IndexOf(key, begin);
                if (begin < 0) break;

                // Kept for the check at the end of the pass.
                string beforeSeg = sql;

                bool bFront = false;
                bool bBack = false;
                bool bPercentMark = false;

                #region % 체크
                try
                {

                    if (begin > 0)
                    {
                        bPercentMark = sql.Substring(begin - 1, 1) == "%";
                        if (bPercentMark)
                        {
                            if (begin > 1)
                                bFront = sql.Substring(begin - 2, 1) == "@";
                            else
                                bFront = false;
                        }
                        else
                            bFront = sql.Substring(begin - 1, 1) == "@";
                    }
                    else
                        bFront = false;



                    // bBack is tested only when at least one character follows the key, so
                    // Substring stays in range.
                    if (sql.Length > begin + key.Length)
                    {
                        if (sql.Substring(begin + key.Length, 1) == "%")
                            bBack = true;
                    }
                }
                catch
                { }
                #endregion


                #region %를 처리

                // These counts are how many marker characters around the key are cut away, so the
                // '@', '%' and trailing '%' are not repeated next to the value. In "@%name%" two
                // characters are removed in front and one behind.
                int iFrontEscape = 0;
                int iBackEscape = 0;

                if (bPercentMark)
                    iFrontEscape++;
                if (bFront)
                    iFrontEscape++;

                if (bBack)
                    iBackEscape++;

                // For example, in "WHERE a = @p" with key "p", begin is 11 and only '@' precedes
                // it. The front segment is "WHERE a = " and the back segment is "", so the value
                // "x" gives "WHERE a = 'x'". For "name LIKE @%p%" with value "ab", two characters
                // are cut in front and one behind, which gives "name LIKE '%ab%'".
                string frontSeg = sql.Substring(0, begin - iFrontEscape);
                string backSeg = sql.Substring(begin + key.Length + iBackEscape);

                #endregion

                // An empty value, or the literal value '', is handled apart from normal values.
                if (String.IsNullOrEmpty(val) || val.Equals("''"))
                {
                    // When the parameter has its '@' and the value is empty, the whole line
                    // holding it is removed, from the previous line break up to the next one. This
                    // drops a condition such as "AND x = @p" when no value is given. With no break
                    // on either side, that side is dropped entirely.
                    if (bFront)
                    {
                        // Taking the larger of the two indexes finds the nearest break before the
                        // key. For example, "WHERE 1=1\nAND x = @p\nORDER BY y" with an empty
                        // value keeps "WHERE 1=1" in front.
                        int nLineTermanalCodeStart = Math.Max(frontSeg.LastIndexOf("\n"), frontSeg.LastIndexOf("\r"));
                        if (nLineTermanalCodeStart >= 0)
                        {
                            frontSeg = frontSeg.Substring(0, nLineTermanalCodeStart);
                            begin = nLineTermanalCodeStart;
                        }
                        else
                            frontSeg = "";

                        nLineTermanalCodeStart = -1;


                        // The nearer of '\n' and '\r' after the key is chosen. In the example
                        // above, the back segment becomes "\nORDER BY y", so the result is "WHERE
                        // 1=1\nORDER BY y".
                        int nLineNIdx = backSeg.IndexOf("\n", 0);
                        int nLineRIdx = backSeg.IndexOf("\r", 0);
                        if (nLineNIdx >= 0)
                            nLineTermanalCodeStart = nLineNIdx;
                        if (nLineRIdx >= 0)
                        {
                            if (nLineTermanalCodeStart >= 0)
                                nLineTermanalCodeStart = Math.Min(nLineTermanalCodeStart, nLineRIdx);
                            else
                                nLineTermanalCodeStart = nLineRIdx;
                        }
                        if (nLineTermanalCodeStart >= 0)
                        {
                            backSeg = backSeg.Substring(nLineTermanalCodeStart);
                        }
                        else
                            backSeg = "";
                        sql = frontSeg + backSeg;
                    }
                    else
                    {
                        // A value of '' without the '@' prefix produces an empty SQL string,
                        // keeping the '%' marks. With both marks it gives '%%'.
                        if (val.Equals("''"))
                        {
                            val = "'";
                            if (bPercentMark)
                                val += "%";
                            if (bBack)
                                val += "%";
                            val += "'";

                            sql = frontSeg + val + backSeg;
                        }
                        else
                        {
                            // An empty numeric value without '@' removes the key and its markers
                            // from the text completely. An empty string value becomes '' or a
                            // quoted run of '%'.
                            if (type == enQueryParamType.Numeric)
                                sql = frontSeg + val + backSeg;
                            else
                            {
                                if (bPercentMark)
                                    val = "%" + val;

                                if (bBack)
                                    val += "%";

                                sql = frontSeg + "'" + val + "'" + backSeg;
                            }
                        }
                    }
                }
                else
                {
                    // Numeric values are inserted without quotes or escaping. For example, "x =
                    // @n" with 5 gives "x = 5".
                    if (type == enQueryParamType.Numeric)
                        sql = frontSeg + val + backSeg;
                    else
                    {
                        // Single quotes are doubled so the value stays inside its SQL string
                        // literal, e.g. O'Neil becomes 'O''Neil'.
                        val = val.Replace("'", "''");
                        if (bPercentMark)
                            val = "%" + val;
                        if (bBack)
                            val += "%";
                        sql = frontSeg + "'" + val + "'" + backSeg;
                    }
                }

                // The scan resumes just after the inserted value. The value is never searched
                // again, so a value that contains the key cannot cause a second replacement.
                begin = sql.Length - backSeg.Length;

                // A pass that changed nothing ends the loop, so a match that cannot be replaced
                // does not loop forever.
                if (beforeSeg.Equals(sql))
                    break;
            }
            return sql;
        }

        #region # EditorBase Override

        /// <summary>
        /// Builds the controls and attaches the editor and combo handlers. Execute and the builder
        /// button stay disabled until FConnectionCode_SelectedIndexChanged sees a selected row.
        /// </summary>
        protected override void InitializeLayout()
        {
            this.InitializeComponent();

            FBtnRefresh.Enabled = false;
            // Editor, which is the EditorBase property the rest of this class uses, points at the
            // same control as sqlEditor.
            this.Editor = this.sqlEditor;
            this.Editor.AllowDrag = true;
            this.Editor.AllowDrop = true;
            this.Editor.KeyDown += new KeyEventHandler(Editor_KeyDown);
            this.Editor.KeyUp += new KeyEventHandler(Editor_KeyUp);
            this.Editor.IntelliPromptMemberListClosed += new CancelEventHandler(Editor_IntelliPromptMemberListClosed);
            this.Editor.TriggerActivated += new TriggerEventHandler(Editor_TriggerActivated);
            this.Editor.KeyTyping += new KeyTypingEventHandler(Editor_KeyTyping);
            FConnectionCode.SelectedIndexChanged +=new EventHandler(FConnectionCode_SelectedIndexChanged);
            FActivateCache.CheckedChanged +=new EventHandler(FActivateCache_CheckedChanged);
            FMetaServiceType.SelectedIndexChanged +=new EventHandler(FMetaServiceType_SelectedIndexChanged);
            this.Editor.Font = ConfigReader.DefaultFont;
            btnQueryBuilder.Enabled = false;

            // The query builder button is shown only when the global property ENABLE_QUERY_BUILDER
            // is exactly "Y".
            this.btnQueryBuilder.Visible = "Y".Equals(ReportEditorHost.getGlobalProperties("ENABLE_QUERY_BUILDER"));
        }



        /// <summary>
        /// IsModified is only ever set here, never cleared, so changing the value back still leaves
        /// the editor modified.
        /// </summary>
        void FMetaServiceType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mDataSource != null)
            {
                if (mDataSource.MetaSQLExecuteType != FMetaServiceType.SelectedIndex)
                    this.IsModified = true;
            }
        }

        void FActivateCache_CheckedChanged(object sender, EventArgs e)
        {
            if (mDataSource != null)
            {
                if (mDataSource.UseCache != FActivateCache.Checked)
                    this.IsModified = true;
            }
        }

        /// <summary>
        /// The combo is disabled while the change is handled and is always re-enabled in finally.
        /// </summary>
        void FConnectionCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo is disabled while the change is handled, which keeps a second change from
            // arriving during NotifyOnConnectionChanged.
            try
            {
                FConnectionCode.Enabled = false;

                // Only a real change in the connection code marks the editor modified, so the
                // assignment made by the DataSource setter does not.
                if (FConnectionCode.SelectedValue != null) LastAccessConnectionCode = (string)FConnectionCode.SelectedValue;
                if (mDataSource != null)
                {
                    // The host is notified on every change while an element is loaded, including
                    // the change fired by the DataSource setter.
                    this.NotifyOnConnectionChanged();
                    if (mDataSource.ConnectionCode != (string)FConnectionCode.SelectedValue)
                        this.IsModified = true;
                }
            }
            catch { }
            finally
            {

                btnQueryBuilder.Enabled = FBtnRefresh.Enabled = FConnectionCode.SelectedIndex >= 0;
                FConnectionCode.Enabled = true;
            }

        }
        protected override void InitControls()
        {
        }

        /// <summary>
        /// Returns the combo's current value, not the element's saved code. It is null when no row
        /// is selected.
        /// </summary>
        public override string getConnectionCode()
        {
            return (string)FConnectionCode.SelectedValue;
        }

        protected override void CreateEditorDocument()
        {


            try
            {
                // A new Document replaces the one the designer assigned. Any failure in this block
                // leaves the editor plain, without the SQL language.
                this.EditorDocument = new ActiproSoftware.SyntaxEditor.Document();
                this.Editor.Document = this.EditorDocument;

                // The SQL highlighting language is loaded from an XML resource through a UTF-8
                // stream. Position is reset to 0 so the loader reads from the start. Any failure
                // leaves the editor without that language.
                string ActiproSoftware_SQL = Resource.ActiproSoftware_SQL;

                if (!string.IsNullOrEmpty(ActiproSoftware_SQL))
                {
                    using (MemoryStream stream = new MemoryStream())
                    {
                        // LoadLanguageFromXml runs inside the writer's using, because disposing
                        // the StreamWriter also closes the MemoryStream it wraps.
                        using (StreamWriter writer = new StreamWriter(stream, Encoding.UTF8))
                        {
                            writer.Write(ActiproSoftware_SQL);

                            writer.Flush();
                            stream.Position = 0;
                            this.Editor.Document.LoadLanguageFromXml(stream, 0);
                        }
                    }
                }


                this.Editor.IntelliPrompt.DropShadowEnabled = true;
                this.Editor.IntelliPrompt.SmartTag.ClearOnDocumentModification = true;
                this.Editor.IntelliPrompt.SmartTag.MultipleSmartTagsEnabled = false;
                this.Editor.LineNumberMarginVisible = true;

                this.Editor.IntelliPrompt.DropShadowEnabled = true;
                this.Editor.IntelliPrompt.SmartTag.ClearOnDocumentModification = true;
                this.Editor.IntelliPrompt.SmartTag.MultipleSmartTagsEnabled = false;

                this.EditorDocument.LineModificationMarkingEnabled = true;

                this.EditorDocument.Outlining.Mode = OutliningMode.Manual;
            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// Writes the editor text with the platform line terminator. The element and IsModified are
        /// left alone, and cancelling the dialog does nothing.
        /// </summary>
        public override void SaveAsFile()
        {
            SaveFileDialog sv = new SaveFileDialog();
            sv.Filter = "SQL (*.sql)|*.sql|All (*.*)|*.*";
            if (sv.ShowDialog() == DialogResult.OK)
            {

                this.Editor.Document.SaveFile(sv.FileName, ActiproSoftware.SyntaxEditor.LineTerminator.Platform);

            }
            sv = null;

        }

        /// <summary>
        /// Replaces the editor text and marks the document unmodified. The element itself changes
        /// only when ReadElement runs.
        /// </summary>
        public override void LoadFile()
        {
            OpenFileDialog sv = new OpenFileDialog();
            sv.Filter = "SQL (*.sql)|*.sql|All (*.*)|*.*";
            if (sv.ShowDialog() == DialogResult.OK)
            {

                this.Editor.Document.LoadFile(sv.FileName);
                this.Editor.Document.Modified = false;
            }
            sv = null;
        }

        #endregion
        #region # Editor Event Handler
        /// <summary>
        /// The first block asks the language for enumeration values after two specific keys are
        /// released with no modifier. The second block handles the Ctrl shortcuts.
        /// </summary>
        void Editor_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Modifiers == Keys.None && (e.KeyValue == 188 || e.KeyValue == 187))
                {
                    try
                    {
                        if (this.Editor.Document.Language is IIntelliPrompt)
                        {
                            ((IIntelliPrompt)this.Editor.Document.Language).FindEnumerationValues(this.Editor);

                        }

                    }
                    catch (Exception ex)
                    {
                        LogManager.WriteLog("Editor_KeyTyping", ex);
                    }
                }

                // Shortcuts still apply when Ctrl is released before the letter key. KeyDown
                // records a time 0.3 s ahead, and a key-up before that time is treated as a Ctrl
                // shortcut.
                if (e.Modifiers != Keys.Control && mBeforeControlKeyDownTime <= DateTime.Now.Ticks)
                {
                    return;
                }

                switch (e.KeyCode)
                {
                    // Ctrl+G is acted on only here, because the G case in Editor_KeyDown does
                    // nothing.
                    case Keys.A:
                        this.Editor.SelectedView.Selection.SelectAll();
                        e.Handled = true;
                        break;
                    case Keys.G:
                        ShowGoToLineWindow();
                        e.Handled = true;
                        break;

                    case Keys.F:
                    case Keys.H:

                        NotifyShowFindAndReplaceWindowEvent();
                        e.Handled = true;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {

                LogManager.WriteLog("Editor_KeyUp error ", ex);
            }
        }
        void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Sets the window checked in Editor_KeyUp.
                if (e.Modifiers == Keys.Control || e.KeyCode == Keys.Control)
                {
                    // Pressing Ctrl and pressing any key with Ctrl held both move the window
                    // forward. For example, Ctrl down at T followed by A released at T + 0.2 s
                    // still counts as Ctrl+A.
                    this.mBeforeControlKeyDownTime = DateTime.Now.AddSeconds(0.3).Ticks;
                }

                switch (e.KeyCode)
                {

                    case Keys.A:

                        if (e.Modifiers == Keys.Control)
                        {
                            this.Editor.SelectedView.Selection.SelectAll();
                            e.Handled = true;
                        }
                        break;
                    case Keys.G:

                        break;
                    case Keys.F:

                        if (e.Modifiers == Keys.Control)
                        {

                            NotifyShowFindAndReplaceWindowEvent();
                            e.Handled = true;


                        }
                        break;
                    case Keys.H:

                        if (e.Modifiers == Keys.Control)
                        {

                            NotifyShowFindAndReplaceWindowEvent();
                            e.Handled = true;
                        }
                        break;
                    case Keys.S:
                        if (e.Modifiers == Keys.Control)
                        {
                            NotifyOnSaveReport();
                            e.Handled = true;
                        }
                        break;
                    case Keys.Decimal:

                        break;
                    // Ctrl+Space asks the language for enumeration values. A plain Space reparses
                    // the text, so the parameter grid follows typing.
                    case Keys.Space:
                        if (e.Modifiers == Keys.Control)
                        {
                            try
                            {
                                if (this.Editor.Document.Language is IIntelliPrompt)
                                {
                                    ((IIntelliPrompt)this.Editor.Document.Language).FindEnumerationValues(this.Editor);

                                }

                            }
                            catch (Exception ex)
                            {
                                LogManager.WriteLog("Editor_KeyTyping", ex);
                            }
                        }
                        else
                        {
                            getExecuteSQL(this.Editor.Document.Text);
                        }
                        break;
                    case Keys.F5:
                        // F5 is ignored while a query runs, because the same button would
                        // otherwise cancel the query.
                        if (!this.IsRunning) FBtnRefresh_Click(null, null);
                        break;
                    case Keys.Tab:
                    case Keys.Return:
                        // e.Handled is left false, so the editor still inserts the tab or line
                        // break after the parameters are refreshed.
                        getExecuteSQL(this.Editor.Document.Text);
                        break;

                }

            }
            catch (Exception ex)
            {

                LogManager.WriteLog("Editor_KeyDown error ", ex);
            }
        }
        /// <summary>
        /// Typing is passed to the language only when it implements IIntelliPrompt. Errors are
        /// logged so that typing goes on.
        /// </summary>
        void Editor_KeyTyping(object sender, KeyTypingEventArgs e)
        {
            try
            {
                if (this.Editor.Document.Language is IIntelliPrompt)
                {
                    ((IIntelliPrompt)this.Editor.Document.Language).KeyTyping(this.Editor, e);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Editor_KeyTyping", ex);
            }
        }

        /// <summary>
        /// Trigger events are forwarded in the same way as typing, and errors are only logged.
        /// </summary>
        void Editor_TriggerActivated(object sender, TriggerEventArgs e)
        {
            try
            {
                if (this.Editor.Document.Language is IIntelliPrompt)
                {
                    ((IIntelliPrompt)this.Editor.Document.Language).TriggerActivated(this.Editor, e);
                }

            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Editor_TriggerActivated", ex);
            }
        }
        /// <summary>
        /// Closing the member list is forwarded in the same way, and errors are only logged.
        /// </summary>
        void Editor_IntelliPromptMemberListClosed(object sender, CancelEventArgs e)
        {
            try
            {
                if (this.Editor.Document.Language is IIntelliPrompt)
                {
                    ((IIntelliPrompt)this.Editor.Document.Language).IntelliPromptMemberListClosed(this.Editor, e);

                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Editor_IntelliPromptMemberListClosed", ex);
            }
        }
        #endregion

        #region # DB Connect

        /// <summary>
        /// The first call opens the connection and wires its events. Later calls close it and set
        /// IsCanceled.
        /// </summary>
        private void Connect()
        {
            if (mConnection == null)
            {
                // The handlers are attached only in this branch, and this branch runs once per
                // instance, so each handler is attached only once.
                mConnection = DataSourceFactory.getConnection(mDocumentModel.ServiceURL);
                mConnection.IsCanceled = false;
                mConnection.UserCode = mDocumentModel.UserCode;
                mConnection.ModuleName = "i-CANVAS";
                mConnection.ExecuteCompleted += new EventHandler<RequestArgs>(mConnection_ExecuteCompleted);
                mConnection.StatusChanged += new EventHandler<StatusEventArgs>(mConnection_StatusChanged);
                mConnection.Open(mDocumentModel.ServiceURL);
            }
            else
            {
                mConnection.Close();
                // mConnection is kept, so every later call takes this branch again.
                mConnection.IsCanceled = true;
            }
        }

        /// <summary>
        /// This is a second connection used only for syntax checks. It opens at SQL_CHECK_URL and
        /// shares the completion handler with the query connection.
        /// </summary>
        private void ConnectErorChecker()
        {
            if (mSqlErrorConnection == null)
            {
                mSqlErrorConnection = DataSourceFactory.getConnection(mDocumentModel.ServiceURL);
                mSqlErrorConnection.IsCanceled = false;
                mSqlErrorConnection.UserCode = mDocumentModel.UserCode;
                mSqlErrorConnection.ModuleName = "i-CANVAS";
                // No StatusChanged handler is attached to this connection, so syntax-check status
                // never reaches the status bar.
                mSqlErrorConnection.ExecuteCompleted += new EventHandler<RequestArgs>(mConnection_ExecuteCompleted);

                // The connection is created from ServiceURL but opened at SQL_CHECK_URL.
                mSqlErrorConnection.Open(ReportEditorHost.getGlobalProperties("SQL_CHECK_URL"));
            }
            else
            {
                mSqlErrorConnection.Close();
                mSqlErrorConnection.IsCanceled = true;
            }
        }

        /// <summary>
        /// Stores the status text so that getStatusMessage returns it, then forwards it to the
        /// host.
        /// </summary>
        void mConnection_StatusChanged(object sender, StatusEventArgs e)
        {
            // Completion and status events are handled with BeginInvoke, so the UI updates run on
            // the control's thread.
            this.BeginInvoke(new Action(delegate
            {
                mStatusMessage = e.Status;
                NotifyOnEditorStatusChange(e.Status);
            }));
        }

        /// <summary>
        /// Replies from both connections arrive here and are told apart by RequestType. A reply
        /// whose Tag is not a SQLExecuteTabInfo is ignored.
        /// </summary>
        void mConnection_ExecuteCompleted(object sender, RequestArgs e)
        {
            this.BeginInvoke(new Action(delegate
            {
                if (e.Tag is SQLExecuteTabInfo)
                {
                    try
                    {
                        SQLExecuteTabInfo info = e.Tag as SQLExecuteTabInfo;
                        // The controls are unlocked first, so every reply that gets this far
                        // leaves the panel editable.
                        this.HideProgress();
                        // A syntax-check reply follows a failed Oracle query. It points at the
                        // failing row if the checker gives a message, and otherwise shows the
                        // error the query itself returned.
                        if (e.RequestType == enRequestType.QuerySyntaxCheck)
                        {
                            if (e.Status.Code == enErrorCode.OK)
                            {
                                string errMsg = e.SyntaxError.ErrorMessage;
                                if (!String.IsNullOrEmpty(errMsg))
                                {
                                    // Splitting on '\n' leaves any '\r' at the line ends, and Trim
                                    // removes it.
                                    string[] sTemp = info.SQL.Split(new Char[] { '\n' });
                                    String errLine = "";
                                    String errLineOrigin = "";
                                    // When the row lies beyond the checked SQL, errLine stays
                                    // empty and the message ends without a code line.
                                    if (sTemp.Length >= e.SyntaxError.Row)
                                    {
                                        // Row is 1-based. Math.Max keeps row 0 from giving a
                                        // negative index. The displayed line is cut to 100
                                        // characters, but the full trimmed line is kept for
                                        // matching.
                                        errLine = sTemp[Math.Max(0, e.SyntaxError.Row - 1)].Trim();
                                        errLineOrigin = sTemp[Math.Max(0, e.SyntaxError.Row - 1)].Trim();
                                        if (errLine.Length > 100)
                                        {
                                            errLine = errLine.Substring(0, 100);
                                        }
                                    }
                                    errMsg = string.Format("{0}\nRow:{1}, Column:{2}\n{3}", errMsg, e.SyntaxError.Row, e.SyntaxError.Column, errLine);
                                    MessageBoxEx.Show(this, errMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                                    bool isOK = false;
                                    // The editor line is found first by matching trimmed text,
                                    // because the checked SQL may have had comments removed or
                                    // parameters bound, so its row numbers can differ from the
                                    // editor's. Only if no line matches is the reported row used
                                    // directly.
                                    for (Int32 i = 0; i< this.Editor.Document.Lines.Count;i++)
                                    {
                                        // The first line that matches wins, so repeated identical
                                        // lines always select the earliest one.
                                        if (this.Editor.Document.Lines[i].Text.Trim() ==errLineOrigin)
                                        {
                                            this.Editor.SelectedView.Selection.TextRange =
this.Editor.Document.Lines[i].TextRange;
                                            isOK = true;
                                            break;
                                        }
                                    }

                                    // A row beyond the editor's line count throws here, and the
                                    // outer catch shows it as "Execute Error".
                                    if (!isOK&&e.SyntaxError.Row>0)
                                    {
                                        this.Editor.SelectedView.Selection.TextRange =
                                            this.Editor.Document.Lines[e.SyntaxError.Row - 1].TextRange;
                                    }
                                }
                                else
                                {
                                    MessageBoxEx.Show(this, info.OriginalError, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                            else
                            {
                                // When the check request itself fails, the original error is shown
                                // only if the tag's IsValidateCheck is set. Otherwise nothing is
                                // shown.
                                if (info.IsValidateCheck)
                                {
                                    MessageBoxEx.Show(this, info.OriginalError, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);


                                }
                            }


                            return;
                        }

                        if (e.RequestType == enRequestType.Query)
                        {
                            if (e.Status.Code == enErrorCode.OK)
                            {
                                // The grid is reset to null before the new table is assigned, so
                                // it rebinds and rebuilds its columns.
                                FGridResult.DataSource = null;
                                FGridResult.DataSource = e.DataTable;
                                // The N0 format groups thousands, so 1234 rows are reported as
                                // "total 1,234 rows selected." with the culture's group separator.
                                mStatusMessage = string.Format("total {0:N0} rows selected.", e.DataTable.Rows.Count);
                                this.NotifyOnEditorStatusChange(mStatusMessage);
                            }
                            else
                            {
                                // On failure, Oracle connections are re-checked through the
                                // SQL_CHECK_URL service when it is configured, and the original
                                // error message goes along with the request. All other cases show
                                // the error at once.
                                enDBType dbType = this.DataLoader.getDbType(info.ConnectionCode);
                                if (dbType == enDBType.ORACLE && !String.IsNullOrEmpty(ReportEditorHost.getGlobalProperties("SQL_CHECK_URL")))
                                {
                                    this.ConnectErorChecker();

                                    // The checked SQL is the bound SQL that was executed, which is
                                    // why the handler above matches lines by text. The new tag
                                    // carries the original error for the cases where the checker
                                    // gives no message.
                                    mSqlErrorConnection.SQLSyntaxCheck(ReportEditorHost.getGlobalProperties("SQL_CHECK_URL"), info.ConnectionCode, info.SQL, new SQLExecuteTabInfo(info.ConnectionCode, info.SQL, e.Status.ErrorMessage));

                                }
                                else
                                {
                                    MessageBoxEx.Show(this, e.Status.ErrorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }


                            }
                        }


                    }

                    catch (Exception ex)
                    {
                        // Any exception while a reply is handled ends in this message box, and no
                        // further reply handling is done for it.
                        MessageBoxEx.Show("Execute Error\n\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }


            }));
        }

        #endregion

        #region # ExecutPrgorss and Control
        /// <summary>
        /// EditorBase reads this through getStatusMessage. It changes on execute, on status events
        /// and when a result arrives.
        /// </summary>
        private string mStatusMessage = "[Ready]";
        public override string getStatusMessage()
        {
            return mStatusMessage;
        }
        /// <summary>
        /// True between ShowProgress and HideProgress. While it is true, FBtnRefresh means Stop and
        /// F5 is ignored.
        /// </summary>
        private bool IsRunning = false;

        /// <summary>
        /// Locks every input that could change the query, then switches the button to Stop.
        /// </summary>
        private void ShowProgress()
        {
            mStatusMessage = "executing...";
            this.FBtnRefresh.Text = "Stop";

            this.sqlEditor.Document.ReadOnly = true;
            this.FConnectionCode.Enabled = false;
            this.FActivateCache.Enabled = false;
            this.FGridParams.Enabled = false;
            this.FMetaServiceType.Enabled = false;
            this.IsRunning = true;
        }

        /// <summary>
        /// Unlocks the same inputs that ShowProgress locked and switches the button back to
        /// Execute.
        /// </summary>
        private void HideProgress()
        {
            this.FBtnRefresh.Text = "Execute";
            this.sqlEditor.Document.ReadOnly = false;
            this.FConnectionCode.Enabled = true;
            this.FActivateCache.Enabled = true;
            this.FGridParams.Enabled = true;
            this.FMetaServiceType.Enabled = true;
            this.IsRunning = false;
        }


        /// <summary>
        /// The button acts as both Execute and Stop, depending on IsRunning.
        /// </summary>
        private void FBtnRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                // Stop cancels the request and unlocks the controls at once, without waiting for a
                // reply.
                if (IsRunning)
                {
                    if (mConnection != null)
                    {
                        mConnection.Cancel();
                    }
                    HideProgress();
                }

                else
                {
                    // Connect runs before every execution, and HideProgress resets the controls
                    // before the checks below.
                    this.Connect();
                    HideProgress();
                    if (this.FConnectionCode.SelectedValue == null)
                    {
                        this.FConnectionCode.Focus();
                        MessageBoxEx.Show("please select connection", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }


                    // The full text is processed first, so Params reflects every parameter in the
                    // editor.
                    string sql = getExecuteSQL(this.Editor.Document.Text);

                    // A selection longer than 10 characters is run instead of the whole text.
                    // Shorter selections are ignored.
                    if (this.Editor.SelectedView.SelectedText != null && this.Editor.SelectedView.SelectedText.Length > 10)
                    {
                        // Processing the selection rebuilds Params from the selection alone. The
                        // snapshot and the restore keep every parameter of the full text. For
                        // example, if the text uses @a and @b and the selection only @a, b would
                        // otherwise vanish from Params and from the grid.
                        KeyValueCollection allParams = new KeyValueCollection();
                        if (mDataSource.Params != null)
                            foreach (KeyValueItem pitem in mDataSource.Params) allParams.Add(pitem);
                        sql = getExecuteSQL(this.Editor.SelectedView.SelectedText);
                        mDataSource.Params = allParams;
                        bindParams();
                    }

                    // Catches text that is empty after trimming and binding, such as whitespace
                    // only.
                    if (String.IsNullOrEmpty(sql))
                    {
                        MessageBoxEx.Show("query is empty", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    ShowProgress();
                    FGridResult.Columns.Clear();
                    FGridResult.DataSource = null;

                    // Results arrive in mConnection_ExecuteCompleted. That handler calls
                    // HideProgress, which re-enables the controls locked by ShowProgress.
                    mConnection.Execute((string)FConnectionCode.SelectedValue, sql, new SQLExecuteTabInfo((string)FConnectionCode.SelectedValue, sql, false), 500L, enCacheOption.None, enDBType.ORACLE);
                }
            }
            catch (Exception ex)
            {
                // The controls are unlocked again, so a failure before or during the send does not
                // leave the panel locked.
                HideProgress();
                MessageBoxEx.Show("Execute Error!!\n" + ex.Message, "Execute Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        #endregion

        /// <summary>
        /// Adds a filter built from the selected result cells to the end of the SQL text. Cells are
        /// grouped by column, and their values are joined with a separator string. A column with
        /// one value gives "AND col = v", and one with several gives "AND col IN (v1, v2)". For
        /// example, two cells in the string column CITY with A and B give "AND CITY IN ( 'A' , 'B'
        /// )".
        /// </summary>
        void mnuAddFilter_Click(object sender, EventArgs e)
        {

            try
            {
                DataTable me = FGridResult.DataSource as DataTable;
                if (me == null) return;

                // Collects the values per column name, so each column yields a single condition.
                // Duplicates are kept, so two cells holding A give IN ( 'A' , 'A' ).
                KeyValueCollection dict = new KeyValueCollection();
                KeyValueItem item = null;
                foreach (DataGridViewCell cell in FGridResult.SelectedCells)
                {
                    if (dict.ContainsKey(cell.OwningColumn.Name))
                    {
                        item = dict[cell.OwningColumn.Name];
                    }
                    else
                    {
                        item = new KeyValueItem(cell.OwningColumn.Name, "");
                        dict.Add(item);
                    }
                    if (!string.IsNullOrEmpty(item.Value))
                    {
                        item.Value += "<@!@>";
                    }
                    // Convert.ToString turns DBNull into "", so null cells drop out at the split
                    // below.
                    item.Value += Convert.ToString(cell.Value);
                }

                string[] arr;
                StringBuilder sb = new StringBuilder();

                // The check ignores case and looks anywhere in the text, so "where" inside a name
                // or a subquery also stops "WHERE 1=1" from being added. "1=1" lets every
                // condition begin with AND.
                if (!sqlEditor.Document.Text.ToLower().Contains("where"))
                {
                    sb.Append("  WHERE 1=1 ");
                }

                DataColumn temp = null;

                bool isNumeric = false;

                foreach (KeyValueItem currentItem in dict)
                {
                    // The string indexer of DataColumnCollection returns null for an unknown name,
                    // which is what the check below relies on.
                    temp = me.Columns[currentItem.Key];
                    // If any selected column is missing from the table, no filter text is added at
                    // all.
                    if (temp == null) return;
                    // Only double, int and long columns are written without quotes, and everything
                    // else is quoted as a string.
                    if (temp.DataType == typeof(double) || temp.DataType == typeof(int) || temp.DataType == typeof(long))
                    { isNumeric = true; }
                    else { isNumeric = false; }


                    // Empty cell values vanish here through RemoveEmptyEntries, so a column whose
                    // cells are all empty adds no condition.
                    arr = currentItem.Value.Split(new string[] { "<@!@>" }, StringSplitOptions.RemoveEmptyEntries);


                    if (arr.Length == 1)
                    {
                        if (isNumeric)
                        {
                            // Numeric values are written exactly as Convert.ToString formats them,
                            // without quotes.
                            sb.AppendFormat("\r\n\t AND {0} = {1} ", currentItem.Key, arr[0]);
                        }
                        else
                        {
                            // Single quotes are doubled so that the value stays inside its string
                            // literal.
                            sb.AppendFormat("\r\n\t AND {0} = '{1}' ", currentItem.Key, arr[0].Replace("'", "''"));
                        }
                    }
                    else if (arr.Length > 1)
                    {
                        sb.AppendFormat("\r\n\t AND {0} IN ( ", currentItem.Key);
                        for (int i = 0; i < arr.Length; i++)
                        {
                            if (i > 0)
                            {
                                sb.Append(",");
                            }
                            if (isNumeric)
                            {
                                sb.Append(arr[i]);
                            }
                            else
                            {
                                sb.AppendFormat(" '{0}' ", arr[i].Replace("'", "''"));
                            }
                        }
                        sb.Append(" )");
                    }

                }
                // Appending to Text replaces the document text as a whole, with the new conditions
                // placed on a new line at the end.
                this.sqlEditor.Document.Text += "\n" + sb.ToString();
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// The filter menu opens only when cells are selected.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The menu holds only Filter Data, so it opens only when there are cells to filter on.
            if (FGridResult.SelectedCells.Count > 0)
            {
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Fills a ConnectionSetting from the DataLoader lookups and the global properties, then
        /// opens the builder as a modal dialog. Any exception is swallowed, so a failed lookup just
        /// leaves the builder closed.
        /// </summary>
        private void btnQueryBuilder_Click(object sender, EventArgs e)
        {
            try
            {


                QueryBuilderControl.MainForm frm = new QueryBuilderControl.MainForm();


                string connectionCode = this.getConnectionCode();
                frm.ConnectionSetting = new ConnectionSetting();
                frm.ConnectionSetting.DBMSCODE = connectionCode;
                frm.ConnectionSetting.DBMSSID = this.DataLoader.getSID(connectionCode);
                frm.ConnectionSetting.DBMSNAME = this.DataLoader.getDBMSName(connectionCode);
                frm.ConnectionSetting.DBType = this.DataLoader.getDbType(connectionCode);
                // The builder's language is always set to "en".
                frm.ConnectionSetting.LanguageCode = "en";
                frm.ConnectionSetting.RepositoryProperty = new RepositoryProperty();
                frm.ConnectionSetting.RepositoryProperty.UserID = mDocumentModel.UserCode;
                frm.ConnectionSetting.RepositoryProperty.OrgCode = ReportEditorHost.getGlobalProperties("SESSION_DEPT_CODE");
                frm.ConnectionSetting.RepositoryProperty.ServerURL = mDocumentModel.ServiceURL;
                frm.ConnectionSetting.RepositoryProperty.DBType = mDocumentModel.RepositoryDbType;
                String sSchemaType = ReportEditorHost.getGlobalProperties("SCHEMATYPE");

                // SCHEMATYPE "0", "1" and "2" select the schema method. Any other value falls back
                // to SchemaQuery. The setting is static on ConnectionSetting, so it applies beyond
                // this form.
                if ("0".Equals(sSchemaType)) ConnectionSetting.SchemaServiceType = enSchemaMethod.SchemaQuery;
                else if ("1".Equals(sSchemaType)) ConnectionSetting.SchemaServiceType = enSchemaMethod.Schema;
                else if ("2".Equals(sSchemaType)) ConnectionSetting.SchemaServiceType = enSchemaMethod.SchemaExecute;
                else ConnectionSetting.SchemaServiceType = enSchemaMethod.SchemaQuery;
                LogManager.WriteLog("" + "QueryView.QueryBuilderControl.ConnectionSetting.SchemaServiceType = " + ConnectionSetting.SchemaServiceType); 

                // Saving in the builder replaces the whole SQL text, and it keeps the diagram XML
                // so the next opening restores the diagram.
                frm.OnQueryBuilderSaveClick += delegate(object sender2, OnQueryBuilderSaveEventArgs e2)
                {
                    this.mQueryBuilderXML = e2.DiagramXML;
                    this.Editor.Document.Text = e2.SQL;
                    frm.Close();
                    frm = null;

                };
                if (!string.IsNullOrEmpty(mQueryBuilderXML))
                {
                    frm.setDiagramXML(mQueryBuilderXML);
                }
                // ShowDialog blocks until the builder closes, either from its own Close or from
                // the save handler above.
                frm.ShowDialog(this);
            }
            catch (Exception)
            {


            }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// components holds contextMenuStrip1, and the base call disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. readParams looks up the grid column Names NAME, VALUE and NUMERIC, and
        /// the item order of FMetaServiceType defines the MetaSQLExecuteType indexes 0 to 2.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.sqlEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.FGridParams = new System.Windows.Forms.DataGridView();
            this.NAME = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VALUE = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NUMERIC = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.FGridResult = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuAddFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.FConnectionCode = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.FActivateCache = new System.Windows.Forms.CheckBox();
            this.FBtnRefresh = new System.Windows.Forms.Button();
            this.FMetaQueryTypeLabel = new System.Windows.Forms.Label();
            this.FMetaServiceType = new System.Windows.Forms.ComboBox();
            this.btnQueryBuilder = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FGridParams)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FGridResult)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(3, 33);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel2.Controls.Add(this.FGridResult);
            this.splitContainer1.Size = new System.Drawing.Size(1127, 423);
            this.splitContainer1.SplitterDistance = 327;
            this.splitContainer1.TabIndex = 0;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Panel1.Controls.Add(this.groupBox2);
            this.splitContainer2.Panel2.Controls.Add(this.groupBox1);
            this.splitContainer2.Size = new System.Drawing.Size(1127, 327);
            this.splitContainer2.SplitterDistance = 923;
            this.splitContainer2.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.sqlEditor);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(923, 327);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "SQL Text";
            // 
            // sqlEditor
            // 
            this.sqlEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sqlEditor.Document = document1;
            this.sqlEditor.Location = new System.Drawing.Point(3, 17);
            this.sqlEditor.Name = "sqlEditor";
            this.sqlEditor.Size = new System.Drawing.Size(917, 307);
            this.sqlEditor.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.FGridParams);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 327);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Parameters";
            // 
            // FGridParams
            // 
            this.FGridParams.AllowUserToAddRows = false;
            this.FGridParams.AllowUserToDeleteRows = false;
            this.FGridParams.BackgroundColor = System.Drawing.Color.White;
            this.FGridParams.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.FGridParams.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NAME,
            this.VALUE,
            this.NUMERIC});
            this.FGridParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FGridParams.Location = new System.Drawing.Point(3, 17);
            this.FGridParams.Name = "FGridParams";
            this.FGridParams.RowHeadersVisible = false;
            this.FGridParams.RowTemplate.Height = 23;
            this.FGridParams.Size = new System.Drawing.Size(194, 307);
            this.FGridParams.TabIndex = 0;
            // 
            // NAME
            // 
            this.NAME.HeaderText = "Name";
            this.NAME.Name = "NAME";
            // 
            // VALUE
            // 
            this.VALUE.HeaderText = "Value";
            this.VALUE.Name = "VALUE";
            // 
            // NUMERIC
            // 
            this.NUMERIC.HeaderText = "Numeric";
            this.NUMERIC.Name = "NUMERIC";
            this.NUMERIC.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.NUMERIC.Width = 60;
            // 
            // FGridResult
            // 
            this.FGridResult.AllowUserToAddRows = false;
            this.FGridResult.AllowUserToDeleteRows = false;
            this.FGridResult.BackgroundColor = System.Drawing.Color.White;
            this.FGridResult.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.FGridResult.ContextMenuStrip = this.contextMenuStrip1;
            this.FGridResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FGridResult.GridColor = System.Drawing.Color.Silver;
            this.FGridResult.Location = new System.Drawing.Point(0, 0);
            this.FGridResult.Name = "FGridResult";
            this.FGridResult.ReadOnly = true;
            this.FGridResult.RowHeadersVisible = false;
            this.FGridResult.RowTemplate.Height = 23;
            this.FGridResult.Size = new System.Drawing.Size(1127, 92);
            this.FGridResult.TabIndex = 0;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAddFilter});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(130, 26);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // mnuAddFilter
            // 
            this.mnuAddFilter.Name = "mnuAddFilter";
            this.mnuAddFilter.Size = new System.Drawing.Size(129, 22);
            this.mnuAddFilter.Text = "Filter Data";
            this.mnuAddFilter.Click += new System.EventHandler(this.mnuAddFilter_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Controls.Add(this.splitContainer1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1133, 459);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1127, 24);
            this.panel1.TabIndex = 2;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 10;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 6F));
            this.tableLayoutPanel2.Controls.Add(this.FConnectionCode, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.FActivateCache, 8, 0);
            this.tableLayoutPanel2.Controls.Add(this.FBtnRefresh, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.FMetaQueryTypeLabel, 6, 0);
            this.tableLayoutPanel2.Controls.Add(this.FMetaServiceType, 7, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnQueryBuilder, 4, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(1127, 24);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // FConnectionCode
            // 
            this.FConnectionCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FConnectionCode.FormattingEnabled = true;
            this.FConnectionCode.Location = new System.Drawing.Point(83, 3);
            this.FConnectionCode.Name = "FConnectionCode";
            this.FConnectionCode.Size = new System.Drawing.Size(144, 20);
            this.FConnectionCode.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 24);
            this.label1.TabIndex = 2;
            this.label1.Text = "Connection";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // FActivateCache
            // 
            this.FActivateCache.AutoSize = true;
            this.FActivateCache.Dock = System.Windows.Forms.DockStyle.Right;
            this.FActivateCache.Location = new System.Drawing.Point(1029, 3);
            this.FActivateCache.Name = "FActivateCache";
            this.FActivateCache.Size = new System.Drawing.Size(89, 18);
            this.FActivateCache.TabIndex = 3;
            this.FActivateCache.Text = "Using i-BIG";
            this.FActivateCache.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.FActivateCache.UseVisualStyleBackColor = true;
            // 
            // FBtnRefresh
            // 
            this.FBtnRefresh.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FBtnRefresh.Location = new System.Drawing.Point(231, 1);
            this.FBtnRefresh.Margin = new System.Windows.Forms.Padding(1);
            this.FBtnRefresh.Name = "FBtnRefresh";
            this.FBtnRefresh.Size = new System.Drawing.Size(78, 22);
            this.FBtnRefresh.TabIndex = 4;
            this.FBtnRefresh.Text = "Execute";
            this.FBtnRefresh.UseVisualStyleBackColor = true;
            this.FBtnRefresh.Click += new System.EventHandler(this.FBtnRefresh_Click);
            // 
            // FMetaQueryTypeLabel
            // 
            this.FMetaQueryTypeLabel.AutoSize = true;
            this.FMetaQueryTypeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FMetaQueryTypeLabel.Location = new System.Drawing.Point(764, 0);
            this.FMetaQueryTypeLabel.Name = "FMetaQueryTypeLabel";
            this.FMetaQueryTypeLabel.Size = new System.Drawing.Size(114, 24);
            this.FMetaQueryTypeLabel.TabIndex = 5;
            this.FMetaQueryTypeLabel.Text = "Meta service type :";
            this.FMetaQueryTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // FMetaServiceType
            // 
            this.FMetaServiceType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FMetaServiceType.FormattingEnabled = true;
            this.FMetaServiceType.Items.AddRange(new object[] {
            "Default",
            "UseMetaService",
            "UseDataSource"});
            this.FMetaServiceType.Location = new System.Drawing.Point(884, 3);
            this.FMetaServiceType.Name = "FMetaServiceType";
            this.FMetaServiceType.Size = new System.Drawing.Size(114, 20);
            this.FMetaServiceType.TabIndex = 6;
            // 
            // btnQueryBuilder
            // 
            this.btnQueryBuilder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnQueryBuilder.Location = new System.Drawing.Point(320, 0);
            this.btnQueryBuilder.Margin = new System.Windows.Forms.Padding(0);
            this.btnQueryBuilder.Name = "btnQueryBuilder";
            this.btnQueryBuilder.Size = new System.Drawing.Size(100, 24);
            this.btnQueryBuilder.TabIndex = 7;
            this.btnQueryBuilder.Text = "QueryBuilder";
            this.btnQueryBuilder.UseVisualStyleBackColor = true;
            this.btnQueryBuilder.Click += new System.EventHandler(this.btnQueryBuilder_Click);
            // 
            // QueryView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "QueryView";
            this.Size = new System.Drawing.Size(1133, 459);
            this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.FGridParams)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FGridResult)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        /// <summary>
        /// After InitializeLayout, this is the same control as Editor, and ShowProgress and
        /// HideProgress use this name.
        /// </summary>
        private ActiproSoftware.SyntaxEditor.SyntaxEditor sqlEditor;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Displays the non-function parameters. bindParams fills it, and readParams reads it back
        /// by column name.
        /// </summary>
        private System.Windows.Forms.DataGridView FGridParams;
        private System.Windows.Forms.DataGridViewTextBoxColumn NAME;
        private System.Windows.Forms.DataGridViewTextBoxColumn VALUE;
        private System.Windows.Forms.DataGridViewCheckBoxColumn NUMERIC;
        /// <summary>
        /// Its DataSource is a reply's DataTable. ReadElement and mnuAddFilter_Click read the
        /// column types from it.
        /// </summary>
        private System.Windows.Forms.DataGridView FGridResult;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        /// <summary>
        /// Bound to the connection table, showing NAME and storing CODE as SelectedValue.
        /// </summary>
        private System.Windows.Forms.ComboBox FConnectionCode;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox FActivateCache;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button FBtnRefresh;
        private System.Windows.Forms.Label FMetaQueryTypeLabel;
        /// <summary>
        /// The index chosen here is stored as MetaSQLExecuteType.
        /// </summary>
        private System.Windows.Forms.ComboBox FMetaServiceType;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnuAddFilter;
        private System.Windows.Forms.Button btnQueryBuilder;
    }

}
