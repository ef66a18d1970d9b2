namespace iCanvasDesigner.Models.DataLoader
{
    /// <summary>
    /// Database object kinds. Members up to CopyTable take implicit values by position, so
    /// inserting one shifts their numbers.
    /// </summary>
    public enum enMetaType
    {
        None,
        Table,
        View,
        /// <summary>
        /// 本地物理同义词(公开/专用)
        /// </summary>
        Synonym,
        Sequence,
        MaterializedView,
        /// <summary>
        /// 父表扩充表
        /// </summary>
        ExtendTable,
        /// <summary>
        /// 列扩充表
        /// </summary>
        ExtendColumn,
        Schema,
        Folder,
        Column,
        /// <summary>
        /// 主元数据库的schema下表文件夹
        /// </summary>
        MetaSchemaTableFolder,
        /// <summary>
        /// 主元数据库的schema下视图文件夹
        /// </summary>
        MetaSchemaViewFolder,
        /// <summary>
        /// 主元数据库的schema下同义词文件夹
        /// </summary>
        MetaSchemaSynomFolder,
        /// <summary>
        /// 复制的真实表
        /// </summary>
        CopyTable,
        /// <summary>
        /// 公开外部同义词
        /// </summary>
        PublicSynonym = 33,

    }
}
