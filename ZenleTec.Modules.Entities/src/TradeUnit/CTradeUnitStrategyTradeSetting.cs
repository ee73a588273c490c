/*
 * Groups a strategy trade unit's settings: the virtual account's equity and rate, the list of
 * account bindings and the tactic trade setting. It also holds a back-reference, not serialized,
 * to one of three owner models. The copy constructor deep-copies the settings but leaves every
 * owner reference null. CopyData refreshes the settings of an existing instance and keeps its
 * owner references. A separate small class stores the visibility flags for the virtual account and
 * trade accounts on the position screen.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ZenleTec.Modules.Entities.KChart;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 策略交易单元设置
    /// </summary>
    public class CTradeUnitStrategyTradeSetting
    {
        public CTradeUnitStrategyTradeSetting()
        {
            BaseAccountSetting = new CTradeUnitBaseAccountSetting();
            AccountBindingList = new List<CTradeUnitAccountBinding>();
            TradeSetting = new CTacticTradeSetting();
        }

        /// <summary>
        /// Each owner-specific constructor sets exactly one of TradeUnit, TradeModel or
        /// PatternUnit; the other two stay null.
        /// </summary>
        public CTradeUnitStrategyTradeSetting(TradeUnitModel tradeunit)
            : this()
        {
            TradeUnit = tradeunit;
        }

        public CTradeUnitStrategyTradeSetting(TradeSolutionModel tradeunit)
            : this()
        {
            TradeModel = tradeunit;
        }

        public CTradeUnitStrategyTradeSetting(PatternUnitModel tradeunit)
            : this()
        {
            PatternUnit = tradeunit;
        }

        public CTradeUnitStrategyTradeSetting(CTradeUnitStrategyTradeSetting src)
        {
            BaseAccountSetting = new CTradeUnitBaseAccountSetting(src.BaseAccountSetting);
            AccountBindingList = new List<CTradeUnitAccountBinding>();
            // Each binding is rebuilt through its copy constructor, so the two lists share no
            // binding objects or account IDs.
            foreach (var a in src.AccountBindingList)
            {
                AccountBindingList.Add(new CTradeUnitAccountBinding(a));
            }
            TradeSetting = new CTacticTradeSetting(src.TradeSetting);
        }

        public void CopyData(CTradeUnitStrategyTradeSetting src)
        {
            // TradeSetting is updated in place, with null as the second argument, whereas
            // BaseAccountSetting is replaced by a new object. The binding list keeps its instance
            // but is cleared and refilled with fresh copies.
            TradeSetting.CopyFrom(src.TradeSetting, null);
            BaseAccountSetting = new CTradeUnitBaseAccountSetting(src.BaseAccountSetting);
            AccountBindingList.Clear();
            foreach (var a in src.AccountBindingList)
            {
                AccountBindingList.Add(new CTradeUnitAccountBinding(a));
            }
        }

        /// <summary>
        /// 策略交易单元
        /// </summary>
        [XmlIgnore]
        public TradeUnitModel TradeUnit{ get; set; }
        /// <summary>
        /// 策略方案类
        /// </summary>
        [XmlIgnore]
        public TradeSolutionModel TradeModel { get; set; }
        /// <summary>
        /// 模板交易单元
        /// </summary>
        [XmlIgnore]
        public PatternUnitModel PatternUnit { get; set; }

        /// <summary>
        /// 虚拟账户设置
        /// </summary>
        [XmlElement]
        public CTradeUnitBaseAccountSetting BaseAccountSetting { get; set; }

        /// <summary>
        /// 账户绑定
        /// </summary>
        [XmlArray("BindAccounts")]
        [XmlArrayItem("A")]
        public List<CTradeUnitAccountBinding> AccountBindingList { get; set; }
       
        /// <summary>
        /// 交易设置
        /// </summary>
        [XmlElement]
        public CTacticTradeSetting TradeSetting { get; set; }
    }

    /// <summary>
    /// 虚拟账户设置
    /// </summary>
    public class CTradeUnitBaseAccountSetting
    {
        public CTradeUnitBaseAccountSetting(CTradeUnitBaseAccountSetting src)
        {
            Equity = src.Equity;
            Rate = src.Rate;
        }

        public CTradeUnitBaseAccountSetting()
        {
            // A new virtual account starts with equity 20000000 and rate 1, the same starting
            // capital as CTradeUnitTradeSetting.
            Equity = 20000000;
            Rate = 1;
        }

        /// <summary>
        /// 初始权益
        /// </summary>
        [XmlAttribute] public double Equity { get; set; }
        /// <summary>
        /// 倍率
        /// </summary>
        [XmlAttribute] public double Rate { get; set; }
    }


    //账户持仓设置界面，账户可见性，默认全可见
    public class CPositionManagerAccountVisible
    {
        /// <summary>
        /// Both account kinds are visible by default.
        /// </summary>
        public CPositionManagerAccountVisible()
        {
            BaseAccountVisible = true;
            TradeAccountVisible = true;
        }

        public CPositionManagerAccountVisible(bool bBase, bool bTrade)
        {
            BaseAccountVisible = bBase;
            TradeAccountVisible = bTrade;
        }
        /// <summary>
        /// 虚拟账户是否可见
        /// </summary>
        [XmlAttribute] public bool BaseAccountVisible { get; set; }
        /// <summary>
        /// 其它账户子账户是否可见
        /// </summary>
        [XmlAttribute] public bool TradeAccountVisible { get; set; }
    }
}
