/*
 * Searches table links depth-first for a join route from a start table to any of a set of target
 * tables, keeping the shortest route found in Path. Inner joins can be followed in either
 * direction, while Left and Right joins are followed only from From to To. Each deeper step works
 * on a copied path, so sibling branches do not share state. Path starts empty, and a route
 * replaces it only when the route is strictly shorter.
 */
using QueryBuilder.Diagram.Info;
using System;

namespace QueryBuilder.Diagram.Core
{
    public class TableJoinpathFinder
    {
        private InfoCollectionBase<TableInfo> mPath;

        public TableJoinpathFinder()
        {
            Path = new InfoCollectionBase<TableInfo>();
        }

        ~TableJoinpathFinder()
        {
            Path = null;
        }

        public InfoCollectionBase<TableInfo> Path
        {
            get { return mPath; }
            set { mPath = value; }
        }

        /// <summary>
        /// The caller supplies the route so far. Tables already in it are never revisited, which
        /// bounds the recursion.
        /// </summary>
        public void FindPath(InfoCollectionBase<TableInfo> path, TableInfo table, InfoCollectionBase<TableInfo> TargetTables)
        {
            foreach (LinkInfo li in table.Links)
            {
                // Links with a missing endpoint or an endpoint without a parent table are skipped.
                if (li.To == null || li.From == null || 
                    li.To.Parent == null || li.From.Parent == null) 
                    continue;
                
                TableInfo tinfo = null;

                // A join type other than Inner, Left or Right leaves tinfo null, so that link is
                // not followed.
                switch (li.JoinType)
                {
                    case enJoinType.Inner:
                        //From -> To의 방향으로 검색
                        if (!path.Contains(li.To.Parent))
                        {
                            tinfo = li.To.Parent;
                        }
                        //To -> From의 방향으로 검색
                        else if (!path.Contains(li.From.Parent))
                        {
                            // An Inner link whose To table is already on the route can be crossed
                            // backwards to its From table.
                            tinfo = li.From.Parent;
                        }                       

                        break;
                    case enJoinType.Left:
                    case enJoinType.Right:
                        //From -> To의 방향으로 검색
                        if (!path.Contains(li.To.Parent))
                        {
                            tinfo = li.To.Parent;
                        }
                        break;
                }//switch
                if (tinfo != null)
                {                    
                    //찾는 경로의 끝에 도착함.
                    if (TargetTables.Contains(tinfo))
                    {
                        path.Add(tinfo);
                        // Keeps the first route found, or one with fewer tables. For example, a
                        // 4-table route replaces a stored 5-table one, but a tie does not replace
                        // it.
                        if (Path.Count == 0 || Path.Count > path.Count)
                            Path = path;

                        // Once a target is reached, the remaining links of this table are not
                        // explored.
                        return;
                    }

                    // Copies the route so later links of the current table start from the
                    // unextended route.
                    InfoCollectionBase<TableInfo> nPath = new InfoCollectionBase<TableInfo>();
                    foreach (TableInfo ti in path)
                    {
                        nPath.Add(ti);
                    }
                    nPath.Add(tinfo);
                    FindPath(nPath, tinfo, TargetTables); 
                }
            }
        }
    }           
}
