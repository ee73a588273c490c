using System;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Entities.Trade
{
    /// <summary>
    /// 算法交易接口的数据结构(以JSON与交易引擎交换)
    /// </summary>
    public class CTBAlgorithmTrade
    {
        /// <summary>
        /// 算法交易模板参数, 字段与 CAlgorithmTradeTemplate 的属性一一对应
        /// </summary>
        [Serializable]
        public struct tagAlgorithmTradeTemplateSetting
        {
            public string TemplateName;
            public bool bCanAlgoTrade;
            public int RunMinNum;
            public bool bSingleOrHandicap;
            public int SingleNum;
            public byte SingleRange;
            public int HandicapPercent;
            public EAlgoOrderPriceType OrderPriceType;
            public sbyte OffsetHops;
            public bool bOrderDependency;
            public int MinOrderHandicaps;
            public bool bTimeDependency;
            public int OrderSpan;
            public byte OrderSpanRange;
            public ushort TotalTime;
            public ETotalTimeLimit eTotalTimeLimit;
            public bool bTakeActionsWhenHarmful;
            public int MinHarmfulHops;
            public bool bStopOrAccelerateWhenHarmful;
            public bool bTakeActionsWhenBenefit;
            public int MinBenefitHops;
            public bool bStopOrAccelerateWhenBenefit;
            public bool bChildReOrderWhenHarmful;
            public EAlgoOrderPriceType ChildReOrderPriceType;
            public int MinChildReOrderHarmfulHops;
            public bool bAutoKP;
            public int nBidAskTicks;
        }
    }
}
