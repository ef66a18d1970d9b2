/*
 * Turns a DiagramDocument's checked columns into SQL SELECT text. BuildQuery gathers the checked
 * fields and their tables and sorts the fields by SelectOutOrder. It then writes either a
 * one-table query or a join, whose order comes from FindBaseTable and the depth-first path search
 * in getTableLinkPaths, getShortestPath and findShortestPath. The get*Query helpers render tables,
 * columns, ON conditions and criteria, and expand [name] tokens through GetCalcFormula and
 * FindTableFieldInfo. Column aliases are kept unique through mUsedAliasList, which BuildQuery
 * recreates at the start of each call, so the alias-making helpers depend on BuildQuery having
 * created it, and Document must be set before any of this runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using QueryBuilder.Diagram.Info;
using System.Data;

namespace QueryBuilder.Diagram.Core
{
    /// <summary>
    /// BuildQuery writes each joined table's Alias back onto the document's TableInfo objects and
    /// stores BaseTable, so these values reflect the most recent call.
    /// </summary>
    public class QueryHelper
    {
        /// <summary>
        /// DBMS identifier compared with the TO_DBMS_SID column of MetaLinks in getTableQuery; only
        /// the string constructor sets it, so with the other constructors no schema remapping row
        /// can match.
        /// </summary>
        private string mSID;
        /// <summary>
        /// Aliases already handed out in the current query, keyed and valued by the alias itself.
        /// BuildQuery replaces it with a new dictionary at the start of every call; it stays null
        /// until BuildQuery first runs, and getUniqueColumnAliasName reads it without a check.
        /// </summary>
        private Dictionary<string, string> mUsedAliasList;

        /// <summary>
        /// 문서정보
        /// </summary>
        public DiagramDocument Document = null;

        /// <summary>
        /// QueryHelper생성
        /// </summary>
        /// <param name="sid">DBMS식별자</param>
        public QueryHelper(string sid)
        {
            // Leaves Document null, so it has to be assigned through the public field before
            // BuildQuery or any helper that reads document settings.
            mSID = sid;
        }


        /// <summary>
        /// Leaves both Document and mSID unset; Document must be assigned before use, and the
        /// schema remapping in getTableQuery cannot match while mSID is null.
        /// </summary>
        public QueryHelper()
        {
        }

        /// <summary>
        /// Keeps mSID null, so getTableQuery never swaps in a schema from MetaLinks for a helper
        /// made this way.
        /// </summary>
        public QueryHelper(DiagramDocument doc)
        {
            Document = doc;
        }

        /// <summary>
        /// 소멸자
        /// </summary>
        ~QueryHelper()
        {
            // The finalizer only clears the Document reference; it releases nothing else.
            Document = null;
        }


        /// <summary>
        /// 스키마명
        /// </summary>
        public DataTable MetaLinks { get; set; }
        /// <summary>
        /// 기준테이블정보
        /// </summary>
        public TableInfo BaseTable { get; set; }
        /// <summary>
        /// 주어진 명칭으로부터 유니크한 컬럼 Alias명을 생성한다.
        /// </summary>
        /// <param name="name">컬럼명</param>
        /// <returns></returns>
        private string getUniqueColumnAliasName(string name)
        {
            //최대길이에 맞게 잘라낸다.
            string aliasName = name;
            // A MaxColumnAliasLength of zero or less means no limit, so the name is used whole.
            // Otherwise the name is first cut to that many UTF-8 bytes, and it is the cut form
            // that is checked for clashes.
            if (Document.MaxColumnAliasLength > 0)
            {
                aliasName = getByteString(name, Document.MaxColumnAliasLength);
            }

            if (mUsedAliasList.ContainsKey(aliasName))
            {
                // Counts up from 1 and takes the first suffixed name not yet in use. With a limit,
                // the stem is shortened by the suffix's digit count so stem plus number stays
                // within it: for limit 8 and name ORDER_DATE the plain alias is ORDER_DA; if that
                // is taken, count 1 gives ORDER_D1, and count 10 would give ORDER_10.
                int count = 1;
                string newName = "";
             

                //유일키에 없는 숫자를 찾을때까지 번호를 뒤에 붙인다.
                while (true)
                {
                    if (Document.MaxColumnAliasLength > 0)
                    {
                        aliasName = getByteString(name, Document.MaxColumnAliasLength - count.ToString().Length);
                    }

                    newName = string.Format("{0}{1}", aliasName, count);
                    if (!mUsedAliasList.ContainsKey(newName))
                    {
                        mUsedAliasList.Add(newName, newName);
                        return newName;
                    }
                    count++;
                }
            }
            else
            {
                // Registering the alias here means a later column with the same name receives the
                // next free number within this query.
                mUsedAliasList.Add(aliasName, aliasName);
                return aliasName;
            }
        }

        /// <summary>
        /// Returns the longest leading part of input whose UTF-8 encoding fits in maxLength bytes,
        /// trying shorter prefixes one character at a time. For example, 가나다 is 9 bytes; with
        /// maxLength 7 the full string is rejected and 가나 (6 bytes) is returned. Null or empty
        /// input gives an empty string.
        /// </summary>
        public string getByteString(string input, int maxLength)
        {
            if (string.IsNullOrEmpty(input)) return string.Empty;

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

            // Reached only when no prefix fits, for instance a maxLength of zero or less, or one
            // below the byte size of the first character; the whole input is then returned uncut.
            return input;
        }

        /// <summary>
        /// 결합 가능테이블을 검색한다.
        /// </summary>
        /// <param name="from">시작테이블</param>
        /// <param name="to">목표테이블</param>
        /// <returns>테이블 결합관계를 따라서 결합가능한 테이블목록</returns>
        protected virtual InfoCollectionBase<TableInfo> getShortestPath(TableInfo from, TableInfo to)
        {
            // Searches outward from from over its links and returns a table list that starts at
            // from and ends at to, or null when no chain of complete links reaches to. A direct
            // link returns [from, to] at once; otherwise each neighbour is explored through
            // findShortestPath and the result with the fewest tables is kept, the first one found
            // winning a tie.
            InfoCollectionBase<TableInfo> ret;
            // This list only stops the same neighbour from being explored twice at this level when
            // several links lead to it; deeper levels keep their own list.
            InfoCollectionBase<TableInfo> used = new InfoCollectionBase<TableInfo>();    //탐색한 테이블 목록

            InfoCollectionBase<TableInfo> shortestPath = null;

            //테이블에 연결된 테이블을 찾다.
            TableInfo nextTable;
            foreach (LinkInfo link in from.Links)
            {
                // Links missing either column or either column's parent table are skipped, so only
                // fully connected links count as join routes.
                if (link.To == null || link.From == null || link.To.Parent == null || link.From.Parent == null) continue;

                //테이블의 연결된 테이블을 가져온다. 
                nextTable = ((from.Code.Equals(link.FromTableCode)) ? link.To.Parent : link.From.Parent);
                // The search treats a link as undirected: nextTable is whichever end is not from,
                // decided by comparing from's code with FromTableCode.
                if (nextTable == to)
                {
                    //최단 결합 경로를 찾은 경우
                    ret = new InfoCollectionBase<TableInfo>();
                    ret.Add(from);
                    ret.Add(nextTable);

                    return ret;
                }
                else
                {
                    //계속찾는다.
                    if (used.Contains(nextTable)) continue;

                    used.Add(nextTable);

                    //들어온 연결경로와 새로 찾아진 경로에 대한 것을 관리한다.
                    ret = new InfoCollectionBase<TableInfo>();
                    ret.Add(from);                  //들어온 테이블
                    ret.Add(nextTable);             //새로 찾아진 테이블

                    // The seeded path [from, nextTable] is a new list for each neighbour, so
                    // branches at this level do not share path state.
                    InfoCollectionBase<TableInfo> foundPath = findShortestPath(ret, nextTable, to);    //새로찾는다.

                    //새로 찾아진 테이블목록과 이미 존재하는 테이블목록을 비교하여 최단 경로를 선택 적용한다.
                    if (foundPath != null)
                    {
                        //최단경로 샇기
                        if (shortestPath == null)
                        {
                            shortestPath = foundPath;
                        }
                        else if (shortestPath.Count > foundPath.Count)
                        {
                            shortestPath = foundPath;
                        }
                    }
                }
            }

            return shortestPath;
        }

        /// <summary>
        /// 주어진 경로를 기준으로 목표지점까지 최단경로를 찾아낸다.
        /// </summary>
        /// <param name="nPath">기존에 찾은 경로</param>
        /// <param name="table">마지막으로 진입한 테이블</param>
        /// <param name="to">찾고자 하는 경로의 최종 목표 테이블</param>
        /// <returns></returns>
        private InfoCollectionBase<TableInfo> findShortestPath(InfoCollectionBase<TableInfo> nPath, TableInfo table, TableInfo to)
        {
            // Depth-first extension of nPath, whose last element is table. Returns the shortest
            // completed path through any neighbour of table, or null when none reaches to. Tables
            // already on nPath are never re-entered, and this is what ends the recursion on cyclic
            // link graphs.
            InfoCollectionBase<TableInfo> used = new InfoCollectionBase<TableInfo>();    //탐색한 테이블 목록
            InfoCollectionBase<TableInfo> ret;
            InfoCollectionBase<TableInfo> shortestPath = null;

            bool pathRepeated;
            TableInfo nextTable;
            foreach (LinkInfo link in table.Links)
            {
                //link에 테이블 정보가 없을 수도 있다.
                if (link.To == null || link.From == null || link.To.Parent == null || link.From.Parent == null) continue;

                nextTable = ((table.Code.Equals(link.FromTableCode)) ? link.To.Parent : link.From.Parent);

                // Reaching to directly completes the path; a copy is kept if it is shorter than
                // the best so far, and the loop continues through the remaining links.
                if (nextTable == to)
                {
                    //탐색할 테이블이 찾으려는 테이블이면 등록
                    nPath.Add(nextTable);

                    //최단경로 저장하기
                    if (shortestPath == null)
                    {
                        shortestPath = new InfoCollectionBase<TableInfo>();
                        foreach (TableInfo tbl in nPath)
                        {
                            shortestPath.Add(tbl);
                        }
                    }
                    else if (shortestPath.Count > nPath.Count)
                    {                        
                        shortestPath.Clear();
                        foreach (TableInfo tbl in nPath)
                        {
                            shortestPath.Add(tbl);
                        }
                    }
                }
                else
                {
                    //기왕찾은 테이블이면 다시 찾지 않는다.
                    if (used.Contains(nextTable)) continue;

                    used.Add(nextTable);

                    //기존에 탐색한 경로에 이미 등장하고 있는지 여부
                    pathRepeated = false;
                    // Linear scan of the current path. Unlike used, this cycle check covers every
                    // table entered since the search began at from.
                    foreach (TableInfo tbl in nPath)
                    {
                        if (tbl == nextTable)
                        {
                            pathRepeated = true;
                            break;
                        }
                    }

                    //이미 등장하고 있으면 더이상의 찾기는 중지하고 그 다음 테이블을 찾아본다.
                    if (pathRepeated) continue;


                    //기존에 탐색한 경로를 복사한다.
                    InfoCollectionBase<TableInfo> newPath = new InfoCollectionBase<TableInfo>();
                    // The path is copied before it is extended, so sibling branches of this loop
                    // each start from the same prefix.
                    foreach (TableInfo tbl in nPath)
                    {
                        newPath.Add(tbl);
                    }

                    //찾는 테이블을 탐색목록에 등록
                    newPath.Add(nextTable);

                    //새로 경로를 구한다.
                    InfoCollectionBase<TableInfo> foundPath = findShortestPath(newPath, nextTable, to);

                    //최단거리를 구한다.
                    if (foundPath != null)
                    {
                        //최단경로 저장
                        if (shortestPath == null)
                        {
                            // Found paths are copied into shortestPath rather than referenced; a
                            // later, strictly shorter path clears and refills it.
                            shortestPath = new InfoCollectionBase<TableInfo>();
                            foreach (TableInfo tbl in foundPath)
                            {
                                shortestPath.Add(tbl);
                            }
                        }
                        else if (shortestPath.Count > foundPath.Count)
                        {
                            shortestPath.Clear();
                            foreach (TableInfo tbl in foundPath)
                            {
                                shortestPath.Add(tbl);
                            }
                        }
                    }
                }
            }

            return shortestPath;
        }

        /// <summary>
        /// 선택된 테이블중 결합가능한 테이블 목록을 돌려준다.
        /// </summary>
        /// <param name="findWhatTables">검색대상 테이블</param>
        /// <param name="baseTable">결합의 대상이 되는 테이블</param>
        /// <returns></returns>
        protected virtual InfoCollectionBase<TableInfo> getTableLinkPaths(InfoCollectionBase<TableInfo> findWhatTables, TableInfo baseTable)
        {
            // Builds the join order for BuildQuery: baseTable first, then every wanted table
            // linked to it directly, then the tables of a shortest path to each remaining wanted
            // table. Every table added after the first is linked to a table earlier in the list,
            // which BuildQuery's join loop relies on when it looks for an earlier partner. Returns
            // null, after logging, as soon as one wanted table cannot be reached.
            InfoCollectionBase<TableInfo> ret = new InfoCollectionBase<TableInfo>();
            TableInfo tmpTbl;

            ret.Add(baseTable);
            bool linkFromBase = false;

            //기준테이블로부터 바로 연결가능한 테이블이 있는지 검색한다.
            foreach (LinkInfo link in baseTable.Links)
            {
                if (link.To == null || link.From == null || link.To.Parent == null || link.From.Parent == null) continue;

                tmpTbl = ((baseTable.Code.Equals(link.FromTableCode)) ? link.To.Parent : link.From.Parent);
                // Only tables the caller asked for are taken here; a neighbour that is not wanted
                // is left out at this step even if it could serve as a bridge.
                if (findWhatTables.Contains(tmpTbl))
                {
                    ret.Add(tmpTbl);
                }
            }

            //즉시 결합이 가능한 테이블를 포함한 목록
            InfoCollectionBase<TableInfo> findTablesNotLinkFromBase = new InfoCollectionBase<TableInfo>();
            // linkFromBase starts true, and any wanted table missing from ret clears it. When
            // every wanted table was reached directly, the list is returned without any path
            // search.
            linkFromBase = true;
            foreach (TableInfo tbl in findWhatTables)
            {
                if (!ret.Contains(tbl))
                {
                    linkFromBase = false;
                    findTablesNotLinkFromBase.Add(tbl);
                }
            }

            //바로 결합가능한 테이블이 아닌 후위 테이블를 검색하여 추가한다.
            if (linkFromBase) return ret;

            InfoCollectionBase<TableInfo> shortestPath;
            // Example: base A is linked to B, and D is reachable only through A–C–D. If B and D
            // are wanted, ret is [A, B] after the direct step, the path to D is [A, C, D], and the
            // result is [A, B, C, D].
            foreach (TableInfo tbl in findTablesNotLinkFromBase)
            {
                // Each full path restarts at baseTable, so tables already in the list are skipped
                // when the path is appended.
                shortestPath = getShortestPath(baseTable, tbl);    //시작테이블과 마지막 테이블
                if (shortestPath != null)
                {
                    foreach (TableInfo t in shortestPath)
                    {
                        // Only tables not yet in the list are added, so the join loop emits each
                        // table once.
                        if (!ret.Contains(t)) ret.Add(t);
                    }
                }
                else
                {
                    //최단경로를 찾지 못한것
                    LogManager.WriteError(string.Format("path not found. [{0}]→[{1}]", baseTable.Name, tbl.Name));
                    return null;
                }
            }
            return ret;
        }

        /// <summary>
        /// Query Diagram에서 Query를 생성한다.
        /// </summary>
        /// <returns></returns>
        public virtual string BuildQuery()
        {
            //where문 유무 판단
            bool haveWhere = false;

            //별칭에 대한 것을 저장한다.
            mUsedAliasList = new Dictionary<string, string>();

            //최종적인 쿼리를 담을 문자열
            StringBuilder query = new StringBuilder();


            //선택된 컬럼대상
            InfoCollectionBase<TableFieldInfo> selectColumns = new InfoCollectionBase<TableFieldInfo>();
            //선택된 테이블대상
            InfoCollectionBase<TableInfo> selectTables = new InfoCollectionBase<TableInfo>();
            #region "선택된 컬럼 및 테이블을 찾는다."

            // A table takes part only if at least one of its fields is checked; fields are
            // collected in table order and then field order before being re-sorted. Recreating
            // mUsedAliasList above keeps alias numbering from carrying over between calls.
            foreach (TableInfo table in Document.Tables)
            {
                //컬럼이 하나라도 선택되면 테이블을 선택목록에 추가
                //링크가 의미없는 방문없이 생겨나므로 필요한 테이블만 선택
                bool exist = false;

                foreach (TableFieldInfo field in table.Fields)
                {
                    //선택된 컬럼인 경우
                    if (field.Checked)
                    {
                        selectColumns.Add(field);
                        exist = true;
                    }
                }

                if (exist)
                {
                    //선택된 테이블인 경우
                    selectTables.Add(table);
                }
            }
            #endregion

            //선택된 컬럼이 없으면 실행일 되지 않는다.
            if (selectColumns.Count == 0) return "";

            //출력 순번으로 정렬하기
            List<TableFieldInfo> sortedList = new List<TableFieldInfo>();
            // The fields are copied into a List, sorted ascending by SelectOutOrder and copied
            // back. List.Sort is not stable, so fields sharing a SelectOutOrder may come out in
            // either order. The sorted order sets the SELECT list and also the order of WHERE
            // filters and GROUP BY entries.
            foreach (TableFieldInfo field in selectColumns)
            {
                sortedList.Add(field);
            }

            sortedList.Sort(delegate(TableFieldInfo a, TableFieldInfo b)
            {
                return a.SelectOutOrder.CompareTo(b.SelectOutOrder);
            });

            //정렬된 것을 다시 복사
            selectColumns.Clear();
            foreach (TableFieldInfo field in sortedList)
            {
                selectColumns.Add(field);
            }


            //선택된 테이블이 1개일 경우
            if (selectTables.Count == 1)
            {
                //별칭을 부여
                selectTables[0].Alias = string.IsNullOrEmpty(selectTables[0].AliasCustom) ? "T1" : selectTables[0].AliasCustom;

                // Single-table form: no join conditions are needed. Every column reference below
                // uses the alias set just above (AliasCustom, else T1).
                query.Remove(0, query.Length);
                query.Append(" SELECT ");

                #region "컬럼 출력"
                for (int i = 0; i < selectColumns.Count; i++)
                {
                    TableFieldInfo fld = selectColumns[i];

                    // The first column is indented with a space and later ones start with a comma,
                    // giving one column per line.
                    if (i == 0)
                        query.Append("\n\t\t " + getColumnQuery(fld, enQueryPart.SelectPart));
                    else
                        query.Append("\n\t\t," + getColumnQuery(fld, enQueryPart.SelectPart));
                }
                #endregion

                query.Append("\n  FROM  ");
                query.Append(getTableQuery(selectTables[0], true));

                //테이블에 기본으로 설정된 Criteria생성
                if (!string.IsNullOrEmpty(selectTables[0].Criteria))
                {
                    // haveWhere decides whether each following filter opens with WHERE or
                    // continues with AND.
                    query.Append("\n  WHERE  " + getTableWhere(selectTables[0]));
                    haveWhere = true;
                }


                #region "필터 출력"
                //필터 출력
                {
                    foreach (TableFieldInfo fld in selectColumns)
                    {
                        // Filter holds the condition text that follows the column and is appended
                        // as written: a filter of = 'Y' on STATUS yields "T1"."STATUS" = 'Y' when
                        // quoting is All.
                        if (!string.IsNullOrEmpty(fld.Filter))
                        {
                            if (!haveWhere)
                            {
                                query.AppendFormat("\n  WHERE  {0} {1}", getColumnQuery(fld, enQueryPart.WherePart), fld.Filter);
                                haveWhere = true;
                            }
                            else
                            {
                                query.AppendFormat("\n    AND  {0} {1}", getColumnQuery(fld, enQueryPart.WherePart), fld.Filter);
                            }
                        }
                    }
                }
                #endregion

                #region "Group By 설정"
                string strGroupBy = "";

                //요약필드가 사용설정되어 있는 경우만 체크한다.
                if (Document.GroupUse)
                {
                    //GroupBy는 요약필드가 아닌 것만 출력
                    //묶어서 조회
                    for (int i = 0; i < selectColumns.Count; i++)
                    {
                        TableFieldInfo fld = selectColumns[i];
                        // With GroupUse on, every selected column that is not aggregated goes into
                        // GROUP BY: a column listed in GroupColumns only when its GroupFunction is
                        // None, any other column always. This branch reads GroupColumns without a
                        // null check, so it must be non-null whenever GroupUse is set.
                        bool appendTextForGroupBy = false;

                        //요약필드에 포함되어 있는 경우만
                        if (Document.GroupColumns.Contains(fld.Code) == true)
                        {
                            //요약함수가 None이면 GroupBy에 등록한다.
                            if (fld.GroupFunction == enGroupFunc.None)
                            {
                                appendTextForGroupBy = true;
                            }
                        }
                        else
                        {
                            //요약필드에 포함되어 있지 않은 경우는 그대로 추가
                            appendTextForGroupBy = true;
                        }

                        if (appendTextForGroupBy == true)
                        {
                            if (string.IsNullOrEmpty(strGroupBy))
                                strGroupBy += "\n\t\t " + getColumnQuery(fld, enQueryPart.GroupByPart);
                            else
                                strGroupBy += "\n\t\t," + getColumnQuery(fld, enQueryPart.GroupByPart);
                        }
                    }
                }


                //요약필드가 아닌 것만 출력
                if (!string.IsNullOrEmpty(strGroupBy)) strGroupBy = "\n  GROUP BY  " + strGroupBy;
                #endregion

                #region "OrderBy 설정"
                // SortColumns gives the ORDER BY order. A sort column is used only if it is among
                // the selected columns, matched by Code, and, when grouping with a non-empty
                // GroupColumns, only if it is not aggregated. The text of its OrderBy value is
                // written after the column.
                string strOR_BY = "";
                //OrderBy - 정렬설정 값이 있는 것
                foreach (TableFieldInfo fld in Document.SortColumns)
                {
                    bool appendTextForOrderBy = false;

                    if (Document.GroupUse && (Document.GroupColumns != null && Document.GroupColumns.Count > 0))
                    {
                        //그룹설정에서 정렬이 설정된 것은 제외
                        //요약필드에 포함되어 있는 경우만
                        if (Document.GroupColumns.Contains(fld.Code) == true)
                        {
                            //요약함수가 None이면 OrderBy에 등록
                            if (fld.GroupFunction == enGroupFunc.None)
                            {
                                appendTextForOrderBy = true;
                            }
                        }
                        else
                        {
                            //요약필드에 포함되어 있지 않은 경우는 그대로 추가
                            appendTextForOrderBy = true;
                        }
                    }
                    else
                    {
                        appendTextForOrderBy = true;


                    }
                    if (appendTextForOrderBy == true)
                    {
                        if (selectColumns.Contains(fld.Code) == true)
                        {
                            string temp = getColumnQuery(fld, enQueryPart.OrderByPart, fld.OrderBy.ToString());
                            if (!string.IsNullOrEmpty(strOR_BY))
                                strOR_BY += "\n\t\t," + temp;
                            else
                                strOR_BY += "\n\t\t " + temp;
                        }
                    }
                }
                if (!string.IsNullOrEmpty(strOR_BY)) strOR_BY = "\n  ORDER BY  " + strOR_BY;
                #endregion


                // GROUP BY must precede ORDER BY in SQL, hence this append order.
                query.Append(strGroupBy);
                query.Append(strOR_BY);

                return query.ToString();
            }
            else if (selectTables.Count > 1)
            {
                //기준테이블 찾기
                BaseTable = FindBaseTable(selectTables);
                // FindBaseTable returns null only when every selected table has null Links; the
                // result is then an empty query.
                if (BaseTable == null) return string.Empty;


                //선택된 테이블끼리 결합가능한 경로를 찾는다.
                InfoCollectionBase<TableInfo> tablePath = getTableLinkPaths(selectTables, BaseTable);
                // A null path means some selected table cannot be reached over links from the base
                // table. An empty string is returned rather than a query that is missing tables.
                if (tablePath == null) return string.Empty;

                //적절한 기준테이블을 재선택
                BaseTable = FindBaseTable(tablePath);
                // The list passed in already holds the bridge tables from the first search, and
                // those pass straight through into the new list.
                tablePath = getTableLinkPaths(tablePath, BaseTable);

                // The second search runs from the re-picked base, which may be a bridge table
                // added by the first search, and it can fail too.
                if (tablePath == null) {  return string.Empty; }
                #region "테이블 별칭 생성"

                //테이블 별칭을 생성
                //테이블 별칭이 필요한 테이블만 모아서 별칭을 생성하면 보기도 편하고 이름도 많이 줄어든다.
                int count = 0;
                // Numbering skips tables with a custom alias, so aliases run T1, T2… over default
                // tables only. Each table appears once on the path, so it gets a single alias.
                foreach (TableInfo tbl in tablePath)
                {
                    // Example: for a path [A, B, C] where only B has an AliasCustom of X, the
                    // aliases become T1, X, T2.
                    if (string.IsNullOrEmpty(tbl.AliasCustom))
                    {
                        tbl.Alias = string.Format("T{0}", count = count + 1);
                    }
                    else
                    {
                        tbl.Alias = tbl.AliasCustom;
                    }
                }
                #endregion


                #region "컬럼 출력"

                //select    컬럼명 [별명]
                query.Remove(0, query.Length);
                query.Append(" SELECT ");
                for (int i = 0; i < selectColumns.Count; i++)
                {
                    TableFieldInfo fld = selectColumns[i];

                    if (i == 0)
                        query.Append("\n\t\t " + getColumnQuery(fld, enQueryPart.SelectPart));
                    else
                        query.Append("\n\t\t," + getColumnQuery(fld, enQueryPart.SelectPart));
                }

                #endregion

                #region "From문과 On문 생성"
                // The join is built by walking tablePath in order: the first table opens FROM, and
                // each later table is joined to one earlier table, upperTable, using only the
                // links between those two.
                bool firstPath = true;
                StringBuilder tempOnQuery = new StringBuilder();
                int pathMinus = 0;
                string onClause;

                enJoinType upperJoinType = enJoinType.Inner;
                // Declared outside the loop, so it keeps every table before position i and grows
                // by one table per iteration.
                InfoCollectionBase<TableInfo> upperTableList = new InfoCollectionBase<TableInfo>();
				TableInfo upperTable = null;
                for (int i = 0; i < tablePath.Count; i++)
                {
                    TableInfo table = tablePath[i];
                    if (firstPath)
                    {
                        firstPath = false;
                        //from      테이블명 별명
                        query.Append("\n  FROM  " + getTableQuery(table, true));
						continue;
                    } 
                    // Adding tablePath[i - 1] here, after the first table's continue, makes the
                    // list hold tables 0 through i-1 while table i is handled.
                    upperTableList.Add(tablePath[i - 1]);


                    // Per-table state is reset here so nothing carries over from the previous
                    // table's join.
                    onClause = string.Empty;
                    //on문 생성
                    //현재 테이블과 On문 구성의 목적이 되는 링크를 찾는다.
                    upperJoinType = enJoinType.Inner;
                    upperTable = null;
                    pathMinus = 0;
                    // First pass over this table's links: find the earlier tables it is linked to
                    // in either direction and settle on one as upperTable, with getLinkTableCount
                    // deciding when several qualify.
                    foreach (LinkInfo link in table.Links)
                    {
                        if (link.To == null || link.From == null || link.To.Parent == null || link.From.Parent == null) continue;
                        //결합정보 방향이 다른 경우는 제외
                        //월인 경우는 link의 from, to가 동일하거나 with결합을 포함하여 해당 경우는 무시한다.
                        if (link.From.Parent == table)
                        {
                            //필수적인 테이블만 추출
                            foreach (var tmpT in upperTableList)
                            {
                                if (link.To.Parent == tmpT)
                                {
                                    //상위테이블이 가장 많은 결합관계인 것을 찾는다.
                                    if (pathMinus == 0)
                                    {
                                        //찾은 적이 없으면
                                        pathMinus = getLinkTableCount(tmpT);
                                        upperTable = tmpT;
                                    }
                                    else
                                    {
                                        if (getLinkTableCount(tmpT) > pathMinus)
                                        {
                                            upperTable = tmpT;
                                        }
                                    }
                                }
                            }
                        }
                        else if (link.To.Parent == table)
                        {
                            //필수적인 테이블만 추출
                            foreach (var tmpT in upperTableList)
                            {
                                if (link.From.Parent == tmpT)
                                {
                                    //상위테이블이 가장 많은 결합관계인 것을 찾는다.
                                    if (pathMinus == 0)
                                    {
                                        //찾은 적이 없으면
                                        pathMinus = getLinkTableCount(tmpT);
                                        upperTable = tmpT;
                                    }
                                    else
                                    {
                                        if (getLinkTableCount(tmpT) > pathMinus)
                                        {
                                            upperTable = tmpT;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Second pass: every link between this table and upperTable adds a condition,
                    // joined by AND, both to onClause for ANSI and to tempOnQuery for Oracle, so
                    // joins on several columns come out whole.
                    foreach (LinkInfo link in table.Links)
                    {
                        if (link.To == null || link.From == null || link.To.Parent == null || link.From.Parent == null) continue;
                        if (link.From.Parent == table)
                        {

                            //필수적인 테이블만 추출
                            if (link.To.Parent == upperTable)
                            {
                                //상위테이블이 가장 많은 결합관계인 것을 찾는다.

                                switch (link.JoinType)
                                {
                                    // This table is the link's From side, but in SQL it is joined
                                    // onto the earlier table, so Left and Right are swapped. A
                                    // link whose From table is LEFT joined to upper becomes upper
                                    // RIGHT OUTER JOIN table, which still keeps this table's rows.
                                    // getOnQuery is called with reverse set so upperTable's column
                                    // is written first.
                                    case enJoinType.Inner:
                                        upperJoinType = enJoinType.Inner;
                                        break;
                                    case enJoinType.Left:
                                        upperJoinType = enJoinType.Right;
                                        break;
                                    case enJoinType.Right:
                                        upperJoinType = enJoinType.Left;
                                        break;
                                }

                                if (!string.IsNullOrEmpty(onClause)) onClause += " AND ";
                                //on문 생성
                                onClause += getOnQuery(link, true);


                                // tempOnQuery collects the conditions of every table across the
                                // loop; only the first condition opens with WHERE.
                                if (tempOnQuery.Length == 0)
                                    tempOnQuery.Append("\n WHERE " + getOnQuery(link, true));
                                else
                                    tempOnQuery.Append("\n AND " + getOnQuery(link, true));
                            }
                        }
                        else if (link.To.Parent == table)
                        {
                            //필수적인 테이블만 추출
                            if (link.From.Parent == upperTable)
                            {
                                //상위테이블이 가장 많은 결합관계인 것을 찾는다.
                                upperJoinType = link.JoinType;

                                // Here upperTable is the link's From side, which matches the SQL
                                // order, so the link's join type and column order are used as they
                                // are. When several links qualify, the last one processed sets the
                                // join type.
                                if (!string.IsNullOrEmpty(onClause)) onClause += " AND ";
                                //on문 생성
                                onClause += getOnQuery(link, false);


                                if (tempOnQuery.Length == 0)
                                    tempOnQuery.Append("\n WHERE " + getOnQuery(link, false));
                                else
                                    tempOnQuery.Append("\n AND " + getOnQuery(link, false));
                            }
                        }
                    }

                    //join 대상 table명
                    if (Document.SQLSyntaxType == enSQLSyntaxType.Oracle)
                    {
                        // Oracle style lists the tables with commas and leaves the join conditions
                        // to the WHERE built from tempOnQuery.
                        query.Append("\n\t," + getTableQuery(table, true));
                    }
                    else if (Document.SQLSyntaxType == enSQLSyntaxType.ANSI)
                    {
                        // ANSI style writes the join keyword from upperJoinType and then ON with
                        // this table's own conditions.
                        switch (upperJoinType)
                        {
                            case enJoinType.Inner:
                                query.Append("\n  INNER JOIN " + getTableQuery(table, true));
                                break;
                            case enJoinType.Left:
                                query.Append("\n  LEFT OUTER JOIN " + getTableQuery(table, true));
                                break;
                            case enJoinType.Right:
                                query.Append("\n  RIGHT OUTER JOIN " + getTableQuery(table, true));
                                break;
                        }
                        //on문 생성
                        query.Append("\t ON (" + onClause + ")");
                    }
                }
                #endregion


                #region "Join조건 및 필터 설정"
                // haveJoinClause tracks whether WHERE has been written yet, so table criteria and
                // filters choose between WHERE and AND.
                bool haveJoinClause = false;
                
                //Where문
                if (Document.SQLSyntaxType == enSQLSyntaxType.Oracle)
                {
                    //where      컬럼명 = 컬럼명
                    if (tempOnQuery.Length > 0)
                    {
                        // The Oracle join conditions go first; they already begin with WHERE.
                        query.Append(tempOnQuery);
                        haveJoinClause = true;
                    }

                    //공통테이블 기본으로 설정된 Criteria생성 - 구문생성은 Oracle type에만 존재
                    foreach (TableInfo tbl in tablePath)
                    {
                        // The Criteria of every table on the path is added, bridge tables
                        // included, with [field] tokens resolved by getTableWhere.
                        if (!string.IsNullOrEmpty(tbl.Criteria))
                        {
                            if (!haveJoinClause)
                                query.Append("\n  WHERE  " + getTableWhere(tbl));
                            else
                                query.Append("\n  AND  " + getTableWhere(tbl));

                            haveJoinClause = true;
                        }
                    }

                }
                else
                {
                    //공통테이블 기본으로 설정된 Criteria생성 - 구문생성은 ANSI type에만 존재
                    foreach (TableInfo tbl in tablePath)
                    {
                        if (!string.IsNullOrEmpty(tbl.Criteria))
                        {
                            if (!haveJoinClause)
                                query.Append("\n  WHERE  " + getTableWhere(tbl));
                            else
                                query.Append("\n  AND  " + getTableWhere(tbl));

                            haveJoinClause = true;
                        }
                    }
                }

                //자주 쓰이는 컨디션 설정 - 공용 필터
                foreach (TableFieldInfo fld in selectColumns)
                {
                    // Filters come only from selected columns; the AND form uses a wider indent
                    // than WHERE so the conditions line up.
                    if (!string.IsNullOrEmpty(fld.Filter))
                    {
                        if (!haveJoinClause)
                        {
                            query.AppendFormat("\n  WHERE  {0} {1} ", getColumnQuery(fld, enQueryPart.WherePart), fld.Filter);
                            haveJoinClause = true;
                        }
                        else
                        {
                            query.AppendFormat("\n    AND  {0} {1}", getColumnQuery(fld, enQueryPart.WherePart), fld.Filter);
                        }
                    }
                }

                #endregion


                #region "Group By 설정"
                string groupBy = "";

                //요약필드가 사용설정되어 있는 경우만 체크한다.
                if (Document.GroupUse && (Document.GroupColumns != null && Document.GroupColumns.Count > 0))
                {
                    //GroupBy는 요약필드가 아닌 것만 출력
                    //묶어서 조회
                    for (int i = 0; i < selectColumns.Count; i++)
                    {
                        TableFieldInfo fld = selectColumns[i];
                        bool appendTextForGroupBy = false;

                        //요약필드에 포함되어 있는 경우만
                        if (Document.GroupColumns.Contains(fld.Code) == true)
                        {
                            //요약함수가 None이면 GroupBy에 등록한다.
                            if (fld.GroupFunction == enGroupFunc.None)
                            {
                                appendTextForGroupBy = true;
                            }
                        }
                        else
                        {
                            //요약필드에 포함되어 있지 않은 경우는 그대로 추가
                            appendTextForGroupBy = true;
                        }

                        if (appendTextForGroupBy == true)
                        {
                            if (string.IsNullOrEmpty(groupBy))
                                groupBy += "\n\t\t " + getColumnQuery(fld, enQueryPart.GroupByPart);
                            else
                                groupBy += "\n\t\t," + getColumnQuery(fld, enQueryPart.GroupByPart);
                        }
                    }
                }

                //요약필드가 아닌 것만 출력
                if (!string.IsNullOrEmpty(groupBy)) groupBy = "\n  GROUP BY  " + groupBy;
                #endregion

                #region "OrderBy 설정"
                // Same rules as the single-table ORDER BY: only selected columns, in SortColumns
                // order, with aggregated columns left out while grouping.
                string orderBy = "";
                //OrderBy - 정렬설정 값이 있는 것                
                foreach (TableFieldInfo fld in Document.SortColumns)
                {
                    bool appendTextForOrderBy = false;

                    if (Document.GroupUse && (Document.GroupColumns != null && Document.GroupColumns.Count > 0))
                    {
                        //그룹설정에서 정렬이 설정된 것은 제외
                        //요약필드에 포함되어 있는 경우만
                        if (Document.GroupColumns.Contains(fld.Code) == true)
                        {
                            //요약함수가 None이면 OrderBy에 등록
                            if (fld.GroupFunction == enGroupFunc.None)
                            { 
                                appendTextForOrderBy = true;
                            }
                        }
                        //요약필드에 포함되어 있지 않은 경우는 그대로 추가
                        else
                        {
                            appendTextForOrderBy = true;
                        }
                    }
                    else
                    { 
                        appendTextForOrderBy = true;
                    }

                    if (appendTextForOrderBy == true)
                    {
                        if (selectColumns.Contains(fld.Code))
                        {
                            string temp = getColumnQuery(fld, enQueryPart.OrderByPart, fld.OrderBy.ToString());
                            if (!string.IsNullOrEmpty(orderBy))
                                orderBy += "\n\t\t," + temp;
                            else
                                orderBy += "\n\t\t " + temp;
                        }
                    }
                }
                if (!string.IsNullOrEmpty(orderBy)) orderBy = "\n  ORDER BY  " + orderBy;
                #endregion

                query.Append(groupBy);
                query.Append(orderBy);

                return query.ToString();
            }
            else
                return query.ToString();
        }

        /// <summary>
        /// 결합테이블의 ON문을 구한다.
        /// </summary>
        /// <param name="lnk">결합정보</param>
        /// <param name="reverse">왼쪽과 오른쪽을 뒤집어서 표시할지 여부</param>
        /// <returns></returns>
        public virtual string getOnQuery(LinkInfo lnk, bool reverse)
        {
            // Renders one link as a join condition. Each end becomes "alias"."column" (quoted only
            // when quoting is All), or a parenthesised formula for calculated fields, and reverse
            // swaps the two sides. An operator of SQL replaces all of this with the link's own SQL
            // text; otherwise the join type decides whether Oracle's (+) marker is added.
            string tmp = "";

            string fromAlias = lnk.From.Parent.Alias;       //lnk.From.Alias가 맞지만. Table Alias와 Link의 Alias가 구분되지 않아 강제로 ToAlias를 Link의 기준테이블에 우선적용한다.
            string oper = lnk.Operator;
            string toAlias = lnk.To.Parent.Alias;

            string fromColumn = "";
            string toColumn = "";

            //연산자 생성
            #region "Column 구하기"

            if (lnk.From.DataType == enDataType.Calculation)
            {
                fromColumn = string.Format("({0})", GetCalcFormula(lnk.From));
            }
            else
            {
                fromColumn = string.Format("{2}{0}{2}.{2}{1}{2}", fromAlias, lnk.From.Name, getDoubleQuotation());
            }

            if (lnk.To.DataType == enDataType.Calculation)
            {
                toColumn = string.Format("({0})", GetCalcFormula(lnk.To));
            }
            else
            {
                toColumn = string.Format("{2}{0}{2}.{2}{1}{2}", toAlias, lnk.To.Name, getDoubleQuotation());
            }

            // reverse lets BuildQuery write the earlier table's column first, whichever end of the
            // link it is on.
            if (reverse)
            {
                //역순으로 표시되는 경우
                string tempA = fromColumn;
                fromColumn = toColumn;
                toColumn = tempA;
            }

            #endregion

            #region "SQL속성이 있으면"

            // For the SQL operator, lnk.SQL is free text in which each [name] is looked up among
            // both tables' Fields and KeyFields and replaced with that field's column text; a name
            // that is not found is removed with its brackets. Join type and reverse have no effect
            // on this form. Example with quoting All and aliases T1 and T2: [A] = [B] + 1 becomes
            // "T1"."A" = "T2"."B" + 1.
            if (oper == "SQL")
            {
                //필드 정보 모음
                InfoCollectionBase<TableFieldInfo> allFields = new InfoCollectionBase<TableFieldInfo>();
                foreach (TableFieldInfo fld in lnk.From.Parent.Fields)
                {
                    allFields.Add(fld);
                }
                foreach (TableFieldInfo fld in lnk.From.Parent.KeyFields)
                {
                    allFields.Add(fld);
                }
                foreach (TableFieldInfo fld in lnk.To.Parent.Fields)
                {
                    allFields.Add(fld);
                }
                foreach (TableFieldInfo fld in lnk.To.Parent.KeyFields)
                {
                    allFields.Add(fld);
                }

                //링크정보.SQL속성을 읽어서 컬럼영역을 컬럼정보로 교체한다.
                string linkSQLText = lnk.SQL;
				while (true)
				{
					// Each pass handles the first remaining [ ... ] pair and rebuilds the string;
					// the loop ends when no [ is left or a [ has no closing ].
					int fldStartPos = linkSQLText.IndexOf("[");
					if (fldStartPos < 0) break;
					int fldEndPos = linkSQLText.IndexOf("]", fldStartPos);
					if (fldEndPos < 0) break;

					string fldName = linkSQLText.Substring(fldStartPos + 1, fldEndPos - fldStartPos - 1);
					if (allFields.Contains(fldName))
					{
						// fromColumn is reused here as scratch space; after this block only
						// linkSQLText is returned.
						TableFieldInfo test = allFields[fldName];

						if (test.DataType == enDataType.Calculation)
						{
							fromColumn = string.Format("({0})", GetCalcFormula(test));
						}
						else
						{
							fromColumn = string.Format("{2}{0}{2}.{2}{1}{2}", test.Parent.Alias, test.Name, getDoubleQuotation());
						}
						//컬럼명 지정
						linkSQLText = linkSQLText.Substring(0, fldStartPos) + fromColumn + linkSQLText.Substring(fldEndPos + 1);
					}
					else
					{
						linkSQLText = linkSQLText.Substring(0, fldStartPos) + linkSQLText.Substring(fldEndPos + 1);
					}
				}

                return linkSQLText;
            }
            #endregion

            // Inner joins need no marker. For Left, Oracle syntax puts (+) on lnk.To's column, the
            // optional side, and with reverse that column is written first. Example with From
            // T1.A, To T2.B and operator =: "T1"."A" = "T2"."B"(+), or "T2"."B"(+) = "T1"."A" when
            // reversed. Right puts the marker on lnk.From's column instead. ANSI leaves the marker
            // out because the JOIN keyword carries the outer join.
            if (lnk.JoinType == enJoinType.Inner)
            {
                tmp = fromColumn + " " + oper + " " + toColumn;
            }
            else if (lnk.JoinType == enJoinType.Left)
            {
                //Outer Join이 SQL종별 별도로 표준되어 있지 않았지만 최근 ANSI에 표준안이 만들어짐
                switch (Document.SQLSyntaxType)
                {
                    case enSQLSyntaxType.Oracle:
                        if (reverse)
                            tmp = fromColumn + "(+) " + oper + " " + toColumn;
                        else
                            tmp = fromColumn + " " + oper + " " + toColumn + "(+)";
                        break;
                    case enSQLSyntaxType.ANSI:
                        tmp = fromColumn + " " + oper + " " + toColumn;
                        break;
                }
            }
            else if (lnk.JoinType == enJoinType.Right)
            {
                switch (Document.SQLSyntaxType)
                {
                    case enSQLSyntaxType.Oracle:
                        if (reverse)
                            tmp = fromColumn + " " + oper + " " + toColumn + "(+)";
                        else
                            tmp = fromColumn + "(+) " + oper + " " + toColumn;
                        break;
                    case enSQLSyntaxType.ANSI:
                        tmp = fromColumn + " " + oper + " " + toColumn;
                        break;
                }
            }

            // tmp stays empty for a join type or syntax type not handled above.
            return tmp;
        }

        /// <summary>
        /// 선택된 테이블중 기준테이블을 찾는다.
        /// </summary>
        /// <param name="selectTables">선택된 테이블</param>
        /// <returns>기준테이블</returns>
        public virtual TableInfo FindBaseTable(InfoCollectionBase<TableInfo> selectTables)
        {
            // Chooses the table that opens FROM: the one with the highest getLinkTableCount,
            // DrivingWeight included. The earlier table keeps the lead on a tie, tables whose
            // Links is null are skipped, and null is returned if all of them are. Example: counts
            // A=1, B=3, C=3 pick B. A single table is returned as it is.
            if (selectTables.Count == 1)
            {
                return selectTables[0];
            }
            else
            {
                TableInfo ret = null;
                int maxLinks = 0;

                //링크가 가장 많은 테이블 찾기
                for (int i = 0; i < selectTables.Count; i++)
                {
                    TableInfo tbl = selectTables[i];
                    if (tbl.Links == null)
                        continue;

                    if (ret == null)
                    {
                        ret = tbl;
                        maxLinks = getLinkTableCount(ret);
                    }
                    else
                    {
                        int otherLinks = getLinkTableCount(tbl);
                        if (otherLinks > maxLinks)
                        {
                            ret = tbl;
                            maxLinks = otherLinks;
                        }
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// 테이블로부터 생성가능한 별칭 테이블의 수를 찾는다.
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public int getLinkTableCount(TableInfo table)
        {
            // For each link, the code of the end that is not this table goes into a
            // KeyValueCollection; a link with both ends on this table adds nothing. Only link
            // codes are read, so links without resolved columns still count. The result is the
            // collection's Count plus DrivingWeight, which shifts a table's rank in FindBaseTable
            // and in BuildQuery's choice of upperTable.
            KeyValueCollection links = new KeyValueCollection();

            foreach (LinkInfo link in table.Links)
            {
                if (link.FromTableCode != table.Code)
                    links.Add(link.FromTableCode);
                else if (link.ToTableCode != table.Code)
                    links.Add(link.ToTableCode);
            }

            return links.Count + table.DrivingWeight;
        }

        /// <summary>
        /// 테이블로부터 연결된 테이블 목록을 찾는다.
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public InfoCollectionBase<TableInfo> getLinkTableList(TableInfo table)
        {
            InfoCollectionBase<TableInfo> links = new InfoCollectionBase<TableInfo>();

            foreach (LinkInfo link in table.Links)
            {
                if (link.ToTableCode != table.Code)
                {
                    if (links.Contains(link.ToTableCode) == false)
                    {
                        // Linked tables are resolved through Document.Tables by the code stored on
                        // the link.
                        TableInfo tmp = Document.Tables[link.ToTableCode];
                        links.Add(tmp);
                        break;
                    }
                    else
                    {
                        if (links.Contains(link.FromTableCode) == false)
                        {
                            TableInfo tmp = Document.Tables[link.FromTableCode];
                            links.Add(tmp);
                            break;
                        }
                    }
                }
            }

            return links;
        }

        /// <summary>
        /// 테이블 쿼리를 구한다.
        /// </summary>
        /// <param name="table"></param>
        /// <param name="useTableAlias"></param>
        /// <returns></returns>
        public virtual string getTableQuery(TableInfo table, bool useTableAlias)
        {
            // Gives a table's FROM text: a VirtualTable's PhysicalCode in parentheses as an inline
            // view; otherwise its name, optionally qualified by a schema. The quoted alias follows
            // when useTableAlias is set. Example: table ORDERS with alias T1 and quoting All
            // yields ORDERS "T1".
            string ret = "";

            if (table.Type == enMetaType.VirtualTable)
                ret = "(" + table.PhysicalCode + ")";
            else
            {
                // With UseSchemaNameInSQL set, PhysicalCode is the default. A MetaLinks row whose
                // TO_DBMS_SID equals mSID and whose SCHEMA_NAME equals the table's Owner replaces
                // it with TO_SCHEMA_NAME.Name, and if several rows match, the last one wins.
                // string.Equals(object) is false for DBNull or non-string cells. Example: Owner
                // SALES, a row mapping SALES to S2, and Name ORDERS give S2.ORDERS.
                if (Document.UseSchemaNameInSQL)
                {
                    ret = table.PhysicalCode;

                    //스키마명을 사용할 경우
                    if (MetaLinks != null)
                    {
                        foreach (DataRowView rv in MetaLinks.DefaultView)
                        {
                            if (mSID != null && table.Owner != null && mSID.Equals(rv["TO_DBMS_SID"]) && table.Owner.Equals(rv["SCHEMA_NAME"]))
                            {
                                ret = string.Format("{0}.{1}", rv["TO_SCHEMA_NAME"], table.Name);
                            }
                        }
                    }
                }
                else
                {
                    ret = table.Name;
                }
            }

            // The table alias is quoted only when quoting is All; the OnlyAlias setting applies to
            // column aliases, not table aliases.
            if (useTableAlias) ret += " " + getDoubleQuotation() + table.Alias + getDoubleQuotation();

            return ret;
        }

        /// <summary>
        /// 테이블 Where를 구한다.
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public virtual string getTableWhere(TableInfo table)
        {
            // Turns a table's Criteria into SQL in one scan of its characters. Line breaks outside
            // brackets become spaces, quote characters toggle inQ27, and a [ seen while inQ27 is
            // set does not start a field name. Each [name] is resolved through FindTableFieldInfo
            // and written as a WHERE column reference; an unresolved name is written without its
            // brackets. Example with alias T1 and quoting All: [STATUS] = 'Y' becomes
            // "T1"."STATUS" = 'Y'.
            if (string.IsNullOrEmpty(table.Criteria))
                return string.Empty;
            else
            {
                char[] str = table.Criteria.ToCharArray();

                bool in2B5D = false; //[] 문자열 내부 처리 여부
                bool inQ27 = false; //'' 문자열 내부 처리 여부
                string tmp = "";
                string result = "";
                for (int i = 0; i < str.Length; i++)
                {
                    switch (str[i])
                    {
                        case '\n':  //0x0A
                        // Inside a bracketed name a line break is dropped instead, so a name split
                        // across lines is still matched.
                        case '\r':  //0x0D
                            //in2B5D영역(필드명)을 처리하는 경우 행종료를 생략한다.
                            if (in2B5D)
                            {
                                
                            }
                            else
                            {
                                //개행문자를 공백문자로 교체
                                result += " ";
                            }
                            break;

                        case '\'':  //0x27
                            inQ27 = !inQ27;
                            result += str[i].ToString();
                            break;

                        case '[':   //0x5B
                            if (!inQ27)
                                in2B5D = true;
                            break;

                        case ']':   //0x5D
                            if (in2B5D)
                            {
                                in2B5D = false;

                                // An empty [] writes nothing, and the name is trimmed before
                                // lookup, so [ STATUS ] resolves like [STATUS].
                                if (!string.IsNullOrEmpty(tmp))
                                {
                                    TableFieldInfo fld = FindTableFieldInfo(table, tmp.Trim());
                                    if (fld == null)
                                        result += tmp;
                                    else
                                        result += getColumnQuery(fld, enQueryPart.WherePart, string.Empty);
                                    tmp = "";
                                }
                            }
                            else
                                result += str[i].ToString();
                            break;

                        default:
                            if (in2B5D)
                                tmp += str[i].ToString();
                            else
                                result += str[i].ToString();
                            break;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// 컬럼 쿼리를 구한다.
        /// </summary>
        /// <param name="fld"></param>
        /// <param name="part"></param>
        /// <returns></returns>
        public virtual string getColumnQuery(TableFieldInfo fld, enQueryPart part)
        {
            // Shorthand for the three-argument form with no extra text; for OrderByPart this
            // leaves only a trailing space after the column.
            return getColumnQuery(fld, part, string.Empty);
        }

        /// <summary>
        /// Double Quoation을 구한다.
        /// </summary>
        /// <returns></returns>
        public string getDoubleQuotation()
        {
            // Identifier quote for table aliases and column names: a double quote only when
            // DoubleQuotationInSQLType is All, otherwise nothing.
            return (Document.DoubleQuotationInSQLType == enDoubleQuotationType.All) ? "\"" : "";
        }

        public string getDoubleQuotationOnlyAlias()
        {
            // Quote for column aliases after AS: a double quote for All or OnlyAlias.
            return (Document.DoubleQuotationInSQLType == enDoubleQuotationType.All || Document.DoubleQuotationInSQLType == enDoubleQuotationType.OnlyAlias) ? "\"" : "";
        }

        /// <summary>
        /// 컬럼 쿼리를 구한다.
        /// </summary>
        /// <param name="fld"></param>
        /// <param name="part"></param>
        /// <param name="extString"></param>
        /// <returns></returns>
        public virtual string getColumnQuery(TableFieldInfo fld, enQueryPart part, string extString)
        {
            //쿼리에 해당하는 부분을 돌려준다.
            switch (part)
            {

                // GROUP BY, ORDER BY and WHERE use bare column references with no alias or
                // aggregate, so they never touch mUsedAliasList. Only the select form, reached
                // when part matches none of these cases, goes through getColumnGroupAsQuery.
                // extString matters only for ORDER BY, where it follows the column.
                case enQueryPart.GroupByPart:
                    if (fld.DataType == enDataType.Calculation) return string.Format("({0}) ", GetCalcFormula(fld));

                    return string.Format("{2}{0}{2}.{2}{1}{2} ", fld.Parent.Alias,
                                                           fld.Name, this.getDoubleQuotation());
                case enQueryPart.OrderByPart:
                    // ORDER BY on a calculated field repeats the whole expression, followed by
                    // extString.
                    if (fld.DataType == enDataType.Calculation) return string.Format("({0}) {1} ", GetCalcFormula(fld), extString);

                    return string.Format("{3}{0}{3}.{3}{1}{3} {2}", fld.Parent.Alias,
                                                           fld.Name, extString, this.getDoubleQuotation());

				case enQueryPart.WherePart:
					if (fld.DataType == enDataType.Calculation) return string.Format("({0})", GetCalcFormula(fld));
					return string.Format("{2}{0}{2}.{2}{1}{2}", fld.Parent.Alias,
														   fld.Name, this.getDoubleQuotation());
            }
            //SelectPart에 대한 정의

            if (Document.GroupUse == true && Document.GroupColumns.Contains(fld.Code) == true)
            {
                // A selected column gets an aggregate only when grouping is on and the column is
                // listed in GroupColumns; a GroupFunction of None, or any value not mapped here,
                // falls through to the plain column.
                switch (fld.GroupFunction)
                {
                    case enGroupFunc.Average:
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
        /// 컬럼 쿼리를 구한다.
        /// </summary>
        /// <param name="fld"></param>
        /// <param name="groupFunction"></param>
        /// <returns></returns>
        protected virtual string getColumnGroupAsQuery(TableFieldInfo fld, string groupFunction)
        {
            // Writes one SELECT entry, wrapped in groupFunction when that is not empty, with an AS
            // alias chosen by ColumnAliasType. Every AS alias goes through
            // getUniqueColumnAliasName, which registers it, so two columns named ID in one query
            // come out as ID and ID1.
            string tmpStr;

            if (fld.DataType == enDataType.Calculation)
            {
                // A calculated field always gets an alias because its expression has no column
                // name; for None and Name the alias is the field's Name. With an empty
                // groupFunction the output is (formula) AS name.
                switch (Document.ColumnAliasType)
                {
                    case enColumnAliasType.None:
                    case enColumnAliasType.Name:
                        return string.Format(groupFunction + "({0})   AS {2}{1}{2} ", GetCalcFormula(fld), this.getUniqueColumnAliasName(fld.Name), this.getDoubleQuotationOnlyAlias());
                }

                // Other alias types, Description among them, use AliasCustom if it is set, else
                // Description, both cut by GetCutColumnName, and otherwise the Name as it stands.
                if (!string.IsNullOrEmpty(fld.AliasCustom)) tmpStr = this.GetCutColumnName(fld.AliasCustom);
                else tmpStr = string.IsNullOrEmpty(fld.Description) ? fld.Name : this.GetCutColumnName(fld.Description);
                return string.Format(groupFunction + "({0})   AS {2}{1}{2} ", GetCalcFormula(fld), this.getUniqueColumnAliasName(tmpStr), this.getDoubleQuotationOnlyAlias());
            }
            else
            {
                switch (Document.ColumnAliasType)
                {
                    // For None, a plain column keeps its own name and is written without AS; an
                    // aggregate still needs a name, so it gets the field Name. Example: SUM on
                    // T1.QTY gives SUM("T1"."QTY") AS "QTY" with quoting All.
                    case enColumnAliasType.None:
                        if (string.IsNullOrEmpty(groupFunction))
                            return string.Format("{2}{0}{2}.{2}{1}{2} ", fld.Parent.Alias,
                                                                   fld.Name, this.getDoubleQuotation());
                        else
                            return string.Format(groupFunction + "({3}{0}{3}.{3}{1}{3}) AS {4}{2}{4} ", fld.Parent.Alias,
                                                                 fld.Name,
                                                                 this.getUniqueColumnAliasName(fld.Name),
                                                                 this.getDoubleQuotation(),
                                                                 this.getDoubleQuotationOnlyAlias());

                    case enColumnAliasType.Name:
                        if (string.IsNullOrEmpty(groupFunction))
                            return string.Format("{3}{0}{3}.{3}{1}{3} AS {4}{2}{4} ", fld.Parent.Alias,
                                                                 fld.Name,
                                                                 this.getUniqueColumnAliasName(fld.Name),
                                                                 this.getDoubleQuotation(),
                                                                 this.getDoubleQuotationOnlyAlias());
                        else
                            return string.Format(groupFunction + "({3}{0}{3}.{3}{1}{3}) AS {4}{2}{4} ", fld.Parent.Alias,
                                                                 fld.Name,
                                                                 this.getUniqueColumnAliasName(fld.Name),
                                                                 this.getDoubleQuotation(),
                                                                 this.getDoubleQuotationOnlyAlias());

                    // Description breaks out to the shared code below, which also serves any alias
                    // type not listed here.
                    case enColumnAliasType.Description:
                        break;
                }

                if (!string.IsNullOrEmpty(fld.AliasCustom)) tmpStr = this.GetCutColumnName(fld.AliasCustom);
                else tmpStr = string.IsNullOrEmpty(fld.Description) ? fld.Name : this.GetCutColumnName(fld.Description);
                if (string.IsNullOrEmpty(groupFunction))
                {
                    return string.Format("{3}{0}{3}.{3}{1}{3} AS {4}{2}{4} ", fld.Parent.Alias,
                                                                 fld.Name,
                                                                 this.getUniqueColumnAliasName(tmpStr),
                                                                 this.getDoubleQuotation(),
                                                                 this.getDoubleQuotationOnlyAlias());
                }
                else
                {
                    return string.Format(groupFunction + "({3}{0}{3}.{3}{1}{3}) AS {4}{2}{4} ", fld.Parent.Alias,
                                                                 fld.Name,
                                                                 this.getUniqueColumnAliasName(tmpStr),
                                                                 this.getDoubleQuotation(),
                                                                 this.getDoubleQuotationOnlyAlias());
                }
            }
        }

        /// <summary>
        /// 테이블명과 필드명을 쿼리 형식으로 돌려준다.
        /// </summary>
        /// <param name="alias"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        protected virtual string GetColumnWithName(string alias, string name)
        {
            // The same qualified, optionally quoted form as the WHERE references; GetCalcFormula
            // uses it for plain fields.
            return string.Format("{2}{0}{2}.{2}{1}{2}", alias, name, this.getDoubleQuotation());
        }

        /// <summary>
        /// 수식의 데이터를 실제 필드 Alias정보를 이용해서 바꿔서 돌려준다.
        /// </summary>
        /// <param name="fld"></param>
        /// <returns></returns>
        protected virtual string GetCalcFormula(TableFieldInfo fld)
        {
            // Expands fld.Formula into SQL. Each [name] outside quotes is matched, after trimming,
            // against the Name, Code or PhysicalCode of the fields in fld's own table. A plain
            // field becomes its alias and column, and a calculated field is replaced by its raw
            // formula in parentheses, whose tokens a later pass expands. A name that matches no
            // field is dropped. Example with alias T1 and quoting All: [PRICE]*[QTY] becomes
            // "T1"."PRICE"*"T1"."QTY".
            TableInfo table = fld.Parent;
            string formula = fld.Formula;
            int loopCount = 128;    //오류방지가 정상적이지 않을 수도 있기 때문에 한계를 둔다.
            // A pass expands one level of nesting, so no more passes are needed than the table has
            // calculated fields; formulas that refer to each other in a cycle stop there.
            int calcCount = 0;
            foreach (TableFieldInfo calcFld in table.Fields)
                if (calcFld.DataType == enDataType.Calculation) calcCount++;
            // Example: a table with two calculated fields allows at most two passes, and the loop
            // stops earlier as soon as a pass inserts no nested formula.
            loopCount = Math.Min(loopCount, calcCount);

            char[] str = formula.ToCharArray();

            bool in2B5D = false; //[] 문자열 내부 처리 여부
            bool inQ27 = false; //'' 문자열 내부 처리 여부


            List<string> fieldLst = new List<string>();

            string tmpQ = "";
            // i is declared outside the while loop so the for loop resumes from it; it is reset to
            // 0 only when a new pass begins.
            int i = 0;
            string result = ""; //최종 결과물(수식)
            while (true)
            {
                bool hasRefreshFormula = false;

                // Each pass scans str from i. When a nested formula was inserted, str is reloaded
                // from the result and i restarts, so its [tokens] are expanded on the next pass.
                for (; i < str.Length; i++)
                {
                    switch (str[i])
                    {
                        case '\'':  //0x27
                            inQ27 = !inQ27;
                            result += str[i].ToString();
                            break;

                        case '[':   //0x5B
                            if (!inQ27) { in2B5D = true; }
                            break;
                        case ']':   //0x5D
                            if (!inQ27)
                            {
                                if (in2B5D)
                                {
                                    if (!string.IsNullOrEmpty(tmpQ))
                                    {
										foreach (TableFieldInfo srcFld in table.Fields)
                                        {
                                            //현재 테이블 필드가 있는 경우 출력
											if (srcFld.Name.Equals(tmpQ.Trim()) || srcFld.Code.Trim().Equals(tmpQ.Trim()) || srcFld.PhysicalCode.Trim().Equals(tmpQ.Trim()))
                                            {
												if (srcFld.DataType == enDataType.Calculation)
                                                {
													// The nested formula is wrapped in parentheses,
													// so its operator precedence is kept.
													// For example, with B = "x+1", [B]*2 yields (x+1)*2.
													result += "(" + srcFld.Formula + ")";
                                                    hasRefreshFormula = true;
                                                }
                                                else
                                                {
													result += this.GetColumnWithName(table.Alias, srcFld.Name);
                                                }
                                                // The first matching field wins; this break leaves
                                                // the field search, not the character loop.
                                                break;
                                            }
                                        }
                                    }
                                    tmpQ = "";
                                    in2B5D = false;
                                }
                            }
                            break;
                        default:
                            if (in2B5D)
                                tmpQ += str[i].ToString();
                            else
                                result += str[i].ToString();
                            break;
                    }
                }

                //수식을 갱신한 경우
                if (!hasRefreshFormula)
                    break;

                //최종 변환된 결과물이 한계보다 적으면
                loopCount -= 1;

                if (loopCount < 1)
                    break;

                // The output of this pass becomes the input of the next one.
                str = result.ToCharArray();
                result = "";
                i = 0;
            }

            return result;
        }

        #region "GetCutColumnName() : 컬럼으로 사용할 수 있는 이름으로 변경한다."
        /// <summary>
        /// 컬럼으로 사용할 수 있는 이름으로 변경한다.
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        /// <remarks>
        /// oracle은 Alias명이 30바이트를 초과하지 못한다. 이로인해 컬럼명 + Alias명이 필요한 경우만 알아서 잘라준다.
        /// BOM_STRC_LGTH_VALU처럼 되는걸 BOM_STRC_LGTH 요것만 출력해준다.
        /// </remarks>
        protected string GetCutColumnName(string columnName)
        {
            // Produces alias text from a description or custom alias. When quoting is None,
            // letters and digits of any script and underscores are kept, spaces become
            // underscores, and all other characters are dropped: Order Qty (EA) becomes
            // Order_Qty_EA. The result is then cut to at most 30 UTF-8 bytes by dropping
            // characters from the end, so eleven Hangul characters (33 bytes) keep ten.
            try
            {
                if (string.IsNullOrEmpty(columnName)) return string.Empty;

                if (Document.DoubleQuotationInSQLType == enDoubleQuotationType.None)
                {
                    char[] str = columnName.ToCharArray();
                    string result = "";
                    for (int i = 0; i < str.Length; i++)
                    {
                        if (Char.IsLetterOrDigit(str[i]))
                        {
                            result += str[i].ToString();
                        }
                        else
                        {
                            switch (str[i])
                            {
                                case '_':
                                    result += str[i].ToString();
                                    break;
                                case ' ':
                                    result += "_";
                                    break;
                                default:
                                    break;
                            }
                        }
                    }

                    columnName = result;
                }

                // This fixed 30-byte cut is separate from Document.MaxColumnAliasLength, which
                // getUniqueColumnAliasName applies afterwards.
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
            catch (Exception)
            {
                // On any exception the name is returned as it stood when the exception was raised,
                // filtered or not.
                return columnName;
            }
        }
        #endregion

        /// <summary>
        /// Resolves a name from criteria text to a field. It tries, in order: table's Fields by
        /// key; a field of table with that exact Name; a match of the part after the first dot, or
        /// of the whole name, against PhysicalCode; the document-wide lookup by code; and finally a
        /// scan of every field in the document. Returns null when nothing matches; with a null
        /// table, the table-local steps are skipped.
        /// </summary>
        protected TableFieldInfo FindTableFieldInfo(TableInfo table, string name)
        {
            //전역 필드 목록을 검색한다.
            List<TableFieldInfo> allFields = Document.getAllTableFields();

            name = name.Trim();
            if (table != null)
            {
                //테이블 로컬 정보를 먼저 검색한다.
                if (table.Fields.Contains(name))
                {
                    return table.Fields[name];
                }
                else
                {
                    foreach (TableFieldInfo tfl in table.Fields)
                    {
                        if (tfl.Name.Equals(name)) 
                        { 
                            return tfl; 
                        }
                    }


                    // fullPath is everything after the first dot: ORDERS.AMOUNT gives AMOUNT and
                    // S.ORDERS.AMOUNT gives ORDERS.AMOUNT, while a name with no dot gives an empty
                    // fullPath.
                    string[] nameEl = name.Split('.');
                    string fullPath = "";
                    for (int i = 1; i < nameEl.Length; i++)
                    {
                        if (i == 1)
                            fullPath += nameEl[i];
                        else
                            fullPath += "." + nameEl[i];
                    }

                    foreach (TableFieldInfo fld in table.Fields)
                    {
                        if ((fld.Parent.Name + fld.Name) == fullPath)
                        {
                            return fld;
                        }
                        else if (fld.PhysicalCode == fullPath || fld.PhysicalCode == name)
                        {
                            return fld;
                        }
                    }
                }
            }

            //전역 테이블을 검색을 시도한다.
            TableFieldInfo tmp = Document.getTableFieldByCode(name);
            // getTableFieldByCode is tried before the document-wide scan, so a code match anywhere
            // in the document beats a document-wide PhysicalCode or Name match.
            if (tmp != null)
            {
                return tmp;
            }

            //필드 목록에서 검색한다.
            {
                string[] nameEl = name.Split('.');
                string fullPath = "";
                for (int i = 1; i < nameEl.Length; i++)
                {
                    if (i == 1)
                        fullPath += nameEl[i];
                    else
                        fullPath += "." + nameEl[i];
                }

                foreach (TableFieldInfo fld in allFields)
                {
                    if ((fld.Parent.Name + fld.Name) == fullPath)
                    {
                        return fld;
                    }

                    if(fld.PhysicalCode == fullPath || fld.PhysicalCode == name)
                    {
                        return fld;
                    }

                    // Only this last step compares fullPath with a bare Name, so ORDERS.AMOUNT can
                    // find a field named AMOUNT in any table, the first one in getAllTableFields
                    // order.
                    if (fullPath.Equals(fld.Name))
                    {
                        return fld;
                    }
                }
            }


            return null;
        }
    }
}
