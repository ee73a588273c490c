/*
 * Holds one layer's period type, period count, time offset, and trading begin and end times, keyed
 * by layer id; XScaleGridLineHelper reads the offset and hours when typing grid lines.
 */
using System;

namespace SELREREX.TradeChart.Enums
{
    /// <summary>
    /// 层数据周期相关信息
    /// (因为每一层的数据可能会有不同的周期类型)
    /// </summary>
    public class LayerPeriodInfo
    {
        public LayerPeriodInfo(int layerId)
        {
            LayerId = layerId;
        }
        public int LayerId { get; set; }

        public EPeriodType PeriodType { get; set; }

        public int PeriodNum { get; set; }

        //时间偏移delt
        public TimeSpan TimeOffset;

        //开始时间
        public TimeSpan BeginDealTime;

        //结束时间
        public TimeSpan EndDealTime;
    }
}
