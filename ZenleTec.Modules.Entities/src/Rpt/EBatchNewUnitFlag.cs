namespace ZenleTec.Modules.Entities.Rpt
{
    /// <summary>
    /// 批量添加类型  品种级-批量添加图表   策略级-叠加添加图表 
    /// </summary>
    public enum EBatchNewUnitFlag
    {
        /// <summary>
        /// 批量添加
        /// </summary>
        BatchUnit = 0,

        /// <summary>
        /// 叠加添加
        /// </summary>
        BatchLayer = 1,

    }

}
