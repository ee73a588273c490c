/*
 * Pairs a reference ID with a visibility flag; both are written as XML attributes, not as child
 * elements.
 */
using System.Xml.Serialization;
namespace ZenleTec.Modules.Entities.Tactic
{
    public class CTacticLayerDisplaySetting
    {
        [XmlAttribute]
        public string RefID
        {
            get;
            set;
        }

        [XmlAttribute]
        public bool IsShow
        {
            get;
            set;
        }
    }
}
