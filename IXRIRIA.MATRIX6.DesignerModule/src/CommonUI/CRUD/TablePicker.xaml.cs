/*
 * A WPF dialog that lets a user pick a table from a metadata schema tree and hands that table's
 * column metadata to a callback set by the caller. On load it opens one data-source connection,
 * asks for the DBMS entries the user has rights on, and fills the connection combo; that result
 * triggers a schema-and-table query for the chosen DBMS, which fills the tree. Every query runs on
 * the same connection and returns through one ExecuteCompleted handler, which routes the result by
 * the Tag passed to Execute: the combo, the tree, or the window itself. Confirming a table with OK
 * or a double-click queries its attributes and passes them, with ConnectionCode and TableName, to
 * SetDBTable or SetSQLDBTable before closing. A keyword search rebuilds the tree from the cached
 * full schema table.
 */
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD.Controls;
using IXRIRIA.MATRIX6.DesignerModule.Model.CRUD;
using IXRIRIA.MATRIX6.DesignerModule.Properties;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD
{
	/// <summary>
	/// TablePicker.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class TablePicker : Window
	{
		private const string ModuleName = "i-MATRIX.DesignerModule";

		/// <summary>
		/// Shared by every query. It stays null until the Loaded handler creates it, and its
		/// ExecuteCompleted handler is the only place results arrive.
		/// </summary>
		private DataSourceBase mConnection = null;
		/// <summary>
		/// The full result of the last schema query, kept so a search can filter it and an empty
		/// search can restore it; searching does nothing while this is null.
		/// </summary>
		private DataTable mSchemaTable = null;

		public string TableName { get; set; }
		public string ConnectionCode { get; set; }

		public string ServiceURL { get; set; }
		public string MTXRPTY { get; set; }
		public string UserCode { get; set; }
		public string Depts { get; set; }
		/// <summary>
		/// Code of the selected tree node. It is cleared on a connection change and on each search,
		/// and OK only queries when it is non-empty.
		/// </summary>
		private string EntityCode { get; set; }
		
		private Execute ExcuteInfo { get; set; }

		//상호 연결 객체(테이블,버튼,그리드)
		public UIBatchTable.evtSetDBTable SetDBTable = null;
		/// <summary>
		/// Together with SetDBTable above, these are the caller's result hooks;
		/// NotifyOnDialogResult calls SetDBTable if it is set and otherwise SetSQLDBTable, so at
		/// most one of them runs.
		/// </summary>
		public UIBatchSQL.evtSetSQLDBTable SetSQLDBTable = null;

		public WinCRUDMain WinMain { get; set; }

		/// <summary>
		/// Guards the Loaded handler so the connection and the combo's SelectionChanged handler are
		/// set up only once, even if WPF raises Loaded again.
		/// </summary>
		private bool mLoaded = false;

		/// <summary>
		/// Only wires handlers and copies the execution info; no query runs until Loaded.
		/// Exceptions are logged, not rethrown.
		/// </summary>
		public TablePicker(Execute excuteInfo)
		{
			try
			{
				InitializeComponent();

				//클릭시 OK
				this.btnOk.IsEnabled = false;

				// A single click records the node. OK is enabled only for TYPE_NO "1" (table)
				// nodes; a schema node still overwrites EntityCode and TableName but leaves OK
				// disabled.
				FSchemaList.OnNodeClick += new EventHandler<NodeClickEventArgs>(delegate(object sender, NodeClickEventArgs e)
				{

					if(e.Node != null)
					{
						EntityCode = Convert.ToString(e.Node.DataRow["ENTITY_CODE"]);
						// ENTITY_NAME holds ENTITY_LOGICALNAME from the schema query, so a table
						// "EMP" under schema "HR" gives "HR.EMP".
						TableName = string.Format("{0}.{1}", e.Node.DataRow["P_ENTITY_CODE"], e.Node.DataRow["ENTITY_NAME"]);


						string typeno = Convert.ToString(e.Node.DataRow["TYPE_NO"]);

						this.btnOk.IsEnabled = typeno == "1" ? true : false;
					}
				}
				);
				// A double-click on a node with children toggles it. On a leaf table node it runs
				// the attribute query tagged with the window, so the result goes straight to
				// NotifyOnDialogResult and the dialog closes.
				FSchemaList.OnNodeDoubleClick += new EventHandler<NodeClickEventArgs>(delegate(object sender, NodeClickEventArgs e)
				{
					try
					{
						if (e.Node.HasChildrens)
						{
							if (e.Node.IsExpanded)
							{
								e.Node.Collapsed();
							}
							else
							{
								e.Node.Expand();
							}
						}
						else
						{
							txtSearch.Text = "";

							string strType = Convert.ToString(e.Node.DataRow["TYPE_NO"]);

							if (strType.Equals("1"))
							{
								EntityCode = e.Node.DataRow["ENTITY_CODE"].ToString();
								string sql = getMetaAttrList(EntityCode);

								mConnection.Execute(MTXRPTY, sql, this, 0);

								// The completion handler posts its work with
								// Dispatcher.BeginInvoke, so the queued work cannot run until this
								// UI-thread handler returns, and TableName is already set by then.
								TableName = string.Format("{0}.{1}" ,e.Node.DataRow["P_ENTITY_CODE"], e.Node.DataRow["ENTITY_NAME"]);
							}
						}
					}
					catch (Exception ex)
					{
					}
				}
				);

				// The tree links rows by P_ENTITY_CODE to ENTITY_CODE: schema rows carry
				// SCHEMA_NAME in both, so they sit at the top, and table rows name their schema as
				// parent. SortType None keeps the SQL order, which puts schemas first and sorts by
				// name.
				FSchemaList.ImageField = "IMAGE_NAME";
				FSchemaList.ParentKey = "P_ENTITY_CODE";
				FSchemaList.ChildKey = "ENTITY_CODE";
				FSchemaList.CaptionKey = "ENTITY_NAME";
				FSchemaList.ToolTipField = "ENTITY_COMMENTS";
				FSchemaList.HideCheckBox = true;
				FSchemaList.SortType = enSortType.None;

				// Enter runs the search. Input is disabled while it runs and re-enabled in
				// finally. OK stays disabled because the search clears the selection.
				txtSearch.KeyDown += new KeyEventHandler(delegate(object sender, KeyEventArgs e)
				{
					try
					{
						if (e.Key == Key.Return)
						{
							btnOk.IsEnabled = false;
							txtSearch.IsEnabled = false;
							FSchemaList.IsEnabled = false;

							fnSearchTree(txtSearch.Text);
						}
					}
					catch (Exception ex)
					{

					}
					finally
					{
						txtSearch.IsEnabled = true;
						FSchemaList.IsEnabled = true;

						txtSearch.Focus();
						// Reapplies the current selection range after focus returns to the box.
						txtSearch.Select(txtSearch.SelectionStart, txtSearch.SelectionLength);
					}
				}
				);

				// Clicking the filter image runs the same search as Enter, but without refocusing
				// the text box.
				FImgFilter.MouseLeftButtonUp += new MouseButtonEventHandler(delegate(object sender, MouseButtonEventArgs e)
				{
					try
					{
						btnOk.IsEnabled = false;
						txtSearch.IsEnabled = false;
						FSchemaList.IsEnabled = false;

						fnSearchTree(txtSearch.Text);
					}
					catch (Exception ex)
					{

					}
					finally
					{
						txtSearch.IsEnabled = true;
						FSchemaList.IsEnabled = true;
					}
				}
				);

				this.Loaded += new RoutedEventHandler(TablePicker_Loaded);

				// A non-empty ConnectionCode here makes the DBMS list preselect the matching entry
				// when it arrives.
				ServiceURL = excuteInfo.ServerURL;
				MTXRPTY = excuteInfo.Mtxrpty;
				UserCode = excuteInfo.UserCode;
				Depts = excuteInfo.Depts;
				ConnectionCode = excuteInfo.ConnectionCode;


				this.Title = MATRIX.MultiLanguagePack.LanguageManager.lblTableSearch;



				this.ExcuteInfo = excuteInfo;

				this.btnOk.Content = MATRIX.MultiLanguagePack.LanguageManager.lblOK;
				this.btnCancel.Content = MATRIX.MultiLanguagePack.LanguageManager.lblCancel;
				
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.Exception, ex.ToString());
			}
		}

		private void TablePicker_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				if (mLoaded) return;
				mLoaded = true;

				// The handler is attached only here; the completion handler detaches it while it
				// fills the combo.
				this.FConnection.SelectionChanged += new SelectionChangedEventHandler(FConnection_SelectionChanged);

				//메타스키마 검색SQL
				mConnection = CreateConnection();
				mConnection.ExecuteCompleted += new EventHandler<RequestArgs>(mConnection_ExecuteCompleted);
				// Tagging with FConnection routes this result to the combo branch of the
				// completion handler.
				mConnection.Execute(MTXRPTY, getDBMSListForMetaSchema(UserCode, Depts), this.FConnection, 0);
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.Exception, ex.ToString());
			}
		}

		/// <summary>
		/// Each call builds and opens a new data source for ServiceURL, with the cancel flag reset.
		/// </summary>
		public DataSourceBase CreateConnection()
		{
			DataSourceBase db = DataSourceFactory.getConnection(ServiceURL);
			db.IsCanceled = false;
			db.ModuleName = "i-MATRIX";

			db.Open(ServiceURL);

			return db;
		}

		#region EVENT
		/// <summary>
		/// The result may arrive off the UI thread, so all work is posted to the dispatcher. Failed
		/// requests are ignored and leave the dialog as it was.
		/// </summary>
		private void mConnection_ExecuteCompleted(object sender, RequestArgs e)
		{
			this.Dispatcher.BeginInvoke(new Action(() =>
				{
					if (e.Status.Code != IXRIRIA.ZENRELIO.Core.enErrorCode.errNone) return;

					if (this.FConnection == e.Tag)
					{
						try
						{
							// Detached so that assigning ItemsSource, SelectedIndex or
							// SelectedItem does not fire a second schema query; the query is
							// issued explicitly below, and the handler is reattached in finally.
							// Removing a new delegate works because delegates compare equal by
							// target and method.
							this.FConnection.SelectionChanged -= new SelectionChangedEventHandler(FConnection_SelectionChanged);

							FConnection.ItemsSource = e.DataTable.DefaultView;

							// The first entry is auto-selected only when the execution info gave
							// no connection code.
							if (this.FConnection.Items.Count > 0 && this.FConnection.SelectedIndex == -1 && string.IsNullOrEmpty(ExcuteInfo.ConnectionCode))
							{
								this.FConnection.SelectedIndex = 0;
							}

							if (e.DataTable.Rows.Count > 0)
							{
								//DBMS_SID를 구함
								string dbmsSid = e.DataTable.Rows[0]["DBMS_SID"].ToString();
								// The SID defaults to the first row's. If ConnectionCode equals a
								// row's DBMS_CODE, that row is selected and its SID is used
								// instead; for example, code "DB2" on the second row loads the
								// second DBMS's schemas. The Equals check is ordinal and only
								// matches a string cell.
								bool containConnectionCode = false;
								if (!string.IsNullOrEmpty(ConnectionCode))
								{
									foreach (DataRowView item in e.DataTable.DefaultView)
									{
										if (ConnectionCode.Equals(item.Row["DBMS_CODE"]))
										{
											this.FConnection.SelectedItem = item;
											dbmsSid = Convert.ToString(item.Row["DBMS_SID"]);
											containConnectionCode = true;
											break;
										}
									}
								}
								
								//SchemaTree 구성
								if (!string.IsNullOrEmpty(dbmsSid))
								{
									// With no match, ConnectionCode takes the first row's code, so
									// it names the DBMS whose schemas are loaded.
									if (!containConnectionCode)
										this.ConnectionCode = Convert.ToString(e.DataTable.Rows[0]["DBMS_CODE"]);

									string sql = getSchemaList(dbmsSid, UserCode, Depts);
									mConnection.Execute(MTXRPTY, sql, FSchemaList, 0);
								}
							}
						}
						catch (Exception ex)
						{
						}
						finally
						{
							this.FConnection.SelectionChanged += new SelectionChangedEventHandler(FConnection_SelectionChanged);
						}
					}
					else if (this.FSchemaList == e.Tag)
					{
						try
						{
							// Cached before binding so fnSearchTree can filter and restore this
							// exact table.
							this.mSchemaTable = e.DataTable;
							FSchemaList.SetDataSource(e.DataTable);
							FSchemaList.ExpandTo(1);

						}
						catch (Exception ex)
						{
							MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.Exception, ex.ToString());
						}
					}
					else if (this == e.Tag)
					{
						
						try
						{
							this.NotifyOnDialogResult(true, e.DataTable);
						}
						catch (Exception ex)
						{
							MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.Exception, ex.ToString());
						}
					}
				}));
		}

		/// <summary>
		/// Disables the window while the callback runs, then calls at most one callback and stores
		/// ConnectionCode in Settings.Default.ConnectedStringCRUD. The window closes even when
		/// neither callback is set. If a callback throws, the exception is logged and Close is
		/// skipped.
		/// </summary>
		private void NotifyOnDialogResult(bool isOK, DataTable table)
		{
			try
			{
				this.IsEnabled = false;


				//배치 테이블 처리
				if (null != this.SetDBTable)
				{
					this.SetDBTable(table, this.ConnectionCode, this.TableName);
					Settings.Default.ConnectedStringCRUD = ConnectionCode;
				}
				else if (null != this.SetSQLDBTable)
				{
					this.SetSQLDBTable(table, this.ConnectionCode, this.TableName);
					Settings.Default.ConnectedStringCRUD = ConnectionCode;
				}

				this.IsEnabled = true;

				this.Close();
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.Exception, ex.ToString());
			}
		}



		/// <summary>
		/// A user change of DBMS clears the current selection, disables OK and requests the new
		/// SID's schemas; the tree refills when that result arrives. With an empty SID no query
		/// runs, but ConnectionCode still changes.
		/// </summary>
		private void FConnection_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				if (this.FConnection.SelectedItem is DataRowView)
				{
					DataRowView row = this.FConnection.SelectedItem as DataRowView;
					if (row != null)
					{
						this.EntityCode = "";
						this.TableName = "";
						this.btnOk.IsEnabled = false;
						string dbmsSid = row["DBMS_SID"].ToString();
						if (!string.IsNullOrEmpty(dbmsSid))
						{
							string sql = getSchemaList(dbmsSid, UserCode, Depts);
							mConnection.Execute(MTXRPTY, sql, this.FSchemaList, 0);
						}
						ConnectionCode = row["DBMS_CODE"].ToString();
					}

				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.Exception, ex.ToString());
			}
		}

		#endregion

		#region SQL
		/// <summary>
		/// Doubles single quotes so a value stays inside its SQL literal, e.g. O'Neil becomes
		/// O''Neil. Null stays null, which AppendFormat and string.Format render as empty, giving
		/// ''.
		/// </summary>
		private static string EscapeSqlLiteral(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		private static string FormatSqlInList(string values)
		{
			// Null or blank input becomes NULL, which keeps the IN list valid and matches nothing. Otherwise each comma-separated item is
			// trimmed, one pair of surrounding quotes is removed, and the item is re-escaped and
			// re-quoted. For example, "D1, 'D2'" becomes "'D1','D2'".
			if (string.IsNullOrWhiteSpace(values)) return "NULL";
			// Empty items survive the split: "D1,,D2" becomes 'D1','','D2'.
			string[] items = values.Split(',');
			for (int i = 0; i < items.Length; i++)
			{
				string item = items[i].Trim();
				// Quotes are stripped only when both ends have one, and doubled quotes inside are
				// collapsed before re-escaping. So 'O''B' yields O'B and then 'O''B' again, not
				// 'O''''B'.
				if (item.Length >= 2 && item[0] == '\'' && item[item.Length - 1] == '\'')
					item = item.Substring(1, item.Length - 2).Replace("''", "'");
				items[i] = "'" + EscapeSqlLiteral(item) + "'";
			}
			return string.Join(",", items);
		}

		/// <summary>
		/// Unions schema rows (TYPE_NO 8, ORDER_SQ '0') and table rows (TYPE_NO 1, ORDER_SQ '1')
		/// for the SID. These are inner-joined with grants of AUTHORITY_NO 2 or 3 given to the
		/// user's groups (G0), the user (U0) or the departments (O0), so objects without such a
		/// grant are dropped, schema rows included. Overrides must keep the column names, because
		/// the tree and the handlers read them.
		/// </summary>
		public virtual string getSchemaList(string sid, string usercode, string depts)
		{
			StringBuilder sqlText = new StringBuilder(1500);
			sqlText.AppendLine("SELECT  V.P_ENTITY_CODE     ");
			sqlText.AppendLine("      , V.ENTITY_CODE    ");
			sqlText.AppendLine("      , V.TYPE_NO     ");
			sqlText.AppendLine("      , V.ENTITY_NAME    ");
			sqlText.AppendLine("      , V.ENTITY_COMMENTS    ");
			sqlText.AppendLine("      , V.IMAGE_NAME           ");
			sqlText.AppendLine("FROM(               ");
			sqlText.AppendLine("    SELECT '0' AS ORDER_SQ      ");
			sqlText.AppendLine("          , A.SCHEMA_NAME AS P_ENTITY_CODE     ");
			sqlText.AppendLine("          , A.SCHEMA_NAME AS ENTITY_CODE    ");
			sqlText.AppendLine("          , A.TYPE_NO AS TYPE_NO     ");
			sqlText.AppendLine("          , A.ENTITY_LOGICALNAME AS ENTITY_NAME    ");
			sqlText.AppendLine("          , A.ENTITY_COMMENTS AS ENTITY_COMMENTS    ");
			sqlText.AppendLine("          , '/IxriRia.Common;component/image/schema.png' AS IMAGE_NAME ");
			sqlText.AppendLine("          , A.ENTITY_CODE AS AUTH_OBJECT_CODE ");
			sqlText.AppendLine("    FROM MTX_META_OBJECT A    ");
			sqlText.AppendFormat("    WHERE A.DBMS_SID ='{0}' AND TYPE_NO = 8    \n", EscapeSqlLiteral(sid));
			sqlText.AppendLine("    UNION ALL    ");
			sqlText.AppendLine("    SELECT '1' AS ORDER_SQ    ");
			sqlText.AppendLine("          , A.SCHEMA_NAME AS P_ENTITY_CODE     ");
			sqlText.AppendLine("          , A.ENTITY_CODE AS ENTITY_CODE    ");
			sqlText.AppendLine("          , A.TYPE_NO AS TYPE_NO     ");
			sqlText.AppendLine("          , A.ENTITY_LOGICALNAME AS ENTITY_NAME    ");
			sqlText.AppendLine("          , A.ENTITY_COMMENTS AS ENTITY_COMMENTS    ");
			sqlText.AppendLine("          , '/IxriRia.Common;component/image/table.png' AS IMAGE_NAME ");
			sqlText.AppendLine("          , A.ENTITY_CODE AS AUTH_OBJECT_CODE ");
			sqlText.AppendLine("    FROM MTX_META_OBJECT A    ");
			sqlText.AppendFormat("    WHERE A.DBMS_SID ='{0}' AND TYPE_NO = 1   \n", EscapeSqlLiteral(sid));
			sqlText.AppendLine(") V    ");
			sqlText.AppendLine("  INNER JOIN (   ");
			sqlText.AppendLine(" \t\t\tSELECT AUTH_OBJECT_CODE     ");
			sqlText.AppendLine(" \t\t\t     , MAX(AUTHORITY_NO) AUTHORITY_NO ");
			sqlText.AppendLine(" \t\t\tFROM (     ");
			sqlText.AppendLine(" \t\t\t\t \tSELECT * FROM MTX_META_AUTHORITY     ");
			sqlText.AppendLine(" \t\t\t\t\tWHERE SUBJECT_CODE ='G0'  ");
			sqlText.AppendLine(" \t\t\t\t\t AND  AUTHORITY_NO IN (2,3) ");
			sqlText.AppendLine(" \t\t\t\t\tAND AUTH_SUBJECT_CODE  IN (    ");
			sqlText.AppendLine(" \t\t\t\t\t\tSELECT A.GROUP_CODE  FROM MTX_GROUP A     ");
			sqlText.AppendLine(" \t\t\t\t\t\tINNER JOIN MTX_GROUP_LINK B      ");
			sqlText.AppendLine(" \t\t\t\t\t\tON A.GROUP_CODE = B.GROUP_CODE     ");
			// AppendFormat adds no line break; the next fragment starts with whitespace, which
			// keeps the SQL tokens apart.
			sqlText.AppendFormat(" \t\t\t\t\t\tAND B.USER_CODE = '{0}'   ", EscapeSqlLiteral(usercode));
			sqlText.AppendLine(" \t\t\t\t\t)     ");
			sqlText.AppendLine(" \t\t\t\t\tUNION ALL     ");
			sqlText.AppendLine(" \t\t\t\t\tSELECT * FROM MTX_META_AUTHORITY     ");
			sqlText.AppendFormat(" \t\t\t\t\tWHERE SUBJECT_CODE ='U0' AND AUTH_SUBJECT_CODE  = '{0}'   ", EscapeSqlLiteral(usercode));
			sqlText.AppendLine(" \t\t\t\t\t  AND  AUTHORITY_NO IN (2,3) ");
			sqlText.AppendLine(" \t\t\t\t\tUNION ALL   ");
			sqlText.AppendLine(" \t\t\t\t\tSELECT * FROM MTX_META_AUTHORITY     ");
			sqlText.AppendFormat(" \t\t\t\t\tWHERE SUBJECT_CODE = 'O0' AND AUTH_SUBJECT_CODE IN ( {0} )   ", FormatSqlInList(depts));
			sqlText.AppendLine(" \t\t\t\t\t AND  AUTHORITY_NO IN (2,3) ");
			sqlText.AppendLine(" \t\t\t) AUTH     ");
			sqlText.AppendLine(" \t\t\tGROUP BY AUTH_OBJECT_CODE   ");
			sqlText.AppendLine(" \t\t)  AUTH_SUBJECTS \t   ");
			sqlText.AppendLine("      ON V.AUTH_OBJECT_CODE = AUTH_SUBJECTS.AUTH_OBJECT_CODE ");
			sqlText.AppendLine("ORDER BY V.ORDER_SQ ASC , V.ENTITY_NAME ASC    ");

			return sqlText.ToString();
		}
		/// <summary>
		/// Lists each DBMS the user, the user's groups or departments hold any MTX_AUTHORITY row
		/// on, with no AUTHORITY_NO filter. Results are grouped to one row per DBMS with its
		/// highest authority. The handlers read DBMS_CODE and DBMS_SID.
		/// </summary>
		public virtual string getDBMSListForMetaSchema(string usercode, string depts)
		{
			StringBuilder sqlText = new StringBuilder(1500);
			sqlText.AppendLine(" SELECT   AUTH_OBJECT.DBMS_CODE        ");
			sqlText.AppendLine("       ,  AUTH_OBJECT.DBMS_NAME        ");
			sqlText.AppendLine("       ,  AUTH_OBJECT.DBMS_ALIAS_NAME  ");
			sqlText.AppendLine("       ,  AUTH_OBJECT.PRODUCT_NO       ");
			sqlText.AppendLine("       ,  AUTH_OBJECT.DBMS_SID       ");
			sqlText.AppendLine(" \t   ,  MAX(AUTH_SUBJECTS.AUTHORITY_NO) AS AUTHORITY_NO  ");
			sqlText.AppendLine("  FROM MTX_DBMS AUTH_OBJECT                       ");
			sqlText.AppendLine("      INNER JOIN (   ");
			sqlText.AppendLine(" \t\t\tSELECT AUTH_OBJECT_CODE     ");
			sqlText.AppendLine(" \t\t\t     , MAX(AUTHORITY_NO) AUTHORITY_NO ");
			sqlText.AppendLine(" \t\t\tFROM (     ");
			sqlText.AppendLine(" \t\t\t\t \tSELECT * FROM MTX_AUTHORITY     ");
			sqlText.AppendLine(" \t\t\t\t\tWHERE SUBJECT_CODE ='G0' AND AUTH_SUBJECT_CODE      ");
			sqlText.AppendLine(" \t\t\t\t\tIN (     ");
			sqlText.AppendLine(" \t\t\t\t\t\tSELECT A.GROUP_CODE  FROM MTX_GROUP A     ");
			sqlText.AppendLine(" \t\t\t\t\t\tINNER JOIN MTX_GROUP_LINK B      ");
			sqlText.AppendLine(" \t\t\t\t\t\tON A.GROUP_CODE = B.GROUP_CODE     ");
			sqlText.AppendFormat(" \t\t\t\t\t\tAND B.USER_CODE = '{0}'   ", EscapeSqlLiteral(usercode));
			sqlText.AppendLine(" \t\t\t\t\t)     ");
			sqlText.AppendLine(" \t\t\t\t\tUNION ALL     ");
			sqlText.AppendLine(" \t\t\t\t\tSELECT * FROM MTX_AUTHORITY     ");
			sqlText.AppendFormat(" \t\t\t\t\tWHERE SUBJECT_CODE ='U0' AND AUTH_SUBJECT_CODE  = '{0}'   ", EscapeSqlLiteral(usercode));
			sqlText.AppendLine(" \t\t\t\t\tUNION ALL   ");
			sqlText.AppendLine(" \t\t\t\t\tSELECT * FROM MTX_AUTHORITY     ");
			sqlText.AppendFormat(" \t\t\t\t\tWHERE SUBJECT_CODE = 'O0' AND AUTH_SUBJECT_CODE IN ( {0} )   ", FormatSqlInList(depts));
			sqlText.AppendLine(" \t\t\t) AUTH     ");
			sqlText.AppendLine(" \t\t\tGROUP BY AUTH_OBJECT_CODE   ");
			sqlText.AppendLine(" \t\t)  AUTH_SUBJECTS \t   ");
			sqlText.AppendLine("      ON AUTH_OBJECT.DBMS_CODE = AUTH_SUBJECTS.AUTH_OBJECT_CODE ");
			sqlText.AppendLine("      GROUP BY AUTH_OBJECT.DBMS_CODE       ");
			sqlText.AppendLine("            ,  AUTH_OBJECT.DBMS_NAME       ");
			sqlText.AppendLine("            ,  AUTH_OBJECT.DBMS_ALIAS_NAME ");
			sqlText.AppendLine("            ,  AUTH_OBJECT.PRODUCT_NO      ");
			sqlText.AppendLine("            ,  AUTH_OBJECT.DBMS_SID      ");

			return sqlText.ToString();
		}
		/// <summary>
		/// Returns an entity's columns in ATTR_SEQ order; this table is exactly what the callbacks
		/// receive.
		/// </summary>
		public virtual string getMetaAttrList(string entityCode)
		{
			return string.Format(" SELECT ATTR_NAME"
					+ "     , ATTR_TYPE "
					+ "     , ATTR_KEY_YESNO "
					+ "     , ATTR_LENGTH "
					+ "     , ATTR_ISNULL "
					+ "     , ATTR_COMMENTS "
					+ " FROM MTX_META_ATTR "
					+ " WHERE ENTITY_CODE = '{0}' "
					+ " ORDER BY ATTR_SEQ ASC "
					, EscapeSqlLiteral(entityCode)
					);
		}
		#endregion




		#region UI
		/// <summary>
		/// Disabled first so repeated clicks cannot queue duplicate queries. If EntityCode is
		/// empty, nothing runs and the button stays disabled until another table is clicked.
		/// </summary>
		private void btnOk_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				this.btnOk.IsEnabled = false;
				if (!string.IsNullOrEmpty(EntityCode))
				{
					string sql = getMetaAttrList(EntityCode);

					mConnection.Execute(MTXRPTY, sql, this, 0);
				}

			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.Exception, ex.ToString());
			}
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}
		#endregion

		#region UTIL
		/// <summary>
		/// Copies only column names and types, with no rows, keys or constraints; it gives search
		/// results an empty table shaped like the source.
		/// </summary>
		public static DataTable CloneTableSchema(DataTable table)
		{
			DataTable table2 = new DataTable();
			foreach (DataColumn column in table.Columns)
			{
				table2.Columns.Add(column.ColumnName, column.DataType);
			}
			return table2;
		}

		/// <summary>
		/// An empty keyword restores the cached table. Otherwise the full table is rebound so every
		/// node exists, then all nodes are hidden, matches and their ancestors are shown, and the
		/// visible nodes are copied in tree order into a new table that is bound and fully
		/// expanded. A keyword of only spaces is non-empty but trims to "", and IndexOf finds "" at
		/// 0, so every table matches.
		/// </summary>
		private void fnSearchTree(string keyword)
		{
			try
			{
				this.EntityCode = "";
				this.TableName = "";
				if (this.mSchemaTable != null)
				{
					if (string.IsNullOrEmpty(keyword))
					{
						FSchemaList.SetDataSource(this.mSchemaTable);
						FSchemaList.ExpandTo(1);
					}
					else
					{
						DataTable table = CloneTableSchema(this.mSchemaTable);
						FSchemaList.SetDataSource(this.mSchemaTable);

						keyword = keyword.ToLower().Trim();
						fnTreeNodeVisibleUpdate(this.FSchemaList.RootNode, false);
						fnSearchHierarchy(keyword, this.FSchemaList.RootNode);
						fnGetVisibleNodes(this.FSchemaList.RootNode, table);
						FSchemaList.SetDataSource(table);
						FSchemaList.ExpandAll();
					}
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.Exception, ex.ToString());
			}
		}

		/// <summary>
		/// Sets every descendant of parent, but not parent itself.
		/// </summary>
		private void fnTreeNodeVisibleUpdate(TreeViewNode parent, bool visible)
		{
			try
			{
				if (parent != null && parent.HasChildrens)
				{
					foreach (TreeViewNode node in parent.Childrens)
					{
						node.Visible = visible;
						fnTreeNodeVisibleUpdate(node, visible);
					}
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.Exception, ex.ToString());
			}
		}

		/// <summary>
		/// Pre-order walk, so each parent row is added before its children and the tree can be
		/// rebuilt from the copy. Values are copied by column name.
		/// </summary>
		private void fnGetVisibleNodes(TreeViewNode parent, DataTable items)
		{
			try
			{
				if (parent != null && parent.HasChildrens)
				{
					foreach (TreeViewNode node in parent.Childrens)
					{
						if (node.Visible)
						{
							DataRow row = items.NewRow();
							foreach (object column in items.Columns)
							{
								row[column.ToString()] = node.DataRow[column.ToString()];
							}
							items.Rows.Add(row);
						}
						fnGetVisibleNodes(node, items);
					}
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.Exception, ex.ToString());
			}
		}

		/// <summary>
		/// Only table nodes are tested and their children are not searched; every other node is
		/// recursed into. "*" or "%" shows all tables. Matching is case-insensitive because both
		/// the fields and the keyword are lowercased.
		/// </summary>
		private void fnSearchHierarchy(string keyword, TreeViewNode parent)
		{
			try
			{
				if (parent != null && parent.HasChildrens)
				{
					foreach (TreeViewNode node in parent.Childrens)
					{
						switch (Convert.ToString(node.getData("TYPE_NO")))
						{
							case "1":
								//테이블
								if (
									keyword.Equals("*")
									|| keyword.Equals("%")
									|| IndexOf(Convert.ToString(node.getData("ENTITY_CODE")).ToLower(), keyword, 0) >= 0
									|| IndexOf(Convert.ToString(node.getData("ENTITY_NAME")).ToLower(), keyword, 0) >= 0
									|| IndexOf(Convert.ToString(node.getData("ENTITY_COMMENTS")).ToLower(), keyword, 0) >= 0
								)
								{
									node.Visible = true;
									// Walks up to the topmost node so a matched table is never
									// under a hidden parent, which fnGetVisibleNodes needs to copy
									// a connected tree.
									for (TreeViewNode parentNode = node.ParentNode; parentNode != null; parentNode = parentNode.ParentNode)
									{
										parentNode.Visible = true;
									}
								}
								break;
							default:
								fnSearchHierarchy(keyword, node);
								break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				MTXTrace.WriteLog(ModuleName, MTXTrace.enDebugType.Exception, ex.ToString());
			}
		}

		/// <summary>
		/// Ordinal, character-by-character substring search from startIndex that returns the first
		/// match position or -1. For example, IndexOf("emp_master", "master", 0) returns 4. Null
		/// input returns -1, a cmp longer than src returns -1, and an empty cmp returns startIndex
		/// when startIndex is at most src.Length.
		/// </summary>
		public static int IndexOf(string src, string cmp, int startIndex)
		{
			if (src == null || cmp == null)
				return -1;
			for (int i = startIndex; i <= (src.Length - cmp.Length); i++)
			{
				int j = 0;
				for (; j < cmp.Length; j++)
				{
					if (src[i + j] != cmp[j])
					{
						break;
					}
				}
				if (j == cmp.Length)
					return i;
			}
			return -1;
		}
		#endregion
	}
}
