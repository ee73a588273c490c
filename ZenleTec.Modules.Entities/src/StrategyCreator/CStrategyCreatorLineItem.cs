/*
 * Describes one condition line for the strategy creator: a function type and a list of
 * code/name/author pairs, with XML attributes that lay out how it is serialized. New items start
 * with the Function type unless another is given; the copy constructor builds a new list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.StrategyCreator
{
    public class CStrategyCreatorLineItem
    {
        public CStrategyCreatorLineItem()
        {
            this.LineType = ZenleTec.Modules.Entities.StrategyCreator.EConditionFunctionType.Function;
            this.LinePairItems = new List<ZenleTec.Modules.Entities.StrategyCreator.CStrategyCreatorLinePairItem>();
        }

        public CStrategyCreatorLineItem(ZenleTec.Modules.Entities.StrategyCreator.EConditionFunctionType type)
        {
            this.LineType = type;
            this.LinePairItems = new List<ZenleTec.Modules.Entities.StrategyCreator.CStrategyCreatorLinePairItem>();
        }

        public CStrategyCreatorLineItem(ZenleTec.Modules.Entities.StrategyCreator.CStrategyCreatorLineItem src)
        {
            this.LineType = src.LineType;
            // Only the list is new; it holds the same pair objects as src, so editing a pair
            // changes both items.
            this.LinePairItems = new List<ZenleTec.Modules.Entities.StrategyCreator.CStrategyCreatorLinePairItem>(src.LinePairItems);
        }

        [XmlAttribute]
        public ZenleTec.Modules.Entities.StrategyCreator.EConditionFunctionType LineType { get; set; }

        /// <summary>
        /// Serialized as a LinePairItems element with one LinePairItem child per entry.
        /// </summary>
        [XmlArray("LinePairItems"), XmlArrayItem("LinePairItem")]
        public List<ZenleTec.Modules.Entities.StrategyCreator.CStrategyCreatorLinePairItem> LinePairItems { get; set; }
    }
}
