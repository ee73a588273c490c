/*
 * Wraps a trade unit for capital display in one of two ways. It is built either from a
 * TradeUnitModel, copying its ID, RefUnitID and ShowName, or from a bare ID string and a
 * description with no unit attached. It also carries a weight defaulting to 1 and a list of goods
 * capital entries.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Entities.RealTime
{
    public class TradeCapitalUnitModel
    {
        /// <summary>
        /// tradeUnit is dereferenced immediately, so it must not be null.
        /// </summary>
        public TradeCapitalUnitModel(TradeUnitModel tradeUnit)
        {
            this.TradeUnit = tradeUnit;
            this.TradeUnitID = tradeUnit.ID;
            this.RefUnitID = tradeUnit.RefUnitID;
            this.Desc = tradeUnit.ShowName;
        }
        /// <summary>
        /// In this form TradeUnitID is -1 and TradeUnit is null, which sets it apart from units
        /// built from a TradeUnitModel.
        /// </summary>
        public TradeCapitalUnitModel(string tradeunitid,string desc)
        {
            this.TradeUnit = null;
            this.TradeUnitID = -1;
            this.RefUnitID = tradeunitid;
            this.Desc = desc;
        }

        public int TradeUnitID { get; private set; }
        public string RefUnitID { get; private set; }
        public string Desc { get; private set; }
        public TradeUnitModel TradeUnit { get; private set; }

        public double Weight { get; set; } = 1;

        public List<GoodsCapitalModel> CapitalGoodsList { get; set; } = new List<GoodsCapitalModel>();

    }
}
