using System;

namespace BriviVik.Modules.KChart.Models
{
    /// <summary>
    /// 区间统计
    /// </summary>
    public class StatisticsItem
    {
        /// <summary>
        /// 区间开始时间
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// 区间结束时间
        /// </summary>
        public DateTime EndTime { get; set; }
        /// <summary>
        /// 昨收
        /// </summary>
        public double? PreClose { get; set; }
        /// <summary>
        /// 开盘价
        /// </summary>
        public double Open { get; set; }
        /// <summary>
        /// 最高价
        /// </summary>
        public double High { get; set; }
        /// <summary>
        /// 最低价
        /// </summary>
        public double Low { get; set; }
        /// <summary>
        /// 收盘价
        /// </summary>
        public double Close { get; set; }
        /// <summary>
        /// 量
        /// </summary>
        public long Vol { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public double TurnOver { get; set; }
        #region 波段
        /// <summary>
        /// 周期数
        /// </summary>
        public int CycleNumber { get; set; }
        /// <summary>
        /// 交易数
        /// </summary>
        public int TradeNumber { get; set; }
        /// <summary>
        /// 平仓数
        /// </summary>
        public int NaturalNumber { get; set; }
        /// <summary>
        /// 宽幅
        /// </summary>
        public int MaleNumber { get; set; }
        /// <summary>
        /// 狭幅
        /// </summary>
        public int VaginalNumber { get; set; }
        /// <summary>
        /// 平衡
        /// </summary>
        public int BalanceNumber { get; set; }
        /// <summary>
        /// 上涨
        /// </summary>
        public int UpNumber { get; set; }
        /// <summary>
        /// 下跌
        /// </summary>
        public int DownNumber { get; set; }
        /// <summary>
        /// 价平衡
        /// </summary>
        public int BalancePNumber { get; set; }
        #endregion
    }
}
