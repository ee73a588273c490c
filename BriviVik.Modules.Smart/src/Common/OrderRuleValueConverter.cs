/*
 * Converts an order-size value from one volume rule to another by first turning the last rule's
 * value into a lot count and then expressing that lot count in the newly selected rule. Init must
 * run first to store the account, contract, multiple flag and starting rule. The caller then sets
 * SelectedPlaceOrderRuleType and calls ChangePlaceOrderRuleValue, which converts the value and
 * makes the selected rule the new last rule. The selected value is cached raw; when read, it
 * passes through MultipleProc, and for text it is rounded by SelectedPlaceOrderRuleDigit.
 */
using System;

using torsafen;
using torsafen.FutureBiz;

using CyvaNix;

using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;

namespace BriviVik.Modules.Smart.Common
{
    /// <summary>
    /// 下单规则值转换
    /// </summary>
    public class OrderRuleValueConverter
    {
        /// <summary>
        /// The rule the next conversion starts from; its value is kept unrounded.
        /// </summary>
        PlaceOrderRule lastPlaceOrderRule;
        NativeTradeAccountID tradeAcc;
        ContractPropertyEntity contractProperty;

        bool useMultiple; //是否使用倍数信息转换手数为交易数量
        double selectedPlaceOrderRuleValue; //添加倍数计算影响选择逻辑导致的变化，需独立缓存记录

        public ETraderVolumeRule SelectedPlaceOrderRuleType
        {
            get;
            set;
        }

        public double SelectedPlaceOrderRuleValue
        {
            get
            {
                // The multiple is applied on every read, so the cached field itself stays in the
                // rule's own units.
                return MultipleProc(SelectedPlaceOrderRuleType, selectedPlaceOrderRuleValue);
            }
        }

        public string PlaceOrderRuleValueText
        {
            get
            {
                return GetStringValue(SelectedPlaceOrderRuleValue);
            }
        }

        public double LastPlaceOrderRuleValue
        {
            get
            {
                // Unlike SelectedPlaceOrderRuleValue, this value is neither multiplied nor
                // rounded.
                return lastPlaceOrderRule.value;
            }
        }

        public int SelectedPlaceOrderRuleDigit
        {
            get
            {
                // Capital-ratio and market-value rules show two decimals; every other type,
                // including Lever and FixedAmount, rounds to whole numbers.
                if ((SelectedPlaceOrderRuleType == ETraderVolumeRule.MarketValue)
                    || (SelectedPlaceOrderRuleType == ETraderVolumeRule.FixedCapitalRatio))
                {
                    return 2;
                }

                return 0;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="tradeAcc">交易账户</param>
        /// <param name="contractProperty">合约信息</param>
        /// <param name="lastOrderRuleType">最近一次的下单规则类型</param>
        /// <param name="lastOrderRuleValue">最近一次的下单规则值</param>
        /// <param name="useMultiple">转换是否使用倍数</param>
        public void Init(NativeTradeAccountID tradeAcc, ContractPropertyEntity contractProperty, ETraderVolumeRule lastOrderRuleType, double lastOrderRuleValue, bool useMultiple)
        {
            this.tradeAcc = tradeAcc;
            this.contractProperty = contractProperty;
            this.useMultiple = useMultiple;
            
            lastPlaceOrderRule.type = lastOrderRuleType;
            lastPlaceOrderRule.value = lastOrderRuleValue;
            
            this.SelectedPlaceOrderRuleType = lastPlaceOrderRule.type;
            this.selectedPlaceOrderRuleValue = lastPlaceOrderRule.value;
        }

        /// <summary>
        /// 更改下单规则值
        /// </summary>
        public void ChangePlaceOrderRuleValue()
        {
            // With no contract there is no price to convert through, and with an unchanged type no
            // conversion is needed, so the selected value is copied into the last rule unchanged.
            if (this.contractProperty == null || this.lastPlaceOrderRule.type == this.SelectedPlaceOrderRuleType)
            {
                this.lastPlaceOrderRule.type = this.SelectedPlaceOrderRuleType;
                this.lastPlaceOrderRule.value = selectedPlaceOrderRuleValue;
                return;
            }

            double lot = 0;
            // result stays 1 if the selected type matches no case; lot stays 0 for an unlisted
            // last type, so most targets then yield 0.
            double result = 1;

            //基准资金
            double benchmarkBalance = TradeHelper.GetBenchmarkBalance(this.tradeAcc);

            //基准价格
            double benchmarkPrice = TradeHelper.GetBenchmarkPrice(this.contractProperty) * this.contractProperty.FBigPointValue * this.contractProperty.NContractUnit;

            switch (lastPlaceOrderRule.type)
            {
                case ETraderVolumeRule.UserDefVolume:
                case ETraderVolumeRule.FixedOriginal:
                    lot = lastPlaceOrderRule.value;
                    break;

                case ETraderVolumeRule.FixedCapitalRatio:
                    // The ratio is a percentage of balance spent on margin, e.g. value 10, balance
                    // 100000, lot value 50000 and margin rate 0.1 give 1000000 / 500000 = 2 lots,
                    // and the FixedCapitalRatio case below turns 2 lots back into 10.
                    lot = lastPlaceOrderRule.value * benchmarkBalance / (benchmarkPrice * contractProperty.FMarginRate * 100);
                    break;

                case ETraderVolumeRule.Lever:
                    lot = lastPlaceOrderRule.value / (benchmarkPrice * contractProperty.FMarginRate);
                    break;

                case ETraderVolumeRule.FixedAmount:
                    lot = lastPlaceOrderRule.value / benchmarkPrice;
                    break;

                case ETraderVolumeRule.MarketValue:
                    lot = lastPlaceOrderRule.value * benchmarkBalance / benchmarkPrice;
                    break;

                default:
                    break;
            }

            // Each case inverts the matching case of the switch above, using the same benchmark
            // balance and price.
            switch (this.SelectedPlaceOrderRuleType)
            {
                case ETraderVolumeRule.UserDefVolume:
                case ETraderVolumeRule.FixedOriginal:
                    result = lot;
                    break;

                case ETraderVolumeRule.FixedCapitalRatio:
                    result = lot * 100 * benchmarkPrice * contractProperty.FMarginRate / benchmarkBalance;
                    break;

                case ETraderVolumeRule.Lever:
                    result = lot * benchmarkPrice * contractProperty.FMarginRate;
                    break;

                case ETraderVolumeRule.FixedAmount:
                    result = lot * benchmarkPrice;
                    break;

                case ETraderVolumeRule.MarketValue:
                    result = lot * benchmarkPrice / benchmarkBalance;
                    break;

                default:
                    break;
            }

            //返回结果为nan时做屏蔽处理
            result = double.IsNaN(result) ? 0 : result;

            // Only the selected value is rounded; the last value keeps the full result, so later
            // conversions start from the exact figure.
            selectedPlaceOrderRuleValue = Math.Round(result, SelectedPlaceOrderRuleDigit);
            lastPlaceOrderRule.value = result;
            lastPlaceOrderRule.type = this.SelectedPlaceOrderRuleType;
        }

        /// <summary>
        /// 如果不是规则值-手，则计算返回倍数值，否则 则直接处理
        /// </summary>
        /// <param name="type">规则类型</param>
        /// <param name="lots">输入手数</param>
        /// <returns>根据倍数计算后的交易数量</returns>
        public double MultipleProc(ETraderVolumeRule type, double lots)
        {
            // Multiples apply only when enabled in Init and an account is set; otherwise lots pass
            // through unchanged.
            if (useMultiple&&tradeAcc!=null)
            {
                return TradeHelper.MultipleProc(type,lots,tradeAcc);
            }
            return lots;
        }

        /// <summary>
        /// 获取文本值
        /// </summary>
        /// <param name="dValue"></param>
        /// <returns></returns>
        public string GetStringValue(double dValue)
        {
            double dRoundValue = Math.Round(dValue, SelectedPlaceOrderRuleDigit);
            // The format digits match the rounding, e.g. digit 2 turns 3.456 into 3.46 and digit 0
            // turns it into 3.
            return string.Format("{0:F" + SelectedPlaceOrderRuleDigit + "}", dRoundValue);
        }
    }
}
