using DalnoTia.Modules.Trader.Model;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Smart.Model
{
    /// <summary>
    /// Settings for closing positions. Nothing here checks or bounds the values, so long and short
    /// quantities and leverage are stored exactly as set, zero included.
    /// </summary>
    public class CoverPositionSetting
    {
        /// <summary>
        /// Null until assigned. The class sets no defaults, and every flag starts false.
        /// </summary>
        public string WorkspaceName { get; set; }

        public torsafen.NativeCodeID CodeID { get; set; }

        /// <summary>
        /// 是否解锁合约属性值
        /// </summary>
        public bool UnlockContractProperty { get; set; }

        /// <summary>
        /// 是否启用下单规则设置
        /// </summary>
        public bool EnablePlaceOrderRuleSetting { get; set; }

        /// <summary>
        /// 是否使用下单规则设置
        /// </summary>
        public bool UsePlaceOrderRuleSetting { get; set; }

        /// <summary>
        /// 多持仓数量
        /// </summary>
        public long LongQuantity { get; set; }

        /// <summary>
        /// 多持仓杠杆
        /// </summary>
        public double LongLeverTo { get; set; }

        /// <summary>
        /// 空持仓数量
        /// </summary>
        public long ShortQuantity { get; set; }

        /// <summary>
        /// 空持仓杠杆
        /// </summary>
        public double ShortLeverTo { get; set; }

        /// <summary>
        /// 下单价格类型
        /// </summary>
        public PlaceOrderPriceType SelectedPlaceOrderPriceType { get; set; }

        /// <summary>
        /// 下单价格偏移值
        /// </summary>
        public double SelectedPlaceOrderPriceValue { get; set; }

        /// <summary>
        /// Stored beside SelectedPlaceOrderPriceValue. Neither property is derived from the other.
        /// </summary>
        public int NormOffset { get; set; }

        /// <summary>
        /// 是否启用下单模板
        /// </summary>
        public bool EnableTemplate { get; set; }

        /// <summary>
        /// 是否启用下单规则
        /// </summary>
        public bool EnableTradeRule { get; set; }
    }
}
