/*
 * Holds price-level data in public fields: a HandicapInfo with a price, a ratio and a list of
 * MiniHandicap rows.
 */
using System.Collections.Generic;

namespace BriviVik.Modules.Model {
    public class HandicapInfo {
        public double NewPrice;

        public double ActualTradePriceRatio;
        public List<MiniHandicap> Handicaps;

        public HandicapInfo() {
            // The list starts empty rather than null, so rows can be added at once.
            Handicaps = new List<MiniHandicap>();
        }
    }

    public class MiniHandicap {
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
