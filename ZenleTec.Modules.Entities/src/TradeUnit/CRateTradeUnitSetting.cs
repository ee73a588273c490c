/*
 * Pairs a trade unit ID with a rate for a personal-follow unit; the copy constructor chains to
 * UnitNameBaseModel to copy the inherited name fields.
 */
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 个人跟随机会操作单元设置
    /// </summary>
    public class CRateTradeUnitSetting : UnitNameBaseModel
    {
        public CRateTradeUnitSetting(){}
        public CRateTradeUnitSetting(CRateTradeUnitSetting src) : base(src)
        {
            nTradeUnitID = src.nTradeUnitID;
            Rate = src.Rate;
        }

        [XmlAttribute]
        public int nTradeUnitID { get; set; }

        [XmlAttribute]
        public double Rate { get; set; }
    }
}
