/*
 * Builds a RealTimeCapitalAttribute tree from a RealTimeCapitalUnitModel by copying its top-level
 * settings, then adding one trade-unit attribute per trade unit and one goods attribute per goods
 * entry, in enumeration order.
 */
using DevExpress.XtraTreeList.Columns;
using ZenleTec.Modules.Entities.RealTime;

namespace BriviVik.Modules.TradeUnit.Views
{
    public static class RealTimeCapitalExtension
    {
        public static RealTimeCapitalAttribute ConvertToRealTimeCapitalAttribute(this RealTimeCapitalUnitModel realTimeCapitalUnitModel)
        {
            var realTimeCapitalAttribute = new RealTimeCapitalAttribute { Internal = realTimeCapitalUnitModel.Internal, IsShowVol=realTimeCapitalUnitModel.IsShowVol };
            foreach (var tradeUnit in realTimeCapitalUnitModel.ReadTradeCapitalUnitList())
            {
                var tradeCapitalUnitAtrribute = new RealTimeCapitalTradeUnitAtrribute { RefUnitID = tradeUnit.RefUnitID, Desc = tradeUnit.Desc, Weight = tradeUnit.Weight };
                foreach (var goods in tradeUnit.CapitalGoodsList)
                {
                    // The goods entry's RefGoodsID is stored in Flag on the attribute side, next
                    // to its Desc.
                    tradeCapitalUnitAtrribute.CapitalGoodsList.Add(new RealTimeCapitalGoodsAttribute { Flag = goods.RefGoodsID, Desc = goods.Desc });
                }
                // The unit is appended after its goods list is filled, so TradeUnitList keeps the
                // order of ReadTradeCapitalUnitList.
                realTimeCapitalAttribute.TradeUnitList.Add(tradeCapitalUnitAtrribute);
            }
            return realTimeCapitalAttribute;
        }
    }
}
