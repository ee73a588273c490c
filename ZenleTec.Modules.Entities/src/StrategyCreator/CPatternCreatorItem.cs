/*
 * Holds a pattern's line items and its pattern set as an XML-serializable entity, together with a
 * flag that records whether configuration has been cleared. An instance is built empty, from
 * supplied objects, or as a copy of another instance. Reading LinePairItems finds or creates the
 * NoLineStrategy line, so reading that property can add to LineItems.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.StrategyCreator
{
    /// <summary>
    /// 模式单元
    /// </summary>
    public class CPatternCreatorItem : IStrategyPatternItem
    {
        #region 模式条目
        public CPatternCreatorItem()
        {
            this.LineItems = new List<CStrategyCreatorLineItem>();
            this.PatternSet = new CPatternSet();
           
        }

        /// <summary>
        /// Stores the given list and set as they are, so any later change the caller makes to
        /// either one also shows here.
        /// </summary>
        public CPatternCreatorItem(List<CStrategyCreatorLineItem> lines, CPatternSet ruleSet)
        {
            this.LineItems = lines;
            this.PatternSet = ruleSet;
        }

        /// <summary>
        /// Builds each line through the line item's copy constructor into a fresh list, so adding
        /// or removing lines here leaves the source's list unchanged.
        /// </summary>
        public CPatternCreatorItem(CPatternCreatorItem src)
        {
            this.LineItems = new List<CStrategyCreatorLineItem>();
            foreach (CStrategyCreatorLineItem line in src.LineItems)
            {
                this.LineItems.Add(new CStrategyCreatorLineItem(line));
            }
            this.PatternSet = new CPatternSet(src.PatternSet);
        }


        /// <summary>
        /// 线条集合。
        /// </summary>
        [XmlArray("LineItems")]
        [XmlArrayItem("LineItem")]
        public List<CStrategyCreatorLineItem> LineItems { get; set; }
        /// <summary>
        /// 无线条集合。
        /// </summary>
        [XmlIgnore]
        public List<CStrategyCreatorLinePairItem> LinePairItems
        {
           
            get 
            {
                // Takes the first line whose type is NoLineStrategy and appends a new one if none
                // exists, so a read changes LineItems and what is serialized next.
                CStrategyCreatorLineItem nolineitem = this.LineItems.Where(c => c.LineType == EConditionFunctionType.NoLineStrategy).FirstOrDefault();
                if (nolineitem == null)
                {
                    nolineitem = new CStrategyCreatorLineItem(EConditionFunctionType.NoLineStrategy);
                    LineItems.Add(nolineitem);
                }
                return nolineitem.LinePairItems;
            }
        }

        [XmlElement]
        public CPatternSet PatternSet { get; set; }

        /// <summary>
        /// 配置施放已经清空
        /// </summary>
        [XmlAttribute]
        public bool ConfigCleared{ get; set; }

        public void SetConfigsFlag(bool bConfig)
        {
            // Stores the inverse: SetConfigsFlag(true) leaves ConfigCleared false.
            ConfigCleared = !bConfig;
        }
        #endregion

     }
}
