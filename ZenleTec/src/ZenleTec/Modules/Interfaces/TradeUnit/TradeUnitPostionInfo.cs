/*
 * Tracks a position status and a last trade time for each goods code of one trade unit, in a
 * dictionary keyed by code id. UpdatePositionInfo inserts a new entry or overwrites an existing
 * one. The read methods return status None and time 0 for codes that were never updated. Only
 * ContainCodeId can tell an unknown code from one stored with those same values. The dictionary is
 * not locked, so concurrent updates and reads need outside synchronization.
 */
using System.Collections.Generic;
using System.Linq;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Interfaces.TradeUnit
{
    /// <summary>
    /// 交易单元的持仓对象
    /// </summary>
    public class TradeUnitPostionInfo
    {
        /// <summary>
        /// 商品持仓相关信息，按codeid索引
        /// </summary>
        private Dictionary<long, GoodsPostionInfo> htGoodsPosition = new Dictionary<long, GoodsPostionInfo>();

        /// <summary>
        /// 设置商品的持仓信息
        /// </summary>
        /// <param name="codeid"></param>
        /// <param name="lasttradetime"></param>
        /// <param name="positionStatus"></param>
        public void UpdatePositionInfo(long codeid, long lasttradetime, ETradeUnitGoodsPostionStatus positionStatus)
        {
            GoodsPostionInfo goodsPositionInfo = null;
            // Existing entries are changed in place, so a GoodsPostionInfo previously returned by
            // ReadGoodsPositionList shows the new status and time.
            if (htGoodsPosition.ContainsKey(codeid))
            {
                goodsPositionInfo = htGoodsPosition[codeid];
                goodsPositionInfo.PostionStatus = positionStatus;
                goodsPositionInfo.LastTradeTime = lasttradetime;
            }
            else
            {
                // CodeId is set only when the entry is created, so it always equals its dictionary
                // key.
                goodsPositionInfo = new GoodsPostionInfo();
                goodsPositionInfo.CodeId = codeid;
                goodsPositionInfo.LastTradeTime = lasttradetime;
                goodsPositionInfo.PostionStatus = positionStatus;
                htGoodsPosition.Add(codeid, goodsPositionInfo);
            }
        }
        
        /// <summary>
        /// 判断是否包含品种
        /// </summary>
        /// <param name="codeid"></param>
        /// <returns></returns>
        public bool ContainCodeId(long codeid)
        {
            return htGoodsPosition.ContainsKey(codeid);
        }

        /// <summary>
        /// 读取指定商品的持仓状态 持仓锁定/未锁定
        /// </summary>
        /// <param name="codeid"></param>
        /// <returns></returns>
        public ETradeUnitGoodsPostionStatus ReadPostionStatus(long codeid)
        {
            if (htGoodsPosition.ContainsKey(codeid))
            {
                return htGoodsPosition[codeid].PostionStatus;
            }

            // For example, ReadPostionStatus(42) returns None until UpdatePositionInfo has been
            // called for code 42.
            return ETradeUnitGoodsPostionStatus.None;
        }

        /// <summary>
        /// 读取上次交易时间
        /// </summary>
        /// <param name="codeid"></param>
        /// <returns></returns>
        public long ReadLastTradeTime(long codeid)
        {
            if (htGoodsPosition.ContainsKey(codeid))
            {
                return htGoodsPosition[codeid].LastTradeTime;
            }

            return 0;
        }
        
        /// <summary>
        /// 读取所有商品持仓信息
        /// </summary>
        /// <returns></returns>
        public List<GoodsPostionInfo> ReadGoodsPositionList()
        {
            // Each call returns a new list, but its items are the stored objects, so editing one
            // changes the tracked state.
            return htGoodsPosition.Values.ToList();
        }

        /// <summary>
        /// 交易单元标识
        /// </summary>
        public int TradeUnitId { get; set; }
    }
    
    /// <summary>
    /// 商品持仓信息
    /// </summary>
    public class GoodsPostionInfo
    {
        /// <summary>
        /// 持仓状态 
        /// </summary>
        public ETradeUnitGoodsPostionStatus PostionStatus { get; set; }

        /// <summary>
        /// 上次交易时间
        /// </summary>
        public long LastTradeTime { get; set; }
        
        /// <summary>
        /// 商品id
        /// </summary>
        public long CodeId { get; set; }
    }
}
