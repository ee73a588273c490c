/*
 * Plain record of one bar's time, accumulated profit or loss, and position.
 */
using System;

namespace ZenleTec.Modules.Entities.RealTime
{
    public class GoodsBarCapitalModel
    {
        public DateTime BarTime { get; set; }
        public double AccumulatedProfitLoss { get; set; }
        public int Position { get; set; }
    }
}
