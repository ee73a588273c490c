/*
 * Defines the data for one per-price row and two lighter holders. HandicapEntity carries position,
 * order, price, volume and flag values for a row. Its derived properties format positions and
 * orders as two numbers joined by a dash, and it can be cloned. HandicapInfo groups a latest price
 * and a price ratio with a list of MiniHandicap rows, each of which is a bare set of per-price
 * fields.
 */
using System;

namespace DalnoTia.Modules.Trader.Model
{

    /// <summary>
    /// 五档行情实体
    /// </summary>
    public class HandicapEntity : ICloneable
    {
        public long LongAvailablePosition { get; set; }
        public long ShortAvailablePosition { get; set; }

        public bool HasPosition
        {
            // True when the two sides sum above zero. This differs from HasLongAndShortPos, which
            // requires both sides to be nonzero.
            get { return LongAvailablePosition + ShortAvailablePosition > 0; }
        }

        public bool HasLongAndShortPos
        {
            get { return LongAvailablePosition != 0 && ShortAvailablePosition != 0; }
        }

        public bool HasOrderNum
        {
            // Tests each side for nonzero independently, whereas OrderInfo tests their sum.
            get { return BuyOrderNum != 0 || SellOrderNum != 0; }
        }

        /// <summary>
        /// 可用持仓描述
        /// </summary>
        public string AvailablePosition
        {
            get
            {
                // Each side is shown only when positive: long 3 with short 0 gives "3-", short 2
                // alone gives "-2", and both give "3-2". The result is empty when HasPosition is
                // false.
                if (!HasPosition) return String.Empty;
                var aPos = (LongAvailablePosition > 0 ? LongAvailablePosition.ToString() : String.Empty) + "-" +
                           (ShortAvailablePosition > 0 ? ShortAvailablePosition.ToString() : String.Empty);
                return aPos;
            }
        }

        public long SellOrderNum { get; set; }
        public long BuyOrderNum { get; set; }

        public string OrderInfo
        {
            get
            {
                // Uses the same dash format with buy on the left and sell on the right; for
                // example, buy 4 and sell 0 gives "4-". The result is empty when the sum is zero
                // or less.
                return BuyOrderNum + SellOrderNum <= 0 ? String.Empty : (BuyOrderNum > 0 ? BuyOrderNum.ToString() : String.Empty) + "-" + (SellOrderNum > 0 ? SellOrderNum.ToString() : String.Empty);
            }
        }
        public double Price { get; set; }
        public double NewPrice { get; set; }
        /// <summary>
        /// 实档
        /// </summary>
        public bool ActualFlag { get; set; }

        /// <summary>
        /// 实档价格偏移比例
        /// </summary>
        public double ActualTradePriceRatio { get; set; }

        /// <summary>
        /// 主卖
        /// </summary>
        public bool AskFlag { get; set; }

        /// <summary>
        /// 主买
        /// </summary>
        public bool BidFlag { get; set; }
        public double Bid0 { get; set; }
        public double Ask0 { get; set; }
        public double AskVolume { get; set; }
        public double BidVolume { get; set; }
        /// <summary>
        /// 成交量
        /// </summary>
        public double Volume { get; set; }
        public double VolumeRatio { get; set; }
        /// <summary>
        /// 价格幅度
        /// </summary>
        public double SpanVolume { get; set; }
        /// <summary>
        /// 价格幅度比例
        /// </summary>
        public double SpanVolumeRatio { get; set; }

        /// <summary>
        /// 撤单
        /// </summary>
        public double TickVol { get; set; }
        public string PriceRatio { get; set; }

        public object Clone()
        {
            // Builds a new instance from the properties listed in the initializer; any property
            // not listed keeps its default in the copy.
            return new HandicapEntity
            {
                Price = this.Price,
                ActualFlag = this.ActualFlag,
                ActualTradePriceRatio = this.ActualTradePriceRatio,
                AskFlag = this.AskFlag,
                BidFlag = this.BidFlag,
                NewPrice = this.NewPrice,
                LongAvailablePosition = this.LongAvailablePosition,
                ShortAvailablePosition = this.ShortAvailablePosition,
                SellOrderNum = this.SellOrderNum,
                BuyOrderNum = this.BuyOrderNum,
                Bid0 = this.Bid0,
                Ask0 = this.Ask0,
                AskVolume = this.AskVolume,
                BidVolume = this.BidVolume,
                Volume = this.Volume,
                VolumeRatio = this.VolumeRatio,
                TickVol = this.TickVol,
                PriceRatio = this.PriceRatio,
            };
        }
    }

    internal class HandicapInfo
    {
        public double NewPrice;
        public double ActualTradePriceRatio;
        public System.Collections.Generic.List<MiniHandicap> Handicaps;

        public HandicapInfo()
        {
            // The list starts empty, so callers can add rows without a null check.
            Handicaps = new System.Collections.Generic.List<MiniHandicap>();
        }
    }

    internal class MiniHandicap
    {
        /// <summary>
        /// 价格
        /// </summary>
        public double Price;
        /// <summary>
        /// 量比
        /// </summary>
        public double VolumeRatio;

        /// <summary>
        /// 成交量
        /// </summary>
        public double Volume;

        /// <summary>
        /// 	撤单
        /// </summary>
        public double TickVol;

        /// <summary>
        /// 买量
        /// </summary>
        public double BidVolume;

        /// <summary>
        /// 主买
        /// </summary>
        public bool BidFlag;

        /// <summary>
        /// 卖量
        /// </summary>
        public double AskVolume;

        /// <summary>
        /// 主卖
        /// </summary>
        public bool AskFlag;

        /// <summary>
        /// 实档
        /// </summary>
        public bool ActualFlag;
    }
}
