/*
 * Lists and classifies the order-sizing rules of ETraderVolumeRule for stock and futures order
 * entry. The Get methods build fresh lists of top-level rules. A group rule such as Adjust has
 * sub-rules, found by scanning every enum value through GetFutureVolumeRuleBy2 or
 * GetStockVolumeRuleBy2, which fold each sub-rule onto its group. RuleType sorts each rule into
 * lever, ratio, risk ratio, amount or volume; Digit, IsVolume, IsLeverOrRadio, IsRatio and
 * TypeDescArray build on that kind, and Value turns a preset into a number. Several tests compare
 * enum values by range, so they depend on the enum's numeric order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Modules.Entities;
using torsafen.FutureBiz;

namespace BriviVik.Modules.Model
{
    public static class PlaceOrderRuleTypeList
    {
        /// <summary>
        /// Returns an untyped Array of the four stock sizing rules. GetStockVolumeRules casts it
        /// back to a typed list, so a change to this list changes that one too.
        /// </summary>
        public static Array GetStockOrderRules()
        {
            List<ETraderVolumeRule> volumeRules = new List<ETraderVolumeRule>
            {
                ETraderVolumeRule.UserDefRatio,
                ETraderVolumeRule.UserDefVolume,
                ETraderVolumeRule.MarketValue,
                ETraderVolumeRule.Lever
            };
            return volumeRules.ToArray();
        }

        /// <summary>
        /// The plain futures sizing rules (the 3-key order panel).
        /// </summary>
        public static List<ETraderVolumeRule> GetFutureVolumeRules()
        {
            // Builds a new list on every call, so GetValues can append to its result without
            // touching what other callers get.
            return new List<ETraderVolumeRule>
            {
                ETraderVolumeRule.UserDefVolume,
                ETraderVolumeRule.FixedCapitalRatio,
                ETraderVolumeRule.FixedAmount,
                ETraderVolumeRule.Lever,
                ETraderVolumeRule.UserDefRatio
            };
        }

        /// <summary>
        /// The full futures rule set: the plain rules, then the group rules whose sub-rules
        /// GetFutureVolumeRules2 lists.
        /// </summary>
        public static List<ETraderVolumeRule> GetValues()
        {
            // Five plain rules plus five group rules give ten entries, with the plain ones first
            // and in the order shown.
            var rules = GetFutureVolumeRules();
            rules.AddRange(new[]
            {
                ETraderVolumeRule.OverWeightByPercent,
                ETraderVolumeRule.UnderWeightByPercent,
                ETraderVolumeRule.BackhandByPercent,
                ETraderVolumeRule.Adjust,
                ETraderVolumeRule.AdjustAcc
            });
            return rules;
        }

        /// <summary>
        /// The stock order rules, then the group rules whose sub-rules GetStockVolumeRules2 lists.
        /// </summary>
        public static List<ETraderVolumeRule> GetStockVolumeRules()
        {
            // Cast is needed because GetStockOrderRules returns an Array. The result is the four
            // stock rules followed by Adjust and AdjustAcc, six in all.
            var rules = GetStockOrderRules().Cast<ETraderVolumeRule>().ToList();
            rules.Add(ETraderVolumeRule.Adjust);
            rules.Add(ETraderVolumeRule.AdjustAcc);
            return rules;
        }

        /// <summary>
        /// The sub-rules of a futures group rule: those GetFutureVolumeRuleBy2 maps onto it.
        /// </summary>
        public static List<ETraderVolumeRule> GetFutureVolumeRules2(ETraderVolumeRule rule)
        {
            // Tests every enum value. The rule itself is left out because the default branch maps
            // any unlisted rule onto itself. For UnderWeightByPercent this gives the three
            // AvailableClose rules and the three UnderWeightByPercent variants, in the enum's
            // value order. For a rule that nothing else maps onto, such as Lever, the list is
            // empty.
            return Enum.GetValues(typeof(ETraderVolumeRule)).Cast<ETraderVolumeRule>()
                .Where(x => x != rule && GetFutureVolumeRuleBy2(x) == rule).ToList();
        }

        /// <summary>
        /// The sub-rules of a stock group rule: those GetStockVolumeRuleBy2 maps onto it.
        /// </summary>
        public static List<ETraderVolumeRule> GetStockVolumeRules2(ETraderVolumeRule rule)
        {
            // The same scan with the stock map. Adjust yields AdjustByPosition, AdjustByLever,
            // AdjustByTotalMarket and AdjustByCustom, and AdjustAcc yields its three stock
            // variants, each in the enum's value order.
            return Enum.GetValues(typeof(ETraderVolumeRule)).Cast<ETraderVolumeRule>()
                .Where(x => x != rule && GetStockVolumeRuleBy2(x) == rule).ToList();
        }

        // 期货单合成双的时候
        public static ETraderVolumeRule GetFutureVolumeRuleBy2(ETraderVolumeRule rule)
        {
            // Folds a futures sub-rule onto its group rule and returns any other rule unchanged,
            // so a group rule maps to itself. The AvailableClose rules join the
            // UnderWeightByPercent group, and AdjustByCustom and AdjustAccByCustom belong to
            // Adjust and AdjustAcc.
            switch (rule)
            {
                case ETraderVolumeRule.AvailableCloseNet:
                case ETraderVolumeRule.AvailableCloseLong:
                case ETraderVolumeRule.AvailableCloseShort:
                    return ETraderVolumeRule.UnderWeightByPercent;

                case ETraderVolumeRule.OverWeightByPercentNet:
                case ETraderVolumeRule.OverWeightByPercentLong:
                case ETraderVolumeRule.OverWeightByPercentShort:
                    return ETraderVolumeRule.OverWeightByPercent;

                case ETraderVolumeRule.UnderWeightByPercentNet:
                case ETraderVolumeRule.UnderWeightByPercentLong:
                case ETraderVolumeRule.UnderWeightByPercentShort:
                    return ETraderVolumeRule.UnderWeightByPercent;

                case ETraderVolumeRule.BackhandByPercentNet:
                case ETraderVolumeRule.BackhandByPercentLong:
                case ETraderVolumeRule.BackhandByPercentShort:
                    return ETraderVolumeRule.BackhandByPercent;

                case ETraderVolumeRule.AdjustByNetPosition:
                case ETraderVolumeRule.AdjustByNetPositionLong:
                case ETraderVolumeRule.AdjustByNetPositionShort:
                case ETraderVolumeRule.AdjustByNetLever:
                case ETraderVolumeRule.AdjustByNetLeverLong:
                case ETraderVolumeRule.AdjustByNetLeverShort:
                case ETraderVolumeRule.AdjustByRiskRatio:
                case ETraderVolumeRule.AdjustByDeposit:
                case ETraderVolumeRule.AdjustByTotalMarket:
                case ETraderVolumeRule.AdjustByMarketLong:
                case ETraderVolumeRule.AdjustByMarketShort:
                case ETraderVolumeRule.AdjustByCustom:
                    return ETraderVolumeRule.Adjust;

                case ETraderVolumeRule.AdjustAccByMargin:
                case ETraderVolumeRule.AdjustAccByRisk:
                case ETraderVolumeRule.AdjustAccByTotalMarket:
                case ETraderVolumeRule.AdjustAccByCustom:
                    return ETraderVolumeRule.AdjustAcc;
                default:
                    return rule;
            }
        }

        public static ETraderVolumeRule GetStockVolumeRuleBy2(ETraderVolumeRule rule)
        {
            // The stock map is narrower. Rules such as AdjustByNetPosition, AdjustByDeposit,
            // AdjustAccByMargin and the percent variants aren't listed, so they map to themselves
            // and have no group here. AdjustByPosition, AdjustByLever and AdjustAccByLever appear
            // only in this map.
            switch (rule)
            {
                case ETraderVolumeRule.AdjustByPosition:
                case ETraderVolumeRule.AdjustByLever:
                case ETraderVolumeRule.AdjustByTotalMarket:
                case ETraderVolumeRule.AdjustByCustom:
                    return ETraderVolumeRule.Adjust;

                case ETraderVolumeRule.AdjustAccByLever:
                case ETraderVolumeRule.AdjustAccByTotalMarket:
                case ETraderVolumeRule.AdjustAccByCustom:
                    return ETraderVolumeRule.AdjustAcc;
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
            // Two decimals for every rule that RuleType doesn't class as Volume, none for volume
            // rules. Lever gives 2 and FixedAmount gives 2, while UserDefVolume falls to
            // RuleType's default Volume and gives 0.
            return rule.IsLeverOrRadio() ? 2 : 0;
        }

        /// <summary>
        /// 判断是否是比例或者杠杆【非手】
        /// </summary>
        public static bool IsLeverOrRadio(this ETraderVolumeRule rule)
        {
            // Amount rules such as FixedAmount also count here, since the only test is that
            // RuleType isn't Volume.
            return !rule.IsVolume();
        }

        /// <summary>
        /// 判断是否是资金比例
        /// </summary>
        public static bool IsRatio(this ETraderVolumeRule rule)
        {
            // FixedCapitalRatio, AdjustByRiskRatio and AdjustAccByRisk map to RiskRatio and so
            // count; Lever and FixedAmount don't.
            var ruleType = rule.RuleType();
            // Ratio and RiskRatio both count, though they offer different presets.
            return ruleType == ETraderVolumeRuleType.Ratio || ruleType == ETraderVolumeRuleType.RiskRatio;
        }

        /// <summary>
        /// 模式一、模式二_下单界面_数值输入框.指定手数描述
        /// </summary>
        /// <param name="rule"></param>
        /// <returns></returns>
        public static bool IsVolume(this ETraderVolumeRule rule)
        {
            // Volume is RuleType's default branch, so any rule not listed there counts, such as
            // UserDefVolume, AdjustByNetPosition, AdjustByPosition, Custom and AdjustByCustom.
            return rule.RuleType() == ETraderVolumeRuleType.Volume;
        }

        public static bool IsAnyCustom(this ETraderVolumeRule rule)
        {
            // The plain Custom rule plus the two custom adjust sub-rules; IsAdjustCustom below
            // drops the plain one.
            return rule == ETraderVolumeRule.Custom ||
                   rule == ETraderVolumeRule.AdjustByCustom ||
                   rule == ETraderVolumeRule.AdjustAccByCustom;
        }
        public static bool IsAdjustCustom(this ETraderVolumeRule rule)
        {
            return rule == ETraderVolumeRule.AdjustByCustom ||
                   rule == ETraderVolumeRule.AdjustAccByCustom;
        }
        public static bool IsAdjustRoot(this ETraderVolumeRule rule)
        {
            // True only for the two adjust group roots, not for their sub-rules.
            return rule == ETraderVolumeRule.Adjust ||
                   rule == ETraderVolumeRule.AdjustAcc;
        }

        public static bool IsAdjustAcc(this ETraderVolumeRule rule)
        {
            // A range test on the enum's numeric values. Every value from AdjustAcc through
            // AdjustAccByCustom, inclusive, counts, so the result relies on the enum keeping those
            // members together and in that order.
            return ETraderVolumeRule.AdjustAcc <= rule &&
                   rule <= ETraderVolumeRule.AdjustAccByCustom;
        }

        public static bool IsIgnoreCode(this ETraderVolumeRule rule)
        {
            // Starts at the same value as IsAdjustAcc but ends at AdjustAccByTotalMarket, so the
            // result again depends on the enum's numeric order.
            return ETraderVolumeRule.AdjustAcc <= rule &&
                   rule <= ETraderVolumeRule.AdjustAccByTotalMarket;
        }

        public static ETraderVolumeRuleType RuleType(this ETraderVolumeRule rule)
        {
            // Sorts a rule into one of five kinds that the checks above and TypeDescArray work
            // from, with anything unlisted falling to Volume. For example, Lever and the net-lever
            // variants are Lever, the percent and available-quantity rules are Ratio,
            // FixedCapitalRatio is RiskRatio, and FixedAmount and MarketValue are Amount.
            switch (rule)
            {
                case ETraderVolumeRule.Lever:
                case ETraderVolumeRule.AdjustByNetLever:
                case ETraderVolumeRule.AdjustByNetLeverLong:
                case ETraderVolumeRule.AdjustByNetLeverShort:
                case ETraderVolumeRule.AdjustByLever:
                case ETraderVolumeRule.AdjustAccByLever:
                    return ETraderVolumeRuleType.Lever;

                case ETraderVolumeRule.UserDefRatio:
                case ETraderVolumeRule.UserPosRatio:
                case ETraderVolumeRule.AvailableOpenVolume:
                case ETraderVolumeRule.AvailableCloseNet:
                case ETraderVolumeRule.AvailableCloseLong:
                case ETraderVolumeRule.AvailableCloseShort:
                case ETraderVolumeRule.AvailableBuyVolume:
                case ETraderVolumeRule.AvailableSellVolume:
                case ETraderVolumeRule.AvailableFunds:
                case ETraderVolumeRule.OverWeightByPercent:
                case ETraderVolumeRule.OverWeightByPercentNet:
                case ETraderVolumeRule.OverWeightByPercentLong:
                case ETraderVolumeRule.OverWeightByPercentShort:
                case ETraderVolumeRule.UnderWeightByPercent:
                case ETraderVolumeRule.UnderWeightByPercentNet:
                case ETraderVolumeRule.UnderWeightByPercentLong:
                case ETraderVolumeRule.UnderWeightByPercentShort:
                case ETraderVolumeRule.BackhandByPercent:
                case ETraderVolumeRule.BackhandByPercentNet:
                case ETraderVolumeRule.BackhandByPercentLong:
                case ETraderVolumeRule.BackhandByPercentShort:
                    return ETraderVolumeRuleType.Ratio;

                case ETraderVolumeRule.FixedCapitalRatio:
                case ETraderVolumeRule.AdjustByRiskRatio:
                case ETraderVolumeRule.AdjustAccByRisk:
                    return ETraderVolumeRuleType.RiskRatio;

                case ETraderVolumeRule.FixedAmount:
                case ETraderVolumeRule.MarketValue:
                case ETraderVolumeRule.Equity:
                case ETraderVolumeRule.AdjustByDeposit:
                case ETraderVolumeRule.AdjustByTotalMarket:
                case ETraderVolumeRule.AdjustByMarketLong:
                case ETraderVolumeRule.AdjustByMarketShort:
                case ETraderVolumeRule.AdjustAccByMargin:
                case ETraderVolumeRule.AdjustAccByTotalMarket:
                    return ETraderVolumeRuleType.Amount;
                default:
                    return ETraderVolumeRuleType.Volume;
            }
        }

        public static bool EnablePsType(this ETraderVolumeRule rule)
        {
            // Returns false for two numeric ranges of the enum, AvailableCloseVolume through
            // AvailableSellVolume and OverWeightByPercent through AdjustAccByCustom, and true for
            // every other value. Like the other range tests, it depends on the enum's numeric
            // order.
            if ((ETraderVolumeRule.AvailableCloseVolume <= rule &&
                 rule <= ETraderVolumeRule.AvailableSellVolume) ||
                (ETraderVolumeRule.OverWeightByPercent <= rule &&
                 rule <= ETraderVolumeRule.AdjustAccByCustom))
            {
                return false;
            }

            return true;
        }

        public static string OrderDesc(this ETraderVolumeRule rule)
        {
            // Gives the action label for a rule. A group root and its sub-rules share one label,
            // Custom has its own, and everything else gets the generic order label. The
            // AvailableClose rules are grouped under UnderWeightByPercent by
            // GetFutureVolumeRuleBy2, but they aren't listed here and so get the generic label.
            switch (rule)
            {
                case ETraderVolumeRule.OverWeightByPercent:
                case ETraderVolumeRule.OverWeightByPercentNet:
                case ETraderVolumeRule.OverWeightByPercentLong:
                case ETraderVolumeRule.OverWeightByPercentShort:
                    return "加仓";

                case ETraderVolumeRule.UnderWeightByPercent:
                case ETraderVolumeRule.UnderWeightByPercentNet:
                case ETraderVolumeRule.UnderWeightByPercentLong:
                case ETraderVolumeRule.UnderWeightByPercentShort:
                    return "减仓";

                case ETraderVolumeRule.BackhandByPercent:
                case ETraderVolumeRule.BackhandByPercentNet:
                case ETraderVolumeRule.BackhandByPercentLong:
                case ETraderVolumeRule.BackhandByPercentShort:
                    return "反手";

                case ETraderVolumeRule.Adjust:
                case ETraderVolumeRule.AdjustByNetPosition:
                case ETraderVolumeRule.AdjustByNetPositionLong:
                case ETraderVolumeRule.AdjustByNetPositionShort:
                case ETraderVolumeRule.AdjustByPosition:
                case ETraderVolumeRule.AdjustByNetLever:
                case ETraderVolumeRule.AdjustByNetLeverLong:
                case ETraderVolumeRule.AdjustByNetLeverShort:
                case ETraderVolumeRule.AdjustByLever:
                case ETraderVolumeRule.AdjustByRiskRatio:
                case ETraderVolumeRule.AdjustByDeposit:
                case ETraderVolumeRule.AdjustByTotalMarket:
                case ETraderVolumeRule.AdjustByMarketLong:
                case ETraderVolumeRule.AdjustByMarketShort:
                case ETraderVolumeRule.AdjustByCustom:
                    return "合约调仓至";

                case ETraderVolumeRule.AdjustAcc:
                case ETraderVolumeRule.AdjustAccByMargin:
                case ETraderVolumeRule.AdjustAccByRisk:
                case ETraderVolumeRule.AdjustAccByLever:
                case ETraderVolumeRule.AdjustAccByTotalMarket:
                case ETraderVolumeRule.AdjustAccByCustom:
                    return "账户调仓至";

                case ETraderVolumeRule.Custom:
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
            // Only these two rules count; FixedAmount and MarketValue, though Amount rules, return
            // false.
            return rule == ETraderVolumeRule.FixedCapitalRatio || rule == ETraderVolumeRule.Lever;
        }

        public static Tuple<EStockRatioType, string, bool>[] TypeDescArray(this ETraderVolumeRuleType ruleType, bool isStock)
        {
            // Returns the preset choices for one rule kind as (preset, label, flag) tuples. Each
            // array has exactly one entry whose flag is true, such as 0.3倍 for Lever and 100% for
            // Ratio. isStock matters only in the default branch.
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
                    // Labels and presets line up through Value: NumRatioType5 reads 20% and Value
                    // gives 20, and NumRatioType2 reads 50% and gives 50.
                    return new Tuple<EStockRatioType, string, bool>[]
                    {
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.NumRatioType10, "10%", false),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.NumRatioType5, "20%", false),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.NumRatioType30, "30%", false),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.NumRatioType2, "50%", false),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.NumRatioTypeAll, "100%", true),
                    };

                case ETraderVolumeRuleType.RiskRatio:
                    // The 1% entry uses NumRatioType1, which Value doesn't list, so it reaches
                    // Value's default of 1 and still matches its label.
                    return new Tuple<EStockRatioType, string, bool>[]
                    {
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.NumRatioType1, "1%", false),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.NumRatioType10, "10%", true),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.NumRatioType30, "30%", false),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.NumRatioType2, "50%", false),
                    };

                case ETraderVolumeRuleType.Amount:
                    // Amount100 is labelled 100万元 and Value gives 1,000,000, so each 万 in these
                    // labels stands for 10,000.
                    return new Tuple<EStockRatioType, string, bool>[]
                    {
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.Amount1, "1万元", false),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.Amount10, "10万元", false),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.Amount50, "50万元", false),
                        new Tuple<EStockRatioType, string, bool>(EStockRatioType.Amount100, "100万元", true),
                    };

                default:
                    // Volume and any other kind not handled above land here; isStock picks both
                    // the unit and the preset sizes.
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

                    // Futures presets. Volume1 isn't listed in Value, so its default of 1 gives
                    // the single lot that this label shows.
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
            // Turns a preset into its number. The same number can serve different kinds, as
            // NumRatioTypeAll and Volume100 both give 100, and any unlisted preset gives 1.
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
                    return 1;
            }
        }
        /// <summary>
        /// A rule value with no name turns into its number through ToString, and TryParse accepts
        /// that number, so it passes across unchanged.
        /// </summary>
        public static PlaceOrderRuleType ConvertToNativeRuleType(this ETraderVolumeRule rule)
        {
            // Converts by member name, so both enums must keep matching names; an unknown name
            // falls back to UserDefVolume.
            if (Enum.TryParse(rule.ToString(), out PlaceOrderRuleType etraderRuleType))
            {
                return etraderRuleType;
            }
            return PlaceOrderRuleType.UserDefVolume;
        }
        public static ETraderVolumeRule ConvertToTraderVolumeRule(this PlaceOrderRuleType rule)
        {
            // The reverse mapping, also by matching name. A value with no counterpart gives
            // Unknown rather than a sizing rule.
            if (Enum.TryParse(rule.ToString(), out ETraderVolumeRule etraderRuleType))
            {
                return etraderRuleType;
            }
            return ETraderVolumeRule.Unknown;
        }
    }
}
