/*
 * Defines the XML shape used to save trade units: a root document carrying version attributes, the
 * unit list, a trading-day option, a time model and column settings, plus a record pairing one
 * unit with its save path. The constructors fill the list and models, so a new document serializes
 * with empty content rather than missing elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// Root document holding all trade units; TradingDayOption defaults to Pointed with a value of
    /// 1.
    /// </summary>
    [XmlRootAttribute("TradeUnitSerializer")]
    public class TradeUnitSerializer
    {
        [XmlAttribute]
        public string Version { get; set; }
        [XmlAttribute]
        public bool EnableQuoteEx { get; set; }

        [XmlIgnore]
        public static Version UsedVersion { get; private set; } = new Version(1, 0, 0, 0);

        public TradeUnitSerializer()
        {
            TradeUnits = new List<TradeUnitModel>();
            TimeOptimizeModel = new TradeUnitTimeModel();
        }

        [XmlArray("TradeUnits")]
        [XmlArrayItem("TradeUnit")]
        public List<TradeUnitModel> TradeUnits { get; set; }

        [XmlElement]
        public TradingDayOption TradingDayOption { get; set; } = new TradingDayOption
        {
            SummaryType = EDaySummaryType.Pointed,
            PointedValue = 1,
        };

        [XmlElement]
        public TradeUnitTimeModel TimeOptimizeModel { get; set; }

        [XmlElement]
        public TreeListColumnConfig TreeListColumnConfig { get; set; }

    }

    /// <summary>
    /// Pairs one unit with the path it is saved under.
    /// </summary>
    public class TradeUnitModelSaveInfo
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor; it gives TradeUnit a fresh model.
        /// </summary>
        public TradeUnitModelSaveInfo()
        {
            TradeUnit = new TradeUnitModel();
        }

        public TradeUnitModelSaveInfo(string path, TradeUnitModel unit)
        {
            Path = path;
            TradeUnit = unit;
        }

        [XmlAttribute]
        public string Path { get; set; }

        [XmlElement]
        public TradeUnitModel TradeUnit { get; set; }
    }
}
