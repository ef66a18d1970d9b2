/*
 * Edits one SQL execution step of the CRUD designer: the control holds an Execute model, shows its
 * table name, DML type and SQL text, and writes the user's changes back into that model. The
 * constructor must run with a model before Loaded, because Loaded reads it to fill the controls
 * and then runs a query for the DBMS connections the user may use, filling the connection combo
 * when the reply comes back. The table button opens TablePicker with SetDBTable as its callback,
 * which turns the chosen table's column metadata into INSERT, UPDATE and DELETE templates in the
 * rich text box. The connection, DML and text handlers keep ConnectionCode, DMLType and SQLText in
 * step with the screen.
 */
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Model.CRUD;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD
{
    public partial class UIBatchSQL : UserControl, IBatchUI
    {
        private bool _loaded = false;
        /// <summary>
        /// The same instance is assigned to ExecuteInfo.TableList in the constructor, so clearing
        /// it in SetDBTable also empties the model's list.
        /// </summary>
        private ObservableCollection<TableModel> tableList = new ObservableCollection<TableModel>();

        /// <summary>
        /// Owner window for the TablePicker dialog and also handed to it; set by the second
        /// constructor.
        /// </summary>
        public WinCRUDMain WinMain { get; set; }

        /// <summary>
        /// Leaves ExecuteInfo null and attaches neither the table button handler nor the Loaded
        /// handler.
        /// </summary>
        public UIBatchSQL()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null executeInfo is replaced by a new Execute of type SQL. Exceptions are logged and
        /// swallowed, so a failure partway leaves later steps, such as setting WinMain or the
        /// labels, undone.
        /// </summary>
        public UIBatchSQL(IXRIRIA.MATRIX6.DesignerModule.Model.CRUD.Execute executeInfo, WinCRUDMain winMain)
        {
            try
            {
                InitializeComponent();
                ExecuteInfo = executeInfo;

                if (ExecuteInfo == null)
                {
                    ExecuteInfo = new Model.CRUD.Execute();
                    ExecuteInfo.ExecutionType = enExecutionType.SQL;
                }

                this.btnSearchTable.Click += new RoutedEventHandler(btnSearchTable_Click);
                this.Loaded += new RoutedEventHandler(UIBatchStep_Loaded);

                // SQL 테이블들.
                ExecuteInfo.TableList = tableList;

                WinMain = winMain;

                // Label texts come from LanguageManager, with a trailing colon added here.
                this.txtTableName.Text = LanguageManager.qemiDBConnect + " :";              
                this.txtExcuteType.Text = LanguageManager.lblExecuteType + " :";
                
             }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.EXCEPTION, ex.ToString());
            }
        }
        
        /// <summary>
        /// Builds the query for the DBMS entries the user holds authority on. The subquery collects
        /// authority rows from three sources, groups linked to the user (SUBJECT_CODE 'G0'), the
        /// user directly ('U0') and the given departments ('O0'), and keeps the highest
        /// AUTHORITY_NO per object; the inner join then drops any DBMS with no such row. Virtual,
        /// so a subclass can supply other SQL.
        /// </summary>
        public virtual String getDBMSListForMetaSchema(String usercode, String depts )
        {
            // Doubling single quotes keeps the code inside its '...' literal, so ab'c becomes
            // ab''c; a null code is formatted as an empty string, giving ''.
            usercode = usercode == null ? null : usercode.Replace("'", "''");
            // Departments become a quoted IN list, or NULL when none are given.
            depts = ToQuotedSqlList(depts);

            StringBuilder sb = new StringBuilder(1500);
            sb.AppendLine(" SELECT   AUTH_OBJECT.DBMS_CODE        ");
            sb.AppendLine("       ,  AUTH_OBJECT.DBMS_NAME        ");
            sb.AppendLine("       ,  AUTH_OBJECT.DBMS_ALIAS_NAME  ");
            sb.AppendLine("       ,  AUTH_OBJECT.PRODUCT_NO       ");
            sb.AppendLine("       ,  AUTH_OBJECT.DBMS_SID       ");
            sb.AppendLine(" 	   ,  MAX(AUTH_SUBJECTS.AUTHORITY_NO) AS AUTHORITY_NO  ");
            sb.AppendLine("  FROM MTX_DBMS AUTH_OBJECT                       ");
            sb.AppendLine("      INNER JOIN (   ");
            sb.AppendLine(" 			SELECT AUTH_OBJECT_CODE     ");
            sb.AppendLine(" 			     , MAX(AUTHORITY_NO) AUTHORITY_NO ");
            sb.AppendLine(" 			FROM (     ");
            sb.AppendLine(" 				 	SELECT * FROM MTX_AUTHORITY     ");
            sb.AppendLine(" 					WHERE SUBJECT_CODE ='G0' AND AUTH_SUBJECT_CODE      ");
            sb.AppendLine(" 					IN (     ");
            sb.AppendLine(" 						SELECT A.GROUP_CODE  FROM MTX_GROUP A     ");
            sb.AppendLine(" 						INNER JOIN MTX_GROUP_LINK B      ");
            sb.AppendLine(" 						ON A.GROUP_CODE = B.GROUP_CODE     ");
            // AppendFormat adds no line break, so the next fragment continues on this line; its
            // leading spaces keep the SQL tokens apart.
            sb.AppendFormat(" 						AND B.USER_CODE = '{0}'   ", usercode);
            sb.AppendLine(" 					)     ");
            sb.AppendLine(" 					UNION ALL     ");
            sb.AppendLine(" 					SELECT * FROM MTX_AUTHORITY     ");
            sb.AppendFormat(" 					WHERE SUBJECT_CODE ='U0' AND AUTH_SUBJECT_CODE  = '{0}'   ", usercode);
            sb.AppendLine(" 					UNION ALL   ");
            sb.AppendLine(" 					SELECT * FROM MTX_AUTHORITY     ");
            sb.AppendFormat(" 					WHERE SUBJECT_CODE = 'O0' AND AUTH_SUBJECT_CODE IN ( {0} )   ", depts);
            sb.AppendLine(" 			) AUTH     ");
            sb.AppendLine(" 			GROUP BY AUTH_OBJECT_CODE   ");
            sb.AppendLine(" 		)  AUTH_SUBJECTS 	   ");
            sb.AppendLine("      ON AUTH_OBJECT.DBMS_CODE = AUTH_SUBJECTS.AUTH_OBJECT_CODE ");
            sb.AppendLine("      GROUP BY AUTH_OBJECT.DBMS_CODE       ");
            sb.AppendLine("            ,  AUTH_OBJECT.DBMS_NAME       ");
            sb.AppendLine("            ,  AUTH_OBJECT.DBMS_ALIAS_NAME ");
            sb.AppendLine("            ,  AUTH_OBJECT.PRODUCT_NO      ");
            sb.AppendLine("            ,  AUTH_OBJECT.DBMS_SID      ");
            return sb.ToString();
        }

        /// <summary>
        /// Turns a comma-separated department list into a quoted SQL list, such as "a, 'b''c',,d"
        /// becoming 'a','b''c','d'. Outside quotes, whitespace is dropped and empty items are
        /// skipped. A quoted empty item ('') is kept. A doubled quote inside quotes stands for one
        /// quote. Null or empty input becomes NULL, which keeps the IN list valid and matches nothing.
        /// </summary>
        private static String ToQuotedSqlList(String values)
        {
            if (String.IsNullOrEmpty(values))
                return "NULL";

            List<string> items = new List<string>();
            StringBuilder cur = new StringBuilder();
            bool inQuote = false;
            bool quoted = false;

            // Single pass in which inQuote tracks being inside a quoted run and quoted tracks
            // whether the current item used one; whitespace outside quotes is dropped even between
            // letters, so a b becomes ab.
            for (int k = 0; k < values.Length; k++)
            {
                char c = values[k];
                // Inside quotes every character is kept, whitespace and commas included, until a
                // lone closing quote.
                if (inQuote)
                {
                    if (c == '\'')
                    {
                        // A doubled quote inside quotes stands for one quote character; k++ skips
                        // the second so it doesn't close the item.
                        if (k + 1 < values.Length && values[k + 1] == '\'')
                        {
                            cur.Append('\'');
                            k++;
                        }
                        else
                            inQuote = false;
                    }
                    else
                        cur.Append(c);
                }
                else if (c == '\'')
                {
                    // Marking the item as quoted lets '' survive as an empty item when the comma
                    // or the end is reached.
                    inQuote = true;
                    quoted = true;
                }
                else if (c == ',')
                {
                    // An unquoted empty item, as between two adjacent commas, is skipped.
                    if (quoted || cur.Length > 0)
                        items.Add(cur.ToString());
                    cur.Length = 0;
                    quoted = false;
                }
                else if (!Char.IsWhiteSpace(c))
                    cur.Append(c);
            }

            // Flushes the last item, which has no trailing comma; an unclosed quote still yields
            // the text collected so far.
            if (quoted || cur.Length > 0)
                items.Add(cur.ToString());

            // Quotes are doubled again for SQL; for x,'it''s' the items are x and it's, giving
            // 'x','it''s'.
            return String.Join(",", items.Select(v => "'" + v.Replace("'", "''") + "'"));
        }

        /// <summary>
        /// Fills the controls from ExecuteInfo and then loads the connection list asynchronously.
        /// An exception is logged and ends the method, so fields set before it stay filled.
        /// </summary>
        private void UIBatchStep_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.FTableName.Text = ExecuteInfo.TableName == null ? "" : ExecuteInfo.TableName;

                // GetEnumValues shows DeleteInsert as Delete/Insert, so the stored value is mapped
                // the same way before matching item text; without a match the selection is left as
                // it is.
                FDMLType.ItemsSource = this.GetEnumValues(typeof(enDMLType));

                for (int i = 0; i < FDMLType.Items.Count; i++)
                {
                    string val = ExecuteInfo.DMLType.ToString() == "DeleteInsert" ? "Delete/Insert" : ExecuteInfo.DMLType.ToString();

                    if ( FDMLType.Items[i].ToString() == val )
                    {
                        FDMLType.SelectedIndex = i;
                        break;
                    }
                }

                // Setting Text on a TextRange over the whole document replaces all content; a null
                // SQLText leaves the box as loaded.
                TextRange tr = new TextRange(this.richText.Document.ContentStart, this.richText.Document.ContentEnd);

                if (ExecuteInfo.SQLText != null)
                    tr.Text = ExecuteInfo.SQLText;

                // The factory picks the data source from ServerURL, which is then opened with the
                // same URL.
                DataSourceBase Source = DataSourceFactory.getConnection(ExecuteInfo.ServerURL);
                Source.Open(ExecuteInfo.ServerURL);

                // Subscribed before Execute is called so the handler is in place for the reply;
                // the body runs through Dispatcher.BeginInvoke so the combo is touched on the UI
                // thread.
                Source.ExecuteCompleted += new EventHandler<RequestArgs>((s, args) =>
                {
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // A failed request leaves the connection combo without items.
                        if (args.Status.Code != IXRIRIA.ZENRELIO.Core.enErrorCode.errNone)
                        {
                        }
                        else if (FConnection == args.Tag)
                        {
                            try
                            {
                                // Tag is the FConnection passed to Execute, so only that reply
                                // fills the combo; the stored ConnectionCode is then reselected by
                                // matching DBMS_CODE.
                                FConnection.ItemsSource = args.DataTable.DefaultView;

                                    if (!String.IsNullOrEmpty(ExecuteInfo.ConnectionCode))
                                    {
                                        foreach (DataRowView rowView in args.DataTable.DefaultView)
                                        {
                                            if (ExecuteInfo.ConnectionCode.Equals(rowView.Row["DBMS_CODE"]))
                                            {
                                                FConnection.SelectedItem = rowView;
                                                break;
                                            }
                                        }
                                    }
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }));
                });

                // Runs the generated SQL with FConnection as the tag the completion handler
                // checks.
                Source.Execute(ExecuteInfo.Mtxrpty, getDBMSListForMetaSchema(ExecuteInfo.UserCode, ExecuteInfo.Depts), FConnection, 0);

            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.EXCEPTION, ex.ToString());
            }
        }

        /// <summary>
        /// Lists enum names by trying integer values from 0 upward, since Enum.GetName returns null
        /// for an undefined value. With maxSize 0 the walk stops at the first gap; with a positive
        /// maxSize gaps are passed over until one is found at i &gt;= maxSize. For values 0, 1 and
        /// 3, maxSize 0 gives two names and maxSize 5 gives three, stopping at i = 5. Negative
        /// values are never listed, and on an exception the result is null.
        /// </summary>
        public List<string> GetEnumValues(Type type, int maxSize = 0)
        {
            try
            {
                List<string> lstString = new List<string>();
                int i = 0;
                while (true)
                {
                    string name = Enum.GetName(type, i);
                    if (!String.IsNullOrEmpty(name))
                    {
                        // The Loaded matching and FDMLType_SelectionChanged rely on this exact
                        // Delete/Insert text.
                        if (name == "DeleteInsert")
                            lstString.Add( "Delete/Insert" );
                        else
                            lstString.Add( name);
                    }
                    else
                    {
                        if (maxSize > 0)
                        {
                            if (i >= maxSize)
                                break;
                        }
                        else
                            break;
                    }
                    i++;
                }
                return lstString;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.EXCEPTION, ex.ToString());
                return null;
            }
        }

        
        /// <summary>
        /// Callback signature given to TablePicker as SetSQLDBTable; SetDBTable matches it.
        /// </summary>
        public delegate void evtSetSQLDBTable(DataTable table, String connectionCode, String tableName);        
        
        /// <summary>
        /// Opens TablePicker modally, centred on WinMain, preset with the current table name and
        /// with SetDBTable as its callback; ShowDialog blocks until the picker closes.
        /// </summary>
        private void btnSearchTable_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TablePicker wp = new TablePicker(ExecuteInfo);
                wp.TableName = ExecuteInfo.TableName;
                wp.SetSQLDBTable = new evtSetSQLDBTable(SetDBTable);
                wp.Owner = WinMain;
                wp.WinMain = WinMain;
                wp.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                wp.ShowDialog();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.EXCEPTION, ex.ToString());
            }
        }

        /// <summary>
        /// Generates INSERT, UPDATE and DELETE templates for tableName from metadata rows holding
        /// ATTR_NAME, ATTR_TYPE and ATTR_KEY_YESNO, one pass over table.DefaultView each. Numeric
        /// columns get a :VN_ placeholder and all others :VS_. For table T with key ID (NUMBER) and
        /// NAME (VARCHAR2), apart from tabs and line breaks, this gives INSERT INTO T (ID, NAME)
        /// VALUES (:VN_ID, :VS_NAME), UPDATE T SET NAME = :VS_NAME WHERE ID = :VN_ID and DELETE
        /// FROM T WHERE ID = :VN_ID. A cast failure, such as a DBNull field, is logged and ends the
        /// method before the text changes.
        /// </summary>
        public void SetDBTable(System.Data.DataTable table, String connectionCode , String tableName)
        {
            try
            {
                // Clears the list shared with ExecuteInfo.TableList before any prompt; nothing in
                // this method refills it.
                this.tableList.Clear();

                System.Text.StringBuilder columns = new System.Text.StringBuilder();
                System.Text.StringBuilder vcols = new System.Text.StringBuilder();

                String attrName;
                String vcol;
                String insertSQL;
                String updateSQL;
                String deleteSQL;
                enDataType attrType;
                Boolean isPK;
                int i = 0;

                foreach (System.Data.DataRowView row in table.DefaultView)
                {
                    attrName = (string)row["ATTR_NAME"];
                    attrType = getDataTypeFromMetaAttributes((String)row["ATTR_TYPE"]);
                    // Only Y or y marks a key column; any other value counts as non-key.
                    isPK = "Y".Equals((String)row["ATTR_KEY_YESNO"]) || "y".Equals((String)row["ATTR_KEY_YESNO"]);
                  
                    // getDataTypeFromMetaAttributes reports Numeric for any type not recognised as
                    // date, time, char or clob, so such columns also get :VN_.
                    if (attrType == IXRIRIA.MATRIX6.DesignerModule.Model.CRUD.enDataType.Numeric)
                        vcol = ":VN_" + attrName;
                    else
                        vcol = ":VS_" + attrName;
                    
                    // Separators go before every column but the first, and a line break follows
                    // every second column, so the lists wrap two per line.
                    if (i > 0)
                    {
                        columns.Append("\t\t,");
                    }

                    columns.Append(attrName);
                    if ((i + 1) % 2 == 0)
                        columns.AppendLine();

                    if (i > 0)
                    {
                        vcols.Append("\t\t,");
                    }

                    vcols.Append(vcol);
                    if ((i + 1) % 2 == 0)
                        vcols.AppendLine();
                    
                    i++;
                }

                insertSQL = String.Format( "INSERT INTO {0} (\n\t\t{1}\n)VALUES(\n\t\t{2}\n)" , tableName , columns.ToString(), vcols.ToString());

                columns = new System.Text.StringBuilder();
                vcols = new System.Text.StringBuilder();

                i = 0;
                int j = 0;
                
                foreach (System.Data.DataRowView row in table.DefaultView)
                {
                    attrName = (string)row["ATTR_NAME"];
                    attrType = getDataTypeFromMetaAttributes((String)row["ATTR_TYPE"]);
                    isPK = "Y".Equals((String)row["ATTR_KEY_YESNO"]) || "y".Equals((String)row["ATTR_KEY_YESNO"]);
                    
                    if (attrType == IXRIRIA.MATRIX6.DesignerModule.Model.CRUD.enDataType.Numeric)
                        vcol = ":VN_" + attrName;
                    else
                        vcol = ":VS_" + attrName;
                    
                    // Non-key columns fill the SET clause and key columns the WHERE clause, the
                    // first entry of each starting its keyword and later ones continuing with a
                    // comma or AND.
                    if (!isPK)
                    {
                        if (i == 0)
                            columns.AppendFormat("\n\tSET {0} = {1}" , attrName , vcol);
                        else
                            columns.AppendFormat("\n\t   ,{0} = {1}", attrName, vcol);                        
                        
                        i++;
                    }
                    else
                    {
                        if (j == 0)
                            vcols.AppendFormat("\n  WHERE {0} = {1}", attrName, vcol);
                        else
                            vcols.AppendFormat("\n    AND {0} = {1}", attrName, vcol);

                        j++;
                    }
                }

                // With no key column, WHERE 1=2 makes the UPDATE match no rows; the DELETE below
                // gets the same guard.
                if (j == 0)
                {
                    vcols.Append("\n WHERE 1=2 ");
                }

                updateSQL = String.Format(" UPDATE {0}{1}{2}", tableName, columns.ToString() ,  vcols.ToString());

                columns = new System.Text.StringBuilder();
                vcols = new System.Text.StringBuilder();

                i = 0;
                j = 0;

                foreach (System.Data.DataRowView row in table.DefaultView)
                {
                    attrName = (string)row["ATTR_NAME"];
                    attrType = getDataTypeFromMetaAttributes((String)row["ATTR_TYPE"]);
                    isPK = "Y".Equals((String)row["ATTR_KEY_YESNO"]) || "y".Equals((String)row["ATTR_KEY_YESNO"]);

                    if (attrType == IXRIRIA.MATRIX6.DesignerModule.Model.CRUD.enDataType.Numeric)
                        vcol = ":VN_" + attrName;
                    else
                        vcol = ":VS_" + attrName;
                    
                    // The DELETE needs only the key conditions, so non-key columns are passed
                    // over.
                    if (isPK)
                    {
                        if (j == 0)
                            vcols.AppendFormat("\n  WHERE {0} = {1}", attrName, vcol);
                        else
                            vcols.AppendFormat("\n    AND {0} = {1}", attrName, vcol);

                        j++;
                    }
                }

                if (j == 0)
                {
                    vcols.Append("\n WHERE 1=2 ");
                }

                deleteSQL = String.Format(" DELETE FROM {0}{1}", tableName, vcols.ToString());

                // With no stored SQL the templates go in at the caret, replacing any selection,
                // separated by <@r@> marker lines.
                if (ExecuteInfo.SQLText == null || ExecuteInfo.SQLText == string.Empty)
                {
                    richText.Selection.Text = "-----Insert-----\n"+insertSQL + "\n\n<@r@>\n" +
                        "-----Update-----\n" + updateSQL + "\n\n<@r@>\n" + 
                        "-----Delete-----\n" + deleteSQL + "\n\n";
                }
                else
                {
                    // No appends the templates after the existing text. Yes replaces the whole
                    // document. Cancel leaves both the text and the stored connection and table
                    // unchanged.
                    MessageBoxResult result = MessageBox.Show("기존의 쿼리에 덮어쓰시겠습니까?", "경고", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

                    if (result == MessageBoxResult.No)
                    {
                        richText.AppendText("-----Insert-----\n"+insertSQL + "\n\n<@r@>\n" +
                            "-----Update-----\n"+ updateSQL + "\n\n<@r@>\n" +
                            "-----Delete-----\n" + deleteSQL + "\n\n"  );
                    }
                    else if (result == MessageBoxResult.Yes)
                    {
                        TextRange tr = new TextRange(this.richText.Document.ContentStart, this.richText.Document.ContentEnd);
                        tr.Text = "-----Insert-----\n"+insertSQL + "\n\n<@r@>\n" +
                            "-----Update-----\n"+ updateSQL + "\n\n<@r@>\n" +
                            "-----Delete-----\n" + deleteSQL + "\n\n";
                    }
                    else
                    {
                        return;
                    }
                }

                // Connection and table are stored only after the text is written, since Cancel
                // returns above.
                ExecuteInfo.ConnectionCode = connectionCode;
                ExecuteInfo.TableName = tableName;

                // SQLText is read back from the whole document so the model holds exactly the
                // shown text.
                TextRange doc = new TextRange(richText.Document.ContentStart, richText.Document.ContentEnd);
                ExecuteInfo.SQLText = doc.Text;
                FTableName.Text = tableName;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.EXCEPTION, ex.ToString());
            }
        }

        /// <summary>
        /// 칼럼타입에 따른 DataType 확인.
        /// </summary>
        public static enDataType getDataTypeFromMetaAttributes(String typeName )
        {
            // Lower-casing makes the checks case-insensitive, and their order decides overlaps:
            // date or time is tested first, so timestamp gives DateTimeNow; then char, so varchar2
            // gives String; then clob; anything else, such as number or blob, is Numeric. A null
            // typeName throws here.
            typeName = typeName.ToLower();

            // DateTime - 일자/TimeStamp
            if (typeName.IndexOf("date") >= 0 || typeName.IndexOf("time") >= 0)
                return enDataType.DateTimeNow ;

            // String - VarChar/Char
            else if (typeName.IndexOf("char") >= 0)
                return enDataType.String ;

            // Clob
            else if (typeName.IndexOf("clob") >= 0 )
                return enDataType.CLOB ;

            // Numeric
            else
                return enDataType.Numeric ;
        }


        /// <summary>
        /// The model this control edits; most handlers dereference it, so it must be set before
        /// they run.
        /// </summary>
        public Model.CRUD.Execute ExecuteInfo { get; set; }
      

        /// <summary>
        /// Returns null; the handlers write edits into ExecuteInfo as they happen.
        /// </summary>
        public Model.CRUD.Execute UpdateExecute()
        {
            return null;
        }

        /// <summary>
        /// Records the active flag on the model and shows or collapses the control, so only an
        /// active step takes layout space.
        /// </summary>
        public void SetActivate(bool active)
        {
            ExecuteInfo.Activated = active;
            if (active)
            {
                Visibility = Visibility.Visible;
            }
            else
            {
                Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Maps the shown text back to enDMLType; Delete/Insert isn't a valid enum name and is
        /// converted by hand, while other names are parsed ignoring case. A null selection is
        /// ignored.
        /// </summary>
        private void FDMLType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (FDMLType.SelectedValue == null)
                    return;

                if (FDMLType.SelectedValue.ToString() == "Delete/Insert")
                    ExecuteInfo.DMLType = enDMLType.DeleteInsert;
                else
                    ExecuteInfo.DMLType = (enDMLType)Enum.Parse(typeof(enDMLType), FDMLType.SelectedValue.ToString(), true);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.EXCEPTION, ex.ToString());
            }
        }
   
        /// <summary>
        /// Copies the whole document text into SQLText on every edit, keeping the model current
        /// without a separate save step; a null ExecuteInfo, as with the parameterless constructor,
        /// is skipped.
        /// </summary>
        private void RichTextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            try
            {
                RichTextBox rtb = sender as System.Windows.Controls.RichTextBox;

                if (ExecuteInfo == null) return;

                TextRange doc = new TextRange(rtb.Document.ContentStart, rtb.Document.ContentEnd);
                ExecuteInfo.SQLText = doc.Text;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.EXCEPTION, ex.ToString());
            }


        }

        /// <summary>
        /// Stores the DBMS_CODE of the chosen row; a selection that isn't a DataRowView leaves
        /// ConnectionCode unchanged.
        /// </summary>
        private void FConnection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {

                if (FConnection.SelectedItem is DataRowView)
                {
                    DataRowView selectedItem = FConnection.SelectedItem as DataRowView;

                    if (selectedItem != null)
                    {
                        ExecuteInfo.ConnectionCode = selectedItem["DBMS_CODE"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.EXCEPTION, ex.ToString());
            }
        }
    }
}
