using System;

namespace ZenleTec.Modules.Entities.StockUnit
{
    /// <summary>
    /// 更新选股结果集中的股票的方式
    /// </summary>
    /// <remarks>
    /// 从扫描操作获得的新结果集更新为现存的结果集的模式，
    /// 1，Over 指新结果集覆盖原结果集，
    /// 2，Append 指新结果集添加到原结果集的末尾
    /// </remarks>
    [Serializable]
    public enum EUpdateScreenGoodsMode
    {
        /// <summary>
        /// Over replaces the current result set; Append adds new results to its end.
        /// </summary>
        Over,
        Append
    }
}
