/*
 * Models one row of a custom tree: built from a DataRowView through the column names in a
 * TreeViewOption, linked to Parent and Childrens, and exposing bindable indent, font, icon and
 * check-image values. Visible is computed on each read from the node's flag, its filter flag and
 * every ancestor's Visible and IsExpanded, so collapsing one node hides its subtree without
 * touching descendants. Check and UnCheck follow the option's SelectionType. The multiple modes
 * push the state down through all descendants, then recompute each ancestor as checked, unchecked
 * or mixed (null). Dispose tears down the whole subtree.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Data;
using System.ComponentModel;
using MCV.Collection;
using MCV.Model;
namespace MCV.Controls.TreeView
{
    public class TreeViewNode :
        KeyValueItem, IDisposable,
        INotifyPropertyChanged
    {
        /// <summary>
        /// Read by Check, UnCheck and the display properties; it is null after Dispose and when the
        /// parameterless constructor is used, and those members then throw.
        /// </summary>
        TreeViewOption mOption;
        /// <summary>
        /// Tri-state: true checked, false unchecked, null mixed when children disagree.
        /// </summary>
        bool? mChecked;
        /// <summary>
        /// Starts false, so a node shows only after Expand, ExpandAll or a direct Visible = true.
        /// </summary>
        bool mVisible;
        bool mIsExpanded;
        bool mIsFilterHide;
        bool disposed = false;

        public TreeViewNode()
        {
            mChecked = false;
        }

        public TreeViewNode(TreeViewOption option)
            : this()
        {
            this.mOption = option;
            this.mChecked = false;
        }

        public TreeViewNode(TreeViewOption option, DataRowView record)
        {
            this.mOption = option;
            Record = record;
            mChecked = false;

            if (!string.IsNullOrEmpty(mOption.KeyPath))
            {
                // The key column seeds Value, Key, Name and ParentKey alike, and the more specific
                // paths below overwrite them when set. Columns are read by name, so a path that is
                // not a column of the row throws.
                Value =
                    Key =
                    Name =
                    ParentKey = Convert.ToString(record[mOption.KeyPath]);
            }

            if (!string.IsNullOrEmpty(mOption.ParentKeyPath))
                ParentKey = Convert.ToString(record[mOption.ParentKeyPath]);

            if (!string.IsNullOrEmpty(mOption.ValuePath))
                Value = Convert.ToString(record[mOption.ValuePath]);

            if (!string.IsNullOrEmpty(mOption.NamePath))
                Name = Convert.ToString(record[mOption.NamePath]);

            if (!string.IsNullOrEmpty(mOption.DescriptionPath))
                Description = Convert.ToString(record[mOption.DescriptionPath]);

            if (!string.IsNullOrEmpty(mOption.ImageNamePath))
                ImageName = Convert.ToString(record[mOption.ImageNamePath]);
        }

        public DataRowView Record { get; set; }
        public string ParentKey { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ImageName { get; set; }
        public bool IsRoot{ get { return Parent == null; } }
        public bool? Checked
        {
            get { return mChecked; }
            // Raises PropertyChanged only for CheckStatusImage, and does so even when the value is
            // unchanged; bindings to Checked itself receive no notice.
            set
            {
                mChecked = value;
                NotifyPropertyChanged("CheckStatusImage");
            }
        }

        public int Depth { get; set; }

        public TreeViewNode Parent { get; set; }

        public KeyValueCollection Childrens { get; set; }

        public bool HasChildren
        {
            get { return Childrens != null && Childrens.Count > 0; }
        }

        public bool IsLeadfNode
        {
            get { return !HasChildren; }
        }

        public bool Visible
        {
            get
            {
                // Reading Parent.Visible recurses to the root, so any collapsed or hidden ancestor
                // hides this node whatever its own flag; the filter flag is checked next.
                if (Parent != null)
                {
                    if (!Parent.Visible)
                        return false;
                    if (!Parent.IsExpanded)
                        return false;
                }

                if (mIsFilterHide)
                {
                    return false;
                }

                return mVisible;
            }
            set
            {
                mVisible = value;
            }
        }

        public bool IsExpanded
        {
            get { return mIsExpanded; }
            set { mIsExpanded = value; }
        }

        public bool IsFilterHide
        {
            get { return mIsFilterHide; }
            set { mIsFilterHide = value; }
        }

        public void Expand() 
        {
            // Shows this node and its direct children only; deeper nodes keep their flags and
            // appear once their own parents are expanded.
            this.IsExpanded = true;
            this.Visible = true;
            
            if (HasChildren)
            {
                foreach (TreeViewNode node in Childrens)
                {
                    node.Visible = true;
                }
            }
        }

        /// <summary>
        ///  全部展開
        /// </summary>
        public void ExpandAll()
        {
            // Unlike Expand, this recurses, so every descendant becomes expanded and visible.
            this.IsExpanded = true;
            this.Visible = true;

            if (HasChildren)
            {
                foreach (TreeViewNode node in Childrens)
                {
                    node.ExpandAll();
                }
            } 
        }


        public void ExpandTo(int depth)
        {
            // Expands each node whose Depth is below depth and stops descending once the
            // children's level reaches it. Example: ExpandTo(2) on a node at Depth 0 expands it
            // and its Depth-1 children, showing nodes down to Depth 2, then returns.
            if (this.Depth < depth)
            {
                this.Expand();

                if (this.Depth + 1 >= depth)
                    return;

                if (HasChildren)
                {
                    foreach (TreeViewNode node in Childrens)
                    {
                        node.ExpandTo(depth);
                    }
                }
            }
        }

        public void Collapsed()
        {
            // Only clears IsExpanded; Visible hides the descendants through this node, and they
            // reappear with their own states on the next Expand.
            this.IsExpanded = false;
        }

        /// <summary>
        /// 全部收合
        /// </summary>
        public void CollapsedAll()
        {
            // Clears IsExpanded through the whole subtree, so a later Expand shows only one level.
            this.IsExpanded = false;

            if (HasChildren)
            {
                foreach (TreeViewNode node in Childrens)
                {
                    node.CollapsedAll();
                }
            } 
        }

        public void Check()
        {

            // SingleNode checks this node alone and SingleLeafNode does so only for a leaf;
            // nothing here clears other nodes in those modes. MultipleMix checks this node with no
            // propagation either way.
            switch (mOption.SelectionType)
            {
                case enTreeNodeSelectionType.None:
                    break;
                case enTreeNodeSelectionType.SingleNode:

                    this.Checked = true;
                    break;
                case enTreeNodeSelectionType.SingleLeafNode:

                    if (IsLeadfNode)
                    {
                        this.Checked = true;
                    }

                    break;
                case enTreeNodeSelectionType.MultipleNode:
                case enTreeNodeSelectionType.MultipleLeafNode:

                    // The recompute below starts at Parent, so this node stays true even if a
                    // filter-hidden child was left unchecked.
                    this.Checked = true;

                    // CheckAll sub nodes.
                    checkAllSubNodes(this, true);

                    // Update the state of all parent nodes.
                    checkAllParentNodes(Parent);
                    break;

                case enTreeNodeSelectionType.MultipleMix:
                    this.Checked = true;

                    break;
                default:
                    break;
            }
        }

        static void checkAllSubNodes(TreeViewNode parent, bool? check)
        {

            if (parent.HasChildren)
            {
                foreach (TreeViewNode node in parent.Childrens)
                {
                    // When checking, filter-hidden children are set false instead of true. The
                    // recursion still passes true, so their own visible descendants are checked;
                    // false or null is applied to every descendant.
                    if (check == true)  
                    {
                        //若有進行畫面顯示篩選時，未顯示之項目，勾選checkbox會產生亂象
                        if (!node.IsFilterHide)
                        {
                            node.Checked = true;
                        }
                        else
                        {
                            node.Checked = false;
                        }
                    }
                    else
                    {
                        node.Checked = check;
                    }

                    checkAllSubNodes(node, check);
                }
            }
        }

        static void checkAllParentNodes(TreeViewNode parent)
        {
            if (parent == null) return; //if 沒有新增節點，Leaf node要在這邊skip掉else會發生NULL錯誤

            if (parent.HasChildren)
            {
                // A null child counts as both states and ends the scan; otherwise the scan stops
                // once one checked and one unchecked child have been seen. Example: children true,
                // false, true stop after the second with both counts at 1, giving null.
                int count_true = 0, count_false = 0;

                foreach (TreeViewNode node in parent.Childrens)
                {
                    if (node.Checked == null)
                    {
                        count_true++;
                        count_false++;
                        break;
                    }
                    else
                    {
                        if( node.Checked == true)
                        {
                            count_true++;
                        }
                        else
                        {
                            count_false++;
                        }
                    }

                    if( count_true > 0 && count_false > 0)
                    {
                        break;
                    }
                }

                if (count_true > 0 && count_false > 0)
                {
                    parent.Checked = null; //false == Unchecked, null == "mix" (灰色清除狀態)
                }
                else if (count_false == 0)
                {
                    parent.Checked = true;
                }
                else if (count_true == 0)
                {
                    parent.Checked = false;
                }

                // Climbs one level at a time to the root, each level reading the state just set on
                // the level below.
                checkAllParentNodes(parent.Parent);
            }
        }


        public void UnCheck()
        {

            // Unlike Check, SingleLeafNode clears the node whether or not it is a leaf.
            switch (mOption.SelectionType)
            {
                case enTreeNodeSelectionType.None:
                    break;
                case enTreeNodeSelectionType.SingleNode:

                    this.Checked = false;
                    break;
                case enTreeNodeSelectionType.SingleLeafNode:

                    this.Checked = false;

                    break;
                case enTreeNodeSelectionType.MultipleNode:
                case enTreeNodeSelectionType.MultipleLeafNode:

                    this.Checked = false;

                    // Uncheck all sub nodes.
                    checkAllSubNodes(this, false);

                    // Update the state of all parent nodes.
                    checkAllParentNodes(Parent);

                    break;

                case enTreeNodeSelectionType.MultipleMix:
                    this.Checked = false;

                    break;
                default:
                    break;
            }
        }

        public string CheckStatusImage
        {
            get
            {
                // null selects the mixed image, true the checked one and false the unchecked one.
                if (Checked != null)
                {
                    if (Checked.Value == true)
                    {
                        return @"../../Images/CheckStatus_checked.png";
                    }
                    else
                    {
                        return @"../../Images/CheckStatus_unchecked.png";
                    }
                }
                else
                {
                    return @"../../Images/CheckStatus_mix.png";
                }
            }
        }

        public string NodeIConImage
        {
            // Builds the icon address from DownloadURL with ImageName placed in the query string;
            // NodeIConVisible collapses the icon when ImageName is empty.
            get { return string.Format("{0}?resourceno=WEB_IMAGES/{1}&flag=9", mOption.DownloadURL, ImageName); }
        }

        public Visibility NodeIConVisible
        {
            get { return string.IsNullOrEmpty(ImageName) ? Visibility.Collapsed : Visibility.Visible; }
        }

        public Thickness Margin
        {
            // The left indent grows by Indent per level: with the default Indent of 20, Depth 2
            // gives 2 + 40 = 42.
            get { return new Thickness(2 + Depth * mOption.Indent, 0, 0, 0); }
        }

        public Visibility CheckBoxVisible
        {
            get
            {
                // The check box is hidden only for None and SingleNode; every other type,
                // including unlisted values, shows it.
                switch (this.mOption.SelectionType)
                {
                    case enTreeNodeSelectionType.None:
                    case enTreeNodeSelectionType.SingleNode:
                        return Visibility.Collapsed;
                    case enTreeNodeSelectionType.SingleLeafNode:
                    case enTreeNodeSelectionType.MultipleNode:
                    case enTreeNodeSelectionType.MultipleLeafNode:
                        return Visibility.Visible;
                    case enTreeNodeSelectionType.MultipleMix:
                        return Visibility.Visible;
                    default:
                        return Visibility.Visible;
                }
            }
        }

        public string ExpandImagePath
        {
            get
            {
                // A leaf returns null, so no expander image path is given; otherwise the plus or
                // minus image follows IsExpanded.
                if (this.HasChildren)
                {
                    if (IsExpanded)
                        return @"../../Images/minus.png";
                    else
                        return @"../../Images/plus.png";
                }
                else
                    return null;
            }
        }

        public Brush Foreground 
        {
            get
            {
                // Each read builds a new brush from the option's colour. Without a FontStyle, this
                // and the properties below fall back to black, the default family, size 11, normal
                // weight and style, and no decorations.
                if (this.mOption.FontStyle != null)
                {
                    return new SolidColorBrush(this.mOption.FontStyle.Color.Color);
                }
                else
                    return new SolidColorBrush( Colors.Black);
            }
        }

        public FontFamily FontFamily 
        {
            get
            {
                if (this.mOption.FontStyle != null)
                {
                    return this.mOption.FontStyle.FontFamily;
                }
                else
                    return new FontFamily();
            }
        }

        public double FontSize
        {
            get
            {
                if (this.mOption.FontStyle != null)
                {
                    return this.mOption.FontStyle.FontSize;
                }
                else
                    return 11;
            }
        }

        public FontWeight FontWeight 
        {
            get
            {
                if (this.mOption.FontStyle != null)
                {
                    return this.mOption.FontStyle.FontWeight;
                }
                else
                    return FontWeights.Normal;
            }
        }

        public System.Windows.FontStyle FontStyle 
        {
            get
            {
                if (this.mOption.FontStyle != null)
                {
                    return this.mOption.FontStyle.FontStyle;
                }
                else
                    return FontStyles.Normal;
            }
        }

        public TextDecorationCollection TextDecorations 
        {
            get
            {
                if (this.mOption.FontStyle != null)
                {
                    // Strikethrough and underline are added independently, so both can apply; an
                    // empty collection means no decoration.
                    TextDecorationCollection tdc = new TextDecorationCollection();
                    if (this.mOption.FontStyle.StrikeLine) tdc.Add(System.Windows.TextDecorations.Strikethrough);
                    if (this.mOption.FontStyle.UnderLine) tdc.Add(System.Windows.TextDecorations.Underline);
                    return tdc;
                }
                else
                    return null;
            }
        }

        void NotifyPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region IDisposable Methods
        public void Dispose()
        {
            Dispose(true);
            // Suppress finalization.
            GC.SuppressFinalize(this);


        }
        #endregion

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeated calls do nothing. Clearing mOption, Parent and
            // Record drops references, and each child is disposed recursively before the
            // collection is cleared, so one call releases the whole subtree.
            if (disposed)
                return;
            disposed = true;

            if (disposing)
            {
                mOption = null;
                Parent = null;
                Record = null;

                if (Childrens != null)
                {
                    foreach (TreeViewNode node in Childrens)
                    {
                        node.Dispose(true);
                    }

                    Childrens.Clear();
                    Childrens = null;
                }
            }
        }

    }
}
