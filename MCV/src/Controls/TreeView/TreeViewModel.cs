/*
 * Builds a tree of TreeViewNode objects from the rows of a DataTable. It then answers the view's
 * questions about that tree: which nodes are visible and in what order, which are checked, and
 * which match a search. Calculate links each row to its parent by key. It uses a synthetic root
 * for top-level rows and repeated passes for rows whose parent appears later. AllNodes holds every
 * attached node and is what filtering and selection walk. Filter only sets IsFilterHide flags, and
 * the view reads the result back through getVisibleNodes.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using MCV.Collection;
using MCV.Controls;
using MCV.Controls.TreeView;
using MCV.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace MCV.Controls.TreeView
{
    public class TreeViewModel:IDisposable
    {
        public TreeViewModel()
        {
            Option = new TreeViewOption();
        }
        private bool disposed = false;
        public TreeViewOption Option { get; set; }

        public DataTable DataTable { get; set; }
        public KeyValueCollection AllNodes { get; set; }

        public TreeViewNode RootNode { get; set; }

        public TreeComboBoxModel TreeControlModel { get; set; }

        public void Calculate()
        {
            try
            {
                // AllNodes is reused and emptied, and the previous tree disposed, before anything
                // is rebuilt.
                if (this.AllNodes == null) AllNodes = new KeyValueCollection(); else AllNodes.Clear();
                if (this.RootNode != null) RootNode.Dispose();

                // Invalid options throw here; the catch below logs the message and no new tree is
                // built.
                if (this.Option != null && !this.Option.IsValidate()) 
                {
                    throw new Exception(this.Option.ValidateMessage);
                }
                this.RootNode = new TreeViewNode(Option);
                this.RootNode.Childrens = new KeyValueCollection();
                this.RootNode.IsExpanded = true;
                this.RootNode.Visible = true;
                // Depth -1 puts top-level nodes at depth 0, with each level below one deeper.
                this.RootNode.Depth = -1;

                TreeViewNode node;
                TreeViewNode parent;
                List<TreeViewNode> parentNotAllocateItems = new List<TreeViewNode>();

                if (DataTable != null)
                {
                    // Rows are read through DefaultView, so its sort and row filter decide which
                    // rows appear and in what order.
                    foreach (DataRowView row in DataTable.DefaultView)
                    {
                        node = new TreeViewNode(Option, row);

                        // A row whose parent key is empty or equals its own key is top-level, and
                        // only these nodes get Visible set to true here.
                        if (node.Key.Equals(node.ParentKey) || string.IsNullOrEmpty(node.ParentKey))
                        {
                            RootNode.Childrens.Add(node);
                            node.Parent = RootNode;
                            node.Depth = RootNode.Depth + 1;
                            this.AllNodes.Add(node);
                            node.Visible = true;
                        }
                        else
                        {
                            if (this.AllNodes.ContainsKey(node.ParentKey))
                            {
                                parent = this.AllNodes[node.ParentKey] as TreeViewNode;
                                if (parent.Childrens == null)
                                {
                                    parent.Childrens = new KeyValueCollection();
                                }
                                parent.Childrens.Add(node);
                                node.Parent = parent;
                                node.Depth = parent.Depth + 1;
                                AllNodes.Add(node);
                            }
                            else
                            {
                                // The parent has not been seen yet, for example because its row
                                // comes later; the node is retried in the loop below.
                                parentNotAllocateItems.Add(node);
                            }
                        }
                    }
                    // Each pass attaches deferred nodes whose parent is now known. Example: rows C
                    // (parent B), B (parent A), A (top-level). A attaches at once. Pass one
                    // attaches B but not C, since B was still missing when C was checked. Pass two
                    // attaches C, and the list is then empty.
                    while (true)
                    {
                        if ( parentNotAllocateItems.Count == 0)
                        {
                            break;
                        }

                        int parentNotAllocateItemsCount = parentNotAllocateItems.Count;

                        List<TreeViewNode> lastNotAllocateItems = new List<TreeViewNode>();
                        foreach (TreeViewNode item in parentNotAllocateItems)
                        {
                            if (this.AllNodes.ContainsKey(item.ParentKey))
                            {
                                parent = this.AllNodes[item.ParentKey] as TreeViewNode;
                                if (parent.Childrens == null)
                                {
                                    parent.Childrens = new KeyValueCollection();
                                }
                                parent.Childrens.Add(item);
                                item.Parent = parent;
                                item.Depth = parent.Depth + 1;
                                AllNodes.Add(item);
                            }
                            else
                            {
                                lastNotAllocateItems.Add(item);
                            }
                        }

                        parentNotAllocateItems = lastNotAllocateItems;
                        // A pass that attaches nothing stops the loop; leftover nodes, whose
                        // parent is absent or part of a key cycle, never enter the tree or
                        // AllNodes.
                        if (parentNotAllocateItemsCount == parentNotAllocateItems.Count)
                        {
                            break;
                        }
                    }
                    // Expansion to the configured depth runs only for a positive depth and only
                    // when a table was given.
                    if (Option.AutoExpandDepth > 0)
                    {
                        this.RootNode.ExpandTo(this.Option.AutoExpandDepth);
                    }
                }
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Fatal, ex.ToString());
            }
        }

        public List<TreeViewNode> getVisibleNodes()
        {
            List<TreeViewNode> items = new List<TreeViewNode>();
            try
            {
                // Returns an empty list when there is no tree; the catch below returns null
                // instead.
                if (RootNode == null || RootNode.HasChildren == false) return items;
                // Depth-first, each parent before its children, matching the on-screen order; a
                // node that is not visible keeps its whole subtree out of the list.
                foreach (TreeViewNode node in this.RootNode.Childrens)
                {
                    if (node.Visible)
                    {
                        items.Add(node);
                        getVisibleSubNodes(items, node);
                    }
                }
                return items;
            }
            catch (Exception ex)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Fatal, ex.ToString());
                return null;
            }
        }

        private static void getVisibleSubNodes(List<TreeViewNode> items, TreeViewNode parent)
        {
            if (parent == null || parent.HasChildren == false) return;
            foreach (TreeViewNode node in parent.Childrens)
            {
                if (node.Visible)
                {
                    items.Add(node);
                    getVisibleSubNodes(items, node);
                }
            }
        }

        public List<TreeViewNode> getSelectecNodes()
        {
            List<TreeViewNode> items = new List<TreeViewNode>();
            // Walks AllNodes, so detached nodes are never returned; only Checked equal to true
            // counts.
            if (AllNodes != null)
            {
                foreach (TreeViewNode node in AllNodes)
                {
                    if (node.Checked == true)
                        items.Add(node);
                }
            }

            return items;
        }

        public bool CheckSearchText(string searchText, string code, string name)
        {
			try
			{
				// An empty search matches everything.
				if (string.IsNullOrEmpty(searchText)) return true;

				bool retVal = false;
				string[] searchTextArray = null;

				// And splits terms on spaces and requires every term to match; other options split
				// on commas and accept the first term that matches.
				if (TreeControlModel.FilterOption == enFilterOption.And)
					searchTextArray = searchText.Split(' ');
				else
					searchTextArray = searchText.Split(',');

				if (searchTextArray == null) return false;

				foreach (var serachTextItem in searchTextArray)
				{
					// Empty terms, for example from doubled separators, are skipped; if every term
					// is empty the result is false.
					if (string.IsNullOrEmpty(serachTextItem))
					{
						continue;
					}
					searchText = serachTextItem;
					// Without MatchCase, the term, code and name are all lower-cased before
					// comparing.
					if (!TreeControlModel.MatchCase)
					{
						searchText = serachTextItem.ToLower();
						code = code.ToLower();
						name = name.ToLower();
					}

					// Name compares only against the name, CodeOrName against either, and any
					// other target matches nothing. Example with And: "ab cd" matches the name
					// "abcd" since both terms are contained, while "ab zz" fails on the second
					// term.
					if (TreeControlModel.FilterTarget == enFilterTargetOption.Name)
					{
						if (TreeControlModel.FilterOption == enFilterOption.And)
						{
							if (name.Contains(searchText))
								retVal = true;
							else
								return false;
						}
						else
						{
							if (name.Contains(searchText))
								return true;
						}
					}
					else if (TreeControlModel.FilterTarget == enFilterTargetOption.CodeOrName)
					{
						if (TreeControlModel.FilterOption == enFilterOption.And)
						{
							if (name.Contains(searchText) || code.Contains(searchText))
								retVal = true;
							else
								return false;
						}
						else
						{
							if (name.Contains(searchText) || code.Contains(searchText))
								return true;
						}
					}
				}
				// Reached with true only when And matched every non-empty term; in the Or case,
				// reaching here means nothing matched.
				return retVal;
			}
			catch(Exception ex)
			{
				IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(MCV.Common.LogManager.ModuleName, IXRIRIA.ZENRELIO.Core.Util.MTXTrace.enDebugType.Fatal, ex.ToString());
				// Errors count as no match.
				return false;
			}
        }

        public void Filter(string text)
        {
			// An empty string clears every filter flag (branch below) and null unhides every node.
			// Any other text hides each named node that fails the search and unhides each that
			// passes, leaving nodes with no Name untouched.
			if(AllNodes!=null && text!="")
			{
				List<TreeViewNode> matchedItems = new List<TreeViewNode>();
				TreeViewNode parent;

				foreach (TreeViewNode node in this.AllNodes)
				{
					if (text == null)
					{
						node.IsFilterHide = false;
						matchedItems.Add(node);
					}
					else
					{
						if (node.Name != null)
						{
							if (CheckSearchText(text, node.Key, node.Name))
							{
								node.IsFilterHide = false;
								matchedItems.Add(node);
							}
							else
							{
								node.IsFilterHide = true;
							}
						}
					}
				}

				// Ancestors of every match are unhidden so the path to a match stays in the tree.
				// Example: if only grandchild C matches, its parent B and top-level A were hidden
				// by their own test and are shown again here.
				foreach (TreeViewNode item in matchedItems)
				{
					parent = item.Parent;
					for (; parent != null; parent = parent.Parent)
					{
						parent.IsFilterHide = false;
					}
				}
			}else if(text=="" && AllNodes!=null)
			{
				foreach (TreeViewNode n in this.AllNodes)
				{
					n.IsFilterHide = false;						
				}
			}
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        // Protected implementation of Dispose pattern.
        protected virtual void Dispose(bool disposing)
        {
            // Calls after the first do nothing.
            if (disposed)
                return;

            disposed = true;
            if (disposing)
            {
                // The model disposes its DataTable as well as the node tree, so a table handed in
                // through DataTable must not be used after disposal.
                Option = null;
                if (this.DataTable != null)
                {
                    this.DataTable.Dispose();
                    this.DataTable = null;
                }

                if (this.RootNode != null)
                {
                    this.RootNode.Dispose();
                }

                this.AllNodes = null;
            }
        }
    }
}
