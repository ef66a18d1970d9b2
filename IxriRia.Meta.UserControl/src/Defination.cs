/*
 * Enumerations shared by the meta user controls: which view of an object is shown, the node types
 * of the department and role trees, the kinds of item selected for authority, the selected tab,
 * the menu commands, and whether the field explorer uses the main window or a popup window.
 */
namespace IxriRia.Meta.UserControl
{
    public enum enObjectInfoViewType
    {
        None = 0,
        // 信息编辑
        Column = 1,
        // 试跑数据
        Data = 2,
        Authority = 3
    }

    /// <summary>
    /// 对象类型定义
    /// </summary>
    public enum enAuthNodeType
    {
        //组织项
        Dept = 1,
        //角色
        Group = 2,
        //组织树顶级节点
        DeptRoot = 3,
        //角色树顶级节点
        GroupRoot = 4
    }

    public enum enAuthSelectedItemType
    {
        User = 1,
        Dept = 2,
        Group = 3
    }

    public enum enSelectedTab
    {
        ColumnInfo = 0,
        DataList = 1,
        Authentication = 2
    }

    public enum enMenuType
    {
        Refresh = 0,
        Save = 1,
        Delete = 2,
        NewAuth = 3,
        DelAuth = 4,
        RowAuth = 5,
        NewFolder = 6,
        NewExtField = 8,
        ModExtField = 9,
        NewSchema = 11,
        NewTable = 12,
        NewExtTable = 13,
        ModExtTable = 14,
        /// <summary>
        /// The numbers skip 7 and 10, so code that casts integers to this type must not assume the
        /// values are consecutive.
        /// </summary>
        All = 15
    }

    public enum enMatrixMetaFieldExplorerStyle
    {
        /// <summary>
        /// 使用主窗口
        /// </summary>
        UseMainWindow = 0,
        /// <summary>
        /// 使用弹出窗口
        /// </summary>
        UsePopWindow = 1
    }
}
