namespace ZenleTec.Modules.Entities.Sys
{
    /// <summary>
    /// 主力合约数据模型
    /// </summary>
    public class ExchangePositionOrderModel
    {
        /// <summary>
        /// 多头交易所
        /// </summary>
        public string ExchangeLong { get; set; }

        /// <summary>
        /// 多头最大持仓量
        /// </summary>
        public long PositionLong { get; set; }

        /// <summary>
        /// 空头交易所
        /// </summary>
        public string ExchangeShort { get; set; }

        /// <summary>
        /// 空头最大持仓量
        /// </summary>
        public long PositionShort { get; set; }
    }
}
