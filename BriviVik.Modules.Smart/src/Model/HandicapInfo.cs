/*
 * Plain data holders for per-price rows that carry a price, bid/ask flags, volumes and ratios.
 * HandicapEntity is the full mutable row and can copy itself. HandicapInfo instead holds the
 * latest price and trade-price ratio once, plus a list of MiniHandicap rows that keep only the
 * per-price fields.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BriviVik.Modules.Smart.Model
{
    public class HandicapEntity : ICloneable
    {
        public double Price { get; set; }

        public bool ActualFlag { get; set; }

        public double ActualTradePriceRatio { get; set; }

        public bool AskFlag { get; set; }

        public bool BidFlag { get; set; }

        public double NewPrice { get; set; }

        public string SellOrderNum { get; set; }

        public string BuyOrderNum { get; set; }

        public double Bid0 { get; set; }
        public double Ask0 { get; set; }
        public double AskVolume { get; set; }
        public double BidVolume { get; set; }

        public double Volume { get; set; }

        public double VolumeRatio { get; set; }

        public double TickVol { get; set; }

        public string PriceRatio { get; set; }

        /// <summary>
        /// Copies all sixteen properties one at a time, so a property added later must also be
        /// added here or the clone keeps its default value; the two string order numbers and
        /// PriceRatio share the same string instances.
        /// </summary>
        public object Clone()
        {
            HandicapEntity handicapEntity = new HandicapEntity();
            handicapEntity.Price = this.Price;
            handicapEntity.ActualFlag = this.ActualFlag;
            handicapEntity.ActualTradePriceRatio = this.ActualTradePriceRatio;
            handicapEntity.AskFlag = this.AskFlag;
            handicapEntity.BidFlag = this.BidFlag;
            handicapEntity.NewPrice = this.NewPrice;
            handicapEntity.SellOrderNum = this.SellOrderNum;
            handicapEntity.BuyOrderNum = this.BuyOrderNum;
            handicapEntity.Bid0 = this.Bid0;
            handicapEntity.Ask0 = this.Ask0;
            handicapEntity.AskVolume = this.AskVolume;
            handicapEntity.BidVolume = this.BidVolume;
            handicapEntity.Volume = this.Volume;
            handicapEntity.VolumeRatio = this.VolumeRatio;
            handicapEntity.TickVol = this.TickVol;
            handicapEntity.PriceRatio = this.PriceRatio;

            return handicapEntity;
        }
    }

    /// <summary>
    /// NewPrice and ActualTradePriceRatio are stored once here, which is why MiniHandicap has no
    /// fields for them.
    /// </summary>
    public class HandicapInfo
    {
        public double NewPrice;
        public double ActualTradePriceRatio;
        public List<MiniHandicap> Handicaps;

        /// <summary>
        /// The list starts empty, not null, so callers can add rows right away.
        /// </summary>
        public HandicapInfo()
        {
            Handicaps = new List<MiniHandicap>();
        }
    }

    /// <summary>
    /// A field-only subset of HandicapEntity's per-price values; it has no order numbers, Bid0/Ask0
    /// or PriceRatio.
    /// </summary>
    public class MiniHandicap
    {
        // Fields
        public double Price;
        public double VolumeRatio;
        public double Volume;
        public double TickVol;
        public double BidVolume;
        public bool BidFlag;
        public double AskVolume;
        public bool AskFlag;
        public bool ActualFlag;
    }
}
