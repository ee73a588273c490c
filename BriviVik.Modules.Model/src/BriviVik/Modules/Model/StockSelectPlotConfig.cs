/*
 * XML root "StockSelect" holding an edition number and a list of tactic settings, written as
 * TacticList/TacticItem elements and starting empty.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Tactic;

namespace BriviVik.Modules.Model
{
    [Serializable]
    [XmlRoot("StockSelect")]
    public class StockSelectPlotConfig
    {
        [XmlAttribute]
        public long Edition { get; set; }


        [XmlArray("TacticList")]
        [XmlArrayItem("TacticItem")]
        public List<CTacticSetting> TacticList { get; set; } = new List<CTacticSetting>();
    }
}
