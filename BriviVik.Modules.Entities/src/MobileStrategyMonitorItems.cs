namespace BriviVik.Modules.Entities
{
    /// <summary>
    /// 策略监控：分组汇总行（发给手机端）
    /// </summary>
    public class MobileStrategyMonitorGroup
    {
        public string Code { get; set; }
        public double DayActProfit { get; set; }
        public double DayProfit { get; set; }
        public double PositionProfit { get; set; }
        public double Ratio { get; set; }
        public double ShowMarketValueLong { get; set; }
        public double ShowMarketValueShort { get; set; }
        public double TotalProfit { get; set; }
    }

    /// <summary>
    /// 策略监控：品种类别汇总行
    /// </summary>
    public class MobileStrategyMonitorCatalog : MobileStrategyMonitorGroup
    {
    }

    /// <summary>
    /// 策略监控：品种行
    /// </summary>
    public class MobileStrategyMonitorGoods : MobileStrategyMonitorGroup
    {
        public string Category { get; set; }
        public double ChangePercent_C { get; set; }
        public long CodeID { get; set; }
        public double DayActOpenAmount { get; set; }
        public string Name { get; set; }
        public double ShowDiffRadio { get; set; }
        public double ShowDiffSlide { get; set; }
        public double SlideValue { get; set; }
        public long SysVolumeLong { get; set; }
        public long SysVolumeShort { get; set; }
        public double TotalSlideValue { get; set; }
        public double TradedVolumn { get; set; }
    }

    /// <summary>
    /// 策略监控：账户行
    /// </summary>
    public class MobileStrategyMonitorAccount
    {
        public string Key { get; set; }
        public string Desc { get; set; }
        public double DayActOpenAmount { get; set; }
        public double DayActProfit { get; set; }
        public double DayProfit { get; set; }
        public double NetRatio { get; set; }
        public double PositionProfit { get; set; }
        public double ShowDiffRadio { get; set; }
        public double ShowDiffSlide { get; set; }
        public double ShowDynamicAmount { get; set; }
        public double ShowMarketValueLong { get; set; }
        public double ShowMarketValueShort { get; set; }
        public double ShowWinLose { get; set; }
        public long SysVolumeLong { get; set; }
        public long SysVolumeShort { get; set; }
        public double TotalProfit { get; set; }
        public double TotalRatio { get; set; }
    }
}
