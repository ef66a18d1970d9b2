namespace IxriRia.Meta.UserControl.UICalculate
{
    /// <summary>
    /// Formula builder function type
    /// </summary>
    public enum enFunctionType
    {
        /// <summary>
        /// 目录
        /// </summary>
        Folder = 0,
        /// <summary>
        /// 聚合函数
        /// </summary>
        Aggreate = 1,
        /// <summary>
        /// 其它函数
        /// </summary>
        Misc=2,
        /// <summary>
        /// 操作符
        /// </summary>
        Operator=3
    }
}
