/*
 * XML root "StockSelect" for the last-used state. It holds an edition number, the full model,
 * three panel widths that default to -1 when absent, the plan name, a strategy display flag and
 * the timer pick settings. The timer pick settings are created up front, so a fresh instance never
 * holds null there.
 */
using System;
using System.Xml.Serialization;

namespace BriviVik.Modules.Model
{
    [Serializable]
    [XmlRoot("StockSelect")]
    public class StockSelectLastConfig
    {
        [XmlAttribute]
        public long Edition { get; set; }


        [XmlElement]
        public StockSelectModel DataModel { get; set; }


        [XmlAttribute]
        public int PlansWidth { get; set; } = -1;


        [XmlAttribute]
        public int GroupsWidth { get; set; } = -1;


        [XmlAttribute]
        public int ResultsWidth { get; set; } = -1;

        [XmlAttribute]
        public string PlanName { get; set; }

        [XmlAttribute]
        public bool IsShowPickStockStrategy { get; set; }


        [XmlElement]
        public StockSelectTimerPickSetting TimerPickSetting { get; set; } = new StockSelectTimerPickSetting();
    }
}
