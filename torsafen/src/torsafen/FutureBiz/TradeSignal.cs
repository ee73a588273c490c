/*
 * Records one strategy's trade signal with its fill summary. The constructor sets only layerIndex,
 * so openDeals stays null until a caller creates the dictionary of fill IDs.
 */
using System.Collections.Generic;


using brivivik;

namespace torsafen.FutureBiz
{
    public class TradeSignal
    {
        public Direct direct;          //方向
        public PositionType psType;    //持仓类型
        public long layerIndex;         //持仓层索引
        public long dealTime;          //成交时间
        public double avgPrice;        //成交均价
        public int quantity;           //成交数量
        public string strategyName;   //策略名

        //信号下单的成交ID集
        public Dictionary<long, bool> openDeals;

        public TradeSignal() {
            this.layerIndex = 0;
        }
    }
}
