using IXRIRIA.WPF.Common.Views;
using IXRIRIA.ZENRELIO.Core;

namespace IXRIRIA.WPF.QueryEditor.Others
{
    /// <summary>
    /// Between the schema tree's node kinds and the table types of the server's lists.
    /// </summary>
    public static class TreeListObjectTypeConverter
    {
        /// <summary>
        /// The TABLE_TYPE of a table list row (TABLE, VIEW, SYNONYM, SEQUENCE).
        /// </summary>
        public static TreeListObjectType GetTreeListObjectType(string tableType)
        {
            switch ((tableType ?? string.Empty).ToUpperInvariant())
            {
                case "TABLE": return TreeListObjectType.Table;
                case "VIEW": return TreeListObjectType.View;
                case "SYNONYM": return TreeListObjectType.Synonym;
                case "SEQUENCE": return TreeListObjectType.Sequence;
                default: return TreeListObjectType.Unknown;
            }
        }

        /// <summary>
        /// The node kind of an object of the repository's catalogue.
        /// </summary>
        public static TreeListObjectType GetTreeListObjectTypeForTableType(enTableObjectType type)
        {
            switch (type)
            {
                case enTableObjectType.TABLE: return TreeListObjectType.DBTable;
                case enTableObjectType.VIEW:
                case enTableObjectType.MATERIALIZEDVIEW: return TreeListObjectType.DBViewTable;
                case enTableObjectType.SYNONYM: return TreeListObjectType.Synonym;
                case enTableObjectType.SEQUENCE: return TreeListObjectType.Sequence;
                case enTableObjectType.FOLDER: return TreeListObjectType.Folder;
                case enTableObjectType.ATTRIBUTE: return TreeListObjectType.Attribute;
                default: return TreeListObjectType.Unknown;
            }
        }

        /// <summary>
        /// The table type a folder's list asks the server for.
        /// </summary>
        public static string GetTableType(TreeListObjectType type)
        {
            switch (type)
            {
                case TreeListObjectType.Table:
                case TreeListObjectType.DBTable: return "TABLE";
                case TreeListObjectType.View:
                case TreeListObjectType.DBViewTable: return "VIEW";
                case TreeListObjectType.Synonym: return "SYNONYM";
                case TreeListObjectType.Sequence: return "SEQUENCE";
                default: return string.Empty;
            }
        }
    }
}
