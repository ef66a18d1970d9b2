using System.Collections.Generic;
using System.Windows.Forms;

namespace MCV.UI
{
    public static class HostingPropertyGridExtensions
    {
        /// <summary>
        /// Gets an enumerable tree of all the items in a PropertyGrid.
        /// </summary>
        /// <param name="grid">The grid to get the items for.</param>
        /// <returns>An enumerable tree structure of all items in the grid.</returns>
        public static IEnumerable<GridItem> WPFEnumerateAllItems(this PropertyGrid grid)
        {
            if (grid == null) yield break;

            // Without a selected row there is nothing to start from. The walk climbs from it to
            // the root so that every row is listed, not just the selected branch.
            var root = grid.SelectedGridItem;
            if (root == null) yield break;
            while (root.Parent != null)
                root = root.Parent;

            foreach (GridItem item in root.WPFEnumerateAllItems())
                yield return item;
        }

        /// <summary>
        /// Gets an enumerable tree of all the items in a GridItem.
        /// </summary>
        /// <param name="item">The GridItem to get all the children of.</param>
        /// <returns>An enumerable tree structure of all the GridItem's children.</returns>
        public static IEnumerable<GridItem> WPFEnumerateAllItems(this GridItem item)
        {
            if (item == null) yield break;

            // Pre-order: each item comes before its children, so a parent always precedes its
            // descendants.
            yield return item;

            foreach (GridItem g in item.GridItems)
            {
                foreach (GridItem child in g.WPFEnumerateAllItems())
                    yield return child;
            }
        }
    }
}
