using System.ComponentModel;

namespace BriviVik.Modules.Model
{

    /// <summary>
    /// K线统计值
    /// </summary>
    public struct KLineStatistics{
        /// <summary>
        /// 商品名
        /// </summary>
        [Description("商品名称")]
        public string CodeName;
        /// <summary>
        /// 起始时间
        /// </summary>
        [Description("起始时间")]
        public System.DateTime StartTime; 
        /// <summary>
        /// 截止时间
        /// </summary>
        [Description("截止时间")]
        public System.DateTime EndTime;
        /// <summary>
        /// 交易周期
        /// </summary>
        [Description("交易周期")]
        public int TradeCycle;
        /// <summary>
        /// 上涨周期
        /// </summary>
        [Description("上涨周期")]
        public int UpCycle;
        /// <summary>
        /// 下跌周期
        /// </summary>
        [Description("下跌周期")]
        public int DownCycle;
        /// <summary>
        /// 平盘周期
        /// </summary>
        [Description("平盘周期")]
        public int SameCycle;
        /// <summary>
        /// 起始价
        /// </summary>
        [Description("起始价格")]
        public double StartPrice;
        /// <summary>
        /// 截止价
        /// </summary>
        [Description("截止价格")]
        public double EndPrice;
        /// <summary>
        /// 最高价
        /// </summary>
        [Description("最高价格")]
        public double HighPrice;
        /// <summary>
        /// 最低价
        /// </summary>
        [Description("最低价格")]
        public double LowPrice;
        /// <summary>
        /// 区间振幅净值
        /// </summary>
        [Description("区间振幅净值")]
        public double AmplitudeNetValue;
        /// <summary>
        /// 区域振幅
        /// </summary>
        [Description("区域振幅")]
        public double Amplitude;
        /// <summary>
        /// 累积成交量
        /// </summary>
        [Description("累积成交量")]
        public double TotalVol;
        /// <summary>
        /// 周期最大成交量
        /// </summary>
        [Description("周期最大成交量")]
        public double MaxVol;
        /// <summary>
        /// 周期最小成交量
        /// </summary>
        [Description("周期最小成交量")]
        public double MinVol;
        /// <summary>
        /// 平均成交量
        /// </summary>
        [Description("平均成交量")]
        public int AvgVol;
        /// <summary>
        /// 区间价格波动率
        /// </summary>
        [Description("区间价格波动率")]
        public double PriceChgRatio;
    }
}
