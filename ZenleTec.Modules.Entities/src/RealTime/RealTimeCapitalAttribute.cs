/*
 * XML-serializable settings for a real-time capital view. It holds a volume-display flag, an
 * interval defaulting to 5000, and a list of trade units. Each trade unit has a weight and a list
 * of goods entries identified by Flag.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.RealTime
{
    public class RealTimeCapitalAttribute
    {
        [XmlAttribute]
        public bool IsShowVol { get; set; } = true;

        [XmlAttribute]
        public int Internal { get; set; } = 5000;

        /// <summary>
        /// Written as a Units element with one U child per unit. The nested classes have no XML
        /// attributes, so their properties are written as child elements.
        /// </summary>
        [XmlArray(ElementName = "Units")]
        [XmlArrayItem("U")]
        public List<RealTimeCapitalTradeUnitAtrribute> TradeUnitList { get; set; } = new List<RealTimeCapitalTradeUnitAtrribute>();
    }

    public class RealTimeCapitalTradeUnitAtrribute
    {
        public string RefUnitID { get; set; }
        public string Desc { get; set; }
        /// <summary>
        /// The default of 1 stays in place when the XML has no Weight element.
        /// </summary>
        public double Weight { get; set; } = 1;
        public List<RealTimeCapitalGoodsAttribute> CapitalGoodsList { get; set; } = new List<RealTimeCapitalGoodsAttribute>();
    }

    public class RealTimeCapitalGoodsAttribute
    {
        /// <summary>
        /// 品种代码
        /// </summary>
        public string Flag { get; set; }
        public string Desc { get; set; }
    }
}
