using System;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Modules.Entities;
using torsafen.FutureBiz;

namespace BriviVik.Modules.Model
{
    /// <summary>
    /// Option lists and rule classification for order entry; several checks compare enum ranges, so
    /// the declared order of ETraderVolumeRule members matters.
    /// </summary>
    public static class PlaceOrderRuleTypeList
    {
        public static Array GetStockOrderRules()
        {
            // Only these four rules are offered for stock order entry.
            List<ETraderVolumeRule> volumeRules = new List<ETraderVolumeRule>
            {
                ETraderVolumeRule.NormalRatio,
                ETraderVolumeRule.NormalVolume,
                ETraderVolumeRule.NormalAmount,
                ETraderVolumeRule.TargetDownMargin
            };
            return volumeRules.ToArray();
        }

        // 期货单合成双的时候
        public static ETraderVolumeRule GetFutureVolumeRuleBy2(ETraderVolumeRule rule)
        {
            // Maps each related rule to the base rule of its group so combined orders share one
            // rule; unlisted rules map to themselves.
            switch (rule)
            {
                case ETraderVolumeRule.QuickPaicang1Volume:
                case ETraderVolumeRule.QuickPaicang2Volume:
                case ETraderVolumeRule.QuickPaicang3Volume:
                    return ETraderVolumeRule.QuickCombDataVolume;

                case ETraderVolumeRule.QuickPaicang1Ratio:
                case ETraderVolumeRule.QuickPaicang2Ratio:
                case ETraderVolumeRule.QuickPaicang3Ratio:
                    return ETraderVolumeRule.QuickCombDataRatio;

                case ETraderVolumeRule.HalfPaicang1Volume:
                case ETraderVolumeRule.HalfPaicang2Volume:
                case ETraderVolumeRule.HalfPaicang3Volume:
                    return ETraderVolumeRule.QuickCombDataVolume;

                case ETraderVolumeRule.HalfPaicang1Ratio:
                case ETraderVolumeRule.HalfPaicang2Ratio:
                case ETraderVolumeRule.HalfPaicang3Ratio:
                    return ETraderVolumeRule.HalfPaicang4Volume;

                case ETraderVolumeRule.Paipan1:
                case ETraderVolumeRule.Paipan2:
                case ETraderVolumeRule.Paipan3:
                case ETraderVolumeRule.Paipan4:
                case ETraderVolumeRule.Paipan5:
                case ETraderVolumeRule.Paipan6:
                case ETraderVolumeRule.Paipan7:
                case ETraderVolumeRule.Paipan8:
                case ETraderVolumeRule.StockDataTargetAmount:
                case ETraderVolumeRule.FutureDataRoll:
                case ETraderVolumeRule.FutureDataCustom:
                case ETraderVolumeRule.StockDataAdjustCustomVolume:
                    return ETraderVolumeRule.SubConvertFutureData;

                case ETraderVolumeRule.TopSubConvertVolume:
                case ETraderVolumeRule.TopSubConvertRatio:
                case ETraderVolumeRule.CurrPos_CancelAll:
                case ETraderVolumeRule.StockDataAdjustCustomAmount:
                    return ETraderVolumeRule.TopSubConvertPaipan;
                default:
                    return rule;
            }
        }

        /// <summary>
        /// Stock counterpart of the futures mapping; rules not listed come back unchanged.
        /// </summary>
        public static ETraderVolumeRule GetStockVolumeRuleBy2(ETraderVolumeRule rule)
        {
            switch (rule)
            {
                case ETraderVolumeRule.StockDataTargetVolume:
                case ETraderVolumeRule.StockDataTargetRatio:
                case ETraderVolumeRule.StockDataTargetAmount:
                case ETraderVolumeRule.StockDataAdjustCustomVolume:
                    return ETraderVolumeRule.SubConvertFutureData;

                case ETraderVolumeRule.TopSubCancelVolume:
                case ETraderVolumeRule.CurrPos_CancelAll:
                case ETraderVolumeRule.StockDataAdjustCustomAmount:
                    return ETraderVolumeRule.TopSubConvertPaipan;
                default:
                    return rule;
            }
        }

        /// <summary>
        /// 模式一、模式二_下单界面_数值输入框.附加小数位数规则
        /// </summary>
        /// <param name="rule"></param>
        /// <returns></returns>
        public static int Digit(this ETraderVolumeRule rule)
        {
            // Non-volume rules take two decimals in the input box, e.g. 0.30 for a lever; volume
            // rules take whole numbers.
            return rule.IsLeverOrRadio() ? 2 : 0;
        }

        /// <summary>
        /// 判断是否是比例或者杠杆【非手】
        /// </summary>
        public static bool IsLeverOrRadio(this ETraderVolumeRule rule)
        {
            // Anything not typed Volume counts here, including Amount rules.
            return !rule.IsVolume();
        }

        /// <summary>
        /// 判断是否是资金比例
        /// </summary>
        public static bool IsRatio(this ETraderVolumeRule rule)
        {
            var ruleType = rule.RuleType();
            // Ratio and RatioOnly both count, though they offer different presets.
            return ruleType == ETraderVolumeRuleType.Ratio || ruleType == ETraderVolumeRuleType.RatioOnly;
        }

        /// <summary>
        /// 模式一、模式二_下单界面_数值输入框.指定手数描述
        /// </summary>
        /// <param name="rule"></param>
        /// <returns></returns>
        public static bool IsVolume(this ETraderVolumeRule rule)
        {
            return rule.RuleType() == ETraderVolumeRuleType.Volume;
        }

        public static bool IsAnyCustom(this ETraderVolumeRule rule)
        {
            // Also covers the place-order custom rule, unlike IsAdjustCustom.
            return rule == ETraderVolumeRule.StockDataAdjustCustomPlaceOrder ||
                   rule == ETraderVolumeRule.StockDataAdjustCustomVolume ||
                   rule == ETraderVolumeRule.StockDataAdjustCustomAmount;
        }
        public static bool IsAdjustCustom(this ETraderVolumeRule rule)
        {
            return rule == ETraderVolumeRule.StockDataAdjustCustomVolume ||
                   rule == ETraderVolumeRule.StockDataAdjustCustomAmount;
        }
        public static bool IsAdjustRoot(this ETraderVolumeRule rule)
        {
            // The two base rules the futures and stock mappings fold into.
            return rule == ETraderVolumeRule.SubConvertFutureData ||
                   rule == ETraderVolumeRule.TopSubConvertPaipan;
        }

        public static bool IsAdjustAcc(this ETraderVolumeRule rule)
        {
            // Depends on enum declaration order between these two members; a member inserted
            // between them joins this set.
            return ETraderVolumeRule.TopSubConvertPaipan <= rule &&
                   rule <= ETraderVolumeRule.StockDataAdjustCustomAmount;
        }

        public static bool IsIgnoreCode(this ETraderVolumeRule rule)
        {
            // Same range idea as IsAdjustAcc but ends at CurrPos_CancelAll, so it also depends on
            // enum order.
            return ETraderVolumeRule.TopSubConvertPaipan <= rule &&
                   rule <= ETraderVolumeRule.CurrPos_CancelAll;
        }

        public static ETraderVolumeRuleType RuleType(this ETraderVolumeRule rule)
        {
            // Decides the preset list, decimals and value meaning for each rule; any rule not
            // listed falls to Volume.
            switch (rule)
            {
                case ETraderVolumeRule.TargetDownMargin:
                case ETraderVolumeRule.Paipan4:
                case ETraderVolumeRule.Paipan5:
                case ETraderVolumeRule.Paipan6:
                case ETraderVolumeRule.StockDataTargetRatio:
                case ETraderVolumeRule.TopSubCancelVolume:
                    return ETraderVolumeRuleType.Lever;

                case ETraderVolumeRule.NormalRatio:
                case ETraderVolumeRule.QuickCombStockDataVolume:
                case ETraderVolumeRule.QuickCombStockDataRatio:
                case ETraderVolumeRule.QuickPaicang1Volume:
                case ETraderVolumeRule.QuickPaicang2Volume:
                case ETraderVolumeRule.QuickPaicang3Volume:
                case ETraderVolumeRule.QuickCombDataVolumeFull:
                case ETraderVolumeRule.QuickCombDataRatioFull:
                case ETraderVolumeRule.QuickCombStockDataPercent:
                case ETraderVolumeRule.QuickCombDataRatio:
                case ETraderVolumeRule.QuickPaicang1Ratio:
                case ETraderVolumeRule.QuickPaicang2Ratio:
                case ETraderVolumeRule.QuickPaicang3Ratio:
                case ETraderVolumeRule.QuickCombDataVolume:
                case ETraderVolumeRule.HalfPaicang1Volume:
                case ETraderVolumeRule.HalfPaicang2Volume:
                case ETraderVolumeRule.HalfPaicang3Volume:
                case ETraderVolumeRule.HalfPaicang4Volume:
                case ETraderVolumeRule.HalfPaicang1Ratio:
                case ETraderVolumeRule.HalfPaicang2Ratio:
                case ETraderVolumeRule.HalfPaicang3Ratio:
                    return ETraderVolumeRuleType.Ratio;

                case ETraderVolumeRule.Target:
                case ETraderVolumeRule.Paipan7:
                case ETraderVolumeRule.TopSubConvertRatio:
                    return ETraderVolumeRuleType.RatioOnly;

                case ETraderVolumeRule.DownMargin:
                case ETraderVolumeRule.NormalAmount:
                case ETraderVolumeRule.Strategy:
                case ETraderVolumeRule.Paipan8:
                case ETraderVolumeRule.StockDataTargetAmount:
                case ETraderVolumeRule.FutureDataRoll:
                case ETraderVolumeRule.FutureDataCustom:
                case ETraderVolumeRule.TopSubConvertVolume:
                case ETraderVolumeRule.CurrPos_CancelAll:
                    return ETraderVolumeRuleType.Amount;
                default:
                    return ETraderVolumeRuleType.Volume;
            }
        }

        public static bool EnablePsType(this ETraderVolumeRule rule)
        {
            // Two enum ranges turn the setting off; adding a member inside either range changes
            // the result for it.
            if ((ETraderVolumeRule.QuickCancelCurSubject <= rule &&
                 rule <= ETraderVolumeRule.QuickCombDataRatioFull) ||
                (ETraderVolumeRule.QuickCombDataRatio <= rule &&
                 rule <= ETraderVolumeRule.StockDataAdjustCustomAmount))
            {
                return false;
            }

            return true;
        }

        public static string OrderDesc(this ETraderVolumeRule rule)
        {
            // Label shown for the rule; unlisted rules read as a plain order.
            switch (rule)
            {
                case ETraderVolumeRule.QuickCombDataRatio:
                case ETraderVolumeRule.QuickPaicang1Ratio:
                case ETraderVolumeRule.QuickPaicang2Ratio:
                case ETraderVolumeRule.QuickPaicang3Ratio:
                    return "加仓";

                case ETraderVolumeRule.QuickCombDataVolume:
                case ETraderVolumeRule.HalfPaicang1Volume:
                case ETraderVolumeRule.HalfPaicang2Volume:
                case ETraderVolumeRule.HalfPaicang3Volume:
                    return "减仓";

                case ETraderVolumeRule.HalfPaicang4Volume:
                case ETraderVolumeRule.HalfPaicang1Ratio:
                case ETraderVolumeRule.HalfPaicang2Ratio:
                case ETraderVolumeRule.HalfPaicang3Ratio:
                    return "反手";

                case ETraderVolumeRule.SubConvertFutureData:
                case ETraderVolumeRule.Paipan1:
                case ETraderVolumeRule.Paipan2:
                case ETraderVolumeRule.Paipan3:
                case ETraderVolumeRule.StockDataTargetVolume:
                case ETraderVolumeRule.Paipan4:
                case ETraderVolumeRule.Paipan5:
                case ETraderVolumeRule.Paipan6:
                case ETraderVolumeRule.StockDataTargetRatio:
                case ETraderVolumeRule.Paipan7:
                case ETraderVolumeRule.Paipan8:
                case ETraderVolumeRule.StockDataTargetAmount:
                case ETraderVolumeRule.FutureDataRoll:
                case ETraderVolumeRule.FutureDataCustom:
                case ETraderVolumeRule.StockDataAdjustCustomVolume:
                    return "合约调仓至";

                case ETraderVolumeRule.TopSubConvertPaipan:
                case ETraderVolumeRule.TopSubConvertVolume:
                case ETraderVolumeRule.TopSubConvertRatio:
                case ETraderVolumeRule.TopSubCancelVolume:
                case ETraderVolumeRule.CurrPos_CancelAll:
                case ETraderVolumeRule.StockDataAdjustCustomAmount:
                    return "账户调仓至";

                case ETraderVolumeRule.StockDataAdjustCustomPlaceOrder:
                    return "自定义下单";

                default:
                    return "下单";
            }
        }

        /// <summary>
        /// 下单规则【指定资金】需要显示账户资金值
        /// </summary>
        /// <param name="rule"></param>
        /// <returns></returns>
        public static bool IsNeedAccount(this ETraderVolumeRule rule)
        {
            // Only these two rules show the account capital value.
            return rule == ETraderVolumeRule.Target || rule == ETraderVolumeRule.TargetDownMargin;
        }

        /// <summary>
        /// Each tuple is preset kind, label and whether it is the default choice; each list marks
        /// exactly one as default.
        /// </summary>
        public static Tuple<EStockRatioType, string, bool>[] TypeDescArray(this ETraderVolumeRuleType ruleType, bool isStock)
        {
            switch (ruleType)
            {
                case ETraderVolumeRuleType.Lever:
                    return new Tuple<EStockRatioType, string, bool>[]
                    {
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.Lever_05, "0.05倍", false),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.Lever_1, "0.1倍", false),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.Lever_3, "0.3倍", true),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.Lever_5, "0.5倍", false)
                    };

                case ETraderVolumeRuleType.Ratio:
                    return new Tuple<EStockRatioType, string, bool>[]
                    {
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.NumRatioType10, "10%", false),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.NumRatioType5, "20%", false),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.NumRatioType30, "30%", false),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.NumRatioType2, "50%", false),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.NumRatioTypeAll, "100%", true),
                    };

                case ETraderVolumeRuleType.RatioOnly:
                    return new Tuple<EStockRatioType, string, bool>[]
                    {
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.NumRatioType1, "1%", false),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.NumRatioType10, "10%", true),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.NumRatioType30, "30%", false),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.NumRatioType2, "50%", false),
                    };

                case ETraderVolumeRuleType.Amount:
                    return new Tuple<EStockRatioType, string, bool>[]
                    {
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.Amount1, "1万元", false),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.Amount10, "10万元", false),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.Amount50, "50万元", false),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.Amount100, "100万元", true),
                    };

                default:
                    // Stock presets count in shares and start at 100; futures presets count in
                    // lots and start at 1.
                    string desc = isStock ? "股" : "手";

                    if (isStock)
                    {
                        return new Tuple<EStockRatioType, string, bool>[]
                        {
                            new Tuple<EStockRatioType, string, bool>(EStockRatioType.Volume100, "100"+ desc, false),
                            new Tuple<EStockRatioType, string, bool>(EStockRatioType.Volume1000, "1000"+ desc, true),
                            new Tuple<EStockRatioType, string, bool>(EStockRatioType.Volume5000, "5000"+ desc, false),
                            new Tuple<EStockRatioType, string, bool>(EStockRatioType.Volume10000, "1万"+ desc, false),
                        };

                    }

                    return new Tuple<EStockRatioType, string, bool>[]
                    {
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.Volume1, "1"+ desc, false),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.Volume10, "10"+ desc, true),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.Volume50, "50" + desc, false),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.Volume100, "100" + desc, false),
                    };
            }
        }

        public static double Value(this EStockRatioType ratio)
        {
            // Numeric value behind a preset: percent for ratios, e.g. NumRatioTypeAll gives 100, a
            // multiple for levers and yuan for amounts, e.g. Amount10 gives 100000.
            switch (ratio)
            {
                case EStockRatioType.Volume10000:
                    return 10000;

                case EStockRatioType.Volume5000:
                    return 5000;

                case EStockRatioType.Volume1000:
                    return 1000;

                case EStockRatioType.NumRatioTypeAll:
                case EStockRatioType.Volume100:
                    return 100;

                case EStockRatioType.NumRatioType2:
                case EStockRatioType.Volume50:
                    return 50;

                case EStockRatioType.NumRatioType3:
                    // One third as a percent, rounded to two decimals.
                    return 33.33;

                case EStockRatioType.NumRatioType4:
                    return 25;

                case EStockRatioType.NumRatioType5:
                    return 20;

                case EStockRatioType.NumRatioType10:
                case EStockRatioType.Volume10:
                    return 10;

                case EStockRatioType.NumRatioType30:
                    return 30;

                case EStockRatioType.Lever_5:
                    return 0.5;

                case EStockRatioType.Lever_3:
                    return 0.3;

                case EStockRatioType.Lever_1:
                    return 0.1;

                case EStockRatioType.Lever_05:
                    return 0.05;

                case EStockRatioType.Amount100:
                    return 1000000;

                case EStockRatioType.Amount50:
                    return 500000;

                case EStockRatioType.Amount10:
                    return 100000;

                case EStockRatioType.Amount1:
                    return 10000;
                default:
                    // Any kind without a case here yields 1.
                    return 1;
            }
        }
        public static PlaceOrderRuleType ConvertToNativeRuleType(this ETraderVolumeRule rule)
        {
            // Converts by member name, so both enums must keep matching names; an unknown name
            // falls back to NormalVolume.
            if (Enum.TryParse(rule.ToString(), out PlaceOrderRuleType etraderRuleType))
            {
                return etraderRuleType;
            }
            return PlaceOrderRuleType.NormalVolume;
        }
        public static ETraderVolumeRule ConvertToTraderVolumeRule(this PlaceOrderRuleType rule)
        {
            // Reverse name-based conversion; unknown names fall back to the value below.
            if (Enum.TryParse(rule.ToString(), out ETraderVolumeRule etraderRuleType))
            {
                return etraderRuleType;
            }
            return ETraderVolumeRule.AssoCurrentContractVolums_14;
        }
    }
}
