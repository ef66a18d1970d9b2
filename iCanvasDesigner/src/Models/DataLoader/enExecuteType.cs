namespace iCanvasDesigner.Models.DataLoader
{
    /// <summary>
    /// Job kinds for the data loader. The value picks what is loaded, from schema lists to result
    /// sets.
    /// </summary>
    public enum enExecuteType
    {
        /// <summary>
        /// Schema列表
        /// </summary>
        Schema,

        /// <summary>
        /// 表，视图等加载
        /// </summary>
        Entity,

        /// <summary>
        /// 同义词等搜索
        /// </summary>
        EntitySearch,

        /// <summary>
        /// 类型.
        /// </summary>
        Attribute,

        /// <summary>
        /// 数据结果集
        /// </summary>
        DataList,

        /// <summary>
        /// 配置连接
        /// </summary>
        ConnectionList,

        /// <summary>
        /// 主键属性
        /// </summary>
        AttributePK
    }
}
