/*
 * Holds the values for one price row: price, trade, ask and bid flags, order numbers, bid and ask
 * quantities, volumes and ratios. It can copy itself through ICloneable into an instance that
 * shares no mutable state with the source.
 */
using System;

namespace BriviVik.Modules.Entities
{
    /// <summary>
    /// Clone returns object as ICloneable requires, so callers must cast the result back to
    /// HandicapEntity.
    /// </summary>
    public class HandicapEntity : ICloneable
    {
        #region 公共属性

        /// <summary>
        /// 价位
        /// </summary>
        public double Price { get; set; }

        /// <summary>
        /// 成交价位标记
        /// </summary>
        public bool ActualFlag { get; set; }

        public double ActualTradePriceRatio { get; set; }

        /// <summary>
        /// 卖(Ask)标记
        /// </summary>
        public bool AskFlag { get; set; }

        /// <summary>
        /// 买(Bid)标记
        /// </summary>
        public bool BidFlag { get; set; }

        public double NewPrice { get; set; }

        /// <summary>
        /// Kept as a string rather than a number, so Clone copies the reference, and since strings
        /// are immutable the copy stays independent.
        /// </summary>
        public string SellOrderNum { get; set; }

        public string BuyOrderNum { get; set; }
        /// <summary>
        /// 申买量
        /// </summary>
        public double Bid0 { get; set; }

        /// <summary>
        /// 申卖量
        /// </summary>
        public double Ask0 { get; set; }

        /// <summary>
        /// 申卖量
        /// </summary>
        public double AskVolume { get; set; }

        /// <summary>
        /// 申买量
        /// </summary>
        public double BidVolume { get; set; }

        /// <summary>
        /// 累计成交量
        /// </summary>
        public double Volume { get; set; }

        ///<summary>
        /// 累计成交比例
        /// </summary>
        public double VolumeRatio { get; set; }

        /// <summary>
        /// 即时成交量
        /// </summary>
        public double TickVol { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public string PriceRatio { get; set; }

        #endregion
        #region 公开的方法
        /// <summary>
        /// 浅拷贝
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Assigns every current property, all doubles, bools or immutable strings, so editing
            // the copy never changes the original; a newly added property must also be listed here
            // or the copy keeps its default (0, false or null).
            return new HandicapEntity
            {
                Price = Price,
                ActualFlag = ActualFlag,
                ActualTradePriceRatio = ActualTradePriceRatio,
                AskFlag = AskFlag,
                BidFlag = BidFlag,
                NewPrice = NewPrice,
                SellOrderNum = SellOrderNum,
                BuyOrderNum = BuyOrderNum,
                Bid0 = Bid0,
                Ask0 = Ask0,
                AskVolume = AskVolume,
                BidVolume = BidVolume,
                Volume = Volume,
                VolumeRatio = VolumeRatio,
                TickVol = TickVol,
                PriceRatio = PriceRatio,
            };

        }
        #endregion
    }
}
