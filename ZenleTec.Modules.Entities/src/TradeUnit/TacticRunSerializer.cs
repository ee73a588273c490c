/*
 * Serves as the XML root for a run setup: three lists of check items stored under Groups,
 * CodeTypes and Goods with short item tags, plus trade settings kept as a string. The lists start
 * empty, so a document missing one of them still gives an empty list rather than null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ZenleTec.Modules.Entities.Tactic;
namespace ZenleTec.Modules.Entities.TradeUnit
{
    [XmlRootAttribute("TacticRunSerializer")]
    public class TacticRunSerializer
    {
        public TacticRunSerializer()
        {
        }

        [XmlArray("Groups")]
        [XmlArrayItem("G")]
        public List<NormalCheckItem> GroupCheckItems { get; set; } = new List<NormalCheckItem>();

        [XmlArray("CodeTypes")]
        [XmlArrayItem("C")]
        public List<NormalCheckItem> CodeTypeCheckItems { get; set; } = new List<NormalCheckItem>();

        [XmlArray("Goods")]
        [XmlArrayItem("G")]
        public List<NormalCheckItem> GoodsCheckItems { get; set; } = new List<NormalCheckItem>();

        [XmlElement]
        public string TradeSettingsXml { get; set; }
    }
}
