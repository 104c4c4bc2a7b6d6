namespace PluginBLL.Model
{
    /// <summary>
    /// 插件状态
    /// </summary>
    public enum PlugState
    {
        /// <summary>
        /// 未审核
        /// </summary>
        Unaudited = 0,
        /// <summary>
        /// 审核通过
        /// </summary>
        Validated = 1,
        /// <summary>
        /// 审核未通过
        /// </summary>
        NoValidated = 2,
        /// <summary>
        /// 上架（与审核通过状态一致）
        /// </summary>
        Hit = 3,
        /// <summary>
        /// 已下架
        /// </summary>
        Undershelf = 8,
        /// <summary>
        /// 已删除
        /// </summary>
        Deleted = 9,
        /// <summary>
        /// 所有状态
        /// </summary>
        ALlState = 10
        
    }

    /// <summary>
    /// 是否插件新老版本
    /// </summary>
    public enum PluginNewOlde
    {
        /// <summary>
        /// 老版本
        /// </summary>
        Olde = 0,
        /// <summary>
        /// 新版本
        /// </summary>
        New = 1
    }
}
