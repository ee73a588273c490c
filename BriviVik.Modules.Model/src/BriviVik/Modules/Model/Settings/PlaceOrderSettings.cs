/*
 * Stores order entry preferences: a price type and tick offset for each pricing mode, the rule
 * that sets order quantity, and the last rule and pattern used. Rule values live in RuleSettings
 * and are looked up by the first entry with a matching rule. GetOrderRuleValue and the
 * PlaceOrderRuleValue setter add an entry when none exists, so reading a value can add to the
 * list. IsStock is not serialized but picks the default stored on first read, so set it before
 * reading.
 */
using System.Linq;
using System.Collections.Generic;
using CyvaNix;
using BriviVik.Common;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Model.Settings
{
	/// <summary>报单类设置，包含闪电交易面板和报单面板用到的设置</summary>
	public class PlaceOrderSettings
	{
		/// <summary>成本价买入卖出询闪电下单</summary>
		public PlaceOrderPriceType PlaceOrderPriceType { get; set; }
		/// <summary>成本价+-成本基数，以数量单位为准</summary>
		public int Offset { get; set; }
		/// <summary>追价买入卖出询闪电下单</summary>
		public PlaceOrderPriceType AdjustPlaceOrderPriceType { get; set; }
		/// <summary>追价+-成本基数，以数量单位为准</summary>
		public int AdjustOffset { get; set; }
		/// <summary>触发开仓买入卖出询闪电下单</summary>
		public PlaceOrderPriceType OpenTiggerPlaceOrderPriceType { get; set; }
		/// <summary>触发开仓+-成本基数，以数量单位为准</summary>
		public int OpenTiggerOffset { get; set; }
		/// <summary>触发平仓买入卖出询闪电下单</summary>
		public PlaceOrderPriceType CoverTiggerPlaceOrderPriceType { get; set; }
		/// <summary>触发平仓+-成本基数，以数量单位为准</summary>
		public int CoverTiggerOffset { get; set; }
		/// <summary>最新价+-成本基数，以数量单位为准</summary>
		public int LastPriceOffset { get; set; }
		/// <summary>指定价+-成本基数，以数量单位为准</summary>
		public int AppointPriceOffset { get; set; }
		/// <summary>对手价+-成本基数，以数量单位为准</summary>
		public int OpponentPriceOffset { get; set; }
		/// <summary>挂单价+-成本基数，以数量单位为准</summary>
		public int RestingPriceOffset { get; set; }

		#region 满足以下条件时 为报单量的计算取*操作面板数值*，否则取*报单时按钮的值*：
		//1.若只有一（撤报时默认数量）个单选按钮时，选中的单选按钮的显示是相同的
		//2.通过下单面板点击报单，而非通过快捷报单按钮

		/// <summary>报单量的计算规则</summary>
		public EPlaceOrderNumberType PlaceOrderNumberType { get; set; }

		/// <summary>取得当前报单数量的计算方式</summary>
		public ETraderVolumeRule GetRuleType()
		{
			// LastNumber, or any value other than RuleNumber, returns the last used rule.
			// RuleNumber returns the configured rule.
			return PlaceOrderNumberType != EPlaceOrderNumberType.RuleNumber ? LastPlaceOrderRuleType : PlaceOrderRuleType;
		}

		/// <summary>报单量的计算方式</summary>
		public ETraderVolumeRule PlaceOrderRuleType { get; set; }

		/// <summary>报单量的计算规则对应的数量</summary>
		public double PlaceOrderRuleValue
		{
			// Reading adds a default entry when the current rule has none.
			get { return GetOrderRuleValue(PlaceOrderRuleType); }
			set
			{
				// Updates the first entry for PlaceOrderRuleType, or adds a new one. The value is
				// tied to whichever rule is current, so set PlaceOrderRuleType first.
				var v = RuleSettings.FirstOrDefault(c => c.Rule == PlaceOrderRuleType);
				if (v == null)
				{
					RuleSettings.Add(new PlaceOrderRuleSetting(PlaceOrderRuleType, value));
				}
				else
				{
					v.Value = value;
				}
			}
		}

		#endregion

		[System.Xml.Serialization.XmlIgnore]
		public bool IsStock { get; set; }

		public double GetOrderRuleValue(ETraderVolumeRule rule)
		{
			var v = RuleSettings.FirstOrDefault(c => c.Rule == rule);
			if (v == null)
			{
				// The default is stored as well as returned, so later reads keep it even if
				// IsStock changes.
				var d = getDefaultOrderRuleValue(rule, IsStock);
				RuleSettings.Add(v = new PlaceOrderRuleSetting(rule, d));
			}
			return v.Value;
		}

		private static double getDefaultOrderRuleValue(ETraderVolumeRule rule, bool isStock)
		{
			// Rule kinds map to fixed presets: Lever to Lever_3, Volume to NumRatioTypeAll, Ratio
			// to NumRatioType10 and Amount to Amount100. Any other kind gets Volume1000 for stocks
			// and Volume10 otherwise.
			switch (PlaceOrderRuleTypeList.RuleType(rule))
			{
				case ETraderVolumeRuleType.Lever:
					return PlaceOrderRuleTypeList.Value(EStockRatioType.Lever_3);
				case ETraderVolumeRuleType.Volume:
					return PlaceOrderRuleTypeList.Value(EStockRatioType.NumRatioTypeAll);
				case ETraderVolumeRuleType.Ratio:
					return PlaceOrderRuleTypeList.Value(EStockRatioType.NumRatioType10);
				case ETraderVolumeRuleType.Amount:
					return PlaceOrderRuleTypeList.Value(EStockRatioType.Amount100);
				default:
					return PlaceOrderRuleTypeList.Value(isStock ? EStockRatioType.Volume1000 : EStockRatioType.Volume10);
			}
		}

		public bool LastEnableTradeRule { get; set; }

		public ETraderVolumeRule LastPlaceOrderRuleType { get; set; }

		public double LastPlaceOrderRuleValue { get; set; }

		public bool LastIsAmountWan { get; set; }

		public PlaceOrderPatternSetting LastPatternSetting { get; set; }

		/// <summary>是否用账户自定义倍数</summary>
		public bool UseAccountUserDefMultiple { get; set; }

		/// <summary>是否用基准价重算盈亏价值比</summary>
		public bool UseBenchmarkPrice { get; set; }

		/// <summary>是否用基准权益重算盈亏价值比</summary>
		public bool UseBenchmarkInterests { get; set; }

		/// <summary>
		/// Backing list for rule values. GetOrderRuleValue and PlaceOrderRuleValue add entries to
		/// it.
		/// </summary>
		public List<PlaceOrderRuleSetting> RuleSettings { get; set; } = new List<PlaceOrderRuleSetting>();
	}

	public class PlaceOrderRuleSetting
	{
		public PlaceOrderRuleSetting()
		{
			// Without arguments, an entry starts with rule Unknown and value 1.
			Rule = ETraderVolumeRule.Unknown;
			Value = 1;
		}

		public PlaceOrderRuleSetting(ETraderVolumeRule rule, double value)
		{
			Rule = rule;
			Value = value;
		}

		public ETraderVolumeRule Rule { get; set; }
		public double Value { get; set; }
	}

	public class PlaceOrderPatternSetting
	{
		public PlaceOrderPatternSetting()
		{
			TacticSettings = new List<ZenleTec.Modules.Entities.Tactic.CTacticSetting>();
		}

		public PlaceOrderPatternSetting(ZenleTec.Modules.Entities.StrategyCreator.CPatternItem item, List<ZenleTec.Modules.Entities.Tactic.CTacticSetting> tacticSettings)
		{
			// A null item leaves Name and Auth null and gives an empty TacticSettings list, even
			// when tacticSettings is passed.
			Name = item?.StrategyName;
			Auth = item?.Author;
			if (item != null && tacticSettings != null)
			{
				// Only the list is copied. The CTacticSetting objects inside it are shared with
				// the caller.
				this.TacticSettings = new List<ZenleTec.Modules.Entities.Tactic.CTacticSetting>(tacticSettings);
			}
			else
			{
				this.TacticSettings = new List<ZenleTec.Modules.Entities.Tactic.CTacticSetting>();
			}
		}

		public string Name { get; set; }

		public string Auth { get; set; }

		public List<ZenleTec.Modules.Entities.Tactic.CTacticSetting> TacticSettings { get; set; }
	}
}
