using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Interfaces.TradeUnit
{
    /// <summary>
    /// 批量交易监控对象
    /// </summary>
    public class MonintorTradeUnitModel
    {
        /// <summary>
        /// 计算单元列表
        /// </summary>
        public List<Tuple<TradeTreeUnitModel, IProgramTradeService>> CalcTradeUnitList { get; set; } = new List<Tuple<TradeTreeUnitModel, IProgramTradeService>>();

    }
}
