/*
 * Holds the pricing mode and entry count that conditional orders use, stored as XML attributes.
 * The copy constructor and CopyFrom copy the same two fields; CopyFrom changes this object in
 * place, so anything already holding it sees the new values.
 */
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.StrategyCreator
{
    ///////////////////////////////////////////////////////
    /// <summary>
    /// 条件单交易设置
    /// </summary>
    public class CDefaultOrderTradeSetting
    {
        public CDefaultOrderTradeSetting()
        {
            PriceModel = torsafen.NativePriceMode.FROM_LASTPRICE;
            // Defaults: latest price, and at most 10 stocks entered.
            MaxEntry = 10;
        }

        /// <summary>
        /// src must be non-null; the result is a separate object, so later edits to either do not
        /// affect the other.
        /// </summary>
        public CDefaultOrderTradeSetting(CDefaultOrderTradeSetting src)
        {
            PriceModel = src.PriceModel;
            MaxEntry = src.MaxEntry;
        }

        public void CopyFrom(CDefaultOrderTradeSetting src)
        {
            PriceModel = src.PriceModel;
            MaxEntry = src.MaxEntry;
        }

        // 定价方式
        [XmlAttribute]
        public torsafen.NativePriceMode PriceModel
        {
            get;
            set;
        }

        // 几只股票入场
        [XmlAttribute]
        public uint MaxEntry
        {
            get;
            set;
        }
    }
    ///////////////////////////////////////////////////////
}
