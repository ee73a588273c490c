/*
 * Plain data holder, without change notification, for one goods item's progress and position
 * report: date range, bar count, progress text, long and short counts, and display strings. Net
 * position and the has-position flag are computed from the two counts on every read, so
 * ClearPosition resets both.
 */
using System;
using DevExpress.Mvvm;

namespace ZenleTec.Modules.Entities.StockUnit
{
    /// <summary>
    /// 交易单元商品对象
    /// </summary>
    public class StockUnitActionGoodsItem 
    {
        public StockUnitActionGoodsItem()
        {
            
        }

        public int CodeSeq { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public uint BarCount { get; set; }
        public string Progress { get; set; }
        public int PositionLong { get; set; }
        public int PositionShort { get; set; }
        /// <summary>
        /// Derived on each read; for example, long 5 and short 2 gives 3. After ClearPosition it
        /// reads 0.
        /// </summary>
        public int PositionNet { get { return PositionLong - PositionShort ; } }
        /// <summary>
        /// 持仓情况
        /// </summary>
        public bool IsHavePosition { get { return PositionLong != 0 || PositionShort != 0;} }

        /// <summary>
        /// 清空持仓
        /// </summary>
        public void ClearPosition()
        {
            PositionLong = 0;
            PositionShort = 0;
        }


        /// <summary>
        /// 展示： 公式组合描述
        /// </summary>
        public string TacticDesc { get; set; }
        /// <summary>
        /// 展示：开仓日期#创建价格
        /// </summary>
        public string CreateDateDesc { get; set; }

        /// <summary>
        /// 开仓价格
        /// </summary>
        public double CreatePrice { get; set; }


    }

}
