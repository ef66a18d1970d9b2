/*
 * Turns a DiagramDocument's tables, checked fields, links and options into the text of one SQL
 * SELECT statement. BuildQuery collects the checked fields and sorts them by select order, and for
 * a single table it writes the query directly. For several tables it picks a base table by link
 * count, and getTableLinkPaths orders all needed tables so that each one links to an earlier one.
 * It then assigns table aliases and writes the joins either as an Oracle comma list with WHERE
 * conditions or as ANSI JOIN ... ON. Column text comes from getColumnQuery, which reads each
 * table's Alias, so aliases must be set before any column is written. SELECT aliases are kept
 * unique through mUsedAliasList, which BuildQuery resets on each call, and Document must be set
 * before any method that reads it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using QueryBuilder.Diagram.Info;

namespace QueryBuilder.Diagram.Core
{
	/// <summary>
	/// QueryHelper에 대한 요약 설명입니다.
	/// </summary>
	/// 

    public class QueryHelper
	{
		#region ● 1. 멤버 변수 -----------------Start-------------------
		/// <summary>
		/// Aliases already handed out in the current SELECT list, with key and value the same
		/// string. It stays null until BuildQuery creates it, so getUniqueColumnAliasName (reached
		/// through getColumnQuery with SelectPart) must not run before BuildQuery.
		/// </summary>
		private Dictionary<string, string> mUsedAliasList;

		/// <summary>
		/// Table the multi-table query starts FROM. BuildQuery sets it only on the multi-table
		/// path, so after a single-table or empty build it keeps its earlier value.
		/// </summary>
		private TableInfo mBaseTable;

        /// <summary>
        /// Source of tables, links and SQL options, read by nearly every method. It must be set
        /// through the constructor or assigned directly before use, because the default constructor
        /// leaves it null.
        /// </summary>
        public DiagramDocument Document = null;

		#endregion ● 1. 멤버 변수 --------------End--------------------

		#region ● 2. 생성자 & 소멸자--------------Start-----------------

        // Default 생성자
        //
        public QueryHelper()
        {
        }

		// 생성자
        //
        public QueryHelper(DiagramDocument doc)
		{
			Document = doc;
		}
		// 소멸자 
		//
		~QueryHelper()
		{
            // Only drops the reference to the document; the finalizer runs on the garbage
            // collector's finalizer thread at an unspecified time.
            Document = null;
		}
		#endregion ● 2. 생성자 & 소멸자---------------End------------------

		#region ● 3. 프로퍼티 --------------Start-------------------
		//=============================================
		// Get/BaseTable
		// 
		// * Summary : BaseTable 을 반환.
		//=============================================
		public TableInfo BaseTable
		{
			get { return mBaseTable; }
			set { mBaseTable = value; }
		}

        /// <summary>
        /// Sorts ascending by SelectOutOrder. It is used with List.Sort, which is not a stable
        /// sort, so fields with equal SelectOutOrder may come out in any relative order.
        /// </summary>
        static Comparison<TableFieldInfo> sortBySelectOrder = (TableFieldInfo a, TableFieldInfo b) =>
        {
            return a.SelectOutOrder.CompareTo(b.SelectOutOrder);
        };
		#endregion ● 3. 프로퍼티 ---------------End--------------------

		#region ● 4. Method 선언부-----------Start-------------------
		//=============================================
		// getUniqueColumnAliasName
		// 
		// * Summary : 컬럼의 별칭을 중복되지 않게 반환 (ex: CUST_CODE1 )
		//=============================================
		private string getUniqueColumnAliasName(string name)
		{
			// 길이 조정
			//
			string columnName = name;
			// A MaxColumnAliasLength of zero or less means no limit. The limit counts UTF-8 bytes,
			// not characters.
			if(Document.MaxColumnAliasLength>0)
			{
				columnName = getByteString(name, Document.MaxColumnAliasLength);
			}

			// On a clash a counter starting at 1 is appended, and the base is cut again each time
			// so that base plus digits stays within the byte limit. Example with limit 10 and
			// CUST_CODE taken: count 1 cuts to 9 bytes and gives CUST_CODE1, while at count 10 the
			// base is cut to 8 bytes and gives CUST_COD10.
			if(mUsedAliasList.ContainsKey(columnName))
			{
				int count = 1;
				string result = "";
				// Loops until a free name is found; each candidate is checked against every alias
				// given out earlier in this build.
				while(true)
				{
					// 길이 조정
					//
					if(Document.MaxColumnAliasLength>0)
					{
						columnName = getByteString(name, Document.MaxColumnAliasLength-count.ToString().Length);
					}

					result = string.Format("{0}{1}",columnName,count);
					if(!mUsedAliasList.ContainsKey(result))
					{
						// The chosen name is reserved so that later columns in the same SELECT
						// cannot reuse it.
						mUsedAliasList.Add(result,result);
						return result;
					}
					count++;
				}
			} 
			else 
			{
				// The name was free after cutting, so it is reserved as it is.
				mUsedAliasList.Add(columnName,columnName);
				return columnName;
			}
		}

		//=============================================
		// getByteString
		// 
		// * Summary : 이름을 길이를 조정해서 반환
		//=============================================
		public string getByteString(string input, int maxLength)
		{
			// Null and empty input both give an empty string.
			if(string.IsNullOrEmpty(input)) return string.Empty;
			// Finds the longest leading substring whose UTF-8 byte count fits, shortening one
			// UTF-16 unit at a time from the end. Example: "ÄÖÜ" is 6 bytes, so with maxLength 5
			// the prefix "ÄÖ" (4 bytes) is returned.
			if (Encoding.UTF8.GetByteCount(input) > maxLength) 
			{
				for (int i = input.Length - 1; i >= 0; i--) 
				{
					if (Encoding.UTF8.GetByteCount(input.Substring(0, i + 1)) <= maxLength) 
					{
						return input.Substring(0, i + 1);
					}
				}
			}
			else 
			{
				return input;
			}
			// Reached only when not even the first character fits, for example with maxLength 0,
			// and then the input comes back uncut.
			return input;
		}

		//=============================================
		// getShortestPath
		// 
		// * Summary : Table간의 Link를 기준으로 Path리스트를 반환 
		//=============================================
		protected virtual InfoCollectionBase<TableInfo>  getShortestPath(TableInfo from, TableInfo to)
		{
			// Neighbors already explored from the start table, so each neighbor is searched once
			// even when several links lead to it.
			InfoCollectionBase<TableInfo> result = new InfoCollectionBase<TableInfo>();
			// Shortest complete path found so far. It stays null when the target cannot be
			// reached, which callers treat as no path.
			InfoCollectionBase<TableInfo> toPath = null;
			foreach(LinkInfo link in from.Links)
			{
				// Links with a missing end, or with an end whose parent table is missing, are
				// skipped, as in the other graph walks here.
				if(link.To==null||link.From==null)continue;

				TableInfo next;
				if(link.To.Parent==null || link.From.Parent==null)
					continue;

				// Direction is decided by table code: if this table is the link's From side the
				// neighbor is the To table, otherwise the From table. A link with both ends on
				// this table leads back to the table itself.
				if(from.Code.Equals(link.FromTableCode))
				{
					next = link.To.Parent;
				}
				else 
				{
					next = link.From.Parent;
				}
				// A direct link to the target returns the two-table path at once, without
				// comparing other branches.
				if(next == to) 
				{
					InfoCollectionBase<TableInfo> path = new InfoCollectionBase<TableInfo>();
					path.Add(from);
					path.Add(next);
					return path;
				} 
				else 
				{
					if(result.Contains(next)) continue;
					result.Add(next);
					InfoCollectionBase<TableInfo> path 	= new InfoCollectionBase<TableInfo>();
					path.Add(from);
					path.Add(next);
					// Each branch searches on from a fresh path [from, next] and the shortest
					// result is kept. On equal length the earlier link's path stays, because only
					// a strictly shorter one replaces it.
					InfoCollectionBase<TableInfo> iPath = findShortestPath(path, next, to);
					if(iPath != null) 
					{
						if(toPath == null) 
						{
							toPath = iPath;
						} 
						else if(toPath.Count > iPath.Count) 
						{
							toPath = iPath;
						}
					}
				}
			}
			return toPath;
		}

		//=============================================
		// findShortestPath
		// 
		// * Summary : Table간의 Link를 기준으로 Path리스트를 반환
		//=============================================
		private InfoCollectionBase<TableInfo> findShortestPath(InfoCollectionBase<TableInfo> nPath, TableInfo table, TableInfo to)
		{

			// Neighbors already tried from this table during this call.
			InfoCollectionBase<TableInfo> result = new InfoCollectionBase<TableInfo>();
			InfoCollectionBase<TableInfo> toPath = null;
			// Depth-first search over paths that never repeat a table. It keeps searching after
			// finding the target so that it can compare lengths, so its work grows quickly with
			// the number of links.
			foreach(LinkInfo link in table.Links)
			{
				if(link.To==null||link.From==null)continue;
				
				TableInfo next;
				if(link.To.Parent==null || link.From.Parent==null)
					continue;

				if(table.Code.Equals(link.FromTableCode))
				{
					next = link.To.Parent;
				}
				else 
				{
					next = link.From.Parent;
				}
				if(next == to) 
				{
					// The target is appended to nPath itself, and the path is copied into toPath,
					// a separate collection.
					nPath.Add(next);
					if(toPath == null) 
					{
						toPath = new InfoCollectionBase<TableInfo>();
						foreach(TableInfo t in nPath)
						{
							toPath.Add(t);
						}
					} 
					else if(toPath.Count > nPath.Count) 
					{
						toPath.Clear();
						foreach(TableInfo t in nPath)
						{
							toPath.Add(t);
						}
					}
				} 
				else 
				{
					if(result.Contains(next)) continue;
					result.Add(next);

					// A neighbor already on the current path would form a cycle, so it is skipped;
					// this is what ends the recursion on looped links.
					bool isContains = false;
					foreach(TableInfo t in nPath)
					{
						if(t == next) 
						{
							isContains = true;
							break;
						}
					}
					if(isContains) continue;
					// The extended path is a copy, so sibling branches each start from the same
					// prefix.
					InfoCollectionBase<TableInfo> path 	= new InfoCollectionBase<TableInfo>();
					foreach(TableInfo t in nPath)
					{
						path.Add(t);
					}
					path.Add(next);
					InfoCollectionBase<TableInfo> iPath = findShortestPath(path, next, to);
					// Same rule as in getShortestPath: the first path found is kept unless a later
					// one is strictly shorter, and the winner is copied into toPath.
					if(iPath != null) 
					{
						if(toPath == null) 
						{
							toPath = new InfoCollectionBase<TableInfo>();
							foreach(TableInfo t in iPath)
							{
								toPath.Add(t);
							}
						} 
						else if(toPath.Count > iPath.Count) 
						{
							toPath.Clear();
							foreach(TableInfo t in iPath)
							{
								toPath.Add(t);
							}
						}
					}
				}
			}
			return toPath;
		}
		#endregion

		#region ● 5. Query Build 관련

		//===========================================================
		// Query Build Methods
		//===========================================================

		//=============================================
		// getTableLinkPaths
		// 
		// * Summary : 테이블간의 Link를 이어주는 Path를 구함
		//=============================================
		protected virtual InfoCollectionBase<TableInfo> getTableLinkPaths(InfoCollectionBase<TableInfo> findWhatTables, TableInfo baseTable) 
		{
			// The order of this list is the order in which BuildQuery writes tables: the base
			// table first, then tables directly linked to it, then bridge chains.
			InfoCollectionBase<TableInfo> result = new InfoCollectionBase<TableInfo>(); // 결과

			// BaseTable을 결과에 포함
			//
			result.Add(baseTable);

			// 선택된 테이블중 BaseTable과 직접 링크가 가능한 테이블을 먼저 처리
			//
            foreach (LinkInfo link in baseTable.Links)
            {
                if (link.To == null || link.From == null) continue;
                if (link.To.Parent == null || link.From.Parent == null)
                    continue;

				// Only selected tables that link directly to the base are taken in this step, in
				// the order of the base table's links, and duplicates are skipped.
				TableInfo next;
				if(baseTable.Code.Equals(link.FromTableCode))
				{
					next = link.To.Parent;
				}
				else 
				{
					next = link.From.Parent;
				}
				if (findWhatTables.Contains(next) && !result.Contains(next))
				{
					result.Add(next);
				}
			}

			// BaseTable에서 도달할 수 없는 Table List(복수)를 구함
			//
			InfoCollectionBase<TableInfo> unReachableTables;

            bool reachable = true;
            unReachableTables = new InfoCollectionBase<TableInfo>();
            reachable = true;
            // Any requested table still missing after the direct step makes reachable false and is
            // queued for a path search.
            foreach (TableInfo t in findWhatTables)
            {
                // 작성할 테이블중 LINK에서 연결할 수 없는 테이블을 검색
                if (!result.Contains(t))
                {
                    reachable = false;
                    unReachableTables.Add(t);
                }
            }
            // All requested tables were one link from the base, so no bridge tables are needed.
            if (reachable) 
            {
                // Link를 이어주기 위한 테이블도 없고
                // 무시해도 되는 레코드도 없음
                return result;
            } 
            else 
            {
                // 도달할 수 없는 공간이 존재함. 도달하기 위한 경로를 더 추가합니다.
                foreach (TableInfo t in unReachableTables) 
                {
                    // BaseTable에서 도달할 수 없는 컴포넌트에 가까운 경로를 검색
                    InfoCollectionBase<TableInfo> layer = getShortestPath(baseTable, t);
                    // For each missing table the shortest chain from the base is walked, and chain
                    // tables not yet listed are appended in chain order, including tables the user
                    // did not select. Each appended table follows its predecessor in the chain,
                    // which is already listed, so every table after the first links to an earlier
                    // one. Example: base A, selected C, and links A-B and B-C give [A, B, C].
                    if (layer != null) 
                    {
                        foreach (TableInfo l in layer) 
                        {
                            // Tables of the chain not yet in the result are appended in chain
                            // order.
                            if (!result.Contains(l)) result.Add(l);
                        }
                    } 
                    else 
                    {
                        // A single unreachable table makes the whole result null after logging,
                        // and BuildQuery then returns an empty string.
                        LogManager.WriteError(	string.Format("path not found. [{0}]→[{1}]"
											,baseTable.Name
											,t.Name));
                        return null;
                    }
                }
                return result;
			}
		}

		//=============================================
		// BuildQuery 
		//=============================================
		public virtual string BuildQuery() 
		{
			#region BuildQuery
			// Used on the single-table path only; it tracks whether WHERE has been written so that
			// later conditions use AND.
			bool whereUsed = false;
			string groupByStr;
			string orderByStr;
			// Created fresh on each call, so alias uniqueness covers one statement; getColumnQuery
			// with SelectPart writes into it.
			mUsedAliasList	= new Dictionary<string, string>(); // 컬럼Alias 설정
			
			StringBuilder queryBuilder 					= new StringBuilder(); // 쿼리 생성
			InfoCollectionBase<TableFieldInfo> seletcFields 		= new InfoCollectionBase<TableFieldInfo>(); // 출력할 테이블의 컬럼리스트
			InfoCollectionBase<TableInfo> selectTables 		= new InfoCollectionBase<TableInfo>(); // 선택된 테이블리스트
			// Until the sort below, fields keep the order of Document.Tables and of each table's
			// Fields. A table counts as selected when at least one of its fields is checked.
			foreach(TableInfo tblInfo in Document.Tables)
			{
				bool selectTable = false;
				// 테이블 컬럼을 모두 Query 할 수도 있음
				foreach(TableFieldInfo fldInfo in tblInfo.Fields)
				{
					if(fldInfo.Checked)
					{
						seletcFields.Add(fldInfo);
						selectTable = true;
					}
				}
				if(selectTable) 
				{
					selectTables.Add(tblInfo);
				}
			}

			// 출력컬럼이 없는 경우
			//
			if(seletcFields.Count == 0) return "";

			// 출력 순서를 변경
			//
            List<TableFieldInfo> tempFieldsList = new List<TableFieldInfo>();
            // The collection is copied into a List, sorted by SelectOutOrder and written back, so
            // the SELECT list follows select order rather than table order.
            foreach (TableFieldInfo fld in seletcFields)
            {
                tempFieldsList.Add(fld);
            }
            tempFieldsList.Sort(sortBySelectOrder);

            seletcFields.Clear();

            foreach (TableFieldInfo fld in tempFieldsList)
            {
                seletcFields.Add(fld);
            }

			// 테이블이 하나만 선택된 경우
			//
			if(selectTables.Count==1)
			{
				// With one table no join is needed. Its alias is the custom alias or T1, and it
				// must be set before getColumnQuery reads fld.Parent.Alias.
				selectTables[0].Alias = string.IsNullOrEmpty(selectTables[0].AliasCustom) ? "T1" : selectTables[0].AliasCustom;

				// Clears the builder, which is still empty at this point.
				queryBuilder.Remove(0, queryBuilder.Length);
				queryBuilder.Append(" SELECT ");
                for (int i = 0; i < seletcFields.Count; i++)
                {
                    TableFieldInfo fld = seletcFields[i];
                    // Columns go one per line: the first gets a leading space and the rest a
                    // leading comma.
                    if (i == 0) queryBuilder.Append("\n\t\t " + getColumnQuery(fld, enQueryPart.SelectPart)); else queryBuilder.Append("\n\t\t," + getColumnQuery(fld, enQueryPart.SelectPart));
                }


                queryBuilder.Append("\n  FROM  ");

                //===========================================
				// 테이블
				//===========================================
				// 외부조인을 필요로 하지 않을 경우(Table이 하나인 경우)
				//
				queryBuilder.Append(getTableQuery(selectTables[0], true));

				// Where Clause
				//
            	// Table Where
				//
				if(!string.IsNullOrEmpty(selectTables[0].Criteria))
				{
					// Table criteria come first, rewritten by getTableWhere, and field filters
					// follow.
					queryBuilder.Append("\n  WHERE  " + getTableWhere(selectTables[0]));
                    whereUsed = true;
                }

                // Where
				//
                foreach (TableFieldInfo fld in seletcFields)
                {
                    // A field filter is the operator and value text written after the column. For
                    // example, column T1.AMT with Filter "> 100" gives WHERE T1.AMT > 100, with
                    // names in double quotes when that option is on.
                    if (string.IsNullOrEmpty(fld.Filter)) continue;
					// Where Clause
					//
					if(!whereUsed) 
					{
						queryBuilder.AppendFormat("\n  WHERE  {0} {1}", getColumnQuery(fld, enQueryPart.WherePart), fld.Filter);
                        whereUsed = true;
					} 
					else 
					{
						queryBuilder.AppendFormat("\n    AND  {0} {1}", getColumnQuery(fld, enQueryPart.WherePart), fld.Filter);
					}
                }

				groupByStr = "";
				// Every selected field that is not aggregated goes into GROUP BY: fields outside
				// GroupColumns, and fields in GroupColumns whose GroupFunction is Empty.
				if(Document.GroupUse) 
				{
					for(int i=0; i<seletcFields.Count; i++)
					{
						TableFieldInfo fld = seletcFields[i];
                        bool isGroupExecute = false;
                        if (Document.GroupColumns.Contains(fld.Code))
                        {
                            if (fld.GroupFunction == enGroupFunc.Empty)
                            {
                                isGroupExecute = true;
                            }
                        } 
                        else
                        {
                            isGroupExecute = true;
                        }
						if(isGroupExecute)
						{
							if(!string.IsNullOrEmpty(groupByStr)) groupByStr += "\n\t\t," + getColumnQuery(fld, enQueryPart.GroupByPart);
							else groupByStr += "\n\t\t " + getColumnQuery(fld, enQueryPart.GroupByPart);
						}
					}
				}
				if(!string.IsNullOrEmpty(groupByStr)) groupByStr = "\n  GROUP BY  " + groupByStr;
                // Order By 생성
				//
				orderByStr = "";
					
				// A sort column is written only when its code is among the selected fields.
				// Aggregated ones (in GroupColumns with a GroupFunction while grouping is on) are
				// skipped, and the direction text is fld.OrderBy converted to a string.
				foreach(TableFieldInfo fld in Document.SortColumns)
				{
                    bool isGroupExecute = false;
                    if (Document.GroupUse && Document.GroupColumns != null && Document.GroupColumns.Count > 0)
                    {
                        if (Document.GroupColumns.Contains(fld.Code))
                        {
                            if (fld.GroupFunction != enGroupFunc.Empty)
                            {
                                isGroupExecute = true;
                            }
                        }
                    }
                    if (isGroupExecute)
                    {
                        continue;
                    }
                    if (seletcFields.Contains(fld.Code))
                    {
						string columnQuery = getColumnQuery(fld, enQueryPart.OrderByPart, fld.OrderBy.ToString());
						if(!string.IsNullOrEmpty(orderByStr)) orderByStr += "\n\t\t," + columnQuery; else orderByStr += "\n\t\t " + columnQuery;
					}
				}
				if(!string.IsNullOrEmpty(orderByStr)) orderByStr = "\n  ORDER BY  " + orderByStr;
			    // GROUP BY is written before ORDER BY; each is an empty string when it has no
			    // columns.
			    queryBuilder.Append(groupByStr);
				queryBuilder.Append(orderByStr);
				return queryBuilder.ToString();
			} 

			// BaseTable을 구함
			//
			mBaseTable = FindBaseTable(selectTables);

			// Null when every selected table has null Links.
			if(mBaseTable == null) return string.Empty;

			// Link를 유지하기 위한 Path List를 구함
			// 1)Link를 이어주기 위한 Table
			// 2)BaseTable과 링크되지 않는공간을 잇기 위하여 미선택된 테이블
			//
			InfoCollectionBase<TableInfo> mLinkTableInfoPathList = getTableLinkPaths(selectTables, mBaseTable);

			// Null means some selected table could not be reached from the base, and the build
			// gives an empty string.
			if(mLinkTableInfoPathList == null) return string.Empty;

			// The base is chosen again among all listed tables, bridge tables included, and the
			// list is rebuilt from it, so FROM starts with the best-connected table of the whole
			// join set. Passing the list as the tables to find keeps every bridge table in the
			// second result.
			mBaseTable = FindBaseTable(mLinkTableInfoPathList);
			mLinkTableInfoPathList = getTableLinkPaths(mLinkTableInfoPathList, mBaseTable);

			if(mLinkTableInfoPathList == null) return string.Empty;

			//=======================================================================
			//StringBuilder :: queryBuilder
			//=======================================================================

            bool whereYN = true; // Where절 명시 Flag

            // 테이블 Alias 설정
            //
            int aliasIndex = 0;
            // Tables without a custom alias are numbered T1, T2 and so on in list order, with the
            // counter skipping custom ones: [A with custom X, B, C] gives X, T1, T2. All columns
            // written after this read these aliases.
            foreach (TableInfo aliasTable in mLinkTableInfoPathList)
            {
                if (string.IsNullOrEmpty(aliasTable.AliasCustom))
                {
                    aliasTable.Alias = string.Format("T{0}", ++aliasIndex);
                }
                else
                {
                    aliasTable.Alias = aliasTable.AliasCustom;
                }
            }

            queryBuilder.Remove(0, queryBuilder.Length);
            queryBuilder.Append(" SELECT ");
            for (int i = 0; i < seletcFields.Count; i++)
            {
                TableFieldInfo fld = seletcFields[i];
                if (i == 0) queryBuilder.Append("\n\t\t " + getColumnQuery(fld, enQueryPart.SelectPart)); else queryBuilder.Append("\n\t\t," + getColumnQuery(fld, enQueryPart.SelectPart));
            }

            //===========================================
			// 테이블
			//===========================================
			whereYN = true; // ✔ Where절 처리
			// Collects the join conditions as a WHERE clause. It is filled for both syntaxes but
			// written out only for Oracle.
			StringBuilder whereBuffer = new StringBuilder();
			int linkCount = 0;
            enJoinType joinType = enJoinType.Inner;
			string filter;
			// Tables already written, growing by one each step, so the current table can join only
			// to tables earlier in the list.
			InfoCollectionBase<TableInfo> beforeTables = new InfoCollectionBase<TableInfo>();
            for (int i = 0; i < mLinkTableInfoPathList.Count; i++)
            {
                TableInfo table = mLinkTableInfoPathList[i];
                // Here whereYN only marks the first table, which goes after FROM.
                if (whereYN)
                {
                    whereYN = false;
                    queryBuilder.Append("\n  FROM  " + getTableQuery(table, true));
                }
                else
                {
                    beforeTables.Add(mLinkTableInfoPathList[i - 1]);
                    filter = string.Empty;
                    joinType = enJoinType.Inner;
                    TableInfo joinTable = null;
                    // The join partner is an earlier table linked to this one. The first one found
                    // sets linkCount, and a later one replaces it when its getLinkTableCount
                    // exceeds that first count.
                    linkCount = 0;
                    foreach (LinkInfo link in table.Links)
                    {
                        // ============ 참조테이블의 우선순위를 정한다   ============
                        //
                        if (link.To == null || link.From == null || link.To.Parent == null || link.From.Parent == null) continue;
						// This link points from this table to an earlier one, whose end is the
						// link's To side.
						if(link.From.Parent == table)
						{
							foreach(TableInfo nextTable in beforeTables)
							{
								if(link.To.Parent == nextTable)
								{
									if(linkCount == 0) 
									{
										linkCount = getLinkTableCount(nextTable);
										joinTable = nextTable;
									} 
									else 
									{
										if(getLinkTableCount(nextTable) > linkCount)
										{
											joinTable = nextTable;
										}
									}
								}
							}
						} 
						else if(link.To.Parent == table)
						{
							// This link points from an earlier table to this one.
							foreach(TableInfo nextTable in beforeTables)
							{
								if(link.From.Parent == nextTable)
								{
									if(linkCount == 0) 
									{
										linkCount = getLinkTableCount(nextTable);
										joinTable = nextTable;
									} 
									else 
									{
										if(getLinkTableCount(nextTable) > linkCount)
										{
											joinTable = nextTable;
										}
									}
								}
							}
						}
                    }

                    // Every link between this table and the chosen partner adds to the ON text,
                    // joined with AND, and joinType ends as that of the last such link.
                    foreach (LinkInfo link in table.Links)
                    {
                        if (link.To == null || link.From == null || link.To.Parent == null || link.From.Parent == null) continue;
                        if (link.From.Parent == table)
                        {
                            // The current table is the link's From side but is written to the
                            // right of JOIN, so LEFT and RIGHT swap, and getOnQuery gets reverse
                            // so the partner's column comes first. Example: with A earlier, a link
                            // B to A marked Left (B preserved) gives A RIGHT OUTER JOIN B.
                            if (link.To.Parent == joinTable)
                            {
                                switch (link.JoinType)
                                {
                                    case enJoinType.Inner:
                                        joinType = enJoinType.Inner;
                                        break;
                                    case enJoinType.Left:
                                        joinType = enJoinType.Right;
                                        break;
                                    case enJoinType.Right:
                                        joinType = enJoinType.Left;
                                        break;
                                }
                                if (!string.IsNullOrEmpty(filter)) filter += " AND ";
                                filter += getOnQuery(link, true);
                                if (whereBuffer.Length == 0) whereBuffer.Append("\n WHERE " + getOnQuery(link, true));
                                else whereBuffer.Append("\n AND " + getOnQuery(link, true));
                            }
                        }
                        else if (link.To.Parent == table)
                        {
                            if (link.From.Parent == joinTable)
                            {
                                // The link runs from the earlier table to this one, matching the
                                // written order, so its join type is kept as it is.
                                joinType = link.JoinType;
                                if (!string.IsNullOrEmpty(filter)) filter += " AND ";
                                filter += getOnQuery(link, false);
                                if (whereBuffer.Length == 0) whereBuffer.Append("\n WHERE " + getOnQuery(link, false));
                                else whereBuffer.Append("\n AND " + getOnQuery(link, false));

                            }
                        }
                    }
                    // === END :: 참조테이블의 우선순위를 정한다.
					//


						
                    if (Document.SQLSyntaxType == enSQLSyntaxType.Oracle)
                    {
                        //
                        // 오라클의 경우
                        //
						
                        queryBuilder.Append("\n\t," + getTableQuery(table, true));
                    }
                    else if (Document.SQLSyntaxType == enSQLSyntaxType.ANSI)
                    {
                        // ANSI writes the join keyword chosen from joinType, followed by the
                        // collected conditions inside ON.
                        switch (joinType)
                        {
                            case enJoinType.Inner:
                                //
                                // INNER
                                //
                                queryBuilder.Append("\n  INNER JOIN " + getTableQuery(table, true));
                                break;

                            case enJoinType.Left:
                                //
                                // OUTER LEFT
                                //
                                queryBuilder.Append("\n  LEFT OUTER JOIN " + getTableQuery(table, true));
                                break;

                            case enJoinType.Right:
                                //
                                // OUTER RIGHT
                                //
                                queryBuilder.Append("\n  RIGHT OUTER JOIN " + getTableQuery(table, true));
                                break;
                        }
                        queryBuilder.Append("\t ON (" + filter + ")");
                    }
                }
            }

            // From here whereYN tracks whether the WHERE keyword has been written for the
            // remaining conditions.
            whereYN = true; // Where절 처리

            // 오라클의 경우 별도의 where절을 이용함
            //
            if (Document.SQLSyntaxType == enSQLSyntaxType.Oracle)
            {
                // Oracle join conditions come first, carrying the (+) markers that getOnQuery
                // added for outer joins.
                if (whereBuffer.Length > 0)
                {
                    queryBuilder.Append(whereBuffer);
                    whereYN = false;
                }

                // Table Where
                //
                foreach (TableInfo table in mLinkTableInfoPathList)
                {
                    if (!string.IsNullOrEmpty(table.Criteria))
                    {
                        if (whereYN) queryBuilder.Append("\n  WHERE  " + getTableWhere(table));
                        else queryBuilder.Append("\n  AND  " + getTableWhere(table));
                        whereYN = false;
                    }
                }
            }
            else 
            {
                // ANSI joins already hold their conditions in ON, so only table criteria and field
                // filters remain.
                foreach (TableInfo table in mLinkTableInfoPathList)
                {
                    if (!string.IsNullOrEmpty(table.Criteria))
                    {
                        if (whereYN) queryBuilder.Append("\n  WHERE  " + getTableWhere(table));
                        else queryBuilder.Append("\n  AND  " + getTableWhere(table));
                        whereYN = false;
                    }
                }
            }

            // Where
            //
            foreach (TableFieldInfo fld in seletcFields)
            {
            	// Only filters of selected fields are written; filters on unchecked fields are
            	// ignored.
            	if(string.IsNullOrEmpty(fld.Filter)) continue;
                // Where Clause
                //

                if (whereYN) 
				{
					queryBuilder.AppendFormat("\n  WHERE  {0} {1} ", getColumnQuery(fld, enQueryPart.WherePart), fld.Filter);
					whereYN = false;
				}
                else 
				{
					queryBuilder.AppendFormat("\n    AND  {0} {1}", getColumnQuery(fld, enQueryPart.WherePart), fld.Filter);
				}
            }
				
			// Group By
			//
			groupByStr = "";
			// Unlike the single-table path, grouping here also requires GroupColumns to be
			// non-null and non-empty.
			if(Document.GroupUse && Document.GroupColumns != null && Document.GroupColumns.Count > 0) 
			{
				for(int i=0; i<seletcFields.Count; i++)
				{
					TableFieldInfo fld = seletcFields[i];
					bool isGroupExecute = false;

					if(Document.GroupColumns.Contains(fld.Code))
					{
						if( fld.GroupFunction == enGroupFunc.Empty)
						{
							isGroupExecute = true;
						}
					} 
					else
					{
						isGroupExecute = true;
					}
					if(isGroupExecute)
					{
						if(!string.IsNullOrEmpty(groupByStr)) groupByStr += "\n\t\t," + getColumnQuery(fld, enQueryPart.GroupByPart);
						else groupByStr += "\n\t\t " + getColumnQuery(fld, enQueryPart.GroupByPart);
					}
				}
			}
			if(!string.IsNullOrEmpty(groupByStr)) groupByStr = "\n  GROUP BY  " + groupByStr;

			// Order By 생성
			//
			orderByStr = "";
					
			// Same rules as the single-table ORDER BY.
			foreach(TableFieldInfo fld in Document.SortColumns)
			{
				bool isGroupExecute = false;
                if(Document.GroupUse && Document.GroupColumns != null && Document.GroupColumns.Count > 0)
				{
					if(Document.GroupColumns.Contains(fld.Code))
					{
						if( fld.GroupFunction != enGroupFunc.Empty)
						{
							isGroupExecute = true;
						}
					}
				}
				if(isGroupExecute)
				{
					continue;
				}
				if(seletcFields.Contains(fld.Code))
				{
					string columnQuery = getColumnQuery(fld, enQueryPart.OrderByPart, fld.OrderBy.ToString());
					if(!string.IsNullOrEmpty(orderByStr)) orderByStr += "\n\t\t," + columnQuery; else orderByStr += "\n\t\t " + columnQuery;
				}
			}
			if(!string.IsNullOrEmpty(orderByStr)) orderByStr = "\n  ORDER BY  " + orderByStr;

			queryBuilder.Append(groupByStr);
			queryBuilder.Append(orderByStr);
			return queryBuilder.ToString();
			#endregion
		}
		#endregion ● 5. Query Build 관련

		#region • ON (Join) Query 생성-----Start--------------------------------

		/// <summary>
		/// Builds one comparison from a link: the From column, the operator, then the To column.
		/// Each column is alias.name (quoted when that option is on) or a calculated field's
		/// formula in parentheses, so table aliases must already be assigned. reverse swaps the two
		/// sides so that the earlier table's column is written first.
		/// </summary>
		public virtual string getOnQuery(LinkInfo lnk, bool reverse)
		{
			string query = "";
			string fromAlias	= lnk.From.Parent.Alias;
			string op 			= lnk.Operator;
			string toAlias 		= lnk.To.Parent.Alias;
			string leftValue 	= "";
			string rightValue 	= "";

			if(lnk.From.DataType == enDataType.Calc)
			{
				leftValue = string.Format("({0})",GetCalcFormula(lnk.From));
			} 
			else 
			{
				leftValue = string.Format("{2}{0}{2}.{2}{1}{2}", fromAlias, lnk.From.Name, getDoubleQuatation());
			}
			if(lnk.To.DataType == enDataType.Calc)
			{
				rightValue = string.Format("({0})",GetCalcFormula(lnk.To));
			} 
			else 
			{
				rightValue = string.Format("{2}{0}{2}.{2}{1}{2}", toAlias, lnk.To.Name, getDoubleQuatation());
			}

			// 순서를 바꾸어서 OUTER JOIN OPERATOR 처리 
			//
			if(reverse)
			{
				string tmpStr = leftValue;
				leftValue = rightValue;
				rightValue = tmpStr;
			}
			// Outer joins change the text only for Oracle, which marks the optional side with (+);
			// ANSI leaves the join kind to the JOIN keyword. For any other syntax type an
			// outer-join link gives an empty string.
			switch(lnk.JoinType) 
			{
				case enJoinType.Inner : 
					query = leftValue + " " + op + " " + rightValue;
				break;

				case enJoinType.Left : 
					switch(Document.SQLSyntaxType)
					{
						case enSQLSyntaxType.Oracle:
						// Left keeps the From side, so (+) goes on the To column: A.x = B.y(+), or
						// B.y(+) = A.x when reversed.
						if(reverse)
						{
							query = leftValue+ "(+) " + op + " " + rightValue;
						}
						else 
						{
							query = leftValue + " " + op + " " + rightValue + "(+)";
						}
						break;

						case enSQLSyntaxType.ANSI:
							query = leftValue + " " + op + " " + rightValue;
						break;
					}
					break;

				case enJoinType.Right : 
					switch(Document.SQLSyntaxType)
					{
						case enSQLSyntaxType.Oracle:
							// Right keeps the To side, so (+) goes on the From column, whichever
							// side of the operator it ended up on.
							if(reverse)
							{
								query = leftValue + " " + op + " " + rightValue + "(+)";
							}
							else 
							{
								query = leftValue+ "(+) " + op + " " + rightValue;
							}
							break;

						case enSQLSyntaxType.ANSI:
							query = leftValue + " " + op + " " + rightValue;
							break;
					}
					break;
			}
			return query;
		}
		#endregion ■ ON (Join) Query 생성-------End--------------------------------

		#region • Query Part 관련 Method------Start--------------------------------

		//=====================================
		//
		public virtual TableInfo FindBaseTable(InfoCollectionBase<TableInfo> selectTables)
		{
			// A single table is the base whatever its links.
			if(selectTables.Count==1)
			{
				return selectTables[0];
			}
			TableInfo table = null;
			int count = 0;
            // Otherwise the table with the highest getLinkTableCount wins and ties go to the
            // earliest. Tables with null Links are skipped, and the result is null if none remain
            // or the collection is empty.
            for (int i =0; i < selectTables.Count; i++ )
            {
                TableInfo t = selectTables[i];
                if (t.Links == null) continue;
                if (table==null)
                {
                    table = t;
                    count = getLinkTableCount(table);
                }
                else 
                {
                    int subCount = getLinkTableCount(t);
                    if (subCount > count) {
                        table = t;
                        count = subCount;
                    }
                }
			}
            return table;
		}

		//============================================================
		//
		//============================================================
		public int getLinkTableCount(TableInfo table) 
		{
			// For each link the code of the other table is added: the From code if it differs from
			// this table, else the To code if that differs. A link with both ends on this table
			// adds nothing. The score is the collection's Count plus DrivingWeight, so two links
			// to two different other tables with DrivingWeight 1 score 3.
			KeyValueCollection lnkTableAliasList = new KeyValueCollection();
            foreach (LinkInfo lnk in table.Links)
            {
                if (lnk.FromTableCode != table.Code)
                {
                    lnkTableAliasList.Add(lnk.FromTableCode);
                }
                else if (lnk.ToTableCode != table.Code)
                {
                    lnkTableAliasList.Add(lnk.ToTableCode);
                }
            }
			return lnkTableAliasList.Count + table.DrivingWeight;
		}

		//============================================================
		//
		//============================================================
		public InfoCollectionBase<TableInfo> getLinkTableList(TableInfo table) 
		{
			// The loop breaks after the first table it adds, so at most one table is returned: the
			// To table of the first link whose To code is not this table's code, looked up in
			// Document.Tables.
			InfoCollectionBase<TableInfo> lnkTableInfoList = new InfoCollectionBase<TableInfo>();
            foreach (LinkInfo lnk in table.Links)
            {
                if (lnk.ToTableCode != table.Code)
                {
                    if (!lnkTableInfoList.Contains(lnk.ToTableCode))
                    {
                        TableInfo subTable = Document.Tables[lnk.ToTableCode];
                        lnkTableInfoList.Add(subTable);
                        break;
                    }
                    else if (!lnkTableInfoList.Contains(lnk.FromTableCode)) 
                    {
                        TableInfo subTable = Document.Tables[lnk.FromTableCode];
                        lnkTableInfoList.Add(subTable);
                        break;
                    }
                }
            }
			return lnkTableInfoList;
		}

		//=============================================
		// getTableQuery
		// 
		// * Summary : 테이블 Alias Option 리턴
		//=============================================
		public virtual string getTableQuery(TableInfo table, bool useTableAlias)
		{
			string tblName = "";
            // An In_Query table holds SQL text in PhysicalCode and is written as a parenthesized
            // inline query. Other tables use PhysicalCode when schema names are on, else Name.
            if (table.Type == enMetaType.In_Query)
                tblName = "(" + table.PhysicalCode + ")";
            else 
            {
			if(Document.UseSchemaNameInSQL)
			{
                    tblName = table.PhysicalCode;
			} else {
				tblName = table.Name;
			}
			}
			// The alias follows the table text after a space, for example ORDERS T2, or ORDERS
			// "T2" when double quotes are on.
			if(useTableAlias) {
				tblName = tblName + " " + getDoubleQuatation() + table.Alias + getDoubleQuatation();
			}
			return tblName;
		}

		//=============================================
		// getTableWhere
		// 
		// * Summary : 테이블 Criteria Option 리턴
		//=============================================
		public virtual string getTableWhere(TableInfo table)
		{
			// Rewrites the free-text criteria: a [name] outside quotes becomes the resolved column
			// text, or the bare name without brackets when FindTableFieldInfo finds nothing.
			if(string.IsNullOrEmpty(table.Criteria)) return string.Empty;

            char[] chs = table.Criteria.ToCharArray();
			bool isString = false;
			bool lastQuot = false;

			/// 테이블 코드의 [, ] 역할에 대한 수정.
			string tmpName = "";
			string criteria = "";
			for(int i = 0; i < chs.Length; i++)
			{
				switch(chs[i])
				{

					// Line breaks outside brackets become one space each, so CR LF gives two
					// spaces, and inside brackets they are dropped from the name. For example,
					// criteria "[AMT] > 0", CR LF, "AND [ST] = 'Y'" on table T1 with those fields
					// gives T1.AMT > 0, two spaces, then AND T1.ST = 'Y'.
					case '\r':
					case '\n':
						if(isString)
						{
							continue;
						}
						else 
						{
							criteria += " ";
						}
						break;

					// Single quotes toggle lastQuot and are kept; while lastQuot is set, an
					// opening bracket does not start a name.
					case '\'' :
						lastQuot = !lastQuot;
						criteria = criteria + chs[i];
						break;

					case '[':
						if(!lastQuot) isString = true;
						break;

					case ']':
						if(isString)
						{
							isString = false;
							if(!string.IsNullOrEmpty(tmpName))
							{
								// Names are resolved against this table first, then against the
								// whole document.
								TableFieldInfo fldInfo = FindTableFieldInfo(table, tmpName.Trim());
								if(fldInfo == null)
									criteria += tmpName;
								else criteria += getColumnQuery(fldInfo, enQueryPart.WherePart, string.Empty);
								tmpName = "";
							}
						} else 
						{
							criteria = criteria + chs[i];
						}	
						break;

					default:
						if(isString) 	tmpName = tmpName + chs[i];
						else criteria = criteria + chs[i];
						break;

				}
            }
                
			return criteria;
		}

		//=============================================
		// getColumnQuery
		//=============================================
        public virtual string getColumnQuery(TableFieldInfo fld, enQueryPart part)
		{
			// SELECT output reserves a column alias, so it should run once per selected column per
			// build.
			return getColumnQuery(fld, part, string.Empty);
		}

		public string getDoubleQuatation()
		{
			// Quote character for identifiers when UseDoubleQuotationInSQL is on; otherwise empty,
			// leaving names bare.
			return Document.UseDoubleQuotationInSQL ? "\"" : "";
		}

		//=============================================
		// getColumnQuery
		//=============================================
        public virtual string getColumnQuery(TableFieldInfo fld, enQueryPart part, string extString)
		{
			string query = "";
			string dquot = getDoubleQuatation();
			// GROUP BY, ORDER BY and WHERE get the plain column or formula with no alias. Only
			// SELECT goes on to getColumnGroupAsQuery, which adds an alias and any aggregate.
			switch(part)
			{
				case enQueryPart.GroupByPart:
                    if (fld.DataType == enDataType.Calc) query = string.Format("({0}) ", GetCalcFormula(fld)); else query = string.Format("{2}{0}{2}.{2}{1}{2} ", fld.Parent.Alias, fld.Name, dquot);
					return query;

				case enQueryPart.OrderByPart:
                    // extString is appended after the column; BuildQuery passes the sort direction
                    // through it.
                    if (fld.DataType == enDataType.Calc) query = string.Format("({0}) {1} ", GetCalcFormula(fld), extString);
					else query = string.Format("{3}{0}{3}.{3}{1}{3} {2}", fld.Parent.Alias, fld.Name, extString, dquot);
					return query;

				case enQueryPart.WherePart:
                    if (fld.DataType == enDataType.Calc) query = string.Format("({0})", GetCalcFormula(fld)); else query = string.Format("{2}{0}{2}.{2}{1}{2}", fld.Parent.Alias, fld.Name, dquot);
					return query;

				case enQueryPart.SelectPart:
					break;
			}
			// An aggregate is used only when grouping is on, the field is in GroupColumns and its
			// GroupFunction is one of the five listed; otherwise the plain column is selected.
			if(Document.GroupUse && Document.GroupColumns.Contains(fld.Code))
			{
                switch (fld.GroupFunction)
                {
                    case enGroupFunc.Avg:
                        return getColumnGroupAsQuery(fld, "AVG");
                    case enGroupFunc.Count:
                        return getColumnGroupAsQuery(fld, "COUNT");
                    case enGroupFunc.Max:
                        return getColumnGroupAsQuery(fld, "MAX");
                    case enGroupFunc.Min:
                        return getColumnGroupAsQuery(fld, "MIN");
                    case enGroupFunc.Sum:
                        return getColumnGroupAsQuery(fld, "SUM");
                }
			}	
			return getColumnGroupAsQuery(fld, string.Empty);
		}

		/// <summary>
		/// Writes one SELECT item. Calculated fields always get an alias. For plain columns,
		/// ColumnAliasType None leaves them bare unless aggregated, Name uses the field name, and
		/// any other value uses AliasCustom, else Description passed through GetCutColumnName, else
		/// Name. Every alias goes through getUniqueColumnAliasName.
		/// </summary>
		protected virtual string getColumnGroupAsQuery(TableFieldInfo fld, string groupFunction) 
		{
			string colname;
			string dquot = getDoubleQuatation();
			if(fld.DataType == enDataType.Calc)
			{
				switch(Document.ColumnAliasType)
				{
					case enColumnAliasType.None:
					case enColumnAliasType.Name:
						// The formula goes inside the function call; with an empty groupFunction
						// this is just the parenthesized formula followed by its alias.
						return string.Format(groupFunction + "({0})   AS {2}{1}{2} "
											, GetCalcFormula(fld)
											, getUniqueColumnAliasName(fld.Name), dquot);
					default:
						if(!string.IsNullOrEmpty(fld.AliasCustom))
							colname = GetCutColumnName(fld.AliasCustom);
						else colname = string.IsNullOrEmpty(fld.Description) ? fld.Name : GetCutColumnName(fld.Description);
						return string.Format(groupFunction + "({0})   AS {2}{1}{2} "
											, GetCalcFormula(fld)
											, getUniqueColumnAliasName(colname), dquot);
				}
			}
			switch(Document.ColumnAliasType)
			{
				case enColumnAliasType.None:
					if(string.IsNullOrEmpty(groupFunction))
					{
						return string.Format("{2}{0}{2}.{2}{1}{2} "
											, fld.Parent.Alias
											, fld.Name, dquot);
					} else {
						return string.Format(groupFunction + "({3}{0}{3}.{3}{1}{3}) AS {3}{2}{3} "
											, fld.Parent.Alias
											, fld.Name
											, getUniqueColumnAliasName(fld.Name), dquot);
					}

				case enColumnAliasType.Name:
					if(string.IsNullOrEmpty(groupFunction))
					{
						return string.Format("{3}{0}{3}.{3}{1}{3} AS {3}{2}{3} "
											, fld.Parent.Alias
											, fld.Name
											, getUniqueColumnAliasName(fld.Name), dquot);
					} else {
						return string.Format(groupFunction + "({3}{0}{3}.{3}{1}{3}) AS {3}{2}{3} "
											, fld.Parent.Alias
											, fld.Name
											, getUniqueColumnAliasName(fld.Name), dquot);
					}

				default:

					if(!string.IsNullOrEmpty(fld.AliasCustom))
						colname = GetCutColumnName(fld.AliasCustom);
					else colname = string.IsNullOrEmpty(fld.Description) ? fld.Name : GetCutColumnName(fld.Description);

					if(string.IsNullOrEmpty(groupFunction))
					{
						// Example without double quotes: Description "Unit Price" on field PRICE
						// of table T2 gives T2.PRICE AS Unit_Price.
						return string.Format("{3}{0}{3}.{3}{1}{3} AS {3}{2}{3} "
											, fld.Parent.Alias
											, fld.Name
											, getUniqueColumnAliasName(colname), dquot);
					} else {
						return string.Format(groupFunction + "({3}{0}{3}.{3}{1}{3}) AS {3}{2}{3} "
											, fld.Parent.Alias
											, fld.Name
											, getUniqueColumnAliasName(colname), dquot);
					}
			}
		}


		/// <summary>
		/// Plain alias.name text, used when GetCalcFormula inlines a field that is not calculated.
		/// </summary>
		protected virtual string GetColumnWithName(string alias, string name)
		{
			return string.Format("{2}{0}{2}.{2}{1}{2}", alias, name, getDoubleQuatation());
		}
		#endregion ● 5. Query Build 관련

		#region ▲ 6. 유틸성 Method ---------Start-------------------

		/// <summary>
		/// Replaces [field] references in the formula with alias.column. References to other
		/// calculated fields are replaced with their formula in parentheses. Passes stop when no
		/// calculated field was expanded, or after as many passes as the table has calculated
		/// fields (at most 128). Brackets inside single quotes are kept as text.
		/// Names match on Name, Code or PhysicalCode of the field's own table only.
		/// </summary>
		protected virtual string GetCalcFormula(TableFieldInfo fld)
		{
			// References resolve only within this table and are written with this table's alias,
			// which must already be set.
			TableInfo table = fld.Parent;
			string formula = fld.Formula;
			int recursionCount = 128; // restrictionDepth;
			// A pass expands one level of nesting, so no more passes are needed than the table has
			// calculated fields; formulas that refer to each other in a cycle stop there.
			int calcCount = 0;
			foreach (TableFieldInfo calcField in table.Fields)
				if (calcField.DataType == enDataType.Calc) calcCount++;
			// Example: C1 = "[C2] * 2" and C2 = "[AMT] + 1" on table T1 with two calculated fields
			// give two passes. The first produces "([AMT] + 1) * 2", and the second produces
			// "(T1.AMT + 1) * 2" and stops.
			recursionCount = Math.Min(recursionCount, calcCount);
			char[] chs = formula.ToCharArray();
			bool isString = false;
			bool lastQuot = false;
            bool containsCalcField = false; 
			List<string> serialList = new List<string>();
			string tmpName = "";
            string serializedString = "";
            while (true)
            {
                containsCalcField = false;
                for(int i = 0; i < chs.Length; i++)
                {
                    switch(chs[i])
                    {
                        case '\'' :
                            lastQuot = !lastQuot;
                            serializedString = serializedString + chs[i];
                            break;
                        case '[':
                            if(!lastQuot) isString = true;
                            break;

                        case ']':
                            if(!lastQuot)
                            {
                                if(isString)
                                {
                                    if(!string.IsNullOrEmpty(tmpName))
                                    {
                                        // The first field matching by Name, Code or PhysicalCode
                                        // (trimmed) wins. A name that matches no field adds
                                        // nothing, so it disappears from the output.
                                        foreach(TableFieldInfo field in table.Fields)
                                        {
                                            if(field.Name.Equals(tmpName.Trim())
                                                || field.Code.Trim().Equals(tmpName.Trim())
                                                || field.PhysicalCode.Trim().Equals(tmpName.Trim()))
                                            {
                                                if(field.DataType == enDataType.Calc)
                                                {
                                                    // The inner formula is inserted as text with its
                                                    // brackets, to be expanded in the next pass.
                                                    serializedString += "(" + field.Formula + ")";
                                                    containsCalcField = true;
                                                }
                                                else 
                                                {
                                                        serializedString += GetColumnWithName(table.Alias, field.Name);
                                                }
                                                break;
                                            }
                                        }
                                    }
                                    tmpName = "";
                                    isString = false;
                                }
                            }
                            break;

                        case '\\':
                        default:
                            if(isString) 	tmpName = tmpName + chs[i];
                            else serializedString += chs[i].ToString();
                                
                            break;
                    } // switch
                }// for

                // When the pass budget runs out first, bracketed references can remain in the
                // returned text.
                if(!containsCalcField) break;
                recursionCount--;
                if(recursionCount < 1) 
                {
                    break;
                }
                chs = serializedString.ToCharArray();
                serializedString = "";
            }
			return serializedString;
		}

		//=============================================
		// GetCutColumnName 
		//=============================================
		protected string GetCutColumnName(string columnName)
		{
			if(string.IsNullOrEmpty(columnName)) return string.Empty;
			try
			{
				char[] chs;
				// Without double quotes the name is reduced to letters, digits and underscores,
				// with spaces becoming underscores: "Unit Price (net)" gives Unit_Price_net.
				// char.IsLetterOrDigit also accepts non-ASCII letters.
				if(!Document.UseDoubleQuotationInSQL)
				{
					/*
					 	. Remove invalid characters		( only alphabet, number, '_' )
						. Change ' ' to '_'				( ' ' is invalid character )
					*/
					chs = columnName.ToCharArray();
					string realName = "";
					for(int i=0; i<chs.Length; i++)
					{
						if(char.IsLetterOrDigit(chs[i]))
						{
							realName += chs[i];
						} else {
							switch(chs[i])
							{
								case '_':
									realName += chs[i];
									break;
								case ' ':
									realName += "_";
									break;
							}
						}
					} 
					columnName = realName;
				}

				// The name is then cut to at most 30 UTF-8 bytes, the same way getByteString does;
				// quoted names skip the character filter but are still cut.
				if (Encoding.UTF8.GetByteCount(columnName) > 30) 
				{
					for (int i = columnName.Length - 1; i >= 0; i--) 
					{
						if (Encoding.UTF8.GetByteCount(columnName.Substring(0, i + 1)) <= 30) 
						{
							return columnName.Substring(0, i + 1);
						}
					}
				}
				else 
				{
					return columnName;
				}
				return columnName;
			} 
			catch (Exception ) 
			{
				// On any exception the name is returned as filtered so far, without cutting.
				return columnName;
			}
		}

		protected TableFieldInfo FindTableFieldInfo(TableInfo table, string name)
		{
			// Lookup order: this table's Fields by key, then by Name, then by the text after the
			// first dot. After that comes the document by code, then the text after the first dot
			// across all fields.
			List<TableFieldInfo> fldList = Document.getAllTableFields();
			name = name.Trim();
			if(table != null)
			{
				if(table.Fields.Contains(name))
					return table.Fields[name];
				foreach(TableFieldInfo fld in table.Fields)
				{
					if(fld.Name.Equals(name)) return fld;
				}
				// Drops the first dot-separated segment, so "X.AMT" gives "AMT"; with no dot the
				// result is an empty string.
				string[] names = name.Split('.');
				string newTblName = "";
				for(int i = 1; i < names.Length; i++)
				{
					if(i == 1)newTblName += names[i];
					else newTblName += "." + names[i];
				}
				foreach(TableFieldInfo fld in table.Fields)
				{
					// The parent name and field name are compared concatenated, without a
					// separator.
					if(fld.Parent.Name + fld.Name == newTblName) return fld;
					if(fld.PhysicalCode == newTblName || fld.PhysicalCode == name) return fld;
				}
			}
			// Falls back to a document-wide code lookup, then to the same suffix matching over
			// every field, which also accepts a field whose Name equals the suffix.
			TableFieldInfo mTableFieldInfo = Document.getTableFieldByCode(name);
			if(mTableFieldInfo != null) return mTableFieldInfo;
			{

                string[] names = name.Split('.');
                string newTblName = "";
                for (int i = 1; i < names.Length; i++)
                {
                    if (i == 1) newTblName += names[i];
                    else newTblName += "." + names[i];
                }

                foreach (TableFieldInfo fld in fldList)
                {
                    if (fld.Parent.Name + fld.Name == newTblName) return fld;
                    if (fld.PhysicalCode == newTblName || fld.PhysicalCode == name) return fld;
                    if (newTblName.Equals(fld.Name)) return fld;

                }
                // With no match anywhere, getTableWhere keeps the bare name.
                return null;
			}
		}

		#endregion ▲ 6. 유틸성 Method ---------End----------------------------
	}
}
