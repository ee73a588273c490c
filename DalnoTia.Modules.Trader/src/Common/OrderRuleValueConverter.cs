/*
 * Converts an order-sizing rule value from one ETraderVolumeRule type to another, so that the
 * order size it implies stays about the same. Init seeds both the last rule and the selected rule
 * from one type and value. A caller then sets SelectedPlaceOrderRuleType and calls
 * ChangePlaceOrderRuleValue, which turns the last value into a shared intermediate figure and then
 * into the selected type. Reads of the selected value go through MultipleProc and are formatted to
 * the selected type's digit count.
 */
using System;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using torsafen;

namespace DalnoTia.Modules.Trader.Common
{
    public class OrderRuleValueConverter
    {
        /// <summary>
        /// Type and unrounded value the current figure was last expressed in; it is the source side
        /// of each conversion.
        /// </summary>
        private PlaceOrderRule lastPlaceOrderRule;

        private NativeTradeAccountID tradeAcc;

        private ContractPropertyEntity contractProperty;

        private bool useMultiple;

        /// <summary>
        /// Held rounded to the selected type's digits; reads go through
        /// SelectedPlaceOrderRuleValue, which may rescale it in MultipleProc.
        /// </summary>
        private double selectedPlaceOrderRuleValue;

        public ETraderVolumeRule SelectedPlaceOrderRuleType { get; set; }

        public double SelectedPlaceOrderRuleValue => MultipleProc(SelectedPlaceOrderRuleType, selectedPlaceOrderRuleValue);

        public string PlaceOrderRuleValueText => GetStringValue(SelectedPlaceOrderRuleValue);

        public double LastPlaceOrderRuleValue => lastPlaceOrderRule.value;

        public int SelectedPlaceOrderRuleDigit => PlaceOrderRuleTypeList.Digit(SelectedPlaceOrderRuleType);

        /// <summary>
        /// Must run before ChangePlaceOrderRuleValue, because the conversion reads the account and
        /// contract set here. Afterwards the last and selected rules agree, so a conversion with no
        /// type change only copies values.
        /// </summary>
        public void Init(NativeTradeAccountID tradeAcc, ContractPropertyEntity contractProperty, ETraderVolumeRule lastOrderRuleType, double lastOrderRuleValue, bool useMultiple)
        {
            this.tradeAcc = tradeAcc;
            this.contractProperty = contractProperty;
            this.useMultiple = useMultiple;
            lastPlaceOrderRule.type = lastOrderRuleType;
            lastPlaceOrderRule.value = lastOrderRuleValue;
            SelectedPlaceOrderRuleType = lastPlaceOrderRule.type;
            selectedPlaceOrderRuleValue = lastPlaceOrderRule.value;
        }

        public void ChangePlaceOrderRuleValue()
        {
            // With no contract there are no prices to convert with, and an unchanged type needs no
            // conversion, so the selected value simply becomes the last value.
            if (contractProperty == null || lastPlaceOrderRule.type == SelectedPlaceOrderRuleType)
            {
                lastPlaceOrderRule.type = SelectedPlaceOrderRuleType;
                lastPlaceOrderRule.value = selectedPlaceOrderRuleValue;
                return;
            }
            double dShowValue = lastPlaceOrderRule.value;
            double benchmarkBalance = TradeHelper.GetBenchmarkBalance(tradeAcc);
            // Contract value at the benchmark price is price × FBigPointValue × NContractUnit,
            // e.g. 4000 × 10 × 1 = 40000.
            double dbPrice = TradeHelper.GetBenchmarkPrice(contractProperty) * contractProperty.FBigPointValue * (double)contractProperty.NContractUnit;
            // First step: express the last value as a shared figure; each group is the inverse of
            // the matching formula in the second switch. Example: FixedAmount 10000 with margin
            // rate 0.1 gives 10000 / (40000 × 0.1) = 2.5.
            switch (lastPlaceOrderRule.type)
            {
                case ETraderVolumeRule.UserDefVolume:
                case ETraderVolumeRule.FixedOriginal:
                    dShowValue = lastPlaceOrderRule.value;
                    break;
                case ETraderVolumeRule.FixedCapitalRatio:
                case ETraderVolumeRule.InitMarginCost_PER:
                case ETraderVolumeRule.MaintenanceMarginCost_PER:
                    dShowValue = lastPlaceOrderRule.value * benchmarkBalance / (dbPrice * contractProperty.FMarginRate * 100.0);
                    break;
                case ETraderVolumeRule.FixedAmount:
                case ETraderVolumeRule.InitMarginCost:
                case ETraderVolumeRule.MaintenanceMarginCost:
                    dShowValue = lastPlaceOrderRule.value / (dbPrice * contractProperty.FMarginRate);
                    break;
                case ETraderVolumeRule.MarketValue:
                case ETraderVolumeRule.Long_MarketValue:
                case ETraderVolumeRule.Short_MarketValue:
                case ETraderVolumeRule.BigFloatLoss:
                case ETraderVolumeRule.ExtremePrice:
                    dShowValue = lastPlaceOrderRule.value / dbPrice;
                    break;
                case ETraderVolumeRule.NAV:
                case ETraderVolumeRule.NAV_SEC:
                case ETraderVolumeRule.TotalEquity:
                case ETraderVolumeRule.TotalEquity_SEC:
                case ETraderVolumeRule.Balance:
                case ETraderVolumeRule.FloatProfitLoss:
                    dShowValue = lastPlaceOrderRule.value * benchmarkBalance / dbPrice;
                    break;
                default:
                    // Other ratio types are held in percent, so they are scaled to a fraction
                    // here; non-ratio types pass through unchanged.
                    if (PlaceOrderRuleTypeList.IsRatio(lastPlaceOrderRule.type))
                    {
                        dShowValue /= 100.0;
                    }
                    break;
            }
            double dOrderRuleValue = dShowValue;
            // Second step: rebuild the shared figure in the selected type; continuing the example,
            // MarketValue gives 2.5 × 40000 = 100000.
            switch (SelectedPlaceOrderRuleType)
            {
                case ETraderVolumeRule.UserDefVolume:
                case ETraderVolumeRule.FixedOriginal:
                    dOrderRuleValue = dShowValue;
                    break;
                case ETraderVolumeRule.FixedCapitalRatio:
                case ETraderVolumeRule.InitMarginCost_PER:
                case ETraderVolumeRule.MaintenanceMarginCost_PER:
                    dOrderRuleValue = dShowValue * 100.0 * dbPrice * contractProperty.FMarginRate / benchmarkBalance;
                    break;
                case ETraderVolumeRule.FixedAmount:
                case ETraderVolumeRule.InitMarginCost:
                case ETraderVolumeRule.MaintenanceMarginCost:
                    dOrderRuleValue = dShowValue * dbPrice * contractProperty.FMarginRate;
                    break;
                case ETraderVolumeRule.MarketValue:
                case ETraderVolumeRule.Long_MarketValue:
                case ETraderVolumeRule.Short_MarketValue:
                case ETraderVolumeRule.BigFloatLoss:
                case ETraderVolumeRule.ExtremePrice:
                    dOrderRuleValue = dShowValue * dbPrice;
                    break;
                case ETraderVolumeRule.NAV:
                case ETraderVolumeRule.NAV_SEC:
                case ETraderVolumeRule.TotalEquity:
                case ETraderVolumeRule.TotalEquity_SEC:
                case ETraderVolumeRule.Balance:
                case ETraderVolumeRule.FloatProfitLoss:
                    dOrderRuleValue = dShowValue * dbPrice / benchmarkBalance;
                    break;
                default:
                    if (PlaceOrderRuleTypeList.IsRatio(SelectedPlaceOrderRuleType))
                    {
                        dOrderRuleValue *= 100.0;
                    }
                    break;
            }
            // A zero benchmark balance or contract value can produce 0/0 above; NaN is replaced by
            // 0.
            dOrderRuleValue = (double.IsNaN(dOrderRuleValue) ? 0.0 : dOrderRuleValue);
            // Only the selected value is rounded; the last value keeps full precision, so repeated
            // type switches do not pile up rounding.
            selectedPlaceOrderRuleValue = Math.Round(dOrderRuleValue, SelectedPlaceOrderRuleDigit);
            lastPlaceOrderRule.value = dOrderRuleValue;
            lastPlaceOrderRule.type = SelectedPlaceOrderRuleType;
        }

        /// <summary>
        /// With multiples enabled and an account set, TradeHelper.MultipleProc adjusts the value
        /// for the type and account; otherwise the value comes back unchanged.
        /// </summary>
        public double MultipleProc(ETraderVolumeRule type, double lots)
        {
            if (useMultiple && tradeAcc != null)
            {
                return TradeHelper.MultipleProc(type, lots, tradeAcc);
            }
            return lots;
        }

        public string GetStringValue(double dValue)
        {
            // Rounds, then formats with the selected type's fixed decimal count, e.g. 2 digits
            // turns 3.14159 into "3.14".
            return string.Format("{0:F" + SelectedPlaceOrderRuleDigit + "}", Math.Round(dValue, SelectedPlaceOrderRuleDigit));
        }
    }
}
