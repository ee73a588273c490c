/*
 * XML root "StockSelect" with an edition number and the plans listed under PlanList/PlanItem. Each
 * plan's model is excluded from XML.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace BriviVik.Modules.Model
{
    [Serializable]
    [XmlRoot("StockSelect")]
    public class StockSelectPlanConfig
    {
        [XmlAttribute]
        public long Edition { get; set; }


        [XmlArray("PlanList")]
        [XmlArrayItem("PlanItem")]
        public List<CSelectStockPlanSetting> Plans { get; set; } = new List<CSelectStockPlanSetting>();
    }
}
