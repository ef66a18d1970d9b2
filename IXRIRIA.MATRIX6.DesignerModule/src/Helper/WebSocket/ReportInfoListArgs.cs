using System;
using System.Collections.Generic;
using System.IO;
using IXRIRIA.ZENRELIO.Core.Shell;

namespace IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket
{
    /// <summary>
    /// A report list the portal hands over (the JSON answer of content_action.jsp: retList), with the
    /// folder it was asked for (ParentItem), the root it belongs to (RootType) and the menu type (Type).
    /// </summary>
    public class ReportInfoListArgs : EventArgs
    {
        public List<ReportInfoArgs> retList { get; set; }
        public ShellItem ParentItem { get; set; }
        public RootFolderType RootType { get; set; }
        public string Type { get; set; }

        /// <summary>The resource type of a module code (D0 report, SX and ST studio reports, FL folder, ...).</summary>
        public static enResourceType GetResourceTypeFromType(string moduleCode)
        {
            return ShellItem.GetItemTypeFromModuleCode(moduleCode);
        }

        /// <summary>The resource type of a file extension (".mtz" report, ".mtw" workflow, ...).</summary>
        public static enResourceType GetFileTypeFromExtention(string fileExt)
        {
            return ShellItem.GetFileTypeFromExtention(fileExt ?? "");
        }

        /// <summary>A plain file item gets the type its name's extension gives (folders and reports keep theirs).</summary>
        public static void GetFileTypeFromName(ShellItem item)
        {
            if (item.ItemType == enResourceType.resFile && !string.IsNullOrEmpty(item.Name))
                item.ItemType = GetFileTypeFromExtention(Path.GetExtension(item.Name));
        }

        /// <summary>
        /// Turns the rows into shell items under list (emptied first when clear), each registered by
        /// code in allItems (an item already there is replaced, its children kept).
        /// </summary>
        public static void ConvertShellItems(List<ReportInfoArgs> rows, ShellItemCollection list, ShellItemCollection allItems, bool clear = false)
        {
            if (clear) list.Clear();
            if (rows == null) return;
            foreach (ReportInfoArgs row in rows)
            {
                ShellItem item = new ShellItem(row.CODE, string.IsNullOrEmpty(row.NAME2) ? row.NAME : row.NAME2);
                item.ParentCode = row.PARENT;
                item.ItemType = GetResourceTypeFromType(row.TYPE);
                item.FullPath = row.PATH;
                item.Description = string.IsNullOrEmpty(row.DES) ? item.Name : row.DES;
                GetFileTypeFromName(item);
                DateTime date;
                if (DateTime.TryParse(row.CREATE_DATE, out date)) item.CreateDate = date;
                if (DateTime.TryParse(row.MODIFY_DATE, out date)) item.ModifyDate = date;
                if (allItems.ContainsKey(item.Code)) item.Childs = allItems[item.Code].Childs;
                allItems.Add(item);
                if (list != allItems) list.Add(item);
            }
        }
    }
}
