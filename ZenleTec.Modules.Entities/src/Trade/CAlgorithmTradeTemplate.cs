using System;
using System.Xml.Serialization;
using DevExpress.Mvvm;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Entities.Trade
{
    /// <summary>
    /// 算法交易模板: 报单算法和参数设置
    /// </summary>
    [Serializable]
    public class CAlgorithmTradeTemplate : BindableBase
    {
        public CAlgorithmTradeTemplate()
        {
            Reset();
        }

        public CAlgorithmTradeTemplate(CAlgorithmTradeTemplate src)
        {
            CopyFrom(src, true, true);
        }

        public CAlgorithmTradeTemplate(CTBAlgorithmTrade.tagAlgorithmTradeTemplateSetting setting)
        {
            CopyFrom(setting);
        }

        /// <summary>
        /// 模板名称
        /// </summary>
        [XmlAttribute]
        public string TemplateName { get { return GetProperty(() => TemplateName); } set { SetProperty(() => TemplateName, value); } }
        /// <summary>
        /// 是否启用算法交易
        /// </summary>
        [XmlAttribute]
        public bool bCanAlgoTrade { get { return GetProperty(() => bCanAlgoTrade); } set { SetProperty(() => bCanAlgoTrade, value); } }
        /// <summary>
        /// 最小执行手数
        /// </summary>
        [XmlAttribute]
        public int RunMinNum { get { return GetProperty(() => RunMinNum); } set { SetProperty(() => RunMinNum, value); } }
        /// <summary>
        /// 按单笔数量(true)或按盘口比例(false)拆单
        /// </summary>
        [XmlAttribute]
        public bool bSingleOrHandicap { get { return GetProperty(() => bSingleOrHandicap); } set { SetProperty(() => bSingleOrHandicap, value); } }
        [XmlAttribute]
        public int SingleNum { get { return GetProperty(() => SingleNum); } set { SetProperty(() => SingleNum, value); } }
        [XmlAttribute]
        public byte SingleRange { get { return GetProperty(() => SingleRange); } set { SetProperty(() => SingleRange, value); } }
        [XmlAttribute]
        public int HandicapPercent { get { return GetProperty(() => HandicapPercent); } set { SetProperty(() => HandicapPercent, value); } }
        [XmlAttribute]
        public EAlgoOrderPriceType OrderPriceType { get { return GetProperty(() => OrderPriceType); } set { SetProperty(() => OrderPriceType, value); } }
        [XmlAttribute]
        public sbyte OffsetHops { get { return GetProperty(() => OffsetHops); } set { SetProperty(() => OffsetHops, value); } }
        [XmlAttribute]
        public bool bOrderDependency { get { return GetProperty(() => bOrderDependency); } set { SetProperty(() => bOrderDependency, value); } }
        [XmlAttribute]
        public int MinOrderHandicaps { get { return GetProperty(() => MinOrderHandicaps); } set { SetProperty(() => MinOrderHandicaps, value); } }
        [XmlAttribute]
        public bool bTimeDependency { get { return GetProperty(() => bTimeDependency); } set { SetProperty(() => bTimeDependency, value); } }
        [XmlAttribute]
        public int OrderSpan { get { return GetProperty(() => OrderSpan); } set { SetProperty(() => OrderSpan, value); } }
        [XmlAttribute]
        public byte OrderSpanRange { get { return GetProperty(() => OrderSpanRange); } set { SetProperty(() => OrderSpanRange, value); } }
        [XmlAttribute]
        public ushort TotalTime { get { return GetProperty(() => TotalTime); } set { SetProperty(() => TotalTime, value); } }
        [XmlAttribute]
        public ETotalTimeLimit eTotalTimeLimit { get { return GetProperty(() => eTotalTimeLimit); } set { SetProperty(() => eTotalTimeLimit, value); } }
        [XmlAttribute]
        public bool bTakeActionsWhenHarmful { get { return GetProperty(() => bTakeActionsWhenHarmful); } set { SetProperty(() => bTakeActionsWhenHarmful, value); } }
        [XmlAttribute]
        public int MinHarmfulHops { get { return GetProperty(() => MinHarmfulHops); } set { SetProperty(() => MinHarmfulHops, value); } }
        [XmlAttribute]
        public bool bStopOrAccelerateWhenHarmful { get { return GetProperty(() => bStopOrAccelerateWhenHarmful); } set { SetProperty(() => bStopOrAccelerateWhenHarmful, value); } }
        [XmlAttribute]
        public bool bTakeActionsWhenBenefit { get { return GetProperty(() => bTakeActionsWhenBenefit); } set { SetProperty(() => bTakeActionsWhenBenefit, value); } }
        [XmlAttribute]
        public int MinBenefitHops { get { return GetProperty(() => MinBenefitHops); } set { SetProperty(() => MinBenefitHops, value); } }
        [XmlAttribute]
        public bool bStopOrAccelerateWhenBenefit { get { return GetProperty(() => bStopOrAccelerateWhenBenefit); } set { SetProperty(() => bStopOrAccelerateWhenBenefit, value); } }
        [XmlAttribute]
        public bool bChildReOrderWhenHarmful { get { return GetProperty(() => bChildReOrderWhenHarmful); } set { SetProperty(() => bChildReOrderWhenHarmful, value); } }
        [XmlAttribute]
        public EAlgoOrderPriceType ChildReOrderPriceType { get { return GetProperty(() => ChildReOrderPriceType); } set { SetProperty(() => ChildReOrderPriceType, value); } }
        [XmlAttribute]
        public int MinChildReOrderHarmfulHops { get { return GetProperty(() => MinChildReOrderHarmfulHops); } set { SetProperty(() => MinChildReOrderHarmfulHops, value); } }
        /// <summary>
        /// 自动开平
        /// </summary>
        [XmlAttribute]
        public bool bAutoKP { get { return GetProperty(() => bAutoKP); } set { SetProperty(() => bAutoKP, value); } }
        [XmlAttribute]
        public int nBidAskTicks { get { return GetProperty(() => nBidAskTicks); } set { SetProperty(() => nBidAskTicks, value); } }

        /// <summary>
        /// 恢复默认参数(名称保留), 默认参数能通过模板校验
        /// </summary>
        public void Reset()
        {
            bCanAlgoTrade = false;
            RunMinNum = 0;
            bSingleOrHandicap = true;
            SingleNum = 1;
            SingleRange = 0;
            HandicapPercent = 0;
            OrderPriceType = EAlgoOrderPriceType.ORDER_PRICE_OPP;
            OffsetHops = 0;
            bOrderDependency = false;
            MinOrderHandicaps = 0;
            bTimeDependency = false;
            OrderSpan = 1;
            OrderSpanRange = 0;
            TotalTime = 1;
            eTotalTimeLimit = ETotalTimeLimit.CurrentDay;
            bTakeActionsWhenHarmful = false;
            MinHarmfulHops = 1;
            bStopOrAccelerateWhenHarmful = false;
            bTakeActionsWhenBenefit = false;
            MinBenefitHops = 1;
            bStopOrAccelerateWhenBenefit = false;
            bChildReOrderWhenHarmful = false;
            ChildReOrderPriceType = EAlgoOrderPriceType.ORDER_PRICE_OPP;
            MinChildReOrderHarmfulHops = 1;
            bAutoKP = false;
            nBidAskTicks = 0;
        }

        /// <summary>
        /// 复制参数; bCopyName 为 false 时保留本模板名称, bCopyEnable 为 false 时保留启用状态
        /// </summary>
        public void CopyFrom(CAlgorithmTradeTemplate src, bool bCopyName = false, bool bCopyEnable = true)
        {
            string name = TemplateName;
            bool enable = bCanAlgoTrade;
            CopyFrom(src.ConvertToApi());
            if (!bCopyName)
                TemplateName = name;
            if (!bCopyEnable)
                bCanAlgoTrade = enable;
        }

        public void CopyFrom(CTBAlgorithmTrade.tagAlgorithmTradeTemplateSetting src)
        {
            TemplateName = src.TemplateName;
            bCanAlgoTrade = src.bCanAlgoTrade;
            RunMinNum = src.RunMinNum;
            bSingleOrHandicap = src.bSingleOrHandicap;
            SingleNum = src.SingleNum;
            SingleRange = src.SingleRange;
            HandicapPercent = src.HandicapPercent;
            OrderPriceType = src.OrderPriceType;
            OffsetHops = src.OffsetHops;
            bOrderDependency = src.bOrderDependency;
            MinOrderHandicaps = src.MinOrderHandicaps;
            bTimeDependency = src.bTimeDependency;
            OrderSpan = src.OrderSpan;
            OrderSpanRange = src.OrderSpanRange;
            TotalTime = src.TotalTime;
            eTotalTimeLimit = src.eTotalTimeLimit;
            bTakeActionsWhenHarmful = src.bTakeActionsWhenHarmful;
            MinHarmfulHops = src.MinHarmfulHops;
            bStopOrAccelerateWhenHarmful = src.bStopOrAccelerateWhenHarmful;
            bTakeActionsWhenBenefit = src.bTakeActionsWhenBenefit;
            MinBenefitHops = src.MinBenefitHops;
            bStopOrAccelerateWhenBenefit = src.bStopOrAccelerateWhenBenefit;
            bChildReOrderWhenHarmful = src.bChildReOrderWhenHarmful;
            ChildReOrderPriceType = src.ChildReOrderPriceType;
            MinChildReOrderHarmfulHops = src.MinChildReOrderHarmfulHops;
            bAutoKP = src.bAutoKP;
            nBidAskTicks = src.nBidAskTicks;
        }

        /// <summary>
        /// 转换为交易引擎接口的数据结构
        /// </summary>
        public CTBAlgorithmTrade.tagAlgorithmTradeTemplateSetting ConvertToApi()
        {
            return new CTBAlgorithmTrade.tagAlgorithmTradeTemplateSetting()
            {
                TemplateName = TemplateName,
                bCanAlgoTrade = bCanAlgoTrade,
                RunMinNum = RunMinNum,
                bSingleOrHandicap = bSingleOrHandicap,
                SingleNum = SingleNum,
                SingleRange = SingleRange,
                HandicapPercent = HandicapPercent,
                OrderPriceType = OrderPriceType,
                OffsetHops = OffsetHops,
                bOrderDependency = bOrderDependency,
                MinOrderHandicaps = MinOrderHandicaps,
                bTimeDependency = bTimeDependency,
                OrderSpan = OrderSpan,
                OrderSpanRange = OrderSpanRange,
                TotalTime = TotalTime,
                eTotalTimeLimit = eTotalTimeLimit,
                bTakeActionsWhenHarmful = bTakeActionsWhenHarmful,
                MinHarmfulHops = MinHarmfulHops,
                bStopOrAccelerateWhenHarmful = bStopOrAccelerateWhenHarmful,
                bTakeActionsWhenBenefit = bTakeActionsWhenBenefit,
                MinBenefitHops = MinBenefitHops,
                bStopOrAccelerateWhenBenefit = bStopOrAccelerateWhenBenefit,
                bChildReOrderWhenHarmful = bChildReOrderWhenHarmful,
                ChildReOrderPriceType = ChildReOrderPriceType,
                MinChildReOrderHarmfulHops = MinChildReOrderHarmfulHops,
                bAutoKP = bAutoKP,
                nBidAskTicks = nBidAskTicks,
            };
        }
    }

    /// <summary>
    /// 算法交易中心的模板设置: 模板及其关联的品种
    /// </summary>
    [Serializable]
    public class CAlgorithmTradeTemplateSettings : BindableBase
    {
        public CAlgorithmTradeTemplateSettings()
        {
            AlgorithmTradeTemplate = new CAlgorithmTradeTemplate();
        }

        public CAlgorithmTradeTemplateSettings(CAlgorithmTradeTemplateSettings src)
        {
            IsDefault = src.IsDefault;
            AttachedGoods = src.AttachedGoods;
            AlgorithmTradeTemplate = new CAlgorithmTradeTemplate(src.AlgorithmTradeTemplate);
        }

        /// <summary>
        /// 是否默认模板
        /// </summary>
        [XmlAttribute]
        public bool IsDefault { get { return GetProperty(() => IsDefault); } set { SetProperty(() => IsDefault, value); } }

        /// <summary>
        /// 关联的品种, 以';'分隔
        /// </summary>
        [XmlAttribute]
        public string AttachedGoods { get { return GetProperty(() => AttachedGoods); } set { SetProperty(() => AttachedGoods, value); } }

        [XmlElement]
        public CAlgorithmTradeTemplate AlgorithmTradeTemplate { get { return GetProperty(() => AlgorithmTradeTemplate); } set { SetProperty(() => AlgorithmTradeTemplate, value); } }
    }
}
