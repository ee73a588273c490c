using System;

namespace ZenleTec.Modules.Rpt.Views.DataCenter.SecurityFunds
{
    /// <summary>
    /// 交易日合法性检查类接口
    /// </summary>
    public interface ITradeDateValidator
    {
        /// <summary>
        /// 查询最近的交易日
        /// </summary>
        /// <returns></returns>
        DateTime GetLastTradeDate();
        /// <summary>
        /// 查询是否是交易日
        /// </summary>
        bool IsTradingDate(DateTime date);

        /// <summary>
        /// 查询下一个交易日
        /// </summary>
        DateTime GetNextTradeDate(DateTime date);

        /// <summary>
        /// 查询上一个交易日
        /// </summary>
        DateTime GetPrevTradeDate(DateTime date);
    }
}
