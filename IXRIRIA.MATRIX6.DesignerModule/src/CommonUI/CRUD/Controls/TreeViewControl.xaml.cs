/*
 * Builds a flattened, indented tree from a DataTable and shows it in a ListBox. Calculate walks
 * the rows of DataSource.DefaultView and creates or reuses one node per entry in Fields, so each
 * field becomes one tree level under a hidden RootNode. SortNode then orders the children
 * recursively and appends every node to allTreeViewNodes in display order. Update and the expand,
 * filter and select methods bind only the nodes flagged Visible as the ListBox ItemsSource. Check
 * state goes in as CheckedValues paths, which are matched while the tree is built and applied in
 * Update, and comes back out through ReadValues as key paths. SetDataSource runs the full reset,
 * build and bind sequence in the required order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using IXRIRIA.MATRIX6.DesignerModule.Common;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD.Controls
{
    /// <summary>
    /// TreeViewControl.xaml 的互動邏輯
    /// </summary>
    public partial class TreeViewControl : UserControl,ITreeViewNodeContainer
    {
        /// <summary>
        /// Flat list of every node except RootNode, in depth-first display order, filled only by
        /// SortNode and SortEx. Each ListBox rebind, Filter and SelectNode reads it, and SortNode
        /// appends without clearing, so it must be emptied before a rebuild.
        /// </summary>
        public List<TreeViewNode> allTreeViewNodes = new List<TreeViewNode>();
        /// <summary>
        /// Nodes whose key path matched an entry of CheckedValues during Calculate; Update marks
        /// each of them checked.
        /// </summary>
        private List<TreeViewNode> checkItems = new List<TreeViewNode>();
        /// <summary>
        /// Each inner list is one key path from the first level downward, in the same form
        /// getNodePath returns, such as ["N", "Taipei"].
        /// </summary>
        private List<List<string>> mCheckedValues = new List<List<string>>();

        public TreeViewControl()
        {
            InitializeComponent();
            // With no sort type, SortNode keeps children in the order their keys were first added.
            mSortType = enSortType.None;
            SortBy = enComBoSortBy.Label;
        }
        ~TreeViewControl()
        {
            this.Fields = null;
            this.DataSource = null;
            this.RootNode = null;
            this.allTreeViewNodes = null;
            this.checkItems = null;
        }
        private int mIndentSize = 15;
        /// <summary>
        /// TreeView control 樹狀縮排大小
        /// </summary>
        public int IndentSize
        {
            get
            {
                return mIndentSize;
            }
            set
            {
                // Zero falls back to the default of 15; any other value, negative included, is
                // stored as given.
                if (value == 0) mIndentSize = 15;
                else mIndentSize = value;
            }
        }
        /// <summary>
        /// 是否隱藏 check box
        /// </summary>
        public bool HideCheckBox { get; set; }
        private enSortType mSortType;
        /// <summary>
        /// 排序方式
        /// </summary>
        public enSortType SortType
        {
            get
            {
                return mSortType;
            }
            set
            {
                mSortType = value;
                // The event fires on every assignment, even when the value is unchanged, so Sort
                // and SortEx always raise it.
                if (OnSortTypeChanged != null)
                {
                    OnSortTypeChanged(this, new OnSortTypeChangeArgs(mSortType));
                }
            }
        }
        public event EventHandler<OnSortTypeChangeArgs> OnSortTypeChanged;
        /// <summary>
        /// 自動選擇的最大數 （為-1時，表示全部選取 (預設=-1)
        /// </summary>
        public int MaxValuesCount { get; set; }
        /// <summary>
        /// 資料來源欄位
        /// TreeViewField: key = 欄位名稱, value = 別名(轉為縮寫)
        /// 注意欄位先後順序
        /// </summary>
        public List<TreeViewField> Fields { get; set; }
        /// <summary>
        /// 來源資料表
        /// </summary>
        public DataTable DataSource { get; set; }
        /// <summary>
        /// 樹狀根節點, 由 Calculate() 來創建
        /// </summary>
        public TreeViewNode RootNode { get; set; }
        /// <summary>
        /// 目前選定的節點，只有 Single select（ Multi-select="false"）設定為 True 才能使用；True 表示可選取一個以上的節點。
        /// </summary>
        public virtual object SelectedItem
        {
            get
            {
                // Items are bound from ObservableCollection<TreeViewNode>, so a non-null result is
                // normally the selected TreeViewNode.
                return this.FTreeView.SelectedItem;
            }
        }
        public virtual void Calculate()
        {
            // A rebuilt tree starts unfiltered, so a later Filter with an empty keyword does not
            // try to restore it.
            mFiltered = false;
            checkItems = new List<TreeViewNode>();
            //初始化一根節點為根
            RootNode = new TreeViewNode();
            RootNode.Key = "Root";
            RootNode.Value = "Root";
            RootNode.Caption = "Root";
            RootNode.View = this;
            RootNode.IsExpanded = true;
            RootNode.Visible = true;
            // Depth -1 makes SortNode give first-level nodes depth 0, the only level visible right
            // after a build.
            RootNode.Depth = -1;

            try
            {
                // Returning here leaves RootNode as a root with no children, so the bound list
                // comes out empty.
                if (Fields == null || Fields.Count < 1)
                    return;

                if (DataSource == null)
                    return;

                List<int> fldIndexList = new List<int>();

                for (int i = 0; i < Fields.Count; i++)
                {
                    // The field's Key is matched against the column names; its position in Fields
                    // decides the tree level.
                    int columnIdx = DataSource.Columns.IndexOf(Fields[i].Key);
                    if (columnIdx >= 0)
                    {
                        fldIndexList.Add(columnIdx);
                    }
                    else
                    {
                        // This aborts the whole build at the first unmapped field. The catch below
                        // passes it on to the caller, leaving RootNode with no children.
                        throw new Exception("Field Mapping error!! \n[" + Fields[i] + "] not found");
                    }
                }
                List<TreeViewNode> getCurrNodes = new List<TreeViewNode>();
                string key = "";
                // Iterating DefaultView means the view's current row filter and sort decide which
                // rows are used and in what order keys are first added.
                foreach (DataRowView rowView in DataSource.DefaultView)
                {
                    for (int fldIdx = 0; fldIdx < fldIndexList.Count; fldIdx++)
                    {
                        // Each row starts again from RootNode and descends one level per field.
                        if (fldIdx == 0)
                        {
                            getCurrNodes.Clear();
                            getCurrNodes.Add(RootNode);
                        }
                        // Convert.ToString turns a DBNull cell into an empty string, so blank
                        // cells become a node with an empty key.
                        key = Convert.ToString(rowView[fldIndexList[fldIdx]]);

                        List<TreeViewNode> nextLevel = new List<TreeViewNode>();

                        // getCurrNodes always holds exactly one node here (first RootNode, then
                        // the node just made or found), so each row traces a single path. With
                        // Fields [Region, City] and rows (N, Taipei) and (N, Keelung), both rows
                        // share node N, which gets the children Taipei and Keelung.
                        for (int n = 0; n < getCurrNodes.Count; n++)
                        {
                            TreeViewNode cur = getCurrNodes[n];
                            cur = fnMakeTreeViewNode(key, cur, fldIdx, rowView.Row);
                            nextLevel.Add(cur);
                        }
                        getCurrNodes = nextLevel;
                    }
                }
                // Sorting also sets Depth and Visible and fills allTreeViewNodes; without it the
                // tree is built but nothing can be displayed.
                SortNode(RootNode);
            }
            catch (Exception ex)
            {
                // A bare throw passes the original exception and stack trace on to the caller.
                throw;
            }
        }
        /// <summary>
        /// 新增節點至根
        /// </summary>
        /// <param name="key"></param>
        /// <param name="parent"></param>
        /// <param name="fldIdx"></param>
        /// <param name="drRow"></param>
        private TreeViewNode fnMakeTreeViewNode(string key, TreeViewNode parent, int fldIdx, DataRow drRow)
        {
            // Key, Value and Caption all take the cell text, so sorting by Value or by Label gives
            // the same order for nodes built here.
            TreeViewNode newNode = new TreeViewNode();
            newNode.Key = key;
            newNode.Value = key;
            newNode.Caption = key;
            newNode.DataRow = drRow;

            TreeViewNode retNode = null;
            // When Add returns false, the child already stored under this key is fetched and
            // reused, which is how rows sharing a prefix merge into one branch.
            if (!parent.Childrens.Add(newNode))
            {
                retNode = (TreeViewNode)parent.Childrens[newNode.Key];
            }
            else
            {
                retNode = newNode;
                retNode.ParentNode = parent;
            }
            newNode.IndentSize = IndentSize;
            retNode.View = this;
            // FieldIndex records which entry of Fields produced this level: 0 for the first field,
            // 1 for the next.
            retNode.FieldIndex = fldIdx;
            //相同路徑往上回朔比較
            List<string> path = getNodePath(retNode);
            if (mCheckedValues != null)
            {
                //開頭的list
                for (int i = 0; i < mCheckedValues.Count; i++)
                {
                    List<string> chkPath = mCheckedValues[i];
                    if (path.Count == chkPath.Count)
                    {
                        bool match = true;
                        for (int j = 0; j < chkPath.Count; j++)
                        {
                            if (path[j] != chkPath[j])
                            {
                                match = false;
                                break;
                            }
                        }
                        // The first matching path adds the node and stops the search. A reused
                        // node is checked again for each row that passes through it, so checkItems
                        // can hold it more than once.
                        if (match)
                        {
                            checkItems.Add(retNode);
                            break;
                        }
                    }
                }
            }
            return retNode;
        }

        #region 當 Selection 改變時 引發的事件
        /// <summary>
        /// 點及節後會引發 onNodeClick
        /// </summary>
        public event EventHandler<NodeClickEventArgs> OnNodeClick;
        /// <summary>
        /// 點及節後會引發 onNodeDoubleClick
        /// </summary>
        public event EventHandler<NodeClickEventArgs> OnNodeDoubleClick;

        /// <summary>
        /// 開始呼叫 Binding node
        /// </summary>
        public event EventHandler<NodeListEventArgs> OnStartNodesBinding;
        #endregion 當 Selection 改變時 引發的事件 ##################################################
        /// <summary>
        /// TreeView object
        /// </summary>
        public ListBox TreeViewObject
        {
            get
            {
                return this.FTreeView;
            }
            set
            {
                this.FTreeView = value;
            }
        }
        public void SortNode(TreeViewNode parent, bool updateDepth = true)
            {
            // A leaf adds nothing here; its parent's loop below has already added it to
            // allTreeViewNodes.
            if (parent == null)
                return;
            if (parent.Childrens == null || parent.Childrens.Count == 0)
                return;
            List<TreeViewNode> orderList = new List<TreeViewNode>();
            foreach (TreeViewNode node in parent.Childrens)
            {
                orderList.Add(node);
            }

            bool sorted = false;
            if (this.SortType == enSortType.Asc)
            {
                // With SortField set and the column found, siblings are ordered by that column of
                // their DataRow, and the first child's column type decides the comparison for all
                // siblings. Int32, Double and String values are cast directly; any other type is
                // compared as text.
                if (!string.IsNullOrEmpty(this.SortField))
                {
                    TreeViewNode node = parent.Childrens[0] as TreeViewNode;
                    if (node != null)
                        if (node.HasColumn(this.SortField))
                            if (node.getColumnType(this.SortField) == typeof(System.String))
                            {
                                orderList.Sort((a, b) => ((string)a.getData(this.SortField)).CompareTo((string)b.getData(this.SortField)));
                                sorted = true;
                            }
                            else if (node.getColumnType(this.SortField) == typeof(System.Double))
                            {
                                orderList.Sort((a, b) => ((double)a.getData(this.SortField)).CompareTo((double)b.getData(this.SortField)));
                                sorted = true;
                            }
                            else if (node.getColumnType(this.SortField) == typeof(System.Int32))
                            {
                                orderList.Sort((a, b) => ((int)a.getData(this.SortField)).CompareTo((int)b.getData(this.SortField)));
                                sorted = true;
                            }
                            else
                            {
                                orderList.Sort((a, b) => (Convert.ToString(a.getData(this.SortField))).CompareTo(Convert.ToString(b.getData(this.SortField))));
                                sorted = true;
                            }
                }
                // The fallback compares Value or Caption with string.CompareTo, which uses
                // culture-sensitive ordering.
                if (!sorted)
                {
                    switch (SortBy)
                    {
                        case enComBoSortBy.Value:
                            orderList.Sort((a, b) => a.Value.CompareTo(b.Value));
                            break;
                        case enComBoSortBy.Default:
                        case enComBoSortBy.Label:
                        default:
                            orderList.Sort((a, b) => a.Caption.CompareTo(b.Caption));
                            break;
                    }
                }
            }
            else if (SortType == enSortType.Desc)
            {
                // The descending branch repeats the ascending logic with a and b swapped in every
                // comparer.
                if (!string.IsNullOrEmpty(this.SortField))
                {
                    TreeViewNode node = parent.Childrens[0] as TreeViewNode;
                    if (node != null)

                        if (node.HasColumn(this.SortField))
                            if (node.getColumnType(this.SortField) == typeof(System.String))
                            {
                                orderList.Sort((a, b) => ((string)b.getData(this.SortField)).CompareTo((string)a.getData(this.SortField)));
                                sorted = true;
                            }
                            else if (node.getColumnType(this.SortField) == typeof(System.Double))
                            {
                                orderList.Sort((a, b) => ((double)b.getData(this.SortField)).CompareTo((double)a.getData(this.SortField)));
                                sorted = true;
                            }
                            else if (node.getColumnType(this.SortField) == typeof(System.Int32))
                            {
                                orderList.Sort((a, b) => ((int)b.getData(this.SortField)).CompareTo((int)a.getData(this.SortField)));
                                sorted = true;
                            }
                            else
                            {
                                orderList.Sort((a, b) => (Convert.ToString(b.getData(this.SortField))).CompareTo(Convert.ToString(a.getData(this.SortField))));
                                sorted = true;
                            }
                }
                if (!sorted)
                {
                    switch (SortBy)
                    {
                        case enComBoSortBy.Value:
                            orderList.Sort((a, b) => b.Value.CompareTo(a.Value));
                            break;
                        case enComBoSortBy.Default:
                        case enComBoSortBy.Label:
                        default:
                            orderList.Sort((a, b) => b.Caption.CompareTo(a.Caption));
                            break;
                    }

                }
            }
            // Pre-order traversal adds a parent before its subtree, which is what makes the flat
            // list read as a tree. With Root(-1) > N(0) > Taipei(1), N is visible and Taipei stays
            // hidden until N is expanded.
            foreach (TreeViewNode dt in orderList)
            {
                // When updateDepth is false, as in Sort and SortEx, existing Depth and Visible
                // values are kept, so a re-sort does not collapse the tree.
                if (updateDepth)
                {
                    dt.Depth = parent.Depth + 1;
                    dt.Visible = (dt.Depth == 0);
                }
                allTreeViewNodes.Add(dt);
                SortNode(dt, updateDepth);//遞歸分類所有子節點
            }
        }
        /// <summary>
        /// 重整資料來源
        /// </summary>
        /// <param name="dtList"></param>
        public void SetDataSource(System.Data.DataTable dtList)
        {
            // The list is replaced first because SortNode, called from Calculate, only appends to
            // it.
            allTreeViewNodes = new List<TreeViewNode>();
            this.DataSource = dtList;
            this.Calculate();
            this.Update();
        }
        /// <summary>
        /// 重新計算 treeview 畫面呈現
        /// </summary>
        public virtual void Update()
        {
            var resultCollection = new ObservableCollection<TreeViewNode>();

            foreach (var node in allTreeViewNodes)
            {
                // allTreeViewNodes is already in display order, so keeping only visible nodes
                // yields the indented list as shown.
                if (node.Visible) resultCollection.Add(node);
            }
            // Listeners receive the collection before it is bound and can change it.
            NotifyOnStartNodesBinding(resultCollection);

            this.FTreeView.ItemsSource = resultCollection;
           
            if (this.FTreeView.Items != null && this.FTreeView.Items.Count > 0)
                    this.FTreeView.ScrollIntoView(this.FTreeView.Items[0]);

            // Each matched node pushes its check state down to its subtree, and then its
            // ancestors' states are recomputed from their children.
            if (!HideCheckBox)
            {
                foreach (TreeViewNode node in checkItems)
                {
                    node.UpdateChildCheckState(node, true);
                    node.UpdateParentCheckState(node.ParentNode);
                }
            }
        }
        /// <summary>
        /// 慣例上會用來儲存用戶選取的結果值
        /// 若為 Null 通常表示全選。而 空值表示全不選取。
        /// </summary>
        public List<List<string>> CheckedValues {
            get
            {
                return mCheckedValues;
            }
            set
            {
                mCheckedValues = value;
            }

        }

        /// <summary>
        /// 取得目前選取值
        /// </summary>
        /// <returns></returns>
        public List<List<string>> ReadValues()
        {
            // Checked is a three-state value: true means checked, false unchecked, and null means
            // mixed, in which case the walk descends to find checked nodes further down.
            List<List<string>> results = new List<List<string>>();
            List<TreeViewNode> checkedList = new List<TreeViewNode>();
            bool isAllChecked = true;
            foreach (TreeViewNode node in this.RootNode.Childrens)
            {
                if (!node.Checked.HasValue || !node.Checked.Value)
                {
                    isAllChecked = false;
                    break;
                }
            }
            // When every first-level node is fully checked, or there are no first-level nodes, an
            // empty list is returned instead of paths.
            if (isAllChecked)
                return new List<List<string>>();

            // Only the highest fully checked node on each branch is collected. With N mixed,
            // Taipei checked and Keelung unchecked, the result is [["N", "Taipei"]].
            foreach (TreeViewNode node in this.RootNode.Childrens)
            {
                if (node.Checked.HasValue)
                {
                    if (node.Checked.Value)
                    {
                        checkedList.Add(node);
                    }
                }
                else if (!node.Checked.HasValue)
                {
                    ReadSubValues(checkedList, node);
                }
            }
            foreach (TreeViewNode node in checkedList)
            {
                List<string> path = getNodePath(node);
                results.Add(path);
            }
            return results;
        }

        /// <summary>
        /// 讀出目前畫面上有check 的 node
        /// </summary>
        /// <returns></returns>
        public List<string> getCheckNodeList()
        {
            // Same walk as ReadValues, but without the all-checked shortcut and returning bare
            // keys, so equal keys from different branches can repeat.
            List<string> resultList = new List<string>();

            List<TreeViewNode> checkedList = new List<TreeViewNode>();

            foreach (TreeViewNode node in this.RootNode.Childrens)
            {
                if (node.Checked == true)
                {
                    checkedList.Add(node);
                }
                else if (node.Checked == null)
                {
                    ReadSubValues(checkedList, node);
                }
            }

            foreach (TreeViewNode node in checkedList)
            {
                resultList.Add(node.Key);
            }
            return resultList;
        }
        /// <summary>
        /// 依節點取得路徑
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public List<string> getNodePath(TreeViewNode node)
        {
            // The walk climbs ParentNode links and stops before RootNode, so the root key never
            // appears in a path; the stack reverses the order to run from top to bottom.
            Stack<TreeViewNode> result = new Stack<TreeViewNode>();
            TreeViewNode cur = node;
            while (cur != null)
            {
                if (cur == this.RootNode)
                    break;
                result.Push(cur);
                cur = cur.ParentNode;
            }

            List<string> rslist = new List<string>();
            while (result.Count > 0)
            {
                cur = result.Pop();
                rslist.Add(cur.Key);
            }
            return rslist;
        }
        /// <summary>
        /// 讀取目前TreeView 內所有Check子節點
        /// </summary>
        /// <param name="checkedList"></param>
        /// <param name="parent"></param>
        public void ReadSubValues(List<TreeViewNode> checkedList, TreeViewNode parent)
        {
            // Recursion goes only into mixed nodes; fully checked ones are collected whole and
            // unchecked ones are skipped along with their subtrees.
            foreach (TreeViewNode node in parent.Childrens)
            {
                if (node.Checked.HasValue)
                {
                    if (node.Checked.Value)
                    {
                        checkedList.Add(node);
                    }
                }
                else if (!node.Checked.HasValue)
                {
                    ReadSubValues(checkedList, node);
                }
            }
        }
        /// <summary>
        /// 取得 petternimage 圖片所在位置
        /// </summary>
        public string DownLoadURL
        {
            get;
            set;
        }
        public virtual void Node_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement fe = sender as FrameworkElement;
                // The clicked element's Tag carries the node it displays.
                TreeViewNode node = fe.Tag as TreeViewNode;
            bool? isChecked = null;
            // Only an unchecked node becomes checked; a checked or mixed node becomes unchecked.
            // The new state then spreads to the subtree and is reflected upward to the ancestors.
            if (node.Checked.HasValue && !node.Checked.Value)
            {
                isChecked = true;
            }
            else isChecked = false;

            node.UpdateChildCheckState(node, isChecked);
            node.UpdateParentCheckState(node.ParentNode);
        }

        public virtual void FTreeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private StyleItem mControlStyle = new StyleItem();
        public StyleItem ControlStyle
        {
            get
            {
                // The getter recreates the style if it was set to null, so callers always get an
                // instance.
                if (mControlStyle == null) mControlStyle = new StyleItem();
                return mControlStyle;
            }
            set
            {
                mControlStyle = value;
            }
        }

        /// <summary>
        /// 過濾節點，keyword為空值表示還原
        /// </summary>
        /// <param name="keyword"></param>
        public void Filter(String keyword)
        {
            // The filter works only on the flat list, so it has no effect before a tree has been
            // built.
            if (allTreeViewNodes == null || allTreeViewNodes.Count == 0) return;
            if (keyword != null && keyword.Length > 0)
            {
                // Only the whole keyword is trimmed, not each comma-separated part: "a, b"
                // searches for "a" and " b".
                keyword = keyword.ToLower().Trim();
                var keys = keyword.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                // Every node starts hidden and flagged as filtered out; matches and their
                // ancestors are then switched back on.
                foreach (var node in allTreeViewNodes) { node.Visible = false; node.HideByFilter = true; }

                foreach (var node in allTreeViewNodes)
                {
                    bool match = false;
                    // When Key equals Caption, as for nodes made by Calculate, any keyword found
                    // inside the key is a match. Otherwise a keyword must equal the whole key, or
                    // appear inside the caption.
                    if (node.Key.Equals(node.Caption))
                    {
                        foreach (var key in keys)
                        {
                            if (TreeViewControl.IndexOf(node.Key.ToLower(), key, 0) >= 0)
                            {
                                match = true;
                            }
                        }
                    }
                    else
                    {
                        foreach (var key in keys)
                        {
                            if (key.Equals(node.Key.ToLower()) || 
                                TreeViewControl.IndexOf(node.Caption.ToLower(), key, 0) >= 0)
                            {
                                match = true;
                            }
                        }
                    }

                    if (match)
                    {
                        // 所有父親節點都展開
                        node.setExpandDataOnly(true);
                        node.Visible = true;
                        node.HideByFilter = false;
                        // Ancestors up to, but not including, RootNode are shown so that a match
                        // is never displayed without its branch. The match's own descendants are
                        // left hidden.
                        for (TreeViewNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
                        {
                            if (parent == this.RootNode)
                                break;
                            parent.setExpandDataOnly(true);
                            parent.Visible = true;
                            parent.HideByFilter = false;
                        }
                    }
                }
                UpdateExpandList();
                mFiltered = true;
            }
            else
            {
                // An empty keyword does anything only after a real filter. Every node is shown and
                // expansion is reset to AutoExpandLevel, which then decides the final visibility.
                if (mFiltered)
                {
                    // 滿足條件 keyword為空值且先前有經過過濾的話，直接使用原來的allTreeViewNodes還原
                    foreach (var node in allTreeViewNodes) { node.Visible = true; node.setExpandDataOnly(false);node.HideByFilter = false; }
                    this.ExpandTo(this.AutoExpandLevel);
                }
                mFiltered = false;
            }
        }
        /// <summary>
        /// Set by Filter after a keyword search, and cleared by Calculate and by an empty-keyword
        /// Filter.
        /// </summary>
        private bool mFiltered = false;
        /// <summary>
        /// Find the first occurence of cmp in src
        /// </summary>
        /// <param name="src"></param>
        /// <param name="cmp"></param>
        /// <param name="startIndex"></param>
        /// <returns></returns>
        public static int IndexOf(string src, string cmp, int startIndex)
        {
            if (src == null || cmp == null) return -1;
            // Compares ordinal characters one by one and returns the first index at or after
            // startIndex, or -1. IndexOf("taipei", "pei", 0) gives 3. An empty cmp returns
            // startIndex whenever startIndex is no larger than src.Length.
            for (int i = startIndex; i <= (src.Length - cmp.Length); ++i)
            {
                int j = 0;
                for (; j < cmp.Length; ++j)
                {
                    if (src[i + j] != cmp[j])
                        break;
                }

                if (j == cmp.Length)
                    return i;
            }

            return -1;
        }        /// <summary>
                 /// 自動展開樹的層次
                 /// </summary>
        public int AutoExpandLevel { get; set; }
        /// <summary>
        /// 排序欄位名稱
        /// </summary>

        public string SortField { get; set; }
        /// <summary>
        /// 自動排序
        /// </summary>
        public bool? AutoSort { get; set; }
        /// <summary>
        /// 排序基準（內容、代碼...等）
        /// </summary>
        public enComBoSortBy SortBy { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        /// <param name="order">enSortType</param>
        public void Sort(enSortType order)
        {
            // Assigning SortType raises OnSortTypeChanged before the list is rebuilt.
            this.SortType = order;
            allTreeViewNodes = new List<TreeViewNode>();
            // The flat list is rebuilt from the root in the new order; depth and visibility are
            // left as they are.
            this.SortNode(RootNode, false);
            Update();
        }

        /// <summary>
        /// Unlike Sort, first-level nodes keep their current order; only their subtrees are
        /// re-sorted.
        /// </summary>
        public void SortEx(enSortType order)
        {
            this.SortType = order;
            allTreeViewNodes = new List<TreeViewNode>();
            foreach (TreeViewNode childNode in RootNode.Childrens)
            {
                allTreeViewNodes.Add(childNode);
                SortNode(childNode, false);
            }
            Update();
        }

        /// <summary>
        /// 選定資料とおり 在 Listbox 上顯示
        /// </summary>
        /// <param name="key"></param>
        public void SelectNode(string key)
        {
            TreeViewNode selectedNode = null; ;
            // The first node in display order with an equal key wins. Every ancestor, RootNode
            // included, gets Expand called on it.
            foreach (TreeViewNode node in allTreeViewNodes)
            {
                if (node.Key.Equals(key))
                {
                    selectedNode = node;
                    for (TreeViewNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
                    {
                        parent.Expand();
                    }
                    break;
                }
            }
            // An unknown key leaves the list and the selection unchanged.
            if (selectedNode != null)
            {
                ObservableCollection<TreeViewNode> resultCollection = new ObservableCollection<TreeViewNode>();
                foreach (var node in allTreeViewNodes)
                {
                    if (node.Visible) resultCollection.Add(node);
                }
                NotifyOnStartNodesBinding(resultCollection);
                this.FTreeView.ItemsSource = resultCollection;
                this.FTreeView.SelectedItem = selectedNode;
                this.FTreeView.ScrollIntoView(selectedNode);
            }
        }

        /// <summary>
        /// 全部展開
        /// </summary>
        public void ExpandAll()
        {
            // Sets IsExpanded on every descendant of RootNode, then rebinds from each node's
            // Visible flag.
            this.fnRecuriciveExpand(RootNode);
            ObservableCollection<TreeViewNode> resultCollection = new ObservableCollection<TreeViewNode>();
            foreach (var node in allTreeViewNodes)
            {
                if (node.Visible) resultCollection.Add(node);
            }
            NotifyOnStartNodesBinding(resultCollection);
            this.FTreeView.ItemsSource = resultCollection;
        }

        /// <summary>
        /// 遞歸展開
        /// </summary>
        /// <param name="parent"></param>
        private void fnRecuriciveExpand(TreeViewNode parent)
        {
            foreach (TreeViewNode node in parent.Childrens)
            {
                node.IsExpanded = true;

                //找尋所有的下層子節點
                if (node.HasChildrens)
                    fnRecuriciveExpand(node);
            }
        }
        /// <summary>
        /// 全部摺疊
        /// </summary>
        public void CollapsedAll()
        {
            // Only first-level nodes are collapsed; deeper nodes keep their own IsExpanded value.
            foreach (TreeViewNode node in RootNode.Childrens)
            {
                node.IsExpanded = false;
            }

            ObservableCollection<TreeViewNode> resultCollection = new ObservableCollection<TreeViewNode>();
            foreach (var node in allTreeViewNodes)
            {
                if (node.Visible) resultCollection.Add(node);
            }

            NotifyOnStartNodesBinding(resultCollection);

            this.FTreeView.ItemsSource = resultCollection;
        }
        /// <summary>
        /// 展開至特定層
        /// </summary>
        /// <param name="depth"></param>
        public void ExpandTo(int depth)
        {
            // Every node is first collapsed and hidden, so only the levels opened below end up
            // visible.
            foreach (TreeViewNode node in this.allTreeViewNodes)
            {
                node.setIsExpanded(false);
                node.Visible = false;
            }
            // Depth counts visible levels. With depth 2, first-level nodes and their children
            // become visible and expanded. With depth 1, only first-level nodes are shown, because
            // the recursion stops at once. With depth 0 or less, every node in the list stays
            // hidden.
            if (depth > 0)
            {
                KeyValueCollection list = new KeyValueCollection();
                foreach (TreeViewNode node in this.RootNode.Childrens)
                {
                    node.setIsExpanded(true);
                    node.Visible = true;
                    if (node.Childrens != null)
                    {
                        foreach (TreeViewNode childNode in node.Childrens)
                        {
                            list.Add(childNode);
                        }
                    }
                }
                this.RecursiveExpandTo(depth, 1, list);
            }
            else
            {
                RootNode.IsExpanded = true;
            }
            ObservableCollection<TreeViewNode> resultCollection = new ObservableCollection<TreeViewNode>();
            foreach (var node in allTreeViewNodes)
            {
                if (node.Visible) resultCollection.Add(node);
            }
            NotifyOnStartNodesBinding(resultCollection);
            this.FTreeView.ItemsSource = resultCollection;
        }
        /// <summary>
        /// 遞歸
        /// </summary>
        /// <param name="depth"></param>
        /// <param name="thisDepth"></param>
        /// <param name="list"></param>
        private void RecursiveExpandTo(int depth, int thisDepth, KeyValueCollection list)
        {
            // thisDepth is the level held in list; the level is shown only while it is below the
            // requested depth.
            if (depth <= thisDepth)
                return;
            if (list == null || list.Count == 0)
                return;
            KeyValueCollection keyValueCollection = new KeyValueCollection();
            foreach (TreeViewNode node in list)
            {
                node.setIsExpanded(true);
                node.Visible = true;
                if (node.Childrens != null)
                {
                    foreach (TreeViewNode childNode in node.Childrens)
                    {
                        keyValueCollection.Add(childNode);
                    }
                }
            }
            // The pre-increment passes the next level's number along with the children gathered
            // from this level.
            RecursiveExpandTo(depth, ++thisDepth, keyValueCollection);
        }
        /// <summary>
        /// 圖片點及圖片後判斷發生什麼事: Expand or 折疊
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void imgExpand_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Image image = sender as Image;
            if (image == null || image.Tag == null)
                return;
            TreeViewNode node = image.Tag as TreeViewNode;
            if (node == null)
                return;

            if (node != null)
            {
                // Toggling the flag alone changes nothing on screen; UpdateExpandList rebinds the
                // visible nodes afterward.
                node.IsExpanded = !(node.IsExpanded);
            }
            UpdateExpandList();
        }
        /// <summary>
        /// Same rebinding as Update, but without scrolling to the top or reapplying check state.
        /// </summary>
        public void UpdateExpandList()
        {
            var resultCollection = new ObservableCollection<TreeViewNode>();

            foreach (var node in allTreeViewNodes)
            {
                if (node.Visible) resultCollection.Add(node);
            }

            NotifyOnStartNodesBinding(resultCollection);

            this.FTreeView.ItemsSource = resultCollection;
        }

        /// <summary>
        /// Node and deadline from the previous click, used by NotifyOnNodeClick to detect a double
        /// click.
        /// </summary>
        private TreeViewNode mBeforeKeyDownNode = null;
        private long mBeforeControlKeyDownTime = 0;
        /// <summary>
        /// 觸發 OnNodeClick 事件
        /// </summary>
        /// <param name="node"></param>
        public void NotifyOnNodeClick(TreeViewNode node)
        {
            // The stored value is a deadline in ticks: the previous click time plus
            // CONST.CTL_KEY_INTERVAL. A click on the same node at t and again at t + 0.3 s raises
            // OnNodeDoubleClick; a different node, or a later click, raises OnNodeClick.
            long time = this.mBeforeControlKeyDownTime;
            if (time > DateTime.Now.Ticks && mBeforeKeyDownNode != null && mBeforeKeyDownNode == node)
            {
                if (OnNodeDoubleClick != null)
                    OnNodeDoubleClick(this, new NodeClickEventArgs(node));
            }
            else
            {
                if (OnNodeClick != null)
                    OnNodeClick(this, new NodeClickEventArgs(node));
                
            }
            mBeforeKeyDownNode = node;
            // The deadline restarts after every click, so a third quick click on the same node is
            // also reported as a double click.
            this.mBeforeControlKeyDownTime = DateTime.Now.AddSeconds(CONST.CTL_KEY_INTERVAL).Ticks;
        }
        /// <summary>
        /// 觸發 OnStartNodesBinding 事件
        /// </summary>
        /// <param name="nodes"></param>
        private void NotifyOnStartNodesBinding(ObservableCollection<TreeViewNode> nodes)
        {
            if (OnStartNodesBinding != null)
                OnStartNodesBinding(this, new NodeListEventArgs(nodes));
        }

    }
    /// <summary>
    /// 資液傳遞介面
    /// </summary>
    public class NodeClickEventArgs : EventArgs
    {
        /// <summary>
        /// Only Node is filled by the constructor; Id is left for callers to set.
        /// </summary>
        public NodeClickEventArgs(TreeViewNode n)
        {
            this.Node = n;
        }
        /// <summary>
        /// User ID
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// TreeViewNode instance
        /// </summary>
        public TreeViewNode Node { get; set; }
    }
    public class NodeListEventArgs : EventArgs
    {
        /// <summary>
        /// Carries the collection that is about to become the ListBox ItemsSource; changes made to
        /// it by handlers are what get bound.
        /// </summary>
        public NodeListEventArgs(ObservableCollection<TreeViewNode> nodes)
        {
            this.Nodes = nodes;
        }
        /// <summary>
        /// User ID
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// TreeViewNode instance
        /// </summary>
        public ObservableCollection<TreeViewNode> Nodes { get; set; }
    }
    /// <summary>
    /// These are mutable static fields, so any change applies to every control in the process.
    /// </summary>
    public static class CONST
    {
        /// <summary>
        /// 比對像左Ctrl ..等控制鍵時間(秒數) 標準為0.5秒
        /// </summary>
        public static double CTL_KEY_INTERVAL = 0.5;
        /// <summary>
        /// 觸發雙點件的時間(秒數) 標準為0.3秒
        /// </summary>
        public static double DBL_CLICK_INTERVAL = 0.3;
        /// <summary>
        /// Null　值表示爲
        /// </summary>
        public static string NULL_TEXT = "(Blanks)";
    }
    /// <summary>
    /// Its Key names the DataSource column that Calculate maps, and its position in Fields sets the
    /// tree level it produces.
    /// </summary>
    public class TreeViewField : Common.KeyValueItem
    {
        public TreeViewField():base(){}
        public TreeViewField(string key) : base(key) { }
        ~TreeViewField()
        {
            this.CheckedList = null;
        }

        private KeyValueCollection mCheckedList = new KeyValueCollection();
        /// <summary>
        /// The setter stores whatever it is given, including null.
        /// </summary>
        public KeyValueCollection CheckedList {
            get {
                return mCheckedList;
            }
            set {
                mCheckedList = value;
            }
        }
    }
}
