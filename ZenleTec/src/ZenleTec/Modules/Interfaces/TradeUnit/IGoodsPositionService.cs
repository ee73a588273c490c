/*
 * Declares a per-trade-unit, per-code position status contract: a quote time setter, an update
 * that returns the status, a read, and deletion by trade unit.
 */
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Interfaces.TradeUnit
{
    /// <summary>
    /// 商品持仓
    /// </summary>
    public interface IGoodsPositionService
    {
        void SetTradeQuoteTime(long quoteupdatetime);

        /// <summary>
        /// Here codeid is a long, while ReadPostionStatus takes an int.
        /// </summary>
        ETradeUnitGoodsPostionStatus UpdatePositionInfo(int tradeunitid, long codeid, long nLastTradeTime);

        /// <summary>
        /// 只读取，如果不存在，或者是过期，返回黑色
        /// </summary>
        /// <param name="tradeunitid"></param>
        /// <param name="codeid"></param>
        /// <returns></returns>
        ETradeUnitGoodsPostionStatus ReadPostionStatus(int tradeunitid, int codeid);

        void DeletePositionInfo(int tradeunitid);
    }
}
