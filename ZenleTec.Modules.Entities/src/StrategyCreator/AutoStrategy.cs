/*
 * Holds the rule model for generated strategies and the argument bundles used while creating units
 * from trading patterns. CStrategyCreatorConditionRuleSet groups order-mode rule sets (SetItems)
 * and trade settings (TradeSettingItems) under one market type. It carries XmlSerializer
 * attributes and can be copied element by element through the element types' copy constructors.
 * Trade settings added through AddTradeSettingItem take the rule set's market type. The other
 * classes are settable property bags; only BatchRecreateArgs has a constructor with logic.
 */
using System.Collections.Generic;
using System.Linq;
using torsafen;
using torsafen.FutureBiz;
using BriviVik.Modules.Entities;
using System.Xml.Serialization;
using CyvaNix.Common;
using BriviVik.Entities;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Entities.StrategyCreator
{
    /// <summary>
    /// 单元策略条件规则集合
    /// </summary>
    public class CStrategyCreatorConditionRuleSet
    {
        /// <summary>
        /// A new set starts on the futures market with both lists empty, so callers can add or
        /// enumerate right away.
        /// </summary>
        public CStrategyCreatorConditionRuleSet()
        {
            MarketType = EStrategyCreatorMarketType.Future;

            SetItems = new List<COrderTradeSettingSet>();
            TradeSettingItems = new List<COrderTradeSetting>();
        }

        /// <summary>
        /// 指定市场类型构造
        /// </summary>
        /// <param name="type"></param>
        public CStrategyCreatorConditionRuleSet(EStrategyCreatorMarketType type)
            : this()
        {
            // The chained constructor has already set Future; this assignment overrides it with
            // the requested type.
            MarketType = type;
        }

        /// <summary>
        /// 深度复制
        /// </summary>
        /// <param name="src"></param>
        public CStrategyCreatorConditionRuleSet(CStrategyCreatorConditionRuleSet src)
        {
            // Does not chain to this(), so it creates both lists itself. Each element is rebuilt
            // with its own copy constructor, and trade settings go through AddTradeSettingItem so
            // they carry the copied MarketType.
            MarketType = src.MarketType;
            SetItems = new List<COrderTradeSettingSet>();
            foreach (COrderTradeSettingSet settingset in src.SetItems)
            {
                SetItems.Add(new COrderTradeSettingSet(settingset));
            }
            TradeSettingItems = new List<COrderTradeSetting>();
            foreach (COrderTradeSetting setting in src.TradeSettingItems)
            {
                AddTradeSettingItem(new COrderTradeSetting(setting));
            }
        }

        /// <summary>
        /// 策略记录集合(初始化多开/多平/初始化空开/空平/变价多开/多平/变价空开/空平)
        /// </summary>
        [XmlArray("SetItems")]
        [XmlArrayItem("SetItem")]
        public List<COrderTradeSettingSet> SetItems { get; set; }

        /// <summary>
        /// 交易设置记录集合(单个对象代表以开/平多空/时段/有效/无效/K线应用/报单设计/价格设计)
        /// </summary>
        [XmlArray("TradeSettingItems")]
        [XmlArrayItem("TradeSettingItem")]
        public List<COrderTradeSetting> TradeSettingItems { get; set; }


        /// <summary>
        /// 添加交易设置项
        /// </summary>
        /// <param name="item"></param>
        public void AddTradeSettingItem(COrderTradeSetting item)
        {
            // Changes the passed item itself so every setting added here shares the set's market
            // type. Items added straight to TradeSettingItems, or present before MarketType is
            // later changed, are not adjusted.
            if (item.MarketType != MarketType)
            {
                item.MarketType = MarketType;
            }

            TradeSettingItems.Add(item);
        }

        /// <summary>
        /// 获取条件规则设置
        /// </summary>
        /// <param name="changMode"></param>
        /// <returns></returns>
        public COrderTradeSettingSet GetRuleSetting(NativeOrderChangeMode changMode)
        {
            // Returns the first rule set whose OrderMode matches, or null when none does; if
            // several sets share a mode, the earlier one wins.
            return SetItems.FirstOrDefault(c => c.OrderMode == changMode);
        }

        /// <summary>
        /// 市场类型:期货/股票
        /// </summary>
        [XmlAttribute]
        public EStrategyCreatorMarketType MarketType { get; set; }

        /// <summary>
        /// 获取相关指标、公式代码
        /// </summary>
        /// <param name="lsFuncs"></param>
        /// <param name="lsFormulars"></param>
        public void GetRelativeFuncAndFormularCodes(out List<string> lsFuncs, out List<string> lsFormulars)
        {
            // Both out lists are created fresh on every call. They are filled through each value's
            // CheckRelativeFuncAndFormularCode, first from the left and right condition values of
            // every rule set, then from the price, left and right values of every trade setting.
            // Null values are skipped.
            lsFuncs = new List<string>();
            lsFormulars = new List<string>();
            foreach (COrderTradeSettingSet orderSet in SetItems)
            {
                foreach (var conditon in orderSet.ConditionItems)
                {
                    conditon.LeftValue?.CheckRelativeFuncAndFormularCode(lsFuncs, lsFormulars);
                    conditon.RightValue?.CheckRelativeFuncAndFormularCode(lsFuncs, lsFormulars);
                }
            }

            foreach (var tradeSeting in TradeSettingItems)
            {
                tradeSeting.PriceValue?.CheckRelativeFuncAndFormularCode(lsFuncs, lsFormulars);
                tradeSeting.LeftValue?.CheckRelativeFuncAndFormularCode(lsFuncs, lsFormulars);
                tradeSeting.RightValue?.CheckRelativeFuncAndFormularCode(lsFuncs, lsFormulars);
            }
        }
    }

    /// <summary>
    /// Carries everything needed to create one investment unit from a trading pattern, plus the
    /// service response and the created unit, as settable properties with no checks.
    /// </summary>
    public class CreateUnitParams
    {
        /// <summary>
        /// 交易形态的周期品种
        /// </summary>
        public CPatternItem PatternItem { get; set; }

        /// <summary>
        /// 交易形态的设置集合
        /// </summary>
        public CPatternSet PatternSet { get; set; }

        /// <summary>
        /// 投资单元的数据范围
        /// </summary>
        public DataRangeSetting DataRange { get; set; }

        /// <summary>
        /// 交易形态对应投资单元的标题名称
        /// </summary>
        public string GoodsName { get; set; }

        /// <summary>
        /// 交易形态的策略
        /// </summary>
        public List<ZenleTec.Modules.Entities.Tactic.CTacticSetting> Tactics { get; set; }

        /// <summary>
        /// 客户端历史挂单数据(来源：客户端历史单元数据 | url api)
        /// </summary>
        public List<PlaceOrder> AccountOrders { get; set;}

        /// <summary>
        /// 是否应用交易规则
        /// </summary>
        public bool EnableTradeRule { get; set; }

        /// <summary>
        /// 是否忽略历史挂单
        /// </summary>
        public bool IgnoreHistory { get; set; }

        /// <summary>
        /// 开仓手数规则(固定手数/固定资金)
        /// </summary>
        public ETraderVolumeRule PlaceOrderRuleType { get; set; }

        /// <summary>
        /// 开仓最大手数/固定手数
        /// </summary>
        public double PlaceOrderRuleValue { get; set; }

        /// <summary>
        /// 交易形态的账户设置
        /// </summary>
        public MobilePatternOrderRequestDataItem MobileOrderData { get; set; }

        /// <summary>
        /// 交易形态的服务返回
        /// </summary>
        public MobilePatternOrderResponseBody Response { get; set; }

        /// <summary>
        /// 创建的投资单元
        /// </summary>
        public PatternUnitModel PatternUnit { get; set; }
    }

    /// <summary>
    /// Arguments for creating a temporary unit from a pattern, with no defaults set, so every list
    /// starts null until a caller assigns it.
    /// </summary>
    public class CreateTmpUnitParams
    {
        /// <summary>
        /// 交易形态的品种
        /// </summary>
        public CPatternItem PatternItem { get; set; }

        /// <summary>
        /// 交易形态的形态集合
        /// </summary>
        public CPatternSet PatternSet { get; set; }

        /// <summary>
        /// 交易形态的创建品种/形态
        /// </summary>
        public GoodsSettingModel GoodsSetting { get; set; }
        /// <summary>
        /// Several goods settings, held beside the single GoodsSetting above.
        /// </summary>
        public List<GoodsSettingModel> GoodsSettings { get; set; }

        /// <summary>
        /// 交易形态的策略组配置
        /// </summary>
        public CTacticTradeSetting TacticTradeSetting { get; set; }

        /// <summary>
        /// Tactic settings used when building the temporary unit.
        /// </summary>
        public List<ZenleTec.Modules.Entities.Tactic.CTacticSetting> Tactics { get; set; }

        /// <summary>
        /// Account bindings the temporary unit is created for.
        /// </summary>
        public List<CTradeUnitAccountBinding> AccountBindings { get; set; }

        /// <summary>
        /// 是否应用交易规则
        /// </summary>
        public bool EnableTradeRule { get; set; }

        /// <summary>
        /// 是否忽略历史未成交挂单(现价下单)
        /// </summary>
        public bool IgnoreHistory { get; set; }

        /// <summary>
        /// 是否存在成功的投资单元返回
        /// </summary>
        public bool isHaveSuccessed { get; set; }
    }

    /// <summary>
    /// Arguments of a one-click pattern order. form is typed as object, so a reader must cast it
    /// back to whatever type the caller stored.
    /// </summary>
    public class CreateTmpPatternOrderParams
    {
        /// <summary>
        /// 一键报单的交易形态项
        /// </summary>
        public CPatternItem patternItem { get; set; }

        /// <summary>
        /// 一键报单的交易形态策略项(参数、应用合约、点差)
        /// </summary>
        public CPatternCreatorItem createItem { get; set; }

        /// <summary>
        /// 一键报单的定制账户
        /// </summary>
        public object form { get; set; }

        /// <summary>
        /// 一键报单的交易规则
        /// </summary>
        public bool bTradeRule { get; set; }

        /// <summary>
        /// 一键报单的历史挂单
        /// </summary>
        public bool bIgnoreHistory { get; set; }

        /// <summary>
        /// 一键报单的投资账户
        /// </summary>
        public List<ZenleTec.Modules.Entities.TradeUnit.CTradeUnitAccountBinding> SelectAccounts { get; set; }
    }

    /// <summary>
    /// Arguments for initializing a pattern model; Inited records whether they have been applied or
    /// are still being held.
    /// </summary>
    public class ModelInitPatternParams
    {
        /// <summary>
        /// 交易形态数据库的品种
        /// </summary>
        public CPatternItem PatternItem { get; set; }

        /// <summary>
        /// 交易形态数据库的品种/周期组
        /// </summary>
        public CPatternCreatorItem PatternCreatorItem { get; set; }

        /// <summary>
        /// 交易形态数据库的策略列表
        /// </summary>
        public List<ZenleTec.Modules.Entities.Tactic.CTacticSetting> TacticSettings { get; set; }

        /// <summary>
        /// 当策略未初始化，需先暂存ModelInitPatternParams对象
        /// </summary>
        public bool Inited { get; set; }
    }

    /// <summary>
    /// 批量重新生成参数
    /// </summary>
    public class BatchRecreateArgs
    {
        /// <summary>
        /// Keeps the caller's list as SrcItems by reference, without copying it, and starts with
        /// empty success and error lists for the batch to fill.
        /// </summary>
        public BatchRecreateArgs(List<CPatternItem> items)
        {
            SrcItems = items;
            SuccessItems = new List<CPatternItem>();
            ErrorMsgs = new List<string>();
        }
        /// <summary>
        /// 源数据
        /// </summary>
        public List<CPatternItem> SrcItems { get; set; }

        /// <summary>
        /// 更新成功数据
        /// </summary>
        public List<CPatternItem> SuccessItems { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public List<string> ErrorMsgs { get; set; }
    }
}
