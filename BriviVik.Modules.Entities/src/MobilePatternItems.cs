using System.Collections.Generic;

namespace BriviVik.Modules.Entities
{
    /// <summary>
    /// 品种筛选结果
    /// </summary>
    public class MobileScreenGoodsResultItem
    {
        public string TaskId { get; set; }
        public long CodeID { get; set; }
        public string GoodsCode { get; set; }
        public string GoodsAbbr { get; set; }
        public string TacticDesc { get; set; }
        public int Seq { get; set; }
        public bool IsOveride { get; set; }
        public long CreateDateTimett { get; set; }
    }

    /// <summary>
    /// 模式单信号
    /// </summary>
    public class MobilePatternMonitorSymbleItem
    {
        public string Account { get; set; }
        public MobilePatternMonitorGoodsItem Goods { get; set; }
        public string Direct { get; set; }
        public string Flag { get; set; }
        public double Price { get; set; }
        public long Quantity { get; set; }
        public long CreateDateTimett { get; set; }
        public string Remark { get; set; }
    }

    /// <summary>
    /// 模式单委托
    /// </summary>
    public class MobilePatternMonitorTradeOrderItem : MobilePatternMonitorSymbleItem
    {
        public string Code { get; set; }
        public string Status { get; set; }
        public double SuccessAvgPrice { get; set; }
        public long SuccessQuantity { get; set; }
        public long LastSuccessDateTimett { get; set; }
    }

    /// <summary>
    /// 模式列表项
    /// </summary>
    public class MobilePatternListDataItem
    {
        public string Name { get; set; }
        public string Author { get; set; }
        public string Owner { get; set; }
        public string Desc { get; set; }
        public string Term { get; set; }
        public string BatchLayerDesc { get; set; }
        public bool EnableDataSource { get; set; }
        public bool EnableTrade { get; set; }
        public bool EnableReport { get; set; }
    }

    /// <summary>
    /// 下模式单请求数据：模式参数、品种、账户
    /// </summary>
    public class MobilePatternOrderRequestDataItem
    {
        public string Name { get; set; }
        public string Author { get; set; }
        public List<long> GoodsIDs { get; set; } = new List<long>();
        public List<string> Accounts { get; set; } = new List<string>();
        public List<MobilePatternParamListResponseDataItem> ParamList { get; set; } = new List<MobilePatternParamListResponseDataItem>();
        public long Volume { get; set; }
        public uint BaseTerm { get; set; }
        public uint TermNValue { get; set; }
        public long SampleValue { get; set; }
        public int SignalBeginBar { get; set; }
        public int SignalOpenTimes { get; set; }
        public bool SignalOpenTimesIsMust { get; set; }
        public bool EnableDataSource { get; set; }
        public bool EnableTrade { get; set; }
        public bool EnableReport { get; set; }
        public bool EnableTradeRule { get; set; }
        public bool IgnoreHistory { get; set; }
        public bool MulTradeAccount { get; set; }
        public bool PositionMonitor { get; set; }
        public bool ReportShared { get; set; }

        public void CopyNameFrom(MobilePatternListDataItem item)
        {
            Name = item.Name;
            Author = item.Author;
        }
    }
}
