using BriviVik.Modules.Entities;
using torsafen.FutureBiz;
using DalnoTia.Modules.Trader.Model;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Settings;

namespace BriviVik.Modules.Smart.Model
{
    /// <summary>
    /// Options for one order placement. No value is checked here, and object-typed properties stay
    /// null until a caller assigns them.
    /// </summary>
    public class PlaceOrderSetting
    {
        public torsafen.NativeCodeID CodeID { get; set; }

        /// <summary>
        /// 哪一方
        /// </summary>
        public PlaceOrderPane PlaceOrderPaneIndex { get; set; }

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
        /// 下单规则类型
        /// </summary>
        public ETraderVolumeRule SelectedPlaceOrderRuleType { get; set; }

        /// <summary>
        /// 下单规则值
        /// </summary>
        public double SelectedPlaceOrderRuleValue { get; set; }

        /// <summary>
        /// 每手倍数不小于1选择值
        /// </summary>
        public bool IsMinOne { get; set; }

        /// <summary>
        /// 下单价格类型
        /// </summary>
        public PlaceOrderPriceType SelectedPlaceOrderPriceType { get; set; }

        /// <summary>
        /// 下单价格偏移值
        /// </summary>
        public int NormOffset { get; set; }

        public PositionType PoEntityPsType { get; set; }

        /// <summary>
        /// 使用辅助下单
        /// </summary>
        public bool UseAssistantSetting { get; set; }

        
        /// <summary>
        /// Independent of UseTriggerSetting and UseAssistantSetting. Nothing here keeps the three
        /// flags consistent.
        /// </summary>
        public bool UseTriggerAssistantSetting { get; set; }
        /// <summary>
        /// 使用条件触发
        /// </summary>
        public bool UseTriggerSetting { get; set; }


        /// <summary>
        /// UseAdjustSetting and UseAjustSetting are separate flags. Setting one leaves the other
        /// unchanged.
        /// </summary>
        public bool UseAdjustSetting { get; set; }
        /// <summary>
        /// 使用移仓下单
        /// </summary>
        public bool UseAjustSetting { get; set; }
        /// <summary>
        /// Null until assigned, even when an adjust flag is true.
        /// </summary>
        public AdjustPositionPara AdjustPositionParams { get; set; }

        /// <summary>
        /// Held apart from PoModeSetting. Nothing here keeps the two in step.
        /// </summary>
        public ModeSettingIDs SelectedMode { get; set; }

        /// <summary>
        /// 用于下单设置选择
        /// </summary>
        public PoModeSetting PoModeSetting { get; set; }

        /// <summary>
        /// 形态旁加载的时候用的
        /// 把当前是否使用的下单模板传进来。
        /// </summary>
        public bool EnableTemplate { get; set; }

        public string WorkspaceName { get; set; }

        /// <summary>
        /// 是否启用下单规则
        /// </summary>
        public bool EnableTradeRule { get; set; }
    }
}
