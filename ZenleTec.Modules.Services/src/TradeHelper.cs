/*
 * Computes order prices from quote data and builds native order requests. Each GetSellerPrice and
 * GetBuyerPrice overload takes either a COrderDynicDates snapshot or its separate fields. Each
 * picks a base price by price type, offsets it by MarketStepValue ticks of MinMove, and clamps the
 * result into the band from limit down to limit up. IsLimitUp, IsLimitDown and IsOverLimitDownOrUp
 * are the helpers, and they write their result through the ref price.
 */
using System.ComponentModel.Composition;
using ZenleTec.Services.Authen;
using ZenleTec.Services.Model;
using ZenleTec.Services.Model.AccountRecord;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.Trade;
using ZenleTec.Services.Model.TradeAccount;
using ZenleTec.Modules.Entities.Trade;
using CyvaNix.Common;
using BriviVik.Common;

namespace ZenleTec.Modules.Services
{
    public class TradeHelper
    {
        /// <summary>
        /// When the best bid has reached limit up, price is set to limit up and true is returned;
        /// otherwise price is left as it was.
        /// </summary>
        public static bool IsLimitUp(double buyerprice, double limitupprice, ref double price)
        {
            bool ret = false;

            if (buyerprice >= limitupprice)
            {
                price = limitupprice;
                ret = true;
            }
            
            return ret;
        }

        /// <summary>
        /// Mirror of IsLimitUp: an ask at or below limit down sets price to limit down.
        /// </summary>
        public static bool IsLimitDown(double sellerprice, double limitdownprice, ref double price)
        {
            bool ret = false;

            if (sellerprice <= limitdownprice)
            {
                price = limitdownprice;
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Clamps price into the range from limitdown to limitup. With limits 10 and 8, a price of
        /// 10.5 becomes 10, 7.9 becomes 8, and 9 stays as it is.
        /// </summary>
        public static void IsOverLimitDownOrUp(double limitup, double limitdown, ref double price)
        {
            if (price > limitup)
            {
                price = limitup;
                return;
            }
            else if (price < limitdown)
            {
                price = limitdown;
                return;
            }
        }

        public static bool GetSellerPrice(ELWPriceType OrderType, int MarketStepValue,
            COrderDynicDates OrderDynicDates, double MinMove, out double SellerPrice)
        {
            return GetSellerPrice(OrderType, MarketStepValue, OrderDynicDates.BuyerPrice1, OrderDynicDates.SellerPrice1,
                        OrderDynicDates.LimitUpPrice, OrderDynicDates.LimitDownPrice, OrderDynicDates.LastPrice, MinMove, out SellerPrice);
        }

        public static bool GetBuyerPrice(ELWPriceType OrderType, int MarketStepValue,
            COrderDynicDates OrderDynicDates, double MinMove, out double BuyerPrice)
        {
            return GetBuyerPrice(OrderType, MarketStepValue, OrderDynicDates.BuyerPrice1, OrderDynicDates.SellerPrice1,
                        OrderDynicDates.LimitUpPrice, OrderDynicDates.LimitDownPrice, OrderDynicDates.LastPrice, MinMove, out BuyerPrice);
        }

        public static bool GetSellerPrice(ELWPriceType OrderType, int MarketStepValue,
            double BuyerPrice1, double SellerPrice1, double LimitUpPrice, double LimitDownPrice, double LastPrice,
            double MinMove,
            out double SellerPrice)
        {
            // Starts at 0, so a price type outside the three cases reaches the clamp as 0 and
            // comes out as LimitDownPrice when that is above 0.
            SellerPrice = 0;

            switch (OrderType)
            {
                case ELWPriceType.BidAskPrice:
                    // For BidAskPrice, a bid at limit up gives limit up; otherwise the result is
                    // the ask plus the tick offset. Ask 10.5 with step 2 and MinMove 0.5 gives
                    // 11.5 before clamping.
                    if (!IsLimitUp(BuyerPrice1, LimitUpPrice, ref SellerPrice))
                    {
                        SellerPrice = SellerPrice1;
                        if (MarketStepValue != 0)
                        {
                            SellerPrice = SellerPrice + MarketStepValue * MinMove;
                        }
                    }
                    break;
                case ELWPriceType.LastPrice:
                    // A last price or limit price of zero, within 1e-6, means there is no usable
                    // quote, so false is returned and the out value stays 0.
                    if (NormalCommon.IsZero(LastPrice, 1e-6))
                    {
                        return false;
                    }
                    SellerPrice = LastPrice;
                    SellerPrice = SellerPrice + MarketStepValue * MinMove;
                    break;
                case ELWPriceType.LimitPrice:
                    if (NormalCommon.IsZero(LimitUpPrice, 1e-6))
                    {
                        return false;
                    }
                    SellerPrice = LimitUpPrice;
                    break;
                default:
                    break;
            }

            IsOverLimitDownOrUp(LimitUpPrice, LimitDownPrice, ref SellerPrice);

            return true;
        }

        public static bool GetBuyerPrice(ELWPriceType OrderType, int MarketStepValue,
            double BuyerPrice1, double SellerPrice1, double LimitUpPrice, double LimitDownPrice, double LastPrice,
            double MinMove,
            out double BuyerPrice)
        {
            BuyerPrice = 0;

            switch (OrderType)
            {
                case ELWPriceType.BidAskPrice:
                    // For BidAskPrice, ticks are subtracted from the bid unless the ask is at
                    // limit down: bid 10 with step 2 and MinMove 0.5 gives 9.0.
                    if (!IsLimitDown(SellerPrice1, LimitDownPrice, ref BuyerPrice))
                    {
                        BuyerPrice = BuyerPrice1;
                        BuyerPrice = BuyerPrice - MarketStepValue * MinMove;
                    }
                    break;
                case ELWPriceType.LastPrice:
                    if (NormalCommon.IsZero(LastPrice, 1e-6))
                    {
                        return false;
                    }
                    BuyerPrice = LastPrice;
                    BuyerPrice = BuyerPrice - MarketStepValue * MinMove; ;
                    break;
                case ELWPriceType.LimitPrice:
                    if (NormalCommon.IsZero(LimitDownPrice, 1e-6))
                    {
                        return false;
                    }
                    // LimitPrice takes limit down here, the opposite of GetSellerPrice.
                    BuyerPrice = LimitDownPrice;
                    break;
                default:
                    break;
            }

            IsOverLimitDownOrUp(LimitUpPrice, LimitDownPrice, ref BuyerPrice);

            return true;
        }

        /// <summary>
        /// Always builds a limit-type native order. OrderPrice becomes price, CompetitorPrice goes
        /// into theoryPrice, and the source carries the CreateSource enum's integer value and its
        /// description.
        /// </summary>
        public static torsafen.NativeOrderReq ConvertToNativeOrderReq(GoodsKey Goodskey, InvestorAccountID AccountId,
            torsafen.NativeCloseFlag CloseFlag, torsafen.NativeHedgeFlag HedgeFlag, torsafen.NativeSide Side,
            double OrderPrice, long Volume, ETraderCreateSource CreateSource, double CompetitorPrice)
        {
            torsafen.NativeOrderReq orderReq = new torsafen.NativeOrderReq();

            orderReq.InvestorAccountID = AccountId.ConverToNativeInvestorAccountID();
            orderReq.closeFlag = CloseFlag;
            orderReq.CodeID = Goodskey.ConvertToCodeID();
            orderReq.hedge = HedgeFlag;
            orderReq.side = Side;
            orderReq.SrourceID = new torsafen.NativeSourceID();
            orderReq.SrourceID.id = (int)CreateSource;
            orderReq.SrourceID.name = CreateSource.GetDesciption();
            orderReq.type = torsafen.NativePriceType.OT_LIMIT;
            orderReq.theoryPrice = CompetitorPrice;

            orderReq.price = OrderPrice;
            orderReq.volume = Volume;

            return orderReq;
        }

    }
}
