/*
 * Builds a tree from a DataTable whose rows point at each other through a parent column and a
 * child column, then lets the user check nodes and reads or writes those checks as values.
 * Calculate turns each row of DataSource.DefaultView into a TreeViewNode under a synthetic "Root"
 * node and links children to parents by key. setCheckedValues, getCheckedValues, UpdateCheckState
 * and SelectedStatusCaption all walk RootNode recursively, so Calculate must have run first. The
 * two mouse handlers toggle a clicked node's check. They cascade the change to children and
 * parents only when both IsAutoChildSelect and IsMultiSelect are true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Controls;
using System.Windows;

using IXRIRIA.MATRIX6.DesignerModule.Common;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD.Controls
{
    /// <summary>
    /// Self-referencing tree: every row is a node, and its parent is the row whose ChildKey value
    /// equals this row's ParentKey value.
    /// </summary>
    public class SelfTreeViewControl : TreeViewControl
    {
        private bool isAutoChildSelect = true;
        private bool useLeafNodeOnly = false;
        private bool isMultiSelect = true;
        /// <summary>
        /// Column names used by Calculate; an empty ParentKey or ChildKey is filled in from the
        /// table's first columns there.
        /// </summary>
        private string mParentKey = "";
        private string mChildKey = "";
        private string mCaptionKey = "";
        private string mValueKey = "";

        public SelfTreeViewControl()
        {

        }

        /// <summary>
        /// Clears DataSource when the instance is finalized.
        /// </summary>
        ~SelfTreeViewControl()
        {
            DataSource = null;
        }

        /// <summary>
        /// Tick CheckBox 체크시 child CheckBox 까지 체크되도록 하는지 구분해 주는 변수
        /// </summary>
        public bool IsAutoChildSelect{
            get { return isAutoChildSelect; }
            set { isAutoChildSelect = value; }
        }

        /// <summary>
        /// When true, getCheckedValues returns only checked nodes that have no children.
        /// </summary>
        public bool UseLeafNodeOnly
        {
            get { return useLeafNodeOnly;}
            set { useLeafNodeOnly = value; }
        }

        /// <summary>
        /// When false, checking a node by mouse first calls UpdateCheckState(false) and skips the
        /// child/parent cascade.
        /// </summary>
        public bool IsMultiSelect {
            get { return isMultiSelect; }
            set { isMultiSelect = value; }
        }

        public string ParentKey
        {
            get { return mParentKey; }
            set { mParentKey = value; }
        }

        public string ChildKey {
            get { return mChildKey; }
            set { mChildKey = value; }
        }

        /// <summary>
        /// Falls back to ChildKey when unset, so captions show the key column unless another column
        /// is named.
        /// </summary>
        public string CaptionKey
        {
            get {
                if(!string.IsNullOrEmpty(mCaptionKey))
                    return mCaptionKey;
                else
                    return ChildKey;
            }
            set { mCaptionKey = value; }
        }

        /// <summary>
        /// Table or Shema의 Image 구분 칼럼
        /// </summary>
        public string ImageField { get; set; }

        /// <summary>
        /// ToolTip 표시되는 문자열 구분 칼럼
        /// </summary>
        public string ToolTipField { get; set; }

        /// <summary>
        /// MATRIX6.DesignerModule.Dll 내에 Image가 있는지 아니면 외부의 Dll에 첨부되어 있는지구분
        /// </summary>
        public bool UseDLLContainImage { get; set; }

        /// <summary>
        /// Falls back to ChildKey like CaptionKey; setCheckedValues matches against the values read
        /// from this column.
        /// </summary>
        public string ValueKey
        {
            get { 
                if(!string.IsNullOrEmpty(mValueKey))
                    return mValueKey;
                else
                    return ChildKey;
            }
            set { mValueKey = value; }
        }


        /// <summary>
        /// RootNode is replaced on every call, before the null check, so a null DataSource still
        /// leaves a fresh root with no rows under it.
        /// </summary>
        public override void Calculate()
        {
            RootNode = new TreeViewNode();
            RootNode.Key = "Root";
            RootNode.Caption = "Root";
            RootNode.View = this;
            RootNode.IsExpanded = true;
            RootNode.Visible = true;
            RootNode.Depth = -1;

            try
            {
                if (DataSource == null) return;

                // Defaults are written back to the properties, so they persist. Example: columns
                // (PARENT_ID, ID, NAME) with no keys set give ParentKey = PARENT_ID and ChildKey =
                // ID, and ValueKey and CaptionKey then both resolve to ID.
                if (string.IsNullOrEmpty(ParentKey)) ParentKey = DataSource.Columns[0].ColumnName;
                if (string.IsNullOrEmpty(ChildKey))
                {
                    if (DataSource.Columns.Count > 1)
                        ChildKey = DataSource.Columns[1].ColumnName;
                    else
                        ChildKey = DataSource.Columns[0].ColumnName;
                }
                

                // parentNodes indexes nodes by their Key for parent lookup; leafNodes holds nodes
                // whose parent key had not been seen when their row was read.
                KeyValueCollection parentNodes = new KeyValueCollection();
                KeyValueCollection leafNodes = new KeyValueCollection();

                // IndexOf returns -1 for a name not in the table; only the image and tooltip
                // indexes are checked for that below, so those two columns are optional.
                int parentIndex = DataSource.Columns.IndexOf(ParentKey);
                int childIndex = DataSource.Columns.IndexOf(ChildKey);
                int valueIndex = DataSource.Columns.IndexOf(ValueKey);
                int captionIndex = DataSource.Columns.IndexOf(CaptionKey);

                //2016-01-13 Image 칼럼이 있는지 확인
                int iImageIndex = DataSource.Columns.IndexOf(ImageField);

                //2016-01-13 ToolTip 을 별도로 표시하는 칼럼이 추가됨
                int iToolTipIndex = DataSource.Columns.IndexOf(ToolTipField);


                // Rows come from DefaultView, so its sort and filter decide which rows appear and
                // in what order parents are met.
                foreach (DataRowView drv in DataSource.DefaultView)
                {
                    // Convert.ToString turns DBNull into an empty string, so a NULL parent column
                    // makes a top-level node.
                    string strParentValue = Convert.ToString(drv[parentIndex]);
                    string strChildValue = Convert.ToString(drv[childIndex]);

                    bool isRootNode = false;
                    // A row is top-level when its parent equals its own key or is empty. Example:
                    // ("A","A") and ("","B") both go directly under RootNode.
                    if (strParentValue.Equals(strChildValue))
                        isRootNode = true;
                    else if (string.IsNullOrEmpty(strParentValue))
                        isRootNode = true;

                    TreeViewNode newNode = new TreeViewNode();
                    newNode.Key = strChildValue;
                    newNode.ParentKey = strParentValue;
                    newNode.Value = Convert.ToString(drv[valueIndex]);
                    newNode.Caption = Convert.ToString(drv[captionIndex]);
                    newNode.DataRow = drv.Row;
                    newNode.IndentSize = IndentSize;
                    newNode.View = this;
                    // RootNode is a provisional parent; it is replaced whenever the real parent is
                    // found.
                    newNode.ParentNode = RootNode;
                    newNode.Childrens = new KeyValueCollection();
                    newNode.Checked = false;

                    //2016-01-13
                    if (iImageIndex >= 0 )
                    {
                        string strImageChk = Convert.ToString(drv[iImageIndex]);


                        // Any image-column value containing "schema.png" gets the schema icon;
                        // every other value, including empty, gets the table icon.
                        if (strImageChk.Contains("schema.png"))
                            newNode.ImageName = "/IXRIRIA.MATRIX6.DesignerModule;component/CommonUI/CRUD/Images/schema.png";
                        else
                            newNode.ImageName = "/IXRIRIA.MATRIX6.DesignerModule;component/CommonUI/CRUD/Images/table.png";
                    }

                    newNode.HideCheckBox = HideCheckBox;

                    //2016-01-13
                    if (iToolTipIndex >= 0)
                    { 
                        newNode.ToolTipString = Convert.ToString(drv[iToolTipIndex]); 
                    }



                    if (isRootNode)
                    {
                        RootNode.Childrens.Add(newNode);
                    }
                    else
                    {
                        // A parent read earlier in the view is attached at once; otherwise the
                        // node waits in leafNodes until all rows are known.
                        if (parentNodes.ContainsKey(newNode.ParentKey))
                        {
                            TreeViewNode parentNode = parentNodes[newNode.ParentKey] as TreeViewNode;
                            newNode.ParentNode = parentNode;
                            if (parentNode.Childrens == null)
                                parentNode.Childrens = new KeyValueCollection();

                            parentNode.Childrens.Add(newNode);
                        }
                        else
                        {
                            leafNodes.Add(newNode);
                        }
                    }

                    // Only the first node with a given key is registered, so later duplicates
                    // still appear in the tree but never receive children.
                    if (!parentNodes.ContainsKey(newNode.Key))
                        parentNodes.Add(newNode);
                }

                // By now parentNodes holds every distinct key, so one pass attaches every waiting
                // node whose parent exists. Example: row ("A","B") read before ("","A") is
                // deferred, then placed under A here. Nodes whose parent key matches no row stay
                // in newLeafNodes, the count stops shrinking, and the loop ends with those nodes
                // left out of the tree.
                while (true)
                {
                    if (leafNodes.Count == 0) break;

                    int prevLeafCount = leafNodes.Count;

                    KeyValueCollection newLeafNodes = new KeyValueCollection();

                    foreach (TreeViewNode node in leafNodes)
                    {
                        if (parentNodes.ContainsKey(node.ParentKey))
                        {
                            TreeViewNode parentNode = parentNodes[node.ParentKey] as TreeViewNode;
                            node.ParentNode = parentNode;
                            if (parentNode.Childrens == null)
                                parentNode.Childrens = new KeyValueCollection();

                            parentNode.Childrens.Add(node);
                        }
                        else
                        {
                            newLeafNodes.Add(node);
                        }
                    }

                    leafNodes = newLeafNodes;
                    
                    if (prevLeafCount == leafNodes.Count)
                        break;
                }

                // Attaches any registered node whose ParentNode is still null to the node with its
                // ParentKey.
                foreach (TreeViewNode node in parentNodes)
                {
                    if (node.ParentNode == null)
                    {
                        if (parentNodes.ContainsKey(node.ParentKey))
                        {
                            TreeViewNode parentNode = parentNodes[node.ParentKey] as TreeViewNode;
                            node.ParentNode = parentNode;
                            if (parentNode.Childrens == null)
                                parentNode.Childrens = new KeyValueCollection();

                            parentNode.Childrens.Add(node);
                        }
                    }
                }

                parentNodes = null;
                leafNodes = null;

                // Sorting runs once all links are in place.
                SortNode(RootNode, true);
            }
            catch (Exception)
            {
            }
        }

        public override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// Clears all checks, then checks nodes whose getValue() appears in a comma-separated list
        /// and returns them in depth-first order. An empty or null string just clears. Entries are
        /// not trimmed, so "A, B" looks for "A" and " B"; empty entries as in "A,,B" are dropped.
        /// </summary>
        public virtual List<TreeViewNode> setCheckedValues(string values)
        {
            List<TreeViewNode> selectedList = new List<TreeViewNode>();
            if (RootNode != null)
            {
                foreach (TreeViewNode node in RootNode.Childrens)
                {
                    node.Checked = false;
                    node.UpdateChildCheckState(node, false);
                }

                if (string.IsNullOrEmpty(values)) return selectedList;

                KeyValueCollection valueList = new KeyValueCollection();
                // Splitting on commas means a node value containing a comma can never match.
                string[] splitValues = values.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string value in splitValues)
                {
                    valueList.Add(value);
                }
                splitValues = null;

                foreach (TreeViewNode node in RootNode.Childrens)
                {
                    if (valueList.ContainsKey(node.getValue()))
                    {
                        // Removing the value after its first match means that when several nodes
                        // share a value, only the first one met depth-first is checked.
                        selectedList.Add(node); valueList.RemoveKey(node.getValue());

                        node.Checked = true;
                        if (IsAutoChildSelect)
                        {
                            node.UpdateChildCheckState(node, true);
                            // The parent update comes after the child cascade so the parent sees
                            // the children's new states.
                            node.UpdateParentCheckState(node.ParentNode);
                        }
                    }

                    fnSetSubValues(node, valueList, selectedList);
                }

                valueList = null;
            }
            return selectedList;
        }

        /// <summary>
        /// Depth-first helper for setCheckedValues that shares the same valueList, so a value
        /// consumed at one level cannot match again deeper.
        /// </summary>
        private void fnSetSubValues(TreeViewNode parent, KeyValueCollection valueList, List<TreeViewNode> selectedList)
        {
            foreach (TreeViewNode node in parent.Childrens)
            {
                if (valueList.ContainsKey(node.getValue()))
                {
                    selectedList.Add(node);
                    valueList.RemoveKey(node.getValue());

                    // A node already checked, for example by an ancestor's cascade, is still
                    // returned but its state is not reapplied; continue skips the second descent
                    // below.
                    if (node.Checked.HasValue && node.Checked.Value)
                    {
                        fnSetSubValues(node, valueList, selectedList);
                        continue;
                    }

                    node.Checked = true;
                    if (IsAutoChildSelect)
                    {
                        node.UpdateChildCheckState(node, true);
                        node.UpdateParentCheckState(node.ParentNode);
                    }
                }
                fnSetSubValues(node, valueList, selectedList);
            }
        }

        /// <summary>
        /// Collects checked nodes parent-first in tree order. A null Checked (partly checked) does
        /// not count, because it is neither HasValue-true nor == true.
        /// </summary>
        public virtual List<TreeViewNode> getCheckedValues()
        {
            List<TreeViewNode> selectedList = new List<TreeViewNode>();
            if (RootNode != null)
            {
                foreach (TreeViewNode node in RootNode.Childrens)
                {
                    if (node.Checked == true)
                    {
                        if (UseLeafNodeOnly)
                        {
                            if (!node.HasChildrens)
                                selectedList.Add(node);
                        }
                        else
                            selectedList.Add(node);

                    }

                    getSubValues(node, selectedList);
                }
            }
            return selectedList;
        }

        /// <summary>
        /// Recursive half of getCheckedValues, using the same UseLeafNodeOnly filter at every
        /// depth.
        /// </summary>
        private void getSubValues(TreeViewNode parent, List<TreeViewNode> list)
        {
            foreach (TreeViewNode node in parent.Childrens)
            {
                if (node.Checked.HasValue && node.Checked.Value == true)
                {
                    if (UseLeafNodeOnly)
                    {
                        if (!node.HasChildrens)
                            list.Add(node);
                    }
                    else
                        list.Add(node);
                }
                getSubValues(node, list);
            }
        }

        /// <summary>
        /// Expects Calculate to have built RootNode and passes the state to each top-level node's
        /// UpdateChildCheckState.
        /// </summary>
        public void UpdateCheckState(bool isChecked)
        {
            foreach (TreeViewNode node in RootNode.Childrens)
            {
                node.UpdateChildCheckState(node, isChecked);
            }
        }

        /// <summary>
        /// Returns a comma-joined list of checked captions, or the select-all text when no node is
        /// unchecked and the root has children. It stops early once more than one node is checked
        /// and at least one is not. Example: top nodes A and B checked and C unchecked give "A,B"
        /// and isSelectedAll false. isSelectedAll is left untouched when RootNode is null.
        /// </summary>
        public string SelectedStatusCaption(ref bool isSelectedAll, string selectedAllText)
        {
            if (RootNode == null) return "";

            isSelectedAll = false;

            int chkCount = 0;
            int unChkCount = 0;

            StringBuilder sbCaptions = new StringBuilder();


            foreach (TreeViewNode node in RootNode.Childrens)
            {
                if (node.Checked.HasValue && node.Checked.Value)
                {
                    if (sbCaptions.Length > 0) sbCaptions.Append(",");

                    sbCaptions.Append(node.Caption);

                    chkCount++;
                }
                else
                    unChkCount++;

                fnSelectedStatusCaption(node, ref sbCaptions, ref chkCount, ref unChkCount);

                // The break inside the helper ends only its own level, so this repeats the test to
                // stop the outer loop too.
                if (chkCount > 1 && unChkCount > 0)
                {
                    break;
                }
            }

            // A partly checked node counts as unchecked, so it rules out the select-all result.
            if (unChkCount == 0 && RootNode.Childrens.Count > 0)
            {
                isSelectedAll = true;
                return string.IsNullOrEmpty(selectedAllText) ? "[Selected all]" : selectedAllText;
            }

            return sbCaptions.ToString();
        }


        /// <summary>
        /// Recursive counterpart of SelectedStatusCaption that updates the shared builder and
        /// counters by ref, so counts include every level visited.
        /// </summary>
        private void fnSelectedStatusCaption(TreeViewNode parent, ref StringBuilder sbCaptions, ref int checkCount, ref int uncheckCount)
        {
            foreach (TreeViewNode node in parent.Childrens)
            {
                if (node.Checked.HasValue && node.Checked.Value)
                {
                    if (sbCaptions.Length > 0) sbCaptions.Append(",");

                    sbCaptions.Append(node.Caption);

                    checkCount++;
                }
                else
                    uncheckCount++;

                fnSelectedStatusCaption(node, ref sbCaptions, ref checkCount, ref uncheckCount);

                if (checkCount > 1 && uncheckCount > 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Toggles the clicked node: false becomes true, while true or null (partly checked)
        /// becomes false. NotifyOnNodeClick is raised even when the node's checkbox is hidden.
        /// </summary>
        public override void Node_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            FrameworkElement fe = sender as FrameworkElement;
            TreeViewNode node = fe.Tag as TreeViewNode;
            if (!node.HideCheckBox)
            {
                bool? ischecked;
                if (node.Checked.HasValue && !node.Checked.Value)
                    ischecked = true;
                else
                    ischecked = false;

                // In single-select mode, checks are cleared before the new one is set; unchecking
                // clears nothing.
                if (ischecked.HasValue && ischecked.Value && !IsMultiSelect)
                {
                    UpdateCheckState(false);
                }

                node.Checked = ischecked;
                if (IsAutoChildSelect)
                {
                    if (IsMultiSelect)
                    {
                        node.UpdateChildCheckState(node, ischecked);
                        node.UpdateParentCheckState(node.ParentNode);
                    }
                }
            }

            NotifyOnNodeClick(node);
        }

        /// <summary>
        /// Same toggle as Node_MouseLeftButtonUp, but on preview mouse-down, finding the
        /// ListBoxItem under the pointer. A press that is not over an item does nothing and raises
        /// no notification.
        /// </summary>
        public override void FTreeView_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ListBoxItem item = ItemsControl.ContainerFromElement(sender as ListBox, e.OriginalSource as DependencyObject) as ListBoxItem;
            if (item != null)
            {
                FrameworkElement fe = item;
                TreeViewNode node = fe.Tag as TreeViewNode;
                if (!node.HideCheckBox)
                {
                    bool? ischecked;
                    if (node.Checked.HasValue && !node.Checked.Value)
                        ischecked = true;
                    else
                        ischecked = false;

                    if (ischecked.HasValue && ischecked.Value && !IsMultiSelect)
                    {
                        UpdateCheckState(false);
                    }

                    node.Checked = ischecked;
                    if (IsAutoChildSelect)
                    {
                        if (IsMultiSelect)
                        {
                            node.UpdateChildCheckState(node, ischecked);
                            node.UpdateParentCheckState(node.ParentNode);
                        }
                    }
                }

                NotifyOnNodeClick(node);
            }
        }

        protected override void imgExpand_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            base.imgExpand_MouseLeftButtonUp(sender, e);

        }
    }

    /// <summary>
    /// Event data carrying the enSortType chosen when a sort type changes.
    /// </summary>
    public class OnSortTypeChangeArgs : EventArgs
    {
        public OnSortTypeChangeArgs(enSortType type)
        {
            SortType = type;
        }

        /// <summary>
        /// Sort 변수
        /// </summary>
        public enSortType SortType
        {
            get;
            set;
        }
    }
}
