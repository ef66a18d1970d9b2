/*
 * Turns the pending changes of an ADO.NET table into SQL text or into packet rows for the designer
 * model. The constructor keeps only the changed rows. UserCode and DBType must be set before
 * building, because value conversion reads them for UserCode and DateTimeNow columns.
 * getDMLCommand and getMergeCommand walk the changed rows, skip any whose primary key value is
 * null, build one statement per row from each column's key type and save mode, and join the
 * statements with QUERY_SEPARATOR, deletes first. getPacketDataTable and getPacketDataRow instead
 * produce unquoted value arrays, in the order deleted, created, updated.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;

using IXRIRIA.ZENRELIO.Core;
using iCANVAS.Common;

using IXRIRIA.MATRIX6.DesignerModule.Model.CRUD;

namespace iCANVAS.Module.WebService
{
	public class QueryGenerator
	{
		/// <summary>
		/// Statements are joined with this token rather than a semicolon, so one returned string
		/// can carry many statements; the token is only placed between statements, never at the
		/// start or end.
		/// </summary>
		private const string QUERY_SEPARATOR = "<@r@>";

		private System.Data.DataTable dtTable = new System.Data.DataTable();

		public QueryGenerator(System.Data.DataTable dt)
		{
			if (dt != null)
			{
				// GetChanges keeps only added, modified and deleted rows and returns null when
				// there are none, so dtTable is null for an unchanged table and both command
				// builders then return an empty string; a null argument leaves the empty table
				// created at the field.
				dtTable = dt.GetChanges();
			}
		}

		/// <summary>
		/// Written into UserCode columns of every inserted row, and of existing rows wherever the
		/// column is not the primary key.
		/// </summary>
		public string UserCode { get; set; }

		/// <summary>
		/// Chooses the current-time expression for DateTimeNow columns and the MERGE form in
		/// getMergeCommand.
		/// </summary>
		public enDBType DBType { get; set; }

		~QueryGenerator()
		{
			dtTable = null;
		}

		/// <summary>
		/// Renders one value as a SQL literal by the column's data type and key type. Empty
		/// DateTime8 and String values become NULL only for NullAble columns, and 0 or ''
		/// otherwise; a data type not listed yields an empty string.
		/// </summary>
		private string getQueryValue(object colValue, DataColumn column, DataRowState rState)
		{
			switch (column.DataType)
			{
				case enDataType.DateTime8:
					{
						if (Utility.IsNullOrEmpty(colValue) == true)
						{
							if (column.KeyType == enKeyType.NullAble)
								return "NULL";
							else
								return "0";
						}
						else
						{
							if (colValue.GetType().Equals(typeof(DateTime)))
								return ((DateTime)colValue).ToString("yyyyMMdd");
							// Text has its dashes removed and is cut to eight characters, e.g.
							// "12-34-5678xyz" becomes "12345678xyz", then "12345678", which is
							// written unquoted because it is all digits; text with any other
							// character left is quoted instead.
							string date8 = Utility.ToString(colValue, "").Replace("-", "");
							if (date8.Length > 8)
								date8 = date8.Substring(0, 8);

							if (isAllDigits(date8))
								return date8;
							return toSqlLiteral(date8);
						}
					}
				case enDataType.DateTimeNow:
					return QueryGenerator.getDateTimeNowString(DBType);
				case enDataType.Numeric:
					{
						// An empty value whose key type is neither NullAble nor NotNull, such as
						// Primary, does not return here and goes on to the numeric conversion
						// below.
						if (Utility.IsNullOrEmpty(colValue))
						{
							if (column.KeyType == enKeyType.NullAble)
								return "NULL";
							else if (column.KeyType == enKeyType.NotNull)
								return "0";
						}

						double dVal = Utility.ToDouble(colValue, Double.NaN);
						if (!Double.IsNaN(dVal))
							return dVal.ToString(CultureInfo.InvariantCulture);
						return toSqlLiteral(Utility.ToString(colValue, ""));
					}
				case enDataType.String:
				case enDataType.CLOB:
					{
						if (Utility.IsNullOrEmpty(colValue))
						{
							if (column.KeyType == enKeyType.NullAble)
								return "NULL";
							else
								return "''";
						}
						else
						{
							// Single quotes are doubled, so it's becomes 'it''s'.
							return "'" + Utility.ToString(colValue, "").Replace("'", "''") + "'";
						}
					}
				case enDataType.UserCode:
					{
						// A primary-key user code on a row that already exists keeps its stored
						// value so the WHERE or ON clause matches that row; every other case
						// writes the current UserCode, so a new row's key is the current user's
						// code.
						if (column.KeyType == enKeyType.Primary && rState != DataRowState.Added)
						{
							return "'" + Utility.ToString(colValue, "").Replace("'", "''") + "'";
						}
						else
						{
							return "'" + Utility.ToString(UserCode, "").Replace("'", "''") + "'";
						}
					}
			}

			return "";
		}

		/// <summary>
		/// A deleted row keeps its values only in its original version.
		/// </summary>
		private static object getColumnValue(System.Data.DataRow row, string name)
		{
			return row.RowState == DataRowState.Deleted ? row[name, DataRowVersion.Original] : row[name];
		}

		/// <summary>
		/// Same quoting as the String case: null becomes '' and each quote is doubled.
		/// </summary>
		private static string toSqlLiteral(string text)
		{
			return "'" + (text ?? "").Replace("'", "''") + "'";
		}

		/// <summary>
		/// An empty string counts as all digits.
		/// </summary>
		private static bool isAllDigits(string text)
		{
			foreach (char c in text)
			{
				if (c < '0' || c > '9')
					return false;
			}
			return true;
		}

		/// <summary>
		/// Builds " WHERE k1 = v1 AND k2 = v2" from the stored values of the primary key columns only,
		/// so an edited key still finds its row. With no primary key the result is empty, and the
		/// DELETE or UPDATE then affects every row.
		/// </summary>
		private string getWhere(System.Data.DataRow row, List<DataColumn> colummns)
		{
			StringBuilder where = new StringBuilder();

			foreach (DataColumn column in colummns)
			{
				if (column.KeyType == enKeyType.Primary)
				{
					object colValue = row[column.Name, DataRowVersion.Original];
					// Passing the row's state lets a UserCode key take its stored value rather
					// than the current user's code.
					string value = getQueryValue(colValue, column, row.RowState);
					if (where.Length == 0)
						where.AppendFormat(" WHERE {0} = {1}", column.Name, value);
					else
						where.AppendFormat(" AND {0} = {1}", column.Name, value);
				}
			}
			return where.ToString();
		}

		/// <summary>
		/// Builds the ON condition of the DUAL-based MERGE from the current key values, e.g. keys
		/// ID 5 and SEQ 2 give " ID = 5 AND SEQ = 2"; current values are read, which an added row
		/// has while it has no original version.
		/// </summary>
		private string getMergeOn(System.Data.DataRow row, List<DataColumn> colummns)
		{
			StringBuilder on = new StringBuilder();

			foreach (DataColumn column in colummns)
			{
				if (column.KeyType == enKeyType.Primary)
				{
					object colValue = row[column.Name];
					string value = getQueryValue(colValue, column, row.RowState);
					if (on.Length == 0)
						on.AppendFormat(" {0} = {1}", column.Name, value);
					else
						on.AppendFormat(" AND {0} = {1}", column.Name, value);
				}
			}
			return on.ToString();
		}

		/// <summary>
		/// Builds the MERGE source as a one-row SELECT of the key literals, e.g. SELECT  5 AS "ID"
		/// , 2 AS "SEQ"; with no primary key column only "SELECT " is returned.
		/// </summary>
		private string getMergeUsing(System.Data.DataRow row, List<DataColumn> colummns)
		{
			StringBuilder on = new StringBuilder();

			foreach (DataColumn column in colummns)
			{
				if (column.KeyType == enKeyType.Primary)
				{
					object colValue = row[column.Name];
					string value = getQueryValue(colValue, column, row.RowState);
					if (on.Length == 0)
						on.AppendFormat(" {0} AS \"{1}\"", value, column.Name);
					else
						on.AppendFormat(" , {0} AS \"{1}\"", value, column.Name);
				}
			}
			return "SELECT " + on.ToString();
		}

		/// <summary>
		/// Compares the target alias TT straight against the key literals with quoted column names,
		/// e.g. TT."ID" = 5, rather than against the source alias.
		/// </summary>
		private string getMergeOnSQL(System.Data.DataRow row, List<DataColumn> colummns)
		{
			StringBuilder on = new StringBuilder();

			foreach (DataColumn column in colummns)
			{
				if (column.KeyType == enKeyType.Primary)
				{
					object colValue = row[column.Name];
					string value = getQueryValue(colValue, column, row.RowState);
					if (on.Length == 0)
						on.AppendFormat(" TT.\"{0}\" = {1}", column.Name, value);
					else
						on.AppendFormat(" AND TT.\"{0}\" = {1}", column.Name, value);
				}
			}
			return on.ToString();
		}

		/// <summary>
		/// Builds the UPDATE SET list from columns that are neither None nor Primary and not
		/// InsertOnly, so key columns are never rewritten; the Modified state gives UserCode
		/// columns the current UserCode. Returns an empty string when no column qualifies.
		/// </summary>
		private string getUpdateSetValues(System.Data.DataRow row, List<DataColumn> colummns)
		{
			StringBuilder set = new StringBuilder();

			foreach (DataColumn column in colummns)
			{
				if (column.KeyType != enKeyType.None
				&& (column.KeyType != enKeyType.Primary)
				&& (column.SaveMode != enSaveMode.InsertOnly))
				{
					object colValue = row[column.Name];
					string value = getQueryValue(colValue, column, DataRowState.Modified);
					if (set.Length == 0)
						set.AppendFormat(" {0} = {1}", column.Name, value);
					else
						set.AppendFormat(" , {0} = {1}", column.Name, value);
				}
			}
			return set.ToString();
		}

		/// <summary>
		/// Like getUpdateSetValues but with TT-qualified quoted names, and InsertOnly columns stay
		/// in the list.
		/// </summary>
		private string getMergeUpdateSQL(System.Data.DataRow row, List<DataColumn> colummns)
		{
			StringBuilder set = new StringBuilder();

			foreach (DataColumn column in colummns)
			{
				if ((column.KeyType != enKeyType.None)
				&& (column.KeyType != enKeyType.Primary))
				{
					object colValue = row[column.Name];
					string value = getQueryValue(colValue, column, DataRowState.Modified);
					if (set.Length == 0)
						set.AppendFormat(" TT.\"{0}\" = {1}", column.Name, value);
					else
						set.AppendFormat(" , TT.\"{0}\" = {1}", column.Name, value);
				}
			}
			return set.ToString();
		}

		/// <summary>
		/// Builds "(cols) VALUES (vals)" from each column that is not None and not UpdateOnly, keys
		/// included, e.g. "(ID,NAME) VALUES (5,'x')"; the Added state gives every UserCode column
		/// the current UserCode.
		/// </summary>
		private string getInsertValues(System.Data.DataRow row, List<DataColumn> colummns)
		{
			StringBuilder columnn = new StringBuilder();
			StringBuilder values = new StringBuilder();

			bool isfirst = true;
			foreach (DataColumn column in colummns)
			{
				if ((column.KeyType != enKeyType.None) && (column.SaveMode != enSaveMode.UpdateOnly))
				{
					object colValue = row[column.Name];
					string value = getQueryValue(colValue, column, DataRowState.Added);
					if (isfirst)
					{
						columnn.Append(column.Name);
						values.Append(value);
					}
					else
					{
						columnn.Append("," + column.Name);
						values.Append("," + value);
					}
					isfirst = false;
				}
			}
			return string.Format("({0}) VALUES ({1})", columnn.ToString(), values.ToString());
		}

		/// <summary>
		/// Maps a database type to its current-time expression; a type not listed falls to SYSDATE.
		/// </summary>
		private static string getDateTimeNowString(enDBType dbType)
		{
			switch (dbType)
			{
				case enDBType.MSSQL:
				case enDBType.SYBASE:
				case enDBType.MARIA:
				case enDBType.POSTGRESS:
					return "GETDATE()";
				case enDBType.MYSQL:
					return "SYSDATE()";
				case enDBType.KINGBASE8:
				case enDBType.Bin4JDB:
				case enDBType.ORACLE:
				default:
					return "SYSDATE";
			}
		}

		/// <summary>
		/// Same rules as getQueryValue, but gives raw text for the packet with no quoting. "NULL"
		/// is a marker that TransPacket turns into IsNull.
		/// </summary>
		private string getDataRowValue(object colValue, DataColumn fld, DataRowState rState)
		{
			switch (fld.DataType)
			{
				case enDataType.DateTime8:
					{
						if (Utility.IsNullOrEmpty(colValue) == true)
						{
							if (fld.KeyType == enKeyType.NullAble)
								return "NULL";
							else
								return "0";
						}
						else
						{
							if (colValue.GetType().Equals(typeof(DateTime)))
								return ((DateTime)colValue).ToString("yyyyMMdd");
							string date8 = Utility.ToString(colValue, "").Replace("-", "");
							// Unlike getQueryValue, the trimmed text is returned whether or not it
							// is all digits.
							if (date8.Length > 8)
								date8 = date8.Substring(0, 8);

							return date8;
						}
					}
				case enDataType.DateTimeNow:
					return QueryGenerator.getDateTimeNowString(DBType);
				case enDataType.Numeric:
					{
						// Here every empty numeric that is not NullAble, a primary key included,
						// becomes "0".
						if (Utility.IsNullOrEmpty(colValue))
						{
							if (fld.KeyType == enKeyType.NullAble)
								return "NULL";
							else
								return "0";
						}

						double dVal = Utility.ToDouble(colValue, Double.NaN);
						if (!Double.IsNaN(dVal))
							return dVal.ToString(CultureInfo.InvariantCulture);
						return Utility.ToString(colValue, "");
					}
				case enDataType.String:
				case enDataType.CLOB:
					{
						// An empty value in a column that is not NullAble becomes an empty string
						// rather than the NULL marker.
						if (Utility.IsNullOrEmpty(colValue))
						{
							if (fld.KeyType == enKeyType.NullAble)
								return "NULL";
							else
								return "";
						}
						return Utility.ToString(colValue, "");
					}
				case enDataType.UserCode:
					if (fld.KeyType == enKeyType.Primary && rState != DataRowState.Added)
						return Utility.ToString(colValue, "");
					// Returns the UserCode property as it stands, which is null if it was never
					// set.
					return this.UserCode;
			}
			return "";
		}

		/// <summary>
		/// Copies the changed rows into a model table in three passes, deleted, then created, then
		/// updated, numbering Index across all passes: rows modified A, added B, deleted C give C
		/// 0, B 1, A 2. Returns a table with no rows when there are no changes.
		/// </summary>
		public DataTable getPacketDataTable(List<DataColumn> colummns)
		{
			DataTable vt = new DataTable();
			vt.Columns = colummns;
			int lRow = 0;
			DataRow packetDataRow;

			if (dtTable != null)
			{
				foreach (System.Data.DataRow drRow in this.dtTable.Rows)
				{
					packetDataRow = this.getPacketDataRow(colummns, drRow, enRowState.Deleted);
					if (packetDataRow != null)
					{
						packetDataRow.Index = lRow;
						vt.Rows.Add(packetDataRow);
						lRow++;
					}
				}

				foreach (System.Data.DataRow drRow in this.dtTable.Rows)
				{
					packetDataRow = this.getPacketDataRow(colummns, drRow, enRowState.Created);
					if (packetDataRow != null)
					{
						packetDataRow.Index = lRow;
						vt.Rows.Add(packetDataRow);
						lRow++;
					}
				}

				foreach (System.Data.DataRow drRow in this.dtTable.Rows)
				{
					packetDataRow = this.getPacketDataRow(colummns, drRow, enRowState.Updated);
					if (packetDataRow != null)
					{
						packetDataRow.Index = lRow;
						vt.Rows.Add(packetDataRow);
						lRow++;
					}
				}
			}
			return vt;
		}

		/// <summary>
		/// Converts one ADO row into a model row, or returns null for an unchanged or detached row,
		/// for a row with a null primary key value, and for a row whose state differs from
		/// targetType; enRowState.All accepts any changed row.
		/// </summary>
		public DataRow getPacketDataRow(List<DataColumn> colummns, System.Data.DataRow drRow, enRowState targetType)
		{
			DataRow resultRow = null;
			switch (drRow.RowState)
			{
				case System.Data.DataRowState.Added:
				case System.Data.DataRowState.Deleted:
				case System.Data.DataRowState.Modified:
					{
						// The key check runs before the state filter and reads a deleted row
						// through its original version.
						foreach (DataColumn column in colummns)
						{
							if (column.KeyType == enKeyType.Primary)
							{
								if (getColumnValue(drRow, column.Name) == null)
								{
									return null;
								}
							}
						}
					}
					resultRow = new DataRow();
					if (drRow.RowState == System.Data.DataRowState.Added)
					{
						resultRow.RowState = enRowState.Created;
					}
					else if (drRow.RowState == System.Data.DataRowState.Deleted)
					{
						resultRow.RowState = enRowState.Deleted;
					}
					else if (drRow.RowState == System.Data.DataRowState.Modified)
					{
						resultRow.RowState = enRowState.Updated;
					}

					if (targetType != enRowState.All && targetType != resultRow.RowState)
					{
						return null;
					}
					// Datas lines up with colummns by index, so a reader can find each value's
					// column by position; a column the source table lacks stays null.
					resultRow.Datas = new String[colummns.Count];
					for (int idx = 0; idx < colummns.Count; idx++)
					{
						DataColumn column = colummns[idx];
						if (drRow.Table.Columns.Contains(column.Name))
						{
							resultRow.Datas[idx] = getDataRowValue(getColumnValue(drRow, column.Name), column, drRow.RowState);
						}
						else
						{
							resultRow.Datas[idx] = null;
						}
					}
					break;

				case System.Data.DataRowState.Detached:
				default:
					return null;
			}
			return resultRow;


		}

		/// <summary>
		/// Maps a one-letter state code to a row state; any other code gives Unchanged, which
		/// neither command builder turns into a statement.
		/// </summary>
		private DataRowState convertDataRowState(string key)
		{
			switch (key)
			{
				case "N":
					return DataRowState.Added;
				case "D":
					return DataRowState.Deleted;
				case "U":
					return DataRowState.Modified;
				default:
					return DataRowState.Unchanged;
			}
		}

		public string getDMLCommand(List<DataColumn> colummns, string tableName)
		{
			string where = "";
			if (dtTable == null)
				return "";

			StringBuilder deleteQuery = new StringBuilder(20000);
			StringBuilder updateQuery = new StringBuilder(20000);
			StringBuilder insertQuery = new StringBuilder(20000);
			LogManager.WriteLog(enDebugType.Info, "QueryGenerator.getDMLCommand", "START");

			foreach (System.Data.DataRow drRow in dtTable.Rows)
			{
				DataRowState rowState = drRow.RowState;
				if (rowState == DataRowState.Added || rowState == DataRowState.Modified || rowState == DataRowState.Deleted)
				{
					// A row with a null primary key value produces no statement at all.
					bool hasNullKey = false;
					foreach (DataColumn column in colummns)
					{
						if (column.KeyType == enKeyType.Primary)
						{
							if (getColumnValue(drRow, column.Name) == null)
							{
								hasNullKey = true;
								break;
							}
						}
					}
					if (hasNullKey)
						continue;
				}

				if (rowState == DataRowState.Added)
				{
					where = getInsertValues(drRow, colummns);
					if (insertQuery.Length > 0)
						insertQuery.Append(QUERY_SEPARATOR);
					insertQuery.Append(string.Format("INSERT INTO {0} {1}", tableName, where));
				}
				else if (rowState == DataRowState.Deleted)
				{
					where = getWhere(drRow, colummns);
					if (deleteQuery.Length > 0)
						deleteQuery.Append(QUERY_SEPARATOR);
					deleteQuery.Append(string.Format("DELETE FROM {0} {1}", tableName, where));
				}
				else if (rowState == DataRowState.Modified)
				{
					// SET uses current values while WHERE uses original keys, e.g. "UPDATE T SET
					// NAME = 'x'  WHERE ID = 5 ".
					string set = getUpdateSetValues(drRow, colummns);
					where = getWhere(drRow, colummns);
					if (updateQuery.Length > 0)
						updateQuery.Append(QUERY_SEPARATOR);
					updateQuery.Append(string.Format("UPDATE {0} SET {1} {2} ", tableName, set, where));
				}
			}

			// The three parts are joined with a separator only after a non-empty result, so no
			// separator leads the string.
			string result = deleteQuery.ToString();
			if (insertQuery.Length > 0)
			{
				if (!string.IsNullOrEmpty(result))
					result += QUERY_SEPARATOR;
				result += insertQuery.ToString();
			}
			if (updateQuery.Length > 0)
			{
				if (!string.IsNullOrEmpty(result))
					result += QUERY_SEPARATOR;
				result += updateQuery.ToString();
			}

			deleteQuery.Remove(0, deleteQuery.Length);
			deleteQuery = null;
			updateQuery.Remove(0, updateQuery.Length);
			updateQuery = null;
			insertQuery.Remove(0, insertQuery.Length);
			insertQuery = null;
			LogManager.WriteLog(enDebugType.Info, "QueryGenerator.getDMLCommand", "END");
			return result;
		}

		/// <summary>
		/// Like getDMLCommand, but an added or a modified row each becomes one MERGE that updates
		/// the row when its key exists and inserts it otherwise; all deletes still come before all
		/// merges.
		/// </summary>
		public string getMergeCommand(List<DataColumn> colummns, string tableName)
		{
			string where = "";
			if (dtTable == null)
				return "";

			StringBuilder mergeQuery = new StringBuilder(20000);
			StringBuilder deleteQuery = new StringBuilder(20000);
			LogManager.WriteLog(enDebugType.Info, "QueryGenerator.getMergeCommand", "START");

			foreach (System.Data.DataRow drRow in dtTable.Rows)
			{
				DataRowState rowState = drRow.RowState;
				if (rowState == DataRowState.Added || rowState == DataRowState.Modified || rowState == DataRowState.Deleted)
				{
					bool hasNullKey = false;
					foreach (DataColumn column in colummns)
					{
						if (column.KeyType == enKeyType.Primary)
						{
							if (getColumnValue(drRow, column.Name) == null)
							{
								hasNullKey = true;
								break;
							}
						}
					}
					if (hasNullKey)
						continue;
				}

				switch (rowState)
				{
					case DataRowState.Added:
					case DataRowState.Modified:
						{
							string query;
							switch (DBType)
							{
								// These three types get a MERGE with a SELECT source aliased ST
								// and target TT, ending in a semicolon; its SET list keeps
								// InsertOnly columns.
								case enDBType.MSSQL:
								case enDBType.MARIA:
								case enDBType.POSTGRESS:
									query = " MERGE " + tableName + " AS TT  USING ( " + getMergeUsing(drRow, colummns)
										+ " ) AS ST     ON ( " + getMergeOnSQL(drRow, colummns)
										+ " )  WHEN MATCHED THEN    UPDATE SET " + getMergeUpdateSQL(drRow, colummns)
										+ " WHEN NOT MATCHED BY TARGET THEN  INSERT  " + getInsertValues(drRow, colummns) + ";";
									if (mergeQuery.Length > 0)
										mergeQuery.Append(QUERY_SEPARATOR);
									mergeQuery.Append(query);
									break;
								// Oracle and any type not listed above merge against DUAL with
								// unqualified names, and the SET list leaves out InsertOnly
								// columns.
								case enDBType.ORACLE:
								default:
									string on = getMergeOn(drRow, colummns);
									string set = getUpdateSetValues(drRow, colummns);
									string values = getInsertValues(drRow, colummns);
									query = string.Format("MERGE INTO {0} USING DUAL ON ({1}) WHEN MATCHED THEN UPDATE SET {2}   WHEN NOT MATCHED THEN  INSERT {3}", tableName, on, set, values);
									if (mergeQuery.Length > 0)
										mergeQuery.Append(QUERY_SEPARATOR);
									mergeQuery.Append(query);
									break;
							}
						}
						break;
					case DataRowState.Deleted:
						where = getWhere(drRow, colummns);
						if (deleteQuery.Length > 0)
							deleteQuery.Append(QUERY_SEPARATOR);
						deleteQuery.Append(string.Format("DELETE FROM {0} {1}", tableName, where));
						break;
				}
			}

			string result = deleteQuery.ToString();
			// A separator is added only when both the delete part and the merge part hold text.
			if (mergeQuery.Length > 0 && !result.Equals(string.Empty))
				result += QUERY_SEPARATOR;
			result += mergeQuery.ToString();

			deleteQuery.Remove(0, deleteQuery.Length);
			deleteQuery = null;
			mergeQuery.Remove(0, mergeQuery.Length);
			mergeQuery = null;
			LogManager.WriteLog(enDebugType.Info, "QueryGenerator.getMergeCommand", "END");
			return result;
		}
	}
}
