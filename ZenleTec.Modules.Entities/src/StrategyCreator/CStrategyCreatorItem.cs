/*
 * Serializes with StrategyCreatorItem as the root element and pairs the line items with an order
 * trade rule set. Like the pattern entity, it can be built empty, built from supplied objects kept
 * by reference, or copied from another instance.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.StrategyCreator
{
    #region 创作器
    [XmlRoot("StrategyCreatorItem")]
    public class CStrategyCreatorItem : IStrategyPatternItem
    {
        public CStrategyCreatorItem()
        {
            this.LineItems = new List<CStrategyCreatorLineItem>();
            this.OrderTradeRulerSet = new COrderTradeRulerSet();
        }

        public CStrategyCreatorItem(List<CStrategyCreatorLineItem> lines, COrderTradeRulerSet ruleSet)
        {
            this.LineItems = lines;
            this.OrderTradeRulerSet = ruleSet;
        }

        /// <summary>
        /// Copies each line through the line item's copy constructor and builds a new rule set from
        /// the source's, so the line list is independent of the source.
        /// </summary>
        public CStrategyCreatorItem(CStrategyCreatorItem src)
        {
            this.LineItems = new List<CStrategyCreatorLineItem>();
            foreach (CStrategyCreatorLineItem line in src.LineItems)
            {
                this.LineItems.Add(new CStrategyCreatorLineItem(line));
            }
            this.OrderTradeRulerSet = new COrderTradeRulerSet(src.OrderTradeRulerSet);
        }


        /// <summary>
        /// 线条集合
        /// </summary>
        [XmlArray("LineItems")]
        [XmlArrayItem("LineItem")]
        public List<CStrategyCreatorLineItem> LineItems { get; set; }

        /// <summary>
        /// 交易规则集合
        /// </summary>
        [XmlElement]
        public COrderTradeRulerSet OrderTradeRulerSet { get; set; }
    }
    #endregion
}
