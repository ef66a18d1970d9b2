using System;

namespace IxriRia.Meta.UserControl.Effect
{    
    /// <summary>
    /// 分析计算工具所有节点类型
    /// </summary>
    public enum enWorkItemNodeType
    {         
        /// <summary>
        /// WorkReport is 0, so it is the default value of enWorkItemNodeType.
        /// </summary>
        WorkReport = 0, 
        Table = 1, 
        Column = 2 
    }

    /// <summary>
    /// 检查结果集定义类型
    /// </summary>
    public enum enEffectCheckCategory
    {
        /// <summary>
        /// MetaReport
        /// </summary>
        MetaReport = 0,
        /// <summary>
        /// 数据表
        /// </summary>
        Entity = 1,
        /// <summary>
        /// 数据列
        /// </summary>
        Attribute = 2 
    }

}
