/*
 * Holds the list of condition items for one order direction and converts the whole set into the
 * native condition set. The copy constructor rebuilds the item list from the source, and
 * ConvertToNative converts each item in list order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using torsafen;


namespace ZenleTec.Modules.Entities.StrategyCreator
{
    public class COrderTradeSettingSet
    {
        public COrderTradeSettingSet()
        {
            ConditionItems = new List<COrderConditionSetting>();
        }

        /// <summary>
        /// Chains to the parameterless constructor so that ConditionItems is never null.
        /// </summary>
        public COrderTradeSettingSet(NativeOrderChangeMode model):this()
        {
            OrderMode = model;
        }

        /// <summary>
        /// Fills a fresh list with a new COrderConditionSetting built from each source item, so
        /// adding or removing items on the copy does not change the source list.
        /// </summary>
        public COrderTradeSettingSet(COrderTradeSettingSet src)
        {
            OrderMode = src.OrderMode;
            ConditionItems = new List<COrderConditionSetting>();
            foreach(var item in src.ConditionItems)
            {
                ConditionItems.Add(new COrderConditionSetting(item));
            }
        }


        [XmlAttribute]
        public NativeOrderChangeMode OrderMode { get; set; }

        /// <summary>
        /// True for every mode except PC_BuyToCover and PC_SellShort.
        /// </summary>
        [XmlIgnore]
        public bool IsBuy => OrderMode != NativeOrderChangeMode.PC_BuyToCover && OrderMode != NativeOrderChangeMode.PC_SellShort;

        [XmlArray("ConditionItems"), XmlArrayItem("ConditionItem")]
        public List<COrderConditionSetting> ConditionItems { get; set; }

        /// <summary>
        /// Screening replaces OrderMode with PC_OptStock; the order of the converted conditions
        /// follows ConditionItems.
        /// </summary>
        public CNativeOrderConditionSettingSet ConvertToNative(bool bScreenGoods = false)
        {
            return new CNativeOrderConditionSettingSet()
            {
                conditionMode = bScreenGoods ? NativeOrderChangeMode.PC_OptStock : OrderMode,
                conditionSetting = ConditionItems.Select(c => c.ConvertToNative()).ToList()
            };
        }
    }
}
