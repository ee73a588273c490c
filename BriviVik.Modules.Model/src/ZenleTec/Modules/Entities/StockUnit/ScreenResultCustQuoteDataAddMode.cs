using System;

namespace ZenleTec.Modules.Entities.StockUnit
{
    /// <summary>
    /// 添加选股结果集的行情快照的模式
    /// </summary>
    [Serializable]
    public enum ScreenResultCustQuoteDataAddMode
    {
        /// <summary>
        /// 覆盖
        /// </summary>
        Cover,
        /// <summary>
        /// 添加
        /// </summary>
        Append
    }
}
